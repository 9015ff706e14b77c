/*
 * Command-line entry point that passes an authorization response URL to the process waiting for
 * it. Main parses -r and an optional -t with docopt. ProcessCallback parses the URL as an
 * IdentityModel AuthorizeResponse and uses its state value as the named-pipe name. CallbackClient
 * then sends the unchanged response string over that pipe. The static constructor configures
 * Serilog before the Common.Logging logger is created. Help is written to an HTML file in TEMP and
 * opened instead of being printed to the console.
 */
using Common.Logging;
using DocoptNet;
using IdentityModel.Client;
using Serilog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace Bentley.OIDC.Protocol.Handler
{
    /// <summary>
    /// Url protocol for authorization response.
    /// </summary>
    internal class Program
    {
        private static readonly ILog s_logger;
        private const string fullusage =
@"Bentley.OIDC.Protocol.Handler.

    Usage:
      Bentley.OIDC.Protocol.Handler.exe (-r <response>) [-t <timeout>]

    Options:
      -h --help         Show this screen.
      -r <response>     response
      -t <timeout>      timeout value to wait for a connection (default 5 seconds).
      ";

        static Program()
        {
            // LOGDIR is defined under local app data before the Serilog settings are read from app
            // settings.
            Environment.SetEnvironmentVariable("LOGDIR", Environment.ExpandEnvironmentVariables($@"%localappdata%\Bentley\Logs"));
            
            // needed to make logging work - assumes Serilog.Settings.AppSetting dll and Serilog dll
            Log.Logger = new Serilog.LoggerConfiguration()
                .MinimumLevel.Verbose()
                .ReadFrom.AppSettings()
                .CreateLogger();

            // The logger is obtained only after Log.Logger is assigned, so log calls go to the
            // configured Serilog pipeline.
            s_logger = LogManager.GetLogger(typeof(Program));
        }

        public static string CreateHelpFile()
        {
            // Produces a path such as %TEMP%\Name_1.2.3.4.html, giving each version its own file,
            // which is overwritten on every call.
            string path = $@"{Environment.GetEnvironmentVariable("TEMP")}\{Process.GetCurrentProcess().ProcessName}_{GetApplicationVersion()}.html";

            StringBuilder helpContents = new StringBuilder();

            helpContents.AppendLine("<html><title>" + Process.GetCurrentProcess().ProcessName + " (v" + GetApplicationVersion() + ") Help </title><body>");
            // Encoding turns the usage placeholders such as <response> into text instead of tags,
            // and pre-wrap keeps the line layout.
            helpContents.Append(@"<div style=""white-space: pre-wrap;"">" + WebUtility.HtmlEncode(fullusage) + "</div>");
            helpContents.AppendLine("<p><div>v" + GetApplicationVersion() + "</div></p>");
            helpContents.AppendLine("</body></html>");

            System.IO.File.WriteAllText(path, helpContents.ToString(), Encoding.UTF8);

            return path;
        }

        public static string GetApplicationVersion()
        {
            // CodeBase is a file URI, and LocalPath turns it into a file system path for
            // FileVersionInfo.
            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            return $"{fvi.FileMajorPart}.{fvi.FileMinorPart}.{fvi.FileBuildPart}.{fvi.FilePrivatePart}";
        }

        public static void DisplayHelp()
        {
            // The generated HTML file is opened with whatever the system associates with the .html
            // extension.
            Process.Start(CreateHelpFile());
        }

        private static async Task Main(string[] args)
        {
            var docopt = new Docopt();
            // Wherever docopt would print usage and exit, the HTML help page opens instead.
            docopt.PrintExit += (sender, e) => DisplayHelp();

            IDictionary<string, ValueObject> result = docopt.Apply(
                fullusage,
                args,
                help: true, version: $"{Process.GetCurrentProcess().ProcessName} {GetApplicationVersion()}",
                optionsFirst: false,
                exit: true);

            if (result != null)
            {
                string response = result["-r"]?.Value.ToString();
                if (response != null)
                {
                    // Used when -t is not given.
                    int timeout = 5;
                    string time = result["-t"]?.Value?.ToString();
                    if (time != null)
                    {
                        int.TryParse(time, out timeout);
                    }

                    s_logger.Debug($"response received ({response.Length} characters)");
                    // The full response string is forwarded, not only its parsed parts.
                    await ProcessCallback(response, timeout);
                }
            }
        }

        private static async Task ProcessCallback(string args, int timeout = 5)
        {
            try
            {
                // Parse the URL passed to the application
                AuthorizeResponse authorizeResponse = new AuthorizeResponse(args);
                // The state doubles as the pipe name, so a response without one has nowhere to be
                // sent.
                if (!string.IsNullOrWhiteSpace(authorizeResponse.State))
                {
                    s_logger.Debug($"Found state: {authorizeResponse.State}");

                    // Create and run named pipe client
                    var callback = new CallbackClient(authorizeResponse.State) { ClientConnectTimeoutSeconds = timeout };
                    await callback.RunClient(args);
                }
                else
                {
                    s_logger.Error("Error: no state on response");
                }
            }
            catch (Exception ex)
            {
                // Parsing and forwarding errors are logged, and the process still ends normally.
                s_logger.Error($"{MethodBase.GetCurrentMethod().Name} - An error occured", ex);
            }
        }
    }
}
