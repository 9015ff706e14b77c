/*
 * Turns an access URL into an Azure Storage CloudBlockBlob reference.
 */
using Microsoft.WindowsAzure.Storage.Blob;

namespace Bentley.Connect.Client.ProjectShareSync.DFT
{
    public interface IBlockBlobHelper
    {
        CloudBlockBlob GetCloudBlockBlob(string accessUrl);
    }
}
