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
        private StandInEngine m_engine;

        public string Run(int executeStatus)
        {
            var engine = m_engine = new StandInEngine("CorePackage", executeStatus);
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

        /// <summary>After a silent run, a user name typed on the visualisation page's user information: the name the
        /// page then shows, and the bundle variable the installer gets.</summary>
        public string TypeUserName(string name)
        {
            Run(0);
            var page = new LumenRTExtension.UserInfoViewModel();
            page.UserName = name;
            return page.UserName + "; " + WixInstallBA.SetupModel.SafeStringVariable("LumenRTUserName");
        }

        /// <summary>After a silent run, the engine asks for the source of the bundle's container, which no
        /// package plan names, with a download URL at hand.</summary>
        public string ResolveContainerSource()
        {
            Run(0);
            return m_engine.Application.OnResolveSource("WixAttachedContainer", null, null, "https://example.test/setup.cab").ToString();
        }

        /// <summary>A layout feature whose condition fails, disabled again by a change of action, then shown
        /// again by a layout action (which restores it): whether it is visible and checked.</summary>
        public string DisableTwiceAndRestoreFeature()
        {
            Run(0);
            var layout = new FeatureNodeLayout { Id = "CorePackage", Display = "yes", Selected = "yes", Optional = "yes", Expanded = "yes" };
            layout.FeatureConditions = new System.Collections.Generic.List<FeatureCondition> { new FeatureCondition { Condition = "CoreWanted" } };
            var feature = new FeatureViewModel(layout, null, null);
            WixInstallBA.SetupModel.PlannedAction = LaunchAction.Modify;
            WixInstallBA.SetupModel.PlannedAction = LaunchAction.Layout;
            return feature.IsVisible + " " + feature.IsChecked;
        }
    }

    public class SetupTests
    {
        private static SetupRunner NewRunner(string domainName)
        {
            Assembly tests = typeof(SetupRunner).Assembly;
            AppDomain domain = AppDomain.CreateDomain(domainName, null, new AppDomainSetup
            {
                ApplicationBase = Path.GetDirectoryName(tests.Location),
                ConfigurationFile = tests.Location + ".config"
            });
            return (SetupRunner)domain.CreateInstanceAndUnwrap(tests.FullName, typeof(SetupRunner).FullName);
        }

        private static string RunSetup(int executeStatus)
        {
            return NewRunner("setup" + executeStatus).Run(executeStatus);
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

        [Fact]
        public void TypedUserNameStaysShownAndGoesToTheInstaller()
        {
            Assert.Equal("jdoe; jdoe", NewRunner("username").TypeUserName("jdoe"));
        }

        [Fact]
        public void ContainerSourceNoPlanNamesIsDownloaded()
        {
            Assert.Equal("Download", NewRunner("container").ResolveContainerSource());
        }

        [Fact]
        public void FeatureDisabledTwiceIsRestoredToItsLayoutState()
        {
            Assert.Equal("True True", NewRunner("feature").DisableTwiceAndRestoreFeature());
        }
    }
}
