// Stand-in for Windows Installer (msi.dll): the install calls of the install program (068), compiled into it.
// There is no Windows Installer off Windows, so nothing is installed: each install or patch request is recorded
// as one line in WindowsInstaller.requests.log in the temp folder (and in the log that MsiEnableLog set, if any),
// and reported as done. Called members only.
using System;
using System.IO;

namespace Bentley.AppInstall.App
{
    internal static class WindowsInstaller
    {
        const uint ErrorSuccess = 0;
        const uint ErrorInstallPackageOpenFailed = 1619;
        const uint ErrorPatchPackageOpenFailed = 1635;

        static int s_uiLevel = SilentInstallUI.InstalluilevelDefault;
        static string s_logFile;

        /// <summary>The file that holds one line per install request.</summary>
        public static string RequestsFile => Path.Combine(Path.GetTempPath(), "WindowsInstaller.requests.log");

        /// <summary>Sets the UI level for this process's installs; returns the previous one.</summary>
        public static int MsiSetInternalUI(int uiLevel, ref IntPtr hwnd)
        {
            int previous = s_uiLevel;
            if (uiLevel != SilentInstallUI.InstalluilevelNochange)
                s_uiLevel = uiLevel;
            return previous;
        }

        /// <summary>The log of the following installs; an empty path turns it off.</summary>
        public static uint MsiEnableLog(uint logMode, string logFile, uint logAttributes)
        {
            s_logFile = string.IsNullOrEmpty(logFile) ? null : logFile;
            if (s_logFile != null && (logAttributes & SilentInstallUI.InstalllogattributesAppend) == 0)
                File.WriteAllText(s_logFile, string.Empty);
            return ErrorSuccess;
        }

        public static uint MsiInstallProduct(string packagePath, string commandLine)
        {
            return Record("MsiInstallProduct", packagePath, commandLine) ? ErrorSuccess : ErrorInstallPackageOpenFailed;
        }

        public static uint MsiApplyPatch(string patchPackage, string installPackage, int installType, string commandLine)
        {
            return Record("MsiApplyPatch", patchPackage, commandLine) ? ErrorSuccess : ErrorPatchPackageOpenFailed;
        }

        /// <summary>Records the request of a package that can be read; false when it can't.</summary>
        static bool Record(string call, string packagePath, string commandLine)
        {
            if (!File.Exists(packagePath))
                return false;
            string line = string.Format("{0:u} {1} \"{2}\" {3} (UI level {4}){5}", DateTime.UtcNow, call, packagePath, commandLine, s_uiLevel, Environment.NewLine);
            File.AppendAllText(RequestsFile, line);
            if (s_logFile != null)
                File.AppendAllText(s_logFile, line);
            return true;
        }
    }
}
