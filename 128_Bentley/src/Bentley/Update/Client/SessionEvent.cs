using Bentley.QueryWindowsInstaller;
using System;

namespace Bentley.Update.Client
{
    /// <summary>
    /// Session
    /// </summary>
    /// <param name="isPendingRestart">is in pending restart mode</param>
    /// <param name="callingAgent">whether it is authorized to call update client</param>
    /// <returns></returns>
    public class SessionBeginArgs : EventArgs
    {
        /// <summary>
        /// IsPendingRestart lets handlers know that the session started while a restart was already
        /// pending.
        /// </summary>
        public SessionBeginArgs (bool isPendingRestart, CallingAgent callingAgent)
        {
            this.IsPendingRestart = isPendingRestart;
            this.CallingAgent = callingAgent;

        }
        public CallingAgent CallingAgent;
        public bool IsPendingRestart = false;
    }

    /// <summary>
    /// session end
    /// </summary>
    /// <param name="isRestartRequired"> whether restart is required or not</param>
    /// <param name="errorCode">error in checking update packages</param>
    /// <param name="callingAgent">whether it is authorized to call update client</param>
    /// <returns></returns>
    public class SessionCloseArgs : EventArgs
    {
        /// <summary>
        /// The errorCode argument is stored as ExitCode, and 0 means success.
        /// </summary>
        public SessionCloseArgs(bool isRestartRequired, int errorCode, CallingAgent callingAgent)
        {
            IsRestartRequired = isRestartRequired;
            ExitCode = errorCode;
            this.CallingAgent = callingAgent;
        }
        public bool IsRestartRequired = false;
        public int ExitCode = 0; //Success
        public CallingAgent CallingAgent;
    }

    /// <summary>
    /// identification
    /// </summary>
    /// <param name="product">updateData list with package and state information</param>
    /// <returns></returns>
    public class CheckProductDetectedArgs : EventArgs
    {
        /// <summary>
        /// IsDisabled starts false. A handler can set it to true to mark the detected product as
        /// disabled.
        /// </summary>
        public CheckProductDetectedArgs(IProduct product)
        {
            Product = product;
            IsDisabled = false;
        }

        public IProduct Product;

        public bool IsDisabled;
    }

    /// <summary>
    /// Holds one package's check result. Version is kept as plain text, not parsed.
    /// </summary>
    public class CheckUpdatePackage
    {
        public CheckUpdatePackage(string packageId, string name, string version, State state, string helpPage)
            {
            PackageId = packageId;
            Name = name;
            Version = version;
            State = state;
            HelpPage = helpPage;
            }

        

        public State State;
        public string Name;
        public string Version;
        public string PackageId;
        public string HelpPage;
        }

    /// <summary>
    /// Using CUC service
    /// request checkupdate to WS
    /// </summary>
    /// <param name="isCheckAllowed">Is update client allowed to call checkupdate logic</param>
    /// <param name="callingAgent">whether it is authorized to call update client</param>
    /// <returns></returns>
    public class CheckUpdateCapabilityArgs : EventArgs
        {
        /// <summary>
        /// CheckUpdateAllowed holds the value passed in by the caller. This class adds no default
        /// of its own.
        /// </summary>
        public CheckUpdateCapabilityArgs(bool isCheckAllowed, CallingAgent callingAgent)
            {
            CheckUpdateAllowed = isCheckAllowed;
            this.CallingAgent = callingAgent;
            }
        public bool CheckUpdateAllowed;
        public CallingAgent CallingAgent;
        }

    public class PlanBeginArgs : EventArgs
    {
        /// <summary>
        /// UserDefinedDownloadFolder always starts false, even when a folder is passed in. A
        /// handler sets it after choosing its own folder.
        /// </summary>
        public PlanBeginArgs(CallingAgent callingAgent, string downloadFolder)
        {
            this.CallingAgent = callingAgent;
            this.DownloadFolder = downloadFolder;
            this.UserDefinedDownloadFolder = false;
        }

        /// <summary>
        /// whether it is authorized to call update client
        /// </summary>
        public CallingAgent CallingAgent;

        /// <summary>
        /// downloadfolder
        /// </summary>
        public string DownloadFolder;

        /// <summary>
        /// Whether user define the download folder
        /// </summary>
        public bool UserDefinedDownloadFolder;
    }

    /// <summary>
    /// Generate a plan.
    /// </summary>
    /// <param name="callingAgent">whether it is authorized to call update client</param>
    /// <returns></returns>
    public class PlanCompleteArgs : EventArgs
    {
        public PlanCompleteArgs(CallingAgent callingAgent)
            {
            this.CallingAgent = callingAgent;
            }
        /// <summary>
        /// whether it is authorized to call update client
        /// </summary>
        public CallingAgent CallingAgent;
    }

    /// <summary>
    /// This event is triggerd when client needs source for the package
    /// </summary>
    /// <param name="packageId">package for which update client wants the source type</param>
    /// <param name="callingAgent">whether it is authorized to call update client</param>
    /// <returns></returns>
    public class ResourceSourceArgs : EventArgs
    {
        /// <summary>
        /// Asks handlers for the source of one package, identified by PackageId.
        /// </summary>
        public ResourceSourceArgs(string packageId, CallingAgent callingAgent)
            {
            PackageId = packageId;
            this.CallingAgent = callingAgent;
            }


        public string PackageId;

        /// <summary>
        /// whether it is authorized to call update client
        /// </summary>
        public CallingAgent CallingAgent;
    }

