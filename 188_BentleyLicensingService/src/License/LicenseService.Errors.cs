using System;

namespace Bentley.Licensing.Service.License
{
    public partial class LicenseService
    {
        /// <summary>
        /// The exception that stopped the service from opening its host, as LicenseServiceStartErrorOccurred hands it on.
        /// </summary>
        public class LicenseServiceErrorEventArgs : EventArgs
        {
            public Exception Exception { get; private set; }

            public LicenseServiceErrorEventArgs(Exception exception)
            {
                Exception = exception;
            }
        }
    }
}
