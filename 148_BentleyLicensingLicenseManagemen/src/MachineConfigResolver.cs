/*
 * Exposes the static MachineConfiguration settings through the IMachineConfigResolver interface,
 * so callers can depend on an instance instead of the static class. Every property forwards on
 * each read and keeps no cached copy, so a change in the machine configuration shows up on the
 * next access.
 */
using Bentley.Licensing.Common;
using Bentley.Licensing.LicenseManagement.Interfaces;

namespace Bentley.Licensing.LicenseManagement
{
    public class MachineConfigResolver : IMachineConfigResolver
    {
        public bool ServerModeEnabled => MachineConfiguration.ServerModeEnabled;
        public bool NamedKeySYSTEMEnabled => MachineConfiguration.NamedKeySYSTEMProcessEnabled;
        public bool DeployedSESMode => MachineConfiguration.DeployedSESMode;
        public bool DeployedSESEnabled => MachineConfiguration.DeployedSESEnabled;
        public bool CCNeverLaunch => MachineConfiguration.CCNeverLaunch;
        /// <summary>
        /// Unlike the other members this calls a method, so the check runs again on every read.
        /// </summary>
        public bool IsSystemAccount => MachineConfiguration.IsSystemAccount();

        public string FeatureDbUploadPath => MachineConfiguration.FeatureDbUploadPath;
        public bool CloudTokenBypassEnabled => MachineConfiguration.CloudTokenBypassEnabled;
        public string CloudTokenPathOverride => MachineConfiguration.CloudTokenPathOverride;
        public string UncommittedUsageCsvPath => MachineConfiguration.UncommittedUsageCsvPath;
    }
}
