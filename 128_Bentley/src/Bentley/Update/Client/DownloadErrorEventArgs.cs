using System;

namespace Bentley.Update.Client
{
    /// <summary>
    /// DownloadErrorEventArgs class.
    /// </summary>
    public class DownloadErrorEventArgs : EventArgs
    {
        /// <summary>
        /// The error number.
        /// </summary>
        public Int32 ErrNum;
        /// <summary>
        /// The error message.
        /// </summary>
        public String ErrorMessage;
        /// <summary>
        /// The local file that is effected.
        /// </summary>
        public String LocalFileName;
        /// <summary>
        /// The remote file that is effected.
        /// </summary>
        public String RemoteFileName;

        /// <summary>
        /// For errors not tied to a file, so both file names are null. ErrNum may hold a BITS
        /// HRESULT, a WebExceptionStatus value or another code chosen by the caller.
        /// </summary>
        public DownloadErrorEventArgs(Int32 errorNumber, string errorMessage)
            : this(errorNumber, errorMessage, null, null)
        {
        }

        /// <summary>
        /// The local name comes before the remote name; callers must pass them in this order.
        /// </summary>
        public DownloadErrorEventArgs(Int32 errorNumber, string errorMessage, string localFileName, string remoteFileName)
        {
            ErrNum = errorNumber;
            ErrorMessage = errorMessage;
            LocalFileName = localFileName;
            RemoteFileName = remoteFileName;
        }
    }
}
