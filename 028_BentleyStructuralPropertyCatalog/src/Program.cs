using System.ServiceProcess;

namespace Bentley.Structural.PropertyCatalog.Server
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[] { new SCService() };
            ServiceBase.Run(ServicesToRun);
        }
    }
}
