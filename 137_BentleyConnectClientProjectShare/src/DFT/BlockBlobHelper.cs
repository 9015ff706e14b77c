/*
 * Builds a CloudBlockBlob from an access URL alone, so any access rights must come from the URL
 * itself.
 */
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using System;

namespace Bentley.Connect.Client.ProjectShareSync.DFT
{
    public class BlockBlobHelper : IBlockBlobHelper
    {
        public CloudBlockBlob GetCloudBlockBlob(string accessUrl)
        {
            return new CloudBlockBlob(new Uri(accessUrl));
        }
    }
}
