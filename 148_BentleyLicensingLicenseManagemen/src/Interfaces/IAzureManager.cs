/*
 * Uploads a byte buffer to a blob URI using an access key and a retry count.
 */
namespace Bentley.Licensing.LicenseManagement.Interfaces
{
    public interface IAzureManager
    {
        void UploadFromByteArray(string blobUri, string epAccessKey, byte[] buffer, int retryCnt);
    }
}
