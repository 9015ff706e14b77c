using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Bentley.Connect.Client.ConnectionClient.Model;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.Client.ViewModel;
using Microsoft.Win32;
using Xunit;

namespace Bentley.Connect.Client.Tests
{
    /// <summary>
    /// The client's start-up work that runs without its window (WPF does not run under Mono): the start signal and
    /// the one-instance lock, the settings store with its registry overrides (through the preferences' view
    /// model), and the launch of the licensing service (188) that the client keeps running.
    /// </summary>
    public class ClientStartTests
    {
        static ClientStartTests()
        {
            // The client database and logs of this run go to a temporary per-user data folder.
            string data = Path.Combine(Path.GetTempPath(), "connect-client-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(data);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", data);
            AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { Directory.Delete(data, true); } catch (IOException) { } };
        }

        [Fact]
        public void StartSignalsOthersAndASecondInstanceFindsTheLockTaken()
        {
            ApplicationIndicators.IndicateAppStarted();
            Assert.True(ClientSessionEvents.EventExists(SessionEventNames.Startup));
            Assert.False(ClientSessionEvents.CreateStartupEvent());

            // App.EnsureOneInstance: the first instance takes the start-up lock, a second one is refused.
            Assert.True(ClientSessionEvents.CreateStartupLockEvent());
            Assert.False(ClientSessionEvents.CreateStartupLockEvent());
        }

        [Fact]
        public void PreferenceIsStoredAndARegistryOverrideWinsAndLocksIt()
        {
            const string installKey = @"Software\Bentley\BentleyDesktopClient\Install";
            Manager.InitializeApplicationSettingsStorage();
            var preferences = new GeneralPreferencesViewModel();

            preferences.MinimizeOnSignIn = true;
            Assert.True(preferences.MinimizeOnSignIn);
            Assert.False(preferences.MinimizeOnSignInOverridden);

            using (var key = Registry.CurrentUser.CreateSubKey(installKey))
                key.SetValue("MinimizeOnSignIn", "false");
            try
            {
                Assert.False(preferences.MinimizeOnSignIn);
                Assert.True(preferences.MinimizeOnSignInOverridden);
            }
            finally
            {
                using (var key = Registry.CurrentUser.CreateSubKey(installKey))
                    key.DeleteValue("MinimizeOnSignIn", false);
            }
        }

        [Fact]
        public void LicenceServiceIsLaunchedFromItsInstallLocationAndNotFromElsewhere()
        {
            const string installKey = @"SOFTWARE\Bentley\LicenseService\Install";
            string bin = Path.GetDirectoryName(typeof(ClientStartTests).Assembly.Location);
            string empty = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "no-licensing-" + Guid.NewGuid().ToString("N"))).FullName;
            object previous;
            using (var key = Registry.LocalMachine.CreateSubKey(installKey))
                previous = key.GetValue("Location");
            try
            {
                SetLocation(installKey, empty);
                Assert.False(Utils.LaunchLicenseService());

                SetLocation(installKey, bin);
                Assert.True(Utils.LaunchLicenseService());
                int[] launched = ServiceProcesses(Path.Combine(bin, "Bentley.Licensing.Service.exe"));
                Assert.NotEmpty(launched);
                foreach (int id in launched)
                    Process.GetProcessById(id).Kill();
            }
            finally
            {
                using (var key = Registry.LocalMachine.CreateSubKey(installKey))
                {
                    if (previous == null)
                        key.DeleteValue("Location", false);
                    else
                        key.SetValue("Location", previous);
                }
            }
        }

        static void SetLocation(string installKey, string location)
        {
            using (var key = Registry.LocalMachine.CreateSubKey(installKey))
                key.SetValue("Location", location);
        }

        /// <summary>This run's children that run the given program (their command line names it).</summary>
        static int[] ServiceProcesses(string program)
        {
            int self = Process.GetCurrentProcess().Id;
            return Directory.GetDirectories("/proc").Select(d => Path.GetFileName(d)).Where(n => n.All(char.IsDigit)).Select(int.Parse)
                .Where(id =>
                {
                    try
                    {
                        string stat = File.ReadAllText("/proc/" + id + "/stat");
                        int parent = int.Parse(stat.Substring(stat.LastIndexOf(')') + 2).Split(' ')[1]);
                        return parent == self && File.ReadAllText("/proc/" + id + "/cmdline").Contains(program);
                    }
                    catch (IOException) { return false; }
                }).ToArray();
        }
    }
}
