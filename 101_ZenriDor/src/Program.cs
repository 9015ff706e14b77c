using System.ServiceProcess;

namespace ZenriDor
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            // ServiceBase.Run blocks until the service stops. It only works when the service
            // control manager starts the process, not from a console.
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[]
            {
                new BentleyServerPrimer()
            };
            ServiceBase.Run(ServicesToRun);
        }
    }
}
