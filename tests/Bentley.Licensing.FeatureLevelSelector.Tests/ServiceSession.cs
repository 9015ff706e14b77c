using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Bentley.Licensing.Service;
using Bentley.Licensing.Service.License;
using Bentley.Licensing.ServiceInterface.V1;
using Microsoft.Win32;

namespace Bentley.Licensing.ClientTests
{
    /// <summary>
    /// The licensing service started by its own Program.Main, in an application domain whose configuration is the test
    /// assembly's App.config (the service's net.tcp endpoint and the client's), where a client program's jobs run too.
    /// (Compiled into the feature-level selector's and the licence tool's tests.)
    /// </summary>
    public class ServiceSession : MarshalByRefObject
    {
        private const string InstallKey = @"SOFTWARE\Bentley\LicenseService\Install";
        private object m_previousLocation;

        public void Start()
        {
            // Mono's WCF looks the configured contract up through the loaded assemblies in their order, and can't list
            // the types of a WPF program (they derive from WPF, which Mono lacks): the contract's assembly is loaded
            // first, the program's only when a job runs.
            GC.KeepAlive(typeof(ILicenseService));
            using (var key = Registry.LocalMachine.CreateSubKey(InstallKey))
                m_previousLocation = key.GetValue("Location");
            SetInstalled(true);
            typeof(LicenseService).Assembly.GetType("Bentley.Licensing.Service.Program")
                .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
        }

        public void Stop()
        {
            // What "Bentley.Licensing.Service.exe -shutdown" signals.
            EventWaitHandle.OpenExisting(SessionEventNames.Shutdown).Set();
            using (var key = Registry.LocalMachine.CreateSubKey(InstallKey))
            {
                if (m_previousLocation == null)
                    key.DeleteValue("Location", false);
                else
                    key.SetValue("Location", m_previousLocation);
            }
        }

        /// <summary>The client API finds the service through its install location: this test's folder, or none.</summary>
        public void SetInstalled(bool installed)
        {
            using (var key = Registry.LocalMachine.CreateSubKey(InstallKey))
            {
                if (installed)
                    key.SetValue("Location", AppDomain.CurrentDomain.BaseDirectory);
                else
                    key.DeleteValue("Location", false);
            }
        }

        /// <summary>Runs a static job of the test assembly; gives its answer, or the type and text of its failure.</summary>
        public string Run(string jobs, string job, params object[] args)
        {
            try
            {
                return (string)typeof(ServiceSession).Assembly.GetType(jobs).GetMethod(job).Invoke(null, args);
            }
            catch (TargetInvocationException e)
            {
                // The client API's exceptions don't cross application domains: their type and text do.
                Exception inner = e;
                while (inner is TargetInvocationException && inner.InnerException != null)
                    inner = inner.InnerException;
                return inner.GetType().Name + ": " + inner.Message;
            }
        }
    }

    public sealed class ServiceFixture : IDisposable
    {
        public ServiceSession Session { get; private set; }

        public ServiceFixture()
        {
            Assembly tests = typeof(ServiceSession).Assembly;
            var setup = new AppDomainSetup
            {
                ApplicationBase = Path.GetDirectoryName(tests.Location),
                ConfigurationFile = tests.Location + ".config"
            };
            AppDomain domain = AppDomain.CreateDomain("licensing", null, setup);
            Session = (ServiceSession)domain.CreateInstanceAndUnwrap(tests.FullName, typeof(ServiceSession).FullName);
            Session.Start();
        }

        public void Dispose()
        {
            // The domain is left to the process's end, as unloading it while WCF threads wind down can abort under Mono.
            Session.Stop();
        }
    }
}
