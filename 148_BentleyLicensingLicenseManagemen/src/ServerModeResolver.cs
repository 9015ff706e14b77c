/*
 * Reads both server-mode flags from MachineConfiguration each time a property is read, keeping no
 * state of its own.
 */
using Bentley.Licensing.Common;
using Bentley.Licensing.LicenseManagement.Interfaces;

namespace Bentley.Licensing.LicenseManagement
{
    public class ServerModeResolver : IServerModeResolver
    {
        public bool Enabled => MachineConfiguration.ServerModeEnabled;

        public bool NamedKeySYSTEMEnabled => MachineConfiguration.NamedKeySYSTEMProcessEnabled;
    }
}
