using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Xunit;

namespace WixInstallBA.Tests
{
    /// <summary>
    /// A silent setup run in an application domain whose configuration is this assembly's App.config (the
    /// bootstrapper core's host section): the core's factory creates the bootstrapper application over the
    /// stand-in engine, and the engine starts it as Burn does.
    /// </summary>
    public class SetupRunner : MarshalByRefObject
    {
        public string Run(int executeStatus)
        {
            var engine = new StandInEngine("CorePackage", executeStatus);
            object command = new Command();
            typeof(Command).GetField("display", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(command, Display.None);
            var commandValue = (Command)command;
            IBootstrapperApplication application = new BootstrapperApplicationFactory().Create(engine, ref commandValue);
            engine.Application = application;
            // The bundle's variables: no session mutex (one setup a test), its layout folder and its log.
            string folder = Path.Combine(Path.GetTempPath(), "setup-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "Setup.log"), "bundle log");
            engine.SetVariable("BeSkipSessionMutex", "1");
            engine.SetVariable("LayoutDirectory", folder);
            engine.SetVariable("WixBundleLog", Path.Combine(folder, "Setup.log"));
            application.OnStartup();
            if (!engine.Quitted.Wait(TimeSpan.FromMinutes(1)))
                return "no quit: " + string.Join(", ", engine.Calls);
            return string.Join(", ", engine.Calls) + "; package " + engine.PackageRequest + "; state " + WixInstallBA.SetupViewModel.InstallState;
        }
    }

    public class SetupTests
    {
        private static string RunSetup(int executeStatus)
        {
            Assembly tests = typeof(SetupRunner).Assembly;
            AppDomain domain = AppDomain.CreateDomain("setup" + executeStatus, null, new AppDomainSetup
            {
                ApplicationBase = Path.GetDirectoryName(tests.Location),
                ConfigurationFile = tests.Location + ".config"
            });
            var runner = (SetupRunner)domain.CreateInstanceAndUnwrap(tests.FullName, typeof(SetupRunner).FullName);
            return runner.Run(executeStatus);
        }

        [Fact]
        public void SilentSetupDetectsPlansTheInstallAndAppliesIt()
        {
            Assert.Equal("Detect, Plan Install, Apply, Quit 0; package Present; state Applied", RunSetup(0));
        }

        // The package's install fails with Windows Installer's fatal error (1603, as the engine's HRESULT).
        [Fact]
        public void FailedPackageEndsTheSetupWithItsStatus()
        {
            const int FatalError = unchecked((int)0x80070643);
            Assert.Equal("Detect, Plan Install, Apply, Quit " + FatalError + "; package Present; state Failed", RunSetup(FatalError));
        }
    }
}
