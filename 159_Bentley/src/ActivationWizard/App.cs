/*
 * Startup for a WPF licensing wizard that either runs one command-line operation without showing
 * the wizard or opens the main window. OnStartup first configures logging, server-mode and
 * access-key flags, and the UI culture, then picks exactly one mode from the parsed switches and
 * finally shuts the application down. Each mode helper reads the shared static argParser, opens
 * short-lived ServiceClientAPI instances and reports results through the console, the log or a
 * dialog. The FailWith* helpers end the process with exit code 2, so no code after a call to them
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Markup;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Cloud.ThickClient.Util.YACLAP;
using Bentley.Discovery.Buddi.Client;
using Bentley.Licensing.ActivationWizard.Utils;
using Bentley.Licensing.ActivationWizard.Utils.Model;
using Bentley.Licensing.ActivationWizard.ViewModels;
using Bentley.Licensing.Client.API.Utils;
using Bentley.Licensing.Client.API.V1;
using Bentley.Licensing.Common;
using Bentley.Licensing.ServiceUI;
using Common.Logging;
using ContractInfo = Bentley.Licensing.Client.API.V1.ContractInfo;
using Bentley.Licensing.Client.API.V1.Interface;
using Serilog;


namespace ActivationWizard
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        /// <summary>
        /// Parsed once from the raw process arguments, with '-' and '/' as switch prefixes and ':'
        /// separating a switch from its value. Every mode method reads switches from here, while
        /// some methods also rescan the raw args themselves.
        /// </summary>
        private static readonly ArgParser argParser = new ArgParser(Environment.GetCommandLineArgs(), new[] { '-', '/' }, ':');

        public App()
        {

        }

        /// <summary>
        /// Assigned in OnStartup after Serilog is configured; helpers that log through it must not
        /// run before that point.
        /// </summary>
        private static ILog s_logger;
        /// <summary>
        /// Separate logger used for server-mode setup results and failures, taken from QuickLogger
        /// rather than the named "AW" logger.
        /// </summary>
        private static Serilog.ILogger quick_logger;

        /// <summary>
        /// Ordering matters here: logging must exist before the trace banner, and the culture must
        /// be set before WPF's language metadata is overridden. The mode branches below are checked
        /// in order, so when several switches are given only the first matching branch runs.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            // Set when any argument ends in ".belic". It is consulted only after the help,
            // deployedses and import-checkout switches have been ruled out.
            bool importMode = false;


            foreach (string arg in Environment.GetCommandLineArgs())
            {
                // Case-sensitive and needs at least one character before the extension, so
                // "x.belic" matches but ".belic" alone or "X.BELIC" does not.
                Regex regexExistsOnCommandLine = new Regex(@".+(\.belic)$");

                if (regexExistsOnCommandLine.IsMatch(arg))
                {
                    importMode = true;
                }
            }

            // The headless flag is stored before logging is configured.
            if (argParser.Exists("headless"))
            {
                Bentley.Licensing.Common.MachineConfiguration.Headless = true;
            }

            // The four size, path and retention settings come from app.config as raw strings and
            // are handed to the factory unchanged.
            Serilog.Log.Logger = Bentley.Licensing.Common.SerilogLoggerFactory.ConvertToLogger(ConfigurationManager.AppSettings["Serilog_File_Path"],
                                                                                                ConfigurationManager.AppSettings["Serilog_Roll_On_Size_Limit"],
                                                                                                ConfigurationManager.AppSettings["Serilog_File_Size_Limit_Bytes"],
                                                                                                ConfigurationManager.AppSettings["Serilog_Max_Retained_Files"],
                                                                                                true);

            s_logger = LogManager.GetLogger("AW");
            quick_logger = Bentley.Licensing.Common.QuickLogger.QuickLog;

            // Server setup runs only when no headless switch is present, and OnStartup still
            // continues to the mode dispatch afterwards, so a GUI launch with serversetup also
            // jumps to a specific wizard page further down.
            if (argParser.Exists("serversetup") && !(argParser.Exists("headless")
                                                   || argParser.Exists("-headless")))
            {
                // A failed admin check ends the process here, because FailWithConsoleMessage calls
                // Environment.Exit(2).
                if (!IsAdministrator())
                {
                    FailWithConsoleMessage(Bentley.Licensing.ActivationWizard.Properties.Resources.ServerMode_RequireAdmin);
                }

                ServerSetup();
            }

            // Showing the named-access-key form requires an elevated process, and the flag is
            // stored in machine configuration.
            if (argParser.Exists("snak") || argParser.Exists("shownamedaccesskey"))
            {
                if (!IsAdministrator())
                {
                    FailWithConsoleMessage(Bentley.Licensing.ActivationWizard.Properties.Resources.AccessKey_RequireAdmin);
                }

                Bentley.Licensing.Common.MachineConfiguration.NamedAccessKeyFormAccessible = true;
            }

            // The handler only logs the exception message and does not stop the runtime from
            // terminating.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainOnUnhandledException;

            s_logger.Trace("*********************************************");
            s_logger.Trace("************  Activation Wizard  ************");
            s_logger.Trace("*********************************************");

            // Read after any ServerSetup above, so a successful setup in this same run already
            // counts as server mode.
            bool serverStatus = MachineConfiguration.ServerModeEnabled;

            // Once server mode is enabled on the machine, every launch of the wizard needs
            // administrator rights.
            if (!IsAdministrator() & serverStatus)
            {
                FailWithConsoleMessage(Bentley.Licensing.ActivationWizard.Properties.Resources.ServerMode_RequireAdmin);
            }

            // An explicit -culture value such as "-culture:fr-FR" takes priority over the language
            // recorded in the install's MultiLingualSupport.ini.
            if (argParser.Exists("culture"))
            {
                SetUICulture(argParser["culture"].Value, Thread.CurrentThread);
            }
            else
            {
                SetInstalledUICulture();
            }

            try
            {
                // Converts the thread UI culture chosen above into the XmlLanguage that WPF uses
                // for bindings and formatting.
                var culture = XmlLanguage.GetLanguage(Thread.CurrentThread.CurrentUICulture.IetfLanguageTag);

                // WPF metadata overrides for a type can only be registered once per AppDomain; any
                // exception is logged and startup goes on with the default language.
                FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement),
                    new FrameworkPropertyMetadata(culture));
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat("An error occurred while overriding the wpf framework culture - {0}", ex.Message);
            }

            // The region lookup is used only for the debug log, so a failure is swallowed.
            try
            {
                s_logger.DebugFormat("Region: {0}", UrlCache.GetBUDDIRegionCode());
            }
            catch (Exception ex)
            {
                s_logger.DebugFormat("No Region Set", ex);
            }

            // The result of IsServerModeEnabled is discarded, so the call serves only to contact
            // the service once before a mode runs.
            using (ServiceClientAPI obj = new ServiceClientAPI())
            {
                obj.IsServerModeEnabled();
            }

            // The base startup runs only after all the configuration above, and before any window
            // or command mode.
            base.OnStartup(e);

            // Help wins over every other switch, and only one branch of this chain runs.
            if (argParser.Exists("help") || argParser.Exists("?"))
            {
                ConsoleCommandsHelp();
            }
            else if (argParser.Exists("deployedses") || argParser.Exists("dses"))
            {
                SetDeployedSES(Environment.GetCommandLineArgs());
            }
            else if ((argParser.Exists("ic") || argParser.Exists("importcheckout") || argParser.Exists("i") || argParser.Exists("import")))
            {
                // Checked before importMode, so "-import:file.belic" is handled as an import
                // checkout and never as the GUI import path.
                ImportCheckout(Environment.GetCommandLineArgs());
            }
            else if (importMode)
            {
                // Reached only when a bare .belic path was passed without an import switch, for
                // example when the file is opened from Explorer.
                ImportMode(Environment.GetCommandLineArgs());
            }
            else if (argParser.Exists("is") || argParser.Exists("installservice"))
            {
                InstallService();
            }
            else if (argParser.Exists("ci") || argParser.Exists("checkin"))
            {
                CheckinMode();
            }
            else if (argParser.Exists("s") || argParser.Exists("silent"))
            {
                SilentMode(Environment.GetCommandLineArgs());
            }
            else if (argParser.Exists("h") || argParser.Exists("headless"))
            {
                HeadlessMode(Environment.GetCommandLineArgs());
            }
            else if (argParser.Exists("nak") || argParser.Exists("namedaccesskey"))
            {
                NamedAccessKey(Environment.GetCommandLineArgs());
            }
            else if (argParser.Exists("dah") || argParser.Exists("deletealertinghistory"))
            {
                DeleteAlertingHistory();
            }
            else
            {
                // Default GUI path: in server mode an interactive sign-in has to succeed first, or
                // the process exits.
                StartIMSClientIfNecessary();

                var mainWindow = new MainWindow();

                // Makes the radio page preselect a fixed next-page index when the wizard is opened
                // for server setup.
                if (argParser.Exists("serversetup"))
                {
                    ((RadioViewModel)((MainViewModel)mainWindow.DataContext).ActiveViewModel).SelectedNextPageIndex = 3;
                }

                // Blocks until the wizard window closes, after which control falls through to
                // Shutdown.
                mainWindow.ShowDialog();
            }

            // Every mode returns here, so the application never stays running after its single
            // task.
            Shutdown();
        }

        /// <summary>
        /// Builds the console help text, with each switch name padded into a fixed 33-character
        /// column and continuation lines indented by the same width.
        /// </summary>
        private void ConsoleCommandsHelp()
        {
            int width = 33;
            string pad = new String(' ', width);
            StringBuilder help = new StringBuilder();

            help.AppendLine($"{HelpSpacing("import <i, ic, importcheckout>", width)}{Bentley.Licensing.ActivationWizard.Properties.Resources.ImportHelp1}");
            help.AppendLine($"{pad}{Bentley.Licensing.ActivationWizard.Properties.Resources.ImportHelp2}");
            help.AppendLine($"{pad}{Bentley.Licensing.ActivationWizard.Properties.Resources.Example} -import:\"C:\\Users\\User1\\Downloads\\a75b48967971.zip\"");
            help.AppendLine("");

            help.AppendLine($"{HelpSpacing("checkin <ci>", width)}{Bentley.Licensing.ActivationWizard.Properties.Resources.CheckinHelp1}");
            help.AppendLine($"{pad}{Bentley.Licensing.ActivationWizard.Properties.Resources.CheckinHelp2}");
            help.AppendLine($"{pad}{Bentley.Licensing.ActivationWizard.Properties.Resources.CheckinHelp3}");
            help.AppendLine($"{pad}{Bentley.Licensing.ActivationWizard.Properties.Resources.Example} -checkin -id:1000 -features:thefeatures -machinename:workstation01");
            help.AppendLine("");

            help.AppendLine($"{HelpSpacing("silent <s>", width)}{Bentley.Licensing.ActivationWizard.Properties.Resources.SilentHelp1}");
            help.AppendLine($"{pad}{Bentley.Licensing.ActivationWizard.Properties.Resources.SilentHelp2}");
            help.AppendLine($"{pad}{Bentley.Licensing.ActivationWizard.Properties.Resources.SilentHelp3}");
            help.AppendLine($"{pad}{Bentley.Licensing.ActivationWizard.Properties.Resources.Example} -silent -1000:features -2000:features2");
            help.AppendLine("");

            help.AppendLine($"{HelpSpacing("namedaccesskey <nak>", width)}{Bentley.Licensing.ActivationWizard.Properties.Resources.NamedAccessKeyHelp1}");
            help.AppendLine($"{pad}{Bentley.Licensing.ActivationWizard.Properties.Resources.NamedAccessKeyHelp2}");
            help.AppendLine($"{pad}{Bentley.Licensing.ActivationWizard.Properties.Resources.Example} -namedaccesskey:keyName,ba356199-a9ad-4081-b84b-749d9b10212c");
            help.AppendLine($"{pad}{Bentley.Licensing.ActivationWizard.Properties.Resources.Example} -namedaccesskey:keyName -allowExternal");
            help.AppendLine("");

            help.AppendLine($"{HelpSpacing("deletealertinghistory <dah>", width)}{Bentley.Licensing.ActivationWizard.Properties.Resources.DeleteAlertingHistoryHelp}");

            DisplayConsoleMessageAndWait(help.ToString());
        }

        private string HelpSpacing(string line, int length)
        {
            // Pads the switch text to the full width, cuts it to width minus 3 and appends " - ",
            // so every prefix is exactly the width long; with width 33, "silent <s>" becomes 10
            // characters plus 20 spaces plus " - ".
            return $"{line.PadRight(length).Substring(0, length - 3)} - ";
        }

        /// <summary>
        /// Shows the message, then sets exit code 2 both through ExitCode and through
        /// Environment.Exit, which ends the process even where the WPF shutdown alone would not
        /// take effect at once.
        /// </summary>
        private static void FailWithConsoleMessage(string msg)
        {
            DisplayConsoleMessageAndWait(msg);
            Environment.ExitCode = 2;
            Application.Current.Shutdown();
            Environment.Exit(2);

        }

        /// <summary>
        /// Opens a console window, since a WPF process has none of its own, and then waits for a
        /// key unless -nowait was given.
        /// </summary>
        private static void DisplayConsoleMessageAndWait(string msg)
        {
            ConsoleAllocator.ShowConsoleWindow();
            Console.WriteLine(msg);
            WaitUnlessSpecified();
        }

        /// <summary>
        /// Closes the console after a fixed pause; the default of 5 seconds becomes a 5000 ms
        /// sleep.
        /// </summary>
        private static void DisplayConsoleMessageAndClose(string msg, int secondsToWait = 5)
        {
            ConsoleAllocator.ShowConsoleWindow();
            Console.WriteLine(msg);
            Thread.Sleep(secondsToWait * 1000);
            ConsoleAllocator.CloseConsoleWindow();
        }

        /// <summary>
        /// Logs to the "AW" logger and exits with code 2 without showing a console.
        /// </summary>
        private static void FailWithLogEntry(string msg)
        {

            s_logger.Error(msg);
            Application.Current.Shutdown();
            Environment.Exit(2);
        }

        /// <summary>
        /// Same exit path as FailWithLogEntry, but writes to the quick logger used for server-mode
        /// messages.
        /// </summary>
        private static void FailWithServerLogEntry(string msg)
        {
            quick_logger.Error(msg);
            Application.Current.Shutdown();
            Environment.Exit(2);
        }

        /// <summary>
        /// -nowait makes WaitUnlessSpecified sleep for 3 seconds instead of waiting for a key
        /// press, so unattended runs can finish.
        /// </summary>
        private static bool IfNoWaitForResponse()
        {
            return argParser.Exists("nowait");
        }

        /// <summary>
        /// Runs the server-mode setup executable from the assembly's directory with the two chosen
        /// ports, then records server mode only when it exits with code 0.
        /// </summary>
        private void ServerSetup()
        {
            if (!IsAdministrator())
            {
                FailWithServerLogEntry("Must be admin to run Activation Wizard in server mode.");
            }

            // Item1 is passed as the -c port and Item2 as the -l port of the setup executable.
            Tuple<string, string> ports = GetServerModePorts();

            s_logger.Info($"ServerSetup - Ports[ CC:{ports.Item1}, LC:{ports.Item2} ]");

            // UseShellExecute is false so that WorkingDirectory and CreateNoWindow apply directly
            // to the child process.
            ProcessStartInfo procInfo = new ProcessStartInfo()
            {
                FileName = "Bentley.Licensing.ServerModeSetup.exe",
                Arguments = $"-c {ports.Item1} -l {ports.Item2}",
                WorkingDirectory = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                CreateNoWindow = true,
                UseShellExecute = false
            };

            try
            {
                Process process = Process.Start(procInfo);

                process.WaitForExit();

                // Exit code 1 means an invalid port and 2 an unavailable one; any other non-zero
                // code leaves server mode unchanged and logs nothing.
                if (0 == process.ExitCode)
                {
                    quick_logger.Information("Server Mode is now ON.");
                    MachineConfiguration.ServerModeEnabled = true;
                }
                else if (1 == process.ExitCode)
                {
                    FailWithServerLogEntry("Server mode setup failed - Provided port was invalid.");
                }
                else if (2 == process.ExitCode)
                {
                    FailWithServerLogEntry("Server mode setup failed - Provided port was unavailable.");
                }
            }
            catch (FileNotFoundException e)
            {
                FailWithServerLogEntry("Server mode setup failed - " + e.Message);
            }
            catch (Exception e)
            {
                FailWithServerLogEntry($"Server mode setup failed - " + e.Message);
            }
        }

        /// <summary>
        /// Returns the two ports as strings, filling in any missing one by scanning for free TCP
        /// ports; each invalid case exits the process through FailWithServerLogEntry.
        /// </summary>
        private static Tuple<string, string> GetServerModePorts()
        {
            string port1Value;
            string port2Value;

            // When both ports are given they are compared and passed on as raw text without being
            // parsed here, so only equality and the literal "0" are rejected.
            if (argParser.Exists("port1") && argParser.Exists("port2"))
            {
                if (argParser["port1"].Value == argParser["port2"].Value)
                {
                    FailWithServerLogEntry("Server mode setup failed - Provided ports must be unique.");
                }

                if (0.ToString() == argParser["port1"].Value ||
                    0.ToString() == argParser["port2"].Value)
                {
                    FailWithServerLogEntry("Do not provide 0 as a port number. If you wish to automatically select a port, provide no port argument.");
                }

                port1Value = argParser["port1"].Value;
                port2Value = argParser["port2"].Value;
            }
            else if (argParser.Exists("port1"))
            {
                // With only port1 given, port2 becomes the first free port above it; for example,
                // port1 5000 with 5001 free yields 5001.
                quick_logger.Information("No port2 provided. Selecting port2 automatically.");

                int port1 = 0;

                // A non-numeric value exits the process, so the zero check below only sees parsed
                // input.
                if (!Int32.TryParse(argParser["port1"].Value, out port1))
                {
                    FailWithServerLogEntry("Server mode setup failed - Provided port was invalid.");
                }

                if (0 == port1)
                {
                    FailWithServerLogEntry("Do not provide 0 as a port number. If you wish to automatically select a port, provide no port argument.");
                }

                int port2 = GetOpenTcpPortInRange(port1 + 1);

                if (0 == port2)
                {
                    FailWithServerLogEntry("Unable to automatically select an open port.");
                }

                port1Value = port1.ToString();
                port2Value = port2.ToString();
            }
            else if (argParser.Exists("port2"))
            {
                // The mirror case of the branch above: port1 is searched for starting one above
                // the given port2.
                quick_logger.Information("No port1 provided. Selecting port1 automatically.");

                int port2 = 0;

                if (!Int32.TryParse(argParser["port2"].Value, out port2))
                {
                    FailWithServerLogEntry("Server mode setup failed - Provided port was invalid.");
                }

                if (0 == port2)
                {
                    FailWithServerLogEntry("Do not provide 0 as a port number. If you wish to automatically select a port, provide no port argument.");
                }

                int port1 = GetOpenTcpPortInRange(port2 + 1);

                if (0 == port1)
                {
                    FailWithServerLogEntry("Unable to automatically select an open port.");
                }

                port1Value = port1.ToString();
                port2Value = port2.ToString();
            }
            else
            {
                // With no ports given, both are searched for from 1000 upward, and the second
                // search starts just above the first result so the two never collide; if 1000 is
                // in use and 1001 is free, port1 is 1001 and the port2 search begins at 1002.
                quick_logger.Information("No ports provided. Selecting ports automatically.");

                int port1 = GetOpenTcpPortInRange(1000);

                int port2 = GetOpenTcpPortInRange(port1 + 1);

                // GetOpenTcpPortInRange returns 0 when nothing is free, which is why 0 is treated
                // as failure.
                if (0 == port1 || 0 == port2)
                {
                    FailWithServerLogEntry("Unable to automatically select an open port.");
                }

                port1Value = port1.ToString();
                port2Value = port2.ToString();
            }

            return Tuple.Create(port1Value, port2Value);
        }

        /// <summary>
        /// Keeps the console open long enough to be read: it waits for a key normally, or sleeps
        /// for 3 seconds when -nowait is present.
        /// </summary>
        private static void WaitUnlessSpecified()
        {
            if (!IfNoWaitForResponse())
            {
                Console.WriteLine(Bentley.Licensing.ActivationWizard.Properties.Resources.AnyKey);
                Console.ReadKey();
            }
            else
            {
                Thread.Sleep(3000);
            }
        }

        /// <summary>
        /// Checks whether the current Windows token belongs to the built-in Administrators role.
        /// </summary>
        private static bool IsAdministrator()
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>
        /// Search TCP-based networking connections to find an open port.
        /// </summary>
        /// <param name="startIndex">Specify a lower bound for port range.</param>
        /// <param name="endIndex">Specify an upper bound for port range.</param>
        /// <returns>Returns the first open port in the range, or 0 if none is found.</returns>
        private static int GetOpenTcpPortInRange(int startIndex = 0, int endIndex = 65535)
        {
            // Takes a single snapshot of the ports that currently have active TCP listeners, so a
            // port taken after this call is still reported as free.
            List <int> usedPorts = System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties().
                                                                                      GetActiveTcpListeners().
                                                                                      Select(p => p.Port).
                                                                                      ToList();

            int firstOpenPort = 0;

            // endIndex is exclusive, so the default range checks ports up to 65534; 0 is returned
            // when every port in range is listed.
            for (int freePort = startIndex; freePort < endIndex; freePort++) {
                if (!usedPorts.Contains(freePort))
                {
                    firstOpenPort = freePort;
                    break;
                }
            }

            return firstOpenPort;
        }

        /// <summary>
        /// Reports whether a desktop user session is active, starting the connection client first
        /// if it is installed but not running.
        /// </summary>
        private bool IsLoggedIn()
        {
            // In server mode no desktop session is consulted, and the result is always false.
            if (MachineConfiguration.ServerModeEnabled) return false;

            using (var client = new Bentley.FENLERIO.Licensing.Client.CCLicenseClient
                       ())
            {
                try
                {
                    if (client.IsDesktopClientApiInstalled())
                    {
                        if (!client.IsRunning())
                        {
                            client.StartConnectionClient();
                        }

                        return client.IsUserSessionActive();
                    }
                }
                catch
                {
                }

                // Reached when the client API is not installed or any call threw; both count as
                // not logged in.
                return false;
            }
        }

        /// <summary>
        /// Checks in local licenses for one product: -id must be an integer, while -features and
        /// -machinename default to empty strings.
        /// </summary>
        private void CheckinMode()
        {
            if (!argParser.Exists("id"))
            {
                FailWithLogEntry(Bentley.Licensing.ActivationWizard.Properties.Resources.RequiredParam_ProductId);
            }

            int productId = 0;
            // FailWithLogEntry exits the process, so productId is always a parsed value once past
            // this check.
            if (!Int32.TryParse(argParser["id"].Value, out productId))
            {
                FailWithLogEntry(Bentley.Licensing.ActivationWizard.Properties.Resources.RequiredParam_ProductId);
            }

            string features = "";
            if (argParser.Exists("features"))
            {
                features = argParser["features"].Value;
            }

            string hostName = "";
            if (argParser.Exists("machinename"))
            {
                hostName = argParser["machinename"].Value;
            }

            // Empty features and host name are passed to the service as empty strings, not as
            // null.
            using (ServiceClientAPI apiClient = new ServiceClientAPI())
            {
                apiClient.CheckInAllLocalLicenses(productId, features, hostName);
            }
        }

        /// <summary>
        /// Activates products without UI and logs a result table: a product counts as Success when
        /// it appears in the entitlements afterwards, and as Error when it was requested but is
        /// missing from them.
        /// </summary>
        private void SilentMode(string[] args)
        {
            s_logger.DebugFormat("Silent product activation");

            using (ServiceClientAPI apiClient = new ServiceClientAPI())
            {
                if (!IsLoggedIn())
                {
                    s_logger.DebugFormat("User not signed in to connection client. Quitting...");
                }

                List<AvailableProduct> availableProducts = new List<AvailableProduct>();
                List<AvailableProduct> argumentProduct = new List<AvailableProduct>();
                var commandLine = args.ToList();

                // Products recorded in the registry within the last 365 days are added as extra
                // "id:features" items, so they are requested alongside the command-line ones.
                var importProducts = LicensingRegistryInfoPreV11.FilterByAge(TimeSpan.FromDays(365)).Select(r => r.ProductId + ":"+ r.Features);
                commandLine.AddRange(importProducts);

                try
                {
                    foreach (string item in commandLine)
                    {

                        // The pattern is not anchored, so "-1000:features" and "/2000:x" both
                        // match.
                        Regex regex = new Regex(@"([0-9]+):(.*)");

                        if (regex.IsMatch(item))
                        {
                            // Splitting at the first colon only keeps any colons inside the
                            // feature string; "-1000:a:b" gives "-1000" and "a:b", and trimming
                            // the prefix leaves id 1000.
                            string[] productIdAndFeatureString = item.Split(new[] { ':' }, 2);
                            // Int32.Parse can throw here, for example on an id too large for an
                            // int; the catch below wraps the whole loop, so items after the
                            // failing one are skipped while those already parsed are kept.
                            productIdAndFeatureString[0] = productIdAndFeatureString[0].Replace(":", string.Empty).TrimStart('-', '/');
                            int pId = Int32.Parse(productIdAndFeatureString[0]);
                            argumentProduct.Add(new AvailableProduct() { FeatureString = productIdAndFeatureString[1], Id = pId });
                        }
                    }
                }
                catch (Exception ex)
                {
                    s_logger.Error("Error getting products from command line: " + ex.ToString());
                }

                // Each request triggers the status lookup; the returned status is discarded and
                // the outcome is read from the entitlements below.
                foreach (AvailableProduct availableProduct in argumentProduct)
                {
                    apiClient.GetProductLicenseStatus(new Product() { FeatureString = availableProduct.FeatureString, Id = availableProduct.Id });
                }

                // Entitlements are fetched only after all the status requests above have run.
                List<ProductInfo> entitlements = apiClient.GetEntitlements(0).ToList();

                foreach (ProductInfo productInfo in entitlements)
                {
                    availableProducts.Add(new AvailableProduct()
                    {
                        FeatureString = productInfo.FeatureString,
                        Id = productInfo.ProductId,
                        Name = productInfo.ProductName,
                        Status = Bentley.Licensing.ActivationWizard.Utils.Model.ActivationStatus.Success,
                        ExpirationDate = productInfo.ExpirationDate,
                        Reserved = productInfo.Reserved,
                        AllowedOffline = productInfo.AllowedOffline,
                        LicenseType = productInfo.LicenseType,
                        Access = productInfo.Access
                    });
                }

                // A requested product is reported only when no entitlement matches both its id and
                // its feature string exactly.
                foreach (AvailableProduct argProduct in argumentProduct)
                {
                    if (availableProducts.Any(p => p.Id == argProduct.Id && p.FeatureString.Equals(argProduct.FeatureString)))
                    {
                        continue;
                    }

                    // Falls back to the numeric id as the display name when the service returns no
                    // name.
                    string name = apiClient.GetProductName(argProduct.Id);

                    if (String.IsNullOrEmpty(name))
                    {
                        name = argProduct.Id.ToString();
                    }

                    availableProducts.Add(new AvailableProduct()
                    {
                        FeatureString = argProduct.FeatureString,
                        Id = argProduct.Id,
                        Name = name,
                        Status = Bentley.Licensing.ActivationWizard.Utils.Model.ActivationStatus.Error
                    });
                }

                s_logger.Info("===================Product Activation Results===================");

                foreach (AvailableProduct availableProduct in availableProducts)
                {

                    s_logger.Info("Product: " + availableProduct.Name + " Id: " + availableProduct.Id + " Feature String: \"" + availableProduct.FeatureString + "\" Status: " + availableProduct.Status);
                }

                s_logger.Info("================================================================");

            }
        }

        /// <summary>
        /// Headless mode no longer runs in this process; the arguments are forwarded to the
        /// server-mode setup executable.
        /// </summary>
        private void HeadlessMode(string[] args)
        {
            ForwardCommandsToServerModeSetup(args);
        }

        /// <summary>
        /// Runs the setup executable with the rewritten arguments and handles its exit codes in the
        /// same way as ServerSetup.
        /// </summary>
        private static void ForwardCommandsToServerModeSetup(string[] args)
        {
            string arguments = string.Empty;
            // args is replaced by the filtered array and arguments receives the command string
            // built from it.
            PrepareArgsToForward(ref args, ref arguments);

            quick_logger.Warning(Bentley.Licensing.ActivationWizard.Properties.Resources.HeadlessCommandsMoved + arguments + @"""");

            // UseShellExecute is not set here, unlike ServerSetup, so the platform default applies
            // to how the process starts.
            ProcessStartInfo procInfo = new ProcessStartInfo()
            {
                FileName = "Bentley.Licensing.ServerModeSetup.exe",
                Arguments = arguments,
                WorkingDirectory = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                CreateNoWindow = true
            };

            try
            {
                Process process = Process.Start(procInfo);

                process.WaitForExit();

                if (0 == process.ExitCode)
                {
                    quick_logger.Information("Server Mode is now ON.");
                    MachineConfiguration.ServerModeEnabled = true;
                }
                else if (1 == process.ExitCode)
                {
                    FailWithServerLogEntry("Server mode setup failed - Provided port was invalid.");
                }
                else if (2 == process.ExitCode)
                {
                    FailWithServerLogEntry("Server mode setup failed - Provided port was unavailable.");
                }
            }
            catch (FileNotFoundException e)
            {
                FailWithServerLogEntry("Server mode setup failed - " + e.Message);
            }
            catch (Exception e)
            {
                FailWithServerLogEntry($"Server mode setup failed - " + e.Message);
            }
        }

        /// <remarks>
        /// Removes argument indicating to go to headless mode and
        /// Appends nowait argument so that server mode setup doesn't
        /// wait for user response to run.
        /// </remarks>
        private static void PrepareArgsToForward(ref string[] args, ref string forwardedArgs)
        {
            // Element 0 is the executable path and is dropped; for example "-headless port1:5000
            // -port2:6000" becomes "/port1:5000 -port2:6000 -nowait".
            args = args.Skip(1).Where(a => !Regex.IsMatch(a, @"^[-/](h|headless)$", RegexOptions.IgnoreCase)).ToArray();
            foreach (string str in args)
            {
                if (!(str.StartsWith("/") || str.StartsWith("-")))
                {
                    // Arguments without a switch prefix get "/" so the setup executable parses
                    // them as switches.
                    forwardedArgs = forwardedArgs + "/" + str + " ";
                }
                else
                {
                    forwardedArgs = forwardedArgs + str + " ";
                }
            }

            forwardedArgs = forwardedArgs + "-nowait";
        }

        /// <summary>
        /// Opens the wizard on its import page with the given .belic files preloaded, and returns
        /// without showing any window when none are found.
        /// </summary>
        private void ImportMode(string[] args)
        {
            s_logger.Debug("Import Mode");

            try
            {
                List<string> files = new List<string>();

                foreach (string s in args)
                {
                    Regex regexExistsOnCommandLine = new Regex(@".+(\.belic)$");

                    if (regexExistsOnCommandLine.IsMatch(s))
                    {
                        try
                        {
                            // GetFullPath resolves relative paths against the current directory
                            // and does not check that the file exists.
                            string fileName = Path.GetFullPath(s);
                            files.Add(fileName);

                            s_logger.Info("Found file: " + s);
                        }
                        catch (ArgumentException)
                        {
                            s_logger.Info("Unable to find file: " + s);
                        }

                    }
                }

                if (!files.Any())
                {
                    s_logger.Debug("No belic files found");
                    return;
                }


                var mainWindow = new MainWindow();
                MainViewModel viewModel = ((MainViewModel)mainWindow.DataContext);
                ((RadioViewModel)viewModel.ActiveViewModel).SelectedNextPageIndex = 2;


                // FindPage may return null, in which case the file list is not assigned but the
                // wizard is still shown.
                BaseViewModel currPageViewModel = viewModel.FindPage(typeof(ImportPolicyViewModel));

                if (currPageViewModel == null)
                {
                    s_logger.Trace("Null");
                }

                var ipviewModel = (ImportPolicyViewModel)currPageViewModel;

                if (ipviewModel != null)
                {
                    ipviewModel.FileNames = new System.Collections.ObjectModel.ObservableCollection<string>(files);
                }

                // The busy indicator is turned off while NextCmd moves to the next page, then
                // restored after the dialog closes.
                bool currentShowBusy = viewModel.ShowBusyWork;

                viewModel.ShowBusyWork = false;

                viewModel.NextCmd();
                mainWindow.ShowDialog();

                viewModel.ShowBusyWork = currentShowBusy;
            }
            catch (Exception ex)
            {
                s_logger.Error("Error getting products from command line: " + ex.ToString());
            }
        }

        /// <summary>
        /// Imports checkout policies for each "-import:", "-i:", "-ic:" or "-importcheckout:"
        /// argument, accepting either a folder or a single .zip or .belic file and reporting the
        /// result in a console that closes by itself.
        /// </summary>
        private void ImportCheckout(string[] args)
        {
            s_logger.Debug("Import Checkout Mode");

            try
            {
                List<ImportPolicyStatus> statusList;

                // Matches the switch prefix so that Replace can strip it and leave only the path;
                // the match ignores case.
                Regex regexExistsOnCommandLine = new Regex(@"^(-|/)(import|importcheckout|ic|i):", RegexOptions.IgnoreCase);

                foreach (string s in args)
                {
                    if (regexExistsOnCommandLine.IsMatch(s))
                    {
                        string argPath = Path.GetFullPath(regexExistsOnCommandLine.Replace(s, string.Empty));

                        string argExtension = Path.GetExtension(argPath);

                        // A directory is checked first, so a folder whose name ends in .zip is
                        // still imported as a folder.
                        if (Directory.Exists(argPath))
                        {
                            s_logger.Debug("ImportCheckout - Directory checkout starting");
                            using (ServiceClientAPI client = new ServiceClientAPI())
                            {
                                statusList = client.ImportPolicyFromFolder(argPath).Cast<ImportPolicyStatus>().ToList();
                            }

                            this.DisplayCheckoutMessage(statusList);
                        }
                        else if (File.Exists(argPath))
                        {
                            s_logger.Debug("ImportCheckout - File checkout starting");
                            // The extension comparison is case-sensitive, so ".ZIP" is reported as
                            // an invalid file type.
                            if (argExtension.Equals(".zip") || argExtension.Equals(".belic"))
                            {
                                using (ServiceClientAPI client = new ServiceClientAPI())
                                {
                                    statusList = client.ImportPolicyFile(argPath).Cast<ImportPolicyStatus>().ToList();
                                }

                                DisplayCheckoutMessage(statusList);
                            }
                            else
                            {
                                s_logger.Debug("ImportCheckout - Incorrect file type");
                                DisplayConsoleMessageAndClose(Bentley.Licensing.ActivationWizard.Properties.Resources.CheckoutImport_InvalidFileType);
                            }
                        }
                        else
                        {
                            s_logger.Debug("ImportCheckout - File not found");
                            DisplayConsoleMessageAndClose(Bentley.Licensing.ActivationWizard.Properties.Resources.CheckoutImport_FileNotFound);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while importing is logged only at debug level and the method returns
                // normally.
                s_logger.DebugFormat("ImportCheckout failed with exception: {0}", ex.ToString());
            }
        }

        /// <summary>
        /// Creates a named access key from "-nak:name" or "-nak:name,machine", signing in first,
        /// and registers the server once if the machine has no access key yet.
        /// </summary>
        private void NamedAccessKey(string[] args)
        {
            bool success = false;
            bool generationStatus = false;

            // In server mode sign-in goes through the separate login process, which exits the app
            // on failure, so reaching the next line means success.
            if (MachineConfiguration.ServerModeEnabled)
            {
                StartIMSClientIfNecessary();
                success = true;
            }
            else
            {
                // On a desktop the sign-in dialog reports its result through success; when it is
                // false, no key is created and the failure message is shown.
                UIManager uiManager = new UIManager();

                uiManager.ShowCCSignInDialog(IntPtr.Zero, true, out success, true);
            }

            MachineConfiguration.NamedAccessKeyFormAccessible = true;

            bool allowExternal = false;
            if (argParser.Exists("allowExternal"))
            {
                allowExternal = true;
            }

            s_logger.Trace("Named Access Key generation");

            try
            {
                using (ServiceClientAPI apiClient = new ServiceClientAPI())
                {
                    Regex existsOnCommandLine = new Regex(@"^(-|/)(namedaccesskey|nak):", RegexOptions.IgnoreCase);
                    bool accessKeyExists = false;
                    string machineName = string.Empty;

                    foreach (string s in args)
                    {
                        if (existsOnCommandLine.IsMatch(s))
                        {
                            // Strips the switch prefix and surrounding spaces, for example "-nak:
                            // key1 , host" becomes "key1 , host".
                            string namedAccessKeyName = existsOnCommandLine.Replace(s, string.Empty).Trim();

                            // Everything after the first comma up to any second comma becomes the
                            // machine name, and the part before it the key name; "key1 , host"
                            // gives "key1" and "host".
                            machineName = namedAccessKeyName.Contains(",") ? namedAccessKeyName.Split(',')[1].Trim() : string.Empty;

                            namedAccessKeyName = namedAccessKeyName.Contains(",") ? namedAccessKeyName.Split(',')[0].Trim() : namedAccessKeyName;

                            if (success)
                            {
                                Guid userId = apiClient.GetUserId();
                                int ultimateSAPId = 0;
                                string countryCode = apiClient.GetActivatedCountry();

                                ContractInfo contractInfo = apiClient.GetUserContractInformation();
                                if (null != contractInfo)
                                {
                                    // The ultimate SAP id stays 0 when no contract information is
                                    // returned; a non-numeric value throws and lands in the catch
                                    // below.
                                    ultimateSAPId = Int32.Parse(contractInfo.UltimateSAPId);
                                }

                                generationStatus = apiClient.CreateNamedAccessKey(namedAccessKeyName, userId, ultimateSAPId, countryCode, allowExternal, machineName);

                                // Registration is attempted at most once per run, even when
                                // several -nak arguments are present.
                                if (!accessKeyExists)
                                {
                                    if (apiClient.GetAccessKey() != string.Empty)
                                    {
                                        accessKeyExists = true;
                                    }
                                    else
                                    {
                                        accessKeyExists = apiClient.RegisterServer(userId, ultimateSAPId, countryCode, allowExternal, machineName);
                                    }
                                }
                            }
                        }
                    }

                    // Stored credentials are cleared whatever the outcome, before the result is
                    // shown.
                    apiClient.ClearIMSCredentials();

                    // Success needs both a created key and an existing or newly registered access
                    // key.
                    if (generationStatus && accessKeyExists)
                    {
                        DisplayConsoleMessageAndClose(Bentley.Licensing.ActivationWizard.Properties.Resources.NamedAccessKey_Succeeded);
                    }
                    else if (!generationStatus && machineName == string.Empty)
                    {
                        // Reached when generation failed and no machine name was given; every
                        // other failure shows the message variant that mentions the key.
                        DisplayConsoleMessageAndClose(Bentley.Licensing.ActivationWizard.Properties.Resources.NamedAccessKey_Failed);
                    }
                    else
                    {
                        DisplayConsoleMessageAndClose(Bentley.Licensing.ActivationWizard.Properties.Resources.NamedAccessKey_FailedWithKey);
                    }
                }
            }
            catch (Exception ex)
            {
                s_logger.Error("Error generating named access key: " + ex.ToString());
            }
        }

        /// <summary>
        /// Runs the service-install batch file next to the executable through cmd.exe with the
        /// "runas" verb, which asks for elevation, then waits for it to finish.
        /// </summary>
        private void InstallService()
        {
            try
            {
                string pathToBatchFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "InstallZenriDor.bat");
                Process proc = Process.Start(new ProcessStartInfo
                {
                    CreateNoWindow = true,
                    FileName = "cmd.exe",
                    Verb = "runas",
                    Arguments = "/C \"" + pathToBatchFile + "\"",
                });

                proc.WaitForExit();

                // Only the batch file's exit code is used; 0 is logged as success and any other
                // code as an error.
                if (proc.ExitCode == 0)
                {
                    s_logger.Debug("ZenriDor service installed");
                }
                else
                {
                    s_logger.Error("ZenriDor service install failed ExitCode: " + proc.ExitCode);
                }

            }
            catch (Exception ex)
            {
                s_logger.Error($"ZenriDor service install failed, Most likely because user not admin, or declined UAC prompt. Exception info :" + ex.Message);
            }
        }

        private void DeleteAlertingHistory()
        {
            using (ServiceClientAPI apiClient = new ServiceClientAPI())
            {
                apiClient.DeleteAlertingHistory();
            }
        }

        /// <summary>
        /// Turns import statuses into one console message: counts for a batch, a specific message
        /// for a single status, and a generic failure for an empty list.
        /// </summary>
        private void DisplayCheckoutMessage(List<ImportPolicyStatus> statusList)
        {
            int statusCount = statusList.Count();

            s_logger.DebugFormat("DisplayCheckoutMessage - Total checkout statuses: {0}", statusCount);

            if (statusCount > 1)
            {
                // For example three statuses with two Success values give 2 successes and 1
                // failure.
                int processSuccess = statusList.Count(status => status.Equals(ImportPolicyStatus.Success));

                int processFail = statusList.Count() - processSuccess;

                s_logger.DebugFormat("DisplayCheckoutMessage - {0} Successes and {1} Failures", processSuccess, processFail);

                DisplayConsoleMessageAndClose(string.Format(Bentley.Licensing.ActivationWizard.Properties.Resources.CheckoutImport_Batch, processSuccess, processFail));
            }
            else if (statusCount == 1)
            {
                // Statuses without a specific case fall to the default failure message.
                var status = statusList.FirstOrDefault();
                switch (status)
                {
                    case ImportPolicyStatus.Success:
                        s_logger.Debug("DisplayCheckoutMessage - Success");
                        DisplayConsoleMessageAndClose(Bentley.Licensing.ActivationWizard.Properties.Resources.CheckoutImport_Success);
                        break;
                    case ImportPolicyStatus.FileNotFound:
                        s_logger.Debug("DisplayCheckoutMessage - File not found");
                        DisplayConsoleMessageAndClose(Bentley.Licensing.ActivationWizard.Properties.Resources.CheckoutImport_FileNotFound);
                        break;
                    case ImportPolicyStatus.Expired:
                        s_logger.Debug("DisplayCheckoutMessage - Expired");
                        DisplayConsoleMessageAndClose(Bentley.Licensing.ActivationWizard.Properties.Resources.CheckoutImport_Expired);
                        break;
                    case ImportPolicyStatus.InvalidMachine:
                        s_logger.Debug("DisplayCheckoutMessage - Invalid machine name");
                        DisplayConsoleMessageAndClose(Bentley.Licensing.ActivationWizard.Properties.Resources.CheckoutImport_InvalidMachine);
                        break;
                    default:
                        s_logger.Debug("DisplayCheckoutMessage - Error");
                        DisplayConsoleMessageAndClose(Bentley.Licensing.ActivationWizard.Properties.Resources.CheckoutImport_Fail);
                        break;
                }
            }
            else
            {
                // An empty status list is shown as a failed import.
                DisplayConsoleMessageAndClose(Bentley.Licensing.ActivationWizard.Properties.Resources.CheckoutImport_Fail);
            }
        }

        /// <summary>
        /// Logs only the exception message; the stack trace is not recorded.
        /// </summary>
        private void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception unhandledException = (Exception)e.ExceptionObject;

            s_logger.Error("Unhandled exception occurred: " + unhandledException.Message);
        }

        /// <summary>
        /// Uses the first line starting with DEFAULT_LANGUAGE in MultiLingualSupport.ini, which
        /// lives in the directory of the connection client's install location, and leaves the
        /// culture unchanged when the file or value is missing.
        /// </summary>
        private void SetInstalledUICulture()
        {
            try
            {
                string multingualIniPath =
                Path.Combine(Path.GetDirectoryName(Bentley.Licensing.Client.API.Utils.LicenseServiceInfo.GetCCInstallLocation()), "MultiLingualSupport.ini");

                if (File.Exists(multingualIniPath))
                {
                    using (StreamReader sr = new StreamReader(multingualIniPath))
                    {
                        string line;
                        while (!sr.EndOfStream)
                        {
                            line = sr.ReadLine();
                            // The prefix test is case-sensitive, and reading stops at the first
                            // matching line whether or not its value is usable.
                            if (line.StartsWith("DEFAULT_LANGUAGE"))
                            {
                                // The value is taken from between the first and second '=';
                                // "DEFAULT_LANGUAGE= de-DE " gives "de-DE" after trimming.
                                string[] splitByEquals = line.Split('=');

                                if (splitByEquals.Count() < 2)
                                {
                                    s_logger.ErrorFormat("Wrong language format is provided {0}", line);
                                    break;
                                }

                                // A blank value is logged and ignored rather than passed to
                                // SetUICulture.
                                if (splitByEquals[1] == null || splitByEquals[1].Trim().Length == 0)
                                {
                                    s_logger.ErrorFormat("No language is provided {0}", line);
                                    break;
                                }

                                SetUICulture(splitByEquals[1].Trim(), Thread.CurrentThread);

                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                s_logger.DebugFormat("Failed to set installed language with error {0}", ex);
            }
        }

        /// <summary>
        /// Sets both culture and UI culture on the given thread and as the defaults for threads
        /// created later, so new threads format text the same way.
        /// </summary>
        private void SetUICulture(string culture, Thread thread)
        {

            try
            {
                s_logger.DebugFormat("Setting Culture = \"{0}\"...", culture);
                // CreateSpecificCulture maps a neutral name such as "de" to a specific culture
                // such as "de-DE" and throws CultureNotFoundException for unknown names.
                var cultureInfo = CultureInfo.CreateSpecificCulture(culture);
                thread.CurrentUICulture = thread.CurrentCulture = cultureInfo;
                CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.DefaultThreadCurrentCulture = cultureInfo;

            }
            catch (CultureNotFoundException)
            {
                // On an unknown culture the thread keeps its current culture, and the log names
                // it.
                s_logger.ErrorFormat("Invalid culture {0}. Defaulting to {1}", culture,
                    Thread.CurrentThread.CurrentUICulture.ToString());
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat("An error occurred setting culture in application - {0}", ex.Message);
            }
        }

        /// <summary>
        /// Only in server mode, runs the login client from the assembly directory and blocks until
        /// it exits; anything other than exit code 1 shows a message box and ends the process with
        /// code 2.
        /// </summary>
        private void StartIMSClientIfNecessary()
        {
            if (MachineConfiguration.ServerModeEnabled)
            {
                Process IMSclient = Process.Start(new ProcessStartInfo()
                {
                    FileName = "Bentley.Licensing.IMSLoginClient.exe",
                    WorkingDirectory = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                    UseShellExecute = false
                });

                // Process.Start can return null when no new process was started; in that case no
                // login is required and startup continues.
                if (null != IMSclient)
                {
                    IMSclient.WaitForExit();

                    if (1 == IMSclient.ExitCode)
                    {
                        s_logger.Info("IMSLoginClient process ended -- User Logged in");
                    }
                    else
                    {
                        MessageBox.Show(Bentley.Licensing.ActivationWizard.Properties.Resources.EULA_MustAccept, Bentley.Licensing.ActivationWizard.Properties.Resources.LoginRequired);

                        s_logger.Error("IMSLoginClient process ended -- User did not log in / or closed without accepting EULA -- activation wizard will now close");
                        Current.Shutdown();
                        Environment.Exit(2);
                    }
                }
            }
        }

        /// <summary>
        /// Stores the deployed server path and key in the registry, clears local usage data the
        /// first time the feature is enabled, then restarts services and resets policy.
        /// </summary>
        private void SetDeployedSES(string[] args)
        {
            s_logger.Trace("DeployedSES setting");
            string pathCommandLine = "server";
            string keyCommandLine = "key";
            string userCommand = "user";

            try
            {
                // The registry hive is chosen first, before the server path and key are assigned;
                // -user selects the current user, otherwise the local machine is used.
                if (argParser.Exists(userCommand))
                {
                    s_logger.Trace("Setting DeployedSES setting location to the current user");
                    Bentley.Licensing.Common.MachineConfiguration.DeployedSESRegistrySaveLocation = Microsoft.Win32.Registry.CurrentUser;
                }
                else
                {
                    s_logger.Trace("Setting DeployedSES setting location to the local machine");
                    Bentley.Licensing.Common.MachineConfiguration.DeployedSESRegistrySaveLocation = Microsoft.Win32.Registry.LocalMachine;
                }

                if(argParser.Exists(pathCommandLine))
                {
                    string path = argParser[pathCommandLine].Value;
                    s_logger.Trace("Setting DeployedSESPath to '" + path + "'");
                    Bentley.Licensing.Common.MachineConfiguration.DeployedSESPath = path;
                }

                if (argParser.Exists(keyCommandLine))
                {
                    string key = argParser[keyCommandLine].Value;
                    s_logger.Trace("Setting DeployedSESKey");
                    Bentley.Licensing.Common.MachineConfiguration.DeployedSESKey = key;
                }

                // Stays empty when the feature was already enabled, so later runs restart services
                // without deleting anything.
                List<string> pathsToClear = new List<string>();

                // The database path, uncommitted usage CSV, feature log and feature upload paths
                // are collected before the enabled flag is set, so this block runs only on the
                // first setup.
                if (!MachineConfiguration.DeployedSESEnabled)
                {
                    s_logger.Debug("DeployedSES first time setup, clearing usage and databases");
                    using (ServiceClientAPI apiClient = new ServiceClientAPI())
                    {
                        pathsToClear.Add(apiClient.GetDatabasePath());
                    }

                    pathsToClear.Add(MachineConfiguration.UncommittedUsageCsvPath);
                    pathsToClear.Add(MachineConfiguration.FeatureLogPath);
                    pathsToClear.Add(MachineConfiguration.FeatureDbUploadPath);

                    MachineConfiguration.DeployedSESEnabled = true;
                }

                // Services are restarted after the new settings are stored, with the collected
                // paths passed along for clearing.
                Bentley.Licensing.Common.Utils.RestartServices(pathsToClear);

                // A new client is opened after the restart; the policy is reset and the discovery
                // cache refreshed so the new server settings take effect.
                using (ServiceClientAPI apiClient = new ServiceClientAPI())
                {
                    apiClient.TryPolicyReset(false);
                    apiClient.RefreshBuddiCache();
                }
            }
            catch (Exception ex)
            {
                s_logger.Error("Error assigning deployedSES path or key: " + ex.ToString());
            }

        }
    }

}
