using System;
using System.Configuration;
using System.Xml;
using System.Diagnostics;
using System.IO;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.Globalization;
using Microsoft.Win32;
using System.Collections.Generic;

using Bentley.Exceptions;

namespace Bentley.ECSystem.Configuration
    {
    /// <summary>
    /// Reads configuration settings for the ECOM Information Management Architecture.
    /// </summary>
    /// <remarks>
    /// This provides access to the configuration root within the &lt;ECConfiguration&gt; configuration section. It also provides utilities for resolving string paths.
    /// </remarks>
    public class ConfigurationRoot
        {
        /// <summary>
        /// Name of parameter for specifying the configuration file.
        /// </summary>
        /// <remarks>
        /// This parameter name can be used as the key for setting the configuration file in the app config file, as an environment variable,
        /// or on the command line (as -ecconfig:nameOfConfigFile).
        /// </remarks>
        private const string CONFIG_FILE_PARAMETER_NAME = "ecconfig";

        /// <summary>
        /// Name of default configuration file.
        /// </summary>
        /// <remarks>
        /// This will be the default configuration file for any application that defines it, unless the configuration file name is overridden.
        /// </remarks>
        private const string DEFAULT_ECCONFIG_FILE = "ecom.config";

        /// <summary>
        /// Null until the static constructor finishes; stays null only if initialization threw, and
        /// then SelectNode, SelectNodes, GetAppSetting and SetAppSetting quietly return nothing.
        /// </summary>
        private static XmlNode m_root = null;
        private static XmlNode m_appSettings = null;
        private static NameValueCollection m_appSettingOverrides = new NameValueCollection();
        private static string m_configFile;
        /// <summary>
        /// Set only when an ecconfig file with an appSettings element was loaded; it makes app
        /// setting reads and writes try that file before the .NET configuration.
        /// </summary>
        private static bool useECConfigFile = false;

        /// <summary>
        /// ConfigurationRoot constructor.
        /// </summary>
        private ConfigurationRoot ()
            {
            }

        /// <summary>
        /// Runs once per app domain. Lookup order: an ecconfig file, then the ECConfiguration
        /// section of the app domain config file, then an empty root with an empty Extensions
        /// element.
        /// </summary>
        static ConfigurationRoot ()
            {
            try
                {
                Trace.WriteLine("Initializing ECOM Configuration");

                // LoadECConfigFile returns false when no file was found, or when the file had no
                // appSettings, so m_root is then replaced from the app config.
                if (LoadECConfigFile() && m_root != null)
                    return;

                m_root = ConfigurationManager.GetSection("ECConfiguration") as XmlNode;
                if (m_root != null)
                    {
                    Trace.WriteLine("Found EC Configuration root in app domain config file");

                    return;
                    }

                Trace.WriteLine("Failed to find EC Configuration root");

                XmlDocument emptyDoc = new XmlDocument();

                // An empty but valid root lets callers run XPath queries without null checks when
                // no configuration exists.
                emptyDoc.LoadXml("<?xml version=\"1.0\"?><ECConfiguration><Extensions></Extensions></ECConfiguration>");
                m_root = emptyDoc.DocumentElement;
                // m_configFile holds this message rather than a path, so readers cannot treat it
                // as a file name.
                m_configFile = "Failed to find EC Configuration root. Using empty configuration.";
                }
            catch (Exception ex)
                {
                string errorMessage = "Failed to initialize ECOM configuration\n" + ex.Message + "\n" + ex.StackTrace;

                // Writing to the event log can fail, for example without rights to create the
                // source; that failure is swallowed so the type still initializes.
                try
                    {
                    if (!EventLog.SourceExists("ECOM"))
                        {
                        EventLog.CreateEventSource("ECOM", "Application");
                        }

                    EventLog.WriteEntry("ECOM", errorMessage, EventLogEntryType.Error);
                    }
                catch
                    {
                    }

                Trace.WriteLine(errorMessage);
                }
            }

        /// <summary>
        /// Returns the root node of the EC object component configuration file.
        /// </summary>
        public static XmlNode Node
            {
            get { return m_root; }
            }

        /// <summary>
        /// Selects a single node from the EC configuration XML which matches the XPath expression.
        /// </summary>
        public static XmlNode SelectNode (string path)
            {
            if (null == path)
                throw ThrowingPolicy.Apply(new ArgumentNullException("path"));

            if (null == m_root)
                return null;

            return m_root.SelectSingleNode(path);
            }

        /// <summary>
        /// Selects a collection of nodes from the EC configuration XML which matches the XPAth expression.
        /// </summary>
        public static XmlNodeList SelectNodes (string path)
            {
            if (null == path)
                throw ThrowingPolicy.Apply(new ArgumentNullException("path"));

            if (null == m_root)
                return null;

            return m_root.SelectNodes(path);
            }

        /// <summary>
        /// Resolves paths in the EC configuration.
        /// </summary>
        public static string ResolvePath (string path)
            {
            if (null == path)
                return null;

            // Environment variables are expanded first, so a registry prefix or a drive colon can
            // come from a variable.
            if (-1 != path.IndexOf("%", StringComparison.Ordinal))
                {
                path = Environment.ExpandEnvironmentVariables(path);
                }

            // Registry string.
            if (path.StartsWith("[", StringComparison.Ordinal))
                {
                // A path of the form [key:value]rest reads value from the HKEY_LOCAL_MACHINE
                // subkey key and appends rest; e.g. "[Software\\X:Dir]\\a.xml" becomes the value
                // of Dir followed by "\\a.xml".
                int cntr = path.IndexOf("]", StringComparison.Ordinal);
                if (0 < cntr)
                    {
                    string registryString = path;

                    // The path is cleared before the lookup, so a missing key or value leaves only
                    // the trailing part, which then counts as relative.
                    path = "";

                    // Split on ':' must give exactly two parts; a key or value containing a colon
                    // is not resolved.
                    string [] keyValuePair = registryString.Substring(1, cntr - 1).Split(':');
                    if (keyValuePair != null && keyValuePair.Length == 2)
                        {
                        RegistryKey rk = Registry.LocalMachine.OpenSubKey(keyValuePair[0], false);
                        if (rk != null)
                            {
                            string valueFromResistry = rk.GetValue(keyValuePair[1]) as string;
                            if (valueFromResistry != null)
                                {
                                path = valueFromResistry;
                                }
                            }
                        }

                    if (0 == path.Length)
                        Logger.Instance.error("Failed to resolve path because registry value could not be found\n  Path: " + registryString +
                                                "\n  Registry Key: " + registryString.Substring(1, cntr - 1));

                    if (cntr < registryString.Length - 1)
                        {
                        path += registryString.Substring(cntr + 1);
                        }
                    }
                }

            // Relative path.
            if (-1 == path.IndexOf(":", StringComparison.Ordinal))
                {
                path = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "\\" + path;
                }

            return path;
            }

        /// <summary>
        /// Gets a setting from the appSettings element in .NET configuration files.
        /// </summary>
        public static string GetAppSetting (string name)
            {
            if (null == name)
                throw ThrowingPolicy.Apply(new ArgumentNullException("name"));

            if (null == m_root)
                return null;

            XmlNode targetNode = null;
            string appSetting = null;

            if (useECConfigFile)
                {
                targetNode = FindAppSettingNode(name);
                if (targetNode != null)
                    {
                    XmlAttribute appSettingValue = targetNode.Attributes.GetNamedItem("value") as XmlAttribute;
                    if (appSettingValue != null)
                        {
                        appSetting = appSettingValue.Value;
                        }
                    }
                }

            // Falls back to values set in memory, then the .NET appSettings, when the ecconfig file
            // lacks the key or its value attribute.
            if (appSetting == null)
                appSetting = m_appSettingOverrides[name];
            if (appSetting == null)
                appSetting = ConfigurationManager.AppSettings[name];

            return appSetting;
            }

        /// <summary>
        /// Gets an array of integers from the appSettings element in .NET configuration files.
        /// </summary>
        public static List<int> GetAppSettingArray (string name)
            {
            string appSetting = GetAppSetting(name);
            if (appSetting == null)
                {
                return null;
                }

            List<int> list = new List<int>();

            // An empty setting yields an empty list, while a missing one yields null.
            if (!String.IsNullOrEmpty(appSetting))
                {
                string [] stringArray = appSetting.Split(',');

                foreach (string element in stringArray)
                    {
                    // Each comma-separated item must parse as an invariant-culture integer, or the
                    // call throws; an empty item such as in "1,,2" throws as well.
                    int value = Convert.ToInt32(element, CultureInfo.InvariantCulture);
                    list.Add(value);
                    }
                }

            return list;
            }

        ///<summary>
        /// Sets a setting in the appSettings element in .NET configuration files.
        /// </summary>
        public static void SetAppSetting (string name, string value)
            {
            if (null == name)
                throw ThrowingPolicy.Apply(new ArgumentNullException("name"));
            if (null == value)
                throw ThrowingPolicy.Apply(new ArgumentNullException("value"));

            if (null == m_root)
                return;

            XmlNode targetNode = null;

            bool configFileSetting = false;

            if (useECConfigFile)
                {
                targetNode = FindAppSettingNode(name);
                if (targetNode != null)
                    {
                    XmlAttribute appSettingValue = targetNode.Attributes.GetNamedItem("value") as XmlAttribute;
                    if (appSettingValue != null)
                        {
                        appSettingValue.Value = value;
                        configFileSetting = true;
                        }
                    }
                }

            // Keys missing from the ecconfig file are held in memory only; nothing is saved to a
            // file.
            if (!configFileSetting)
                {
                m_appSettingOverrides[name] = value;
                }
            }

        /// <summary>
        /// Called only when useECConfigFile is true, which guarantees m_appSettings is not null.
        /// Returns the first add element whose key matches, compared case-sensitively.
        /// </summary>
        private static XmlNode FindAppSettingNode (string name)
            {
            foreach (XmlNode candidate in m_appSettings.SelectNodes("//appSettings/add"))
                {
                XmlAttribute key = candidate.Attributes.GetNamedItem("key") as XmlAttribute;
                if (key != null && key.Value == name)
                    return candidate;
                }

            return null;
            }

        /// <summary>
        /// Sources are tried in order: command line, .NET app setting, default file name,
        /// environment variable. The first existing file wins.
        /// </summary>
        private static bool LoadECConfigFile ()
            {
            string [] cmdLineArgs = Environment.GetCommandLineArgs();

            StringDictionary args = null;

            string configFileName = null;
            string configFilePath = null;

            if (null != cmdLineArgs)
                args = GetArguments(cmdLineArgs);

            Trace.WriteLine("Looking for ECOM config file as command line parameter -ecconfig:name_of_config_file");

            // args is null when GetCommandLineArgs returned null, and this call would then throw;
            // the static constructor catches that.
            if (args.ContainsKey(CONFIG_FILE_PARAMETER_NAME))
                {
                configFileName = args[CONFIG_FILE_PARAMETER_NAME];
                configFilePath = ResolvePath(configFileName);
                if (!File.Exists(configFilePath))
                    {
                    Trace.WriteLine("ECOM config file specified on command line does not exist\n" + configFilePath);
                    configFilePath = null;
                    }
                else
                    Trace.WriteLine("Found ECOM config file\n" + configFilePath);
                }

            if (configFilePath == null)
                {
                Trace.WriteLine("Looking for ECOM config file as app setting \"ecconfig\" in .NET config file");

                configFileName = ConfigurationManager.AppSettings[CONFIG_FILE_PARAMETER_NAME];
                if (configFileName != null)
                    {
                    configFilePath = ResolvePath(configFileName);
                    if (!File.Exists(configFilePath))
                        {
                        Trace.WriteLine("ECOM config file specified as app setting does not exist\n" + configFilePath);
                        configFilePath = null;
                        }
                    else
                        Trace.WriteLine("Found ECOM config file\n" + configFilePath);
                    }
                }

            if (configFilePath == null)
                {
                configFileName = DEFAULT_ECCONFIG_FILE;

                Trace.WriteLine("Looking for default ecom config file \"" + configFileName + "\"");

                configFilePath = ResolvePath(configFileName);
                if (!File.Exists(configFilePath))
                    {
                    Trace.WriteLine("ECOM config file does not exist:\n" + configFilePath);
                    configFilePath = null;
                    }
                else
                    Trace.WriteLine("Found ECOM config file\n" + configFilePath);
                }

            if (configFilePath == null)
                {
                // Unlike the other sources, the environment value is used as given, without
                // ResolvePath.
                configFilePath = Environment.GetEnvironmentVariable(CONFIG_FILE_PARAMETER_NAME);
                if (configFilePath != null)
                    {
                    if (!File.Exists(configFilePath))
                        {
                        Trace.WriteLine("ECOM config file specified as environment variable does not exist:\n" + configFilePath);
                        configFilePath = null;
                        }
                    else
                        Trace.WriteLine("Found ECOM config file\n" + configFilePath);
                    }
                }

            if (configFilePath != null)
                {
                m_root = null;

                XmlDocument doc = new XmlDocument();
                // A null resolver stops the load from fetching external DTDs or entities.
                doc.XmlResolver = null;

                // Recorded before loading, so it names the file even if the load fails.
                m_configFile = configFilePath;

                try
                    {
                    doc.Load(configFilePath);
                    // If the file has ECConfiguration but no appSettings, this root is dropped:
                    // the caller reads the app domain section instead.
                    m_root = doc.SelectSingleNode("//configuration/ECConfiguration");
                    m_appSettings = doc.SelectSingleNode("//configuration/appSettings");
                    }
                catch (Exception ex)
                    {
                    string errorMessage = "Failed to load file " + configFilePath + " as a config file.\n Error: " + ex.Message;

                    Trace.WriteLine(errorMessage);
                    Logger.Instance.error(errorMessage);
                    }

                // Looks like we actually succeeded in loading an ECOM config file.  However, there is no guarantee that it has <appSettings>, so return false if it doesn't
                if (m_appSettings != null)
                    {
                    useECConfigFile = true;
                    return true;
                    }
                }
            else
                {
                m_configFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
                Trace.WriteLine("No ECOM config file found - using app domain config\n" + m_configFile);
                }

            return false;
            }

        /// <summary>
        /// Turns -name, --name or /name, optionally followed by = or : and a value, or by the next
        /// argument, into name/value pairs; a name with no value becomes "true". The first
        /// occurrence of a name wins.
        /// </summary>
        private static StringDictionary GetArguments (string [] args)
            {
            StringDictionary parsedArgs = new StringDictionary();

            // Splitting into at most 3 parts keeps later ':' or '=' inside the value, e.g.
            // /param3:"Test-:-work" gives param3 and Test-:-work.
            Regex splitter = new Regex(@"^-{1,2}|^/|=|:",
                                        RegexOptions.IgnoreCase | RegexOptions.Compiled);

            // Removes one optional leading and trailing quote of either kind; mismatched quotes
            // are removed too.
            Regex remover = new Regex(@"^['""]?(.*?)['""]?$",
                                        RegexOptions.IgnoreCase | RegexOptions.Compiled);

            string Parameter = null;
            string [] Parts;

            // Valid parameters forms:
            // {-,/,--}param{ ,=,:}((",')value(",'))
            // Examples: 
            // -param1 value1 --param2 /param3:"Test-:-work" 
            //   /param4=happy -param5 '--=nice=--'
            foreach (string Txt in args)
                {
                // Look for new parameters (-,/ or --) and a
                // possible enclosed value (=,:)
                Parts = splitter.Split(Txt, 3);

                switch (Parts.Length)
                    {
                    // Found a value (for the last parameter 
                    // found (space separator))
                    case 1:
                        if (Parameter != null)
                            {
                            if (!parsedArgs.ContainsKey(Parameter))
                                {
                                Parts[0] = remover.Replace(Parts[0], "$1");
                                parsedArgs.Add(Parameter, Parts[0]);
                                }
                            Parameter = null;
                            }
                        // else Error: no parameter waiting for a value 
                        break;

                    // Found just a parameter
                    case 2:
                        // The last parameter is still waiting.
                        // With no value, set it to true.
                        if (Parameter != null)
                            {
                            if (!parsedArgs.ContainsKey(Parameter))
                                parsedArgs.Add(Parameter, "true");
                            }
                        Parameter = Parts[1];
                        break;

                    // Found a parameter with a value
                    case 3:
                        // The last parameter is still waiting.
                        // With no value, set it to true.
                        if (Parameter != null)
                            {
                            if (!parsedArgs.ContainsKey(Parameter))
                                parsedArgs.Add(Parameter, "true");
                            }

                        Parameter = Parts[1];

                        // Remove possible enclosing characters (",')
                        if (!parsedArgs.ContainsKey(Parameter))
                            {
                            Parts[2] = remover.Replace(Parts[2], "$1");
                            parsedArgs.Add(Parameter, Parts[2]);
                            }

                        Parameter = null;
                        break;
                    }
                }

            // In case a parameter is still waiting
            if (Parameter != null)
                {
                if (!parsedArgs.ContainsKey(Parameter))
                    parsedArgs.Add(Parameter, "true");
                }

            return parsedArgs;
            }
        }
    }
