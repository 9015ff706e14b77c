using System;

namespace Bentley.SelectServer.Client
{
    /// <summary>
    /// License not deactivated Exception Class
    /// </summary>
    public class LicenseNotDeactivatedException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseNotDeactivatedException" /> class.
        /// </summary>
        public LicenseNotDeactivatedException() : base("License is not deactivated")
        { }
    }
}
