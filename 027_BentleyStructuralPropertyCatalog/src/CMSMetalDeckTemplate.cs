using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using Bentley.Structural.PropertyCatalog.Client.MetalDecks;
using System.Reflection;
using System.IO;
using System.Runtime.InteropServices;
using System.Drawing;
using System.ComponentModel;
using Microsoft.CSharp;


namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// Client copy of a metal deck template. Most getters first pull the template from the server
    /// when NeedUpdateFromServer is set, and that pull locks every property again.
    /// </summary>
    public class CMSMetalDeckTemplate
    {
        private string _strID;                  // UId
        private string _strTemplateID;          // UID
        private string _strDisplayName;         // Display Name
        private string _strDescription;         // Description
        private string _strDefinitionFile;      // Property definition file
        private string _strPluginName;          // dll project name
        private string _strPluginAssemblyName;  // Plugin Assembly name
        private string _strCacheDir;            // Cache directory;
        private System.Drawing.Image _templateLargeIcon;
        private string _strLargeIconName;
        private System.Drawing.Image _templateSmallIcon;
        private string _strSmallIconName;
        private CMSMetalDeckMasterTemplate _masterTemplate;
        private SpcPropertyDictionary _properties;              //SpcProperty  for all user properties;
        private SpcLocalConvention _localConvention;
        private List<string> _ignoreStockPropertyList = new List<string>();
        private SpcTemplateState _state;
        private SpcCodeBehind _codeBehind;      // Code behind for Validation and property calculation;
        private bool _canLoadAssembly;
        private string _strServerLocation = String.Empty;

        private bool _bNeedUpdateFromServer;
        private bool _isPublished;

        private string _strCodeBehindLanguage = string.Empty;
        private string _strCodeBehindFileName = string.Empty;
        private SpcCatalogManager _catalogManager;
        private bool _bLocked;
        private bool _dynamicAssembleyGenerationError;

        private string _geometryUnit = "m";

        /// <summary>
        /// Callbacks filled in by the catalog manager. While one is null, the lazy server pull or
        /// icon fetch that uses it is skipped.
        /// </summary>
        internal delegate SpcCodeBehind GetmetalDeckTemplateCodeBehindFromServer(string strTemplateID);
        internal GetmetalDeckTemplateCodeBehindFromServer CodeBehindReceiver;

        internal delegate Bentley.Structural.PropertyCatalog.Client.ServiceContract.CMSSMetalDeckTemplate
                UpdatemetalDeckFromServer(string strIDref, ref GetIconLargeForTemplate iconLargeReceiver,
                                    ref GetDeckIconSmallForTemplate iconDeckSmallReceiver, 
                                    ref GetmetalDeckTemplateCodeBehindFromServer codeReceiver, 
                                    out CMSMetalDeckMasterTemplate masterTemplate, out SpcUnitSystem unitSystem);

        internal UpdatemetalDeckFromServer TemplateReceiver;

        internal delegate Bentley.Structural.PropertyCatalog.Client.ServiceContract.CMSSMetalDeckTemplate
                UpdateMetalDeckDetailFromServer(string strIDref);
        internal UpdateMetalDeckDetailFromServer DetailTemplateReceiver;


        internal delegate Image GetIconLargeForTemplate(string strTemplateID);
        internal GetIconLargeForTemplate IconLargeReceiver;

        internal delegate Image GetDeckIconSmallForTemplate(string strTemplateID);
        internal GetDeckIconSmallForTemplate IconDeckSmallReceiver;

        private CMSMetalDeckTemplate _detaiTemplate;
        //***************************************************************************************/
        //* Constructor
        //***************************************************************************************/
        public CMSMetalDeckTemplate(SpcCatalogManager catalogManager, string strCache, SpcLocalConvention localConvention)
        {
            _catalogManager = catalogManager;
            _properties = new SpcPropertyDictionary(_catalogManager);
            _strCacheDir = strCache;
            _localConvention = localConvention;
        }

        public CMSMetalDeckTemplate(SpcCatalogManager catalogManager, string strCache, string strUID, SpcLocalConvention localConvention)
        {
            _catalogManager = catalogManager;
            _strID = strUID;
            _strTemplateID = strUID;
            _strDisplayName = strUID;
            _properties = new SpcPropertyDictionary(_catalogManager);
            _strCacheDir = strCache;
            _localConvention = localConvention;
            // Only this constructor derives the plugin, definition file and code-behind names,
            // because it is the one that receives an ID.
            InitializeAssemblyInfo();
        }

        internal string ServerLocation
        {
            get { return _strServerLocation; } 
            set { _strServerLocation = value; }
        }

        internal bool NeedUpdateFromServer
        {
            get { return _bNeedUpdateFromServer; }
            set { _bNeedUpdateFromServer = value; }
        }

        internal bool CanLoadAssembly
        {
            get { return _canLoadAssembly; }
        }

        internal void UnLockProperties()
        {
            foreach (SpcProperty property in _properties.Values)
            {
                property.ReadOnly = false;
            }
        }
        
        internal void LockProperties()
        {
            foreach (SpcProperty property in _properties.Values)
            {
                property.ReadOnly = true;
            }
        }

        public SpcCatalogManager CatalogManager 
        {
            get { return _catalogManager; }
        }
        //***************************************************************************************/
        //* Properties
        //***************************************************************************************/

        // ID: Section Template ID
        public CMSMetalDeckTemplate DetailTemplate
        {
            get { return _detaiTemplate; }
        }
        public string ID
        {
            get { return _strTemplateID; }
        }

        /// <summary>
        /// Gets or sets the state of the template in catalog.
        /// </summary>
        public SpcTemplateState State
        {
            get { return _state; }
            set { _state = value; }
        }
        
        // Large Icon Image
        public Image IconLarge
        {
            get 
            {
                // When the icon name is set, a fresh image is fetched on every read and the
                // previous one is disposed. The caller gets a clone, so disposing it leaves the
                // cached image untouched.
                IfReqUpdateFromServer();

                if (!String.IsNullOrEmpty(_strLargeIconName) && IconLargeReceiver != null)
                {
                    if (_templateLargeIcon != null)
                        _templateLargeIcon.Dispose();
                    _templateLargeIcon = IconLargeReceiver(_strTemplateID);
                }
                if (_templateLargeIcon == null)
                    return null;
                return (Image)_templateLargeIcon.Clone();
            }
            set 
            { 
                _templateLargeIcon = value; 
            }
        }
        // Name of Large Icon
        public string IconNameLarge
        {
            get
            {
                IfReqUpdateFromServer();
                return _strLargeIconName;
            }
            set 
            { 
                _strLargeIconName = value; 
            }
        }

        // Small Icon Image
        public Image IconSmall
        {
            get
            {
                IfReqUpdateFromServer();

                // Same fetch, dispose and clone pattern as IconLarge, so callers must dispose the
                // image they receive.
                if (!String.IsNullOrEmpty(_strSmallIconName) && IconDeckSmallReceiver != null)
                {
                    if (_templateSmallIcon != null)
                        _templateSmallIcon.Dispose();
                    _templateSmallIcon = IconDeckSmallReceiver(_strTemplateID);
                }
                if (_templateSmallIcon == null)
                    return null;
                return (Image)_templateSmallIcon.Clone();
            }
            set 
            { 
                _templateSmallIcon = value; 
            }
        }
 
        // Name of Small Icon
        public string IconNameSmall
        {
            get
            {
                IfReqUpdateFromServer();
                return _strSmallIconName;
            }
            set 
            { 
                _strSmallIconName = value; 
            }
        }

        // Definition file
        public string DefinitionFile
        {
            get
            {
                IfReqUpdateFromServer();
                return _strDefinitionFile;
            }
            set
            {
                _strDefinitionFile = value;
            }
        }

        //  Display name
        public string DisplayName
        {
            get
            {
                IfReqUpdateFromServer();
                return _strDisplayName;
            }
            set
            {
                _strDisplayName = value;
            }
        }

        // Plugin name for Plugin generation
        public string PluginName
        {
            get
            {
                IfReqUpdateFromServer();
                return _strPluginName;
            }
            set
            {
                _strPluginName = value;
            }
        }

        // Plugin Assembly name for Plugin generation
        public string PluginAssemblyName
        {
            get { IfReqUpdateFromServer(); return _strPluginAssemblyName; }
            set { _strPluginAssemblyName = value; }
        }

        public string CacheLocation
        {
            get { return _strCacheDir; }
            set { _strCacheDir = value; }
        }

        public string Description
        {
            get 
            {
                IfReqUpdateFromServer();
                return _strDescription; 
            }
            set { _strDescription = value; }
        }

        public SpcPropertyDictionary Properties
        {
            get
            {
                IfReqUpdateFromServer();
                return _properties;
            }
        }

        // Get/Set Properties by name
        public SpcProperty this[string propName]
        {
            get
            {
                IfReqUpdateFromServer();
                return _properties[propName];
            }
        }

        public List<string> IgnoreStockProperty
        {
            get { IfReqUpdateFromServer(); return _ignoreStockPropertyList; }
        }
        public CMSMetalDeckMasterTemplate MasterTemplate
        {
            get { IfReqUpdateFromServer(); return _masterTemplate; }
            set { _masterTemplate = value; }
        }

        public SpcCodeBehind CodeBehind
        {
            get
            {
                IfReqUpdateFromServer();

                return _codeBehind;
            }
            set
            {
                _codeBehind = value;
                // Marking the code dirty and unloading the cached plugin forces the next build to
                // compile from this code instead of reloading the server copy.
                _codeBehind.Dirty = true;
                SCAssemblyLoader.RemoveMetalDeckPlugin(this);
                _canLoadAssembly = false;
                _dynamicAssembleyGenerationError = false;

                if (!string.IsNullOrEmpty(_strCodeBehindLanguage) && !string.IsNullOrEmpty(_strCodeBehindFileName)
                    && CodeBehindReceiver != null)
                {
                    // The build only runs once the language, file name and server callback are all
                    // known. Otherwise the plugin stays unloadable until CreateHelperAssembly is
                    // called.
                    CreateHelperAssembly();
                }

            }
        }

        public string CodeBehindLanguage
        {
            get { IfReqUpdateFromServer(); return _strCodeBehindLanguage; }
            set { _strCodeBehindLanguage = value; }
        }

        public string CodeBehindFileName
        {
            get { IfReqUpdateFromServer(); return _strCodeBehindFileName; }
            set { _strCodeBehindFileName = value; }
        }

        internal void SetDetailTemplate(CMSMetalDeckTemplate dTemp)
        {
            _detaiTemplate = dTemp;
        }

        public string GeometryUnit
        {
            get { return _geometryUnit; }
            set { _geometryUnit = value; }
        }


        //***************************************************************************************/
        //* Properties For  Template usage
        //***************************************************************************************/
        public SpcLocalConvention LocalConvention
        {
            get
            {
                return _localConvention;
            }
            set
            {
                _localConvention = value;
                OnLocalCoventionChange();
            }
        }

        public bool IsPublished
        {
            get
            {
                IfReqUpdateFromServer();
                return _isPublished;
            }
            set
            {
                _isPublished = value;
            }
        }


        public bool IsLocked
        {
            get
            {
                return _bLocked;
            }
            set
            {
                _bLocked = value;
            }
        }
        private string _strBaseDataVersion;
        public string BaseDataVersion
        {
            get { return _strBaseDataVersion; }
            set { _strBaseDataVersion = value; }
        }

        private string _strUnitSystem;
        public string UnitSystem
        {
            get { return _strUnitSystem; }
            set { _strUnitSystem = value; }
        }

        /// <summary>
        /// Intentionally empty; the LocalConvention setter calls it.
        /// </summary>
        void OnLocalCoventionChange()
        {
        }

        //***************************************************************************************/
        //* Functions
        //***************************************************************************************/

        private void InitializeAssemblyInfo()
        {
            // Common Values;
            string strAssemblyVersion = CatalogManager.DataVersion;
            string strTempID = _strTemplateID;

            // Without an ID no plugin or code-behind names are derived, and _codeBehind stays
            // null.
            if (!string.IsNullOrEmpty(_strTemplateID))
            {
                // for definition file 
                strTempID = strTempID.Replace(' ', '_');
                _strDefinitionFile = strTempID + ".xml";

                // probile name
                string strProfileName = "CMS_" + strTempID + "_Helper";
                strProfileName = strProfileName.Replace(' ', '_');
                strProfileName = strProfileName.Replace('-', '_');

                // Example: ID "Deck A-1" with data version "2.1" gives plugin class
                // "CMS_Deck_A_1_Helper_2_1" and assembly
                // "Bentley.Structural.PropertyCatalog.Plugins.CMS_Deck_A_1_Helper.2.1.dll".
                _strPluginName = strProfileName + "_" + strAssemblyVersion.Replace('.', '_');
                strTempID = "Bentley.Structural.PropertyCatalog.Plugins." + strProfileName + "." +
                             strAssemblyVersion + ".dll";
                _strPluginAssemblyName = strTempID;


                // for codebehind
                _strCodeBehindLanguage = "C#";
                _strCodeBehindFileName = strProfileName + ".xml";
                _codeBehind = SpcCodeBehind.CreateNewCodeBehind();
            }
        }

        // Build the plugin source code from the code-behind blocks;
        private void CreateCodeBehind(ref string strCode)
        {
            StringBuilder sb = new StringBuilder();

            // try to deserialize the code 
            if (!_codeBehind.Dirty && !String.IsNullOrEmpty(_strCodeBehindLanguage) &&
                !String.IsNullOrEmpty(_strCodeBehindFileName) &&
                CodeBehindReceiver != null)
            {
                // Attemp to load code-behind from server
                _codeBehind = CodeBehindReceiver(_strTemplateID);
                _dynamicAssembleyGenerationError = false;
            }

            // Source is produced only for dirty code. For clean code, strCode is left as the
            // caller passed it.
            if (_codeBehind.Dirty)
            {

                sb.AppendLine("using System;");
                sb.AppendLine("using System.Collections.Generic;");
                sb.AppendLine("using System.Text;");
                sb.AppendLine("using Bentley.Structural.PropertyCatalog.Client;");
                sb.AppendLine("using System.Reflection;");
                sb.AppendLine("using System.Runtime.CompilerServices;");
                sb.AppendLine("using System.Runtime.InteropServices;");
                sb.AppendLine("using System.Diagnostics;");
                sb.AppendLine("[assembly: AssemblyCompany(\"Bentley Systems Inc.\")]");
                sb.AppendLine("[assembly: AssemblyProduct(\"Bentley.Structural.PropertyCatalog.Client\")]");
                sb.AppendLine("[assembly: AssemblyCopyright(\"Copyright © Bentley Systems Inc. 2011\")]");
                sb.AppendLine("[assembly: ComVisible(false)]");
                sb.AppendLine("[assembly: AssemblyVersion(\"1.0.0.0\")]");
                sb.AppendLine("[assembly: AssemblyFileVersion(\"1.0.0.0\")]");

                sb.AppendLine("namespace Bentley.Structural.PropertyCatalog.Plugins");
                sb.AppendLine("{");
                // The generated class name is _strPluginName, so it must be a valid C# identifier.
                // That is why spaces and dashes become underscores.
                sb.AppendFormat("public class {0} : {1}", _strPluginName, typeof(CMSMetalDeckExtension).ToString());
                sb.AppendLine("\n{");

                // Get Error Code Method
                sb.AppendLine("\npublic override void GetErrorCodes(string strCulture, string strErrorCodeFile)" +
                                "\n{\n");

                // Get code block
                SpcCodeBlock codeBlock = _codeBehind.GetCodeBlock("GetErrorCodes");
                string strCodeBody = codeBlock != null ? codeBlock.Code : string.Empty;
                if (!string.IsNullOrEmpty(strCodeBody))
                {
                    sb.AppendLine(strCodeBody);
                }
                sb.AppendLine("\n}");
                // Create Geometry
                sb.AppendLine("\npublic override void CreateGeometry(CMSMetalDeckModel model)" +
                              "\n{\n");

                // Get code block
                codeBlock = _codeBehind.GetCodeBlock("CreateGeometry");
                strCodeBody = codeBlock != null ? codeBlock.Code : string.Empty;
                if (!string.IsNullOrEmpty(strCodeBody))
                {
                    sb.AppendLine(strCodeBody);
                }
                sb.AppendLine("\n}");

                // Calculate Properies
                sb.AppendLine("\npublic override void CalculateProperties(CMSMetalDeckModel model)" +
                                "\n{\n");

                // Get code block
                codeBlock = _codeBehind.GetCodeBlock("CalculateStructuralProperties");
                strCodeBody = codeBlock != null ? codeBlock.Code : string.Empty;
                if (!string.IsNullOrEmpty(strCodeBody))
                {
                    sb.AppendLine(strCodeBody);
                }
                sb.AppendLine("\n}");

                // Get code block
                sb.AppendLine("\npublic override bool Validate(ref List<string> errorStack)\n {\n");

                // Get code block
                codeBlock = _codeBehind.GetCodeBlock("Validate");
                strCodeBody = codeBlock != null ? codeBlock.Code : string.Empty;
                if (!string.IsNullOrEmpty(strCodeBody))
                {
                    sb.AppendLine(strCodeBody);
                }
                else
                {
                    // An empty Validate block must still return a bool, or the generated source
                    // would not compile.
                    sb.AppendLine("return true;");
                }
                sb.AppendLine("\n}");
                ////////////////////////
                // Get user define 
                codeBlock = _codeBehind.GetCodeBlock("UserDefinedFunctions");
                // User functions go straight into the class body after the overrides, so they must
                // be complete member declarations.
                strCodeBody = codeBlock != null ? codeBlock.Code : string.Empty;
                if (!string.IsNullOrEmpty(strCodeBody))
                {
                    sb.AppendLine(strCodeBody);
                }
                ////////////////////////
                sb.AppendLine("\n");
                sb.AppendLine("}");
                sb.AppendLine("}");

                strCode = sb.ToString();
            }
        }

        private void IfReqUpdateFromServer()
        {
            if (_bNeedUpdateFromServer && TemplateReceiver != null)
            {
                // Properties are unlocked while the server values are copied in, and locked again
                // by EndEdit.
                StartEdit();

                string strPluginVersion = CatalogManager.DataVersion;

                CMSMetalDeckMasterTemplate master = null;
                SpcUnitSystem unitSystem = null;
                Bentley.Structural.PropertyCatalog.Client.ServiceContract.CMSSMetalDeckTemplate serverTemplate =
                    TemplateReceiver(_strTemplateID, ref IconLargeReceiver, ref IconDeckSmallReceiver, ref CodeBehindReceiver, 
                                     out master, out unitSystem);
                _strDefinitionFile = serverTemplate.DefinitionFile;
                _strDescription = serverTemplate.Description;
                _strDisplayName = serverTemplate.DisplayName;
                _isPublished = serverTemplate.IsPublished;
                _strLargeIconName = serverTemplate.IconLarge;
                _strSmallIconName = serverTemplate.IconSmall;
                _geometryUnit = serverTemplate.GeometricUnit;
                _strBaseDataVersion = serverTemplate.BaseDataVersion;

                _masterTemplate = master;
                _strServerLocation = serverTemplate.Location;

                // Server names carry no version, so the current data version is appended here.
                // This matches the names InitializeAssemblyInfo builds.
                _strPluginAssemblyName = serverTemplate.PluginAssemblyName + "." + strPluginVersion + ".dll";
                _strPluginName = serverTemplate.PluginName + "_" + strPluginVersion.Replace('.', '_');
                _strCodeBehindLanguage = serverTemplate.CodeBehindLanguage;
                _strCodeBehindFileName = serverTemplate.CodeBehindFileName;
                SpcLocalConventionDef spcLocalConventionDef = null;
                if (_localConvention != null && _localConvention.Contains("STRUCT_METAL_DECK"))
                {
                    spcLocalConventionDef = _localConvention["STRUCT_METAL_DECK"];
                }

                foreach (Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSProperty pt
                            in serverTemplate.Properties.InnerCollection.Values)
                {
                    // Properties are added, never cleared. A repeat pull depends on how
                    // AddProperty handles an ID that is already present.
                    _properties.AddProperty(spcLocalConventionDef, SpcCatalogManager.ConvertServerPropertyToClient(pt, _catalogManager.ClientInfo.UnitSystem),
                                            _catalogManager.ClientInfo.UnitSystem);
                }
                _bNeedUpdateFromServer = false;
                EndEdit();
            }
        }


        public string CreatePropertyCode(string name, Type t, string defValue, string strUnit)
        {
            IfReqUpdateFromServer();

            StringBuilder sb = new StringBuilder();

            // Empty or null default values produce a field with no initializer.
            if (defValue != null && String.Empty != defValue) 
            {
                string strDefValue = defValue;
                // "NaN" becomes an empty value; a double field then gets System.Double.NaN as its
                // initializer.
                if (String.IsNullOrEmpty(defValue) || String.Compare(defValue, "NaN", false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    strDefValue = string.Empty;

                // Only the type names listed here get a default value. For any other type, only
                // the unit field is written.
                switch (t.ToString())
                {
                    case "System.Double":
                        sb.AppendFormat("public {0} {1} = {2};", t.ToString(), name, String.IsNullOrEmpty(strDefValue) ? "System.Double.NaN" : strDefValue);
                        break;
                    case "System.Int32":
                        sb.AppendFormat("public {0} {1} = {2};", t.ToString(), name, strDefValue);
                        break;
                    case "System.String":
                        // The value is placed inside quotes without escaping, so a default value
                        // that contains a quote or a backslash breaks the generated source.
                        sb.AppendFormat("public {0} {1} = \"{2}\";", t.ToString(), name, strDefValue);
                        break;
                }
            }
            else
                sb.AppendFormat("public {0} {1};", t.ToString(), name);

            // A companion "<name>_Unit" string field is always emitted, whatever the value type.
            sb.AppendFormat("\npublic string {0}_Unit = \"{1}\";", name, strUnit);

            return sb.ToString();
        }


        internal bool IsCodeBehindUpToDate()
        {
            return _catalogManager.IsCodeBehindUpToDate(this);
        }

        public void CreateHelperAssembly()
        {
            string str = string.Empty;
            CreateCodeBehind(ref str);

            if (_codeBehind.Dirty)
            {
                // Update code behind 
                if (!String.IsNullOrEmpty(str) && !_dynamicAssembleyGenerationError)
                {
                    System.CodeDom.Compiler.CompilerParameters compilerParams = new System.CodeDom.Compiler.CompilerParameters();
                    System.CodeDom.Compiler.CompilerResults compilerResult = null;
                    // The output path is "<cache>Assembly\<plugin assembly name>". The cache
                    // directory must end with a separator, because the string is joined before
                    // Path.Combine.
                    compilerParams.OutputAssembly = System.IO.Path.Combine(_strCacheDir + "Assembly\\", _strPluginAssemblyName);
                    compilerParams.GenerateExecutable = false;
                    compilerParams.GenerateInMemory = false;
                    // Set ref to the core DLL and build
                    compilerParams.ReferencedAssemblies.Add("System.dll");
                    compilerParams.CompilerOptions = "/optimize /define:TRACE";

                    string strLocation = System.Reflection.Assembly.GetExecutingAssembly().Location.ToString();
                    // The plugin derives from CMSMetalDeckExtension, so the assembly that contains
                    // this class has to be referenced.
                    compilerParams.ReferencedAssemblies.Add(strLocation);

                    using (Microsoft.CSharp.CSharpCodeProvider provider = new Microsoft.CSharp.CSharpCodeProvider())
                    {
                        compilerResult = provider.CompileAssemblyFromSource(compilerParams, str);
                    }

                    if (compilerResult != null && compilerResult.Errors.HasErrors)
                    {
                        _canLoadAssembly = false;
                        _dynamicAssembleyGenerationError = true;
                        return;
                    }
                    // Dirty is cleared only after a successful compile, so the next call reuses
                    // the file on disk.
                    _codeBehind.Dirty = false;
                    _canLoadAssembly = true;
                }
                else
                {
                    _canLoadAssembly = false;
                }
            }
            else
            {
                // Clean code-behind means the server copy was loaded and not compiled here;
                // loading is assumed to work from the existing plugin file.
                _canLoadAssembly = true;
            }

        }

        public override string ToString()
        {
            return _strDisplayName;
        }

        /// <summary>
        /// StartEdit and EndEdit set both the template lock flag and ReadOnly on every current
        /// property.
        /// </summary>
        public void StartEdit()
        {
            _bLocked = false;
            UnLockProperties();
        }

        public void EndEdit()
        {
            LockProperties();
            _bLocked = true;
        }

        internal void UpdateInLocalCovention()
        {
            SpcLocalConventionDef def = null;
            if (_localConvention == null || !_localConvention.Contains("STRUCT_METAL_DECK"))
            {
                return;
            }

            def = _localConvention["STRUCT_METAL_DECK"];
            foreach (SpcProperty prop in def.Properties.Values)
            {
                // Stock properties that the template explicitly ignores are neither refreshed nor
                // added.
                if (!_ignoreStockPropertyList.Contains(prop.ID))
                {
                    if (_properties.ContainsKey(prop.ID))
                    {
                        SpcProperty property = _properties[prop.ID];
                        property.Description = prop.Description;
                        property.DisplayName = prop.DisplayName;
                        property.OutputUnit = prop.GetUnit(_catalogManager.ClientInfo.UnitSystem.ID);
                        property.Category = prop.Category;
                        // Existing properties take their text, unit and category from the
                        // convention and are tagged "Override". Missing ones are added unlinked
                        // from the database and tagged "StockProperty".
                        property.SetAttribute("Override", "");
                    }
                    else
                    {
                        SpcProperty property = _properties.AddProperty(def, prop, _catalogManager.ClientInfo.UnitSystem);
                        property.DNativeData = null;
                        property.DBLinked = false;
                        property.SetAttribute("StockProperty", "");
                    }
                }
            }
        }
    }
}
