using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Bentley.Licensing.ActivationWizard.Messages;
using Bentley.Licensing.ActivationWizard.ViewModels;
using Bentley.Licensing.Common;
using Bentley.Licensing.Service.License;
using Microsoft.Win32;
using Xunit;

namespace ActivationWizard.Tests
{
    /// <summary>
    /// The wizard's import of licence files, as its import mode drives the main view model, against the licensing
    /// service started in the same application domain (configured by this assembly's App.config).
    /// </summary>
    public class WizardSession : MarshalByRefObject
    {
        private const string InstallKey = @"SOFTWARE\Bentley\LicenseService\Install";
        private object m_previousLocation;

        public void Start()
        {
            using (var key = Registry.LocalMachine.CreateSubKey(InstallKey))
            {
                m_previousLocation = key.GetValue("Location");
                key.SetValue("Location", AppDomain.CurrentDomain.BaseDirectory);
            }
            typeof(LicenseService).Assembly.GetType("Bentley.Licensing.Service.Program")
                .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
        }

        public void Stop()
        {
            EventWaitHandle.OpenExisting(Bentley.Licensing.Service.SessionEventNames.Shutdown).Set();
            using (var key = Registry.LocalMachine.CreateSubKey(InstallKey))
            {
                if (m_previousLocation == null)
                    key.DeleteValue("Location", false);
                else
                    key.SetValue("Location", m_previousLocation);
            }
        }

        /// <summary>
        /// What App.ImportMode does with the files of its command line, then the wizard's Next: the page the wizard
        /// shows, the statuses the import page hands to the final page, and the page shown after it with its text.
        /// </summary>
        public string Import(params string[] files)
        {
            var main = new MainViewModel();
            ((RadioViewModel)main.ActiveViewModel).SelectedNextPageIndex = 2;
            var page = (ImportPolicyViewModel)main.FindPage(typeof(ImportPolicyViewModel));
            page.FileNames = new System.Collections.ObjectModel.ObservableCollection<string>(files);
            main.ShowBusyWork = false;
            main.NextCmd();
            string shown = main.ActiveViewModel.GetType().Name;

            var message = (DataMessage)page.OnExitToNext();
            string statuses = string.Join(",", ((System.Collections.IEnumerable)message.Data).Cast<object>());
            main.NextCmd();
            return $"{shown} {message.RequestType} {statuses} {main.ActiveViewModel.GetType().Name}: {((FinalMessageOnlyViewModel)main.ActiveViewModel).FinalDisplayMessage}";
        }

        /// <summary>The choice page's choices with the named-access-key form open or not, as App sets it.</summary>
        public int[] Choices(bool namedAccessKeyFormAccessible)
        {
            bool previous = MachineConfiguration.NamedAccessKeyFormAccessible;
            MachineConfiguration.NamedAccessKeyFormAccessible = namedAccessKeyFormAccessible;
            try
            {
                return ((RadioViewModel)new MainViewModel().ActiveViewModel).Choices.Keys.ToArray();
            }
            finally
            {
                MachineConfiguration.NamedAccessKeyFormAccessible = previous;
            }
        }

        /// <summary>The wizard's Next on its import page with no file: it stays there.</summary>
        public string NextWithoutFiles()
        {
            var main = new MainViewModel();
            ((RadioViewModel)main.ActiveViewModel).SelectedNextPageIndex = 2;
            main.NextCmd();
            main.NextCmd();
            return main.ActiveViewModel.GetType().Name;
        }
    }

    public sealed class WizardFixture : IDisposable
    {
        public WizardSession Session { get; private set; }

        public WizardFixture()
        {
            Assembly tests = typeof(WizardSession).Assembly;
            var setup = new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(tests.Location), ConfigurationFile = tests.Location + ".config" };
            AppDomain domain = AppDomain.CreateDomain("wizard", null, setup);
            Session = (WizardSession)domain.CreateInstanceAndUnwrap(tests.FullName, typeof(WizardSession).FullName);
            Session.Start();
        }

        public void Dispose()
        {
            Session.Stop();
        }
    }

    public class ImportPolicyTests : IClassFixture<WizardFixture>
    {
        private readonly WizardSession m_session;

        public ImportPolicyTests(WizardFixture fixture)
        {
            m_session = fixture.Session;
        }

        // A licence file that is no signed policy is refused by the service; the wizard hands the refusal on to its
        // final page, which shows it.
        [Fact]
        public void ImportedFileThatIsNoSignedPolicyIsRefused()
        {
            string file = Path.Combine(Path.GetTempPath(), "wizard-test-" + Guid.NewGuid().ToString("N") + ".belic");
            File.WriteAllText(file, "\"not.a.token\"\n\"bm90IGEgY2VydGlmaWNhdGU=\"\n");
            try
            {
                Assert.Equal("ImportPolicyViewModel ImportReserved Error FinalMessageOnlyViewModel: The licence file could not be imported.", m_session.Import(file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        // A missing file is reported as not found; with no file at all the wizard does not leave the import page.
        [Fact]
        public void MissingFileIsNotFoundAndNoFileStaysOnThePage()
        {
            Assert.Equal("ImportPolicyViewModel ImportReserved FileNotFound FinalMessageOnlyViewModel: The licence file was not found.", m_session.Import("/tmp/no-such-licence-file.belic"));
            Assert.Equal("ImportPolicyViewModel", m_session.NextWithoutFiles());
        }

        // The choice page offers the named access key only where App has opened its form (after its administrator
        // check). (In the service's domain: a wizard made where no service ran kept the later import from its client.)
        [Fact]
        public void NamedAccessKeyIsOfferedOnlyWhenItsFormIsOpen()
        {
            Assert.Equal(new[] { 2, 3 }, m_session.Choices(false));
            Assert.Equal(new[] { 2, 3, 4 }, m_session.Choices(true));
        }
    }
}
