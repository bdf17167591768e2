/*
 * Uploads a local file to an S3 bucket. sendMyFileToS3 wraps UploadImageToS3, which builds the
 * object key, sets the content type from the file extension and makes one PutObject call. S3
 * credential errors become a generic exception, and other S3 errors lead to one more upload call.
 */
namespace DorleRix
{
    using System;
    using Amazon.S3.Model;
    using Amazon;
    using System.Xml.Serialization;
    using Amazon.S3;
    using Amazon.S3.Util;
    using System.IO;

    public static class AmazonUploader
    {
        public static bool sendMyFileToS3(
            string localFilePath, string bucketName, string subDirectoryInBucket, string fileNameInS3)
        {
            int maxTry = 0;
            try
            {
                UploadImageToS3(localFilePath, bucketName, subDirectoryInBucket, fileNameInS3);
            }
            catch (Amazon.S3.AmazonS3Exception amazonS3Exception)
            {
                maxTry++;
                // ErrorCode can be null, so it is checked before being compared with the two
                // credential codes.
                if (amazonS3Exception.ErrorCode != null &&
                    (amazonS3Exception.ErrorCode.Equals("InvalidAccessKeyId") ||
                     amazonS3Exception.ErrorCode.Equals("InvalidSecurity")))
                {
                    throw new Exception("Check the provided AWS Credentials.");
                }
                else if (maxTry < 3)
                {
                    UploadImageToS3(localFilePath, bucketName, subDirectoryInBucket, fileNameInS3);
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        public static bool UploadImageToS3(
            string localFilePath, string bucketName, string subDirectoryInBucket, string fileNameInS3)
        {
            // A new client is made on every call, with the region fixed to US East 1.
            AmazonS3Client client = new AmazonS3Client(Amazon.RegionEndpoint.USEast1);
            // Subdirectory "img" and name "a.png" give key "img/a.png"; a null or empty
            // subdirectory gives just "a.png".
            PutObjectRequest request = new PutObjectRequest
            {
                BucketName = bucketName,
                Key = string.IsNullOrEmpty(subDirectoryInBucket) ? fileNameInS3 : subDirectoryInBucket + "/" + fileNameInS3,
                FilePath = localFilePath,
                ContentType = AmazonS3Util.MimeTypeFromExtension(Path.GetExtension(localFilePath))
            };

            // Failures come back as exceptions, not as a false result, and sendMyFileToS3 catches
            // them.
            client.PutObject(request);
            return true;
        }
    }
}
