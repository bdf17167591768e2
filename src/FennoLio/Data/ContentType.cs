/*
 * Holds state and constant-like values for the whole process as public static fields, plus the
 * service endpoint addresses. ContentType carries media-type strings, UI and upload flags, path
 * records and several dictionaries, and any code can read or overwrite them because no field is
 * readonly. Urls builds each endpoint once, when the type is first initialized, by adding a fixed
 * path to one base address.
 */
using FennoLio.Model;
using System;
using System.Collections.Generic;

namespace FennoLio.Data
{
    public class ContentType
    {
        public static string FormUrlEncoded = "application/x-www-form-urlencoded";
        public static string MultipartFormData = "multipart/form-data";

        public static int IsDorleRixScreenOpen = 0;
        public static string CurrentUploadedImage = "...";
        public static string OldPath = "";
        public static bool NewImagePath = false;
        public static bool FrameLoadFirstTime = true;
        public static string CurrentFrameName = "";
        public static bool IsUploading = false;
        public static bool FileWatcherForFolder = false;
        public static bool IsAppNormalSizeMode = true;
        /// <summary>
        /// This is resolved once, when ContentType is first touched, so later changes to the
        /// environment are not seen.
        /// </summary>
        public static string ApplicationDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
        /// <summary>
        /// A one-element array is the form string.Split takes for string separators, so the marker
        /// is matched as a whole.
        /// </summary>
        public static string[] SpiltText = { "{@@@@@@}" };
        /// <summary>
        /// This is the same marker twice in a row, for finding places where two separators sit with
        /// nothing between them.
        /// </summary>
        public static string[] SpiltTextRemDuplicate = { "{@@@@@@}{@@@@@@}" };
        public static bool IsSystemShutDown = false;
        /// <summary>
        /// This text is a regular expression: a dot and one of the extensions, anchored as one
        /// group to the end of a name.
        /// </summary>
        public static string UploadImageType = @"\.(jpg|jpeg|png|gif)$";
        public static bool IsWindowOpen = false;
        public static bool IsInternetOn = false;
        public static string IsOutofCapacity = "Out of Capacity";
        public static bool IsStopedUploadingWhileFrameFull = false;
        public static bool IsFrameDeleted = false;
        public static bool IshowMethodDisposed = false;
        public static string PathWhenWindowOpend = "";
        public static bool UploadingPaused = false;
        public static string WatcherPath = "";
        public static bool StopRecursionFuntionImageUpload = false;
        /// <summary>
        /// The dictionary is created once and shared by every caller, and nothing here clears its
        /// entries.
        /// </summary>
        public static Dictionary<string, bool> SubRoots = new Dictionary<string, bool>();
        public static bool IsRecursionRunning = true;
        public static Dictionary<string, bool> TempSubRoots = new Dictionary<string, bool>();
        public static Dictionary<string, bool> CurrentExecution = new Dictionary<string, bool>() ;        
        public static bool IsNetworkAvailable = true;
        public static string ServerError = "ServerError";
        public static bool IsUploadingImageWithoutNetwork = false;
        public static Dictionary<string, int> RetryImgList = new Dictionary<string, int>();
        public static string bucketName = "dorlerix-bucket";
    }

    public class Urls
    {
        /// <summary>
        /// All endpoints share one base address, read from the DORLERIX_API environment variable,
        /// so setting it points every entry at another host.
        /// </summary>
        public static string BaseUrl = Environment.GetEnvironmentVariable("DORLERIX_API") ?? "https://api.dorlerix.example";

        /// <summary>
        /// Static initializers run in textual order, so BaseUrl must stay declared above these
        /// entries. Each entry is concatenated once, so reassigning BaseUrl later leaves them
        /// unchanged.
        /// </summary>
        public static string LoginUrl = BaseUrl + "/api/v1/users/login";

        public static string ImageUpload = BaseUrl + "/api/v1/users/sharePhotosDesktop";

        public static string FrameList = BaseUrl + "/api/v1/frame/list";

        public static string BeforeImagUpload = BaseUrl + "/api/v1/users/getBatchIdAndImagesList";

        public static string sharePhotosS3Direct = BaseUrl + "/api/v1/users/sharePhotosS3Direct";

        public static string markFileStatusAsFailed = BaseUrl + "/api/v1/users/markFileStatusAsFailed";

    }
}
