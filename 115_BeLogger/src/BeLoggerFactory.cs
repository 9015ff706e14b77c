/*
 * Creates BeLogger wrappers around named Bentley.Logging loggers and is exported through MEF as
 * the ILoggerFactory. Its static constructor runs once, before the factory is first used. If no
 * log interface is registered with the global LoggerConfig yet, it registers a Log4netProvider
 * built from the path LocateConfigFile returns. That path comes from the LoggingConfigFile app
 * setting, then the web or exe config in the base directory, then Web.config. Startup failures go
 * to Trace and are swallowed, so CreateLogger still runs if registration failed.
 */
using System;
using System.Diagnostics;
using System.Web;
using Bentley.Select.Shareable.Logging.V1;
using System.IO;
using System.ComponentModel.Composition;
using System.Runtime.InteropServices;
using System.Configuration;
using System.Reflection;
using Blg = Bentley.Logging;
using Bentley.Logging.Provider;

namespace BeLogger
{
    /// <summary>
    /// The class is internal, so outside code reaches it only through the exported ILoggerFactory
    /// contract.
    /// </summary>
    [Export(typeof(ILoggerFactory))]
    class BeLoggerFactory : ILoggerFactory
    {
        [DllImport("kernel32.dll", EntryPoint = "OutputDebugString")]
        static extern void NativeOutputDebugString(string lpOutputString);

        static void OutputDebugString(string lpOutputString)
        {
            // kernel32 is Windows-only; elsewhere (Mono) the debugger output goes through Debug.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                NativeOutputDebugString(lpOutputString);
            else
                Debug.WriteLine(lpOutputString);
        }
        static BeLoggerFactory()
        {
            try
            {
                // An existing registration is left in place, so whichever provider registers first
                // serves the whole process.
                if (Blg.LoggerConfig.isInterfaceRegistered())
                    return;

                // Locate the log4net config file to use.
                string configFile = LocateConfigFile();
                // Establish the log4net logger.
                ILogProvider logInterface = new Bentley.Logging.Provider.Log4netProvider(configFile);

                // Initialize the logger.
                Blg.LoggerConfig.registerLogInterface(logInterface);
            }
            catch (Exception ex)
            {
                // The exception is not rethrown, so a logging setup failure does not stop type
                // initialization.
                Trace.WriteLine(string.Format("Exception occurred starting the logger: {0} {1}", ex.GetType(), ex.Message));
            }
        }

        /// <summary>
        /// Each call returns a new wrapper around the Bentley.Logging logger created for the given
        /// name.
        /// </summary>
        public ILogger CreateLogger(string name)
        {
            return new BeLogger(Blg.LoggerFactory.createLogger(name));
        }

        static string LocateConfigFile()
        {
            // Check for the app settings override parameter - LoggingConfigFile:
            try
            {
                // The value is null when the key is absent.
                string configFile = ConfigurationManager.AppSettings["LoggingConfigFile"];
                OutputDebugString(string.Format("AppSettings[\"LoggingConfigFile\"] = \"{0}\"", configFile));
                // A setting that names a missing file is ignored, and discovery continues below.
                if (!string.IsNullOrEmpty(configFile) && File.Exists(configFile))
                {
                    return configFile;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("Exception trying to access AppSettings[\"LoggingConfigFile\"]: {0} {1}", ex.GetType(), ex.Message));
            }
            try
            {
                string configFileName = null;
                string configFile = null;
                string entryAssemblyName = "";
                // Current is non-null only while code runs inside an ASP.NET request.
                HttpContext webContext = HttpContext.Current;
                // If running as a website.
                if (webContext != null)
                {
                    configFileName = "Web.config";
                }
                else
                {
                    if (Assembly.GetEntryAssembly() != null)
                    {
                        // GetEntryAssembly returns null when managed code is hosted by an
                        // unmanaged process, hence the fallback to the process module name.
                        entryAssemblyName = Assembly.GetEntryAssembly().GetName().Name;
                    }
                    else
                    {
                        entryAssemblyName = System.Diagnostics.Process.GetCurrentProcess().MainModule.ModuleName;
                    }
                    // For example, "MyTool" becomes "MyTool.exe" and then "MyTool.exe.config",
                    // while a module name "host.exe" is kept as it is.
                    if (entryAssemblyName.LastIndexOf(".exe") == -1)
                        entryAssemblyName += ".exe";
                    configFileName = string.Format("{0}.config", entryAssemblyName);
                }
                string appHomeDir = AppDomain.CurrentDomain.BaseDirectory;
                configFile = Path.Combine(appHomeDir, configFileName);
                // This fallback path is returned even if Web.config does not exist either.
                if (!File.Exists(configFile))
                    configFile = Path.Combine(appHomeDir, "Web.config");

                OutputDebugString(string.Format("Using config file = \"{0}\"", configFile));
                return configFile;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("Exception trying config file discovery: {0} {1}", ex.GetType(), ex.Message));
            }
            // Null is returned only when the discovery block throws, and it is handed to
            // Log4netProvider unchanged.
            return null;
        }
    }
}
