using System;
using System.Xml;
using System.Configuration;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.IO;
using Microsoft.Win32;
using System.Diagnostics;
using Bentley.ECSystem.Repository;
using System.Collections.Generic;
using Bentley.Exceptions;
using System.Globalization;

namespace Bentley.ECSystem.Configuration
    {
    /// <summary>
    /// Provides access to .Net application config file. ConfigurationRoot has been put in place to overcome
    /// an indeterminism encountered while using System.Configuration.ConfigurationSettings.AppSettings["<key name>"] 
    /// to retrieve an app settings value from app.config. The System.Configuration class fails to resolve parameters
    /// when the application is run using NUNIT. This class is a replacement for ConfigurationSettings.
    /// </summary>
    public class ConfigurationRoot
        {
        //this parameter can be used to specify the location of the desired config file 
        private static  readonly String CONFIG_FILE_PARAMETER_NAME       =   "ecconfig";
        //from many Console apps    
        private static  readonly String DEFAULT_ECCONFIG_FILE            =   "ecom.config";
        //root node for ECConfiguration
        private static System.Xml.XmlNode m_root                         =   null; 
        /// <summary>
        /// Holds the appSettings section of the loaded EC config file; stays null when the app
        /// domain config is used, and FindAppSettingNode reads it only while useECConfigFile is
        /// true.
        /// </summary>
        private static System.Xml.XmlNode m_appSettings                  =   null;
        /// <summary>
        /// Path of the file in use, or a message text when no ECConfiguration root was found
        /// anywhere.
        /// </summary>
        private static String m_configFile                               =   null;
        /// <summary>
        /// Set only when an EC config file loaded with an appSettings section; it switches Get and
        /// SetAppSetting to search that file before ConfigurationManager.
        /// </summary>
        private static Boolean useECConfigFile=false;


        private ConfigurationRoot()
            {
            //prevent external code from instantiating
            }

        //The configuration root has to be initialized prior to access. This initialization occurs
        //during the static constructor. This constructor is guaranteed to be called prior to access.
        static ConfigurationRoot()
            {
            // Any failure here is swallowed so the type initializer never throws; a throwing
            // static constructor would make every later use of the class fail with
            // TypeInitializationException.
            try
                {
                Trace.WriteLine("Initializing ECOM Configuration");

                // When the EC file loads but has no appSettings section this also falls back,
                // replacing any ECConfiguration root read from that file with the app domain
                // section; a file with appSettings but no ECConfiguration takes the root from there
                // too, while its appSettings stay in use.
                if (!LoadECConfigFile() || m_root == null)
                    {
                    //load the .Net configuration and attempt to read our section
                    m_root      =   ConfigurationManager.GetSection("ECConfiguration") as XmlNode;

                    if (m_root != null)
                        {
                        Trace.WriteLine("Found EC Configuration root in app domain config file");
                        }
                    else
                        {
                        Trace.WriteLine("Failed to find EC Configuration root");
                        // An empty ECConfiguration with an empty Extensions element keeps m_root
                        // non-null, so SelectNode and SelectNodes return no matches instead of
                        // null.
                        XmlDocument l_doc       =   new XmlDocument();
                        l_doc.LoadXml("<?xml version=\"1.0\"?><ECConfiguration><Extensions></Extensions></ECConfiguration>");
                        m_root                  =   l_doc.DocumentElement;
                        m_configFile            =   "Failed to find EC Configuration root. Using empty configuration.";
                        }
                    }
                }
            catch(Exception ex)
                {
                //do not all the exception to be thrown prior to run. 
                //setup an empty configuration
                string error    =   "Failed to initialize ECOM configuration\n" + ex.Message + "\n" + ex.StackTrace;
                //Best effort to save error information into the windows event log
                try
                    {
                    //Win7 doesn't allow new event sources to be created
                    //m_root is null ==> app domain DOM failed
                    //EventLog.SourceExists fails for Win7 ==> source already exists

                    if (!EventLog.SourceExists("ECOM"))
                        {
                        // Creating a source needs administrative rights; a failure here drops into
                        // the empty catch and only the trace line below records the error.
                        EventLog.CreateEventSource("ECOM", "Application");
                        }
                    EventLog.WriteEntry("ECOM", error, EventLogEntryType.Error);
                    }
                catch { }
                Trace.WriteLine(error);
                }
            }

        /// <summary>
        /// Returns the ECConfiguration node from the .Net configuration file
        /// </summary>
        public static XmlNode Node
            {
            get
                {
                return m_root;
                }
            }


        /// <summary>
        /// Returns the first node encountered in a depth first search with the matching path. The search is case
        /// sensitive.
        /// </summary>
        /// <param name="path">The path to search for.</param>
        public static XmlNode SelectNode(String path)
            {
                // Argument checks come before the null-root check, so a null path throws even when
                // no configuration is loaded.
                if (path == null)
                {
                    throw ThrowingPolicy.Apply(new ArgumentNullException("path"));
                }

            // m_root stays null only if initialization failed; callers then get null, not an
            // empty list.
            if ( m_root == null )
                return null;

            // Paths are XPath relative to the ECConfiguration node, so "//X" searches the whole
            // owning document.
            return m_root.SelectSingleNode(path);
            }


        /// <summary>
        /// Returns a collection of all nodes in a depth first search with the matching path. The search is case
        /// sensitive.
        /// </summary>
        /// <param name="path">The path to search for.</param>
        public static XmlNodeList SelectNodes(String path)
            {
                if (path == null)
                {
                    throw ThrowingPolicy.Apply(new ArgumentNullException("path"));
                }

            if ( m_root == null )
                return null;

            return m_root.SelectNodes(path);
            }


        /// <summary>
        /// Resolves the special syntax used in paths in the EC configuration file. Supports two types of
        /// macros: %<env_var>%, and [<registry_key>:<sub_key_path>:<value_name>]
        /// </summary>
        public static String ResolvePath(String path)
            {
            if ( path == null )
                return null;

            // Environment variables are expanded before the registry macro, so a variable's value
            // may itself produce a "[...]" prefix.
            if ( path.IndexOf("%", StringComparison.Ordinal) >= 0)
                path  =   Environment.ExpandEnvironmentVariables(path);

            if ( path.StartsWith("[",StringComparison.Ordinal) )
                {
                int endBracket  =   path.IndexOf("]",StringComparison.Ordinal);
                // A "[" without a closing bracket, or "[]" with nothing inside, leaves the path as
                // it is.
                if ( endBracket > 0 )
                    {
                    String fullPath     =   path;
                    path                =   "";
                    // Example: "[SOFTWARE\Vendor:InstallDir]\bin" gives key "SOFTWARE\Vendor",
                    // value "InstallDir", and the text "\bin" is appended after the lookup.
                    String[] args       =   fullPath.Substring(1, endBracket - 1).Split(new char[]{':'});
                    // The key is always read under HKEY_LOCAL_MACHINE; with any argument count
                    // other than two the macro resolves to an empty string.
                    if ( args != null && args.Length == 2 )
                        {
                        RegistryKey l_keyToOpen                 =   Registry.LocalMachine.OpenSubKey(args[0]);
                        if( l_keyToOpen != null )
                            {
                            String s    =   l_keyToOpen.GetValue(args[1]) as String;
                            if ( s != null )
                                path    =   s;
                            }
                        }

                    // A failed lookup is logged but not thrown; the result is just the suffix,
                    // which is then made relative to the application base.
                    if ( path.Length == 0 )
                        Logger.Instance.error("Failed to resolve path because registry value could not be found\n" +
                                              "  Path: " + fullPath + "\n" +
                                              "  Registry Key: " + fullPath.Substring(1, endBracket - 1));

                    // Only text after the closing bracket is kept and appended to the registry
                    // value.
                    if ( endBracket < fullPath.Length-1)
                        path   =   path + fullPath.Substring(endBracket+1);
                    }
                }

            //if this path is not rooted with a drive letter
            if ( path.IndexOf(":", StringComparison.Ordinal) == -1 && !Path.IsPathRooted(path) )
                {
                // ApplicationBase usually ends with a separator already, giving a doubled
                // backslash, which Windows path handling accepts.
                path      =   Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, path);
                }

            return path;
            }


        /// <summary>
        /// Produces a recursive depth first search to find an app setting with the specified name.
        /// </summary>
        /// <param name="name">Identifies the setting to search for.</param>
        public static String GetAppSetting(String name)
            {
            // The key match in FindAppSettingNode is ordinal and case sensitive, while the
            // ConfigurationManager fallback is not.
            if (name == null)
                {
                    throw ThrowingPolicy.Apply(new ArgumentNullException("name"));
                }
            XmlNode cutNode             =   null;
            String s                    =   null;
            //Lets look through the ecconfigfile appSettings file for the key first.
            //in source control a sample ecom.config file with settings for tests and dev environment
            //serve as the app environment.
            if ( useECConfigFile )
                {
                // A matching node without a value attribute counts as not found and falls through
                // to app.config.
                cutNode             =   FindAppSettingNode(name);
                if ( cutNode != null )
                    {
                    XmlAttribute attr = cutNode.Attributes.GetNamedItem("value") as XmlAttribute;
                    if ( attr != null )
                        s     =   attr.Value;
                    }
                }
            // Values set in memory come next, then app.config settings.
            if ( s == null )
                lock ( s_setAppSettings )
                    s_setAppSettings.TryGetValue(name, out s);
            //maintain a behavioural look up as support for app.config settings too
            if ( s == null )
                s             =   ConfigurationManager.AppSettings[name];

            return s;
            }


        /// <summary>
        /// Returns an int array of app settings that are stored in xml nodes as a comma separated list.
        /// This is the way array settings are currently stored with appSettings.
        /// </summary>
        /// <param name="name">The name of the AppSetting to locate.</param>
        public static List<Int32> GetAppSettingArray(String name)
            {
            // Null means the setting is missing; an empty string gives an empty list, so callers
            // can tell the two apart.
            String settingValue    =   GetAppSetting(name);
            if ( settingValue == null )
                return null;

            List<Int32> array      =   new List<Int32>();
            if ( ! String.IsNullOrEmpty(settingValue) )
                {
                foreach(String item in settingValue.Split(','))
                    {
                    // Each item must parse as an integer; "1, 2" works because Convert allows
                    // surrounding white space, but "1,,2" or a trailing comma throws
                    // FormatException.
                    Int32 val      =   Convert.ToInt32(item, CultureInfo.InvariantCulture);
                    array.Add(val);
                    }
                }
            return array;
            }

        /// <summary>
        /// "Sets" the app setting on the current .NET configuration object. ConfigurationRoot doesn't own any of the 
        /// configuration DOM so this method is nothing more than a convenience. Changes are written out at the discretion of
        /// the application.
        /// </summary>
        /// <param name="name">The name of the app settings to set.</param>
        /// <param name="value">The value of the app setting.</param>
        public static void SetAppSetting(String name, String value)
            {
            if (name == null)
                {
                    throw ThrowingPolicy.Apply(new ArgumentNullException("name"));
                }

            if (value == null)
                {
                    throw ThrowingPolicy.Apply(new ArgumentNullException("value"));
                }
            XmlNode cutNode        =   null;
            bool didSet            =   false;
            if ( useECConfigFile )
                {
                cutNode            =   FindAppSettingNode(name);
                if ( cutNode != null )
                    {
                    XmlAttribute attr = cutNode.Attributes.GetNamedItem("value") as XmlAttribute;
                    if ( attr != null )
                        {
                        // Changes only the in-memory DOM; nothing is saved back to the file here.
                        attr.Value  =   value;
                        didSet      =   true;
                        }
                    }
                }
            // ConfigurationManager.AppSettings is read-only, so the value is kept here for
            // GetAppSetting.
            if ( !didSet )
                {
                lock ( s_setAppSettings )
                    s_setAppSettings[name]                  =   value;
                }
            }

        private static readonly Dictionary<String, String> s_setAppSettings = new Dictionary<String, String>();


        /// <summary>
        /// Returns the first appSettings "add" node of the loaded config file whose key matches the given name.
        /// </summary>
        /// <param name="name">The key of the app setting.</param>
        private static XmlNode FindAppSettingNode(String name)
            {
            // Runs only when useECConfigFile is true, which guarantees m_appSettings is not null.
            XmlNodeList nodes       =   m_appSettings.SelectNodes("//appSettings/add");
            if ( nodes == null )
                return null;
            foreach(XmlNode node in nodes)
                {
                XmlElement element  =   node as XmlElement;
                // The first match wins, so a duplicate key later in the file is ignored.
                if ( element != null && element.HasAttribute("key") && element.GetAttribute("key") == name )
                    return node;
                }
            return null;
            }


        /// <summary>
        /// Loads the Event compute configuration file. First attempts to locate a file specified via a
        /// parameter of "ecconfig" located either on the console parameter list, or as an app settings in 
        /// the standard .Net config file. If this doesn't exist then the default "ecom.config" file is 
        /// loaded. If this file is also not found, then the environment is checked for a parameter 
        /// "ecconfig". If this file should finally exist, then it is loaded and made available through
        /// the ConfigurationRoot class.
        /// </summary>
        /// <returns></returns>
        private static Boolean LoadECConfigFile()
            {
            String[] args                                           =   Environment.GetCommandLineArgs();
            StringDictionary arguments                              =   null;
            String configFile                                       =   null;
            String configFilePath                                   =   null;

            // GetArguments always returns a dictionary, so arguments is non-null whenever args is;
            // the Win32 entry point always supplies at least the executable path.
            if ( args != null )
                {
                arguments                                           =   GetArguments(args);
                }

            //Log a search arguments list
            Trace.WriteLine("Looking for ECOM config file as command line parameter -ecconfig:name_of_config_file");
            // StringDictionary lowercases keys, so "-ECCONFIG" and "-ecconfig" are treated alike.
            if ( arguments.ContainsKey(CONFIG_FILE_PARAMETER_NAME) )
                {
                configFile                                          =   arguments[CONFIG_FILE_PARAMETER_NAME];
                configFilePath                                      =   ResolvePath(configFile);

                //If we fail validate the configuration file given on the command line
                if ( !File.Exists(configFilePath) )
                    {
                    Trace.WriteLine("ECOM config file specified on command line does not exist\n" + configFilePath);
                    configFilePath                                  =   null;
                    }
                else
                    {
                    Trace.WriteLine("Found ECOM config file\n" + configFilePath);
                    }
                }

            if ( configFilePath==null )
                {
                Trace.WriteLine("Looking for ECOM config file as app setting \"ecconfig\" in .NET config file");
                // This is the app.config setting, read straight from ConfigurationManager and not
                // through GetAppSetting, because the EC file is not loaded yet.
                configFile                                          =   ConfigurationManager.AppSettings[CONFIG_FILE_PARAMETER_NAME];

                //First try to import the file specified in the standard .Net config file. This
                //setting is optional
                if ( configFile!=null )
                    {
                    configFilePath                                  =   ResolvePath(configFile);

                    if ( !File.Exists(configFilePath) )
                        {
                        Trace.WriteLine("ECOM config file specified as app setting does not exist\n" + configFilePath);
                        configFilePath                              =   null;
                        }
                    else
                        {
                        Trace.WriteLine("Found ECOM config file\n" + configFilePath);
                        }
                    }
                }

            if ( configFilePath == null )
                {
                //Second try to import a file using a default name
                configFile                                          =   DEFAULT_ECCONFIG_FILE;
                
                Trace.WriteLine("Looking for default ecom config file \"" + configFile + "\"");
                // With a relative name this resolves under the application base, not the working
                // directory.
                configFilePath                                      =   ResolvePath(configFile);

                if ( !File.Exists(configFilePath) )
                    {
                    Trace.WriteLine("ECOM config file does not exist:\n" + configFilePath);
                    configFilePath                                  =   null;
                    }
                else
                    {
                    Trace.WriteLine("Found ECOM config file\n" + configFilePath);
                    }
                }
            if ( configFilePath == null )
                {
                //Third try to find the environment variable
                configFilePath                                      =   Environment.GetEnvironmentVariable(CONFIG_FILE_PARAMETER_NAME);
                if ( configFilePath!=null )
                    {
                    if ( !File.Exists(configFilePath) )
                        {
                        Trace.WriteLine("ECOM config file specified as environment variable does not exist:\n" + configFilePath);
                        configFilePath                              =   null;
                        }
                    else
                        {
                        Trace.WriteLine("Found ECOM config file\n" + configFilePath);
                        }
                    }
                }

            //Now import if found.
            if ( configFilePath != null )
                {
                m_root                                              =   null;
                XmlDocument doc                                     =   new XmlDocument();
                // No resolver means external DTDs and entities in the file are never fetched.
                doc.XmlResolver                                     =   null;
                // Records the chosen path even when loading fails below.
                m_configFile                                        =   configFilePath;
                try
                    {
                    doc.Load(configFilePath);
                    // m_root was cleared above, so a parse failure or missing element leaves it
                    // null unless the caller falls back.
                    m_root                                          =   doc.SelectSingleNode(@"//configuration/ECConfiguration");
                    m_appSettings                                   =   doc.SelectSingleNode(@"//configuration/appSettings");
                    }
                catch(Exception ex)
                    {
                    String error    =   "Failed to load file " + configFilePath + " as a config file.\n" +
                                        " Error: " + ex.Message;
                    Trace.WriteLine(error);
                    Logger.Instance.error(error);
                    }
                // Success depends on appSettings only; for an EC file with appSettings but no
                // ECConfiguration element the caller takes the root from the app domain.
                if ( m_appSettings != null )
                    {
                    useECConfigFile = true;
                    return true;
                    }
                }
            else
                {
                m_configFile                                        =   AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
                Trace.WriteLine("No ECOM config file found - using app domain config\n" + m_configFile);
                }
            return false;
            }


        /// <summary>
        /// This function returns the arguments passed into the console during program startup
        /// </summary>
        private static StringDictionary GetArguments(string[] args)
            {
            StringDictionary Parameters =   new StringDictionary();
            // Split with limit 3 leaves at most three parts. Example: "/param3:a:b" gives "",
            // "param3", "a:b". A bare "value" gives one part, and "-flag" gives "", "flag".
            Regex Spliter               =   new Regex(@"^-{1,2}|^/|=|:",RegexOptions.IgnoreCase|RegexOptions.Compiled);
            // The non-greedy group strips one optional matching or mismatched quote from each end.
            Regex Remover               =   new Regex(@"^['""]?(.*?)['""]?$",RegexOptions.IgnoreCase|RegexOptions.Compiled);
            string Parameter            =   null;
            string[] Parts;

            // Valid parameters forms:
            // {-,/,--}param{ ,=,:}((",')value(",'))
            // Examples: 
            // -param1 value1 --param2 /param3:"Test-:-work" 
            //   /param4=happy -param5 '--=nice=--'
            foreach(string Txt in args)
                {
                // Look for new parameters (-,/ or --) and a
                // possible enclosed value (=,:)
                if ( Parameter != null && !Txt.StartsWith("-", StringComparison.Ordinal) && !Txt.StartsWith("/", StringComparison.Ordinal) )
                    Parts = new string[]{ Txt };
                else
                    Parts = Spliter.Split(Txt,3);

                // Only the first value for a parameter is kept; later duplicates are skipped.
                switch(Parts.Length)
                    {
                    // Found a value (for the last parameter 
                    // found (space separator))
                    case 1:
                        if(Parameter != null)
                            {
                            if(!Parameters.ContainsKey(Parameter)) 
                                {
                                Parts[0] = Remover.Replace(Parts[0], "$1");
                                Parameters.Add(Parameter, Parts[0]);
                                }
                            Parameter = null;
                            }
                        // else Error: no parameter waiting for a value (skipped)
                        break;

                    // Found just a parameter
                    case 2:
                        // The last parameter is still waiting. 
                        // With no value, set it to true.
                        if(Parameter != null)
                            {
                            if(!Parameters.ContainsKey(Parameter)) 
                                Parameters.Add(Parameter, "true");
                            }
                        Parameter = Parts[1];
                        break;

                    // Parameter with enclosed value
                    case 3:
                        // The last parameter is still waiting. 
                        // With no value, set it to true.
                        if(Parameter != null)
                            {
                            if(!Parameters.ContainsKey(Parameter)) 
                                Parameters.Add(Parameter, "true");
                            }

                        Parameter = Parts[1];

                        // Remove possible enclosing characters (",')
                        if(!Parameters.ContainsKey(Parameter))
                            {
                            Parts[2] = Remover.Replace(Parts[2], "$1");
                            Parameters.Add(Parameter, Parts[2]);
                            }

                        Parameter = null;
                        break;
                    }
                }
            // In case a parameter is still waiting
            if(Parameter != null)
                {
                if(!Parameters.ContainsKey(Parameter)) 
                    Parameters.Add(Parameter, "true");
                }

            return Parameters;
            }


        }//class ConfigurationRoot

    }//namespace Bentley.ECSystem.Configuration
