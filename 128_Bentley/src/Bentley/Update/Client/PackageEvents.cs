using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens;
using System.Net;
using Bentley.QueryWindowsInstaller;
using SharpBits.Base;

namespace Bentley.Update.Client
{
    // The arguments of the update session's check, plan, download and install events, written from
    // their uses (SessionEvent.cs holds the session-wide ones).

    public class CheckBeginArgs : EventArgs
    {
        public CheckBeginArgs(CallingAgent callingAgent)
        {
            CallingAgent = callingAgent;
            InstalledIProducts = new List<IProduct>();
        }

        public CallingAgent CallingAgent;
        /// <summary>Products added to the ones found installed.</summary>
        public ICollection<IProduct> InstalledIProducts;
        /// <summary>When true, only InstalledIProducts are checked.</summary>
        public bool SkipInstalledProducts;
        /// <summary>A local response file used in place of the update service.</summary>
        public string ProductUpdatesResponse;
        public SecurityToken SecurityToken;
        public WebProxy WebProxy;
    }

    public class CheckCompleteArgs : EventArgs
    {
        public CheckCompleteArgs(CallingAgent callingAgent)
        {
            CallingAgent = callingAgent;
            Products = new List<CheckUpdatePackage>();
            Updates = new List<CheckUpdatePackage>();
        }

        public CallingAgent CallingAgent;
        public List<CheckUpdatePackage> Products;
        public List<CheckUpdatePackage> Updates;
        public HttpStatusCode ServiceErrorCode;
        public HttpStatusCode ServiceConnectionErrorCode;

        /// <summary>The connection's status when it failed, else the service's.</summary>
        public HttpStatusCode StatusCode
        {
            get { return ServiceConnectionErrorCode != HttpStatusCode.OK ? ServiceConnectionErrorCode : ServiceErrorCode; }
        }
    }

    public class CheckUpdateDetectedArgs : EventArgs
    {
        public CheckUpdateDetectedArgs(string packageId, string upgradeCode, UpdateCategory category, Version version, CallingAgent callingAgent, State state)
        {
            PackageId = packageId;
            UpgradeCode = upgradeCode;
            Category = category;
            Version = version;
            CallingAgent = callingAgent;
            State = state;
            IsPackageAllowed = true;
        }

        public string PackageId;
        public string UpgradeCode;
        public UpdateCategory Category;
        public Version Version;
        public CallingAgent CallingAgent;
        public State State;
        /// <summary>A handler clears it to leave the package out.</summary>
        public bool IsPackageAllowed;

        /// <summary>The package id under the name the client program reads it by.</summary>
        public string UpdateId
        {
            get { return PackageId; }
        }
    }

    public class CheckUpdateDetectCompleteArgs : EventArgs
    {
        public CheckUpdateDetectCompleteArgs(string packageId, UpdateCategory category, CallingAgent callingAgent)
        {
            PackageId = packageId;
            Category = category;
            CallingAgent = callingAgent;
        }

        public string PackageId;
        public UpdateCategory Category;
        public CallingAgent CallingAgent;
    }

    /// <summary>A package found by an earlier check, handled as a newly detected one.</summary>
    public class ExistingUpdateDetectArgs : CheckUpdateDetectCompleteArgs
    {
        public ExistingUpdateDetectArgs(string packageId, UpdateCategory category, CallingAgent callingAgent)
            : base(packageId, category, callingAgent)
        {
        }
    }

    public class PlanBeginPackageArgs : EventArgs
    {
        public PlanBeginPackageArgs(string packageId, State state, MachineState machineState, RequestedState requestedState, CallingAgent callingAgent, string filePath, UpdateCategory category)
        {
            PackageId = packageId;
            State = state;
            MachineState = machineState;
            RequestedState = requestedState;
            CallingAgent = callingAgent;
            FilePath = filePath;
            Category = category;
        }

        public string PackageId;
        public State State;
        public MachineState MachineState;
        /// <summary>A handler sets what is to be done with the package.</summary>
        public RequestedState RequestedState;
        public CallingAgent CallingAgent;
        /// <summary>A handler may set where the package is downloaded to.</summary>
        public string FilePath;
        public UpdateCategory Category;

