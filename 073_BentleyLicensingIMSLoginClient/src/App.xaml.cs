/*
 * Configures Serilog from app settings, then, if the command line carries a culture argument,
 * applies that culture before WPF finishes starting up. The argument parser is a static field
 * built once from the process command line. The logger must be set before the culture step,
 * because SetUICulture logs through it.
 */
using Bentley.Cloud.ThickClient.Util.YACLAP;
using Bentley.Licensing.Common;
using Bentley.Licensing.IMSLoginClient.ViewModel;
using Common.Logging;
using Serilog;
using System;
using System.Configuration;
using System.Globalization;
using System.Threading;
using System.Windows;

namespace Bentley.Licensing.IMSLoginClient
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Created during static initialization from Environment.GetCommandLineArgs(), whose first
        /// element is the executable path; the characters '-', '/' and ':' are handed to the parser
        /// as its syntax.
        /// </summary>
        private static readonly ArgParser argParser = new ArgParser(Environment.GetCommandLineArgs(), new[] { '-', '/' }, ':');

        private static ILog s_logger;

        protected override void OnStartup(StartupEventArgs e)
        {
            //set up logging first
            Log.Logger = SerilogLoggerFactory.ConvertToLogger(
                ConfigurationManager.AppSettings["Serilog_File_Path"],
                ConfigurationManager.AppSettings["Serilog_Roll_On_Size_Limit"],
                ConfigurationManager.AppSettings["Serilog_File_Size_Limit_Bytes"],
                ConfigurationManager.AppSettings["Serilog_Max_Retained_Files"], true);

            // Assigned only after Log.Logger is configured; SetUICulture relies on this field
            // being non-null.
            s_logger = LogManager.GetLogger("App");
            s_logger.Trace("Entering App.OnStartup");

            // Without the argument, the thread keeps the culture supplied by the operating system.
            if (argParser.Exists("culture"))
            {
                this.SetUICulture(argParser["culture"].Value, Thread.CurrentThread);
            }

            s_logger.Trace("Leaving App.OnStartup");
            // The base call comes last, so the Startup event and anything created after it already
            // see the chosen culture.
            base.OnStartup(e);
        }

        /// <summary>
        /// Sets the cultures for a thread specified.
        /// </summary>
        /// <param name="culture">The culture.</param>
        /// <param name="thread">The thread.</param>
        private void SetUICulture(string culture, Thread thread)
        {
            try
            {
                s_logger.DebugFormat("Setting Culture = \"{0}\"...", culture);
                // A neutral name such as "fr" becomes a specific culture such as "fr-FR"; an
                // unknown name throws CultureNotFoundException before any thread setting changes.
                CultureInfo ci = CultureInfo.CreateSpecificCulture(culture);
                thread.CurrentUICulture = ci;
                thread.CurrentCulture = ci;
                // The default properties also cover threads that have not set their own culture,
                // so later background work formats with the same culture.
                CultureInfo.DefaultThreadCurrentCulture = ci;
                CultureInfo.DefaultThreadCurrentUICulture = ci;
            }
            catch (CultureNotFoundException)
            {
                // The culture reported here is the unchanged current one, since the failing call
                // comes before any assignment.
                s_logger.ErrorFormat("Invalid culture {0}. Defaulting to {1}", culture, Thread.CurrentThread.CurrentUICulture.ToString());
            }
            catch (Exception e)
            {
                s_logger.ErrorFormat("An error occurred setting culture in application - {0}", e.Message);
            }
        }
    }
}