    /// <summary>
    /// Download
    /// </summary>
    /// <param name="callingAgent">whether it is authorized to call update client</param>
    /// <returns></returns>
    public class DowndloadBeginArgs : EventArgs
        {
        public DowndloadBeginArgs(CallingAgent callingAgent)
            {
            this.CallingAgent = callingAgent;
            }
        /// <summary>
        /// whether it is authorized to call update client
        /// </summary>
        public CallingAgent CallingAgent;
        }

    /// <summary>
    /// download complete
    /// </summary>
    /// <param name="errorCode">Error status at the time of session close</param>
    /// <param name="callingAgent">whether it is authorized to call update client</param>
    /// <param name="newDownloadedPackages">new downloaded packages</param>
    /// <param name="totalDownloadedPackages">total downloaded packages</param>
    /// <returns></returns>
    public class DownloadCompleteArgs : EventArgs
        {
        /// <summary>
        /// NewDownloadedPackages counts only this run, while TotalDownloadedPackages also includes
        /// packages that were already downloaded. So new is expected to be no greater than total.
        /// </summary>
        public DownloadCompleteArgs(int errorCode, CallingAgent callingAgent, UInt32 newDownloadedPackages, UInt32 totalDownloadedPackages)
            {
            ErrorCode = errorCode;
            this.CallingAgent = callingAgent;
            NewDownloadedPackages = newDownloadedPackages;
            TotalDownloadedPackages = totalDownloadedPackages;
            }

        public int ErrorCode = 0; //Success
        public CallingAgent CallingAgent;
        /// <summary>
        /// new downloaded packages
        /// </summary>
        public UInt32 NewDownloadedPackages = 0;
        /// <summary>
        /// total downloaded packages
        /// </summary>
        public UInt32 TotalDownloadedPackages = 0;
        }

    /// <summary>
    /// Install
    /// </summary>
    /// <param name="callingAgent">whether it is authorized to call update client</param>
    /// <returns></returns>
    public class InstallBeginArgs : EventArgs
        {
        public InstallBeginArgs(CallingAgent callingAgent)
            {
            this.CallingAgent = callingAgent;
            }
        /// <summary>
        /// whether it is authorized to call update client
        /// </summary>
        public CallingAgent CallingAgent;
        }

    /// <summary>
    /// install complete
    /// </summary>
    /// <param name="errorCode">Error status at the time of session close</param>
    ///  <param name="isRestartRequired">error in checking update packages</param>
    /// <param name="callingAgent">whether it is authorized to call update client</param>
    /// <returns></returns>
    public class InstallCompleteArgs : EventArgs
        {
        /// <summary>
        /// ErrorCode 0 means success. IsRestartRequired tells the receiver that a restart is needed
        /// after the install.
        /// </summary>
        public InstallCompleteArgs(int errorCode, bool isRestartRequired, CallingAgent callingAgent)
            {
            ErrorCode = errorCode;
            this.CallingAgent = callingAgent;
            IsRestartRequired = isRestartRequired;
            }

        /// <summary>
        /// error in checking update packages
        /// </summary>
        public int ErrorCode = 0; //Success
        /// <summary>
        /// whether it is authorized to call update client
        /// </summary>
        public CallingAgent CallingAgent;
        /// <summary>
        /// restart after update
        /// </summary>
        public bool IsRestartRequired;
        }

    /// <summary>
	/// Triggered before starting the update of a specific package.
	/// </summary>
    public class CancelPackageBeginArgs : EventArgs
    {
        /// <summary>
        /// cancel update for specific package Constructor
        /// </summary>
        /// <param name="packageId">package id for which update cancellation is going to be </param>
        /// <param name="state">support for the package</param>
        public CancelPackageBeginArgs(string packageId, State state)
            {
            this.PackageId = packageId;
            this.State = state;
            // Cancelling is allowed by default. A handler can clear IsCancelAllowed to keep this
            // package's update going.
            IsCancelAllowed = true;
            }

        /// <summary>
        /// package id for which update is going to be cancelled
        /// </summary>
        public string PackageId;
        /// <summary>
        /// support for the package
        /// </summary>
        public State State;
        /// <summary>
        /// Is the action allowed in given session
        /// </summary>
        public bool IsCancelAllowed;
    }

    /// <summary>
	/// Triggered after the update of a specific package is cancelled.
	/// </summary>
    public class CancelPackageCompleteArgs : EventArgs
    {
        /// <summary>
        /// Constructor for cancel package complete
        /// </summary>
        /// <param name="packageId">package id for which update is cancelled</param>
        /// <param name="state">support for the package</param>
        public CancelPackageCompleteArgs(string packageId, State state)
            {
            this.PackageId = packageId;
            this.State = state;
            }
        /// <summary>
        /// package id for which update is cancelled
        /// </summary>
        public string PackageId;
        /// <summary>
        /// support for the package
        /// </summary>
        public State State;

    }

    /// <summary>
    /// Triggered before the cancellation of all the package's update.
    /// </summary>
    public class CancelBeginArgs : EventArgs
    {
        /// <summary>
        /// Constructor for cancel begin event
        /// </summary>
        public CancelBeginArgs()
            {
            // Cancelling everything is allowed by default. A handler can set IsCancelAllowed to
            // false to block it.
            IsCancelAllowed = true;
            }
        /// <summary>
        /// Flag for cancelling all the package's update.
        /// </summary>
        public bool IsCancelAllowed;
    }

    /// <summary>
    /// Triggered after the cancellation of a specific package's update.
    /// </summary>
    public class CancelCompleteArgs : EventArgs
    {
        /// <summary>
        /// Constructor for cancelleing a specific package's update.
        /// </summary>
        public CancelCompleteArgs()
            {
            }
    }
}