        /// <summary>RequestedState under the name the update window sets it by.</summary>
        public RequestedState RequstedState
        {
            get { return RequestedState; }
            set { RequestedState = value; }
        }
    }

    public class PlanCompletePackageArgs : EventArgs
    {
        public PlanCompletePackageArgs(string packageId, RequestedState requestedState, CallingAgent callingAgent)
        {
            PackageId = packageId;
            RequestedState = requestedState;
            CallingAgent = callingAgent;
        }

        public string PackageId;
        public RequestedState RequestedState;
        public CallingAgent CallingAgent;
    }

    public class DownloadBeginPackageArgs : EventArgs
    {
        public DownloadBeginPackageArgs(string packageId, State state, string filePath, CallingAgent callingAgent)
        {
            PackageId = packageId;
            State = state;
            FilePath = filePath;
            CallingAgent = callingAgent;
        }

        public string PackageId;
        public State State;
        public string FilePath;
        public CallingAgent CallingAgent;
        /// <summary>Credentials a handler gives the transfer.</summary>
        public BitsCredentials BitsCredentials;
        /// <summary>When set by a handler, the transfer uses the proxy given here.</summary>
        public bool UseProxy;
        public ProxyUsage ProxyUsage;
        public string ProxyList;
        public string ProxyBypassList;
    }

    /// <summary>Progress of a package's download or install, out of TotalSize.</summary>
    public class PackageProgressArgs : EventArgs
    {
        public PackageProgressArgs(string packageId, uint progress, uint totalSize, CallingAgent callingAgent)
        {
            PackageId = packageId;
            Progress = progress;
            TotalSize = totalSize;
            CallingAgent = callingAgent;
        }

        public string PackageId;
        public uint Progress;
        public uint TotalSize;
        public CallingAgent CallingAgent;
    }

    public class DownloadPackageProgressArgs : PackageProgressArgs
    {
        public DownloadPackageProgressArgs(string packageId, uint progress, uint totalSize, CallingAgent callingAgent)
            : base(packageId, progress, totalSize, callingAgent)
        {
        }
    }

    public class DownloadPackageCompleteArgs : EventArgs
    {
        public DownloadPackageCompleteArgs(string packageId, DownloadCompleteState downloadState, State state, CallingAgent callingAgent, int errorCode, string filePath)
        {
            PackageId = packageId;
            DownloadState = downloadState;
            State = state;
            CallingAgent = callingAgent;
            ErrorCode = errorCode;
            FilePath = filePath;
        }

        public string PackageId;
        public DownloadCompleteState DownloadState;
        public State State;
        public CallingAgent CallingAgent;
        public int ErrorCode;
        public string FilePath;
    }

    public class InstallPackageBeginArgs : EventArgs
    {
        public InstallPackageBeginArgs(string packageId, RequestedState requestedState, State state, CallingAgent callingAgent, string logFilePath)
        {
            PackageId = packageId;
            RequestedState = requestedState;
            State = state;
            CallingAgent = callingAgent;
            LogFilePath = logFilePath;
        }

        public string PackageId;
        public RequestedState RequestedState;
        public State State;
        public CallingAgent CallingAgent;
        public string LogFilePath;
    }

    public class InstallPackageProgressArgs : PackageProgressArgs
    {
        public InstallPackageProgressArgs(string packageId, uint progress, uint totalSize, CallingAgent callingAgent)
            : base(packageId, progress, totalSize, callingAgent)
        {
        }
    }

    public class InstallPackageCompleteArgs : EventArgs
    {
        public InstallPackageCompleteArgs(string packageId, int errorCode, bool isRestartRequired, State state, CallingAgent callingAgent)
        {
            PackageId = packageId;
            ErrorCode = errorCode;
            IsRestartRequired = isRestartRequired;
            State = state;
            CallingAgent = callingAgent;
        }

        public string PackageId;
        public int ErrorCode;
        public bool IsRestartRequired;
        public State State;
        public CallingAgent CallingAgent;
    }
}
