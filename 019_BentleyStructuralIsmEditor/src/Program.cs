using System;
using System.Windows.Forms;

using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.Editor
{
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Both calls must run before the first window is created, or Windows Forms rejects the
            // text rendering setting.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // 7361 - force-show the splash screen
            System.Environment.SetEnvironmentVariable("ISM_FORCESHOW_SPLASHSCREEN", "1");

            // get the number of args
            int countArgs = args.Length;

            // get the file name, if provided
            string filePath = (0 < countArgs) ? args[0] : "";

            // Only the first argument is used as a file path; any further arguments are ignored.
            if (!String.IsNullOrEmpty(filePath))
            {
                // create form instance this one instance of ISM Editor will open with the provided filename
                RunWithFile(filePath);
            }
            else
            {
                // 'normal' startup
                RegularRun();
            }
        }

        private static void RegularRun()
        {
            // invoke the main window
            Application.Run(new MainWindow());
        }

        private static void RunWithFile(String filePath)
        {
            // to open the file...
            MainWindow mainWindow = new MainWindow();

            // The file is opened before the message loop starts, so the window appears with the
            // model already loaded. If OpenFile throws, the window is never shown.
            mainWindow.OpenFile(filePath);

            // run the form
            Application.Run(mainWindow);
        }
    }
}
