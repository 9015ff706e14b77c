/*
 * Uploads a whole byte buffer to a block blob at the given URI, using credentials built from the
 * given key string. Every request uses a 30 second server timeout, a 120 second overall limit and
 * exponential retry with a 3 second base and retryCnt attempts.
 */
using System;
using System.Threading;
using Bentley.Licensing.Common;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage.Auth;
using Microsoft.WindowsAzure.Storage.RetryPolicies;

namespace Bentley.Licensing.LicenseManagement
{
	public class AzureManager : IAzureManager
	{
		private BlobRequestOptions GetBlobRequestOptions(int retryCnt)
		{
			// MaximumExecutionTime also covers the time spent on retries, so a high retryCnt can
			// still be cut off after 120 seconds.
			return new BlobRequestOptions
			{
				ServerTimeout = TimeSpan.FromSeconds(30),
				MaximumExecutionTime = TimeSpan.FromSeconds(120),
				RetryPolicy = new ExponentialRetry(TimeSpan.FromSeconds(3), retryCnt),
			};
		}

		public void UploadFromByteArray(string blobUri, string epAccessKey, byte[] buffer, int retryCnt)
		{
			BlobRequestOptions blobRequestOptions = GetBlobRequestOptions(retryCnt);

			// MD5 is not a FIPS-approved algorithm, so in FIPS mode the content hash is neither
			// checked nor stored with the blob.
			if (MachineConfiguration.FIPSCompliant)
			{
				blobRequestOptions.DisableContentMD5Validation = true;
				blobRequestOptions.StoreBlobContentMD5 = false;
			}

			ICloudBlob blob = new CloudBlockBlob(new Uri(blobUri), new StorageCredentials(epAccessKey));
			// The returned task is waited on, so the method returns only after the upload finishes
			// and upload failures reach the caller.
			blob.UploadFromByteArrayAsync(buffer, 0, buffer.Length, null, blobRequestOptions, null, CancellationToken.None).GetAwaiter().GetResult();
		}
	}
}
