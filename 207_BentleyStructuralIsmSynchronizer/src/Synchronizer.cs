/*
 * Prepares the ISM runtime, then hands control to the engine's server loop or to the synchronizer
 * window, and shows any caught exception in a message box. The static constructor runs once, on
 * the first call to either Run method, so the environment is set up before either mode starts.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Bentley.Structural.Ism.Engine;
using Bentley.Structural.Ism.SynchronizerSupport;
using Bentley.Structural.Ism.SynchronizerUI;
using System.Reflection;

namespace Bentley.Structural.Ism.Synchronizer
{
    internal static class Synchronizer
    {
        static Synchronizer()
        {
            var running_dir = System.Reflection.Assembly.GetExecutingAssembly().Location;
            //From the executable's folder to its parent folder
            var bin_dir = System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(running_dir))+@"\";

            var entrypoint_dll = bin_dir + @"Bentley.Structural.Ism.EntryPoint.dll"; 
            // Set before the load below, so it is already in place when InitializeEnvironment
            // runs.
            Environment.SetEnvironmentVariable("ISM_ENTRYPOINT_PATH_5_0", entrypoint_dll); 
            var asm = System.Reflection.Assembly.LoadFile(entrypoint_dll);
            // Passing true makes a missing type throw; a failure here reaches Main as a
            // TypeInitializationException, not through the Run methods' catch blocks.
            var entrypoint_t = asm.GetType("Bentley.Structural.Ism.EntryPoint_1_0.IsmEntryPoint", true);
            var initenv_m = entrypoint_t.GetMethod("InitializeEnvironment");
            initenv_m.Invoke(null, null); 
            // On unhandled exceptions, use a message box to display them.
            var domain = System.AppDomain.CurrentDomain;
            // Registered last, so failures above are not reported through this handler.
            domain.UnhandledException += UnhandledExceptionHandler;
        }

        public static void RunAsServer(string[] args)
        {
            try
            {
                IsmEngine.RunAsServer();
            }
            catch (Exception exception)
            {
                SynchronizerUiUtils.ShowExceptionMessageBox(exception);
            }
        }

        public static void RunInteractive(string[] args)
        {
            try
            {
                SynchronizerUI.SynchronizerUI.Show(args);
            }
            catch (Exception exception)
            {
                SynchronizerUiUtils.ShowExceptionMessageBox(exception);
            }
        }
        private static void UnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs args)
        {
            var exception = (Exception)args.ExceptionObject;
            SynchronizerUiUtils.ShowExceptionMessageBox(exception);
        }
    }
}
