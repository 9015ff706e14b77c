/*
 * Reads a catalog configuration XML file into one settings record per catalog version, then fills
 * caller-supplied collections with the catalog data for a requested version and culture. The first
 * call to IsProperlyConfigured runs _LoadConfiguration, which finds the config file, parses each
 * SCORECONFIG element into _configDataStore, and caches the result as a status code. SetConfigFile
 * has to be called before that first check, and the store has to be loaded before GetScoreDatabase
 * or GetFilteredScoreDatabase is called. Both of those methods resolve a possibly wildcarded
 * version with FindLoadedVersion, pick a culture with DetermineCulture, and then call the Load
 * methods in dependency order. LoadShapes is one of those loaders: it merges the shape catalog
 * with an optional per-culture translation file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.XPath;

using Bentley.Structural.SPSDBDriver; 


// This Singelton is used by the Service to access the local database
namespace Bentley.Structural.PropertyCatalog.ServerData
{
    public sealed partial class SCDBManagerSingleton  
    {

        // Create an event that can log messages
        private static DBManagerLogMessage _logMessage;
        /// <summary>
        /// All subscribers are stored in the static _logMessage delegate, so every user of the
        /// class shares one set of handlers. Both accessors are static and synchronized, so
        /// concurrent subscribe and unsubscribe calls are serialized on the type and do not lose
        /// each other's handlers.
        /// </summary>
        public static event Bentley.Structural.PropertyCatalog.ServerData.DBManagerLogMessage LogMessage
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _logMessage += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _logMessage -= value; }
        }

        /// <summary>
        /// With no subscribers the delegate field is null, and invoking it would throw a
        /// NullReferenceException. The check lets logging be called unconditionally from anywhere
        /// in the class.
        /// </summary>
        private static void OnLogMessage(string msg)
        {
            if (_logMessage != null)
            {
                _logMessage(msg);
            }
        }


        // If true raise these hidden exceptions otherwise only fail silently.
        internal bool RaiseHiddenExceptions = false;

        /// <summary>
        /// Maps the version attribute of each SCORECONFIG element to its parsed settings. Only
        /// _LoadConfiguration fills it. FindLoadedVersion searches its keys, and the Get methods
        /// index it with the resolved version.
        /// </summary>
        private Dictionary<string, ScoreConfigData> _configDataStore = new Dictionary<string, ScoreConfigData>();
        /// <summary>
        /// An empty value means _LoadConfiguration searches the default locations. After a default
        /// search, it holds the path of the file that was actually read.
        /// </summary>
        private string _configFile = string.Empty;

        private Dictionary<string, SCSDatabaseCollection>  _databseListStore = new Dictionary<string, SCSDatabaseCollection>();

        /// <summary>
        /// The constructor is private, so callers can only reach the class through Instance.
        /// </summary>
        private SCDBManagerSingleton() { }

		/// <summary>
		/// Looks up the exact version key, with no wildcard resolution, so an unknown version
		/// throws KeyNotFoundException. It returns true only when the version's isCustomCatalog
		/// attribute was "true" in any letter case.
		/// </summary>
		public bool IsCustomCatalog(string catalogVersion)
		{
			if (_configDataStore[catalogVersion].CatalogType == ScoreCatalogType.Custom)
				return true;
			return false;
		}

        /// <summary>
        /// This only has an effect if it is called before the first IsProperlyConfigured call.
        /// After that the status is cached and the file is not read again.
        /// </summary>
        public void SetConfigFile(string strConfigFile)
        {
            _configFile = strConfigFile;
        }

        // This is used by the Getxxx method to determine if the DBManager is configured and therfore the method should attempt
        // to populate the variables.
        // This method will call _LoadConfiguration on first call only and caches the resulting status.
        private int _iStatus = -1;
        /// <summary>
        /// _iStatus starts at -1, meaning not yet attempted. After the first call it holds 0 for
        /// success, 1 for a failure to create the data folder or copy the file, or 2 for a failure
        /// to read the file. Failures are cached too, so a broken configuration is not retried
        /// during the instance's lifetime.
        /// </summary>
        public bool IsProperlyConfigured()
        {
            // Check the Configuration File
            if (_iStatus == -1)
            {
                OnLogMessage("Trying to load SPC Server Configuration File");
                // This is the only call site shown for _LoadConfiguration. Running it once matters
                // because it adds to _configDataStore with Add, and a second run would throw on
                // the versions that are already present.
                _iStatus = _LoadConfiguration();
            }

            // Only status 0 counts as configured. Both 1 and 2 return false.
            return (_iStatus == 0) ? true : false;
        }


        /// <summary>
        /// Creates the single instance on first access and returns the same object afterwards. The
        /// log message is raised on every access, not only when the instance is created.
        /// </summary>
        public static SCDBManagerSingleton Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SCDBManagerSingleton();
                }

                OnLogMessage("Singletone Instance created");

                return _instance;
            }

        }


        // Load Configuration returns a status value see return statements for possible
        // status values.
        private int _LoadConfiguration()
        {
            // Starts at 0 (success). It is only changed to 1 or 2 in the catch blocks below.
            int lStatus = 0;
            string strDataDir = string.Empty;

            // No explicit file was set, so the method searches a default location. If a file was
            // set, its own folder becomes the data directory in the else branch below.
            if (string.IsNullOrEmpty(_configFile))
            {
                // The services access the DataFolder in the ProgramData directory as the logon as a system account.
                string strAppDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                // This copy of the config file sits beside the executing assembly. It is the
                // source copied into the shared data folder when that folder has no config file
                // yet.
                string strRegDataFolder2 = strAppDir + @"\CatalogConfig.xml";

                // Now determine the containing directory since other directories are relative to this location.
                string strDataFolder2 = strAppDir + @"\CatalogData\CatalogConfig.xml";

                // Default data directory: a CatalogData subfolder of the assembly folder, with a
                // trailing backslash. Version folder names are later appended directly to it.
                strDataDir = strAppDir + @"\CatalogData" + @"\";
                // If the default above is not found then use the common application data folder.
                if (!File.Exists(strDataFolder2))
                {
                    // Determine the common application data folder.
                    String strRegDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

                    // Appends a separator only when one is missing, so a folder such as
                    // C:\ProgramData becomes C:\ProgramData\ and is never doubled.
                    if (strRegDataFolder[strRegDataFolder.Length - 1] != '\\')
                    {
                        strRegDataFolder += @"\";
                    }

                    // Fallback data directory: a CatalogData folder beneath the common application
                    // data folder. It is used when the assembly folder has no
                    // CatalogData\CatalogConfig.xml.
                    strDataDir = strRegDataFolder + @"Bentley\CatalogData" + @"\";

				    // Failed to find a the config file on the data root directory, default path.
				    // So determine if the directory exists, no so copy the Config file.
				    if (!Directory.Exists(strDataDir))
                    {
                        // On first use the shared folder is created, and the config file from the
                        // assembly folder is copied into it. If the copy fails after the folder
                        // was created, the next process finds an existing folder and tries the
                        // copy again in the else branch.
                        try
                        {
                            Directory.CreateDirectory(strDataDir);

						    // Copy the Configuration file to the new directory.
                            string destConfigFile = strDataDir + @"CatalogConfig.xml";

						    File.Copy(strRegDataFolder2, destConfigFile);
                        }
                        catch (Exception fe)
                        {
                            // RaiseHiddenExceptions turns the silent status code into a wrapped
                            // exception. Otherwise status 1 is returned and cached by
                            // IsProperlyConfigured.
                            if (RaiseHiddenExceptions)
                                throw new Exception(fe.Message, fe);

                            lStatus = 1; // exception when creating the directory and xmp file.
                            return lStatus;
					    }
                    }
                    else
                    {
                        // Data Directory exists but still not config file, so copy file in.
                        String s = strDataDir + @"CatalogConfig.xml";
                        // The file is copied only when it is missing, so a config file that was
                        // already edited in the shared folder is never overwritten.
                        if (!File.Exists(s))
                        {
                            File.Copy(strRegDataFolder2, s);
                        }
                    }

				    // User has to move the folder and update the xml manually if she wants
				    // to manage the location of this directory.
				    // The path where the CatalogConfig resides must not be changed later
				    // since config file has to be accessible.
                   _configFile = strDataDir + @"CatalogConfig.xml";
                     //service uses this path to get catalog data.
                }
                else
                {
                    // The config file exists under the assembly's CatalogData folder, so that file
                    // is read directly.
                    _configFile = strDataDir + @"CatalogConfig.xml";
                }
            }
            else
            {
                // The data directory is the directory that contains the configured config file.
                strDataDir = Path.GetDirectoryName(_configFile);
                // Appends a separator so version subfolders can be joined by simple concatenation.
                // For example, a config file at D:\Cat\CatalogConfig.xml gives a data directory of
                // D:\Cat\.
                if (strDataDir[strDataDir.Length - 1] != '\\')
                    strDataDir += @"\";
            }


            // Now use the data directory to read the config file for all versions.

			string s2 = _configFile;

			// Any value of SPC_USE_LOCAL_CONFIG counts, even an empty one, because only a missing
			// variable returns null. When it is set, every version reads its files from the data
			// directory itself instead of from a per-version subfolder.
			bool useLocalConfig = (Environment.GetEnvironmentVariable("SPC_USE_LOCAL_CONFIG") != null);

            XmlDocument configXMLDoc = new XmlDocument();

            try
            {
                // A missing or malformed file throws here. The catch at the end turns that into
                // status 2.
                configXMLDoc.Load(s2);

                XPathNavigator root = configXMLDoc.CreateNavigator();

                // Each SCORECONFIG element directly under the SCORECONFIGURATIONS root becomes one
                // version entry. Elements at any other path are ignored.
                XPathNodeIterator versionNodes = root.Select("/SCORECONFIGURATIONS/SCORECONFIG");

                while (versionNodes.MoveNext())
                {
                
                    ScoreConfigData configData = new ScoreConfigData();

                    // GetAttribute returns an empty string when the attribute is missing, so a
                    // version-less element is stored under the empty key. A second such element
                    // then throws on Add.
                    configData.Version = versionNodes.Current.GetAttribute("version", string.Empty);

                    string isCustomCatalog = versionNodes.Current.GetAttribute("isCustomCatalog", string.Empty);
                    // The comparison ignores letter case, so "TRUE" and "True" both mark a custom
                    // catalog. Any other value, or no attribute, leaves CatalogType as it was.
                    bool isCustomCatalogCheck = string.Compare(isCustomCatalog, "true", true) == 0;
                    if (isCustomCatalogCheck == true)
                        configData.CatalogType = ScoreCatalogType.Custom;


                    // Per-version data folder. For example, a data directory of C:\Data\ and
                    // version 05.20 give C:\Data\05.20\. With the local-config variable set it
                    // stays C:\Data\.
                    configData.DataDir = useLocalConfig ? strDataDir : strDataDir + configData.Version + @"\";

                    // The entry is stored as soon as its version is known, before any paths are
                    // read. A version whose data folder does not exist is therefore still listed
                    // and can be matched by FindLoadedVersion. A duplicate version throws here,
                    // ending the load with status 2 and keeping the entries added before it.
                    _configDataStore.Add(configData.Version, configData);


                    // The culture table is created before the directory check, so it exists even
                    // when the rest of the entry is skipped.
                    configData.AvailableCultures = new Dictionary<string, ScoreCulture>();


                    XPathNavigator configNav = versionNodes.Current.Clone();

                    // Only direct XMLDATADIR children of this SCORECONFIG are considered, and only
                    // the first one is used.
                    XPathNodeIterator pathNodes = configNav.SelectChildren("XMLDATADIR", string.Empty);

                    string xmlDataDir;

                    // An XMLDATADIR element overrides the per-version data folder. An empty
                    // element falls back to that folder, the same as a missing one.
                    if (pathNodes.MoveNext())
                    {
                        xmlDataDir = pathNodes.Current.Value;
                        xmlDataDir.Trim();

                        if (!string.IsNullOrEmpty(xmlDataDir))
                        {
                            // A separator is appended to a non-empty override, so later file and
                            // folder names can be concatenated onto it.
                            if (xmlDataDir[xmlDataDir.Length - 1] != '\\')
                                xmlDataDir += @"\";
                        }
                        else
                            xmlDataDir = configData.DataDir;

                    }
                    else
                    {
                        xmlDataDir = configData.DataDir;
                    }



                    // All further settings are read only when the chosen data folder exists.
                    // Otherwise the entry keeps just its version, catalog type, data folder and an
                    // empty culture table, and every file path stays unset.
                    if (Directory.Exists(xmlDataDir))
                    {
                        configData.DataDir = xmlDataDir;

                        #region mycode1
                        configNav = versionNodes.Current.Clone();
                        // SelectDescendants with matchSelf false searches the whole SCORECONFIG
                        // subtree, so CULTURE elements nested at any depth are collected.
                        pathNodes = configNav.SelectDescendants("CULTURE", string.Empty, false);


                        while (pathNodes.MoveNext())
                        {

                            // MoveToAttribute moves the navigator onto the attribute, so a clone
                            // is used. After each successful move it is re-cloned from the element
                            // so the next attribute lookup starts from the element again. A failed
                            // move leaves the position unchanged, so no reset is needed then.
                            XPathNavigator tmp = pathNodes.Current.Clone();

                            if (tmp.HasAttributes)
                            {
                                ScoreCulture cultureDetail = null;
                                // Culture
                                if (tmp.MoveToAttribute("name", ""))
                                {
                                    // A culture entry is created only from a name attribute. A
                                    // CULTURE element that has default or alias but no name is
                                    // skipped entirely.
                                    cultureDetail = new ScoreCulture();

                                    cultureDetail.Name = tmp.Value;
                                    tmp = pathNodes.Current.Clone();
                                }

                                // Default
                                if (tmp.MoveToAttribute("default", ""))
                                {
                                    // Only the presence of the default attribute is checked, so
                                    // default="false" still marks the culture as default.
                                    if (cultureDetail != null)
                                        cultureDetail.Default = true;
                                    tmp = pathNodes.Current.Clone();
                                }




                                // Alias
                                if (tmp.MoveToAttribute("alias", ""))
                                {
                                    // The alias is later used by DetermineCulture as the culture
                                    // string that is actually loaded.
                                    if (cultureDetail != null)
                                        cultureDetail.Alias = tmp.Value;
                                    tmp = pathNodes.Current.Clone();
                                }

                                // Cultures are keyed by name. A repeated name makes Add throw,
                                // which ends the whole configuration load with status 2.
                                if (cultureDetail != null)
                                    configData.AvailableCultures.Add(cultureDetail.Name, cultureDetail);
                            }

                        }

                        configNav = versionNodes.Current.Clone();
                        pathNodes = configNav.SelectDescendants("UNITSYSTEMS", string.Empty, false);
                        if (pathNodes.MoveNext())
                        {
                            // The first UNITSYSTEMS element anywhere in this version's subtree
                            // supplies the unit system file name.
                            configData.UnitSystemFile = pathNodes.Current.Value;
                        }
                        else
                        {
                            // When there is no UNITSYSTEMS element, the literal name "Default" is
                            // stored.
                            configData.UnitSystemFile = "Default";
                        }


                        configNav = versionNodes.Current.Clone();
                        pathNodes = configNav.SelectDescendants("DBCONNECTIONFILE", string.Empty, false);
                        if (pathNodes.MoveNext())
                        {
                            // The remaining file-name settings in this block are stored as plain
                            // text. When their element is absent they stay unset, with no default
                            // applied.
                            configData.DbconnectionFile = pathNodes.Current.Value;
                        }

                        configNav = versionNodes.Current.Clone();
                        pathNodes = configNav.SelectDescendants("LOCALCONFIGURATION", string.Empty, false);
                        if (pathNodes.MoveNext())
                        {
                            configData.LocalConventionFile = pathNodes.Current.Value;
                        }

                        configNav = versionNodes.Current.Clone();
                        pathNodes = configNav.SelectDescendants("TABLEPROPERTYDEF", string.Empty, false);
                        if (pathNodes.MoveNext())
                        {
                            configData.TablePropertyTypesFile = pathNodes.Current.Value;
                        }

                        configNav = versionNodes.Current.Clone();
                        pathNodes = configNav.SelectDescendants("MATERIALTEMPLATEDIR", string.Empty, false);
                        if (pathNodes.MoveNext())
                        {
                            // An explicit material template folder is used as written, with a
                            // trailing separator added.
                            configData.MaterialTemplateDir = pathNodes.Current.Value;
                            configData.MaterialTemplateDir.Trim();

                            // The last character is indexed without a length check, so an empty
                            // MATERIALTEMPLATEDIR element throws here and the whole load ends with
                            // status 2. The same pattern is used by the other folder settings
                            // below.
                            if (configData.MaterialTemplateDir[configData.MaterialTemplateDir.Length - 1] != '\\')
                                configData.MaterialTemplateDir += @"\";

                        }
                        else
                        {
                            // With no MATERIALTEMPLATEDIR element, the folder defaults to
                            // materialtemplates\ under the version's data folder.
                            configData.MaterialTemplateDir = configData.DataDir + @"materialtemplates\";
                        }



                        configNav = versionNodes.Current.Clone();
                        pathNodes = configNav.SelectDescendants("MATERIALTEMPLATEDEF", string.Empty, false);
                        if (pathNodes.MoveNext())
                        {
                            // Holds only the file name of the material template definition. Folder
                            // and file settings are kept as separate fields.
                            configData.MaterialtemplateDefFile = pathNodes.Current.Value;
                        }

                        configNav = versionNodes.Current.Clone();
                        pathNodes = configNav.SelectDescendants("MATERIALTYPE", string.Empty, false);
                        if (pathNodes.MoveNext())
                        {
                            configData.MaterialTypeDefFile = pathNodes.Current.Value;
                        }

                        configNav = versionNodes.Current.Clone();
                        pathNodes = configNav.SelectDescendants("HELPDIR", string.Empty, false);
                        if (pathNodes.MoveNext())
                        {
                            // The help path is stored as written, with no separator normalization,
                            // unlike the folder settings.
                            configData.HelpPath = pathNodes.Current.Value;
                        }


                   
					    // Global shape Definition
                        pathNodes = configNav.SelectDescendants("SHAPEDIR", string.Empty, false);
                        // SHAPEDIR works like the other folder settings: an explicit value gets a
                        // trailing separator, and a missing element defaults to Shapes\ under the
                        // data folder.
                        if (pathNodes.MoveNext())
                        {
                            configData.ShapeDir = pathNodes.Current.Value;
                            configData.ShapeDir.Trim();

                            if (configData.ShapeDir[configData.ShapeDir.Length - 1] != '\\')
                                configData.ShapeDir += @"\";
                        }
                        else
                        {
                            // Example: with a data folder of C:\Data\05.20\, the default shape
                            // folder becomes C:\Data\05.20\Shapes\.
                            configData.ShapeDir = configData.DataDir + @"Shapes\";
                        }

                        configNav = versionNodes.Current.Clone();
                        pathNodes = configNav.SelectDescendants("SHAPES", string.Empty, false);
                        if (pathNodes.MoveNext())
                        {
                            // LoadShapes joins this file name to DataDir, and to the per-culture
                            // Transkit folder, to find the shape catalog and its translations.
                            configData.ShapeFile = pathNodes.Current.Value;
                        }

                        configNav = versionNodes.Current.Clone();
                        pathNodes = configNav.SelectDescendants("TEMPLATEDIR", string.Empty, false);
                        if (pathNodes.MoveNext())
                        {
                            // The section template folder is later copied into
                            // sectionTemplates.TemplateDir by both Get methods before section
                            // templates are loaded.
                            configData.SectionTemplateDir = pathNodes.Current.Value;
                            configData.SectionTemplateDir.Trim();

                            if (configData.SectionTemplateDir[configData.SectionTemplateDir.Length - 1] != '\\')
                                configData.SectionTemplateDir += @"\";

                        }
                        else
                        {
                            // The default section template folder is SectionTemplates\ under the
                            // data folder.
                            configData.SectionTemplateDir = configData.DataDir + @"SectionTemplates\";
                        }

                        configNav = versionNodes.Current.Clone();
                        pathNodes = configNav.SelectDescendants("SECTIONTEMPLATES", string.Empty, false);
                        if (pathNodes.MoveNext())
                        {
                            configData.SectionTemplateFile = pathNodes.Current.Value;
                        }

                        configNav = versionNodes.Current.Clone();
                        pathNodes = configNav.SelectDescendants("SECTIONTYPES", string.Empty, false);
                        if (pathNodes.MoveNext())
                        {
                            configData.SectionTypeFile = pathNodes.Current.Value;
                        }

                        //Deck Master Template



                        pathNodes = configNav.SelectDescendants("DECKSHAPEDIR", string.Empty, false);
                        if (pathNodes.MoveNext())
                        {
                            // Metal deck master templates use DECKSHAPEDIR, defaulting to
                            // metalDeckmastertemplates\ under the data folder.
                            configData.DeckShapeDir = pathNodes.Current.Value;
                            configData.DeckShapeDir.Trim();

                            if (configData.DeckShapeDir[configData.DeckShapeDir.Length - 1] != '\\')
                                configData.DeckShapeDir += @"\";
                        }
                        else
                        {
                            configData.DeckShapeDir = configData.DataDir + @"metalDeckmastertemplates\";
                        }

                        configNav = versionNodes.Current.Clone();
                        pathNodes = configNav.SelectDescendants("DECKSHAPES", string.Empty, false);
                        if (pathNodes.MoveNext())
                        {
                            configData.DeckShapeFile = pathNodes.Current.Value;
                        }

                        configNav = versionNodes.Current.Clone();
                        pathNodes = configNav.SelectDescendants("DECKTEMPLATEDIR", string.Empty, false);
                        if (pathNodes.MoveNext())
                        {
                            // The deck template folder is normalized the same way and defaults to
                            // metalDecktemplates\.
                            configData.DeckTemplateDir = pathNodes.Current.Value;
                            configData.DeckTemplateDir.Trim();

                            if (configData.DeckTemplateDir[configData.DeckTemplateDir.Length - 1] != '\\')
                                configData.DeckTemplateDir += @"\";

                        }
                        else
                        {
                            configData.DeckTemplateDir = configData.DataDir + @"metalDecktemplates\";
                        }

                        configNav = versionNodes.Current.Clone();
                        pathNodes = configNav.SelectDescendants("DECKTEMPLATES", string.Empty, false);
                        if (pathNodes.MoveNext())
                        {
                            configData.DeckTemplateFile = pathNodes.Current.Value;
                        }

                        configNav = versionNodes.Current.Clone();
                        pathNodes = configNav.SelectDescendants("DECKTYPES", string.Empty, false);
                        if (pathNodes.MoveNext())
                        {
                            configData.DeckTypeFile = pathNodes.Current.Value;
                        }
                        //Joist

                        pathNodes = configNav.SelectDescendants("JOISTSHAPEDIR", string.Empty, false);
                        if (pathNodes.MoveNext())
                        {
                            // The joist master template folder comes from JOISTSHAPEDIR,
                            // defaulting to joistmastertemplates\.
                            configData.JoistShapeDir = pathNodes.Current.Value;
                            configData.JoistShapeDir.Trim();

                            if (configData.JoistShapeDir[configData.JoistShapeDir.Length - 1] != '\\')
                                configData.JoistShapeDir += @"\";
                        }
                        else
                        {
                            configData.JoistShapeDir = configData.DataDir + @"joistmastertemplates\";
                        }



                        configNav = versionNodes.Current.Clone();
                        pathNodes = configNav.SelectDescendants("JOISTSHAPES", string.Empty, false);
                        if (pathNodes.MoveNext())
                        {
                            configData.JoistShapeFile = pathNodes.Current.Value;
                        }

                        configNav = versionNodes.Current.Clone();
                        pathNodes = configNav.SelectDescendants("JOISTTEMPLATEDIR", string.Empty, false);
                        if (pathNodes.MoveNext())
                        {
                            configData.JoistTemplateDir = pathNodes.Current.Value;
                            configData.DeckTemplateDir.Trim();

                            // The joist template folder gets a trailing separator when it lacks
                            // one, and defaults to joisttemplates\ when absent.
                            if (configData.JoistTemplateDir[configData.JoistTemplateDir.Length - 1] != '\\')
                                configData.JoistTemplateDir += @"\";

                        }
                        else
                        {
                            configData.JoistTemplateDir = configData.DataDir + @"joisttemplates\";
                        }

                        configNav = versionNodes.Current.Clone();
                        pathNodes = configNav.SelectDescendants("JOISTTEMPLATES", string.Empty, false);
                        if (pathNodes.MoveNext())
                        {
                            configData.JoistTemplateFile = pathNodes.Current.Value;
                        }

                        configNav = versionNodes.Current.Clone();
                        pathNodes = configNav.SelectDescendants("JOISTTYPES", string.Empty, false);
                        if (pathNodes.MoveNext())
                        {
                            configData.JoistTypeFile = pathNodes.Current.Value;
                        }

                        //Antenna
                        configNav = versionNodes.Current.Clone();
                        pathNodes = configNav.SelectDescendants("ANTENNATEMPLATEDIR", string.Empty, false);
                        if (pathNodes.MoveNext())
                        {
                            // The antenna template folder follows the same rule, with
                            // antennatemplates\ as the default.
                            configData.AntennaTemplateDir = pathNodes.Current.Value;
                            configData.AntennaTemplateDir.Trim();

                            if (configData.AntennaTemplateDir[configData.AntennaTemplateDir.Length - 1] != '\\')
                                configData.AntennaTemplateDir += @"\";
                        }
                        else
                        {
                            configData.AntennaTemplateDir = configData.DataDir + @"antennatemplates\";
                        }


                        configNav = versionNodes.Current.Clone();
                        pathNodes = configNav.SelectDescendants("ANTENNATEMPLATES", string.Empty, false);
                        if (pathNodes.MoveNext())
                        {
                            // Holds the antenna template definition file named by the
                            // ANTENNATEMPLATES element.
                            configData.AntennatemplateDefFile = pathNodes.Current.Value;
                        }

                        configNav = versionNodes.Current.Clone();
                        pathNodes = configNav.SelectDescendants("ANTENNATYPES", string.Empty, false);
                        if (pathNodes.MoveNext())
                        {
                            configData.AntennaTypeDefFile = pathNodes.Current.Value;
                        }


                        // Pipe Supports
                        configNav = versionNodes.Current.Clone();
                        // Element names are matched case-sensitively. Pipe support settings use
                        // mixed-case names such as PipeSupportMasterDir, and the config file must
                        // spell them exactly that way.
                        pathNodes = configNav.SelectDescendants("PipeSupportMasterDir", string.Empty, false);
                        if (pathNodes.MoveNext())
                        {
                            configData.PipeSupportMasterDir = pathNodes.Current.Value;
                            configData.PipeSupportMasterDir.Trim();

                            if (configData.PipeSupportMasterDir[configData.PipeSupportMasterDir.Length - 1] != '\\')
                                configData.PipeSupportMasterDir += @"\";
                        }
                        else
                        {
                            // The default pipe support master folder is PipeSupportMasters\ under
                            // the data folder.
                            configData.PipeSupportMasterDir = configData.DataDir + @"PipeSupportMasters\";
                        }

                        configNav = versionNodes.Current.Clone();
                        // Name matching is exact, so this finds only PipeSupportMaster elements
                        // and never the PipeSupportMasterDir element read just above.
                        pathNodes = configNav.SelectDescendants("PipeSupportMaster", string.Empty, false);
                        if (pathNodes.MoveNext())
                        {
                            configData.PipeSupportMasterFile = pathNodes.Current.Value;
                        }

                        configNav = versionNodes.Current.Clone();
                        pathNodes = configNav.SelectDescendants("PipeSupportTEMPLATEDIR", string.Empty, false);
                        if (pathNodes.MoveNext())
                        {
                            // The pipe support template folder is also copied into
                            // pipeSupportTemplates.TemplateDir by the Get methods.
                            configData.PipeSupportTemplateDir = pathNodes.Current.Value;
                            configData.PipeSupportTemplateDir.Trim();

                            if (configData.PipeSupportTemplateDir[configData.PipeSupportTemplateDir.Length - 1] != '\\')
                                configData.PipeSupportTemplateDir += @"\";

                        }
                        else
                        {
                            // The default pipe support template folder is PipeSupportTemplates\.
                            configData.PipeSupportTemplateDir = configData.DataDir + @"PipeSupportTemplates\";
                        }

                        configNav = versionNodes.Current.Clone();
                        pathNodes = configNav.SelectDescendants("PipeSupportTEMPLATES", string.Empty, false);
                        if (pathNodes.MoveNext())
                        {
                            configData.PipeSupportTemplateFile = pathNodes.Current.Value;
                        }

                        configNav = versionNodes.Current.Clone();
                        pathNodes = configNav.SelectDescendants("PipeSupportTypes", string.Empty, false);
                        if (pathNodes.MoveNext())
                        {
                            // Holds the pipe support type file name, or stays unset when there is
                            // no PipeSupportTypes element.
                            configData.PipeSupportTypeFile = pathNodes.Current.Value;
                        }
                        #endregion
                    }
                }
            }
            catch (Exception fe)
            {
                // Any failure while parsing, including a duplicate key or an empty folder value,
                // lands here. Entries added for earlier versions stay in _configDataStore even
                // though status 2 is returned.
                if (RaiseHiddenExceptions)
                    throw new Exception(fe.Message, fe);

                lStatus = 2; // exception when reading the configuration file.
            }


            // 0 means every SCORECONFIG element was processed. IsProperlyConfigured caches this
            // value.
            return lStatus;
        }

        //
        // Read the configuration in the config file and send down all files for
        // the current requested version and culture (language).
        //
        public void GetScoreDatabase(ref string strVersion, ref string strCulture,
                                     ref SCSUnitSystemCollection unitSystems, ref SCSLocalConventionCollection localConventions,
                                     ref SCSTablePropertyTypeCollection tablePropertyTypes,
                                     ref SCSMaterialTemplateCollection materialTemplates, ref SCSMaterialTypeCollection materialTypes,
                                     ref SCSShapeCollection shapes, ref SCSSectionTemplateCollection sectionTemplates,
                                     ref SCSSectionTypeCollection sectionTypes,
                                     ref CMSSMetalDeckMasterTemplateCollection metalDeckMasters, ref CMSSMetalDeckTemplateCollection metalDeckTemplates,
                                     ref CMSSMetalDeckTypeCollection metalDeckTypes,
                                     ref CMSSJoistMasterTemplateCollection joistMasters, ref CMSSJoistTemplateCollection joistTemplates,
                                     ref CMSSJoistTypeCollection joistTypes,
                                     ref CMSSAntennaTemplateCollection antennaTemplates, ref CMSSAntennaTypeCollection antennaTypes,
                                     ref CMSSPipeSupportMasterCollection pipeSupportMasters, ref CMSSPipeSupportTemplateCollection pipeSupportTemplates,
                                     ref CMSSPipeSupportTypeCollection pipeSupportTypes)
        {
            // The version is passed by ref, so after this call the caller sees the concrete loaded
            // version chosen for its wildcard or partial request. If nothing matches, the result
            // is null and the dictionary lookup below throws.
            strVersion = FindLoadedVersion(strVersion, _configDataStore.Keys);

            ScoreConfigData configData = _configDataStore[strVersion];

            // DetermineCulture replaces an unknown culture with en-US and a known culture with its
            // alias. The culture is passed by ref, so the caller also sees the culture actually
            // used.
            DetermineCulture(configData, ref strCulture);

            // After DetermineCulture the culture string is empty only when an empty culture name
            // is itself configured without an alias. Only in that case is catalog loading skipped.
            if (!string.IsNullOrEmpty(strCulture))
            {
                // Template folders are set on the collections before the corresponding Load calls
                // run.
                sectionTemplates.TemplateDir = configData.SectionTemplateDir;
                materialTemplates.TemplateDir = configData.MaterialTemplateDir;
                pipeSupportTemplates.TemplateDir = configData.PipeSupportTemplateDir;

                // The Load calls run in dependency order. Material types need material templates
                // and table property types. Section templates receive the loaded shapes. Section,
                // deck, joist, antenna and pipe support types need their templates, and material
                // types where passed, loaded first. Every loader here receives a null filter, so
                // nothing is filtered.
                LoadUnitSystem(configData, strCulture, ref unitSystems);
                LoadLocalCoventions(configData, strCulture, ref localConventions, null);
                // lDefs stays null and is passed to every template loader in this method.
                SCSLocalConventionDefinitions lDefs = null;
                LoadTablePropertyTypes(configData, strCulture, ref tablePropertyTypes, null);
                LoadMaterialTemplates(configData, strCulture, lDefs, ref materialTemplates, null);
                LoadMaterialTypes(configData, strCulture, materialTemplates, tablePropertyTypes, ref materialTypes, null);
                LoadShapes(configData, strCulture, ref shapes, null);
                LoadSectionTemplates(configData, strCulture, lDefs, ref shapes, ref sectionTemplates, null);
                LoadSectionTypes(configData, strCulture, materialTypes, sectionTemplates, tablePropertyTypes, ref sectionTypes, null);
                LoadMetalDeckMasterTemplates(configData, strCulture, ref metalDeckMasters, null);
                LoadMetalDeckTemplates(configData, strCulture, lDefs, ref metalDeckMasters, ref metalDeckTemplates, null);
                LoadMetalDeckTypes(configData, strCulture, materialTypes, metalDeckTemplates, tablePropertyTypes, ref metalDeckTypes, null);
                LoadJoistMasterTemplates(configData, strCulture, ref joistMasters, null);
                LoadJoistTemplates(configData, strCulture, lDefs, ref joistMasters, ref joistTemplates, null);
                LoadJoistTypes(configData, strCulture, materialTypes, joistTemplates, tablePropertyTypes, ref joistTypes, null);
                LoadAntennaTemplates(configData, strCulture, lDefs, ref antennaTemplates, null);
                LoadAntennaTypes(configData, strCulture, antennaTemplates, tablePropertyTypes, ref antennaTypes, null);
                LoadPipeSupportMasters(configData, strCulture, ref pipeSupportMasters, null);
                LoadPipeSupportTemplates(configData, strCulture, lDefs, ref pipeSupportMasters, ref pipeSupportTemplates, null);
                LoadPipeSupportTypes(configData, strCulture, materialTypes, pipeSupportTemplates, tablePropertyTypes, ref pipeSupportTypes, null);
            }

            // The database list is loaded even when catalog loading was skipped for an empty
            // culture.
            LoadDatabaseList(configData);   // Always load this here based upon version.
        }
        
        //
        // Read the configuration in the config file and send down all files for
        // the current requested version and culture (language) and then
        // apply a filter to the databse.
        public void GetFilteredScoreDatabase(ref string strVersion, ref string strCulture, SCSFilter filter,
                                             ref SCSUnitSystemCollection unitSystems,
                                             ref SCSLocalConventionCollection localConventions,
                                             ref SCSTablePropertyTypeCollection tablePropertyTypes,
                                             ref SCSMaterialTemplateCollection materialTemplates, ref SCSMaterialTypeCollection materialTypes,
                                             ref SCSShapeCollection shapes, ref SCSSectionTemplateCollection sectionTemplates,
                                             ref SCSSectionTypeCollection sectionTypes,
                                             ref CMSSMetalDeckMasterTemplateCollection metalDeckMasters, ref CMSSMetalDeckTemplateCollection metalDeckTemplates,
                                             ref CMSSMetalDeckTypeCollection metalDeckTypes,
                                             ref CMSSJoistMasterTemplateCollection joistMasters, ref CMSSJoistTemplateCollection joistTemplates,
                                             ref CMSSJoistTypeCollection joistTypes,
                                             ref CMSSAntennaTemplateCollection antennaTemplates, ref CMSSAntennaTypeCollection antennaTypes,
                                             ref CMSSPipeSupportMasterCollection pipeSupportMasters, ref CMSSPipeSupportTemplateCollection pipeSupportTemplates,
                                             ref CMSSPipeSupportTypeCollection pipeSupportTypes)
        {
            // Version and culture are resolved exactly as in GetScoreDatabase, and are written
            // back to the caller through the ref parameters.
            strVersion = FindLoadedVersion(strVersion, _configDataStore.Keys);

            ScoreConfigData configData = _configDataStore[strVersion];

            DetermineCulture(configData, ref strCulture);

            if (!string.IsNullOrEmpty(strCulture))
            {
                sectionTemplates.TemplateDir = configData.SectionTemplateDir;
                materialTemplates.TemplateDir = configData.MaterialTemplateDir;
                pipeSupportTemplates.TemplateDir = configData.PipeSupportTemplateDir;

                LoadUnitSystem(configData, strCulture, ref unitSystems);
                LoadLocalCoventions(configData, strCulture, ref localConventions, null);  // local conventions are not filtered
                SCSLocalConventionDefinitions lDefs = null;
                // The filter is passed to the loaders from table property types through joist
                // types.
                LoadTablePropertyTypes(configData, strCulture, ref tablePropertyTypes, filter);
                LoadMaterialTemplates(configData, strCulture, lDefs, ref materialTemplates, filter);
                LoadMaterialTypes(configData, strCulture, materialTemplates, tablePropertyTypes, ref materialTypes, filter);
                LoadShapes(configData, strCulture, ref shapes, filter);
                LoadSectionTemplates(configData, strCulture, lDefs, ref shapes, ref sectionTemplates, filter);
                LoadSectionTypes(configData, strCulture, materialTypes, sectionTemplates, tablePropertyTypes, ref sectionTypes, filter);
                LoadMetalDeckMasterTemplates(configData, strCulture, ref metalDeckMasters, filter);
                LoadMetalDeckTemplates(configData, strCulture, lDefs, ref metalDeckMasters, ref metalDeckTemplates, filter);
                LoadMetalDeckTypes(configData, strCulture, materialTypes, metalDeckTemplates, tablePropertyTypes, ref metalDeckTypes, filter);
                LoadJoistMasterTemplates(configData, strCulture, ref joistMasters, filter);
                LoadJoistTemplates(configData, strCulture, lDefs, ref joistMasters, ref joistTemplates, filter);
                LoadJoistTypes(configData, strCulture, materialTypes, joistTemplates, tablePropertyTypes, ref joistTypes, filter);
                // The antenna and pipe support loaders receive null instead of the filter, so
                // those collections are always loaded in full even in filtered mode.
                LoadAntennaTemplates(configData, strCulture, lDefs, ref antennaTemplates, null);
                LoadAntennaTypes(configData, strCulture, antennaTemplates, tablePropertyTypes, ref antennaTypes, null);
                LoadPipeSupportMasters(configData, strCulture, ref pipeSupportMasters, null);
                LoadPipeSupportTemplates(configData, strCulture, lDefs, ref pipeSupportMasters, ref pipeSupportTemplates, null);
                LoadPipeSupportTypes(configData, strCulture, materialTypes, pipeSupportTemplates, tablePropertyTypes, ref pipeSupportTypes, null);
            }

            LoadDatabaseList(configData);   // Always load this here based upon version.
        }

        /// <summary>
        /// Example: if culture de has alias de-DE, a request for de becomes de-DE. A request for
        /// fr-FR that is not configured becomes en-US. A configured culture without an alias is
        /// kept unchanged. Keys are matched with the dictionary's default case-sensitive
        /// comparison, so DE does not match de.
        /// </summary>
        private void DetermineCulture(ScoreConfigData configData, ref string strCulture)
        {
            if (configData.AvailableCultures.ContainsKey(strCulture))
            {
                ScoreCulture cultureDetail = configData.AvailableCultures[strCulture];
                if (!string.IsNullOrEmpty(cultureDetail.Alias))
                {
                    strCulture = cultureDetail.Alias;
                }
            }
            else
            {

                strCulture = "en-US";
            }
        }


        // Split version (e.g. "v8i_05.20.25.30" => "v8i" + { 5,20,25,30 }
        // or e.g. "05.20.25.30" => null + { 5,20,25,30 }
        // 
        // Non integer parts will be set to "-1" (wildcard for latest available version)
        private static void GetVersionPrefixAndNumbers(string version, out string prefix, out int[] numbers)
        {
            // prefix stays null when there is no underscore, so FindLoadedVersion skips prefix
            // filtering.
            prefix = null;
            bool seperatorExists = version.Contains('_');
            string numbersPartOfVersion = version;
            if (seperatorExists)
            {
                // Only the first underscore separates the prefix. For example, a_b_1.2 gives
                // prefix a and number text b_1.2, which parses to { -1, 2 }.
                prefix = version.Substring(0, version.IndexOf('_'));

                // For v8i_05.20 the prefix v8i has length 3, so the number text starts at index 4
                // and is 05.20.
                int locationINumbersPartOfVersion = prefix.Length + 1;  // plus 1 for seperator
                numbersPartOfVersion = version.Substring(locationINumbersPartOfVersion, version.Length - locationINumbersPartOfVersion); 
            }
            
            // An empty number text still splits into one empty part. A version of "" therefore
            // yields { -1 }, a request for the latest version.
            string[] splittedVersion = numbersPartOfVersion.Split('.');

            List<int> number = new List<int>();

            for (int i = 0; i < splittedVersion.Length; i++)
            {
                int tmp;
                // Leading zeros are lost in parsing, so the text 05 becomes the number 5.
                if (int.TryParse(splittedVersion[i], out tmp)) 
                {
                    number.Add(tmp);    // parse was successful 
                }
                else   // parsing failed set value to -1 to avoid having less parts after splitting
                {
                    // Unparsable parts become -1 instead of being dropped, so each position in the
                    // array keeps matching its position in the version string. A trailing dot, as
                    // in 5., yields { 5, -1 }.
                    number.Add(-1);    // (doesn't matter if the value is "" or something impossible to parse)
                }
            }

            numbers = number.ToArray();
        }


        // Find the version based upon the wildcard, version depths and latest build as described
        // in the inline comments.
        private static string FindLoadedVersion(string strVersionWildcard, IEnumerable<string> loadedVersions)
        {
            string strVersion = strVersionWildcard;
            strVersion.Trim();

            // Sort the loaded versions
            List<string> availableVersions = new List<string>(loadedVersions);
            // The versions are ordered by VersionComparer, and every return in this method takes
            // the last remaining entry as the latest.
            availableVersions.Sort(new VersionComparer());


            string prefix;
            int[] numbers; 
            GetVersionPrefixAndNumbers(strVersion, out prefix, out numbers);


            // A) filter loaded versions based on requested prefix (if specified) 
            string prefixToCheck = null;
            if (!string.IsNullOrEmpty(prefix))
            {
                // The underscore is included in the prefix, so a v8 request does not match a v8i_
                // version. The match ignores letter case.
                prefixToCheck = prefix + "_";

                // filter versions to only these match prefix
                availableVersions = availableVersions.Where(v => v.ToLower().StartsWith(prefixToCheck.ToLower())).ToList();
            }

			// sorted loadedVersions
			/*  v8i_05.20.25.0
				v8i_05.20.26.0
				v8i_05.20.26.1000
				v8i_05.20.27.2
				v8i_05.20.27.1000*/

            // B) Filter to requested version level
            for (int i = 0; i < numbers.Length; i++)
            {
                // Each requested number narrows the list one level at a time, from the most
                // significant number to the least.
                int currentNumber = numbers[i];

                // if number requested was -1 (a non numeric part such as a wildcard) it means that
                // the user wants to have the latest available version of the remaining list,
                // which is the last element of the sorted list.
                if (-1 == currentNumber)
                {
                    // A wildcard returns the latest version that survived the earlier levels. For
                    // example, with loaded 8.1.2, 8.1.3 and 8.2.0, a request for 8.1.* keeps 8.1.2
                    // and 8.1.3 and returns the last of them after sorting. A request of * alone
                    // returns the latest of all loaded versions.
                    return availableVersions.LastOrDefault();
                }

                // We will check prefix prefix in each loop since we are 
                // getting more and more specified all available versions
                if (i != 0)
                {
                    // A dot is inserted between levels but not before the first number, which
                    // follows either the prefix's underscore or nothing.
                    prefixToCheck = prefixToCheck + '.';
                }
                // Without a prefix, the null prefix string plus the first number gives just that
                // number, for example 8.
                prefixToCheck = prefixToCheck + currentNumber; 


                if (!string.IsNullOrEmpty(prefixToCheck))
                {
                 
                    // we check all available versions and if they do not
                    // start with prefixToCheck we remove them from the list
                    // in each loop turn, e.g. first round
                    // strVersion  = versionUs_08.11.09.03;
                    // ==> prefixToCheck = versionUs + _
                    //     availableVersionsStartingWithPrefix = {versionUs_08.11.03, versionUs_08.11.04, versionUs_08.11.05, versionUs_08.11.06, versionUs_08.11.07.0000, versionUs_08.11.07.0001, versionUs_08.11.08}


                    // after a few loop turns (based on number of available digits) the result can look like this
                    // e.g. prefixToCheck = versionUs_08.11.07
                    // ==> availableVersionsStartingWithPrefix = {versionUs_08.11.07.0000, versionUs_08.11.07.0001}


                    availableVersions = availableVersions.Where(v => v.ToLower().StartsWith(prefixToCheck.ToLower())).ToList();
                }

            }

            // When every level is given explicitly, the last version that starts with the full
            // requested text is returned. If nothing matched, the result is null.
            return availableVersions.LastOrDefault();
        }


        // iterate through all shape definitions (shapecatalog.xml)
        // collect all shapes together
        // set things like ID, Description, displayvalues, publish, transkit (shpcat.xml)
        private bool LoadShapes(ScoreConfigData configData, string strCulture, ref SCSShapeCollection shapes, SCSFilter filter)
        {
            // Returns false only when the shape catalog itself cannot be read or parsed. Problems
            // with the translation file never change this status.
            bool lbStatus = true;

            // Global shape Definition
            string shapeFile = configData.DataDir + configData.ShapeFile;
            // Example: for culture de-DE and a ShapeFile of shapecatalog.xml, the translation file
            // is DataDir\Transkit\de-DE\shapecatalog.xml.
            string transkitFile = configData.DataDir + @"Transkit\" + strCulture +  @"\" + configData.ShapeFile;  // translation shape file.


            // Maps a shape ID to a pair of values: the translated display name at index 0 and the
            // description at index 1.
            Dictionary<string, string[]> _transkit = new Dictionary<string, string[]>();

            // Load the Transkit file.
            XmlDocument xmlDocTransKit = new XmlDocument();

            // Load the transkit local file.
            try
            {
                // A missing translation file throws here and is swallowed unless
                // RaiseHiddenExceptions is set. Shapes then keep whatever names their creation
                // gave them.
                xmlDocTransKit.Load(transkitFile);

                XmlNodeList transKitList = xmlDocTransKit.GetElementsByTagName("Shape");
                foreach (XmlNode nd in transKitList) // all "Shape" nodes
                {   // This information can be overridden in the transkit definition.
                    string[] tmp = new string[2];

                    // A Shape element without a name or ID attribute throws. So does a repeated ID
                    // on Add. That stops reading further translations, but the entries read before
                    // it are kept.
                    tmp[0] = nd.Attributes["name"].Value.Trim();

                    tmp[1] = nd.InnerText.Trim();

                    _transkit.Add(nd.Attributes["ID"].Value, tmp);
                }

            }
            catch (Exception fe)
            {
                if (RaiseHiddenExceptions)
                    throw new Exception(fe.Message, fe);
            }


            // the shape currently being loaded
            SCSShape tmpShape;


            #region shapecatalog.xml
            // Load the shapecatalog
            XmlDocument xmlDocShapes = new XmlDocument();


            // Load all the shape definitions.
            try
            {
                // The shape catalog is required. Any failure from here to the end of the loop
                // returns false, and shapes already added to the collection stay there.
                xmlDocShapes.Load(shapeFile);

                // GetElementsByTagName returns every Shape element at any depth, in document
                // order. That order decides which shapes already exist when a derived shape is
                // created.
                XmlNodeList shapeList = xmlDocShapes.GetElementsByTagName("Shape");


                // looping now over all shapes
                foreach (XmlNode nd in shapeList)
                {
                    string shapeID = string.Empty;
                    string paternt = string.Empty;
                    bool published = false;


                    // mandatory (attribute as ID)
                    shapeID = nd.Attributes["ID"].Value.Trim();



					// Published default unpublished
					if(nd.Attributes["Published"] != null && !string.IsNullOrEmpty(nd.Attributes["Published"].Value.ToString()))   
					{
						// Convert.ToBoolean accepts only true or false, in any letter case, so a
						// value such as 1 throws and aborts the catalog load. A missing or empty
						// attribute leaves the shape unpublished.
						published = Convert.ToBoolean(nd.Attributes["Published"].Value.Trim());
					}


                    // this value can be valid, null or string empty
                    string defaultTemplate = string.Empty;
                    // GetNamedItem returns null for a missing attribute, so an absent
                    // DefaultTemplate leaves an empty string.
                    XmlNode nd2 = nd.Attributes.GetNamedItem("DefaultTemplate");
                    if (nd2!=null)
                    {
                        defaultTemplate = nd2.Value;
                    }

                    // this value can be valid, null or string empty
                    // the parent ID refers to the shape this shape is derived from
                    XmlNode nd3 = nd.Attributes.GetNamedItem("Parent");
                    if (nd3 != null)
                    {
                        paternt = nd3.Value;
                    }


                    // store all that we got so far
                    if (string.Empty != shapeID)
                    {
                        // We need to filter the columns and rows.
                        bool filtered = true; // false if the shape is filtered out.
                        // Filtering applies only when a filter with at least one unit is given. A
                        // derived shape is kept or dropped according to its parent's ID, so it
                        // follows its parent shape's filtering.
                        if (filter != null && filter.FilterUnits.Count() > 0)
                        {
                            if (!string.IsNullOrEmpty(paternt))
                            {
                                if (!filter.IsShapeRequired(paternt))
                                    filtered = false;
                            }
                            else
                            {
                                if (!filter.IsShapeRequired(shapeID))
                                    filtered = false;
                            }
                        }

                        // if filter is on, we filter out shape nodes since we are not using it
                        if (filtered)
                        {
               
							string shapeDef =  string.Empty;
							// Only a child element named exactly Definition sets shapeDef. Other
							// children are ignored.
							foreach(XmlNode ndef in nd.ChildNodes)
							{
								//break down the shape definition nodes
								//shape definition
								switch (ndef.Name)
								{
									case "Definition":
										// we found a "definition" child ndoe in the shape, so add that definition string to shapedef object
										shapeDef = nd.InnerText;
										break;


								}
							}

                            // When a parent is given, it takes precedence over a definition. A
                            // definition without a parent is built from files, and a shape with
                            // neither becomes an empty SCSShape.
                            tmpShape = null;
                            // whether the definition string was just like <definition/> or it did not exist it will have the same meaning as string is empty/does not exist
                            if (string.IsNullOrEmpty(shapeDef) && string.IsNullOrEmpty(paternt))
                            {
                                // No definition and no parent, so create a plain shape.
                                tmpShape = new SCSShape();
                            }
                            else if (!string.IsNullOrEmpty(paternt))
                            {
                                // Derive the shape from its parent shape.
                                tmpShape = CreateShapeFromParent(paternt, shapes);
                            }
                            else
                            {
                                // Need to resolve the shape paths, loading text files for profile lists.
                                tmpShape = CreateShapeFromFile(configData, strCulture, shapeDef);
                            }


                            // add the "outsourced information from transkit file to the actual shape tag from shapecatalog.xml
                            tmpShape.ID = shapeID;
                            // These values from the current element overwrite whatever the
                            // creation step put on the shape, including values taken from the
                            // parent.
                            tmpShape.DefaultTemplate = defaultTemplate;
                                    tmpShape.IsPublished = published;
                            tmpShape.PaterntShapID = paternt;

                            // Display name and description come only from the translation file,
                            // and only when it has an entry for this shape ID.
                            if (_transkit.ContainsKey(shapeID))
                            {
                                    tmpShape.DisplayName = _transkit[shapeID][0].ToString();
                                    tmpShape.Description = _transkit[shapeID][1].ToString();
                            }
                            // Filtered-out shapes never reach this point, so they are unavailable
                            // to later derived shapes and section templates.
                            shapes.Add(shapeID, tmpShape);

                        }
                    }

 
                } // end shape nodes
                #endregion

            }
            catch (Exception fe)
            {
                if (RaiseHiddenExceptions)
                    throw new Exception(fe.Message, fe);

                // Shapes added before the failure stay in the collection, so callers may receive a
                // partial list along with false.
                lbStatus = false;
            }

            // true means the whole shape catalog was read. It says nothing about whether
            // translations were found.
            return lbStatus;
        }
        
        
    }
}
