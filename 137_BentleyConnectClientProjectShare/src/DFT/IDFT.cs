/*
 * Entry point for transfers: upload or download by blob and block-list URLs, returning gathered
 * statistics.
 */
namespace Bentley.Connect.Client.ProjectShareSync.DFT
{
    public interface IDFT
    {
        bool Enabled { get; set; }

        IStatistics UploadFile(string blobAccessUrl, string blockDataListAccessUrl, string localFilePath);
        IStatistics DownloadFile(string blobAccessUrl, string blockDataListAccessUrl, string localFilePath);
    }
}
