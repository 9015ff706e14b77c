using System;
using System.Runtime.InteropServices;

namespace Bentley.Licensing.ActivationWizard.Utils
{
    /// <summary>
    /// The console of this windowed program, for its command-line modes: attached to the parent's console or
    /// made, and freed again. Off Windows the program already writes to its terminal.
    /// </summary>
    public static class ConsoleAllocator
    {
        private const int ATTACH_PARENT_PROCESS = -1;

        public static void ShowConsoleWindow()
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT && GetConsoleWindow() == IntPtr.Zero && !AttachConsole(ATTACH_PARENT_PROCESS))
                AllocConsole();
        }

        public static void CloseConsoleWindow()
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                FreeConsole();
        }

        [DllImport("kernel32.dll")]
        private static extern IntPtr GetConsoleWindow();

        [DllImport("kernel32.dll")]
        private static extern bool AttachConsole(int processId);

        [DllImport("kernel32.dll")]
        private static extern bool AllocConsole();

        [DllImport("kernel32.dll")]
        private static extern bool FreeConsole();
    }
}
