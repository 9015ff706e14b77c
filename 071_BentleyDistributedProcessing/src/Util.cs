using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Bentley.DistributedProcessing
{
    /// <summary>
    /// Checks on the shared directory, paths, product versions and credentials.
    /// </summary>
    public static class Util
    {
        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetGetConnection(string localName, StringBuilder remoteName, ref int length);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool LogonUser(string userName, string domain, string password, int logonType, int logonProvider, out IntPtr token);

        [DllImport("kernel32.dll")]
        private static extern bool CloseHandle(IntPtr handle);

        /// <summary>
        /// False for UNC paths and paths on network drives, where file change events can't be
        /// relied on.
        /// </summary>
        public static bool IsLocalPath(string path)
        {
            if (path.StartsWith(@"\\") || path.StartsWith("//"))
            {
                return false;
            }
            try
            {
                return new DriveInfo(Path.GetPathRoot(Path.GetFullPath(path))).DriveType != DriveType.Network;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// True when the directory exists and a file can be created in it.
        /// </summary>
        public static bool DirectoryExistsAndIsWriteable(string path)
        {
            if (String.IsNullOrEmpty(path) || !Directory.Exists(path))
            {
                return false;
            }
            try
            {
                string probe = Path.Combine(path, Guid.NewGuid().ToString());
                File.Create(probe).Close();
                File.Delete(probe);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The network path of a path on a mapped drive ("Z:\jobs" gives "\\server\share\jobs");
        /// any other path is returned unchanged.
        /// </summary>
        public static string GetUNCPath(string path)
        {
            if (path == null || path.Length < 2 || path[1] != ':')
            {
                return path;
            }
            try
            {
                StringBuilder remoteName = new StringBuilder(512);
                int length = remoteName.Capacity;
                if (0 == WNetGetConnection(path.Substring(0, 2), remoteName, ref length))
                {
                    return remoteName.ToString().TrimEnd('\\') + path.Substring(2);
                }
            }
            catch (Exception)
            {
                // no network drives where the Windows networking library is missing
            }
            return path;
        }

        /// <summary>
        /// Validates the shared directory, letting the user choose one when it is invalid.
        /// </summary>
        public static bool ValidateSharedDirectory()
        {
            return ValidateSharedDirectory(true);
        }

        /// <summary>
        /// True when the configured shared directory exists and is writable. Otherwise, with
        /// promptUser, the EditSharedDirectory dialog is shown; it closes with OK only on a valid
        /// directory, which is then saved in Settings.
        /// </summary>
        public static bool ValidateSharedDirectory(bool promptUser)
        {
            string sharedDirectory = Settings.Instance.SharedDirectory;
            if (DirectoryExistsAndIsWriteable(sharedDirectory))
            {
                return true;
            }
            if (!promptUser)
            {
                return false;
            }
            using (EditSharedDirectory dialog = new EditSharedDirectory())
            {
                dialog.sharedDirTextBox.Text = sharedDirectory ?? String.Empty;
                if (DialogResult.OK != dialog.ShowDialog())
                {
                    return false;
                }
                Settings.Instance.SharedDirectory = dialog.sharedDirTextBox.Text;
            }
            return true;
        }

        /// <summary>
        /// The range of product versions a job accepts, from the versions named in its product
        /// string: two give [first, second], one gives [it, any later], none gives any version.
        /// Example: "Designer 8.11.7-8.11.9" gives [8.11.7, 8.11.9].
        /// </summary>
        public static Version[] ResolveVersion(string product)
        {
            MatchCollection matches = Regex.Matches(product ?? String.Empty, @"\d+(\.\d+){1,3}");
            Version low = (matches.Count > 0) ? new Version(matches[0].Value) : new Version(0, 0);
            Version high = (matches.Count > 1) ? new Version(matches[1].Value) : new Version(Int32.MaxValue, Int32.MaxValue, Int32.MaxValue, Int32.MaxValue);
            return new Version[] { low, high };
        }

        /// <summary>
        /// True when the account can log on; false where the system logon service is missing.
        /// </summary>
        public static bool AreCredentialsValid(string domain, string userName, string password)
        {
            try
            {
                IntPtr token;
                // 3 = network logon, 0 = default provider
                if (LogonUser(userName, String.IsNullOrEmpty(domain) ? "." : domain, password, 3, 0, out token))
                {
                    CloseHandle(token);
                    return true;
                }
            }
            catch (Exception exception)
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Credentials could not be checked: " + exception.Message);
            }
            return false;
        }
    }
}
