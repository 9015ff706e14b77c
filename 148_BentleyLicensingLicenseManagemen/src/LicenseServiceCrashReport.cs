using Bentley.Cloud.ThickClient.CrashReporting;

namespace Bentley.Licensing.LicenseManagement
{
    /// <summary>
    /// The crash report of the licensing service: names the service and the licensing data folder.
    /// </summary>
    public class LicenseServiceCrashReport : CrashReport
    {
        public override string ApplicationName => "Licensing Service";

        public override string Details => "Data path: " + Bentley.Licensing.Common.MachineConfiguration.DataPath;
    }
}
