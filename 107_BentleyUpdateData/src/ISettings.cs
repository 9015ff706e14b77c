using System;

// The update client's view of its stored settings. The client (Bentley.Update.Client) names these
// interfaces in its own namespace; they are declared here because this assembly implements them and
// the client references it.
namespace Bentley.Update.Client
{
    /// <summary>The update client's stored settings.</summary>
    public interface ISettings
    {
        DateTime LastCheckUpdateDate { get; set; }
        string DownloadFolder { get; set; }

        /// <summary>The stored state of a package, created on first use.</summary>
        IPackageSetting GetPackageSetting(string packageId);
    }

    /// <summary>The stored state of one update package.</summary>
    public interface IPackageSetting
    {
        int State { get; set; }
        int RequestedState { get; set; }
        int ErrorCode { get; set; }
        string LogFilePath { get; set; }
        string LocalPath { get; set; }
        string DownloadJobName { get; set; }
    }
}
