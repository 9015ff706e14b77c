using System;
using System.Linq;
using System.Windows;

using System.Threading;
using System.Globalization;

namespace DgnIndexer
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Kept in a static field so the named mutex lives as long as the process and a second copy
        /// sees it as held.
        /// </summary>
        private static System.Threading.Mutex singleInstanceMutex = new System.Threading.Mutex(true, "DgnIndexingConfigurationAppMutex");

        /// <summary>
        /// Reads the culture to run under from the first command line argument, given as "name:culture".
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private System.Globalization.CultureInfo ParseCultureFromCommandLine(string[] args)
        {
            if (args.Length < 1)
                return (null);

            // A first argument such as "/lang:de-DE" yields "de-DE"; anything after a second colon
            // is ignored.
            string[] culture = args[0].Split(':');

            if (culture.Length < 2)
                return (null);

            // An unknown culture name throws CultureNotFoundException.
            CultureInfo currentCulture = System.Globalization.CultureInfo.GetCultureInfo(culture[1]);

            return currentCulture;
        }

        /// <summary>
        /// Called when the application starts.  If we don't get the mutex, shutdown the application.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnStartup(StartupEventArgs e)
        {
            if (!singleInstanceMutex.WaitOne(TimeSpan.Zero, true))
            {
                Current.Shutdown();
                return;
            }

            CultureInfo ci = ParseCultureFromCommandLine(e.Args);

            // Must be set before base.OnStartup opens the StartupUri window, because its x:Static
            // resource strings are looked up under CurrentUICulture.
            if (null != ci)
                Thread.CurrentThread.CurrentUICulture = ci;

            base.OnStartup(e);
        }
    }
}
