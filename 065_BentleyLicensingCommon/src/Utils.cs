using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using Bentley.Cloud.ThickClient.Util;
using Common.Logging;

namespace Bentley.Licensing.Common
{
    /// <summary>
    /// Logging helpers shared by the licensing assemblies.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Logs message as an error, with details (text such as a file name or arguments, or the exception
        /// itself) and the exception's whole chain when there is one.
        /// </summary>
        public static void LogError(ILog logger, string message, object details, Exception exception = null)
        {
            exception = exception ?? details as Exception;
            var text = details is Exception || details == null ? message : $"{message} [{details}]";
            if (exception != null)
                text += " - " + exception.PrintAllExceptions();
            logger.Error(text);
        }

        /// <summary>
        /// Logs the caller's stack trace as an error.
        /// </summary>
        public static void LogStackTrace(ILog logger)
        {
            logger.Error(new StackTrace(1, true).ToString());
        }

        /// <summary>
        /// The top-level window of a cached (window handle, process id) pair while the handle is still a live
        /// window, else IntPtr.Zero. Where there is no Windows window system (Mono on Linux) no handle is live.
        /// </summary>
        public static IntPtr IsWindow(Tuple<IntPtr, int> window)
        {
            try
            {
                if (window == null || window.Item1 == IntPtr.Zero || !NativeIsWindow(window.Item1))
                    return IntPtr.Zero;
                var root = GetAncestor(window.Item1, GA_ROOT);
                return root != IntPtr.Zero ? root : window.Item1;
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                return IntPtr.Zero;
            }
        }

        /// <summary>
        /// The id of the process that owns the window, or 0 when it can't be read.
        /// </summary>
        public static int GetWindowProcessId(IntPtr windowHandle)
        {
            try
            {
                GetWindowThreadProcessId(windowHandle, out uint processId);
                return (int)processId;
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                return 0;
            }
        }

        /// <summary>
        /// Stops the licensing service and the connection client, deletes the given files and folders (a missing
        /// or empty one is skipped), then starts the licensing service again from its install location; the
        /// connection client starts again when a licensing program asks for it.
        /// </summary>
        public static void RestartServices(List<string> pathsToClear)
        {
            foreach (Process process in Process.GetProcesses())
            {
                string name = DistributedProcessingController.ProcessNames.Of(process);
                if (name == "Bentley.Licensing.Service" || name == "Bentley.Connect.Client")
                {
                    process.Kill();
                    process.WaitForExit();
                }
            }

            foreach (string path in pathsToClear ?? new List<string>())
            {
                if (Directory.Exists(path ?? ""))
                    Directory.Delete(path, true);
                else if (File.Exists(path ?? ""))
                    File.Delete(path);
            }

            string location = LicenseServiceInfo.GetInstallLocation();
            if (location != null)
                Process.Start(new ProcessStartInfo(Path.Combine(location, "Bentley.Licensing.Service.exe")) { CreateNoWindow = true, UseShellExecute = false });
        }

        private const uint GA_ROOT = 2;

        [DllImport("user32.dll", EntryPoint = "IsWindow")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool NativeIsWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern IntPtr GetAncestor(IntPtr hWnd, uint flags);

        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint processId);
    }
}
