// The client's own helpers, written from their callers (App, the tray menus, the about/preference/application
// view models): launching the licensing programs from the licensing service's install location, the EULA
// file, the tray icons, the application version, the e-mail check and the setting-override check.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Media.Imaging;
using Bentley.Licensing.Client.API.Utils;
using Bentley.Update.Client;
using Bentley.QueryWindowsInstaller;
using global::Common.Logging;

namespace Bentley.Connect.Client
{
    public static class Utils
    {
        static readonly ILog s_logger = LogManager.GetLogger(typeof(Utils));

        public enum AppIcon { _24x24_32bit }

        /// <summary>Starts the licensing service (Bentley.Licensing.Service.exe) from its install location; false when it is not there or did not start.</summary>
        public static bool LaunchLicenseService()
        {
            return Launch(LicenseServiceInfo.GetInstallLocation(), "Bentley.Licensing.Service.exe", null);
        }

        public static bool LaunchLicenseManagementTool(string[] args = null)
        {
            return Launch(LicenseServiceInfo.GetInstallLocation(), "Bentley.Licensing.LicenseTool.exe", args);
        }

        public static bool LaunchLicenseHealthCheck(string[] args)
        {
            return Launch(LicenseServiceInfo.GetInstallLocation(), "HealthCheck.exe", args);
        }

        public static bool LaunchLogCollector(string[] args)
        {
            return Launch(LicenseServiceInfo.GetInstallLocation(), "LogCollector.exe", args);
        }

        public static bool LaunchUpdateClient(CallingAgent agent)
        {
            return Launch(AppDomain.CurrentDomain.BaseDirectory, "Bentley.Update.Client.exe", new[] { "-agent:" + agent });
        }

        static bool Launch(string folder, string exe, string[] args)
        {
            if (string.IsNullOrEmpty(folder) || !File.Exists(Path.Combine(folder, exe)))
            {
                s_logger.ErrorFormat("{0} not found in \"{1}\"", exe, folder);
                return false;
            }
            try
            {
                string arguments = args == null ? "" : string.Join(" ", args.Select(a => "\"" + a + "\""));
                return Process.Start(new ProcessStartInfo(Path.Combine(folder, exe), arguments) { UseShellExecute = false, WorkingDirectory = folder }) != null;
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat("Could not start {0}: {1}", exe, ex.Message);
                return false;
            }
        }

        public static string GetEULAFileLocation()
        {
            return Bentley.Licensing.Common.MachineConfiguration.LicenseServiceEulaFile;
        }

        public static string GetApplicationVersion()
        {
            return (Assembly.GetEntryAssembly() ?? typeof(Utils).Assembly).GetName().Version.ToString();
        }

        public static bool RunningAs64Bit()
        {
            return Environment.Is64BitProcess;
        }

        public static bool IsEmailAddressValid(string address)
        {
            return !string.IsNullOrEmpty(address) && Regex.IsMatch(address, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }

        static readonly string[] s_overrideKeys = { @"Software\Bentley\BentleyDesktopClient\Install", @"Software\Bentley\BentleyDesktopClient" };

        /// <summary>True when the registry (HKCU, then HKLM; the install key first) sets the setting, which then wins over the user's choice.</summary>
        public static bool IsSettingOverridden(string name)
        {
            return new[] { "HKCU", "HKLM" }.Any(root => s_overrideKeys.Any(key => !string.IsNullOrEmpty(global::RegistryHelper.GetRegistryValue(root, key, name) as string)));
        }

        public static ICollection<IProduct> GetInstalledProductList()
        {
            return UpdateClientModel.GetInstalledProducts();
        }

        // The tray icons: no art ships, so each is a blank 16x16 icon.
        public static Stream GetApplicationSignedInImageAsStream() { return BlankIcon(); }
        public static Stream GetApplicationNotificationImageAsStream() { return BlankIcon(); }
        public static Stream GetApplicationWarningImageAsStream() { return BlankIcon(); }

        public static BitmapSource GetApplicationBitmapSource(AppIcon icon)
        {
            return BitmapFrame.Create(BlankIcon());
        }

        static Stream BlankIcon()
        {
            var stream = new MemoryStream();
            using (var bitmap = new System.Drawing.Bitmap(16, 16))
            using (var icon = System.Drawing.Icon.FromHandle(bitmap.GetHicon()))
                icon.Save(stream);
            stream.Position = 0;
            return stream;
        }

        /// <summary>Asks for the proxy's user name and password; null credentials when the user cancels.</summary>
        public static void PromptForNetworkCredentials(string title, string message, out NetworkCredential credentials)
        {
            credentials = null;
            using (var form = new System.Windows.Forms.Form { Text = title, Width = 360, Height = 190, FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog })
            {
                var text = new System.Windows.Forms.Label { Text = message, Left = 10, Top = 10, Width = 320 };
                var user = new System.Windows.Forms.TextBox { Left = 10, Top = 40, Width = 320 };
                var password = new System.Windows.Forms.TextBox { Left = 10, Top = 70, Width = 320, UseSystemPasswordChar = true };
                var ok = new System.Windows.Forms.Button { Text = "OK", Left = 170, Top = 110, DialogResult = System.Windows.Forms.DialogResult.OK };
                var cancel = new System.Windows.Forms.Button { Text = "Cancel", Left = 255, Top = 110, DialogResult = System.Windows.Forms.DialogResult.Cancel };
                form.Controls.AddRange(new System.Windows.Forms.Control[] { text, user, password, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK && user.Text.Length > 0)
                    credentials = new NetworkCredential(user.Text, password.Text);
            }
        }
    }
}
