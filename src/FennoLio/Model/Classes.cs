/*
 * Defines plain data shapes with public get/set properties and no behavior: a login request and
 * reply, a flat record of string settings, frame listings, and the request and reply pairs for
 * batch image lists, photo sharing and marking files as failed. A batch request sends a list of
 * BatchImages and its reply returns a list of the same type. Because fileUniqueId appears on
 * BatchImages, RequestPhotoShare and RequestFailedFile, one identifier can pass from one exchange
 * to the next.
 */
using System.Collections.Generic;

namespace FennoLio.Model
{
    public class Classes
    {
    }

    public class LoginRequest
    {
        public string email { get; set; }

        public string password { get; set; }
    }

    public class LoginResponse
    {
        public string Message { get; set; }

        public string secretToken { get; set; }

        public bool Status { get; set; }

        public string fullName { get; set; }
    }

    /// <summary>
    /// Every property is a string, including the on/off and count-like ones such as IsLogin or
    /// FrameCount, so callers must parse them, and an unset property stays null.
    /// </summary>
    public class XML
    {
        public string UserName { get; set; }

        public string Password { get; set; }

        public string Time { get; set; }

        public string Synchronize { get; set; }

        public string secretToken { get; set; }

        public string UploadImagePath { get; set; }

        public string fullName { get; set; }

        public string SynchFrom { get; set; }

        public string Frame { get; set; }

        public string FramesId { get; set; }

        public string Status { get; set; }

        public string ImgLst { get; set; }

        public string NewFolderPath { get; set; }

        public string MainFolderPath { get; set; }

        public string IsCongratulationScreenOpen { get; set; }

        public string NewUploadedImageName { get; set; }

        public string FrameLoadCount { get; set; }
        public string FrameCount { get; set; }

        public string UpdateUploadingOnOff { get; set; }

        public string IsLogin { get; set; }

        public string FolderSubFolder { get; set; }

        public string IsFrameCapacityFull { get; set; }

        public string OutOfCapacity { get; set; }
    }

    public class SomeData
    {
        public string Value { get; set; }

        public string Text { get; set; }
    }

    /// <summary>
    /// The capacity values are strings, so "9" sorts after "10" unless they are parsed to numbers
    /// before comparing.
    /// </summary>
    public class FrameList
    {
        public string Frame_Name { get; set; }

        public string FramesId { get; set; }

        public string FrameCapacity { get; set; }

        public string FrameRemainingCapacity { get; set; }
    }

    public class TempImageList
    {
        public string ImageName { get; set; }
    }

    /// <summary>
    /// filesList is not initialized here, so a new request holds null there until a list is
    /// assigned.
    /// </summary>
    public class RequestBatchImages
    {
        public string frameIds { get; set; }      
        public string albumName { get; set; }
        public string additionalInfo { get; set; }
        public List <BatchImages> filesList { get; set; }
    }

    /// <summary>
    /// One shape serves both directions: on a request the response members stay null and
    /// imageUploadStatus stays false.
    /// </summary>
    public class BatchImages
    {
        // for request 
        public string fileName { get; set; }
        public string filePath { get; set; }
        public string uniqueId { get; set; }

        // for response 
        public string fileType { get; set; }
        public string batchId { get; set; }
        public bool imageUploadStatus { get; set; }
        public string fileUniqueId { get; set; }
        public string message { get; set; }
        public string ImagebatchId { get; set; }
    }

    public class ResponseBatchImages
    {
        /// <summary>
        /// The constructor gives filesList an empty list, so a new instance can be enumerated
        /// without a null check, though a later assignment can still set it to null.
        /// </summary>
        public ResponseBatchImages() { filesList = new List<BatchImages>(); }
        public bool status { get; set; }
        public string batchId { get; set; }        
        public string message { get; set; }
        public List<BatchImages> filesList { get; set; }
    }

    /// <summary>
    /// Every field, including the two dates and the coordinates, is a string, so formatting is left
    /// to whoever fills it in.
    /// </summary>
    public class RequestPhotoShare
    {
        public string picture_modified_date { get; set; }
        public string title { get; set; }
        public string framesId { get; set; }      
        public string batchId { get; set; }               
        public string imageuploadedType { get; set; }
        public string imageName { get; set; }
        public string imagelocation { get; set; }
        public string imageLati { get; set; }
        public string imageLongi { get; set; }
        public string imageTags { get; set; }
        public string oldFileName { get; set; }
        public string s3NewFileName { get; set; }
        public string s3NewFileExtension { get; set; }
        public string s3FileUrl { get; set; }
        public string fileUniqueId { get; set; }
        public string picture_taken_date { get; set; }
        public string uploadedType { get; set; }
        public string message { get; set; }        
    }

    /// <summary>
    /// Unlike ResponseBatchImages.filesList, finalArray starts as null, so check it before
    /// enumerating.
    /// </summary>
    public class ResponsePhotoShare
    {
        public bool status { get; set; }
        public string message { get; set; }
        public List<BatchImages> finalArray { get; set; }
    }

    public class RequestFailedFile
    {
        public string fileUniqueId { get; set; }
    }

    /// <summary>
    /// finalArray reuses RequestFailedFile, so each entry carries only a fileUniqueId.
    /// </summary>
    public class ResponseFailedFile
    {
        public bool status { get; set; }
        public List<RequestFailedFile> finalArray { get; set; }
        public string message { get; set; }
    }

}
