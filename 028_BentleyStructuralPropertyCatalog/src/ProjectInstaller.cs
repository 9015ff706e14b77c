/*
 * Installer tools find this class through RunInstaller(true) and run both installers it adds: one
 * sets the account the service process runs under, the other registers the service's name and
 * description.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace Bentley.Structural.PropertyCatalog.Server
{
    [RunInstaller(true)]
    public class ProjectInstaller : Installer 
    {
        private ServiceProcessInstaller process;
        private ServiceInstaller service;

        public ProjectInstaller()
        {
            process = new ServiceProcessInstaller();
            // LocalSystem runs the service with full local machine rights, so no user name or
            // password is asked for at install time.
            process.Account = ServiceAccount.LocalSystem;
            service = new ServiceInstaller();
            service.ServiceName = "Bentley Structure Catalog Service";
            service.Description = "Bentley Structure Catalog Service";
            Installers.Add(process);
            Installers.Add(service);

        }
    }
}
