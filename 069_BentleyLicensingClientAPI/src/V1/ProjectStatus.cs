using System;
using System.Runtime.InteropServices;
using Bentley.Licensing.Client.API.V1.Interface;

namespace Bentley.Licensing.Client.API.V1
    {
    /// <summary>
    /// COM identity for scripting and unmanaged callers. Changing the Guid or ProgId breaks clients
    /// that are already registered.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None), Guid("26878129-FB12-4E70-94AA-50AC8804FFE1")]
    [ProgId("API.V1.ProjectStatus")]
    public class ProjectStatus : IProjectStatus
        {
        /// <summary>Gets or sets the status code.</summary>
        public LicenseStatusCode Code { get; set; }
        /// <summary>Gets or sets the status message.</summary>
        public string Message { get; set; }
        /// <summary>Gets or sets the usage identifier.</summary>
        public Guid UsageId { get; set; }
        }
    }
