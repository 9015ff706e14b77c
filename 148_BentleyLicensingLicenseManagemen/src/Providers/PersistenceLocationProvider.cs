using System;
using System.IO;
using Bentley.Licensing.LicenseManagement.Interfaces;

namespace Bentley.Licensing.LicenseManagement.Providers
{
    /// <summary>
    /// This provider is used to determine which directory the licensing database should be stored in (either ALLUSER or LOCAL)
    /// This is useful for SES scenarios where the system account will writing to the database and we need it to be user agnostic
    /// See <see cref="MachineConfigResolver"/> for how server mode is determined
    /// </summary>
    public class PersistenceLocationProvider : IPersistenceLocationProvider
    {
        private readonly IMachineConfigResolver _machineConfigResolver;
        public PersistenceLocationProvider(IMachineConfigResolver machineConfigResolver)
        {
            _machineConfigResolver = machineConfigResolver;
        }
        public DirectoryInfo GetPersistenceLocation()
        {
            // In server mode the shared all-users folder is used so that every account reaches the
            // same database; otherwise the per-user local folder is used.
            var commonPath = _machineConfigResolver.ServerModeEnabled
                ? Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
                : Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

            var persistenceLocation = Path.Combine(commonPath, "Bentley",
                "Licensing");
            
            // CreateDirectory succeeds when the folder already exists, so calling this again is
            // harmless.
            return Directory.CreateDirectory(persistenceLocation);
        }

    }
}
