using System;
using System.Linq;
using System.ServiceModel;
using Bentley.AppInstall.Helper.V1;

namespace Bentley.AppInstall
    {
    /// <summary>
    /// Progress event arguements
    /// </summary>
    public class InstallInitializeArgs : EventArgs
        {
        /// <summary>
        /// Unique id to package being installed
        /// </summary>
        public string PackageId;
        /// <summary>
        /// Action about to be performed
        /// </summary>
        public InitializeAction InitializeAction;
        /// <summary>
        /// Error code from Windows Installer
        /// </summary>
        public int ErrorCode;
        /// <summary>
        /// Text provided by the installer
        /// </summary>
        public string Text;

        /// <summary>
        /// Progress event arguements
        /// </summary>
        /// <param name="packageId">Unique id to package being installed</param>
        /// <param name="action">Action about to be performed</param>
        /// <param name="errorCode">Error code from Windows Installer</param>
        /// <param name="text">Text provided by the installer</param>
        public InstallInitializeArgs(string packageId, InitializeAction action, int errorCode, string text)
            {
            this.PackageId = packageId;
            this.InitializeAction = action;
            this.ErrorCode = errorCode;
            this.Text = text;
            }

        /// <summary>
        /// Copies the fields of the service's initialize callback into the public argument type.
        /// </summary>
        internal InstallInitializeArgs(InitializeArgs initializeArgs)
            {
            PackageId = initializeArgs.PackageId;
            InitializeAction = initializeArgs.InitializeAction;
            ErrorCode = initializeArgs.ErrorCode;
            Text = initializeArgs.Text;
            }
        }

    /// <summary>
    /// Progress event arguements
    /// </summary>
    public class InstallBeginArgs : EventArgs
        {
        /// <summary>
        /// Unique id to package being installed
        /// </summary>
        public string PackageId;
        /// <summary>
        /// Installation file path
        /// </summary>
        public string FilePath;
        /// <summary>
        /// Installation command line arguments
        /// </summary>
        public string CommandLineArgs;

        /// <summary>
        /// Progress event arguements
        /// </summary>
        /// <param name="packageId">Unique id to package being installed</param>
        /// <param name="filePath">Installation file path</param>
        /// <param name="cmdArgs">Installation command line arguments</param>
        public InstallBeginArgs(string packageId, string filePath, string cmdArgs)
            {
            PackageId = packageId;
            FilePath = filePath;
            CommandLineArgs = cmdArgs;
            }

        /// <summary>
        /// The service calls the arguments CommandParams; they appear here as CommandLineArgs.
        /// </summary>
        internal InstallBeginArgs(BeginArgs beginArgs)
            {
            PackageId = beginArgs.PackageId;
            FilePath = beginArgs.FilePath;
            CommandLineArgs = beginArgs.CommandParams;
            }
        }

    /// <summary>
    /// Progress event arguements
    /// </summary>
    public class InstallProgressArgs : EventArgs
        {
        /// <summary>
        /// Unique id to package being installed
        /// </summary>
        public string PackageId;
        /// <summary>
        /// Current progress
        /// </summary>
        public uint Progress;
        /// <summary>
        /// Total amount to be progressed
        /// </summary>
        public uint TotalTicks;

        /// <summary>
        /// Progress event arguements
        /// </summary>
        public InstallProgressArgs(string packageId, uint progress, uint totalTicks)
            {
            this.PackageId = packageId;
            this.Progress = progress;
            this.TotalTicks = totalTicks;
            }

        /// <summary>
        /// Progress and TotalTicks pass through unscaled, so a percentage is Progress * 100 /
        /// TotalTicks, for example 30 of 120 ticks is 25.
        /// </summary>
        internal InstallProgressArgs(ProgressArgs progressArgs)
            {
            this.PackageId = progressArgs.PackageId;
            this.Progress = progressArgs.Progress;
            this.TotalTicks = progressArgs.TotalTicks;
            }
        }

    /// <summary>
    /// Progress event arguements
    /// </summary>
    public class InstallCompleteArgs : EventArgs
        {
        /// <summary>
        /// Unique id to package being installed
        /// </summary>
        public string PackageId;
        /// <summary>
        /// Error code returned by Windows Installer
        /// </summary>
        public int ErrorCode;

        /// <summary>
        /// Error message to capture MSI Error String
        /// </summary>
        public string ErrorMessage;

        /// <summary>
        /// Progress event arguements
        /// </summary>
        /// <param name="packageId">Unique id to package being installed</param>
        /// <param name="errorCode">Error code returned by Windows Installer</param>
        /// <param name="errorMessage">Error message to capture any error strings</param>
        public InstallCompleteArgs(string packageId, int errorCode, string errorMessage)
            {
            PackageId = packageId;
            this.ErrorMessage = errorMessage;
            ErrorCode = errorCode;
            }

        /// <summary>
        /// Progress event arguements
        /// </summary>
        /// <param name="cmpArgs">Completion arguments of the package being installed</param>
        internal InstallCompleteArgs(CompleteArgs cmpArgs)
            {
            // Completion from the service carries no message text, so ErrorMessage is always empty
            // here.
            PackageId = cmpArgs.PackageId;
            ErrorCode = cmpArgs.ErrorCode;
            this.ErrorMessage = string.Empty;
            }

        /// <summary>
        /// Errors are raised through InstallComplete, so a subscriber tells success from failure by
        /// ErrorCode alone.
        /// </summary>
        internal InstallCompleteArgs(ErrorArgs errorArgs)
            {
            this.PackageId = errorArgs.PackageId;
            this.ErrorCode = errorArgs.ErrorCode;
            this.ErrorMessage = string.Empty;
            }
        }

    /// <summary>
    /// Progress event arguements
    /// </summary>
    public class InstallMessageArgs : EventArgs
        {
        /// <summary>
        /// Unique id to package being installed
        /// </summary>
        public string PackageId;
        /// <summary>
        /// Text type
        /// </summary>
        public MessageLevel MessageLevel;
        /// <summary>
        /// Error code from windows installer
        /// </summary>
        public int ErrorCode;
        /// <summary>
        /// Message supplied by Windows Installer
        /// </summary>
        public string Message;

        /// <summary>
        /// Progress event arguements
        /// </summary>
        /// <param name="packageId">Unique id to package being installed</param>
        /// <param name="level">Text type</param>
        /// <param name="code">Error code from Windows Installer</param>
        /// <param name="text">Message supplied by Windows Installer</param>
        public InstallMessageArgs(string packageId, MessageLevel level, int code, string text)
            {
            PackageId = packageId;
            MessageLevel = level;
            ErrorCode = code;
            Message = text;
            }

        internal InstallMessageArgs(MessageArgs msgArgs)
            {
            this.PackageId = msgArgs.PackageId;
            this.MessageLevel = msgArgs.Level;
            this.ErrorCode = msgArgs.ErrorCode;
            this.Message = msgArgs.Text;
            }
        }

    /// <summary>
    /// AppInstall Message
    /// </summary>
    public class InstallAppMessageArgs : EventArgs
        {
        /// <summary>
        /// AppInstall message
        /// </summary>
        public string Message;
        /// <summary>
        /// Error code
        /// </summary>
        public int ErrorCode;
        /// <summary>
        /// AppInstall message event args
        /// </summary>
        public InstallAppMessageArgs(string message, int errorCode)
            {
            // The message text already carries the "AppInstall: " prefix added by the sender.
            Message      = message;
            ErrorCode    = errorCode;
            }
        }

    /// <summary>
    /// Callback object for the duplex WCF channel. The service calls these methods, and each one
    /// converts the arguments to the public type and raises the matching event. Handlers run on
    /// whatever thread WCF dispatches the callback on.
    /// </summary>
    internal class ProgressCallBack : Bentley.AppInstall.Helper.V1.IProgress
        {
        /// <summary>
        /// Initialize event
        /// </summary>
        public event EventHandler<InstallInitializeArgs> InstallInitialize;
        /// <summary>
        /// Install begin event
        /// </summary>
        public event EventHandler<InstallBeginArgs> InstallBegin;
        /// <summary>
        /// Install progress event
        /// </summary>
        public event EventHandler<InstallProgressArgs> InstallProgress;
        /// <summary>
        /// Install complete event
        /// </summary>
        public event EventHandler<InstallCompleteArgs> InstallComplete;
        /// <summary>
        /// More detail install messages
        /// </summary>
        public event EventHandler<InstallMessageArgs> InstallMessage;

        /// <summary>
        /// On initialize callback
        /// </summary>
        /// <param name="initializeArgs"></param>
        public void OnInitialize(InitializeArgs initializeArgs)
            {
            // Nothing is raised when no handler is attached; the callback returns without doing
            // anything.
            if (InstallInitialize != null)
                InstallInitialize(this, new InstallInitializeArgs(initializeArgs));
            }

        /// <summary>
        /// On begin callback
        /// </summary>
        /// <param name="beginArgs"></param>
        public void OnBegin(BeginArgs beginArgs)
            {
            if (this.InstallBegin != null)
                InstallBegin(this, new InstallBeginArgs(beginArgs));
            }

        /// <summary>
        /// On progress callback
        /// </summary>
        /// <param name="progressArgs"></param>
        public void OnProgress(ProgressArgs progressArgs)
            {
            if (this.InstallProgress != null)
                InstallProgress(this, new InstallProgressArgs(progressArgs));
            }

        /// <summary>
        /// On Install Message
        /// </summary>
        /// <param name="messageArgs"></param>
        public void OnMessage(MessageArgs messageArgs)
            {
            if (InstallMessage != null)
                InstallMessage(this, new InstallMessageArgs(messageArgs));
            }

        /// <summary>
        /// On complete callback
        /// </summary>
        /// <param name="completeArgs"></param>
        public void OnComplete(CompleteArgs completeArgs)
            {
            // OnError raises this same event, so one handler sees both outcomes.
            if (InstallComplete != null)
                InstallComplete(this, new InstallCompleteArgs(completeArgs));
            }

        /// <summary>
        /// On error callback
        /// </summary>
        /// <param name="errorArgs"></param>
        public void OnError(ErrorArgs errorArgs)
            {
            // Error
            if (InstallComplete != null)
                InstallComplete(this, new InstallCompleteArgs(errorArgs));
            }
        }

    }
