/*
 * Starts the synchronizer in server or interactive mode, depending on the command-line arguments.
 */
using System;
using System.Linq;
using System.Windows.Forms;
namespace Bentley.Structural.Ism.Synchronizer
{
    internal static class EntryPoint
    {
        [System.STAThread]
        private static void Main(string[] args)
        {
            // Any non-empty value, even "0", shows the debugger-attach prompt before anything else
            // runs.
            var breakenv = System.Environment.GetEnvironmentVariable("breakIntoDebugger");
            if (!string.IsNullOrEmpty(breakenv))
            {
                System.Diagnostics.Debugger.Launch();
            }
            Application.EnableVisualStyles();
            // Both calls must come before the first window is created.
            Application.SetCompatibleTextRenderingDefault(false);

            if (DoRunAsServer(args))
            {
                Synchronizer.RunAsServer(args);
            }
            else
            {
                Synchronizer.RunInteractive(args);
            }

        }

        private static bool DoRunAsServer(string[] args)
        {
            // Exact, case-sensitive match, so "-ICalledFromIsm" selects interactive mode.
            return args.Any(t => t.Equals("-icalledfromism"));
        }

    }
}
