using System;
using System.Runtime.InteropServices;
using Bentley.Licensing.Client.API.V1.Interface;

namespace Bentley.Licensing.Client.API.V1
    {
    /// <summary>
    /// COM identity for scripting and unmanaged callers. Changing the Guid or ProgId breaks clients
    /// that are already registered.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None), Guid("BA14536D-2B01-4FA7-8F54-25A55E10E134")]
    [ProgId("API.V1.StartLicenseStatus")]
    public class StartLicenseStatus : IStartLicenseStatus
        {
        /// <summary>Gets or sets the status code.</summary>
        public LicenseStatusCode Code { get; set; }
        /// <summary>Gets or sets the status message.</summary>
        public string Message { get; set; }
        /// <summary>Gets or sets the usage identifier.</summary>
        public Guid UsageId { get; set; }
        }
    }
