/*
 * Loads a catalog configuration file into one record per catalog version. On request, it reads one
 * version's XML data files for a chosen culture into collections the caller supplies: units,
 * conventions, table properties, materials, shapes, sections, metal decks, joists, antennas and
 * pipe supports. A single shared instance keeps two dictionaries keyed by version. The first holds
 * configuration records and is filled by the first IsProperlyConfigured call. The second holds
 * database connection lists and is filled when a catalog is loaded. Most readers take localized
 * names from a Transkit copy of each file first, then build objects from the main file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using System.Security;
using System.ServiceModel;
using System.Security.Permissions;
using System.Reflection;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
    /// <summary>
    /// Per-version state lives in instance fields. The event, the version-matching helpers and the
    /// XML and SQL helpers are static and read no instance state, so they work without going
    /// through Instance.
    /// </summary>
    public sealed class SCDBManagerSingleton
    {
        #region data
        /// <summary>
        /// Created on the first read of Instance and never replaced. Because the constructor is
        /// private, every caller shares this one object, with its loaded configuration and database
        /// lists.
        /// </summary>
        private static SCDBManagerSingleton _instance=null;
        /// <summary>
        /// Configuration per catalog version, keyed by the version attribute of each SCORECONFIG
        /// element. _LoadConfiguration fills it once. IsCustomCatalog, GetHelpPath, GetDataDir and
        /// the save methods index it directly, so a version that is not a key throws
        /// KeyNotFoundException. A repeated version in the configuration file makes Add throw,
        /// which ends the load with status 1 but keeps the versions stored before it.
        /// </summary>
        private Dictionary<string, ScoreConfigData> _configDataStore = new Dictionary<string, ScoreConfigData>();
        /// <summary>
        /// Path of the catalog configuration file. When empty, _LoadConfiguration searches its
        /// default locations and writes the chosen path back here. A value set through
        /// SetConfigFile is used as given, and its folder becomes the base of every version's data
        /// folder.
        /// </summary>
        private string _configFile = string.Empty;
        /// <summary>
        /// Database connection collections per catalog version, created by LoadDatabaseList when a
        /// catalog is loaded. FireQuery_DataTable, UpdateDBusingDataTable, FindDataSet and
        /// SaveNewSectionType index it directly. Calling them for a version whose catalog was never
        /// loaded therefore throws KeyNotFoundException.
        /// </summary>
        private Dictionary<string, SCSDatabaseCollection> _databseListStore = new Dictionary<string, SCSDatabaseCollection>();
        /// <summary>
        /// Switches every catch block in the class between two behaviours. False, the default,
        /// swallows the exception and signals failure through a return value or a null result. True
        /// rethrows it as a new Exception carrying the same message, with the original as
        /// InnerException, which stops the current loader at once.
        /// </summary>
        internal bool RaiseHiddenExceptions = false;
        /// <summary>
        /// Static, so handlers attached here receive messages from the shared instance and stay
        /// attached for the life of the process unless they are removed.
        /// </summary>
        public static event DBManagerLogMessage LogMessage;
        /// <summary>
        /// Forwards a message to LogMessage handlers. With no subscriber, the null check makes the
        /// call a no-op instead of throwing NullReferenceException.
        /// </summary>
        private static void OnLogMessage(string msg)
        {
            if (null != LogMessage)
            {
                LogMessage(msg);
            }
        }

        #endregion

        /// <summary>
        /// Orders version strings so the newest sorts last, which FindLoadedVersion relies on when
        /// it takes LastOrDefault. Versions compare first by the text before the first underscore,
        /// ignoring case, then by their dot-separated groups as integers. Example: "A_2.10" sorts
        /// after "A_2.9" because 10 &gt; 9, whereas an ordinal string comparison would place it
        /// first.
        /// </summary>
        class VersionComparer:IComparer<string>
        {
            public int Compare(string x, string y)
            {
                string prex;
                int[] nos;
                // Each side is split on its own. A group that is not an integer becomes -1, so
                // "A_2.x" sorts before "A_2.0".
                GetVersionPrefixAndNumbers(x, out prex, out nos);
                string prey;
                int[] noy;
                GetVersionPrefixAndNumbers(y, out prey, out noy);

                // A version without an underscore has a null prefix, and string.Compare places
                // null before any string. Unprefixed versions therefore sort ahead of all prefixed
                // ones.
                int resPre = string.Compare(prex, prey, true);
                if (resPre != 0)
                return resPre;

                // Only the groups both sides have are compared. If those are equal the result is 0
                // even when one side has more groups. So "A_2" and "A_2.1" compare equal, and this
                // comparer does not fix their order after sorting.
                for (int i = 0, count = Math.Min(nos.Length, noy.Length); i < count; ++i)
                {
                    if (nos[i] > noy[i])
                        return 1;
                    else if (nos[i] < noy[i])
                        return -1;
                    
                }

                return 0;
            }
        }
        /// <summary>
        /// Private, so the only way to obtain an instance is through Instance.
        /// </summary>
        private SCDBManagerSingleton()
        {
        }

        /// <summary>
        /// Every XML document this class reads or writes is created here. With XmlResolver set to
        /// null, Load does not fetch external DTDs or entities that a catalog file references, so
        /// parsing uses only the file's own content.
        /// </summary>
        private static XmlDocument CreateXmlDocument()
        {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            return document;
        }

        /// <summary>
        /// Reads the CatalogType recorded for the version. The version must be an exact key:
        /// partial versions are not resolved here, and an unknown one throws KeyNotFoundException.
        /// A version counts as custom only when its isCustomCatalog attribute equals "true" in any
        /// letter case.
        /// </summary>
        public bool IsCustomCatalog(string catalogVersion)
        {
            if (_configDataStore[catalogVersion].CatalogType == ScoreCatalogType.Custom)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Only records the path. It takes effect when _LoadConfiguration runs, which happens once,
        /// on the first IsProperlyConfigured call; setting it later changes nothing already loaded.
        /// </summary>
        public void SetConfigFile(string strConfigFile)
        {
            _configFile = strConfigFile;
        }

        /// <summary>
        /// Loads the configuration at most once and reports whether that succeeded. The first call,
        /// with _iStatus at -1, logs a message and stores _LoadConfiguration's result. Every later
        /// call returns the stored result, so a failed load is not retried and a successful one is
        /// not refreshed when the file changes.
        /// </summary>
        public bool IsProperlyConfigured()
        {
            if (_iStatus == -1)
            {
                OnLogMessage("Trying to load SPC Server Configuration File");
                _iStatus = _LoadConfiguration();
            }

            return _iStatus == 0;
        }

        /// <summary>
        /// Load state used by IsProperlyConfigured: -1 means not yet attempted, 0 loaded, 1 failed.
        /// </summary>
        private int _iStatus = -1;

        /// <summary>
        /// Returns the shared instance, creating it on first access. The log message is raised on
        /// every read of the property, not only when the instance is created.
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
            }//get
        }//prop - end

        /// <summary>
        /// Resolves the configuration file, then turns each SCORECONFIG element into a
        /// ScoreConfigData stored under its version. Returns 0 on success and 1 when copying the
        /// seed file or parsing fails. On every path that reaches parsing, strConfigFilePath ends
        /// with a backslash and is the folder each version's data folder is built from.
        /// </summary>
        private int _LoadConfiguration()
        {
            int status = 0;
            string strConfigFilePath = string.Empty;
            // With no explicit file, CatalogData\CatalogConfig.xml beside the executing assembly
            // is preferred. If that file is missing, a CatalogData folder under the machine-wide
            // application data folder is used instead. That folder is seeded from a
            // CatalogConfig.xml lying directly beside the assembly.
            if (string.IsNullOrEmpty(_configFile))
            {
                // Paths in this method are joined with literal backslashes. Every derived folder
                // keeps a trailing backslash, which the later concatenations depend on.
                string executableFilePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // The file directly beside the assembly is never loaded itself; it only serves as
                // the source that is copied into the application data folder.
                string strConfigFileName = executableFilePath + "\\" + "CatalogConfig.xml";
                string strConfigFileName2 = executableFilePath + "\\" + "CatalogData\\CatalogConfig.xml";
                // Base folder used when the assembly-local CatalogData file exists; it is replaced
                // below when the application data folder is used instead.
                strConfigFilePath = executableFilePath + "\\" + "CatalogData\\";
                if (!File.Exists(strConfigFileName2))
                {
                    // CommonApplicationData is the machine-wide data folder shared by all users.
                    string programDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                    // Appends a backslash unless the folder path already ends with one, so the
                    // concatenations below form a valid path.
                    if (programDataPath[programDataPath.Length - 1] != '\\')
                    {
                        programDataPath += "\\";
                    }
                    // Base folder beneath the application data folder. The configuration file and
                    // all default version data folders resolve under it.
                    strConfigFilePath = programDataPath + "Bentley\\" + "CatalogData\\";
                    // If the folder does not exist yet, it is created and the seed file copied
                    // into it in one guarded step. If either fails, the method returns 1 at once,
                    // before any XML is parsed.
                    if (!Directory.Exists(strConfigFilePath))
                    {
                        try
                        {
                            Directory.CreateDirectory(strConfigFilePath);
                            string strConfigCopyFileName = strConfigFilePath + "CatalogConfig.xml";
                            // File.Copy throws when the seed file beside the assembly is missing.
                            // That exception is caught below and becomes status 1, or is rethrown
                            // when RaiseHiddenExceptions is set.
                            File.Copy(strConfigFileName, strConfigCopyFileName);
                        }
                        catch (System.Exception e)
                        {
                            if (RaiseHiddenExceptions)
                            {
                                throw new System.Exception(e.Message, e);
                            }
                            // Returns before _configFile is set and before any version is stored.
                            // IsProperlyConfigured caches this result, so the configuration stays
                            // unavailable for the rest of the process.
                            status = 1;
                            return status;
                        }
                    }
                    else
                    {
                        // The folder already exists, for example from an earlier run. The seed is
                        // copied only when the configuration file itself is missing, so an
                        // existing, possibly edited copy is kept. This copy is outside any try
                        // block, so a failure here propagates out of IsProperlyConfigured.
                        string strConfigCopyFileName = strConfigFilePath + "CatalogConfig.xml";
                        if (!File.Exists(strConfigCopyFileName))
                        {
                            File.Copy(strConfigFileName, strConfigCopyFileName);
                        }
                    }
                    // Both branches leave _configFile pointing at CatalogConfig.xml inside
                    // strConfigFilePath, so the code below sees one file path whichever location
                    // was chosen.
                    _configFile = strConfigFilePath+"CatalogConfig.xml";
                }
                else
                {
                    _configFile = strConfigFilePath + "CatalogConfig.xml";

                }
            }
            else
            {
                // Explicit file: its folder becomes the base. Path.GetDirectoryName omits the
                // trailing separator except for a drive root, hence the check before appending
                // one.
                strConfigFilePath = Path.GetDirectoryName(_configFile);
                if (strConfigFilePath[strConfigFilePath.Length - 1] != '\\')
                {
                    strConfigFilePath += "\\";
                }
            }
            string strtempConfigFilePath= _configFile;
            // If the SPC_USE_LOCAL_CONFIG environment variable exists, whatever its value, every
            // version's default data folder is the configuration folder itself rather than a
            // subfolder named after the version.
            bool isDataUseLocalConfig = Environment.GetEnvironmentVariable("SPC_USE_LOCAL_CONFIG") != null;
            XmlDocument xmlConfigFile = CreateXmlDocument();
            try
            {
                xmlConfigFile.Load(strtempConfigFilePath);
                // Each SCORECONFIG element directly under the SCORECONFIGURATIONS root describes
                // one catalog version; elements placed elsewhere are not selected.
                XPathNodeIterator nodeList = xmlConfigFile.CreateNavigator().Select("/SCORECONFIGURATIONS/SCORECONFIG");
                while (nodeList.MoveNext())
                {
                    // CatalogType is assigned only for custom catalogs; every other version keeps
                    // ScoreCatalogType's default value.
                    ScoreConfigData configData = new ScoreConfigData();
                    // A missing version attribute gives an empty version name, which is still
                    // stored as a key.
                    configData.Version = nodeList.Current.GetAttribute("version", string.Empty);
                    // Only "true" in any letter case marks a custom catalog. Any other value, or
                    // no attribute, leaves the default type.
                    if (string.Compare(nodeList.Current.GetAttribute("isCustomCatalog", string.Empty), "true", true) == 0)
                    {
                        configData.CatalogType = ScoreCatalogType.Custom;
                    }

                    // Default data folder, applied before any override. Example: base folder
                    // ...\CatalogData\ and version "V_1.0" give ...\CatalogData\V_1.0\. With
                    // SPC_USE_LOCAL_CONFIG set, it stays ...\CatalogData\.
                    configData.DataDir = isDataUseLocalConfig ? strConfigFilePath : strConfigFilePath + configData.Version + "\\";  

                    // The record is stored before its remaining fields are read. A version
                    // therefore stays listed even when its data folder turns out to be missing or
                    // a later step throws.
                    _configDataStore.Add(configData.Version, configData);
                    configData.AvailableCultures = new Dictionary<string, ScoreCulture>();
                    // An XMLDATADIR child, if present and non-empty, replaces the default data
                    // folder. Its value is used as written, not combined with the configuration
                    // folder.
                    XPathNodeIterator nodeListVersion = nodeList.Current.Clone().SelectChildren("XMLDATADIR", string.Empty);
                    string strDataDir;

                    if (nodeListVersion.MoveNext())
                    {
                        strDataDir = nodeListVersion.Current.Value;
                        strDataDir.Trim();
                        if (!string.IsNullOrEmpty(strDataDir))
                        {
                            // A backslash is appended when missing, so file names can be
                            // concatenated directly onto the folder.
                            if (strDataDir[strDataDir.Length - 1] != '\\')
                            {
                                strDataDir += "\\";
                            }
                        }
                        else
                        {
                            // An empty XMLDATADIR falls back to the default data folder computed
                            // above.
                            strDataDir = configData.DataDir;
                        }
                    }
                    else
                    {
                        strDataDir = configData.DataDir; 
                    }
                    // Cultures and all file and folder names are read only when the chosen data
                    // folder exists. Otherwise the version keeps its default DataDir, no cultures
                    // and null file names, and its catalog loaders find no files.
                    if (Directory.Exists(strDataDir))
                    {
                        configData.DataDir = strDataDir;
                        // Every CULTURE element anywhere under this SCORECONFIG is considered, not
                        // only direct children.
                        nodeListVersion = nodeList.Current.Clone().SelectDescendants("CULTURE", string.Empty, false);
                        while (nodeListVersion.MoveNext())
                        {
                            // Cloned so MoveToAttribute can move this navigator without disturbing
                            // the iterator. After each attribute it is re-cloned from the element,
                            // because MoveToAttribute only works from an element, never from a
                            // navigator already on an attribute.
                            XPathNavigator nodeCulture = nodeListVersion.Current.Clone();
                            if (nodeCulture.HasAttributes)
                            {
                                ScoreCulture configCulture = null;
                                // Only a CULTURE with a name attribute produces a culture. Without
                                // a name, its default and alias attributes are still visited but
                                // have no effect.
                                if (nodeCulture.MoveToAttribute("name", string.Empty))
                                {
                                    configCulture = new ScoreCulture();
                                    configCulture.Name = nodeCulture.Value;
                                    nodeCulture = nodeListVersion.Current.Clone();

                                }
                                // The mere presence of a default attribute marks the culture as
                                // default, whatever its value, so default="false" also sets the
                                // flag.
                                if (nodeCulture.MoveToAttribute("default", string.Empty))
                                {
                                    if (configCulture != null)
                                    {
                                        configCulture.Default = true;
                                    }
                                    nodeCulture = nodeListVersion.Current.Clone();
                                }
                                // alias names another culture whose Transkit files are loaded in
                                // place of this one; DetermineCulture performs that substitution
                                // when a catalog is loaded.
                                if (nodeCulture.MoveToAttribute("alias", string.Empty))
                                {
                                    if (configCulture != null)
                                    {
                                        configCulture.Alias = nodeCulture.Value;
                                    }
                                    nodeCulture = nodeListVersion.Current.Clone();
                                }
                                if (configCulture != null)
                                {
                                    // Cultures are keyed by name. A repeated name makes Add throw,
                                    // which ends the whole configuration load with status 1.
                                    configData.AvailableCultures.Add(configCulture.Name, configCulture);
                                }
                            }
                        }

                        // Without UNITSYSTEMS, the unit system file name is the literal "Default".
                        // LoadUnitSystem then looks for a file of that name in the data folder.
                        nodeListVersion = nodeList.Current.Clone().SelectDescendants("UNITSYSTEMS", string.Empty, false);
                        if (nodeListVersion.MoveNext())
                        {
                            configData.UnitSystemFile = nodeListVersion.Current.Value;
                        }
                        else
                        {
                            configData.UnitSystemFile = "Default";
                        }


                        // Single-file entries like this one keep the first matching descendant's
                        // text. When absent they stay null, and the loaders then build a path that
                        // ends at the folder itself, so reading it fails.
                        nodeListVersion = nodeList.Current.Clone().SelectDescendants("DBCONNECTIONFILE", string.Empty, false);
                        if (nodeListVersion.MoveNext())
                        {
                            configData.DbconnectionFile = nodeListVersion.Current.Value;
                        }


                        nodeListVersion = nodeList.Current.Clone().SelectDescendants("LOCALCONFIGURATION", string.Empty, false);
                        if (nodeListVersion.MoveNext())
                        {
                            configData.LocalConventionFile = nodeListVersion.Current.Value;
                        }

                        nodeListVersion = nodeList.Current.Clone().SelectDescendants("TABLEPROPERTYDEF", string.Empty, false);
                        if (nodeListVersion.MoveNext())
                        {
                            configData.TablePropertyTypesFile = nodeListVersion.Current.Value;
                        }

                        // Folder entries get a trailing backslash. When absent, each defaults to a
                        // fixed subfolder of the data folder, here materialtemplates\.
                        nodeListVersion = nodeList.Current.Clone().SelectDescendants("MATERIALTEMPLATEDIR", string.Empty, false);
                        if (nodeListVersion.MoveNext())
                        {
                            configData.MaterialTemplateDir = nodeListVersion.Current.Value;
                            configData.MaterialTemplateDir.Trim();

                            // An empty element leaves no last character to index, so this check
                            // throws and the whole configuration load returns 1.
                            if (configData.MaterialTemplateDir[configData.MaterialTemplateDir.Length - 1] != '\\')
                            {
                                configData.MaterialTemplateDir += "\\";
                            }
                        }
                        else
                        {
                            configData.MaterialTemplateDir = configData.DataDir + "materialtemplates\\";
                        }
                        nodeListVersion = nodeList.Current.Clone().SelectDescendants("MATERIALTEMPLATEDEF", string.Empty, false);
                        if (nodeListVersion.MoveNext())
                        {
                            configData.MaterialtemplateDefFile = nodeListVersion.Current.Value;
                        }
                        nodeListVersion = nodeList.Current.Clone().SelectDescendants("MATERIALTYPE", string.Empty, false);
                        if (nodeListVersion.MoveNext())
                        {
                            configData.MaterialTypeDefFile = nodeListVersion.Current.Value;
                        }
                        // A separate clone shared by the HELPDIR and SHAPEDIR lookups.
                        // SelectDescendants does not move the navigator it is called on, so both
                        // searches start from the same SCORECONFIG element.
                        XPathNavigator nodeListOtherData = nodeList.Current.Clone();
                        nodeListVersion = nodeListOtherData.SelectDescendants("HELPDIR", string.Empty, false);
                        if (nodeListVersion.MoveNext())
                        {
                            // HelpPath gets no default and no trailing backslash here; GetHelpPath
                            // puts the data folder in front of it and a backslash after it.
                            configData.HelpPath = nodeListVersion.Current.Value;
                        }
                        nodeListVersion = nodeListOtherData.SelectDescendants("SHAPEDIR", string.Empty, false);
                        if (nodeListVersion.MoveNext())
                        {
                            configData.ShapeDir = nodeListVersion.Current.Value;
                            configData.ShapeDir.Trim();
                            if (configData.ShapeDir[configData.ShapeDir.Length - 1] != '\\')
                            {
                                configData.ShapeDir += "\\";
                            }
                        }
                        else
                        {
                            configData.ShapeDir = configData.DataDir + "Shapes\\";
                        }

                        // SHAPES names the shape list file inside the data folder, while SHAPEDIR
                        // names the folder holding each shape's own definition file.
                        nodeListVersion = nodeList.Current.Clone().SelectDescendants("SHAPES", string.Empty, false);
                        if (nodeListVersion.MoveNext())
                        {
                            configData.ShapeFile = nodeListVersion.Current.Value;
                        }
                        nodeListVersion = nodeList.Current.Clone().SelectDescendants("TEMPLATEDIR", string.Empty, false);
                        if (nodeListVersion.MoveNext())
                        {
                            configData.SectionTemplateDir = nodeListVersion.Current.Value;
                            configData.SectionTemplateDir.Trim();
                            if (configData.SectionTemplateDir[configData.SectionTemplateDir.Length - 1] != '\\')
                            {
                                configData.SectionTemplateDir += "\\";
                            }
                        }
                        else
                        {
                            configData.SectionTemplateDir = configData.DataDir + "SectionTemplates\\";
                        }

                        // SECTIONTEMPLATES is the list file in the data folder; TEMPLATEDIR holds
                        // the per-template definition files that the list refers to.
                        nodeListVersion = nodeList.Current.Clone().SelectDescendants("SECTIONTEMPLATES", string.Empty, false);
                        if (nodeListVersion.MoveNext())
                        {
                            configData.SectionTemplateFile = nodeListVersion.Current.Value;
                        }
                        // Another shared clone, reused for the SECTIONTYPES and DECKSHAPEDIR
                        // lookups.
                        XPathNavigator nodeListSectionData = nodeList.Current.Clone();
                        nodeListVersion = nodeListSectionData.SelectDescendants("SECTIONTYPES", string.Empty, false);
                        if (nodeListVersion.MoveNext())
                        {
                            configData.SectionTypeFile = nodeListVersion.Current.Value;
                        }

                        nodeListVersion = nodeListSectionData.SelectDescendants("DECKSHAPEDIR", string.Empty, false);
                        if (nodeListVersion.MoveNext())
                        {
                            configData.DeckShapeDir = nodeListVersion.Current.Value;
                            configData.DeckShapeDir.Trim();
                            if (configData.DeckShapeDir[configData.DeckShapeDir.Length - 1] != '\\')
                            {
                                configData.DeckShapeDir += "\\";
                            }
                        }
                        else
                        {
                            configData.DeckShapeDir = configData.DataDir + "metalDeckmastertemplates\\";
                        }

                        nodeListVersion = nodeList.Current.Clone().SelectDescendants("DECKSHAPES", string.Empty, false);
                        if (nodeListVersion.MoveNext())
                        {
                            configData.DeckShapeFile = nodeListVersion.Current.Value;
                        }

                        nodeListVersion = nodeList.Current.Clone().SelectDescendants("DECKTEMPLATEDIR", string.Empty, false);
                        if (nodeListVersion.MoveNext())
                        {
                            configData.DeckTemplateDir = nodeListVersion.Current.Value;
                            configData.DeckTemplateDir.Trim();
                            if (configData.DeckTemplateDir[configData.DeckTemplateDir.Length - 1] != '\\')
                            {
                                configData.DeckTemplateDir += "\\";
                            }
                        }
                        else
                        {
                            configData.DeckTemplateDir = configData.DataDir + "metalDecktemplates\\";
                        }

                        nodeListVersion = nodeList.Current.Clone().SelectDescendants("DECKTEMPLATES", string.Empty, false);
                        if (nodeListVersion.MoveNext())
                        {
                            configData.DeckTemplateFile = nodeListVersion.Current.Value;
                        }
                        // Shared clone for the DECKTYPES and JOISTSHAPEDIR lookups.
                        XPathNavigator nodeDeckData = nodeList.Current.Clone();
                        nodeListVersion = nodeDeckData.SelectDescendants("DECKTYPES", string.Empty, false);
                        if (nodeListVersion.MoveNext())
                        {
                            configData.DeckTypeFile = nodeListVersion.Current.Value;
                        }

                        nodeListVersion = nodeDeckData.SelectDescendants("JOISTSHAPEDIR", string.Empty, false);
                        if (nodeListVersion.MoveNext())
                        {
                            configData.JoistShapeDir = nodeListVersion.Current.Value;
                            configData.JoistShapeDir.Trim();
                            if (configData.JoistShapeDir[configData.JoistShapeDir.Length - 1] != '\\')
                            {
                                configData.JoistShapeDir += "\\";
                            }
                        }
                        else
                        {
                            configData.JoistShapeDir = configData.DataDir + "joistmastertemplates\\";
                        }
                        nodeListVersion = nodeList.Current.Clone().SelectDescendants("JOISTSHAPES", string.Empty, false);
                        if (nodeListVersion.MoveNext())
                        {
                            configData.JoistShapeFile = nodeListVersion.Current.Value;
                        }

                        nodeListVersion = nodeList.Current.Clone().SelectDescendants("JOISTTEMPLATEDIR", string.Empty, false);
                        if (nodeListVersion.MoveNext())
                        {
                            configData.JoistTemplateDir = nodeListVersion.Current.Value;
                            configData.DeckTemplateDir.Trim();
                            if (configData.JoistTemplateDir[configData.JoistTemplateDir.Length - 1] != '\\')
                            {
                                configData.JoistTemplateDir += "\\";
                            }
                        }
                        else
                        {
                            configData.JoistTemplateDir = configData.DataDir + "joisttemplates\\";
                        }

                        nodeListVersion = nodeList.Current.Clone().SelectDescendants("JOISTTEMPLATES", string.Empty, false);
                        if (nodeListVersion.MoveNext())
                        {
                            configData.JoistTemplateFile = nodeListVersion.Current.Value;
                        }
                        nodeListVersion = nodeList.Current.Clone().SelectDescendants("JOISTTYPES", string.Empty, false);
                        if (nodeListVersion.MoveNext())
                        {
                            configData.JoistTypeFile = nodeListVersion.Current.Value;
                        }
                        nodeListVersion = nodeList.Current.Clone().SelectDescendants("ANTENNATEMPLATEDIR", string.Empty, false);
                        if (nodeListVersion.MoveNext())
                        {
                            configData.AntennaTemplateDir = nodeListVersion.Current.Value;
                            configData.AntennaTemplateDir.Trim();

                            if (configData.AntennaTemplateDir[configData.AntennaTemplateDir.Length - 1] != '\\')
                            {
                                configData.AntennaTemplateDir += "\\";
                            }
                        }
                        else
                        {
                            configData.AntennaTemplateDir = configData.DataDir + "antennatemplates\\";
                        }
                        nodeListVersion = nodeList.Current.Clone().SelectDescendants("ANTENNATEMPLATES", string.Empty, false);
                        if (nodeListVersion.MoveNext())
                        {
                            configData.AntennatemplateDefFile = nodeListVersion.Current.Value;
                        }
                        nodeListVersion = nodeList.Current.Clone().SelectDescendants("ANTENNATYPES", string.Empty, false);
                        if (nodeListVersion.MoveNext())
                        {
                            configData.AntennaTypeDefFile = nodeListVersion.Current.Value;
                        }

                        // The pipe support element names are matched exactly as written, in mixed
                        // case. XML names are case-sensitive, so upper-case spellings of these
                        // elements are not found.
                        nodeListVersion = nodeList.Current.Clone().SelectDescendants("PipeSupportMasterDir", string.Empty, false);
                        if (nodeListVersion.MoveNext())
                        {
                            configData.PipeSupportMasterDir = nodeListVersion.Current.Value;
                            configData.PipeSupportMasterDir.Trim();
                            if (configData.PipeSupportMasterDir[configData.PipeSupportMasterDir.Length - 1] != '\\')
                            {
                                configData.PipeSupportMasterDir += "\\";
                            }
                        }
                        else
                        {
                            configData.PipeSupportMasterDir = configData.DataDir + "PipeSupportMasters\\";
                        }
                        nodeListVersion = nodeList.Current.Clone().SelectDescendants("PipeSupportMaster", string.Empty, false);
                        if (nodeListVersion.MoveNext())
                        {
                            configData.PipeSupportMasterFile = nodeListVersion.Current.Value;
                        }

                        nodeListVersion = nodeList.Current.Clone().SelectDescendants("PipeSupportTEMPLATEDIR", string.Empty, false);
                        if (nodeListVersion.MoveNext())
                        {
                            configData.PipeSupportTemplateDir = nodeListVersion.Current.Value;
                            configData.PipeSupportTemplateDir.Trim();
                            if (configData.PipeSupportTemplateDir[configData.PipeSupportTemplateDir.Length - 1] != '\\')
                            {
                                configData.PipeSupportTemplateDir += "\\";
                            }
                        }
                        else
                        {
                            configData.PipeSupportTemplateDir = configData.DataDir + "PipeSupportTemplates\\";
                        }

                        nodeListVersion = nodeList.Current.Clone().SelectDescendants("PipeSupportTEMPLATES", string.Empty, false);
                        if (nodeListVersion.MoveNext())
                        {
                            configData.PipeSupportTemplateFile = nodeListVersion.Current.Value;
                        }

                        nodeListVersion = nodeList.Current.Clone().SelectDescendants("PipeSupportTypes", string.Empty, false);
                        if (nodeListVersion.MoveNext())
                        {
                            configData.PipeSupportTypeFile = nodeListVersion.Current.Value;
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                // Any exception abandons the remaining SCORECONFIG elements. Versions already
                // stored stay in the store, but IsProperlyConfigured reports failure.
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
                status = 1;
            }
            return status;
        }

        /// <summary>
        /// Fills every supplied collection for one version and culture. strVersion may be partial
        /// or contain a non-numeric group, and comes back as the exact loaded version. strCulture
        /// comes back as the culture whose files were read. The loaders' return values are ignored
        /// here, so a missing or broken file leaves its collection empty or partly filled while the
        /// others still load.
        /// </summary>
        public void GetScoreDatabase(ref string strVersion, ref string strCulture,  
            ref SCSUnitSystemCollection unitSystems, ref SCSLocalConventionCollection localConventions, ref SCSTablePropertyTypeCollection tablePropertyTypes,
            ref SCSMaterialTemplateCollection materialTemplates, ref SCSMaterialTypeCollection materialTypes,
            ref SCSShapeCollection shapes,
            ref SCSSectionTemplateCollection sectionTemplates, ref SCSSectionTypeCollection sectionTypes,
            ref CMSSMetalDeckMasterTemplateCollection metalDeckMasters,
            ref CMSSMetalDeckTemplateCollection metalDeckTemplates, ref CMSSMetalDeckTypeCollection metalDeckTypes,
            ref CMSSJoistMasterTemplateCollection joistMasters,
            ref CMSSJoistTemplateCollection joistTemplates, ref CMSSJoistTypeCollection joistTypes,
            ref CMSSAntennaTemplateCollection antennaTemplates, ref CMSSAntennaTypeCollection antennaTypes,
            ref CMSSPipeSupportMasterCollection pipeSupportMasters, ref CMSSPipeSupportTemplateCollection pipeSupportTemplates, ref CMSSPipeSupportTypeCollection pipeSupportTypes
            )
        {
            // FindLoadedVersion returns null when no loaded version matches. Indexing the
            // dictionary with null then throws ArgumentNullException.
            strVersion = FindLoadedVersion(strVersion, _configDataStore.Keys);

            ScoreConfigData ConfigData = _configDataStore[strVersion];

            // Resolves aliases and unknown cultures. A null strCulture makes the dictionary lookup
            // inside throw.
            DetermineCulture(ConfigData, ref strCulture);


            // Catalog loading happens only for a non-empty resolved culture; the database list
            // below is loaded either way.
            if (!String.IsNullOrEmpty(strCulture))
            {
                
                // TemplateDir must be set before the template loaders run, because they copy it
                // into each template's Location.
                sectionTemplates.TemplateDir = ConfigData.SectionTemplateDir;
                materialTemplates.TemplateDir = ConfigData.MaterialTemplateDir;
                pipeSupportTemplates.TemplateDir = ConfigData.PipeSupportTemplateDir;

                // Order matters. Unit systems and conventions come first. Table property types
                // precede every type loader that receives them. Each template collection precedes
                // the types that look templates up in it. Shapes and each master collection
                // precede the templates that copy their properties.
                LoadUnitSystem(ConfigData, strCulture,  ref unitSystems);
                LoadLocalCoventions(ConfigData, strCulture, ref localConventions,null);
                // sLC stays null, so every template loader gets no local convention definitions
                // and creates its properties with a null convention.
                SCSLocalConventionDefinitions sLC = null;
                LoadTablePropertyTypes(ConfigData, strCulture, ref tablePropertyTypes, null);
           
                LoadMaterialTemplates(ConfigData, strCulture, sLC, ref materialTemplates, null);
                LoadMaterialTypes(ConfigData, strCulture, materialTemplates, tablePropertyTypes, ref materialTypes, null);

                LoadShapes(ConfigData, strCulture,  ref shapes, null);
                LoadSectionTemplates(ConfigData, strCulture,sLC, ref shapes, ref sectionTemplates, null);
                LoadSectionTypes(ConfigData, strCulture, materialTypes, sectionTemplates, tablePropertyTypes, ref sectionTypes, null);

                // The metal deck masters are passed by ref into the template loader, which links
                // each template to its master through UpdateMetalDeckTemplateList.
                LoadMetalDeckMasterTemplates(ConfigData, strCulture, ref metalDeckMasters, null);
                LoadMetalDeckTemplates(ConfigData, strCulture, sLC, ref metalDeckMasters, ref metalDeckTemplates, null);
                LoadMetalDeckTypes(ConfigData, strCulture, materialTypes, metalDeckTemplates, tablePropertyTypes, ref metalDeckTypes, null);

                LoadJoistMasterTemplates(ConfigData, strCulture, ref joistMasters, null);
                LoadJoistTemplates(ConfigData, strCulture, sLC, ref joistMasters, ref joistTemplates, null);
                LoadJoistTypes(ConfigData, strCulture, materialTypes, joistTemplates, tablePropertyTypes, ref joistTypes, null);

                LoadAntennaTemplates(ConfigData, strCulture, sLC, ref antennaTemplates, null);
                LoadAntennaTypes(ConfigData, strCulture, antennaTemplates, tablePropertyTypes, ref antennaTypes, null);

                LoadPipeSupportMasters(ConfigData, strCulture, ref pipeSupportMasters, null);
                LoadPipeSupportTemplates(ConfigData, strCulture, sLC, ref pipeSupportMasters, ref pipeSupportTemplates, null);
                LoadPipeSupportTypes(ConfigData, strCulture, materialTypes, pipeSupportTemplates, tablePropertyTypes, ref pipeSupportTypes, null);

            }

            // Runs even when no culture was resolved. LoadDatabaseList returns early when this
            // version already has a non-empty list, so repeated calls do not reread the connection
            // file.
            LoadDatabaseList(ConfigData);                
        }

        /// <summary>
        /// Same sequence and ordering rules as GetScoreDatabase. The filter goes to the table
        /// property, material, shape, section, metal deck and joist loaders. The antenna and pipe
        /// support loaders still receive null and load every entry.
        /// </summary>
        public void GetFilteredScoreDatabase(ref string strVersion, ref string strCulture, SCSFilter filter,
                      ref SCSUnitSystemCollection unitSystems, ref SCSLocalConventionCollection localConventions, ref SCSTablePropertyTypeCollection tablePropertyTypes,
            ref SCSMaterialTemplateCollection materialTemplates, ref SCSMaterialTypeCollection materialTypes,
            ref SCSShapeCollection shapes,
            ref SCSSectionTemplateCollection sectionTemplates, ref SCSSectionTypeCollection sectionTypes,
            ref CMSSMetalDeckMasterTemplateCollection metalDeckMasters,
            ref CMSSMetalDeckTemplateCollection metalDeckTemplates, ref CMSSMetalDeckTypeCollection metalDeckTypes,
            ref CMSSJoistMasterTemplateCollection joistMasters,
            ref CMSSJoistTemplateCollection joistTemplates, ref CMSSJoistTypeCollection joistTypes,
            ref CMSSAntennaTemplateCollection antennaTemplates, ref CMSSAntennaTypeCollection antennaTypes,
            ref CMSSPipeSupportMasterCollection pipeSupportMasters, ref CMSSPipeSupportTemplateCollection pipeSupportTemplates, ref CMSSPipeSupportTypeCollection pipeSupportTypes
            )
        {
            strVersion = FindLoadedVersion(strVersion, _configDataStore.Keys);
            ScoreConfigData ConfigData = _configDataStore[strVersion];

            DetermineCulture(ConfigData, ref strCulture);

            if (!String.IsNullOrEmpty(strCulture))
            {
                sectionTemplates.TemplateDir = ConfigData.SectionTemplateDir;
                materialTemplates.TemplateDir = ConfigData.MaterialTemplateDir;
                pipeSupportTemplates.TemplateDir = ConfigData.PipeSupportTemplateDir;


                LoadUnitSystem(ConfigData, strCulture, ref unitSystems);
                LoadLocalCoventions(ConfigData, strCulture, ref localConventions, null);                
                SCSLocalConventionDefinitions sLC = null;
                // With a filter, each table property type keeps only the values the filter
                // requires, and this pruned collection is what the later type loaders receive.
                LoadTablePropertyTypes(ConfigData, strCulture, ref tablePropertyTypes, filter);

                LoadMaterialTemplates(ConfigData, strCulture, sLC, ref materialTemplates, filter);
                LoadMaterialTypes(ConfigData, strCulture, materialTemplates, tablePropertyTypes, ref materialTypes, filter);

                LoadShapes(ConfigData, strCulture, ref shapes, filter);
                LoadSectionTemplates(ConfigData, strCulture, sLC, ref shapes, ref sectionTemplates, filter);
                LoadSectionTypes(ConfigData, strCulture, materialTypes, sectionTemplates, tablePropertyTypes, ref sectionTypes, filter);

                LoadMetalDeckMasterTemplates(ConfigData, strCulture, ref metalDeckMasters, filter);
                LoadMetalDeckTemplates(ConfigData, strCulture, sLC, ref metalDeckMasters, ref metalDeckTemplates, filter);
                LoadMetalDeckTypes(ConfigData, strCulture, materialTypes, metalDeckTemplates, tablePropertyTypes, ref metalDeckTypes, filter);

                LoadJoistMasterTemplates(ConfigData, strCulture, ref joistMasters, filter);
                LoadJoistTemplates(ConfigData, strCulture, sLC, ref joistMasters, ref joistTemplates, filter);
                LoadJoistTypes(ConfigData, strCulture, materialTypes, joistTemplates, tablePropertyTypes, ref joistTypes, filter);

                LoadAntennaTemplates(ConfigData, strCulture, sLC, ref antennaTemplates, null);
                LoadAntennaTypes(ConfigData, strCulture, antennaTemplates, tablePropertyTypes, ref antennaTypes, null);

                LoadPipeSupportMasters(ConfigData, strCulture, ref pipeSupportMasters, null);
                LoadPipeSupportTemplates(ConfigData, strCulture, sLC, ref pipeSupportMasters, ref pipeSupportTemplates, null);
                LoadPipeSupportTypes(ConfigData, strCulture, materialTypes, pipeSupportTemplates, tablePropertyTypes, ref pipeSupportTypes, null);
            }

            LoadDatabaseList(ConfigData);
        }
        /// <summary>
        /// Maps a requested culture to the culture whose Transkit files are read. A configured
        /// culture with a non-empty alias becomes the alias. A configured culture without one is
        /// kept. Any culture not configured for this version becomes en-US. Example: if fr-CA is
        /// configured with alias fr-FR, a request for fr-CA reads fr-FR files; an unconfigured
        /// de-DE reads en-US files.
        /// </summary>
        private void DetermineCulture(ScoreConfigData ConfigData, ref string strCulture)
        {
            if (ConfigData.AvailableCultures.ContainsKey(strCulture))
            {
                ScoreCulture scoreCulture = ConfigData.AvailableCultures[strCulture];
                if (!string.IsNullOrEmpty(scoreCulture.Alias))
                {
                    strCulture = scoreCulture.Alias;
                }
            }
            else
            {
                strCulture = "en-US";
            }
        }

        /// <summary>
        /// Splits a version into the text before the first underscore and the dot-separated groups
        /// after it. Each group that does not parse as an integer becomes -1. Example: "ABC_2.1.x"
        /// gives prefix "ABC" and {2, 1, -1}; "3.0" gives a null prefix and {3, 0}.
        /// </summary>
        static void GetVersionPrefixAndNumbers(string version, out string prefix, out int[] numbers)
        {
            prefix = null;
           bool hasPrefix = version.Contains('_');
           string body = version;
            if (hasPrefix)
            {
                // Only the first underscore separates the prefix. A later underscore stays in the
                // body and makes its group unparsable, so "A_1_2.3" gives {-1, 3}.
                prefix = version.Substring(0, version.IndexOf('_'));
                int start = prefix.Length + 1;
                body = version.Substring(start, version.Length - start);
            }
            var splits = body.Split('.');
            var numberCollector = new List<int>();
            for(int i=0; i<splits.Length; ++i)
            {
                int temp;
                // int.TryParse also accepts a leading sign, so a group written "-1" cannot be told
                // apart from an unparsable one.
                if (int.TryParse(splits[i], out temp))
                {
                    numberCollector.Add(temp);
                }
                else
                {
                    numberCollector.Add(-1);
                }
            }

            numbers = numberCollector.ToArray();
        }



        /// <summary>
        /// Returns the newest loaded version matching a possibly partial request, or null when none
        /// matches. Loaded versions are sorted with VersionComparer, then narrowed by the request's
        /// prefix and by each of its numeric groups in turn; each group must match a whole group of
        /// the candidate. The last survivor wins. A non-numeric group stops the narrowing early and
        /// returns the newest remaining candidate.
        /// </summary>
        private static string FindLoadedVersion(string strVersionWildcard, IEnumerable<string>loadedVersions)
        {
            string strVersionOut = strVersionWildcard;
            strVersionOut.Trim();

            var availableVersions = loadedVersions.ToList();
            // Sorting first means LastOrDefault below picks the highest version among the
            // survivors.
            availableVersions.Sort(new VersionComparer());

            string prefix;
            int[] numbers;
            // Parses the request the same way the comparer parses loaded versions, so requests and
            // keys split identically.
            GetVersionPrefixAndNumbers(strVersionOut, out prefix, out numbers);

            string prefixToCheck = null;
            // With a prefix, only versions starting with that prefix plus an underscore remain,
            // ignoring case; the underscore keeps "A" from matching "AB_1.0". Without a prefix
            // nothing is filtered here. The numeric step below then keeps only versions that begin
            // with the requested number, which excludes every prefixed version.
            if (!string.IsNullOrEmpty(prefix))
            {
                prefixToCheck = prefix+"_";
                availableVersions = availableVersions.Where(v => v.StartsWith(prefixToCheck, StringComparison.InvariantCultureIgnoreCase)).ToList();
            }
            for (int i = 0; i < numbers.Length; ++i)
            {
                int value = numbers[i];
                // A non-numeric request group, such as *, ends the search with the newest
                // candidate left. Example: loaded {"A_1.2", "A_1.10", "A_2.0"} and request "A_1.*"
                // narrow to A_1.2 and A_1.10 at the first group, then return "A_1.10".
                if (-1 == value)
                {
                    return availableVersions.LastOrDefault();
                }
                else
                {
                    // A dot is added before every group after the first, so the match prefix grows
                    // as "A_1", "A_1.2" and so on.
                    if (i != 0)
                        prefixToCheck += ".";
                    prefixToCheck += value.ToString();
                    if (!string.IsNullOrEmpty(prefixToCheck))
                    {
                        // The candidate must either end right after the prefix or continue with a
                        // dot. So "A_1" matches "A_1" and "A_1.5" but not "A_10". Example: request
                        // "A_1" against the set above also returns "A_1.10".
                        availableVersions = availableVersions.Where(v => v.StartsWith(prefixToCheck, StringComparison.InvariantCultureIgnoreCase)
                            && (v.Length == prefixToCheck.Length || v[prefixToCheck.Length] == '.')).ToList();
                    }
                }
            }
            // Every group matched: returns the newest survivor, or null when the filters removed
            // every version.
            return availableVersions.LastOrDefault();
        }

        /// <summary>
        /// Builds the shape collection from the shape list file in the data folder, taking display
        /// names and descriptions from the Transkit copy for the culture. Returns false when the
        /// list file cannot be read or any entry throws. Shapes added before the failure stay in
        /// the collection, and the remaining entries are skipped.
        /// </summary>
        private bool LoadShapes(ScoreConfigData configData, string strCulture, ref SCSShapeCollection shapes, SCSFilter filter)
        {
            bool status = true;

            // The list file and its localized copy share the SHAPES file name. Example: culture
            // fr-FR and file shapes.xml give DataDir + "Transkit\fr-FR\shapes.xml" for the copy.
            string strFileName = configData.DataDir + configData.ShapeFile;

            string strTranskitShapeFile = configData.DataDir + "Transkit\\" + strCulture + "\\" + configData.ShapeFile;

            Dictionary<string, string[]> localShapesName = new Dictionary<string, string[]>();

            XmlDocument documentLocalShapes = CreateXmlDocument();
            try
            {
                // The localized file is optional. When it is missing or malformed, the exception
                // is swallowed unless RaiseHiddenExceptions is set, and shapes keep the names
                // their definition files give them.
                documentLocalShapes.Load(strTranskitShapeFile);

                foreach (XmlNode shape in documentLocalShapes.GetElementsByTagName("Shape"))
                {
                    // Each entry stores {name attribute, inner text}, both trimmed; index 0
                    // becomes DisplayName and index 1 Description.
                    string[] localShapeName = new string[2];
                    localShapeName[0] = shape.Attributes["name"].Value.Trim();
                    localShapeName[1] = shape.InnerText.Trim();
                    // A repeated ID throws on Add and stops the reading of the localized file,
                    // keeping the names gathered before it.
                    localShapesName.Add(shape.Attributes["ID"].Value, localShapeName);
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            XmlDocument document = CreateXmlDocument();
            try
            {
                document.Load(strFileName);

                foreach (XmlNode shape in document.GetElementsByTagName("Shape"))
                {
                    string strDefaultTemplate = string.Empty;
                    string strParentID = string.Empty;
                    bool isPublished = false;

                    // The ID attribute is required; a Shape without one throws and ends the load
                    // with false.
                    string strShapeID = shape.Attributes["ID"].Value.Trim();

                    // Published defaults to false and is parsed only when the attribute exists and
                    // is non-empty. Convert.ToBoolean accepts true or false in any case, with
                    // surrounding spaces, and throws for anything else, which ends the load.
                    if (shape.Attributes["Published"] != null && !string.IsNullOrEmpty(shape.Attributes["Published"].Value.ToString()))
                    {
                        isPublished = Convert.ToBoolean(shape.Attributes["Published"].Value.Trim());
                    }

                    XmlNode nodeAttribute = shape.Attributes.GetNamedItem("DefaultTemplate");
                    if (nodeAttribute != null)
                    {
                        strDefaultTemplate = nodeAttribute.Value;
                    }

                    XmlNode nodeParent = shape.Attributes.GetNamedItem("Parent");
                    if (nodeParent != null)
                    {
                        strParentID = nodeParent.Value;
                    }

                    if (string.Empty != strShapeID)
                    {
                        bool isAdd = true;
                        // Filtering applies only when the filter has units. A derived shape is
                        // kept when its parent is required, and a base shape when its own ID is
                        // required; a derived shape's own ID is never tested.
                        if (filter != null && filter.FilterUnits.Count() > 0)
                        {
                            if (!string.IsNullOrEmpty(strParentID))
                            {
                                if (!filter.IsShapeRequired(strParentID))
                                    isAdd = false;
                            }
                            else if (!filter.IsShapeRequired(strShapeID))
                            {
                                isAdd = false;
                            }
                        }

                        if (isAdd)
                        {
                            //Get filename
                            string strFilePathName = string.Empty;
                            // If there are several Definition children, the last one wins. Its
                            // text is a file name relative to the shape folder.
                            foreach (object nodeObject in shape.ChildNodes)
                            {
                                string iName = (nodeObject as XmlNode).Name;
                                if (iName == "Definition")
                                {
                                    strFilePathName = (nodeObject as XmlNode).InnerText;
                                }
                            }


                            SCSShape scsShape = null;
                            // Three cases. Neither definition nor parent gives an empty shape. A
                            // parent copies the parent's properties and takes precedence over a
                            // definition file. Otherwise the properties come from the definition
                            // file.
                            if (string.IsNullOrEmpty(strFilePathName) && string.IsNullOrEmpty(strParentID))
                            {
                                scsShape = new SCSShape();
                            }
                            else if (!string.IsNullOrEmpty(strParentID))
                            {
                                // The parent must appear earlier in the list, since only shapes
                                // already loaded can be copied. A missing parent returns null, the
                                // assignments below then throw NullReferenceException, and the
                                // load stops with false.
                                scsShape = CreateShapeFromParent(strParentID, shapes);
                            }
                            else
                            {
                                // Returns null when the definition file cannot be read or has no
                                // Shape element with an ID, which likewise ends the load at the
                                // assignments below.
                                scsShape = CreateShapeFromFile(configData, strCulture, strFilePathName);
                            }

                            // The list file's ID, default template, published flag and parent
                            // replace whatever the definition file supplied.
                            scsShape.ID = strShapeID;
                            scsShape.DefaultTemplate = strDefaultTemplate;
                            scsShape.IsPublished = isPublished;
                            scsShape.PaterntShapID = strParentID;
                            if (localShapesName.ContainsKey(strShapeID))
                            {
                                scsShape.DisplayName = localShapesName[strShapeID][0].ToString();
                                scsShape.Description = localShapesName[strShapeID][1].ToString();
                            }

                            shapes.Add(strShapeID, scsShape);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
                status = false;
            }
            return status;
        }

        /// <summary>
        /// Loads a version's database connections once. An existing non-empty list returns true at
        /// once. Otherwise a new, empty collection is stored before reading, so a failed read
        /// leaves an empty entry that the next call retries. Returns true only when at least one
        /// database was created.
        /// </summary>
        private bool LoadDatabaseList(ScoreConfigData configData)
        {
            if (_databseListStore.ContainsKey(configData.Version) && _databseListStore[configData.Version].Count > 0)
            {
                return true;
            }
            SCSDatabaseCollection dbCollection = new SCSDatabaseCollection();
            _databseListStore[configData.Version] = dbCollection;

            string strFileName = configData.DataDir + configData.DbconnectionFile;

            XmlDocument document = CreateXmlDocument();
            // Notifications stay locked while databases are added and are unlocked in the finally
            // block, so a read failure cannot leave the collection locked.
            dbCollection.LockAllNotification();
            try
            {
                document.Load(strFileName);
                if (!String.IsNullOrEmpty(document.DocumentElement.Name))
                {
                    foreach (XmlNode nodeDatabase in document.GetElementsByTagName("Database"))
                    {
                        // Each Database element becomes an SCSDatabase, with the data folder
                        // passed along. Elements for which CreateFromXml returns null are skipped
                        // and do not count toward success.
                        SCSDatabase item = SCSDatabase.CreateFromXml(nodeDatabase as XmlElement, configData.DataDir);
                        if (null != item)
                            dbCollection.Add(item.Name, item);
                    }
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }
            finally
            {
                dbCollection.UnLockAllNotification();
            }

            // An empty list means failure, whether the file could not be read or simply listed no
            // usable databases.
            if (dbCollection.Count == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds unit systems, their kinds of quantity and their units from the unit system file.
        /// A first pass over the Transkit copy collects localized names into nested lookups. The
        /// second pass over the main file creates the objects, resolves aliases against entries
        /// declared earlier, and applies localized names where IDs match. Returns false if the main
        /// pass throws, keeping what was added before.
        /// </summary>
        private bool LoadUnitSystem(ScoreConfigData configData, string strCulture,  ref SCSUnitSystemCollection unitSystems)
        {
            string strFileName = configData.DataDir + configData.UnitSystemFile;

            // The localized copy sits at DataDir\Transkit\<culture>\ under the same file name, and
            // is optional.
            string strTranskitFileName = configData.DataDir + "Transkit\\" + strCulture + "\\" + configData.UnitSystemFile;

            bool status = true;
            //Unitsystemname   #unitsystem ID#kind of quality ID#unit ID#unitname
            Dictionary<string, string[]> localUnitSystems = new Dictionary<string, string[]>();
            // localKOQs: unit system ID, then kind-of-quantity ID, to {name, description}.
            Dictionary<string, Dictionary<string, string[]>> localKOQs = new Dictionary<string, Dictionary<string, string[]>>();
            // localUnits: unit system ID, then kind-of-quantity ID, then unit ID, to {name,
            // description}.
            Dictionary<string, Dictionary<string, Dictionary<string, string[]>>> localUnits = new Dictionary<string, Dictionary<string, Dictionary<string, string[]>>>();

            XmlDocument documentLocalUS = CreateXmlDocument();
            try
            {
                documentLocalUS.Load(strTranskitFileName);
                // attribNode is reused for every attribute lookup in this pass and reset before
                // each kind of quantity and each unit.
                XmlNode attribNode = null;
                foreach (XmlNode nodeUnitSystem in documentLocalUS.GetElementsByTagName("UnitSystem"))
                {
                    string strUSID = string.Empty;
                    string[] strUSValue = new string[2];
                    // A UnitSystem element without an ID attribute is skipped in the localized
                    // pass.
                    attribNode = nodeUnitSystem.Attributes.GetNamedItem("ID");
                    if (attribNode != null)
                    {
                        strUSID = attribNode.Value;


                        // Without a name the ID stands in, so a localized entry always provides
                        // some name.
                        attribNode = nodeUnitSystem.Attributes.GetNamedItem("name");
                        if (attribNode != null)
                        {
                            strUSValue[0] = attribNode.Value;
                        }
                        else
                        {
                            strUSValue[0] = strUSID;
                        }

                        string strKOQID = string.Empty;

                        Dictionary<string, Dictionary<string, string[]>> localKOQ = new Dictionary<string, Dictionary<string, string[]>>();

                        Dictionary<string, string[]> KOQlocalname = new Dictionary<string, string[]>();

                        // Inside this switch, continue moves on to the next child node. Only
                        // KindOfQuantity leaves the switch and reaches the code below; Description
                        // records the unit system's description.
                        foreach (XmlNode nodeKindOfQuantity in nodeUnitSystem.ChildNodes)
                        {
                            string entryName = nodeKindOfQuantity.Name;

                            switch (entryName)
                            {
                                case "Description":
                                    strUSValue[1] = nodeKindOfQuantity.InnerText.Trim();
                                    continue;

                                case "KindOfQuantity":
                                    break;

                                default:
                                    continue;
                            }
                            string[] kocLocalValueList = new string[2];
                            Dictionary<string, string[]> localUnit = new Dictionary<string, string[]>();

                            attribNode = null;
                            strKOQID = string.Empty;
                            // A KindOfQuantity without an ID is skipped along with its units.
                            attribNode = nodeKindOfQuantity.Attributes.GetNamedItem("ID");
                            if (attribNode == null)
                            {
                                continue;
                            }
                            strKOQID = attribNode.Value;

                            attribNode = nodeKindOfQuantity.Attributes.GetNamedItem("name");
                            if (attribNode != null)
                            {
                                kocLocalValueList[0] = attribNode.Value;
                            }
                            else
                            {
                                kocLocalValueList[0] = strKOQID;
                            }

                            string strUnitID = string.Empty;

                            // Within a kind of quantity, Description fills its localized
                            // description. Each unit element with an ID gets {name, description};
                            // a unit without a name gets its ID as name and an empty description.
                            // Any other child is skipped.
                            foreach (XmlNode nodeUnit in nodeKindOfQuantity.ChildNodes)
                            {
                                attribNode = null;
                                strUnitID = string.Empty;
                                string[] unitLocalValueList = new string[2];
                                entryName = nodeUnit.Name;
                                switch (entryName)
                                {
                                    case "Description":
                                        kocLocalValueList[1] = nodeUnit.InnerText.Trim();
                                        continue;
                                    case "unit":
                                        attribNode = nodeUnit.Attributes.GetNamedItem("ID");
                                        if (attribNode == null)
                                        {
                                            continue;
                                        }
                                        strUnitID = attribNode.Value;
                                        attribNode = nodeUnit.Attributes.GetNamedItem("name");
                                        if (attribNode != null)
                                        {
                                            unitLocalValueList[0] = attribNode.Value;
                                            unitLocalValueList[1] = nodeUnit.InnerText.Trim();
                                        }
                                        else
                                        {
                                            unitLocalValueList[0] = strUnitID;
                                            unitLocalValueList[1] = string.Empty;
                                        }
                                        break;
                                    default:
                                        continue;
                                }
                                // Reached only from the unit case. A repeated unit ID throws,
                                // which ends the localized pass for all remaining unit systems.
                                localUnit.Add(strUnitID, unitLocalValueList);
                            }
                            KOQlocalname.Add(strKOQID, kocLocalValueList);
                            localKOQ.Add(strKOQID, localUnit);
                        }

                        // Added only after all children are read, so an exception partway through
                        // leaves this unit system out of all three lookups.
                        localKOQs.Add(strUSID, KOQlocalname);
                        localUnits.Add(strUSID, localKOQ);
                        localUnitSystems.Add(strUSID, strUSValue);
                    }
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            XmlDocument document = CreateXmlDocument();
            XmlNode node;
            try
            {
                // The main file is required; if it cannot be read, false is returned with no unit
                // systems added.
                document.Load(strFileName);

                if (!String.IsNullOrEmpty(document.DocumentElement.Name))
                {
                    foreach (XmlNode nodeUnitSystem in document.GetElementsByTagName("UnitSystem"))
                    {
                        // The unit system is created from its ID attribute and filled in place; a
                        // missing ID throws and ends the load.
                        SCSUnitSystem scsUnitSystem = unitSystems.Add(nodeUnitSystem.Attributes["ID"].Value);
                        if (localUnitSystems.ContainsKey(scsUnitSystem.UnitSystemID))
                        {
                            scsUnitSystem.Name = localUnitSystems[scsUnitSystem.UnitSystemID][0];
                            scsUnitSystem.Description = localUnitSystems[scsUnitSystem.UnitSystemID][1];
                        }
                        if (nodeUnitSystem != null)
                        {
                            // Only KindOfQuantity children are processed; other children of a unit
                            // system are ignored in this pass.
                            foreach (XmlNode nodeKOQ in nodeUnitSystem.ChildNodes)
                            {
                                if (nodeKOQ.Name == "KindOfQuantity")
                                {
                                    // ID is required. unitIDGenExpression is optional and is
                                    // replaced below for alias kinds.
                                    SCSKindOfQuantity kindOfQuantity = new SCSKindOfQuantity(nodeKOQ.Attributes["ID"].Value);
                                    node = nodeKOQ.Attributes.GetNamedItem("unitIDGenExpression");
                                    if (null != node)
                                        kindOfQuantity.IDGenString = node.Value;

                                    // An alias kind of quantity copies base unit, ID generation
                                    // expression, tolerance and possible units from the kind it
                                    // names. That kind must already be in this unit system,
                                    // meaning declared earlier in the same UnitSystem element. A
                                    // name not yet loaded leads to an exception that ends the
                                    // load.
                                    node = nodeKOQ.Attributes.GetNamedItem("alias");
                                    if (node != null)
                                    {
                                        string strAlias = node.Value;
                                        SCSKindOfQuantity koqAlias = scsUnitSystem.KindOfQuantities[strAlias];
                                        kindOfQuantity.BaseUnit = koqAlias.BaseUnit;
                                        kindOfQuantity.IDGenString = koqAlias.IDGenString;     //  overwriter unitIDGenExpression from the actual kind of quantity.
                                        kindOfQuantity.Tolerance = koqAlias.Tolerance;
                                        // Localized names are looked up under the alias's own ID,
                                        // not under the kind it copies.
                                        if (localKOQs.ContainsKey(scsUnitSystem.UnitSystemID) && localKOQs[scsUnitSystem.UnitSystemID].ContainsKey(kindOfQuantity.ID))
                                        {
                                            kindOfQuantity.DisplayName = localKOQs[scsUnitSystem.UnitSystemID][kindOfQuantity.ID][0];
                                            string strDescription = localKOQs[scsUnitSystem.UnitSystemID][kindOfQuantity.ID][1];
                                            if (!string.IsNullOrEmpty(strDescription))
                                            {
                                                kindOfQuantity.Description = strDescription;
                                            }
                                        }
                                        kindOfQuantity.AliasID = strAlias;      //The Original KoQ that is used to establish the unit IDs for the Alias KoQ
                                        // The alias reuses the original's unit IDs as its possible
                                        // units; no units are added to the unit system for it.
                                        foreach (string strPossible in koqAlias.PossibleUnits)
                                        {
                                            kindOfQuantity.AddToPossibleUnitList(strPossible);
                                        }
                                    }
                                    else
                                    {
                                        // A non-alias kind must carry a base attribute. Without it
                                        // the attribute indexer yields null, and reading Value
                                        // throws, ending the load.
                                        kindOfQuantity.BaseUnit = nodeKOQ.Attributes["base"].Value;
                                        if (localKOQs.ContainsKey(scsUnitSystem.UnitSystemID) && localKOQs[scsUnitSystem.UnitSystemID].ContainsKey(kindOfQuantity.ID))
                                        {
                                            kindOfQuantity.DisplayName = localKOQs[scsUnitSystem.UnitSystemID][kindOfQuantity.ID][0];
                                            string strDescription = localKOQs[scsUnitSystem.UnitSystemID][kindOfQuantity.ID][1];
                                            if (!string.IsNullOrEmpty(strDescription))
                                            {
                                                kindOfQuantity.Description = strDescription;
                                            }
                                        }
                                        XmlNode attribNode = nodeKOQ.Attributes.GetNamedItem("tolerance");
                                        if (attribNode != null)
                                        {
                                            // Parsed with the invariant culture, so a decimal
                                            // point reads the same on any machine. An unparsable
                                            // tolerance throws and ends the load; without the
                                            // attribute the tolerance keeps its default.
                                            kindOfQuantity.Tolerance = Double.Parse(attribNode.Value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        foreach (XmlNode nodeUnit in nodeKOQ.ChildNodes)
                                        {
                                            if (nodeUnit.Name == "unit")
                                            {
                                                // ID and UnitType attributes are required on every
                                                // unit; GetUnitTypeFromString turns the type text
                                                // into an SCSUnitType.
                                                SCSUnit unit = new SCSUnit(nodeUnit.Attributes["ID"].Value);


                                                unit.UnitType = SCSUnit.GetUnitTypeFromString(nodeUnit.Attributes["UnitType"].Value);
                                                unit.KindOfQuantity = kindOfQuantity;
                                                // Every unit, alias or not, is listed as a possible
                                                // unit of this kind of quantity. This happens even
                                                // when a unit with the same ID already exists and is
                                                // not added again below.
                                                kindOfQuantity.AddToPossibleUnitList(unit.ID);
                                                if (unit.UnitType == SCSUnitType.SCAlias)
                                                {
                                                    //Use the alias as defined for this unit system
                                                    string strAlias;
                                                    // An alias unit copies conversion factor, both
                                                    // expressions and description from the unit named by
                                                    // AliasID. It does so only if that unit is already
                                                    // in this unit system; otherwise it keeps its
                                                    // defaults. Localized names are not applied to alias
                                                    // units.
                                                    node = nodeUnit.Attributes.GetNamedItem("AliasID");
                                                    if (null != node)
                                                    {
                                                        strAlias = node.Value;
                                                        if (scsUnitSystem.Units.ContainsKey(strAlias))
                                                        {
                                                            SCSUnit unitAlias = scsUnitSystem.Units[strAlias];
                                                            unit.ConversionFactorToBase = unitAlias.ConversionFactorToBase;
                                                            unit.ConversionExpressionToBase = unitAlias.ConversionExpressionToBase;
                                                            unit.ConversionExpressionFromBase = unitAlias.ConversionExpressionFromBase;
                                                            unit.Description = unitAlias.Description;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // A non-alias unit reads its conversion children in
                                                    // document order, and that order matters for the
                                                    // factor case below.
                                                    foreach (XmlNode nodeConversion in nodeUnit.ChildNodes)
                                                    {
                                                        string entryName = nodeConversion.Name;
                                                        switch (entryName)
                                                        {
                                                            // A factor clears both expressions, so expressions
                                                            // listed after it are kept alongside it, while
                                                            // expressions listed before it are erased. Example:
                                                            // text 0.3048 gives a factor of 0.3048; text that
                                                            // does not parse gives 1.
                                                            case "ConversionFactorToBase":
                                                                double CF;
                                                                if (double.TryParse(nodeConversion.InnerText,
                                                                                    System.Globalization.NumberStyles.
                                                                                        Any,
                                                                                    CultureInfo.InvariantCulture, out CF))
                                                                {
                                                                    unit.ConversionFactorToBase = CF;
                                                                }
                                                                else
                                                                {
                                                                    unit.ConversionFactorToBase = 1;
                                                                }
                                                                unit.ConversionExpressionToBase = string.Empty;
                                                                unit.ConversionExpressionFromBase = string.Empty;
                                                                break;
                                                            case "ConversionExpressionToBase":
                                                                unit.ConversionExpressionToBase = nodeConversion.InnerText;
                                                                break;
                                                            case "ConversionExpressionFromBase":
                                                                unit.ConversionExpressionFromBase = nodeConversion.InnerText;
                                                                break;
                                                        }
                                                    }

                                                    // Localized names are looked up by unit system, then
                                                    // kind of quantity, then unit ID; any level missing
                                                    // leaves the unit's own names.
                                                    if (localUnits.ContainsKey(scsUnitSystem.UnitSystemID) && localUnits[scsUnitSystem.UnitSystemID].ContainsKey(kindOfQuantity.ID))
                                                    {
                                                        var localUnit = localUnits[scsUnitSystem.UnitSystemID][kindOfQuantity.ID];
                                                        if (localUnit.ContainsKey(unit.ID))
                                                        {
                                                            unit.DisplayName = localUnit[unit.ID][0];
                                                            string strDescription = localUnit[unit.ID][1];
                                                            if (!string.IsNullOrEmpty(strDescription))
                                                            {
                                                                unit.Description = strDescription;
                                                            }
                                                        }
                                                    }
                                                }

                                                // The first unit with a given ID wins. A later unit
                                                // with the same ID in this unit system is dropped,
                                                // though its ID was already added to the kind's
                                                // possible units.
                                                if (!scsUnitSystem.Units.ContainsKey(unit.ID))
                                                    scsUnitSystem.Units.Add(unit.ID, unit);
                                            }
                                        }
                                    }
                                    // Likewise the first kind of quantity with a given ID wins,
                                    // and later duplicates are dropped.
                                    if (!scsUnitSystem.KindOfQuantities.ContainsKey(kindOfQuantity.ID))
                                        scsUnitSystem.KindOfQuantities.Add(kindOfQuantity.ID, kindOfQuantity);
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }

                status = false;
            }
            return status;
        }

        /// <summary>
        /// Loads table property types and their allowed values, with localized names from the
        /// Transkit copy. A type's parent attribute names other types to link to; only types added
        /// earlier in the file can be found. With a filter, a value is kept only when the filter
        /// requires that type and value pair. Types themselves are always added.
        /// </summary>
        private bool LoadTablePropertyTypes(ScoreConfigData configData, string currentCulture,
            ref SCSTablePropertyTypeCollection tablePropertyTypeList, SCSFilter filter)
        {
            string strTablePropertyTypeFile = configData.DataDir + configData.TablePropertyTypesFile;
            string strTranskitTablePropertyTypeFile = configData.DataDir + "Transkit\\" + currentCulture + "\\" + configData.TablePropertyTypesFile;

            Dictionary<string, string[]> tablePropertiesType = new Dictionary<string, string[]>();
            Dictionary<string, Dictionary<string, string[]>> tableProperties = new Dictionary<string, Dictionary<string, string[]>>();
            XmlDocument documentTableProperty = CreateXmlDocument();
            try
            {
                documentTableProperty.Load(strTranskitTablePropertyTypeFile);

                foreach (XmlNode nodeTablePropertyType in documentTableProperty.GetElementsByTagName("TablePropertyType"))
                {
                    string[] tablePropertyType = new string[2];
                    Dictionary<string, string[]> propertyValue = new Dictionary<string, string[]>();

                    // The localized pass needs name and ID on each TablePropertyType and
                    // TableProperty; a missing one throws and stops the reading of the localized
                    // file.
                    tablePropertyType[0] = nodeTablePropertyType.Attributes["name"].Value;

                    foreach (XmlNode nodetypeData in nodeTablePropertyType.ChildNodes)
                    {
                        string[] tablePropertyValue = new string[2];
                        switch (nodetypeData.Name)
                        {
                            case "Description":
                                tablePropertyType[1] = nodetypeData.InnerText.Trim();
                                break;
                            case "TableProperty":
                                tablePropertyValue[0] = nodetypeData.Attributes["name"].Value;
                                tablePropertyValue[1] = nodetypeData.InnerText.Trim();

                                // Values are keyed by ID within each type; a repeated value ID
                                // ends the localized pass.
                                propertyValue.Add(nodetypeData.Attributes["ID"].Value, tablePropertyValue);
                                break;
                            default:
                                break;
                        }
                    }
                    tablePropertiesType.Add(nodeTablePropertyType.Attributes["ID"].Value, tablePropertyType);
                    tableProperties.Add(nodeTablePropertyType.Attributes["ID"].Value, propertyValue);
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            XmlDocument document = CreateXmlDocument();
            try
            {
                document.Load(strTablePropertyTypeFile);

                if (!String.IsNullOrEmpty(document.DocumentElement.Name))
                {
                    foreach (XmlNode nodeTablePropertyType in document.GetElementsByTagName("TablePropertyType"))
                    {
                        string ID = nodeTablePropertyType.Attributes["ID"].Value;
                        // Add creates the type from its ID and returns it for filling.
                        SCSTablePropertyType scsTablePropertyType = tablePropertyTypeList.Add(ID);
                        if (tablePropertiesType.ContainsKey(ID))
                        {
                            scsTablePropertyType.DisplayName = tablePropertiesType[ID][0];
                            scsTablePropertyType.Description = tablePropertiesType[ID][1];
                        }
                        string strParent = null;
                        XmlNode attrParent = nodeTablePropertyType.Attributes.GetNamedItem("parent");
                        if (attrParent != null)
                            strParent = attrParent.Value;
                        if (!string.IsNullOrEmpty(strParent))
                        {
                            // The parent attribute is split by
                            // SCSTableProperty.ParseParentAttribute, and each name is looked up
                            // among the types loaded so far.
                            string[] parents = SCSTableProperty.ParseParentAttribute(strParent);
                            for (int i = 0; i < parents.Length; ++i)
                            {
                                SCSTablePropertyType p = tablePropertyTypeList[parents[i]];
                                // Parents for which the lookup gives null are skipped without
                                // error.
                                if (p != null)
                                    scsTablePropertyType.AddParent(p);
                            }
                        }
                        foreach (XmlNode nodeProperty in nodeTablePropertyType.ChildNodes)
                        {
                            // Only element children become values; comments and text nodes are
                            // ignored.
                            if (nodeProperty.NodeType == XmlNodeType.Element)
                            {
                                // CreateFromXml builds the value from the element and its owning
                                // type.
                                SCSTableProperty scsTableProperty = SCSTableProperty.CreateFromXml(
                                                scsTablePropertyType, nodeProperty as XmlElement);

                                if (filter == null || (filter != null && filter.IsTablePropertyValueRequired(scsTablePropertyType.ID, scsTableProperty.ID)))
                                {
                                    // Only values that pass the filter are added, and only those
                                    // receive localized names.
                                    scsTablePropertyType.AvailableValues.Add(scsTableProperty.ID, scsTableProperty);
                                    if (tableProperties.ContainsKey(ID))
                                    {
                                        Dictionary<string, string[]> propertyValue = tableProperties[ID];
                                        if (propertyValue.ContainsKey(scsTableProperty.ID))
                                        {
                                            scsTableProperty.DisplayName = propertyValue[scsTableProperty.ID][0];
                                            string strDescription = propertyValue[scsTableProperty.ID][1];
                                            if (!string.IsNullOrEmpty(strDescription))
                                            {
                                                scsTableProperty.Description = strDescription;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }

                // Returns false, keeping types and values added before the failure.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds one antenna template from a definition file in the antenna template folder. The
        /// first AntennaTemplate element supplies the ID. Every Property element becomes a
        /// property, and a repeated ID updates the earlier property instead of adding another. A
        /// property naming a VerificationTable or VariablePropertyTable loads a detail template
        /// from the Variable subfolder by calling this method again. Returns null when the file
        /// cannot be read or has no AntennaTemplate with an ID.
        /// </summary>
        private CMSSAntennaTemplate CreateAntennaTemplateFromFile(
    ScoreConfigData configData, string unitSystem, SCSLocalConvention localConvention, string strCulture,
                string strFilePathName)
        {
            string strFilePath = configData.AntennaTemplateDir + strFilePathName;
            // The localized copy is AntennaTemplateDir\Transkit\<culture>\ plus the same relative
            // name, which for a detail file includes Variable\.
            string strTranskitFilepath = configData.AntennaTemplateDir + "Transkit\\" + strCulture + "\\" + strFilePathName;

            Dictionary<string, string[]> localProperties = new Dictionary<string, string[]>();

            // load local xml
            XmlDocument documentLocalProperty = CreateXmlDocument();
            try
            {
                documentLocalProperty.Load(strTranskitFilepath);

                foreach (XmlNode Property in documentLocalProperty.GetElementsByTagName("Property"))
                {
                    string[] strobjLocalProeprty = new string[2];
                    strobjLocalProeprty[0] = Property.Attributes["name"].Value.Trim();
                    strobjLocalProeprty[1] = Property.InnerText.Trim();
                    localProperties.Add(Property.Attributes["ID"].Value, strobjLocalProeprty);
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            // load normal xml
            CMSSAntennaTemplate obAntennaTemplate = null;
            XmlDocument document = CreateXmlDocument();
            try
            {
                document.Load(strFilePath);

                if (!String.IsNullOrEmpty(document.DocumentElement.Name))
                {
                    string strAntennaTemplateID = String.Empty;

                    XmlNodeList nodameAntennaTemplate = document.GetElementsByTagName("AntennaTemplate");
                    // Only the first AntennaTemplate element is used; one without an ID leaves the
                    // result null.
                    if (nodameAntennaTemplate.Count > 0)
                    {
                        XmlNode node = nodameAntennaTemplate[0].Attributes.GetNamedItem("ID");
                        if (node != null)
                        {
                            strAntennaTemplateID = node.Value;

                            //Create new AntennaTemplate with default
                            obAntennaTemplate = new CMSSAntennaTemplate(strAntennaTemplateID);

                            // GetElementsByTagName searches the whole document, so Property
                            // elements at any depth are included.
                            foreach (XmlNode nodeProperty in document.GetElementsByTagName("Property"))
                            {
                                CMSSAntennaTemplate obAntennaDetailTemplate = null;
                                // unitSystem and localConvention are passed through unchanged;
                                // LoadAntennaTemplates passes an empty unit system.
                                SCSProperty objProperty = SCSProperty.CreateFromXml(unitSystem, localConvention,
                                    nodeProperty as XmlElement);

                                if (objProperty != null)
                                {
                                    if (localProperties.ContainsKey(objProperty.ID))
                                    {
                                        objProperty.DisplayName = localProperties[objProperty.ID][0].Trim();
                                        string strDescription = localProperties[objProperty.ID][1];

                                        if (!string.IsNullOrEmpty(strDescription))
                                        {
                                            objProperty.Description = strDescription;
                                        }
                                    }
                                    // A repeated ID is applied to the existing property through
                                    // UpdateProperty, so later entries refine earlier ones.
                                    if (obAntennaTemplate.Properties.ContainsKey(objProperty.ID))
                                    {
                                        obAntennaTemplate.Properties[objProperty.ID].UpdateProperty(objProperty);
                                    }
                                    else
                                    {
                                        obAntennaTemplate.Properties.Add(objProperty.ID, objProperty);
                                    }
                                    
                                    // Example: VerificationTable="Load.xml" reads
                                    // AntennaTemplateDir + "Variable\Load.xml" and attaches the
                                    // result under this property's ID. A detail file that fails to
                                    // load gives null, which is still attached.
                                    if (objProperty.CheckAttribute("VerificationTable", string.Empty))
                                    {
                                        //create Detail Antennatemplate
                                        string strDetailAntennaTemplateFileName = "Variable\\" +
                                            objProperty.Attributes["VerificationTable"];

                                        string propertyID = objProperty.ID;

                                        obAntennaDetailTemplate = CreateAntennaTemplateFromFile(configData, unitSystem,
                                                    localConvention, strCulture, strDetailAntennaTemplateFileName);

                                        obAntennaTemplate.AddDetailTemplate(propertyID, obAntennaDetailTemplate);
                                    }

                                    // A property with both attributes gets two AddDetailTemplate
                                    // calls with the same property ID, the VariablePropertyTable
                                    // one second.
                                    if (objProperty.CheckAttribute("VariablePropertyTable", string.Empty))
                                    {
                                        //create Detail Antennatemplate
                                        string strDetailAntennaTemplateFileName = "Variable\\" +
                                            objProperty.Attributes["VariablePropertyTable"];

                                        string propertyID = objProperty.ID;

                                        obAntennaDetailTemplate = CreateAntennaTemplateFromFile(configData, unitSystem,
                                        localConvention, strCulture, strDetailAntennaTemplateFileName);

                                        obAntennaTemplate.AddDetailTemplate(propertyID, obAntennaDetailTemplate);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            return obAntennaTemplate;
        }

        /// <summary>
        /// Loads antenna types, with localized names from the Transkit copy. Each type refers to an
        /// antenna template by the text of its Template element. Types are added whatever that
        /// lookup returns; there is no template check as in the section and pipe support type
        /// loaders. Returns false if the main file or an entry throws, keeping types added before.
        /// </summary>
        public bool LoadAntennaTypes(ScoreConfigData configData, string currentCulture, CMSSAntennaTemplateCollection antennaTemplateList, 
            SCSTablePropertyTypeCollection tablePropertyTypeList, ref CMSSAntennaTypeCollection antennaTypes, SCSFilter filter)
        {
            string strFileName = configData.DataDir + configData.AntennaTypeDefFile;
            string strTranskitShapeFile = configData.DataDir + "Transkit\\" + currentCulture + "\\" + configData.AntennaTypeDefFile;

            bool status = true;

            Dictionary<string, string[]> AntennaTypeListWithLocalMapping = new Dictionary<string, string[]>();

            XmlDocument documentLocalShapes = CreateXmlDocument();
            try
            {
                documentLocalShapes.Load(strTranskitShapeFile);

                foreach (XmlNode AntennaType in documentLocalShapes.GetElementsByTagName("AntennaType"))
                {
                    string[] AntennaTypeList = new string[2];
                    AntennaTypeList[0] = AntennaType.Attributes["name"].Value.Trim();
                    AntennaTypeList[1] = AntennaType.InnerText.Trim();
                    AntennaTypeListWithLocalMapping.Add(AntennaType.Attributes["ID"].Value, AntennaTypeList);
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            XmlDocument document = CreateXmlDocument();
            try
            {
                document.Load(strFileName);

                if (!String.IsNullOrEmpty(document.DocumentElement.Name))
                {
                    foreach (XmlNode AntennaType in document.GetElementsByTagName("AntennaType"))
                    {
                        // Each type gets the table property types; its ID attribute is required.
                        CMSSAntennaType newAntennaType = new CMSSAntennaType(tablePropertyTypeList);
                        newAntennaType.ID = AntennaType.Attributes["ID"].Value;

                        foreach (XmlNode antennaChild in AntennaType.ChildNodes)
                        {
                            string entryName = antennaChild.Name;
                            switch (entryName)
                            {
                                case "Template":
                                    // Looks the template up by the element's untrimmed text among
                                    // the loaded antenna templates.
                                    newAntennaType.Template = antennaTemplateList[antennaChild.InnerText];
                                    break;
                                case "DBTableName":
                                    newAntennaType.DBTableName = antennaChild.InnerText;
                                    break;
                                case "DensityTableName":
                                    // DensityTableName and DependencyDefinition entries all go
                                    // into DetailTableInfo, keyed by "DensityTableName" or by each
                                    // dependency's ID attribute.
                                    newAntennaType.DetailTableInfo.Add("DensityTableName", antennaChild.InnerText);
                                    break;
                                case "DBConnection":
                                    newAntennaType.DBConnectionName = antennaChild.InnerText;
                                    break;
                                case "DependencyDefinition":
                                    foreach (XmlNode dependency in antennaChild.ChildNodes)
                                    {
                                        // A dependency child without an ID attribute makes
                                        // GetNamedItem return null, and reading Value then throws,
                                        // ending the load.
                                        string templateID = dependency.Attributes.GetNamedItem("ID").Value;
                                        newAntennaType.DetailTableInfo.Add(templateID, (dependency.InnerText));
                                    }
                                    break;
                                case "ExtendedProperties":
                                    foreach (XmlNode property in antennaChild.ChildNodes)
                                    {
                                        // Each child of ExtendedProperties is stored under its
                                        // element name with its text.
                                        newAntennaType.AddProperty(property.Name, property.InnerText);
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }

                        if (AntennaTypeListWithLocalMapping.ContainsKey(newAntennaType.ID))
                        {
                            newAntennaType.DisplayName = AntennaTypeListWithLocalMapping[newAntennaType.ID][0].Trim();
                            string strDescription = AntennaTypeListWithLocalMapping[newAntennaType.ID][1];
                            if (!string.IsNullOrEmpty(strDescription))
                            {
                                newAntennaType.Description = strDescription;
                            }
                        }

                        antennaTypes.Add(newAntennaType.ID, newAntennaType);
                    }
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
                status = false;
            }
            return status;

        }

        /// <summary>
        /// Reads the antenna template list. Each entry names a definition file and an optional
        /// plugin, and CreateAntennaTemplateFromFile builds the template from that file. The
        /// STRUCT_Antenna local convention is used when the supplied definitions contain one.
        /// Returns false if the list file or any entry throws.
        /// </summary>
        private bool LoadAntennaTemplates(ScoreConfigData configData, string currentCulture, SCSLocalConventionDefinitions localConvention,
            ref CMSSAntennaTemplateCollection AntennaTemplates, SCSFilter filter)
        {
            string strMaterialTemplateFile = configData.DataDir + configData.AntennatemplateDefFile;
            string strTranskitMaterialTemplateFile = configData.DataDir + "Transkit\\" + currentCulture + "\\" + configData.AntennatemplateDefFile;

            bool status = true;

            Dictionary<string, string[]> localMaterialTemplates = new Dictionary<string, string[]>();

            XmlDocument documentLocalMaterialTemplates = CreateXmlDocument();
            try
            {
                documentLocalMaterialTemplates.Load(strTranskitMaterialTemplateFile);

                foreach (XmlNode Material in documentLocalMaterialTemplates.GetElementsByTagName("AntennaTemplate"))
                {
                    string[] LocalMaterial = new string[2];
                    LocalMaterial[0] = Material.Attributes["name"].Value.Trim();
                    LocalMaterial[1] = Material.InnerText.Trim();
                    localMaterialTemplates.Add(Material.Attributes["ID"].Value, LocalMaterial);
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            XmlDocument document = CreateXmlDocument();
            try
            {
                document.Load(strMaterialTemplateFile);

                if (!String.IsNullOrEmpty(document.DocumentElement.Name))
                {

                    XmlNodeList MaterialTemplates = document.GetElementsByTagName("AntennaTemplate");
                    XmlNode node = null;

                    foreach (XmlNode MaterialTemplate in MaterialTemplates)
                    {
                        string srtMaterialTemplateID = string.Empty;

                        string strPluginID = string.Empty;
                        string strPluginAssemblyName = string.Empty;
                        string strCodeBehindFileName = string.Empty;
                        string strCodeBehindLanguage = string.Empty;
                        string strDefinitionFile = string.Empty;

                        node = MaterialTemplate.Attributes.GetNamedItem("ID");
                        // The list entry's ID is read, but the template takes its ID from the
                        // definition file, and localized names are matched against that ID.
                        if (node != null)
                            srtMaterialTemplateID = node.InnerText;

                        foreach (XmlNode MaterialTemplateChild in MaterialTemplate.ChildNodes)
                        {
                            string entryName = MaterialTemplateChild.Name;
                            switch (entryName)
                            {
                                case "Definition":
                                    strDefinitionFile = MaterialTemplateChild.InnerText;
                                    break;

                                case "Plugin":
                                    // A Plugin element needs an ID attribute and a CodeBehind
                                    // element needs a Language attribute; either missing throws
                                    // and ends the load.
                                    strPluginID = MaterialTemplateChild.Attributes.GetNamedItem("ID").Value.ToString();

                                    foreach (XmlNode plugin in MaterialTemplateChild.ChildNodes)
                                    {
                                        entryName = plugin.Name;
                                        switch (entryName)
                                        {
                                            case "Assembly":
                                                strPluginAssemblyName = plugin.InnerText;
                                                break;

                                            case "CodeBehind":
                                                strCodeBehindLanguage = plugin.Attributes.GetNamedItem("Language").Value.ToString();
                                                strCodeBehindFileName = plugin.InnerText;
                                                break;

                                            default:
                                                break;
                                        }
                                    }
                                    break;
                            }
                        }

                        SCSLocalConvention localconvention = null;

                        if (localConvention != null && localConvention.ContainsKey("STRUCT_Antenna"))
                            localconvention = localConvention["STRUCT_Antenna"];

                        // The unit system is passed as empty. A definition file that cannot be
                        // read returns null, and the next assignment then throws, ending the load
                        // with false.
                        CMSSAntennaTemplate scsMaterialTemplate = CreateAntennaTemplateFromFile(configData, string.Empty, localconvention, currentCulture, strDefinitionFile);

                        scsMaterialTemplate.PluginAssemblyName = strPluginAssemblyName;
                        // Location comes from the collection's TemplateDir as set by the caller
                        // before loading.
                        scsMaterialTemplate.Location = AntennaTemplates.TemplateDir;
                        scsMaterialTemplate.PluginName = strPluginID;
                        scsMaterialTemplate.CodeBehindFileName = strCodeBehindFileName;
                        scsMaterialTemplate.CodeBehindLanguage = strCodeBehindLanguage;

                        if (localMaterialTemplates.ContainsKey(scsMaterialTemplate.ID))
                        {
                            scsMaterialTemplate.DisplayName = localMaterialTemplates[scsMaterialTemplate.ID][0].Trim();
                            string strDescription = localMaterialTemplates[scsMaterialTemplate.ID][1];
                            if (!string.IsNullOrEmpty(strDescription))
                            {
                                scsMaterialTemplate.Description = strDescription;
                            }
                        }

                        AntennaTemplates.Add(scsMaterialTemplate.ID, scsMaterialTemplate);
                    }
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
                status = false;
            }

            return status;
        }

        /// <summary>
        /// Reads the pipe support template list. Each entry names a definition file, a pipe support
        /// master and an optional plugin. CreatePipeSupportTemplateFromFile builds the template,
        /// seeding it with that master's properties. Entries whose definition file yields null are
        /// skipped. An entry is added only when its list ID equals the ID in its definition file.
        /// Returns false if the list file or an entry throws, keeping templates added before.
        /// </summary>
        public bool LoadPipeSupportTemplates(ScoreConfigData configData, string strCulture, SCSLocalConventionDefinitions localConvention,
           ref CMSSPipeSupportMasterCollection pipeSupportMasterCollection, ref CMSSPipeSupportTemplateCollection PipeSupportTemplates, SCSFilter filter)
        {
            string strFileName = configData.DataDir + configData.PipeSupportTemplateFile;

            string strTranskitFileName = configData.DataDir + "Transkit\\" + strCulture + "\\" + configData.PipeSupportTemplateFile;

            bool status = true;
            //SectionTemplatename   #SectionTemplate name
            Dictionary<string, string[]> localSectionTemplates = new Dictionary<string, string[]>();

            XmlDocument documentLocalSectionTemplate = CreateXmlDocument();
            try
            {
                documentLocalSectionTemplate.Load(strTranskitFileName);
                foreach (XmlNode PipeSupportTemplate in documentLocalSectionTemplate.GetElementsByTagName("PipeSupportTemplate"))
                {
                    string[] localPipeSupport = new string[2];
                    localPipeSupport[0] = PipeSupportTemplate.Attributes["name"].Value.Trim();
                    localPipeSupport[1] = PipeSupportTemplate.InnerText.Trim();
                    localSectionTemplates.Add(PipeSupportTemplate.Attributes["ID"].Value, localPipeSupport);
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            XmlDocument document = CreateXmlDocument();
            try
            {
                document.Load(strFileName);
                if (!String.IsNullOrEmpty(document.DocumentElement.Name))
                {
                    XmlNodeList pipeSupportTemplates = document.GetElementsByTagName("PipeSupportTemplate");
                    XmlNode node = null;

                    foreach (XmlNode sectionTemplate in pipeSupportTemplates)
                    {
                        string strSectionTemplateID = string.Empty;
                        string strParent_PipeSupportMaster = string.Empty;
                        string strLargeIcon = string.Empty;
                        string strSmallIcon = string.Empty;
                        string strPluginID = string.Empty;
                        string strPluginAssemblyName = string.Empty;
                        string strCodeBehindFileName = string.Empty;
                        string strCodeBehindLanguage = string.Empty;
                        string strDefinitionFile = string.Empty;
                        string strUnitSystem = string.Empty;
                        bool isPublished = false;

                        // Attribute values are read through InnerText, which for an attribute node
                        // is its value.
                        node = sectionTemplate.Attributes.GetNamedItem("ID");
                        if (node != null)
                            strSectionTemplateID = node.InnerText;

                        // Names the master whose properties the template starts with; empty when
                        // absent, so nothing is copied.
                        node = sectionTemplate.Attributes.GetNamedItem("PipeSupportMaster");
                        if (node != null)
                            strParent_PipeSupportMaster = node.InnerText;

                        node = sectionTemplate.Attributes.GetNamedItem("LargeIcon");
                        if (node != null)
                            strLargeIcon = node.InnerText;

                        node = sectionTemplate.Attributes.GetNamedItem("SmallIcon");
                        if (node != null)
                            strSmallIcon = node.InnerText;

                        // UnitSystem defaults to USCU and is passed to every property created from
                        // the definition file.
                        node = sectionTemplate.Attributes.GetNamedItem("UnitSystem");
                        if (node != null)
                            strUnitSystem = node.InnerText;
                        else
                            strUnitSystem = "USCU";

                        // Published is parsed only when present; Convert.ToBoolean throws for text
                        // other than true or false, ending the load.
                        node = sectionTemplate.Attributes.GetNamedItem("Published");
                        if (node != null)
                            isPublished = Convert.ToBoolean(node.InnerText);

                        // Solid is the category when no Category child exists.
                        CMSSPipeSupportCategory categoryPipeSupport = CMSSPipeSupportCategory.SolidPipeSupport;

                        foreach (XmlNode sectionChild in sectionTemplate.ChildNodes)
                        {
                            string entryName = sectionChild.Name;
                            switch (entryName)
                            {
                                case "Category":
                                    // Category text is compared case-sensitively and untrimmed.
                                    // Only the exact words OpenThinWalled and ClosedThinWalled
                                    // change the category; any other text means solid.
                                    if (string.Compare(sectionChild.InnerText, "OpenThinWalled", false, CultureInfo.InvariantCulture) == 0)
                                    {
                                        categoryPipeSupport = CMSSPipeSupportCategory.OpenThinWalledPipeSupport;
                                    }
                                    else if (string.Compare(sectionChild.InnerText, "ClosedThinWalled", false, CultureInfo.InvariantCulture) == 0)
                                    {
                                        categoryPipeSupport = CMSSPipeSupportCategory.ClosedThinWalled;
                                    }
                                    else
                                    {
                                        categoryPipeSupport = CMSSPipeSupportCategory.SolidPipeSupport;
                                    }
                                    break;

                                case "Definition":
                                    strDefinitionFile = sectionChild.InnerText;
                                    break;

                                case "Plugin":
                                    XmlNode nodeAttribPlugin = null;
                                    // A Plugin without an ID is ignored together with its Assembly
                                    // and CodeBehind children; a CodeBehind without Language
                                    // throws.
                                    nodeAttribPlugin = sectionChild.Attributes.GetNamedItem("ID");
                                    if (nodeAttribPlugin != null)
                                    {
                                        strPluginID = nodeAttribPlugin.Value.Trim();

                                        foreach (XmlNode plugin in sectionChild.ChildNodes)
                                        {
                                            entryName = plugin.Name;

                                            switch (entryName)
                                            {
                                                case "Assembly":
                                                    strPluginAssemblyName = plugin.InnerText.Trim();
                                                    break;

                                                case "CodeBehind":
                                                    strCodeBehindFileName = plugin.InnerText.Trim();
                                                    strCodeBehindLanguage = plugin.Attributes.GetNamedItem("Language").Value.Trim();
                                                    break;

                                                default:
                                                    break;
                                            }
                                        }
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                        SCSLocalConvention localconvention = null;

                        // Uses the STRUCT_CROSS_PipeSupport convention when supplied; otherwise
                        // properties get a null convention.
                        if (localConvention != null && localConvention.ContainsKey("STRUCT_CROSS_PipeSupport"))
                            localconvention = localConvention["STRUCT_CROSS_PipeSupport"];

                        CMSSPipeSupportTemplate CMSSPipeSupportTemplate = CreatePipeSupportTemplateFromFile(configData,
                        strParent_PipeSupportMaster,
                        pipeSupportMasterCollection,
                        strUnitSystem, localconvention, strCulture,
                        strDefinitionFile, categoryPipeSupport);
                        // A definition file that cannot be read, or has no ID, skips this entry
                        // silently instead of failing the load.
                        if (null == CMSSPipeSupportTemplate)
                        {
                            continue;
                        }

                        if (!string.IsNullOrEmpty(strLargeIcon))
                        {
                            CMSSPipeSupportTemplate.IconLarge = strLargeIcon;
                        }
                        else
                        {
                            CMSSPipeSupportTemplate.IconLarge = string.Empty;
                        }

                        if (!string.IsNullOrEmpty(strSmallIcon))
                        {
                            CMSSPipeSupportTemplate.IconSmall = strSmallIcon;
                        }
                        else
                        {
                            CMSSPipeSupportTemplate.IconSmall = string.Empty;
                        }

                        // Values from the list file replace anything the definition set: location,
                        // definition file, plugin, code-behind, master, unit system and published
                        // flag.
                        CMSSPipeSupportTemplate.Location = PipeSupportTemplates.TemplateDir;
                        CMSSPipeSupportTemplate.DefinitionFile = strDefinitionFile;
                        CMSSPipeSupportTemplate.PluginName = strPluginID;
                        CMSSPipeSupportTemplate.PluginAssemblyName = strPluginAssemblyName;
                        CMSSPipeSupportTemplate.CodeBehindFileName = strCodeBehindFileName;
                        CMSSPipeSupportTemplate.CodeBehindLanguage = strCodeBehindLanguage;
                        CMSSPipeSupportTemplate.PipeSupportMasterID = strParent_PipeSupportMaster;
                        CMSSPipeSupportTemplate.UnitSystem = strUnitSystem;
                        CMSSPipeSupportTemplate.IsPublished = isPublished;
                        CMSSPipeSupportTemplate.Location = PipeSupportTemplates.TemplateDir;

                        if (localSectionTemplates.ContainsKey(strSectionTemplateID))
                        {
                            CMSSPipeSupportTemplate.DisplayName = localSectionTemplates[strSectionTemplateID][0].Trim();
                            string strDescription = localSectionTemplates[strSectionTemplateID][1];
                            if (!string.IsNullOrEmpty(strDescription))
                            {
                                CMSSPipeSupportTemplate.Description = strDescription;
                            }
                        }
                        // An entry whose list ID differs from the ID inside its definition file is
                        // dropped without error.
                        if (strSectionTemplateID == CMSSPipeSupportTemplate.ID)
                        {
                            PipeSupportTemplates.Add(CMSSPipeSupportTemplate.ID, CMSSPipeSupportTemplate);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
                status = false;
            }
            return status;
        }

        /// <summary>
        /// Builds one pipe support template. All properties of the named master are copied in
        /// first, tagged Geometric and PipeSupportMasterProperty. Each Property of the definition
        /// then either updates the copied property with the same ID, tagging it overridden, or is
        /// added and tagged TemplateProperty. Returns null when the file cannot be read or has no
        /// PipeSupportTemplate with an ID.
        /// </summary>
        private CMSSPipeSupportTemplate CreatePipeSupportTemplateFromFile(ScoreConfigData configData, string strParentPipeSupportMaster,
        CMSSPipeSupportMasterCollection pipeSupportMasterCollection, string unitSystem, SCSLocalConvention localConvention,
        string strCulture,
        string strFilePathName,
        CMSSPipeSupportCategory category)
        {
            string strFilePath = configData.PipeSupportTemplateDir + strFilePathName;
            string strTranskitFilepath = configData.PipeSupportTemplateDir + "Transkit\\" + strCulture + "\\" + strFilePathName;

            Dictionary<string, string[]> localProperties = new Dictionary<string, string[]>();

            // load local xml
            XmlDocument documentLocalProperty = CreateXmlDocument();
            try
            {
                documentLocalProperty.Load(strTranskitFilepath);


                foreach (XmlNode Property in documentLocalProperty.GetElementsByTagName("Property"))
                {
                    string[] strobjLocalProeprty = new string[2];
                    strobjLocalProeprty[0] = Property.Attributes["name"].Value.Trim();
                    strobjLocalProeprty[1] = Property.InnerText.Trim();
                    localProperties.Add(Property.Attributes["ID"].Value, strobjLocalProeprty);
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            // load normal xml
            CMSSPipeSupportTemplate sectionTemplate = null;
            XmlDocument document = CreateXmlDocument();
            try
            {
                document.Load(strFilePath);
                if (!String.IsNullOrEmpty(document.DocumentElement.Name))
                {
                    string strSectionTemplateID = String.Empty;
                    string strGeoUnit = string.Empty;

                    XmlNodeList sectionNodes = document.GetElementsByTagName("PipeSupportTemplate");

                    if (sectionNodes.Count > 0)
                    {
                        XmlNode node = sectionNodes[0].Attributes.GetNamedItem("ID");
                        // GeoUnit is optional and stays empty when absent.
                        XmlNode node2 = sectionNodes[0].Attributes.GetNamedItem("GeoUnit");
                        if (node2 != null)
                        {
                            strGeoUnit = node2.Value;
                        }
                        if (node != null)
                        {
                            strSectionTemplateID = node.Value;

                            //Create new SectionTemplate with default
                            sectionTemplate = new CMSSPipeSupportTemplate(strSectionTemplateID, category);
                            sectionTemplate.GeometricUnit = strGeoUnit;

                            // An empty or unknown master ID copies nothing, leaving only the
                            // definition file's properties.
                            if (pipeSupportMasterCollection.ContainsKey(strParentPipeSupportMaster))
                            {
                                foreach (SCSProperty objProperty in pipeSupportMasterCollection[strParentPipeSupportMaster].Properties.Values)
                                {
                                    // Each master property is added through AddProperty, and the
                                    // tags are set on the property it returns.
                                    SCSProperty temp = sectionTemplate.Properties.AddProperty(null, objProperty, null);
                                    temp.Category = SCSPropertyCategory.Geometric;
                                    temp.SetAttribute("PipeSupportMasterProperty", string.Empty);
                                }
                            }

                            foreach (XmlNode nodeProperty in document.GetElementsByTagName("Property"))
                            {
                                SCSProperty objProperty = SCSProperty.CreateFromXml(unitSystem, localConvention, nodeProperty as XmlElement);

                                if (objProperty != null)
                                {
                                    if (localProperties.ContainsKey(objProperty.ID))
                                    {
                                        objProperty.DisplayName = localProperties[objProperty.ID][0].Trim();
                                        string strDescription = localProperties[objProperty.ID][1];
                                        if (!string.IsNullOrEmpty(strDescription))
                                        {
                                            objProperty.Description = strDescription;
                                        }
                                    }
                                    // A matching ID means the definition redefines a master
                                    // property; UpdateProperty applies the new definition and the
                                    // overridden tag marks it.
                                    if (sectionTemplate.Properties.ContainsKey(objProperty.ID))
                                    {
                                        SCSProperty temp = sectionTemplate.Properties[objProperty.ID];
                                        temp.UpdateProperty(objProperty);
                                        temp.SetAttribute(SCSProperty.OverriddenPropertyAttribute, string.Empty);
                                    }
                                    else
                                    {
                                        sectionTemplate.Properties.Add(objProperty.ID, objProperty);

                                        sectionTemplate.Properties[objProperty.ID].SetAttribute(
                                            "TemplateProperty", string.Empty);
                                    }

                                    
                                }
                            }
                            // IgnoreStockProperty elements anywhere in the file add their
                            // untrimmed text to the template's ignore list.
                            foreach (XmlNode ignoreProperty in document.GetElementsByTagName("IgnoreStockProperty"))
                            {
                                sectionTemplate.IgnoreStockProperty.Add(ignoreProperty.InnerText);
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            return sectionTemplate;
        }

        /// <summary>
        /// Loads pipe support types, with localized names from the Transkit copy. Each type's
        /// Template text must name a loaded pipe support template; types whose template is not
        /// found are dropped without error. Returns false if the main file or an entry throws,
        /// keeping types added before.
        /// </summary>
        public bool LoadPipeSupportTypes(ScoreConfigData configData, string strCulture, SCSMaterialTypeCollection materialTypeList,
                CMSSPipeSupportTemplateCollection pipeSUpportTemplateList, SCSTablePropertyTypeCollection tablePropertyTypeList,
            ref CMSSPipeSupportTypeCollection pipeSupportTypes, SCSFilter filter)
        {
            string strFileName = configData.DataDir + configData.PipeSupportTypeFile;
            string strTranskitFileName = configData.DataDir + "Transkit\\" + strCulture + "\\" + configData.PipeSupportTypeFile;

            Dictionary<string, string[]> localPipeSupportType = new Dictionary<string, string[]>();

            XmlDocument documentLocalST = CreateXmlDocument();
            try
            {
                documentLocalST.Load(strTranskitFileName);
                foreach (XmlNode nodePipeSupportType in documentLocalST.GetElementsByTagName("PipeSupportType"))
                {
                    string[] strSTValue = new string[2];
                    strSTValue[0] = nodePipeSupportType.Attributes["name"].Value.Trim();
                    strSTValue[1] = nodePipeSupportType.InnerText.Trim();
                    localPipeSupportType.Add(nodePipeSupportType.Attributes["ID"].Value, strSTValue);
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }


            XmlDocument document = CreateXmlDocument();
            try
            {
                document.Load(strFileName);

                if (!String.IsNullOrEmpty(document.DocumentElement.Name))
                {
                    foreach (XmlNode nodePipeSupportType in document.GetElementsByTagName("PipeSupportType"))
                    {
                        // ID and Published are both required. A missing Published attribute throws
                        // and ends the load; an empty one leaves the type unpublished.
                        CMSSPipeSupportType pipesupporttype = new CMSSPipeSupportType(nodePipeSupportType.Attributes["ID"].Value, tablePropertyTypeList);
                        if (!string.IsNullOrEmpty(nodePipeSupportType.Attributes["Published"].Value.ToString()))
                        {
                            pipesupporttype.IsPublished = Convert.ToBoolean(nodePipeSupportType.Attributes["Published"].Value.ToString());
                        }
                        foreach (XmlNode nodePipeSupportValue in nodePipeSupportType.ChildNodes)
                        {
                            string entryName = nodePipeSupportValue.Name;
                            switch (entryName)
                            {
                                case "QueryCondition":
                                    pipesupporttype.SpecialCondition = nodePipeSupportValue.InnerText;
                                    break;
                                case "Template":
                                    CMSSPipeSupportTemplate CMSSPipeSupportTemplate = null;
                                    // TryGetValue leaves the template null for an unknown ID, and
                                    // a null template keeps the type out of the collection below.
                                    pipeSUpportTemplateList.InnerCollection.TryGetValue(nodePipeSupportValue.InnerText, out CMSSPipeSupportTemplate);

                                    pipesupporttype.Template = CMSSPipeSupportTemplate;

                                    break;
                                case "DBTableName":
                                    pipesupporttype.DBTableName = nodePipeSupportValue.InnerText;
                                    break;
                                case "DBConnection":
                                    pipesupporttype.DBConnectionName = nodePipeSupportValue.InnerText;
                                    break;
                                case "DefaultMaterialType":
                                    pipesupporttype.AssociatedMaterialTypeID = nodePipeSupportValue.InnerText;
                                    break;
                                case "DefaultMaterial":
                                    pipesupporttype.DefaultMaterialID = nodePipeSupportValue.InnerText;
                                    break;
                                case "DesignationPattern":
                                    pipesupporttype.DesignationPattern = nodePipeSupportValue.InnerText;
                                    break;
                                case "ApplicableMaterials":
                                    // ApplicableMaterials is a comma-separated list stored item by
                                    // item without trimming, so "S1, S2" stores "S1" and " S2".
                                    string strMaterials = nodePipeSupportValue.InnerText;
                                    if (string.IsNullOrEmpty(strMaterials))
                                        break;
                                    string[] materials = strMaterials.Split(',');
                                    for (int j = 0; j < materials.Length; ++j)
                                    {
                                        pipesupporttype.ApplicableMaterials.Add(materials[j]);
                                    }
                                    break;
                                case "ExtendedProperties":
                                    foreach (XmlNode property in nodePipeSupportValue.ChildNodes)
                                    {
                                        pipesupporttype.AddProperty(property.Name, property.InnerText);
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }

                        if (localPipeSupportType.ContainsKey(pipesupporttype.ID))
                        {
                            pipesupporttype.DisplayName = localPipeSupportType[pipesupporttype.ID][0].Trim();
                            string strDescription = localPipeSupportType[pipesupporttype.ID][1];
                            if (!string.IsNullOrEmpty(strDescription))
                            {
                                pipesupporttype.Description = strDescription;
                            }
                        }

                        if (pipesupporttype.Template != null)
                        {
                            pipeSupportTypes.Add(pipesupporttype.ID, pipesupporttype);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Loads pipe support masters much as LoadShapes loads shapes: from a Definition file, by
        /// copying a Parent declared earlier, or empty. Filtering differs: when the filter has
        /// units, every master with a Parent is excluded and every base master is kept. A master
        /// that comes back null is skipped instead of ending the load.
        /// </summary>
        private bool LoadPipeSupportMasters(ScoreConfigData configData, string strCulture, ref CMSSPipeSupportMasterCollection pipeSupports, SCSFilter filter)
        {

            bool status = true;

            string strFileName = configData.DataDir + configData.PipeSupportMasterFile;

            string strTranskitFileName = configData.DataDir + "Transkit\\" + strCulture + "\\" + configData.PipeSupportMasterFile;

            Dictionary<string, string[]> localPipeSupports = new Dictionary<string, string[]>();

            XmlDocument documentLocalShapes = CreateXmlDocument();
            try
            {
                documentLocalShapes.Load(strTranskitFileName);

                foreach (XmlNode PipeSupport in documentLocalShapes.GetElementsByTagName("PipeSupport"))
                {
                    string[] localPipeSupport = new string[2];
                    localPipeSupport[0] = PipeSupport.Attributes["name"].Value.Trim();
                    localPipeSupport[1] = PipeSupport.InnerText.Trim();
                    localPipeSupports.Add(PipeSupport.Attributes["ID"].Value, localPipeSupport);
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            XmlDocument document = CreateXmlDocument();
            try
            {
                document.Load(strFileName);

                foreach (XmlNode PipeSupport in document.GetElementsByTagName("PipeSupportMaster"))
                {
                    string strDefaultTemplate = string.Empty;
                    string strParentID = string.Empty;
                    bool isPublished = false;

                    string strPipeSupportID = PipeSupport.Attributes["ID"].Value.Trim();

                    // Published is required here; without it the attribute indexer yields null and
                    // the load ends.
                    if (!string.IsNullOrEmpty(PipeSupport.Attributes["Published"].Value.ToString()))
                    {
                        isPublished = Convert.ToBoolean(PipeSupport.Attributes["Published"].Value.Trim());
                    }

                    XmlNode nodeAttribute = PipeSupport.Attributes.GetNamedItem("DefaultTemplate");
                    if (nodeAttribute != null)
                    {
                        strDefaultTemplate = nodeAttribute.Value;
                    }

                    XmlNode nodeParent = PipeSupport.Attributes.GetNamedItem("Parent");
                    if (nodeParent != null)
                    {
                        strParentID = nodeParent.Value;
                    }

                    if (string.Empty != strPipeSupportID)
                    {
                        bool isAdd = true;
                        if (filter != null && filter.FilterUnits.Count() > 0)
                        {
                            if (!string.IsNullOrEmpty(strParentID))
                            {
                                isAdd = false;
                            }
                        }

                        if (isAdd)
                        {
                            //Get filename
                            string strFilePathName = string.Empty;
                            foreach (object nodeObject in PipeSupport.ChildNodes)
                            {
                                string iName = (nodeObject as XmlNode).Name;
                                if (iName == "Definition")
                                {
                                    strFilePathName = PipeSupport.InnerText;
                                }
                            }


                            CMSSPipeSupportMaster scsPipeSupport = null;
                            // Parent takes precedence over a definition file, as for shapes.
                            if (string.IsNullOrEmpty(strFilePathName) && string.IsNullOrEmpty(strParentID))
                            {
                                scsPipeSupport = new CMSSPipeSupportMaster();
                            }
                            else if (!string.IsNullOrEmpty(strParentID))
                            {
                                scsPipeSupport = CreatePipeSupportMasterFromParent(strParentID, pipeSupports);
                            }
                            else
                            {
                                scsPipeSupport = CreatePipeSupportMasterFromFile(configData, strCulture, strFilePathName);
                            }
                            // A null master, from an unreadable definition or a parent not loaded
                            // yet, is skipped and the loop continues.
                            if (null == scsPipeSupport)
                            {
                                continue;
                            }

                            scsPipeSupport.ID = strPipeSupportID;
                            scsPipeSupport.DefaultTemplate = strDefaultTemplate;
                            scsPipeSupport.IsPublished = isPublished;
                            scsPipeSupport.PaterntShapID = strParentID;
                            if (localPipeSupports.ContainsKey(strPipeSupportID))
                            {
                                scsPipeSupport.DisplayName = localPipeSupports[strPipeSupportID][0].ToString();
                                scsPipeSupport.Description = localPipeSupports[strPipeSupportID][1].ToString();
                            }

                            pipeSupports.Add(strPipeSupportID, scsPipeSupport);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
                status = false;
            }
            return status;
        }

        /// <summary>
        /// Reads one pipe support master from the master folder, with localized property names from
        /// its Transkit copy. Only the first PipeSupportMaster element supplies the ID. Every
        /// Property element in the file, at any depth, is added. Returns null when the file cannot
        /// be read or has no PipeSupportMaster with an ID.
        /// </summary>
        private CMSSPipeSupportMaster CreatePipeSupportMasterFromFile(ScoreConfigData configData, string strCulture, string strFilePathName)
        {
            string strFilePath = configData.PipeSupportMasterDir + strFilePathName;
            string strTranskitFilepath = configData.PipeSupportMasterDir + "Transkit\\" + strCulture + "\\" + strFilePathName;

            Dictionary<string, string[]> localProperties = new Dictionary<string, string[]>();

            // load local xml
            XmlDocument documentLocalProperty = CreateXmlDocument();
            try
            {
                documentLocalProperty.Load(strTranskitFilepath);

                foreach (XmlNode Property in documentLocalProperty.GetElementsByTagName("Property"))
                {
                    string[] strobjLocalProeprty = new string[2];
                    strobjLocalProeprty[0] = Property.Attributes["name"].Value.Trim();
                    strobjLocalProeprty[1] = Property.InnerText.Trim();
                    localProperties.Add(Property.Attributes["ID"].Value, strobjLocalProeprty);
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            // load normal xml
            CMSSPipeSupportMaster PipeSupport = null;
            XmlDocument document = CreateXmlDocument();
            try
            {
                document.Load(strFilePath);
                if (!string.IsNullOrEmpty(document.DocumentElement.Name))
                {
                    // assumes that file contains one root element, if not other root elements will be ignored
                    XmlNodeList pipeSupportNodes = document.GetElementsByTagName("PipeSupportMaster");
                    if (pipeSupportNodes.Count > 0)
                    {
                        XmlNode node = pipeSupportNodes[0].Attributes.GetNamedItem("ID");
                        if (node != null)
                        {
                            //formation must be "cold" or "hot"
                            // If not given assume default value of hot
                            XmlNode node1 = pipeSupportNodes[0].Attributes.GetNamedItem("formation");

                            string strPipeSupportID = node.Value;
                            // Only the exact lower-case value cold selects the constructor taking
                            // true; any other value, or no attribute, uses the default
                            // constructor.
                            if (node1 != null && string.Compare(node1.Value, "cold", false, CultureInfo.InvariantCulture) == 0)
                            {
                                PipeSupport = new CMSSPipeSupportMaster(true);
                                PipeSupport.ID = strPipeSupportID;
                            }
                            else
                            {
                                PipeSupport = new CMSSPipeSupportMaster();
                                PipeSupport.ID = strPipeSupportID;
                            }
                            foreach (XmlNode nodeProperty in document.GetElementsByTagName("Property"))
                            {
                                // Master properties are created with no unit system and no local
                                // convention.
                                SCSProperty objProperty = SCSProperty.CreateFromXml(string.Empty, null, nodeProperty as XmlElement);

                                if (objProperty != null)
                                {
                                    if (localProperties.ContainsKey(objProperty.ID))
                                    {
                                        objProperty.DisplayName = localProperties[objProperty.ID][0].Trim();
                                        string strDescription = localProperties[objProperty.ID][1];
                                        if (!string.IsNullOrEmpty(strDescription))
                                        {
                                            objProperty.Description = strDescription;
                                        }
                                    }
                                    PipeSupport.Properties.Add(objProperty.ID, objProperty);
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            return PipeSupport;
        }

        /// <summary>
        /// Returns null when the parent is not loaded yet. Otherwise returns a new master holding
        /// the parent's properties, which the caller then gives its own ID, flags and names.
        /// </summary>
        private CMSSPipeSupportMaster CreatePipeSupportMasterFromParent(string parentID, CMSSPipeSupportMasterCollection pipeSupports)
        {
            CMSSPipeSupportMaster result = null;
            if (pipeSupports.ContainsKey(parentID))
            {
                result = new CMSSPipeSupportMaster();
                CMSSPipeSupportMaster parent = pipeSupports[parentID];
                foreach (SCSProperty p in parent.Properties.Values)
                {
                    result.Properties.AddProperty(null, p, null);     //p.clone will create a new instance.
                }
            }
            return result;
        }

        /// <summary>
        /// Reads the material template list. Each entry names a definition file and an optional
        /// plugin, and CreateMaterialTemplateFromFile builds the template from that file. The
        /// STRUCT_MATERIAL convention is used when the supplied definitions contain one. Returns
        /// false if the list file or any entry throws, keeping templates added before.
        /// </summary>
        private bool LoadMaterialTemplates(ScoreConfigData configData, string currentCulture, SCSLocalConventionDefinitions localConvention,
            ref SCSMaterialTemplateCollection MaterialTemplates, SCSFilter filter)
        {
            string strMaterialTemplateFile = configData.DataDir + configData.MaterialtemplateDefFile;
            string strTranskitMaterialTemplateFile = configData.DataDir + "Transkit\\" + currentCulture + "\\" + configData.MaterialtemplateDefFile;

            bool status = true;

            Dictionary<string, string[]> localMaterialTemplates = new Dictionary<string, string[]>();

            XmlDocument documentLocalMaterialTemplates = CreateXmlDocument();
            try
            {
                documentLocalMaterialTemplates.Load(strTranskitMaterialTemplateFile);

                foreach (XmlNode Material in documentLocalMaterialTemplates.GetElementsByTagName("MaterialTemplate"))
                {
                    string[] LocalMaterial = new string[2];
                    LocalMaterial[0] = Material.Attributes["name"].Value.Trim();
                    LocalMaterial[1] = Material.InnerText.Trim();
                    localMaterialTemplates.Add(Material.Attributes["ID"].Value, LocalMaterial);
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            XmlDocument document = CreateXmlDocument();
            try
            {
                document.Load(strMaterialTemplateFile);

                if (!String.IsNullOrEmpty(document.DocumentElement.Name))
                {

                    XmlNodeList materialNodes = document.GetElementsByTagName("MaterialTemplate");
                    XmlNode node = null;

                    foreach (XmlNode MaterialTemplate in materialNodes)
                    {
                        string srtMaterialTemplateID = string.Empty;

                        string strPluginID = string.Empty;
                        string strPluginAssemblyName = string.Empty;
                        string strCodeBehindFileName = string.Empty;
                        string strCodeBehindLanguage = string.Empty;
                        string strDefinitionFile = string.Empty;

                        node = MaterialTemplate.Attributes.GetNamedItem("ID");
                        // The template takes its ID from its definition file. This list ID is
                        // read, but localized names are matched on the definition's ID.
                        if (node != null)
                            srtMaterialTemplateID = node.InnerText;

                        foreach (XmlNode MaterialTemplateChild in MaterialTemplate.ChildNodes)
                        {
                            string entryName = MaterialTemplateChild.Name;
                            switch (entryName)
                            {
                                case "Definition":
                                    strDefinitionFile = MaterialTemplateChild.InnerText;
                                    break;

                                case "Plugin":
                                    // Plugin requires an ID and CodeBehind a Language attribute;
                                    // either missing throws and ends the load.
                                    strPluginID = MaterialTemplateChild.Attributes.GetNamedItem("ID").Value.ToString();

                                    foreach (XmlNode plugin in MaterialTemplateChild.ChildNodes)
                                    {
                                        entryName = plugin.Name;
                                        switch (entryName)
                                        {
                                            case "Assembly":
                                                strPluginAssemblyName = plugin.InnerText;
                                                break;

                                            case "CodeBehind":
                                                strCodeBehindLanguage = plugin.Attributes.GetNamedItem("Language").Value.ToString();
                                                strCodeBehindFileName = plugin.InnerText;
                                                break;

                                            default:
                                                break;
                                        }
                                    }
                                    break;
                            }
                        }

                        SCSLocalConvention localconvention = null;

                        if (localConvention != null && localConvention.ContainsKey("STRUCT_MATERIAL"))
                            localconvention = localConvention["STRUCT_MATERIAL"];

                        // Called with an empty unit system. A definition that cannot be read
                        // returns null, and the next line throws, ending the load with false.
                        SCSMaterialTemplate scsMaterialTemplate = CreateMaterialTemplateFromFile(configData, string.Empty, localconvention, currentCulture, strDefinitionFile);

                        scsMaterialTemplate.PluginAssemblyName = strPluginAssemblyName;
                        // Location is taken from the collection's TemplateDir, which
                        // GetScoreDatabase sets from MaterialTemplateDir before loading.
                        scsMaterialTemplate.Location = MaterialTemplates.TemplateDir;
                        scsMaterialTemplate.PluginName = strPluginID;
                        scsMaterialTemplate.CodeBehindFileName = strCodeBehindFileName;
                        scsMaterialTemplate.CodeBehindLanguage = strCodeBehindLanguage;

                        if (localMaterialTemplates.ContainsKey(scsMaterialTemplate.ID))
                        {
                            scsMaterialTemplate.DisplayName = localMaterialTemplates[scsMaterialTemplate.ID][0].Trim();
                            string strDescription = localMaterialTemplates[scsMaterialTemplate.ID][1];
                            if (!string.IsNullOrEmpty(strDescription))
                            {
                                scsMaterialTemplate.Description = strDescription;
                            }
                        }

                        MaterialTemplates.Add(scsMaterialTemplate.ID, scsMaterialTemplate);
                    }
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
                status = false;
            }

            return status;
        }

        /// <summary>
        /// Loads material types, with localized names from the Transkit copy. A type is added only
        /// when its Template text names a loaded material template and, if a filter is given,
        /// IsMaterialTypeRequired accepts it. Returns false if the main file or an entry throws,
        /// keeping types added before.
        /// </summary>
        public bool LoadMaterialTypes(ScoreConfigData configData, string currentCulture, SCSMaterialTemplateCollection materialTemplateList,
            SCSTablePropertyTypeCollection tablePropertyTypeList, ref SCSMaterialTypeCollection materialTypes, SCSFilter filter)
        {
            string strMaterialTypeFile = configData.DataDir + configData.MaterialTypeDefFile;
            string strTranskitMaterialTypeFile = configData.DataDir + "Transkit\\" + currentCulture + "\\" + configData.MaterialTypeDefFile;

            bool status = true;

            Dictionary<string, string[]> localMaterialType = new Dictionary<string, string[]>();

            XmlDocument documentLocalSC = CreateXmlDocument();
            try
            {
                documentLocalSC.Load(strTranskitMaterialTypeFile);
                foreach (XmlNode nodeSectionConstant in documentLocalSC.GetElementsByTagName("MaterialType"))
                {
                    string[] strSCValue = new string[2];
                    strSCValue[0] = nodeSectionConstant.Attributes["name"].Value.Trim();
                    strSCValue[1] = nodeSectionConstant.InnerText.Trim();
                    localMaterialType.Add(nodeSectionConstant.Attributes["ID"].Value, strSCValue);
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            XmlDocument document = CreateXmlDocument();
            try
            {
                document.Load(strMaterialTypeFile);

                if (!String.IsNullOrEmpty(document.DocumentElement.Name))
                {


                    foreach (XmlNode MaterialType in document.GetElementsByTagName("MaterialType"))
                    {
                        //Create new MaterialType
                        string strProperty;

                        // Each type gets the table property types; its ID attribute is required.
                        SCSMaterialType materialType = new SCSMaterialType(tablePropertyTypeList);

                        strProperty = MaterialType.Attributes["ID"].Value;

                        materialType.ID = strProperty;

                        foreach (XmlNode MaterialProperties in MaterialType.ChildNodes)
                        {
                            string entryName = MaterialProperties.Name;
                            switch (entryName)
                            {
                                case "Template":
                                    // Looked up by the element's text among the loaded material
                                    // templates; a type whose lookup gives null is not added
                                    // below.
                                    materialType.Template = materialTemplateList[MaterialProperties.InnerText];
                                    break;
                                case "DBTableName":
                                    materialType.DBTableName = MaterialProperties.InnerText;
                                    break;
                                case "DensityTableName":
                                    // DensityTableName and dependency entries share
                                    // DetailTableInfo, keyed by "DensityTableName" or by each
                                    // dependency's ID.
                                    materialType.DetailTableInfo.Add("DensityTableName", MaterialProperties.InnerText);
                                    break;
                                case "DBConnection":
                                    materialType.DBConnectionName = MaterialProperties.InnerText;
                                    break;
                                case "DependencyDefinition":
                                    {
                                        foreach (XmlNode dependency in MaterialProperties.ChildNodes)
                                        {
                                            // A dependency without an ID attribute throws and ends
                                            // the load.
                                            string templateID = dependency.Attributes.GetNamedItem("ID").Value;
                                            materialType.DetailTableInfo.Add(templateID, (dependency.InnerText));
                                        }

                                    }
                                    break;

                                case "ExtendedProperties":
                                    foreach (XmlNode property in MaterialProperties.ChildNodes)
                                    {
                                        // Extended properties are stored under each child's
                                        // element name with its text.
                                        materialType.AddProperty(property.Name, property.InnerText);
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }




                        if (localMaterialType.ContainsKey(materialType.ID))
                        {
                            materialType.DisplayName = localMaterialType[materialType.ID][0].Trim();
                            string strDescription = localMaterialType[materialType.ID][1];
                            if (!string.IsNullOrEmpty(strDescription))
                            {
                                materialType.Description = strDescription;
                            }
                        }
                        if (materialType.Template != null)
                        {
                            // Without a filter, every type with a template is added.
                            if (filter == null || (filter != null && filter.IsMaterialTypeRequired(materialType)))
                            {
                                materialTypes.Add(materialType.ID, materialType);
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
                status = false;
            }
            return status;
        }

        /// <summary>
        /// Reads the section template list. Each entry names a definition file, a parent shape and
        /// an optional plugin; CreateSectionTemplateFromFile builds the template, seeded with that
        /// shape's properties. A template whose list ID matches its definition ID is registered
        /// with its shape. If the shape does not accept it, it is still added when unpublished but
        /// dropped when published. Returns false if the list file or any entry throws.
        /// </summary>
        public bool LoadSectionTemplates(ScoreConfigData configData, string strCulture, SCSLocalConventionDefinitions localConvention,
            ref SCSShapeCollection shapeCollection, ref SCSSectionTemplateCollection SectionTemplates, SCSFilter filter)
        {
            string strFileName = configData.DataDir + configData.SectionTemplateFile;

            string strTranskitFileName = configData.DataDir +"Transkit\\"+ strCulture + "\\" + configData.SectionTemplateFile;

            bool status = true;
            //SectionTemplatename   #SectionTemplate name
            Dictionary<string, string[]> localSectionTemplates = new Dictionary<string, string[]>();

            XmlDocument documentLocalSectionTemplate = CreateXmlDocument();
            try
            {
                documentLocalSectionTemplate.Load(strTranskitFileName);
                foreach (XmlNode SectionTemplate in documentLocalSectionTemplate.GetElementsByTagName("SectionTemplate"))
                {
                    string[] localSection = new string[2];
                    localSection[0] = SectionTemplate.Attributes["name"].Value.Trim();
                    localSection[1] = SectionTemplate.InnerText.Trim();
                    localSectionTemplates.Add(SectionTemplate.Attributes["ID"].Value, localSection);
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            XmlDocument document = CreateXmlDocument();
            try
            {
                document.Load(strFileName);
                if (!String.IsNullOrEmpty(document.DocumentElement.Name))
                {
                    XmlNodeList sectionTemplates = document.GetElementsByTagName("SectionTemplate");
                    XmlNode node = null;

                    foreach (XmlNode sectionTemplate in sectionTemplates)
                    {
                        string strSectionTemplateID = string.Empty;
                        string strParentShapeID = string.Empty;
                        string strLargeIcon = string.Empty;
                        string strSmallIcon = string.Empty;
                        string strPluginID = string.Empty;
                        string strPluginAssemblyName = string.Empty;
                        string strCodeBehindFileName = string.Empty;
                        string strCodeBehindLanguage = string.Empty;
                        string strDefinitionFile = string.Empty;
                        string strUnitSystem = string.Empty;
                        bool isPublished = false;

                        node = sectionTemplate.Attributes.GetNamedItem("ID");
                        if (node!=null)
                            strSectionTemplateID = node.InnerText;

                        // Shape names the parent shape whose properties are copied in; empty when
                        // absent.
                        node = sectionTemplate.Attributes.GetNamedItem("Shape");
                        if (node != null)
                            strParentShapeID = node.InnerText;

                        node = sectionTemplate.Attributes.GetNamedItem("LargeIcon");
                        if (node != null)
                            strLargeIcon = node.InnerText;

                        node = sectionTemplate.Attributes.GetNamedItem("SmallIcon");
                        if (node != null)
                            strSmallIcon = node.InnerText;

                        // UnitSystem defaults to USCU and is passed to every property of the
                        // definition.
                        node = sectionTemplate.Attributes.GetNamedItem("UnitSystem");
                        if (node != null)
                            strUnitSystem = node.InnerText;
                        else
                            strUnitSystem = "USCU";

                        node = sectionTemplate.Attributes.GetNamedItem("Published");
                        if (node != null)
                            isPublished = Convert.ToBoolean(node.InnerText);

                        SCSSectionCategory categorySection = SCSSectionCategory.SolidSection;

                        foreach (XmlNode sectionChild in sectionTemplate.ChildNodes)
                        {
                            string entryName = sectionChild.Name;
                            switch (entryName)
                            {
                                case "Category":
                                    // Category text must match OpenThinWalled or ClosedThinWalled
                                    // exactly and case-sensitively; anything else means solid.
                                    if (string.Compare(sectionChild.InnerText, "OpenThinWalled", false, CultureInfo.InvariantCulture) == 0)
                                    {
                                        categorySection = SCSSectionCategory.OpenThinWalledSection;
                                    }
                                    else if (string.Compare(sectionChild.InnerText, "ClosedThinWalled", false, CultureInfo.InvariantCulture) == 0)
                                    {
                                        categorySection = SCSSectionCategory.ClosedThinWalled;
                                    }
                                    else
                                    {
                                        categorySection = SCSSectionCategory.SolidSection;
                                    }
                                    break;

                                case "Definition":
                                    strDefinitionFile = sectionChild.InnerText;
                                    break;

                                case "Plugin":
                                    XmlNode nodeAttribPlugin = null;
                                    // A Plugin without an ID is ignored with its children; a
                                    // CodeBehind without Language throws and ends the load.
                                    nodeAttribPlugin = sectionChild.Attributes.GetNamedItem("ID");
                                    if (nodeAttribPlugin != null)
                                    {
                                        strPluginID = nodeAttribPlugin.Value.Trim();

                                        foreach (XmlNode plugin in sectionChild.ChildNodes)
                                        {
                                            entryName = plugin.Name;

                                            switch (entryName)
                                            {
                                                case "Assembly":
                                                    strPluginAssemblyName = plugin.InnerText.Trim();
                                                    break;

                                                case "CodeBehind":
                                                    strCodeBehindFileName = plugin.InnerText.Trim();
                                                    strCodeBehindLanguage = plugin.Attributes.GetNamedItem("Language").Value.Trim();
                                                    break;


                                                default:
                                                    break;
                                            }
                                        }
                                    }
                                    break;

                                default:
                                    break;
                            }
                        }
                        SCSLocalConvention localconvention = null;

                        // Uses the STRUCT_CROSS_SECTION convention when the supplied definitions
                        // contain one.
                        if (localConvention != null && localConvention.ContainsKey("STRUCT_CROSS_SECTION"))
                            localconvention = localConvention["STRUCT_CROSS_SECTION"];

                        // A definition that cannot be read returns null, and the next assignment
                        // throws, ending the load with false; the pipe support loader skips such
                        // entries instead.
                        SCSSectionTemplate CMSSSectionTemplate = CreateSectionTemplateFromFile(configData,
                        strParentShapeID,
                        shapeCollection,
                        strUnitSystem, localconvention, strCulture,
                        strDefinitionFile, categorySection);

                        if (!string.IsNullOrEmpty(strLargeIcon))
                        {
                            CMSSSectionTemplate.IconLarge = strLargeIcon;
                        }
                        else
                        {
                            CMSSSectionTemplate.IconLarge = string.Empty;
                        }

                        if (!string.IsNullOrEmpty(strSmallIcon))
                        {
                            CMSSSectionTemplate.IconSmall = strSmallIcon;
                        }
                        else
                        {
                            CMSSSectionTemplate.IconSmall = string.Empty;
                        }

                        // Values from the list file replace whatever the definition file set.
                        CMSSSectionTemplate.Location = SectionTemplates.TemplateDir;
                        CMSSSectionTemplate.DefinitionFile = strDefinitionFile;
                        CMSSSectionTemplate.PluginName = strPluginID;
                        CMSSSectionTemplate.PluginAssemblyName = strPluginAssemblyName;
                        CMSSSectionTemplate.CodeBehindFileName = strCodeBehindFileName;
                        CMSSSectionTemplate.CodeBehindLanguage = strCodeBehindLanguage;
                        CMSSSectionTemplate.ShapeID = strParentShapeID;
                        CMSSSectionTemplate.UnitSystem = strUnitSystem;
                        CMSSSectionTemplate.IsPublished = isPublished;
                        CMSSSectionTemplate.Location = SectionTemplates.TemplateDir;

                        if (localSectionTemplates.ContainsKey(strSectionTemplateID))
                        {
                            CMSSSectionTemplate.DisplayName = localSectionTemplates[strSectionTemplateID][0].Trim();
                            string strDescription = localSectionTemplates[strSectionTemplateID][1];
                            if (!string.IsNullOrEmpty(strDescription))
                            {
                                CMSSSectionTemplate.Description = strDescription;
                            }
                        }
                        if (strSectionTemplateID == CMSSSectionTemplate.ID)
                        {
                            // UpdateSectionTemplateList links this template ID to its shape; true
                            // means the shape accepted it, and the template is added.
                            if (shapeCollection.UpdateSectionTemplateList(CMSSSectionTemplate.ShapeID, CMSSSectionTemplate.ID))
                            {
                                SectionTemplates.Add(CMSSSectionTemplate.ID, CMSSSectionTemplate);
                            }
                            else   //if the shape is not found, and the custom section Template does not explictily define the shape. Then add the custom section templates to the section template. 
                            {
                                if (!CMSSSectionTemplate.IsPublished)
                                {
                                    SectionTemplates.Add(CMSSSectionTemplate.ID, CMSSSectionTemplate);

                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
                status = false;
            }
            return status;
        }

        /// <summary>
        /// Loads local convention definitions in one of two formats. If the main file has any
        /// LocalConfigurationV2 element, only those are read; their STRUCT_CROSS_SECTION,
        /// STRUCT_METAL_DECK and STRUCT_BAR_JOIST children each name a definition file for that
        /// subsystem. Otherwise each LocalConfiguration element has one Definition, used for
        /// STRUCT_CROSS_SECTION only. CreateLocalConventionDefFromFile reads each definition file.
        /// </summary>
        public bool LoadLocalCoventions(ScoreConfigData configData, string strCulture, ref SCSLocalConventionCollection localConventions, SCSFilter filter)
        {
            string strFileName = configData.DataDir + configData.LocalConventionFile;

            string strTranskitFileName = configData.DataDir + "Transkit\\" + strCulture + "\\" + configData.LocalConventionFile;

            bool status = true;

            Dictionary<string, string[]> localLCs = new Dictionary<string, string[]>();

            XmlDocument documentLocal = CreateXmlDocument();
            try
            {
                documentLocal.Load(strTranskitFileName);
                // Localized names come from LocalConfigurationV2 entries, falling back to
                // LocalConfiguration entries only when the Transkit file has none of the former.
                XmlNodeList nodeList = documentLocal.GetElementsByTagName("LocalConfigurationV2");
                foreach (XmlNode lc in nodeList)
                {
                    string[] localLC = new string[2];
                    localLC[0] = lc.Attributes["name"].Value.Trim();
                    localLC[1] = lc.InnerText.Trim();
                    localLCs.Add(lc.Attributes["ID"].Value, localLC);
                }
                if (nodeList.Count == 0)
                {
                    foreach (XmlNode lc in documentLocal.GetElementsByTagName("LocalConfiguration"))
                    {
                        string[] localLC = new string[2];
                        localLC[0] = lc.Attributes["name"].Value.Trim();
                        localLC[1] = lc.InnerText.Trim();
                        localLCs.Add(lc.Attributes["ID"].Value, localLC);
                    }
                }

            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            XmlDocument document = CreateXmlDocument();
            try
            {
                document.Load(strFileName);
                if (!String.IsNullOrEmpty(document.DocumentElement.Name))
                {
                    XmlNodeList nodeList = document.GetElementsByTagName("LocalConfigurationV2");
                    // Older format: the main file has no LocalConfigurationV2 elements.
                    if (nodeList.Count == 0)
                    {
                        XmlNodeList localConventionNodes = document.GetElementsByTagName("LocalConfiguration");
                        XmlNode node = null;

                        foreach (XmlNode localConvention in localConventionNodes)
                        {
                            string strLocalConvtId = string.Empty;
                            string strProperty = string.Empty;


                            // The ID is read through InnerText, which is the attribute's value; a
                            // missing ID leaves it empty.
                            node = localConvention.Attributes.GetNamedItem("ID");
                            if (node != null)
                                strLocalConvtId = node.InnerText;

                            SCSLocalConventionDefinitions CMSSLocalConvention = new SCSLocalConventionDefinitions();
                            CMSSLocalConvention.ID = strLocalConvtId;

                            string strDefinition = string.Empty;
                            foreach (XmlNode localConvetionChild in localConvention.ChildNodes)
                            {
                                string entryName = localConvetionChild.Name;
                                switch (entryName)
                                {
                                    case "Definition":
                                        strDefinition = localConvetionChild.InnerText;
                                        break;
                                    case "Description":
                                        strProperty = localConvetionChild.InnerText;
                                        break;
                                    default:
                                        break;
                                }
                            }

                            // The Definition file is loaded for the cross-section subsystem only;
                            // a null result simply leaves that subsystem absent.
                            SCSLocalConvention CMSSEngineerConvention = CreateLocalConventionDefFromFile(configData, "STRUCT_CROSS_SECTION", strCulture, strDefinition);
                            if (CMSSEngineerConvention != null)
                            {
                                CMSSLocalConvention.Add("STRUCT_CROSS_SECTION", CMSSEngineerConvention);
                            }

                            if (strLocalConvtId == CMSSLocalConvention.ID)
                            {
                                localConventions.Add(CMSSLocalConvention.ID, CMSSLocalConvention);
                            }
                        }
                    }
                    else
                    {
                        XmlNode node = null;
                        // V2 format: each child named after a subsystem loads its own definition
                        // file, and children with other names are ignored.
                        foreach (XmlNode localConvention in nodeList)
                        {
                            string strLocalConvtId = string.Empty;
                            string strDescription = string.Empty;
                            node = localConvention.Attributes.GetNamedItem("ID");
                            if (node != null)
                                strLocalConvtId = node.InnerText;
                            SCSLocalConventionDefinitions scsLocalConvention = new SCSLocalConventionDefinitions();
                            scsLocalConvention.ID = strLocalConvtId;
                            string strDefinition = string.Empty;
                            foreach (XmlNode localConvetionChild in localConvention.ChildNodes)
                            {
                                switch (localConvetionChild.Name)
                                {
                                    case "STRUCT_CROSS_SECTION":
                                        {
                                            strDefinition = localConvetionChild.InnerText;


                                            SCSLocalConvention csLocalConvention = CreateLocalConventionDefFromFile(configData, "STRUCT_CROSS_SECTION", strCulture, strDefinition);
                                            if (csLocalConvention != null)
                                            {
                                                scsLocalConvention.Add("STRUCT_CROSS_SECTION", csLocalConvention);
                                            }
                                        }
                                        break;
                                    case "STRUCT_METAL_DECK":
                                        {
                                            strDefinition = localConvetionChild.InnerText;


                                            SCSLocalConvention csLocalConvention = CreateLocalConventionDefFromFile(configData, "STRUCT_METAL_DECK", strCulture, strDefinition);
                                            if (csLocalConvention != null)
                                            {
                                                scsLocalConvention.Add("STRUCT_METAL_DECK", csLocalConvention);
                                            }
                                        }
                                        break;
                                    case "STRUCT_BAR_JOIST":
                                        {
                                            strDefinition = localConvetionChild.InnerText;


                                            SCSLocalConvention csLocalConvention = CreateLocalConventionDefFromFile(configData, "STRUCT_BAR_JOIST", strCulture, strDefinition);
                                            if (csLocalConvention != null)
                                            {
                                                scsLocalConvention.Add("STRUCT_BAR_JOIST", csLocalConvention);
                                            }
                                        }
                                        break;
                                    case "Description":
                                        strDescription = localConvetionChild.InnerText;
                                        break;
                                    default:
                                        break;
                                }
                            }
                            // The main file's Description is the default. A non-empty localized
                            // description replaces it, and the localized name becomes DisplayName.
                            scsLocalConvention.Description = strDescription;
                            if (localLCs.ContainsKey(strLocalConvtId))
                            {
                                scsLocalConvention.DisplayName = localLCs[strLocalConvtId][0].Trim();
                                string strLocal = localLCs[scsLocalConvention.ID][1];
                                if (!string.IsNullOrEmpty(strLocal))
                                {
                                    scsLocalConvention.Description = strLocal;
                                }
                            }
                            if (strLocalConvtId == scsLocalConvention.ID)
                            {
                                localConventions.Add(scsLocalConvention.ID, scsLocalConvention);
                            }
                        }

                    }
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
                status = false;
            }
            return status;
        }

        /// <summary>
        /// Builds one material template from a definition file in the material template folder, the
        /// same way antenna templates are built. The first MaterialTemplate element supplies the
        /// ID. All Property elements are read, with repeated IDs updating earlier properties.
        /// VerificationTable or VariablePropertyTable attributes load detail templates from the
        /// Variable subfolder recursively. Returns null when the file cannot be read or lacks a
        /// MaterialTemplate with an ID.
        /// </summary>
        private SCSMaterialTemplate CreateMaterialTemplateFromFile(ScoreConfigData configData, string unitSystem, SCSLocalConvention localConvention, string strCulture,
                        string strFilePathName)
        {
            string strFilePath = configData.MaterialTemplateDir + strFilePathName;
            // The localized copy lives at MaterialTemplateDir\Transkit\<culture>\ plus the same
            // relative name; for a detail file that name includes Variable\.
            string strTranskitFilepath = configData.MaterialTemplateDir + "Transkit\\" + strCulture + "\\" + strFilePathName;

            Dictionary<string, string[]> localProperties = new Dictionary<string, string[]>();

            // load local xml
            XmlDocument documentLocalProperty = CreateXmlDocument();
            try
            {
                documentLocalProperty.Load(strTranskitFilepath);

                foreach (XmlNode Property in documentLocalProperty.GetElementsByTagName("Property"))
                {
                    string[] strobjLocalProeprty = new string[2];
                    strobjLocalProeprty[0] = Property.Attributes["name"].Value.Trim();
                    strobjLocalProeprty[1] = Property.InnerText.Trim();
                    localProperties.Add(Property.Attributes["ID"].Value, strobjLocalProeprty);
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            // load normal xml
            SCSMaterialTemplate scsMaterialTemplate = null;
            XmlDocument document = CreateXmlDocument();
            try
            {
                document.Load(strFilePath);

                if (!String.IsNullOrEmpty(document.DocumentElement.Name))
                {

                    string strMaterialTemplateID = String.Empty;

                    XmlNodeList MaterialTemplate = document.GetElementsByTagName("MaterialTemplate");
                    if (MaterialTemplate.Count > 0)
                    {
                        XmlNode node = MaterialTemplate[0].Attributes.GetNamedItem("ID");
                        if (node != null)
                        {
                            strMaterialTemplateID = node.Value;

                            scsMaterialTemplate = new SCSMaterialTemplate(strMaterialTemplateID);

                            foreach (XmlNode nodeProperty in document.GetElementsByTagName("Property"))
                            {
                                SCSMaterialTemplate scsDetailTemplate = null;
                                SCSProperty objProperty = SCSProperty.CreateFromXml(unitSystem, localConvention,
                                    nodeProperty as XmlElement);

                                if (objProperty != null)
                                {
                                    if (localProperties.ContainsKey(objProperty.ID))
                                    {
                                        objProperty.DisplayName = localProperties[objProperty.ID][0].Trim();
                                        string strDescription = localProperties[objProperty.ID][1];

                                        if (!string.IsNullOrEmpty(strDescription))
                                        {
                                            objProperty.Description = strDescription;
                                        }
                                    }
                                    // A later Property whose ID was already seen updates the
                                    // earlier one instead of adding a second.
                                    if (scsMaterialTemplate.Properties.ContainsKey(objProperty.ID))
                                    {
                                        scsMaterialTemplate.Properties[objProperty.ID].UpdateProperty(objProperty);
                                    }
                                    else
                                    {
                                        scsMaterialTemplate.Properties.Add(objProperty.ID, objProperty);
                                    }
                                    
                                    // Example: VerificationTable="Steel.xml" reads
                                    // MaterialTemplateDir + "Variable\Steel.xml". That file's own
                                    // detail attributes are followed the same way, each path again
                                    // relative to the material template folder.
                                    if (objProperty.CheckAttribute("VerificationTable", string.Empty))
                                    {
                                        //create Detail template
                                        string strDetailShapeTemplateFileName = "Variable\\" +
                                            objProperty.Attributes["VerificationTable"];

                                        string propertyID = objProperty.ID;

                                        scsDetailTemplate = CreateMaterialTemplateFromFile(configData, unitSystem,
                                                    localConvention, strCulture, strDetailShapeTemplateFileName);

                                        scsMaterialTemplate.AddDetailTemplate(propertyID, scsDetailTemplate);
                                    }

                                    if (objProperty.CheckAttribute("VariablePropertyTable", string.Empty))
                                    {
                                        //create Detail template
                                        string strDetailShapeTemplateFileName = "Variable\\" +
                                            objProperty.Attributes["VariablePropertyTable"];

                                        string propertyID = objProperty.ID;

                                        scsDetailTemplate = CreateMaterialTemplateFromFile(configData, unitSystem,
                                        localConvention, strCulture, strDetailShapeTemplateFileName);

                                        scsMaterialTemplate.AddDetailTemplate(propertyID, scsDetailTemplate);

                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }
            return scsMaterialTemplate;
        }

        /// <summary>
        /// Builds one section template from a definition file in the section template folder.
        /// Properties of the parent shape are copied in first, tagged Geometric and ShapeProperty.
        /// Each Property of the definition then either updates the shape property with the same ID,
        /// tagging it overridden, or is added and tagged TemplateProperty. Returns null when the
        /// file cannot be read or has no SectionTemplate with an ID.
        /// </summary>
        private SCSSectionTemplate CreateSectionTemplateFromFile(ScoreConfigData configData, string strParentShape, SCSShapeCollection shapeCollection, string unitSystem, SCSLocalConvention localConvention,
                        string strCulture,
                        string strFilePathName,
                        SCSSectionCategory category)
        {
            string strFilePath = configData.SectionTemplateDir + strFilePathName;
            string strTranskitFilepath = configData.SectionTemplateDir + "Transkit\\" + strCulture + "\\" + strFilePathName;

            Dictionary<string, string[]> localProperties = new Dictionary<string, string[]>();

            // load local xml
            XmlDocument documentLocalProperty = CreateXmlDocument();
            try
            {
                documentLocalProperty.Load(strTranskitFilepath);


                foreach (XmlNode Property in documentLocalProperty.GetElementsByTagName("Property"))
                {
                    string[] strobjLocalProeprty = new string[2];
                    strobjLocalProeprty[0] = Property.Attributes["name"].Value.Trim();
                    strobjLocalProeprty[1] = Property.InnerText.Trim();
                    localProperties.Add(Property.Attributes["ID"].Value, strobjLocalProeprty);
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            // load normal xml
            SCSSectionTemplate sectionTemplate = null;
            XmlDocument document = CreateXmlDocument();
            try
            {
                document.Load(strFilePath);
                if (!String.IsNullOrEmpty(document.DocumentElement.Name))
                {
                    string strSectionTemplateID = String.Empty;
                    string strGeoUnit = string.Empty;

                    XmlNodeList sectionNodes = document.GetElementsByTagName("SectionTemplate");

                    if (sectionNodes.Count > 0)
                    {
                        XmlNode node = sectionNodes[0].Attributes.GetNamedItem("ID");
                        XmlNode node2 = sectionNodes[0].Attributes.GetNamedItem("GeoUnit");
                        if (node2 != null)
                        {
                            strGeoUnit = node2.Value;
                        }
                        if (node != null)
                        {
                            strSectionTemplateID = node.Value;

                            //Create new SectionTemplate with default
                            sectionTemplate = new SCSSectionTemplate(strSectionTemplateID, category);
                            sectionTemplate.GeometricUnit = strGeoUnit;

                            // An empty or unknown shape ID copies nothing. The shape collection
                            // must already be loaded, which GetScoreDatabase arranges by calling
                            // LoadShapes first.
                            if (shapeCollection.ContainsKey(strParentShape))
                            {
                                foreach (SCSProperty objProperty in shapeCollection[strParentShape].Properties.Values)
                                {
                                    SCSProperty temp = sectionTemplate.Properties.AddProperty(null, objProperty, null);
                                    temp.Category = SCSPropertyCategory.Geometric;
                                    temp.SetAttribute("ShapeProperty", string.Empty);
                                }
                            }

                            foreach (XmlNode nodeProperty in document.GetElementsByTagName("Property"))
                            {
                                SCSProperty objProperty = SCSProperty.CreateFromXml(unitSystem, localConvention, nodeProperty as XmlElement);

                                if (objProperty != null)
                                {
                                    if (localProperties.ContainsKey(objProperty.ID))
                                    {
                                        objProperty.DisplayName = localProperties[objProperty.ID][0].Trim();
                                        string strDescription = localProperties[objProperty.ID][1];
                                        if (!string.IsNullOrEmpty(strDescription))
                                        {
                                            objProperty.Description = strDescription;
                                        }
                                    }
                                    // A definition property that matches a shape property
                                    // overrides it rather than sitting beside it.
                                    if (sectionTemplate.Properties.ContainsKey(objProperty.ID))
                                    {
                                        SCSProperty temp = sectionTemplate.Properties[objProperty.ID];
                                        temp.UpdateProperty(objProperty);
                                        temp.SetAttribute(SCSProperty.OverriddenPropertyAttribute, string.Empty);
                                    }
                                    else
                                    {
                                        sectionTemplate.Properties.Add(objProperty.ID, objProperty);

                                        sectionTemplate.Properties[objProperty.ID].SetAttribute(
                                            "TemplateProperty", string.Empty);
                                    }

                                }
                            }
                            // IgnoreStockProperty elements anywhere in the file add their
                            // untrimmed text to the ignore list.
                            foreach (XmlNode ignoreProperty in document.GetElementsByTagName("IgnoreStockProperty"))
                            {
                                sectionTemplate.IgnoreStockProperty.Add(ignoreProperty.InnerText);
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            return sectionTemplate;
        }
        /// <summary>
        /// Returns null when the parent has not been loaded yet. Otherwise returns a new shape
        /// holding the parent's properties, to which LoadShapes then assigns its own ID and flags.
        /// </summary>
        private SCSShape CreateShapeFromParent(string parentID, SCSShapeCollection shapes)
        {
            SCSShape result = null;
            if (shapes.ContainsKey(parentID))
            {
                result = new SCSShape();
                SCSShape parent = shapes[parentID];
                foreach (SCSProperty p in parent.Properties.Values)
                {
                    result.Properties.AddProperty(null, p, null);     //p.clone will create a new instance.
                }
            }
            return result;
        }

        /// <summary>
        /// Reads one shape from the shape folder, with localized property names from its Transkit
        /// copy. Only the first Shape element supplies the ID. Every Property element in the file
        /// is added, created with no unit system and no convention. Returns null when the file
        /// cannot be read or has no Shape with an ID.
        /// </summary>
        private SCSShape CreateShapeFromFile(ScoreConfigData configData, string strCulture, string strFilePathName)
        {
            string strFilePath = configData.ShapeDir + strFilePathName;
            string strTranskitFilepath = configData.ShapeDir + "Transkit\\" + strCulture + "\\" + strFilePathName;

            Dictionary<string, string[]> localProperties = new Dictionary<string, string[]>();

            // load local xml
            XmlDocument documentLocalProperty = CreateXmlDocument();
            try
            {
                documentLocalProperty.Load(strTranskitFilepath);

                foreach (XmlNode Property in documentLocalProperty.GetElementsByTagName("Property"))
                {
                    string[] strobjLocalProeprty = new string[2];
                    strobjLocalProeprty[0] = Property.Attributes["name"].Value.Trim();
                    strobjLocalProeprty[1] = Property.InnerText.Trim();
                    localProperties.Add(Property.Attributes["ID"].Value, strobjLocalProeprty);
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            // load normal xml
            SCSShape shape = null;
            XmlDocument document = CreateXmlDocument();
            try
            {
                document.Load(strFilePath);
                if (!string.IsNullOrEmpty(document.DocumentElement.Name))
                {
                    XmlNodeList shapeNodes = document.GetElementsByTagName("Shape");
                    if (shapeNodes.Count > 0)
                    {
                        XmlNode node = shapeNodes[0].Attributes.GetNamedItem("ID");
                        if (node != null)
                        {
                            //formation must be "cold" or "hot"
                            // If not given assume default value of hot
                            XmlNode node1 = shapeNodes[0].Attributes.GetNamedItem("formation");

                            string strShapeID = node.Value;
                            // Only the exact lower-case value cold selects the constructor taking
                            // true; anything else, or no formation attribute, uses the default
                            // constructor.
                            if (node1 != null && string.Compare(node1.Value, "cold", false, CultureInfo.InvariantCulture) == 0)
                            {
                                shape = new SCSShape(true);
                                shape.ID = strShapeID;
                            }
                            else
                            {
                                shape = new SCSShape();
                                shape.ID = strShapeID;
                            }
                            foreach (XmlNode nodeProperty in document.GetElementsByTagName("Property"))
                            {
                                SCSProperty objProperty = SCSProperty.CreateFromXml(string.Empty, null, nodeProperty as XmlElement);

                                if (objProperty != null)
                                {
                                    if (localProperties.ContainsKey(objProperty.ID))
                                    {
                                        objProperty.DisplayName = localProperties[objProperty.ID][0].Trim();
                                        string strDescription = localProperties[objProperty.ID][1];
                                        if (!string.IsNullOrEmpty(strDescription))
                                        {
                                            objProperty.Description = strDescription;
                                        }
                                    }
                                    // Properties are added directly, without the update-on-repeat
                                    // handling the template builders use.
                                    shape.Properties.Add(objProperty.ID, objProperty);
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            return shape;
        }

        /// <summary>
        /// Reads one local convention file from the data folder's EngineeringConvention subfolder,
        /// with localized property names from EngineeringConvention\Transkit\&lt;culture&gt;\. The
        /// first LocalConvention element's ID and the given subsystem name identify the convention.
        /// Every Property element is added with a null unit system and convention. Returns null
        /// when the file cannot be read or lacks a LocalConvention with an ID.
        /// </summary>
        private SCSLocalConvention CreateLocalConventionDefFromFile(ScoreConfigData configData, string strSubSystem, string strCulture,
                        string strFilePathName)
        {
            // Definition paths are relative to DataDir\EngineeringConvention\, unlike template
            // files, which are relative to their own template folders.
            string strFilePath = configData.DataDir + "EngineeringConvention\\" + strFilePathName;
            string strTranskitFilepath = configData.DataDir + "EngineeringConvention\\Transkit\\" + strCulture + "\\" + strFilePathName;

            Dictionary<string, string[]> localProperties = new Dictionary<string, string[]>();

            // load local xml
            XmlDocument documentLocalProperty = CreateXmlDocument();
            try
            {
                documentLocalProperty.Load(strTranskitFilepath);

                foreach (XmlNode Property in documentLocalProperty.GetElementsByTagName("Property"))
                {
                    string[] strobjLocalProeprty = new string[2];
                    strobjLocalProeprty[0] = Property.Attributes["name"].Value.Trim();
                    strobjLocalProeprty[1] = Property.InnerText.Trim();
                    localProperties.Add(Property.Attributes["ID"].Value, strobjLocalProeprty);
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            // load normal xml
            SCSLocalConvention localConvention = null;
            XmlDocument document = CreateXmlDocument();
            try
            {
                document.Load(strFilePath);

                if (!String.IsNullOrEmpty(document.DocumentElement.Name))
                {
                    // assumes that file contains one root element, if not other root elements will be ignored
                    XmlNodeList localConventionNodes = document.GetElementsByTagName("LocalConvention");
                    if (localConventionNodes.Count > 0)
                    {
                        XmlNode node = localConventionNodes[0].Attributes.GetNamedItem("ID");
                        if (node != null)
                        {
                            string strLocalConvtId = node.Value;
                            localConvention = new SCSLocalConvention(strLocalConvtId, strSubSystem);
                            foreach (XmlNode nodeProperty in document.GetElementsByTagName("Property"))
                            {
                                SCSProperty objProperty = SCSProperty.CreateFromXml(null, null, nodeProperty as XmlElement);

                                if (objProperty != null)
                                {
                                    if (localProperties.ContainsKey(objProperty.ID))
                                    {
                                        objProperty.DisplayName = localProperties[objProperty.ID][0].Trim();
                                        string strDescription = localProperties[objProperty.ID][1];
                                        if (!string.IsNullOrEmpty(strDescription))
                                        {
                                            objProperty.Description = strDescription;
                                        }
                                    }
                                    localConvention.Properties.Add(objProperty.ID, objProperty);
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            return localConvention;
        }

        /// <summary>
        /// Loads section types, with localized names from the Transkit copy. A type is added only
        /// when its Template text names a loaded section template and, if a filter is given,
        /// IsSectionTypeRequired accepts it. Returns false if the main file or an entry throws,
        /// keeping types added before.
        /// </summary>
        public bool LoadSectionTypes(ScoreConfigData configData, string strCulture, SCSMaterialTypeCollection materialTypeList,
            SCSSectionTemplateCollection shapeTemplateList, SCSTablePropertyTypeCollection tablePropertyTypeList,
            ref SCSSectionTypeCollection sectionTypes, SCSFilter filter)
        {
            string strFileName = configData.DataDir + configData.SectionTypeFile;
            string strTranskitFileName = configData.DataDir + "Transkit\\" + strCulture + "\\" + configData.SectionTypeFile;

            Dictionary<string, string[]> localSectionType = new Dictionary<string, string[]>();

            XmlDocument documentLocalST = CreateXmlDocument();
            try
            {
                documentLocalST.Load(strTranskitFileName);
                foreach (XmlNode nodeSectionType in documentLocalST.GetElementsByTagName("SectionType"))
                {
                    string[] strSTValue = new string[2];
                    strSTValue[0] = nodeSectionType.Attributes["name"].Value.Trim();
                    strSTValue[1] = nodeSectionType.InnerText.Trim();
                    localSectionType.Add(nodeSectionType.Attributes["ID"].Value, strSTValue);
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }


            XmlDocument document = CreateXmlDocument();
            try
            {
                document.Load(strFileName);

                if (!String.IsNullOrEmpty(document.DocumentElement.Name))
                {
                    foreach (XmlNode nodeSectionType in document.GetElementsByTagName("SectionType"))
                    {
                        // ID and Published attributes are required; an empty Published leaves the
                        // type unpublished.
                        SCSSectionType sectionType = new SCSSectionType(nodeSectionType.Attributes["ID"].Value, tablePropertyTypeList);
                        if (!string.IsNullOrEmpty(nodeSectionType.Attributes["Published"].Value.ToString()))
                        {
                            sectionType.IsPublished = Convert.ToBoolean(nodeSectionType.Attributes["Published"].Value.ToString());
                        }
                        foreach (XmlNode nodeSectionValue in nodeSectionType.ChildNodes)
                        {
                            string entryName = nodeSectionValue.Name;
                            switch (entryName)
                            {
                                case "QueryCondition":
                                    {
                                        sectionType.SpecialCondition = nodeSectionValue.InnerText;
                                    }
                                    break;
                                case "Template":
                                    SCSSectionTemplate sectionTemplate = null;
                                    // TryGetValue leaves the template null for an unknown name,
                                    // which keeps the type out of the collection.
                                    shapeTemplateList.InnerCollection.TryGetValue(nodeSectionValue.InnerText, out sectionTemplate);

                                    sectionType.Template = sectionTemplate;

                                    break;

                                case "DBTableName":
                                    sectionType.DBTableName = nodeSectionValue.InnerText;
                                    break;

                                case "DBConnection":
                                    sectionType.DBConnectionName = nodeSectionValue.InnerText;
                                    break;

                                case "DefaultMaterialType":
                                    {
                                        sectionType.AssociatedMaterialTypeID = nodeSectionValue.InnerText;

                                    }
                                    break;

                                case "DefaultMaterial":
                                    {
                                        sectionType.DefaultMaterialID = nodeSectionValue.InnerText;
                                    }
                                    break;

                                case "DesignationPattern":
                                    sectionType.DesignationPattern = nodeSectionValue.InnerText;
                                    break;
                                case "ApplicableMaterials":
                                    // Comma-separated and stored without trimming, so spaces after
                                    // commas stay in the material IDs.
                                    string strMaterials = nodeSectionValue.InnerText;
                                    if (string.IsNullOrEmpty(strMaterials))
                                        break;
                                    string[] materials = strMaterials.Split(',');
                                    for (int j = 0; j < materials.Length; ++j)
                                    {
                                        sectionType.ApplicableMaterials.Add(materials[j]);
                                    }
                                    break;
                                case "ExtendedProperties":
                                    foreach (XmlNode property in nodeSectionValue.ChildNodes)
                                    {
                                        sectionType.AddProperty(property.Name, property.InnerText);
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }

                        if (localSectionType.ContainsKey(sectionType.ID))
                        {
                            sectionType.DisplayName = localSectionType[sectionType.ID][0].Trim();
                            string strDescription = localSectionType[sectionType.ID][1];
                            if (!string.IsNullOrEmpty(strDescription))
                            {
                                sectionType.Description = strDescription;
                            }
                        }

                        if (sectionType.Template != null)
                        {
                            if (filter == null || (filter != null && filter.IsSectionTypeRequired(sectionType)))
                            {
                                sectionTypes.Add(sectionType.ID, sectionType);
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Registers a section template in the version's section template list, but only if its ID
        /// is not listed yet. Writes its definition file and an en-US localized file into the data
        /// folder's SectionTemplates subfolder, including only properties carrying the DB link
        /// attribute. Returns that folder's path, or an empty string after a caught failure. An
        /// unknown version throws before the try block.
        /// </summary>
        public string SaveSectionTemplate(string strVersion, SCSSectionTemplate scsSectionTemplate)
        {
            XmlDocument SectionTemplateFileContent = CreateXmlDocument();
            XmlDocument sectionTemplateFile = CreateXmlDocument();
            XmlDocument localFile = CreateXmlDocument();
            ScoreConfigData configData = _configDataStore[strVersion];
            try
            {
                //Open section template file
                string FileData = configData.DataDir + configData.SectionTemplateFile;
                SectionTemplateFileContent.Load(FileData);
                // The path is relative to the document node, so the list file's root element must
                // be named SectionTemplates for any entry to be found.
                XPathNodeIterator nodeList = SectionTemplateFileContent.CreateNavigator().Select("SectionTemplates/SectionTemplate");
                bool isExisting = false;
                while (nodeList.MoveNext())
                {
                    XPathNavigator node = nodeList.Current.Clone();
                    if (node.HasAttributes)
                    {
                        if (node.MoveToAttribute("ID", ""))
                        {
                            if (node.Value == scsSectionTemplate.ID)
                            {
                                isExisting = true;
                            }
                        }
                    }
                }

                if (!isExisting)
                {
                    XmlElement sectionTemplateParentNode = SectionTemplateFileContent.DocumentElement;
                    XmlElement sectionTemplateNode = SectionTemplateFileContent.CreateElement("SectionTemplate");
                    sectionTemplateNode.SetAttribute("ID", scsSectionTemplate.ID);
                    sectionTemplateNode.SetAttribute("UnitSystem", scsSectionTemplate.UnitSystem);
                    sectionTemplateNode.SetAttribute("Shape", scsSectionTemplate.ShapeID);

                    // InsertAfter with the last child appends the new entry at the end of the root
                    // element.
                    sectionTemplateParentNode.InsertAfter(sectionTemplateNode, sectionTemplateParentNode.LastChild);

                    //Add definition file into the node
                    XmlElement definition = SectionTemplateFileContent.CreateElement("Definition");
                    definition.InnerText = scsSectionTemplate.DefinitionFile;
                    sectionTemplateNode.AppendChild(definition);

                    XmlElement plugin = SectionTemplateFileContent.CreateElement("Plugin");
                    plugin.SetAttribute("ID", scsSectionTemplate.PluginName);
                    sectionTemplateNode.AppendChild(plugin);

                    XmlElement assembly = SectionTemplateFileContent.CreateElement("Assembly");
                    assembly.InnerText = scsSectionTemplate.PluginAssemblyName;
                    plugin.AppendChild(assembly);

                    XmlElement codeBehindNode = SectionTemplateFileContent.CreateElement("CodeBehind");
                    codeBehindNode.SetAttribute("Language", scsSectionTemplate.CodeBehindLanguage);
                    codeBehindNode.InnerText = scsSectionTemplate.CodeBehindFileName;
                    plugin.InsertAfter(codeBehindNode, assembly);

                    //save to the local data files
                    SectionTemplateFileContent.Save(configData.DataDir + configData.SectionTemplateFile);
                }

                    // Files always go to the SectionTemplates subfolder of the data folder and its
                    // en-US Transkit folder, whatever SectionTemplateDir or the current culture
                    // is.
                    string targetRootDir = configData.DataDir + "SectionTemplates\\";
                    string targetUSDir = configData.DataDir + "SectionTemplates\\Transkit\\en-US\\";
                    // CreateDirectory also creates SectionTemplates itself, so the Exists check
                    // below passes whenever this line did not throw.
                    Directory.CreateDirectory(targetUSDir);

                    if (Directory.Exists(targetRootDir))
                    {
                        //Write the common definition data into the definition file
                        XmlDeclaration DF_xmldecl;
                        // The document is still empty, so DocumentElement is null, and
                        // InsertBefore with a null reference node adds the declaration as the
                        // first node.
                        DF_xmldecl = sectionTemplateFile.CreateXmlDeclaration("1.0", "UTF-8", null);
                        sectionTemplateFile.InsertBefore(DF_xmldecl, sectionTemplateFile.DocumentElement);

                        //Write the local definition data into the local definition file
                        XmlDeclaration LF_xmldecl;
                        LF_xmldecl = localFile.CreateXmlDeclaration("1.0", "UTF-8", null);
                        localFile.InsertBefore(LF_xmldecl, localFile.DocumentElement);

                        //create new SectionTemplate element
                        XmlElement newDFSection = sectionTemplateFile.CreateElement("SectionTemplate");
                        newDFSection.SetAttribute("ID", scsSectionTemplate.ID);
                        sectionTemplateFile.AppendChild(newDFSection);

                        XmlElement newLCSection = localFile.CreateElement("SectionTemplate");
                        newLCSection.SetAttribute("ID", scsSectionTemplate.ID);
                        newLCSection.SetAttribute("type", "Parametric");
                        localFile.AppendChild(newLCSection);

                        //copy Properties
                        foreach (SCSProperty property in scsSectionTemplate.Properties.Values)
                        {
                            // SaveToXML writes each DB-linked property into the definition file,
                            // and the property also gets a localized entry with its display name
                            // and description.
                            if (property.Attributes != null && property.CheckAttribute(SCSProperty.DBLinkAttribute, null))
                            {
                                newDFSection.AppendChild(property.SaveToXML(sectionTemplateFile));

                                XmlElement newLCProperty = localFile.CreateElement("Property");
                                newLCProperty.SetAttribute("ID", property.ID);
                                newLCProperty.SetAttribute("name", property.DisplayName);
                                newLCProperty.InnerText = property.Description;
                                newLCSection.AppendChild(newLCProperty);
                            }
                        }
                        // For a template already listed, both files are deleted first; File.Delete
                        // does nothing when a file does not exist.
                        if (isExisting)
                        {
                            File.Delete(targetRootDir + scsSectionTemplate.DefinitionFile);
                            File.Delete(targetUSDir + scsSectionTemplate.DefinitionFile);
                        }

                        //Write the definition file and the local file
                        sectionTemplateFile.Save(targetRootDir + scsSectionTemplate.DefinitionFile);
                        localFile.Save(targetUSDir + scsSectionTemplate.DefinitionFile);
                    }//End Save section Template File
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }

                return "";
            }
            {
                // Success path: the folder the files were written to.
                return configData.DataDir + "SectionTemplates\\";
            }
        }


        /// <summary>
        /// Loads metal deck types, with localized names from the Transkit copy. Paths get a
        /// backslash between folder and name only when the data folder lacks a trailing one. A type
        /// is added only when its Template text names a loaded metal deck template and the filter,
        /// if any, accepts it. Returns false if the main file or an entry throws.
        /// </summary>
        public bool LoadMetalDeckTypes(ScoreConfigData configData, string strCulture, SCSMaterialTypeCollection materialTypeList,
            CMSSMetalDeckTemplateCollection metaldeckTemplateList, SCSTablePropertyTypeCollection tablePropertyTypeList,
            ref CMSSMetalDeckTypeCollection metaldeckTypes, SCSFilter filter)
        {
            string strFileName = "";
            string strTranskitFileName = "";
            if (configData.DataDir.EndsWith("\\"))
            {
                strFileName = configData.DataDir + configData.DeckTypeFile;
                strTranskitFileName = configData.DataDir + "Transkit\\" + strCulture + "\\" + configData.DeckTypeFile;
            }
            else
            {
                strFileName = configData.DataDir + "\\" + configData.DeckTypeFile;
                strTranskitFileName = configData.DataDir + "\\Transkit\\" + strCulture + "\\" + configData.DeckTypeFile;
            }

            Dictionary<string, string[]> localMetalDeckType = new Dictionary<string, string[]>();

            XmlDocument documentLocalST = CreateXmlDocument();
            try
            {
                documentLocalST.Load(strTranskitFileName);
                foreach (XmlNode nodeMetalDeckType in documentLocalST.GetElementsByTagName("MetalDeckType"))
                {
                    string[] strSTValue = new string[2];
                    strSTValue[0] = nodeMetalDeckType.Attributes["name"].Value.Trim();
                    strSTValue[1] = nodeMetalDeckType.InnerText.Trim();
                    localMetalDeckType.Add(nodeMetalDeckType.Attributes["ID"].Value, strSTValue);
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            XmlDocument document = CreateXmlDocument();
            try
            {
                document.Load(strFileName);

                if (!String.IsNullOrEmpty(document.DocumentElement.Name))
                {
                    foreach (XmlNode nodeMetalDeckType in document.GetElementsByTagName("MetalDeckType"))
                    {
                        // ID and Published are required; BaseDataVersion is optional and read only
                        // when present.
                        CMSSMetalDeckType metalDecktype = new CMSSMetalDeckType(nodeMetalDeckType.Attributes["ID"].Value, tablePropertyTypeList);
                        if (!string.IsNullOrEmpty(nodeMetalDeckType.Attributes["Published"].Value.ToString()))
                        {
                            metalDecktype.IsPublished = Convert.ToBoolean(nodeMetalDeckType.Attributes["Published"].Value.ToString());
                        }
                        if (nodeMetalDeckType.Attributes.GetNamedItem("BaseDataVersion") != null)
                        {
                            metalDecktype.BaseDataVersion = nodeMetalDeckType.Attributes["BaseDataVersion"].Value.ToString();
                        }
                        foreach (XmlNode nodeMetalDeckTypeValue in nodeMetalDeckType.ChildNodes)
                        {
                            string entryName = nodeMetalDeckTypeValue.Name;
                            switch (entryName)
                            {
                                case "QueryCondition":
                                    metalDecktype.SpecialCondition = nodeMetalDeckTypeValue.InnerText;
                                    break;
                                case "Template":
                                    CMSSMetalDeckTemplate metalDeckTemplate = null;
                                    // An unknown template name leaves Template null, which keeps
                                    // the type out of the collection.
                                    metaldeckTemplateList.InnerCollection.TryGetValue(nodeMetalDeckTypeValue.InnerText, out metalDeckTemplate);

                                    metalDecktype.Template = metalDeckTemplate;

                                    break;

                                // The main and series tables, and the load, shear and flexibility
                                // tables, each land in their own property; their element names
                                // must match exactly.
                                case "MainTableName":
                                    metalDecktype.DBTableName = nodeMetalDeckTypeValue.InnerText;
                                    break;

                                case "SeriesTableName":
                                    metalDecktype.DBSeriesTableName = nodeMetalDeckTypeValue.InnerText;
                                    break;

                                case "AllowableSuperimposedLoadTableComposite":
                                    metalDecktype.SupperimposedLoadTableNameForCompositeDeck = nodeMetalDeckTypeValue.InnerText;
                                    break;


                                case "AllowableDiaphramShearTableComposite":
                                    metalDecktype.DiapharmShearTableNameForCompositeDeck = nodeMetalDeckTypeValue.InnerText;
                                    break;

                                case "AllowableUniformLoadTable":
                                    metalDecktype.UniformLoadTableName = nodeMetalDeckTypeValue.InnerText;
                                    break;

                                case "AllowableDiaphramShearTable":
                                    metalDecktype.DiaphramTableName = nodeMetalDeckTypeValue.InnerText;
                                    break;

                                case "FlexcibilityFactorTable":
                                    metalDecktype.FlexcibilityFactorTableName = nodeMetalDeckTypeValue.InnerText;
                                    break;



                                case "DBConnection":
                                    metalDecktype.DBConnectionName = nodeMetalDeckTypeValue.InnerText;
                                    break;

                                case "DefaultMaterialType":
                                    {
                                        metalDecktype.AssociatedMaterialTypeID = nodeMetalDeckTypeValue.InnerText;

                                    }
                                    break;

                                case "ExtendedProperties":
                                    foreach (XmlNode property in nodeMetalDeckTypeValue.ChildNodes)
                                    {
                                        metalDecktype.AddProperty(property.Name, property.InnerText);
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }

                        if (localMetalDeckType.ContainsKey(metalDecktype.ID))
                        {
                            metalDecktype.DisplayName = localMetalDeckType[metalDecktype.ID][0].Trim();
                            string strDescription = localMetalDeckType[metalDecktype.ID][1];
                            if (!string.IsNullOrEmpty(strDescription))
                            {
                                metalDecktype.Description = strDescription;
                            }
                        }

                        if (metalDecktype.Template != null)
                        {
                            if (filter == null || (filter != null && filter.IsMetalDeckTypeRequired(metalDecktype)))
                            {
                                metaldeckTypes.Add(metalDecktype.ID, metalDecktype);
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds one metal deck template from a definition file in the deck template folder.
        /// Properties of the named master template are copied first, tagged Geometric and
        /// ShapeProperty. A definition property with a matching ID updates the copy and is tagged
        /// overridden; any other is added untagged. Returns null when the file cannot be read or
        /// has no MetalDeckTemplate with an ID.
        /// </summary>
        private CMSSMetalDeckTemplate CreateMetalDeckTemplateFromFile(ScoreConfigData configData, string strMasterTemplate, CMSSMetalDeckMasterTemplateCollection metalDeckMasterCollection, string unitSystem, SCSLocalConvention localConvention,
        string strCulture,
        string strFilePathName)
        {
            string strFilePath = "";
            string strTranskitFilepath = "";


            // The backslash is inserted only when the folder lacks one.
            if (configData.DeckTemplateDir.EndsWith("\\"))
            {
                strFilePath = configData.DeckTemplateDir + strFilePathName;
                strTranskitFilepath = configData.DeckTemplateDir + "Transkit\\" + strCulture + "\\" + strFilePathName;
            }
            else
            {
                strFilePath = configData.DeckTemplateDir + "\\" + strFilePathName;
                strTranskitFilepath = configData.DeckTemplateDir + "\\Transkit\\" + strCulture + "\\" + strFilePathName;
            }


            Dictionary<string, string[]> localProperties = new Dictionary<string, string[]>();

            // load local xml
            XmlDocument documentLocalProperty = CreateXmlDocument();
            try
            {
                documentLocalProperty.Load(strTranskitFilepath);

                foreach (XmlNode Property in documentLocalProperty.GetElementsByTagName("Property"))
                {
                    string[] strobjLocalProeprty = new string[2];
                    strobjLocalProeprty[0] = Property.Attributes["name"].Value.Trim();
                    strobjLocalProeprty[1] = Property.InnerText.Trim();
                    localProperties.Add(Property.Attributes["ID"].Value, strobjLocalProeprty);
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            // load normal xml
            CMSSMetalDeckTemplate sectionTemplate = null;
            XmlDocument document = CreateXmlDocument();
            try
            {
                document.Load(strFilePath);
                if (!String.IsNullOrEmpty(document.DocumentElement.Name))
                {
                    string strSectionTemplateID = String.Empty;
                    string strGeoUnit = string.Empty;

                    XmlNodeList sectionNodes = document.GetElementsByTagName("MetalDeckTemplate");

                    if (sectionNodes.Count > 0)
                    {
                        XmlNode node = sectionNodes[0].Attributes.GetNamedItem("ID");
                        XmlNode node2 = sectionNodes[0].Attributes.GetNamedItem("GeoUnit");
                        if (node2 != null)
                        {
                            strGeoUnit = node2.Value;
                        }
                        if (node != null)
                        {
                            strSectionTemplateID = node.Value;

                            //Create new template with default
                            sectionTemplate = new CMSSMetalDeckTemplate(strSectionTemplateID, "");
                            sectionTemplate.GeometricUnit = strGeoUnit;

                            if (metalDeckMasterCollection.ContainsKey(strMasterTemplate))
                            {
                                foreach (SCSProperty objProperty in metalDeckMasterCollection[strMasterTemplate].Properties.Values)
                                {
                                    SCSProperty temp = sectionTemplate.Properties.AddProperty(null, objProperty, null);
                                    temp.Category = SCSPropertyCategory.Geometric;
                                    temp.SetAttribute("ShapeProperty", string.Empty);
                                }
                            }

                            foreach (XmlNode nodeProperty in document.GetElementsByTagName("Property"))
                            {
                                SCSProperty objProperty = SCSProperty.CreateFromXml(unitSystem, localConvention, nodeProperty as XmlElement);

                                if (objProperty != null)
                                {
                                    // The DeckType property also supplies the template's category,
                                    // from the property's string value.
                                    if (objProperty.ID == "DeckType")
                                    {
                                        sectionTemplate.Category = objProperty.SValue;
                                    }
                                    if (localProperties.ContainsKey(objProperty.ID))
                                    {
                                        objProperty.DisplayName = localProperties[objProperty.ID][0].Trim();
                                        string strDescription = localProperties[objProperty.ID][1];
                                        if (!string.IsNullOrEmpty(strDescription))
                                        {
                                            objProperty.Description = strDescription;
                                        }
                                    }
                                    if (sectionTemplate.Properties.ContainsKey(objProperty.ID))
                                    {
                                        SCSProperty temp = sectionTemplate.Properties[objProperty.ID];
                                        temp.UpdateProperty(objProperty);
                                        temp.SetAttribute(SCSProperty.OverriddenPropertyAttribute, string.Empty);
                                    }
                                    else
                                    {

                                        sectionTemplate.Properties.Add(objProperty.ID, objProperty);
                                    }

                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            return sectionTemplate;
        }

        /// <summary>
        /// Reads the metal deck template list. Each entry names a definition file, a master
        /// template and an optional plugin, and CreateMetalDeckTemplateFromFile builds the
        /// template. Matching entries are registered with their master through
        /// UpdateMetalDeckTemplateList; one the master rejects is still added when unpublished.
        /// Returns false if the list file or an entry throws.
        /// </summary>
        public bool LoadMetalDeckTemplates(ScoreConfigData configData, string strCulture, SCSLocalConventionDefinitions localConvention,
    ref CMSSMetalDeckMasterTemplateCollection MetalDeckMasterCollection, ref CMSSMetalDeckTemplateCollection MetalDeckTemplates, SCSFilter filter)
        {
            string strFileName = "";
            string strTranskitFileName = "";

            if (configData.DataDir.EndsWith("\\"))
            {
                strFileName = configData.DataDir + configData.DeckTemplateFile;

                strTranskitFileName = configData.DataDir + "Transkit\\" + strCulture + "\\" + configData.DeckTemplateFile;
            }
            else
            {
                strFileName = configData.DataDir + "\\" + configData.DeckTemplateFile;

                strTranskitFileName = configData.DataDir + "\\Transkit\\" + strCulture + "\\" + configData.DeckTemplateFile;
            }

            bool status = true;
            Dictionary<string, string[]> localMetalDeckTemplates = new Dictionary<string, string[]>();

            XmlDocument documentLocalSectionTemplate = CreateXmlDocument();
            try
            {
                documentLocalSectionTemplate.Load(strTranskitFileName);
                foreach (XmlNode SectionTemplate in documentLocalSectionTemplate.GetElementsByTagName("MetalDeckTemplate"))
                {
                    string[] localSection = new string[2];
                    localSection[0] = SectionTemplate.Attributes["name"].Value.Trim();
                    localSection[1] = SectionTemplate.InnerText.Trim();
                    localMetalDeckTemplates.Add(SectionTemplate.Attributes["ID"].Value, localSection);
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }
            // Set here rather than by the caller, so each template's Location below is the deck
            // template folder.
            MetalDeckTemplates.TemplateDir = configData.DeckTemplateDir;
            XmlDocument document = CreateXmlDocument();
            try
            {
                document.Load(strFileName);
                if (!String.IsNullOrEmpty(document.DocumentElement.Name))
                {
                    XmlNodeList metalDeckTemplates = document.GetElementsByTagName("MetalDeckTemplate");
                    XmlNode node = null;

                    foreach (XmlNode metalDeckTemplate in metalDeckTemplates)
                    {
                        string strSectionTemplateID = string.Empty;
                        string strmetalDeckMasterTemplateID = string.Empty;
                        string strLargeIcon = string.Empty;
                        string strSmallIcon = string.Empty;
                        string strPluginID = string.Empty;
                        string strPluginAssemblyName = string.Empty;
                        string strCodeBehindFileName = string.Empty;
                        string strCodeBehindLanguage = string.Empty;
                        string strDefinitionFile = string.Empty;
                        string strUnitSystem = string.Empty;
                        string strBaseDataVersion = string.Empty;
                        bool isPublished = false;

                        node = metalDeckTemplate.Attributes.GetNamedItem("ID");
                        if (node != null)
                            strSectionTemplateID = node.InnerText;
                        // MetalDeckMasterTemplate names the master whose properties the template
                        // starts from; it is stored as the template's ShapeID.
                        node = metalDeckTemplate.Attributes.GetNamedItem("MetalDeckMasterTemplate");
                        if (node != null)
                            strmetalDeckMasterTemplateID = node.InnerText;

                        node = metalDeckTemplate.Attributes.GetNamedItem("LargeIcon");
                        if (node != null)
                            strLargeIcon = node.InnerText;

                        node = metalDeckTemplate.Attributes.GetNamedItem("SmallIcon");
                        if (node != null)
                            strSmallIcon = node.InnerText;

                        node = metalDeckTemplate.Attributes.GetNamedItem("UnitSystem");
                        if (node != null)
                            strUnitSystem = node.InnerText;
                        else
                            strUnitSystem = "USCU";
                        // BaseDataVersion is copied onto the template as given, and is empty when
                        // absent.
                        node = metalDeckTemplate.Attributes.GetNamedItem("BaseDataVersion");
                        if (node != null)
                            strBaseDataVersion = node.InnerText;


                        node = metalDeckTemplate.Attributes.GetNamedItem("Published");
                        if (node != null)
                            isPublished = Convert.ToBoolean(node.InnerText);



                        foreach (XmlNode metalDeckTemplateChild in metalDeckTemplate.ChildNodes)
                        {
                            string entryName = metalDeckTemplateChild.Name;
                            switch (entryName)
                            {
                                case "Definition":
                                    strDefinitionFile = metalDeckTemplateChild.InnerText;
                                    break;

                                case "Plugin":
                                    XmlNode nodeAttribPlugin = null;
                                    nodeAttribPlugin = metalDeckTemplateChild.Attributes.GetNamedItem("ID");
                                    if (nodeAttribPlugin != null)
                                    {
                                        strPluginID = nodeAttribPlugin.Value.Trim();

                                        foreach (XmlNode plugin in metalDeckTemplateChild.ChildNodes)
                                        {
                                            entryName = plugin.Name;

                                            switch (entryName)
                                            {
                                                case "Assembly":
                                                    strPluginAssemblyName = plugin.InnerText.Trim();
                                                    break;

                                                case "CodeBehind":
                                                    strCodeBehindFileName = plugin.InnerText.Trim();
                                                    strCodeBehindLanguage = plugin.Attributes.GetNamedItem("Language").Value.Trim();
                                                    break;


                                                default:
                                                    break;
                                            }
                                        }
                                    }
                                    break;

                                default:
                                    break;
                            }
                        }
                        SCSLocalConvention localconvention = null;

                        if (localConvention != null && localConvention.ContainsKey("STRUCT_METAL_DECK"))
                            localconvention = localConvention["STRUCT_METAL_DECK"];

                        // A null result makes the next assignment throw, ending the load with
                        // false.
                        CMSSMetalDeckTemplate CMSSSectionTemplate = CreateMetalDeckTemplateFromFile(configData,
                        strmetalDeckMasterTemplateID,
                        MetalDeckMasterCollection,
                        strUnitSystem, localconvention, strCulture,
                        strDefinitionFile);

                        if (!string.IsNullOrEmpty(strLargeIcon))
                        {
                            CMSSSectionTemplate.IconLarge = strLargeIcon;
                        }
                        else
                        {
                            CMSSSectionTemplate.IconLarge = string.Empty;
                        }

                        if (!string.IsNullOrEmpty(strSmallIcon))
                        {
                            CMSSSectionTemplate.IconSmall = strSmallIcon;
                        }
                        else
                        {
                            CMSSSectionTemplate.IconSmall = string.Empty;
                        }

                        CMSSSectionTemplate.Location = MetalDeckTemplates.TemplateDir;
                        CMSSSectionTemplate.DefinitionFile = strDefinitionFile;
                        CMSSSectionTemplate.PluginName = strPluginID;
                        CMSSSectionTemplate.PluginAssemblyName = strPluginAssemblyName;
                        CMSSSectionTemplate.CodeBehindFileName = strCodeBehindFileName;
                        CMSSSectionTemplate.CodeBehindLanguage = strCodeBehindLanguage;
                        CMSSSectionTemplate.ShapeID = strmetalDeckMasterTemplateID;
                        CMSSSectionTemplate.UnitSystem = strUnitSystem;
                        CMSSSectionTemplate.BaseDataVersion = strBaseDataVersion;
                        CMSSSectionTemplate.IsPublished = isPublished;
                        CMSSSectionTemplate.Location = configData.DeckTemplateDir;

                        if (localMetalDeckTemplates.ContainsKey(strSectionTemplateID))
                        {
                            CMSSSectionTemplate.DisplayName = localMetalDeckTemplates[strSectionTemplateID][0].Trim();
                            string strDescription = localMetalDeckTemplates[strSectionTemplateID][1];
                            if (!string.IsNullOrEmpty(strDescription))
                            {
                                CMSSSectionTemplate.Description = strDescription;
                            }
                        }
                        if (strSectionTemplateID == CMSSSectionTemplate.ID)
                        {
                            // UpdateMetalDeckTemplateList links the template ID to its master;
                            // true means the template is added.
                            if (MetalDeckMasterCollection.UpdateMetalDeckTemplateList(CMSSSectionTemplate.ShapeID, CMSSSectionTemplate.ID))
                            {
                                MetalDeckTemplates.Add(CMSSSectionTemplate.ID, CMSSSectionTemplate);
                            }
                            else   //if the master is not found, and the custom template does not explicitly define it. Then add the custom template anyway. 
                            {
                                if (!CMSSSectionTemplate.IsPublished)
                                {
                                    MetalDeckTemplates.Add(CMSSSectionTemplate.ID, CMSSSectionTemplate);

                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
                status = false;
            }
            return status;
        }
        /// <summary>
        /// Loads metal deck master templates from the deck shape list file. Localized names come
        /// from Shape elements in the Transkit copy, while the main file lists
        /// MetalDeckMasterTemplate elements. With a filter that has units, a derived master is kept
        /// when its parent is required, and a base master when it is required itself. A Parent
        /// takes precedence over a definition file, as for shapes.
        /// </summary>
        private bool LoadMetalDeckMasterTemplates(ScoreConfigData configData, string strCulture, ref CMSSMetalDeckMasterTemplateCollection metalDeckMaterTemplates, SCSFilter filter)
        {

            bool status = true;

            string strFileName = configData.DataDir + configData.DeckShapeFile;

            string strTranskitFileName = configData.DataDir + "Transkit\\" + strCulture + "\\" + configData.DeckShapeFile;

            Dictionary<string, string[]> localMetalDeckMasterTemplates = new Dictionary<string, string[]>();

            XmlDocument documentLocalShapes = CreateXmlDocument();
            try
            {
                documentLocalShapes.Load(strTranskitFileName);

                foreach (XmlNode Shape in documentLocalShapes.GetElementsByTagName("Shape"))
                {
                    string[] localShapeName = new string[2];
                    localShapeName[0] = Shape.Attributes["name"].Value.Trim();
                    localShapeName[1] = Shape.InnerText.Trim();
                    localMetalDeckMasterTemplates.Add(Shape.Attributes["ID"].Value, localShapeName);
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            XmlDocument document = CreateXmlDocument();
            try
            {
                document.Load(strFileName);

                foreach (XmlNode Shape in document.GetElementsByTagName("MetalDeckMasterTemplate"))
                {
                    string strDefaultTemplate = string.Empty;
                    string strParentID = string.Empty;
                    bool isPublished = false;

                    string strShapeID = Shape.Attributes["ID"].Value.Trim();

                    // Published is required; a missing attribute throws and ends the load.
                    if (!string.IsNullOrEmpty(Shape.Attributes["Published"].Value.ToString()))
                    {
                        isPublished = Convert.ToBoolean(Shape.Attributes["Published"].Value.Trim());
                    }

                    XmlNode nodeAttribute = Shape.Attributes.GetNamedItem("DefaultTemplate");
                    if (nodeAttribute != null)
                    {
                        strDefaultTemplate = nodeAttribute.Value;
                    }

                    XmlNode nodeParent = Shape.Attributes.GetNamedItem("Parent");
                    if (nodeParent != null)
                    {
                        strParentID = nodeParent.Value;
                    }

                    if (string.Empty != strShapeID)
                    {
                        bool isAdd = true;
                        if (filter != null && filter.FilterUnits.Count() > 0)
                        {
                            if (!string.IsNullOrEmpty(strParentID))
                            {
                                if (!filter.IsMetalDeckMasterTemplateRequired(strParentID))
                                    isAdd = false;
                            }
                            else if (!filter.IsMetalDeckMasterTemplateRequired(strShapeID))
                            {
                                isAdd = false;
                            }
                        }

                        if (isAdd)
                        {
                            //Get filename
                            string strFilePathName = string.Empty;
                            foreach (object nodeObject in Shape.ChildNodes)
                            {
                                string iName = (nodeObject as XmlNode).Name;
                                if (iName == "Definition")
                                {
                                    strFilePathName = (nodeObject as XmlNode).InnerText;
                                }
                            }


                            CMSSMetalDeckMasterTemplate scsShape = null;
                            if (string.IsNullOrEmpty(strFilePathName) && string.IsNullOrEmpty(strParentID))
                            {
                                scsShape = new CMSSMetalDeckMasterTemplate();
                            }
                            else if (string.IsNullOrEmpty(strParentID))
                            {
                                // A definition that cannot be read returns null, and setting its
                                // ID below throws, ending the load.
                                scsShape = CreateMasterMetalDeckTemplateFromFile(configData, strCulture, strFilePathName);
                            }
                            else
                            {
                                // A parent that is not loaded still yields an empty master,
                                // because CreateMetalDeckMasterTemplateFromParent always creates
                                // one.
                                scsShape = CreateMetalDeckMasterTemplateFromParent(strParentID, metalDeckMaterTemplates);
                            }

                            scsShape.ID = strShapeID;
                            scsShape.DefaultTemplate = strDefaultTemplate;
                            scsShape.IsPublished = isPublished;
                            if (localMetalDeckMasterTemplates.ContainsKey(strShapeID))
                            {
                                scsShape.DisplayName = localMetalDeckMasterTemplates[strShapeID][0].ToString();
                                scsShape.Description = localMetalDeckMasterTemplates[strShapeID][1].ToString();
                            }

                            metalDeckMaterTemplates.Add(strShapeID, scsShape);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
                status = false;
            }


            return status;
        }

        /// <summary>
        /// Always returns a new master, and an unknown parent just leaves it without properties;
        /// the shape and pipe support versions return null instead.
        /// </summary>
        private CMSSMetalDeckMasterTemplate CreateMetalDeckMasterTemplateFromParent(string parentID, CMSSMetalDeckMasterTemplateCollection masters)
        {
            CMSSMetalDeckMasterTemplate result = new CMSSMetalDeckMasterTemplate();
            if (masters.ContainsKey(parentID))
            {
                foreach (SCSProperty p in masters[parentID].Properties.Values)
                {
                    result.Properties.AddProperty(null, p, null);     //p.clone will create a new instance.
                }
            }
            return result;
        }

        /// <summary>
        /// Reads one metal deck master from the deck shape folder, with localized property names
        /// from its Transkit copy. Only the first MetalDeckMasterTemplate element supplies the ID.
        /// Every Property element in the file is added without unit system or convention. Returns
        /// null when the file cannot be read or lacks such an element with an ID.
        /// </summary>
        private CMSSMetalDeckMasterTemplate CreateMasterMetalDeckTemplateFromFile(ScoreConfigData configData, string strCulture, string strFilePathName)
        {
            string strFilePath = configData.DeckShapeDir + strFilePathName;
            string strTranskitFilepath = configData.DeckShapeDir + "Transkit\\" + strCulture + "\\" + strFilePathName;

            Dictionary<string, string[]> localProperties = new Dictionary<string, string[]>();

            // load local xml
            XmlDocument documentLocalProperty = CreateXmlDocument();
            try
            {
                documentLocalProperty.Load(strTranskitFilepath);

                foreach (XmlNode Property in documentLocalProperty.GetElementsByTagName("Property"))
                {
                    string[] strobjLocalProeprty = new string[2];
                    strobjLocalProeprty[0] = Property.Attributes["name"].Value.Trim();
                    strobjLocalProeprty[1] = Property.InnerText.Trim();
                    localProperties.Add(Property.Attributes["ID"].Value, strobjLocalProeprty);
                }
            }
            catch (Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            // load normal xml
            CMSSMetalDeckMasterTemplate scsShape = null;
            XmlDocument document = CreateXmlDocument();
            try
            {
                document.Load(strFilePath);
                if (!String.IsNullOrEmpty(document.DocumentElement.Name))
                {
                    XmlNodeList shapeNodes = document.GetElementsByTagName("MetalDeckMasterTemplate");
                    if (shapeNodes.Count > 0)
                    {
                        XmlNode node = shapeNodes[0].Attributes.GetNamedItem("ID");
                        if (node != null)
                        {
                            string strShapeID = node.Value;


                            scsShape = new CMSSMetalDeckMasterTemplate();
                            scsShape.ID = strShapeID;

                            foreach (XmlNode nodeProperty in document.GetElementsByTagName("Property"))
                            {
                                SCSProperty objProperty = SCSProperty.CreateFromXml(string.Empty, null, nodeProperty as XmlElement);

                                if (objProperty != null)
                                {
                                    if (localProperties.ContainsKey(objProperty.ID))
                                    {
                                        objProperty.DisplayName = localProperties[objProperty.ID][0].Trim();
                                        string strDescription = localProperties[objProperty.ID][1];
                                        if (!string.IsNullOrEmpty(strDescription))
                                        {
                                            objProperty.Description = strDescription;
                                        }
                                    }
                                    scsShape.Properties.Add(objProperty.ID, objProperty);
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            return scsShape;
        }



        /// <summary>
        /// Loads joist and girder types. JoistType elements are read first, then GirderType
        /// elements, in both the localized and main files, and types from GirderType elements are
        /// flagged as girders. A type is added only when its Template names a loaded joist template
        /// and the filter, if any, accepts it. Returns false if the main file or an entry throws.
        /// </summary>
        public bool LoadJoistTypes(ScoreConfigData configData, string strCulture, SCSMaterialTypeCollection materialTypeList,
            CMSSJoistTemplateCollection joistTemplateList, SCSTablePropertyTypeCollection tablePropertyTypeList,
            ref CMSSJoistTypeCollection joistTypes, SCSFilter filter)
        {
            string strFileName = "";
            string strTranskitFileName = "";
            if (configData.DataDir.EndsWith("\\"))
            {
                strFileName = configData.DataDir + configData.JoistTypeFile;
                strTranskitFileName = configData.DataDir + "Transkit\\" + strCulture + "\\" + configData.JoistTypeFile;
            }
            else
            {
                strFileName = configData.DataDir + "\\" + configData.JoistTypeFile;
                strTranskitFileName = configData.DataDir + "\\Transkit\\" + strCulture + "\\" + configData.JoistTypeFile;
            }

            Dictionary<string, string[]> localJoistType = new Dictionary<string, string[]>();

            XmlDocument documentLocalST = CreateXmlDocument();
            try
            {
                documentLocalST.Load(strTranskitFileName);
                // Both element names share one localized lookup, so a joist and a girder with the
                // same ID make Add throw and stop the localized pass.
                string[] myNodeNameList = new string[2];
                myNodeNameList[0] = "JoistType";
                myNodeNameList[1] = "GirderType";
                foreach (string nodeNameValue in myNodeNameList)
                {
                    foreach (XmlNode nodeJoistType in documentLocalST.GetElementsByTagName(nodeNameValue))
                    {
                        string[] strSTValue = new string[2];
                        strSTValue[0] = nodeJoistType.Attributes["name"].Value.Trim();
                        strSTValue[1] = nodeJoistType.InnerText.Trim();
                        localJoistType.Add(nodeJoistType.Attributes["ID"].Value, strSTValue);
                    }
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            XmlDocument document = CreateXmlDocument();
            try
            {
                document.Load(strFileName);
                string[] myNodeNameList = new string[2];
                myNodeNameList[0] = "JoistType";
                myNodeNameList[1] = "GirderType";
                if (!String.IsNullOrEmpty(document.DocumentElement.Name))
                {
                    foreach (string nodeNameValue in myNodeNameList)
                    {
                        foreach (XmlNode nodeJoistType in document.GetElementsByTagName(nodeNameValue))
                        {
                            CMSSJoistType joistType = new CMSSJoistType(nodeJoistType.Attributes["ID"].Value, tablePropertyTypeList);
                            if (!string.IsNullOrEmpty(nodeJoistType.Attributes["Published"].Value.ToString()))
                            {
                                joistType.IsPublished = Convert.ToBoolean(nodeJoistType.Attributes["Published"].Value.ToString());
                            }
                            if (nodeJoistType.Attributes.GetNamedItem("BaseDataVersion") != null)
                            {
                                joistType.BaseDataVersion = nodeJoistType.Attributes["BaseDataVersion"].Value.ToString();
                            }
                            foreach (XmlNode nodeJoistTypeValue in nodeJoistType.ChildNodes)
                            {
                                string entryName = nodeJoistTypeValue.Name;
                                switch (entryName)
                                {
                                    case "QueryCondition":
                                        joistType.SpecialCondition = nodeJoistTypeValue.InnerText;
                                        break;
                                    case "Template":
                                        CMSSJoistTemplate metalDeckTemplate = null;
                                        joistTemplateList.InnerCollection.TryGetValue(nodeJoistTypeValue.InnerText, out metalDeckTemplate);

                                        joistType.Template = metalDeckTemplate;

                                        break;

                                    case "MainTableName":
                                        joistType.DBTableName = nodeJoistTypeValue.InnerText;
                                        break;
                                    case "DependencyDefinition":
                                        {
                                            foreach (XmlNode dependencyNode in nodeJoistTypeValue.ChildNodes)
                                            {
                                                // Dependencies are keyed by ID and Condition joined
                                                // with a hyphen. Example: ID T1 with Condition span
                                                // gives key "T1-span"; with no Condition it gives
                                                // "T1-" and an empty condition.
                                                string templateID = dependencyNode.Attributes.GetNamedItem("ID").Value;
                                                XmlNode attribNode = dependencyNode.Attributes.GetNamedItem("Condition");
                                                string condition = string.Empty;
                                                if (attribNode != null)
                                                {
                                                    condition = attribNode.Value;
                                                }
                                                joistType.AddDetailTableInfo(templateID + "-" + condition, condition, (dependencyNode.InnerText));
                                            }
                                        }
                                        break;

                                    case "DBConnection":
                                        joistType.DBConnectionName = nodeJoistTypeValue.InnerText;
                                        break;

                                    case "ExtendedProperties":
                                        foreach (XmlNode property in nodeJoistTypeValue.ChildNodes)
                                        {
                                            joistType.AddProperty(property.Name, property.InnerText);
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }

                            if (localJoistType.ContainsKey(joistType.ID))
                            {
                                joistType.DisplayName = localJoistType[joistType.ID][0].Trim();
                                string strDescription = localJoistType[joistType.ID][1];
                                if (!string.IsNullOrEmpty(strDescription))
                                {
                                    joistType.Description = strDescription;
                                }
                            }
                            // The girder flag depends on which element name the type was read
                            // under.
                            if (String.Compare(nodeNameValue, "GirderType", false, CultureInfo.InvariantCulture) == 0)
                            {
                                joistType.IsGirder = true;
                            }
                            if (joistType.Template != null)
                            {
                                if (filter == null || (filter != null && filter.IsJoistTypeRequired(joistType)))
                                {
                                    joistTypes.Add(joistType.ID, joistType);
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds one joist template from a definition file in the joist template folder, always
        /// with category K. Master properties are copied first and tagged Geometric and
        /// ShapeProperty. Definition properties update matching ones, tagged overridden, or are
        /// added. A VerificationTable or VariablePropertyTable attribute loads a detail template
        /// from the Variable subfolder. Returns null when the file cannot be read or has no
        /// JoistTemplate with an ID.
        /// </summary>
        private CMSSJoistTemplate CreateJoistTemplateFromFile(ScoreConfigData configData, string strMasterTemplate, CMSSJoistMasterTemplateCollection joistMasterCollection, string unitSystem, SCSLocalConvention localConvention,
        string strCulture,
        string strFilePathName)
        {
            string strFilePath = "";
            string strTranskitFilepath = "";

            if (configData.DeckTemplateDir.EndsWith("\\"))
            {
                strFilePath = configData.JoistTemplateDir + strFilePathName;
                strTranskitFilepath = configData.JoistTemplateDir + "Transkit\\" + strCulture + "\\" + strFilePathName;
            }
            else
            {
                strFilePath = configData.JoistTemplateDir + "\\" + strFilePathName;
                strTranskitFilepath = configData.JoistTemplateDir + "\\Transkit\\" + strCulture + "\\" + strFilePathName;
            }

            Dictionary<string, string[]> localProperties = new Dictionary<string, string[]>();

            // load local xml
            XmlDocument documentLocalProperty = CreateXmlDocument();
            try
            {
                documentLocalProperty.Load(strTranskitFilepath);


                foreach (XmlNode Property in documentLocalProperty.GetElementsByTagName("Property"))
                {
                    string[] strobjLocalProeprty = new string[2];
                    strobjLocalProeprty[0] = Property.Attributes["name"].Value.Trim();
                    strobjLocalProeprty[1] = Property.InnerText.Trim();
                    localProperties.Add(Property.Attributes["ID"].Value, strobjLocalProeprty);
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            // load normal xml
            CMSSJoistTemplate sectionTemplate = null;
            XmlDocument document = CreateXmlDocument();
            try
            {
                document.Load(strFilePath);
                if (!String.IsNullOrEmpty(document.DocumentElement.Name))
                {
                    string strSectionTemplateID = String.Empty;
                    string strGeoUnit = string.Empty;

                    XmlNodeList sectionNodes = document.GetElementsByTagName("JoistTemplate");

                    if (sectionNodes.Count > 0)
                    {
                        XmlNode node = sectionNodes[0].Attributes.GetNamedItem("ID");
                        XmlNode node2 = sectionNodes[0].Attributes.GetNamedItem("GeoUnit");
                        if (node2 != null)
                        {
                            strGeoUnit = node2.Value;
                        }
                        if (node != null)
                        {
                            strSectionTemplateID = node.Value;

                            //Create new template with default
                            sectionTemplate = new CMSSJoistTemplate(strSectionTemplateID, CMSSJoistCategory.K);
                            sectionTemplate.GeometricUnit = strGeoUnit;

                            if (joistMasterCollection.ContainsKey(strMasterTemplate))
                            {
                                foreach (SCSProperty objProperty in joistMasterCollection[strMasterTemplate].Properties.Values)
                                {
                                    SCSProperty temp = sectionTemplate.Properties.AddProperty(null, objProperty, null);
                                    temp.Category = SCSPropertyCategory.Geometric;
                                    temp.SetAttribute("ShapeProperty", string.Empty);
                                }
                            }
                            foreach (XmlNode nodeProperty in document.GetElementsByTagName("Property"))
                            {
                                SCSProperty objProperty = SCSProperty.CreateFromXml(unitSystem, localConvention, nodeProperty as XmlElement);

                                if (objProperty != null)
                                {
                                    if (localProperties.ContainsKey(objProperty.ID))
                                    {
                                        objProperty.DisplayName = localProperties[objProperty.ID][0].Trim();
                                        string strDescription = localProperties[objProperty.ID][1];
                                        if (!string.IsNullOrEmpty(strDescription))
                                        {
                                            objProperty.Description = strDescription;
                                        }
                                    }
                                    if (sectionTemplate.Properties.ContainsKey(objProperty.ID))
                                    {
                                        SCSProperty temp = sectionTemplate.Properties[objProperty.ID];
                                        temp.UpdateProperty(objProperty);
                                        temp.SetAttribute(SCSProperty.OverriddenPropertyAttribute, string.Empty);
                                    }
                                    else
                                    {
                                        sectionTemplate.Properties.Add(objProperty.ID, objProperty);
                                    }
                                    if (objProperty.CheckAttribute("VerificationTable", string.Empty))
                                    {
                                        //create Detail template
                                        string strDetailShapeTemplateFileName = "Variable\\" +
                                                                              objProperty.Attributes["VerificationTable"];

                                        // Detail templates come from
                                        // CreateJoistDetailTemplateFromFile, which copies no
                                        // master properties and follows no further detail
                                        // attributes, so nesting stops at one level.
                                        CMSSJoistTemplate scsDetailTemplate = CreateJoistDetailTemplateFromFile(configData, unitSystem, localConvention,
                                                                                                    strCulture, strDetailShapeTemplateFileName);

                                        sectionTemplate.AddDetailTemplate(objProperty.ID, scsDetailTemplate);
                                    }

                                    if (objProperty.CheckAttribute("VariablePropertyTable", string.Empty))
                                    {
                                        //create Detail template
                                        string strDetailShapeTemplateFileName = "Variable\\" +
                                                                              objProperty.Attributes["VariablePropertyTable"];

                                        CMSSJoistTemplate scsDetailTemplate = CreateJoistDetailTemplateFromFile(configData, unitSystem, localConvention,
                                                                                                    strCulture, strDetailShapeTemplateFileName);

                                        sectionTemplate.AddDetailTemplate(objProperty.ID, scsDetailTemplate);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            return sectionTemplate;
        }

        /// <summary>
        /// Reads a joist detail template from the joist template folder. It takes the first
        /// JoistTemplate element's ID, category K and every Property element; repeated IDs update
        /// earlier properties and are tagged overridden. Returns null when the file cannot be read
        /// or lacks such an element with an ID.
        /// </summary>
        private CMSSJoistTemplate CreateJoistDetailTemplateFromFile(ScoreConfigData configData, string unitSystem, SCSLocalConvention localConvention,
            string strCulture,
            string strFilePathName)
        {
            string strFilePath = "";
            string strTranskitFilepath = "";

            if (configData.JoistTemplateDir.EndsWith("\\"))
            {
                strFilePath = configData.JoistTemplateDir + strFilePathName;
                strTranskitFilepath = configData.JoistTemplateDir + "Transkit\\" + strCulture + "\\" + strFilePathName;
            }
            else
            {
                strFilePath = configData.JoistTemplateDir + "\\" + strFilePathName;
                strTranskitFilepath = configData.JoistTemplateDir + "\\Transkit\\" + strCulture + "\\" + strFilePathName;
            }

            Dictionary<string, string[]> localProperties = new Dictionary<string, string[]>();

            // load local xml
            XmlDocument documentLocalProperty = CreateXmlDocument();
            try
            {
                documentLocalProperty.Load(strTranskitFilepath);


                foreach (XmlNode Property in documentLocalProperty.GetElementsByTagName("Property"))
                {
                    string[] strobjLocalProeprty = new string[2];
                    strobjLocalProeprty[0] = Property.Attributes["name"].Value.Trim();
                    strobjLocalProeprty[1] = Property.InnerText.Trim();
                    localProperties.Add(Property.Attributes["ID"].Value, strobjLocalProeprty);
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            // load normal xml
            CMSSJoistTemplate sectionTemplate = null;
            XmlDocument document = CreateXmlDocument();
            try
            {
                document.Load(strFilePath);
                if (!String.IsNullOrEmpty(document.DocumentElement.Name))
                {
                    string strSectionTemplateID = String.Empty;
                    string strGeoUnit = string.Empty;

                    XmlNodeList sectionNodes = document.GetElementsByTagName("JoistTemplate");

                    if (sectionNodes.Count > 0)
                    {
                        XmlNode node = sectionNodes[0].Attributes.GetNamedItem("ID");
                        XmlNode node2 = sectionNodes[0].Attributes.GetNamedItem("GeoUnit");
                        if (node2 != null)
                        {
                            strGeoUnit = node2.Value;
                        }
                        if (node != null)
                        {
                            strSectionTemplateID = node.Value;
                            //Create new template with default
                            sectionTemplate = new CMSSJoistTemplate(strSectionTemplateID, CMSSJoistCategory.K);
                            sectionTemplate.GeometricUnit = strGeoUnit;


                            foreach (XmlNode nodeProperty in document.GetElementsByTagName("Property"))
                            {
                                SCSProperty objProperty = SCSProperty.CreateFromXml(unitSystem, localConvention, nodeProperty as XmlElement);

                                if (objProperty != null)
                                {
                                    if (localProperties.ContainsKey(objProperty.ID))
                                    {
                                        objProperty.DisplayName = localProperties[objProperty.ID][0].Trim();
                                        string strDescription = localProperties[objProperty.ID][1];
                                        if (!string.IsNullOrEmpty(strDescription))
                                        {
                                            objProperty.Description = strDescription;
                                        }
                                    }
                                    if (sectionTemplate.Properties.ContainsKey(objProperty.ID))
                                    {
                                        SCSProperty temp = sectionTemplate.Properties[objProperty.ID];
                                        temp.UpdateProperty(objProperty);
                                        temp.SetAttribute(SCSProperty.OverriddenPropertyAttribute, string.Empty);
                                    }
                                    else
                                    {
                                        sectionTemplate.Properties.Add(objProperty.ID, objProperty);
                                    }

                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            return sectionTemplate;
        }

        /// <summary>
        /// Reads the joist template list, JoistTemplate elements first and then GirderTemplate
        /// elements. Each is built by CreateJoistTemplateFromFile with the master named by
        /// JoistMasterTemplate. A matching entry read from a GirderTemplate element is flagged as a
        /// girder, then registered with its master; one the master rejects is still added when
        /// unpublished. Returns false if the list file or an entry throws.
        /// </summary>
        public bool LoadJoistTemplates(ScoreConfigData configData, string strCulture, SCSLocalConventionDefinitions localConvention,
            ref CMSSJoistMasterTemplateCollection JoistMasterCollection, ref CMSSJoistTemplateCollection JoistTemplates, SCSFilter filter)
        {
            string strFileName = "";
            string strTranskitFileName = "";

            if (configData.DataDir.EndsWith("\\"))
            {
                strFileName = configData.DataDir + configData.JoistTemplateFile;

                strTranskitFileName = configData.DataDir + "Transkit\\" + strCulture + "\\" + configData.JoistTemplateFile;
            }
            else
            {
                strFileName = configData.DataDir + "\\" + configData.JoistTemplateFile;

                strTranskitFileName = configData.DataDir + "\\Transkit\\" + strCulture + "\\" + configData.JoistTemplateFile;
            }

            bool status = true;
            Dictionary<string, string[]> localMetalDeckTemplates = new Dictionary<string, string[]>();

            XmlDocument documentLocalSectionTemplate = CreateXmlDocument();
            try
            {
                documentLocalSectionTemplate.Load(strTranskitFileName);
                string[] myNodeNameList = new string[2];
                myNodeNameList[0] = "JoistTemplate";
                myNodeNameList[1] = "GirderTemplate";
                foreach (string nodeNameValue in myNodeNameList)
                {
                    foreach (XmlNode SectionTemplate in documentLocalSectionTemplate.GetElementsByTagName(nodeNameValue))
                    {
                        string[] localSection = new string[2];
                        localSection[0] = SectionTemplate.Attributes["name"].Value.Trim();
                        localSection[1] = SectionTemplate.InnerText.Trim();
                        localMetalDeckTemplates.Add(SectionTemplate.Attributes["ID"].Value, localSection);
                    }
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }
            string[] myNodeNameList2 = new string[2];
            myNodeNameList2[0] = "JoistTemplate";
            myNodeNameList2[1] = "GirderTemplate";
            JoistTemplates.TemplateDir = configData.JoistTemplateDir;
            XmlDocument document = CreateXmlDocument();
            try
            {
                document.Load(strFileName);
                if (!String.IsNullOrEmpty(document.DocumentElement.Name))
                {
                    foreach (string nodeNameValue in myNodeNameList2)
                    {

                        XmlNodeList metalDeckTemplates = document.GetElementsByTagName(nodeNameValue);
                        XmlNode node = null;

                        foreach (XmlNode metalDeckTemplate in metalDeckTemplates)
                        {
                            string strSectionTemplateID = string.Empty;
                            string strmetalDeckMasterTemplateID = string.Empty;
                            string strLargeIcon = string.Empty;
                            string strSmallIcon = string.Empty;
                            string strPluginID = string.Empty;
                            string strPluginAssemblyName = string.Empty;
                            string strCodeBehindFileName = string.Empty;
                            string strCodeBehindLanguage = string.Empty;
                            string strDefinitionFile = string.Empty;
                            string strUnitSystem = string.Empty;
                            string strBaseDataVersion = string.Empty;
                            bool isPublished = false;

                            node = metalDeckTemplate.Attributes.GetNamedItem("ID");
                            if (node != null)
                                strSectionTemplateID = node.InnerText;
                            // The master ID is stored as MasterTemplateID and used to link the
                            // template to its master.
                            node = metalDeckTemplate.Attributes.GetNamedItem("JoistMasterTemplate");
                            if (node != null)
                                strmetalDeckMasterTemplateID = node.InnerText;

                            node = metalDeckTemplate.Attributes.GetNamedItem("LargeIcon");
                            if (node != null)
                                strLargeIcon = node.InnerText;

                            node = metalDeckTemplate.Attributes.GetNamedItem("SmallIcon");
                            if (node != null)
                                strSmallIcon = node.InnerText;

                            node = metalDeckTemplate.Attributes.GetNamedItem("UnitSystem");
                            if (node != null)
                                strUnitSystem = node.InnerText;
                            else
                                strUnitSystem = "USCU";
                            node = metalDeckTemplate.Attributes.GetNamedItem("BaseDataVersion");
                            if (node != null)
                                strBaseDataVersion = node.InnerText;


                            node = metalDeckTemplate.Attributes.GetNamedItem("Published");
                            if (node != null)
                                isPublished = Convert.ToBoolean(node.InnerText);



                            foreach (XmlNode metalDeckTemplateChild in metalDeckTemplate.ChildNodes)
                            {
                                string entryName = metalDeckTemplateChild.Name;
                                switch (entryName)
                                {
                                    case "Definition":
                                        strDefinitionFile = metalDeckTemplateChild.InnerText;
                                        break;

                                    case "Plugin":
                                        XmlNode nodeAttribPlugin = null;
                                        nodeAttribPlugin = metalDeckTemplateChild.Attributes.GetNamedItem("ID");
                                        if (nodeAttribPlugin != null)
                                        {
                                            strPluginID = nodeAttribPlugin.Value.Trim();

                                            foreach (XmlNode plugin in metalDeckTemplateChild.ChildNodes)
                                            {
                                                entryName = plugin.Name;

                                                switch (entryName)
                                                {
                                                    case "Assembly":
                                                        strPluginAssemblyName = plugin.InnerText.Trim();
                                                        break;

                                                    case "CodeBehind":
                                                        strCodeBehindFileName = plugin.InnerText.Trim();
                                                        strCodeBehindLanguage = plugin.Attributes.GetNamedItem("Language").Value.Trim();
                                                        break;


                                                    default:
                                                        break;
                                                }
                                            }
                                        }
                                        break;

                                    default:
                                        break;
                                }
                            }
                            SCSLocalConvention localconvention = null;

                            if (localConvention != null && localConvention.ContainsKey("STRUCT_BAR_JOIST"))
                                localconvention = localConvention["STRUCT_BAR_JOIST"];

                            // A null result makes the next assignment throw, ending the load with
                            // false.
                            CMSSJoistTemplate CMSSSectionTemplate = CreateJoistTemplateFromFile(configData,
                            strmetalDeckMasterTemplateID,
                            JoistMasterCollection,
                            strUnitSystem, localconvention, strCulture,
                            strDefinitionFile);

                            if (!string.IsNullOrEmpty(strLargeIcon))
                            {
                                CMSSSectionTemplate.IconLarge = strLargeIcon;
                            }
                            else
                            {
                                CMSSSectionTemplate.IconLarge = string.Empty;
                            }

                            if (!string.IsNullOrEmpty(strSmallIcon))
                            {
                                CMSSSectionTemplate.IconSmall = strSmallIcon;
                            }
                            else
                            {
                                CMSSSectionTemplate.IconSmall = string.Empty;
                            }

                            CMSSSectionTemplate.Location = JoistTemplates.TemplateDir;
                            CMSSSectionTemplate.DefinitionFile = strDefinitionFile;
                            CMSSSectionTemplate.PluginName = strPluginID;
                            CMSSSectionTemplate.PluginAssemblyName = strPluginAssemblyName;
                            CMSSSectionTemplate.CodeBehindFileName = strCodeBehindFileName;
                            CMSSSectionTemplate.CodeBehindLanguage = strCodeBehindLanguage;
                            CMSSSectionTemplate.MasterTemplateID = strmetalDeckMasterTemplateID;
                            CMSSSectionTemplate.UnitSystem = strUnitSystem;
                            CMSSSectionTemplate.BaseDataVersion = strBaseDataVersion;
                            CMSSSectionTemplate.IsPublished = isPublished;
                            CMSSSectionTemplate.Location = configData.JoistTemplateDir;

                            if (localMetalDeckTemplates.ContainsKey(strSectionTemplateID))
                            {
                                CMSSSectionTemplate.DisplayName = localMetalDeckTemplates[strSectionTemplateID][0].Trim();
                                string strDescription = localMetalDeckTemplates[strSectionTemplateID][1];
                                if (!string.IsNullOrEmpty(strDescription))
                                {
                                    CMSSSectionTemplate.Description = strDescription;
                                }
                            }
                            if (strSectionTemplateID == CMSSSectionTemplate.ID)
                            {
                                // The girder flag is set before registration, and only for entries
                                // whose IDs match.
                                if (String.Compare(nodeNameValue, "GirderTemplate", false, CultureInfo.InvariantCulture) == 0)
                                {
                                    CMSSSectionTemplate.IsGirder = true;
                                }
                                if (JoistMasterCollection.UpdateJoistTemplateList(CMSSSectionTemplate.MasterTemplateID, CMSSSectionTemplate.ID))
                                {
                                    JoistTemplates.Add(CMSSSectionTemplate.ID, CMSSSectionTemplate);
                                }
                                else   //if the master is not found, and the custom template does not explicitly define it. Then add the custom template anyway. 
                                {
                                    if (!CMSSSectionTemplate.IsPublished)
                                    {
                                        JoistTemplates.Add(CMSSSectionTemplate.ID, CMSSSectionTemplate);

                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
                status = false;
            }
            return status;
        }

        /// <summary>
        /// Loads joist master templates from the joist shape list file. Localized names come from
        /// Shape elements in the Transkit copy, while the main file lists JoistMasterTemplate
        /// elements. Filtering, and the choice between definition file, parent and empty master,
        /// follow LoadMetalDeckMasterTemplates. Returns false if the list file or an entry throws.
        /// </summary>
        private bool LoadJoistMasterTemplates(ScoreConfigData configData, string strCulture, ref CMSSJoistMasterTemplateCollection joistMaterTemplates, SCSFilter filter)
        {

            bool status = true;

            string strFileName = configData.DataDir + configData.JoistShapeFile;

            string strTranskitFileName = configData.DataDir + "Transkit\\" + strCulture + "\\" + configData.JoistShapeFile;

            Dictionary<string, string[]> localMetalDeckMasterTemplates = new Dictionary<string, string[]>();

            XmlDocument documentLocalShapes = CreateXmlDocument();
            try
            {
                documentLocalShapes.Load(strTranskitFileName);

                foreach (XmlNode Shape in documentLocalShapes.GetElementsByTagName("Shape"))
                {
                    string[] localShapeName = new string[2];
                    localShapeName[0] = Shape.Attributes["name"].Value.Trim();
                    localShapeName[1] = Shape.InnerText.Trim();
                    localMetalDeckMasterTemplates.Add(Shape.Attributes["ID"].Value, localShapeName);
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            XmlDocument document = CreateXmlDocument();
            try
            {
                document.Load(strFileName);

                foreach (XmlNode Shape in document.GetElementsByTagName("JoistMasterTemplate"))
                {
                    string strDefaultTemplate = string.Empty;
                    string strParentID = string.Empty;
                    bool isPublished = false;

                    string strShapeID = Shape.Attributes["ID"].Value.Trim();

                    // Published is required; a missing attribute throws and ends the load.
                    if (!string.IsNullOrEmpty(Shape.Attributes["Published"].Value.ToString()))
                    {
                        isPublished = Convert.ToBoolean(Shape.Attributes["Published"].Value.Trim());
                    }

                    XmlNode nodeAttribute = Shape.Attributes.GetNamedItem("DefaultTemplate");
                    if (nodeAttribute != null)
                    {
                        strDefaultTemplate = nodeAttribute.Value;
                    }

                    XmlNode nodeParent = Shape.Attributes.GetNamedItem("Parent");
                    if (nodeParent != null)
                    {
                        strParentID = nodeParent.Value;
                    }

                    if (string.Empty != strShapeID)
                    {
                        bool isAdd = true;
                        if (filter != null && filter.FilterUnits.Count() > 0)
                        {
                            if (!string.IsNullOrEmpty(strParentID))
                            {
                                if (!filter.IsJoistMasterTemplateRequired(strParentID))
                                    isAdd = false;
                            }
                            else if (!filter.IsJoistMasterTemplateRequired(strShapeID))
                            {
                                isAdd = false;
                            }
                        }

                        if (isAdd)
                        {
                            //Get filename
                            string strFilePathName = string.Empty;
                            foreach (object nodeObject in Shape.ChildNodes)
                            {
                                string iName = (nodeObject as XmlNode).Name;
                                if (iName == "Definition")
                                {
                                    strFilePathName = (nodeObject as XmlNode).InnerText;
                                }
                            }


                            CMSSJoistMasterTemplate scsShape = null;
                            if (string.IsNullOrEmpty(strFilePathName) && string.IsNullOrEmpty(strParentID))
                            {
                                scsShape = new CMSSJoistMasterTemplate();
                            }
                            else if (string.IsNullOrEmpty(strParentID))
                            {
                                scsShape = CreateMasterJoistTemplateFromFile(configData, strCulture, strFilePathName);
                            }
                            else
                            {
                                // An unloaded parent still gives an empty master, because
                                // CreateJoistMasterTemplateFromParent always creates one.
                                scsShape = CreateJoistMasterTemplateFromParent(strParentID, joistMaterTemplates);
                            }

                            scsShape.ID = strShapeID;
                            scsShape.DefaultTemplate = strDefaultTemplate;
                            scsShape.IsPublished = isPublished;
                            if (localMetalDeckMasterTemplates.ContainsKey(strShapeID))
                            {
                                scsShape.DisplayName = localMetalDeckMasterTemplates[strShapeID][0].ToString();
                                scsShape.Description = localMetalDeckMasterTemplates[strShapeID][1].ToString();
                            }

                            joistMaterTemplates.Add(strShapeID, scsShape);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
                status = false;
            }


            return status;
        }

        /// <summary>
        /// Always returns a new master; an unknown parent leaves it without properties.
        /// </summary>
        private CMSSJoistMasterTemplate CreateJoistMasterTemplateFromParent(string parentID, CMSSJoistMasterTemplateCollection masters)
        {
            CMSSJoistMasterTemplate result = new CMSSJoistMasterTemplate();
            if (masters.ContainsKey(parentID))
            {
                foreach (SCSProperty p in masters[parentID].Properties.Values)
                {
                    result.Properties.AddProperty(null, p, null);     //p.clone will create a new instance.
                }
            }
            return result;
        }

        /// <summary>
        /// Reads one joist master from the joist shape folder. The ID comes from the first element
        /// named joistmastertemplates, matched case-sensitively; without one the result is null.
        /// Every Property element in the file is added without unit system or convention.
        /// </summary>
        private CMSSJoistMasterTemplate CreateMasterJoistTemplateFromFile(ScoreConfigData configData, string strCulture, string strFilePathName)
        {
            string strFilePath = configData.JoistShapeDir + strFilePathName;
            string strTranskitFilepath = configData.JoistShapeDir + "Transkit\\" + strCulture + "\\" + strFilePathName;

            Dictionary<string, string[]> localProperties = new Dictionary<string, string[]>();

            // load local xml
            XmlDocument documentLocalProperty = CreateXmlDocument();
            try
            {
                documentLocalProperty.Load(strTranskitFilepath);

                foreach (XmlNode Property in documentLocalProperty.GetElementsByTagName("Property"))
                {
                    string[] strobjLocalProeprty = new string[2];
                    strobjLocalProeprty[0] = Property.Attributes["name"].Value.Trim();
                    strobjLocalProeprty[1] = Property.InnerText.Trim();
                    localProperties.Add(Property.Attributes["ID"].Value, strobjLocalProeprty);
                }
            }
            catch (Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            // load normal xml
            CMSSJoistMasterTemplate scsShape = null;
            XmlDocument document = CreateXmlDocument();
            try
            {
                document.Load(strFilePath);
                if (!String.IsNullOrEmpty(document.DocumentElement.Name))
                {
                    XmlNodeList shapeNodes = document.GetElementsByTagName("joistmastertemplates");
                    if (shapeNodes.Count > 0)
                    {
                        XmlNode node = shapeNodes[0].Attributes.GetNamedItem("ID");
                        if (node != null)
                        {
                            string strShapeID = node.Value;


                            scsShape = new CMSSJoistMasterTemplate();
                            scsShape.ID = strShapeID;

                            foreach (XmlNode nodeProperty in document.GetElementsByTagName("Property"))
                            {
                                SCSProperty objProperty = SCSProperty.CreateFromXml(string.Empty, null, nodeProperty as XmlElement);

                                if (objProperty != null)
                                {
                                    if (localProperties.ContainsKey(objProperty.ID))
                                    {
                                        objProperty.DisplayName = localProperties[objProperty.ID][0].Trim();
                                        string strDescription = localProperties[objProperty.ID][1];
                                        if (!string.IsNullOrEmpty(strDescription))
                                        {
                                            objProperty.Description = strDescription;
                                        }
                                    }
                                    scsShape.Properties.Add(objProperty.ID, objProperty);
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }

            return scsShape;
        }

        /// <summary>
        /// Runs a query on the named connection of a loaded version and returns its first table.
        /// Returns null when the query gives no data set, or one without tables. An unknown version
        /// throws KeyNotFoundException; an unknown connection leaves database null, so the call
        /// throws NullReferenceException.
        /// </summary>
        public DataTable FireQuery_DataTable(string strVersion, string strConnectionName, string strSQL)
        {
            SCSDatabase database = null;
            _databseListStore[strVersion].InnerCollection.TryGetValue(strConnectionName, out database);
            DataSet data = database.ExecuteQuery(strSQL);
            if (null == data)
                return null;
            else if (data.Tables.Count > 0)
                return data.Tables[0];
            else
                return null;
        }

        /// <summary>
        /// Applies the changes in deltaTable through the named connection, passing that
        /// connection's own connection string, and returns SCSDatabase's result text. An unknown
        /// version or connection fails as in FireQuery_DataTable, and nothing is caught here.
        /// </summary>
        public string UpdateDBusingDataTable(string strVersion, string strConnectionName, DataTable deltaTable)
        {
            SCSDatabase database = null;
            _databseListStore[strVersion].InnerCollection.TryGetValue(strConnectionName, out database);

            return database.UpdateDBusingDataTable(deltaTable, database.ConnectionString);
        }

        /// <summary>
        /// Executes a statement that returns no rows. An empty statement returns false without any
        /// lookup. Any exception, including an unknown version or connection, is caught and
        /// returned as false unless RaiseHiddenExceptions is set.
        /// </summary>
        public bool FireDMLQuery(string strVersion, string strConnectionName, string strDMLQuery)
        {
            if (string.IsNullOrEmpty(strDMLQuery))
            {
                return false;
            }
            try
            {
                SCSDatabase database = null;
                _databseListStore[strVersion].InnerCollection.TryGetValue(strConnectionName, out database);
                return database.ExecuteDMLQuery(strDMLQuery);
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
                return false;
            }
        }

        /// <summary>
        /// Read all the file content from the current file.
        /// </summary>
        public string[] GetTextFileContent(string strFileName)
        {
            // File.ReadAllLines throws for a missing or unreadable file, and nothing is caught
            // here. The path is used as given, not relative to any data folder.
            return File.ReadAllLines(strFileName);
        }

        /// <summary>
        /// Runs each query input against its own connection and merges the results into the first
        /// result table, in input order. Inputs naming an unknown connection are skipped. A null
        /// data set returns at once with what was merged so far, which is null if it came first.
        /// </summary>
        public DataTable FindDataSet(string strVersion, SCSQueryInput queryInput)
        {
            DataTable table = null;

            SCSDatabaseCollection dbCollection = _databseListStore[strVersion];

            try
            {
                bool isFirstInput = true;
                foreach (SCSQueryInputUnit input in queryInput.Values)
                {
                    SCSDatabase database = null;
                    dbCollection.InnerCollection.TryGetValue(input.DBConnectionName, out database);

                    if (null != database)
                    {
                        DataSet data = database.ExecuteQuery(input.SQLStatement);

                        if (null == data)
                        {
                            return table;
                        }
                        if (isFirstInput)
                        {
                            isFirstInput = false;
                            // The first result table is used directly, and later results merge
                            // into it. DataTable.Merge matches rows by primary key when one is
                            // defined and otherwise appends them.
                            table = data.Tables[0];
                        }
                        else
                        {
                            // A later data set with no tables throws here; the catch below then
                            // returns the table merged so far.
                            table.Merge(data.Tables[0]);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
            }
            return table;
        }

        /// <summary>
        /// Joins the data folder, the HELPDIR value and a backslash. Example: data folder
        /// ...\V_1.0\ and HELPDIR Help give ...\V_1.0\Help\. Without HELPDIR, the null value adds
        /// nothing, leaving the data folder plus one more backslash. The version must be an exact
        /// key.
        /// </summary>
        public string GetHelpPath(string strVersion)
        {
            ScoreConfigData configData = _configDataStore[strVersion];

            return configData.DataDir + configData.HelpPath + "\\";
        }

        /// <summary>
        /// Exact version key required; unknown versions throw KeyNotFoundException.
        /// </summary>
        public string GetDataDir(string strVersion)
        {
            return _configDataStore[strVersion].DataDir;
        }

        /// <summary>
        /// Adds a section type. Its XML is appended to the section type file and a localized entry
        /// to a Transkit copy. A CREATE TABLE statement is built from the template's DB-linked
        /// properties, and both XML files are saved only if it succeeds. Returns true only then;
        /// exceptions become false unless RaiseHiddenExceptions is set. The version must already
        /// have a database list, or the lookup throws before the try block.
        /// </summary>
        public bool SaveNewSectionType(string strVersion, SCSSectionType scsSectionType)
        {
            ScoreConfigData configData = _configDataStore[strVersion];
            SCSDatabaseCollection dbCollection = _databseListStore[strVersion];

            try
            {
                //save SC file
                XmlDocument document = CreateXmlDocument();

                string strFilePath = configData.DataDir + configData.SectionTypeFile;
                document.Load(strFilePath);
                XmlElement sectionTypeParentNode = document.DocumentElement;
                // SaveToXml creates the element in this document, and it is appended as the root's
                // last child.
                XmlElement sectionTypeNode = scsSectionType.SaveToXml(document);
                sectionTypeParentNode.InsertAfter(sectionTypeNode, sectionTypeParentNode.LastChild);

                //save local SC file
                string strCulture = string.Empty;
                // The empty request goes to DetermineCulture, which maps it to en-US unless that
                // empty name is itself a configured culture, so normally the en-US localized file
                // is the one edited.
                DetermineCulture(configData, ref strCulture);
                XmlDocument documentLocal = CreateXmlDocument();

                string strFilePathLocal = configData.DataDir + "Transkit\\" + strCulture + "\\" + configData.SectionTypeFile;
                documentLocal.Load(strFilePathLocal);
                XmlElement sectionParentNode = documentLocal.DocumentElement;
                XmlElement sectionLocalNode = documentLocal.CreateElement("SectionType");
                sectionLocalNode.SetAttribute("ID", scsSectionType.ID);
                sectionLocalNode.SetAttribute("name", scsSectionType.DisplayName);
                sectionLocalNode.InnerText = scsSectionType.Description;
                sectionParentNode.InsertAfter(sectionLocalNode, sectionParentNode.LastChild);

                //create new table query
                SCSDatabase sectionDB = null;
                dbCollection.InnerCollection.TryGetValue(scsSectionType.DBConnectionName, out sectionDB);

                // The table name and column names are bracket-quoted by QuoteSqlIdentifier.
                // Example: table Beams with DB-linked properties D (SCDouble) and Name (SCString)
                // builds "CREATE TABLE [Beams] (REC_ID int Primary Key , [D] FLOAT ,[Name]
                // nvarchar(100) ,". The trailing comma is then trimmed and the parenthesis closed.
                string strInsert = "CREATE TABLE " + QuoteSqlIdentifier(scsSectionType.DBTableName) + " (";
                strInsert += "REC_ID int Primary Key , ";

                foreach (SCSProperty itemProperty in scsSectionType.Template.Properties.Values)
                {
                    // Only properties carrying the DB link attribute become columns, each typed by
                    // GetSQLDatatype.
                    if (itemProperty.Attributes != null && itemProperty.CheckAttribute(SCSProperty.DBLinkAttribute, null))
                    {
                        strInsert += QuoteSqlIdentifier(itemProperty.DBID) + " " +
                                                 GetSQLDatatype(itemProperty.PropertyType) + " ,";
                    }
                }

                // Trim removes the comma left after the last column before the column list is
                // closed.
                strInsert = strInsert.Trim(new char[] { ',' }) + ")";

                //test db configures
                if ((_instance.FireDMLQuery(strVersion, scsSectionType.DBConnectionName, strInsert)))
                {

                    // Both XML files are written only after the table was created, so a failed
                    // statement leaves them unchanged on disk.
                    document.Save(strFilePath);
                    documentLocal.Save(strFilePathLocal);
                    return true;
                }
                return false;
            }
            catch (System.Exception e)
            {
                if (RaiseHiddenExceptions)
                {
                    throw new System.Exception(e.Message, e);
                }
                return false;
            }
        }

        /// <summary>
        /// Wraps a name in square brackets and doubles any closing bracket inside it, so the whole
        /// name stays one identifier. Example: a]b becomes [a]]b]. A null name is treated as empty.
        /// </summary>
        private static string QuoteSqlIdentifier(string name)
        {
            return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Maps a property type to a column type: SCDouble gives FLOAT, SCString gives
        /// nvarchar(100), and every other type falls back to nvarchar(50).
        /// </summary>
        private static string GetSQLDatatype(SCSPropertyType type)
        {
            string strColumnDataType = "nvarchar(50)";
            switch (type)
            {
                case SCSPropertyType.SCDouble:
                    strColumnDataType = "FLOAT";
                    break;
                case SCSPropertyType.SCString:
                    strColumnDataType = "nvarchar(100)"; break;
            }
            return strColumnDataType;
        }

        /// <summary>
        /// Returns the exact version keys in dictionary order, not sorted by VersionComparer.
        /// </summary>
        public string[] GetAllAvailableCatalogVersions()
        {
            return _configDataStore.Keys.ToArray<string>() ;
        }

        /// <returns>An array of cultures available under a catalog. Return null If the configuration file of the catalog is not found or 
        /// If the version of the catalog does not belong to a supported catalog version</returns>
        public string[] GetAllAvailableCultures(string strCatalogVer)
        {
            ScoreConfigData data = null;
            _configDataStore.TryGetValue(strCatalogVer, out data);
            if (null != data)
            {
                return data.AvailableCultures.Keys.ToArray<string>();
            }
            return null;
        }

    }
}
