/*
 * Represents a pipe support template that loads its metadata, properties and icons from a server
 * on first use, and that turns its code-behind blocks into a compiled helper assembly. Getters
 * call IfReqUpdateFromServer. When NeedUpdateFromServer is set, it calls TemplateReceiver, which
 * also hands back the icon and code-behind receivers. It then copies the server values in and
 * merges the properties with the "STRUCT_CROSS_PipeSupport" local convention. CreateHelperAssembly
 * runs CreateCodeBehind to build C# source from named code blocks. It compiles that source into
 * the cache directory and records whether the result can be loaded. StartEdit and EndEdit unlock
 * and relock the properties around edits, and a separate collection keys templates by ID.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Globalization;
using System.CodeDom;
using System.CodeDom.Compiler;
using Microsoft.CSharp;
using System.IO;
using System.Reflection;
using System.Drawing;
using System.Reflection.Emit;

using Bentley.Structural.PropertyCatalog.Client.ServiceContract;
using System.ServiceModel;

namespace Bentley.Structural.PropertyCatalog.Client
{
    public class CMSPipeSupportTemplate
    {
        private string _strTemplateID;
        private string _strDisplayName;
        private string _strDescription;
        private string _strDefinitionFile;
        private string _strPluginName;
        private string _strPluginAssemblyName;
        private string _strCacheDir;
        private System.Drawing.Image _templateLargeIcon;
        private string _strLargeIconName;
        private System.Drawing.Image _templateSmallIcon;
        private string _strSmallIconName;
        private SpcPropertyDictionary _properties;
        private CMSPipeSupportCategory _category;
        private SpcLocalConvention _localConvention;
        private CMSPipeSupportMaster _pipeSupportMaster;
        private SpcTemplateState _state;
        private SpcCodeBehind _codeBehind;
        /// <summary>
        /// True only after a successful compile, or for a published template whose code-behind is
        /// not dirty; CodeBehind's setter resets it.
        /// </summary>
        private bool _canLoadAssembly;
        private bool _bNeedUpdateFromServer;
        private List<string> _ignoreStockPropertyList = new List<string>();
        private bool _isPublished;
        private SpcCatalogManager _catalogManager;
        private string _strServerLocation = string.Empty;
        private bool _bLocked;
        /// <summary>
        /// Once set by a failed compile, CreateHelperAssembly skips compiling until the CodeBehind
        /// setter or a server code-behind fetch resets it.
        /// </summary>
        private bool _dynamicAssembleyGenerationError;
        private string _strCodeBehindLanguage = string.Empty;
        private string _strCodeBehindFileName = string.Empty;
        /// <summary>
        /// Used until a server load replaces it with the server's geometric unit.
        /// </summary>
        private string _geometryUnit = "m";
        private string _strBaseDataVersion;
        private string _strUnitSystem;

        /// <summary>
        /// These three are normally filled by TemplateReceiver through ref arguments during
        /// IfReqUpdateFromServer.
        /// </summary>
        internal GetIconLargeForTemplate IconLargeReceiver = null;
        internal GetIconSmallForTemplate IconSmallReceiver = null;
        internal GetPipeSupportCodeBehindForTemplate CodeBehindReceiver = null;
        internal UpdateFromServer TemplateReceiver = null;


        internal delegate Image GetIconLargeForTemplate(string strTemplateID);
        internal delegate Image GetIconSmallForTemplate(string strTemplateID);
        internal delegate SpcCodeBehind GetPipeSupportCodeBehindForTemplate(string strTemplateID);
        /// <summary>
        /// The receiver returns the server template and may replace the three receivers; the master
        /// and unit system come back through out parameters.
        /// </summary>
        internal delegate CMSSPipeSupportTemplate UpdateFromServer(string strIDref,
                                                                                         ref GetIconLargeForTemplate iconLargeReceiver,
                                                                                         ref GetIconSmallForTemplate iconSmallReceiver,
                                                                                         ref GetPipeSupportCodeBehindForTemplate codeReceiver,
                                                                                         out CMSPipeSupportMaster pipeSupportMaster,
                                                                                         out SpcUnitSystem unitSystem);
        internal bool NeedUpdateFromServer
        {
            get
            {
                return _bNeedUpdateFromServer;
            }
            set
            {
                _bNeedUpdateFromServer = value;
            }
        }

        internal string ServerLocation { get { return _strServerLocation; } set { _strServerLocation = value; } }
        internal bool CanLoadAssembly { get { return _canLoadAssembly; } }

        /// <summary>
        /// Gives write access to every current property; IfReqUpdateFromServer calls this through
        /// StartEdit before adding server properties.
        /// </summary>
        internal void UnLockProperties()
        {
            foreach (SpcProperty p in _properties.Values)
            {
                p.ReadOnly = false;
            }
        }

        internal void LockProperties()
        {
            foreach (SpcProperty p in _properties.Values)
            {
                p.ReadOnly = true;
            }
        }

        public SpcCatalogManager CatalogManager
        {
            get
            {
                return this._catalogManager;
            }
        }

        /// <summary>
        /// Leaves the ID, names and code-behind unset; suits templates whose data will come from a
        /// server load.
        /// </summary>
        public CMSPipeSupportTemplate(SpcCatalogManager catalogManager, string strCache,
                                                                       SpcLocalConvention localConvention)
        {
            _catalogManager = catalogManager;
            _properties = new SpcPropertyDictionary(this._catalogManager);
            this._strCacheDir = strCache;
            this._localConvention = localConvention;
        }

        public CMSPipeSupportTemplate(SpcCatalogManager catalogManager, string strCache, string strUID,
                                                       CMSPipeSupportCategory category, SpcLocalConvention localConvention)
        {
            _catalogManager = catalogManager;
            _strTemplateID = strUID;
            _strDisplayName = strUID;
            _properties = new SpcPropertyDictionary(this._catalogManager);
            this._strCacheDir = strCache;
            this._category = category;
            this._localConvention = localConvention;
            // Derives the definition file, plugin names and an empty code-behind from strUID, so a
            // new template can be compiled without any server data.
            InitializeAssemblyInfo();
        }


        public string ID
        {
            get
            {
                return this._strTemplateID;
            }
        }

        public CMSPipeSupportCategory Category
        {
            get
            {
                IfReqUpdateFromServer();
                return this._category;
            }
            set
            {
                this._category = value;
            }
        }

        public SpcTemplateState State
        {
            get
            {
                return this._state;
            }
            set
            {
                this._state = value;
            }
        }
        public System.Drawing.Image IconLarge
        {
            get
            {
                IfReqUpdateFromServer();
                // A non-empty icon name means the icon is served remotely; the image is fetched
                // again on every get.
                if ((_strLargeIconName != null) && (_strLargeIconName != string.Empty))
                {
                    if (IconLargeReceiver != null)
                    {
                        if (_templateLargeIcon != null)
                        {
                            // The old image is disposed before being replaced, so a previously
                            // returned clone must not be the cached instance.
                            _templateLargeIcon.Dispose();
                        }
                        _templateLargeIcon = IconLargeReceiver(_strTemplateID);
                    }
                }
                if (_templateLargeIcon == null)
                {
                    return null;
                }
                // Returns a clone, so the caller owns and may dispose its copy without affecting
                // the cached image.
                return (System.Drawing.Image)_templateLargeIcon.Clone();
            }
            set
            {
                _templateLargeIcon = value;
            }
        }
        public string IconNameLarge
        {
            get
            {
                IfReqUpdateFromServer();
                return this._strLargeIconName;
            }
            set
            {
                this._strLargeIconName = value;
            }
        }
        /// <summary>
        /// Works the same way as IconLarge, using the small icon name and IconSmallReceiver.
        /// </summary>
        public System.Drawing.Image IconSmall
        {
            get
            {
                IfReqUpdateFromServer();
                if ((_strSmallIconName != null) && (_strSmallIconName != string.Empty))
                {
                    if (IconSmallReceiver != null)
                    {
                        if (_templateSmallIcon != null)
                        {
                            _templateSmallIcon.Dispose();
                        }
                        _templateSmallIcon = IconSmallReceiver(_strTemplateID);
                    }
                }
                if (_templateSmallIcon == null)
                {
                    return null;
                }
                return (System.Drawing.Image)_templateSmallIcon.Clone();
            }
            set
            {
                _templateSmallIcon = value;
            }
        }
        public string IconNameSmall
        {
            get
            {
                IfReqUpdateFromServer();
                return this._strSmallIconName;
            }
            set
            {
                this._strSmallIconName = value;
            }
        }
        public string DefinitionFile
        {
            get
            {
                IfReqUpdateFromServer();
                return this._strDefinitionFile;
            }
            set
            {
                this._strDefinitionFile = value;
            }
        }
        public string DisplayName
        {
            get
            {
                IfReqUpdateFromServer();
                return this._strDisplayName;
            }
            set
            {
                this._strDisplayName = value;
            }
        }
        public string PluginName
        {
            get
            {
                IfReqUpdateFromServer();
                return this._strPluginName;
            }
            set
            {
                this._strPluginName = value;
            }
        }
        public string PluginAssemblyName
        {
            get
            {
                IfReqUpdateFromServer();
                return this._strPluginAssemblyName;
            }
            set
            {
                this._strPluginAssemblyName = value;
            }
        }
        public string CacheLocation
        {
            get
            {
                return this._strCacheDir;
            }
            set
            {
                this._strCacheDir = value;
            }
        }
        public string Description
        {
            get
            {
                IfReqUpdateFromServer();
                return this._strDescription;
            }
            set
            {
                this._strDescription = value;
            }
        }

        public SpcPropertyDictionary Properties
        {
            get
            {
                IfReqUpdateFromServer();
                return this._properties;
            }
        }

        public SpcProperty this[string propName]
        {
            get
            {
                IfReqUpdateFromServer();
                return this._properties[propName];
            }
        }

        /// <summary>
        /// Returns the live list; entries here are skipped by UpdateInLocalCovention.
        /// </summary>
        public List<string> IgnoreStockProperty
        {
            get
            {
                IfReqUpdateFromServer();
                return this._ignoreStockPropertyList;
            }
        }

        public CMSPipeSupportMaster PipeSupportMaster
        {
            get
            {
                IfReqUpdateFromServer();
                return this._pipeSupportMaster;
            }
            set
            {
                this._pipeSupportMaster = value;
            }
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
                // The value must not be null, because Dirty is set on it right away.
                _codeBehind = value;
                // Marking it dirty makes CreateCodeBehind use this object instead of fetching code
                // from the server.
                _codeBehind.Dirty = true;
                _canLoadAssembly = false;
                _dynamicAssembleyGenerationError = false;
                // Compiles right away only when a language, file name and code-behind receiver are
                // all present; otherwise compiling waits for an explicit CreateHelperAssembly
                // call.
                if ((_strCodeBehindLanguage != null) && (_strCodeBehindLanguage != string.Empty) &&
                    (_strCodeBehindFileName != null) && (_strCodeBehindFileName != string.Empty) && (CodeBehindReceiver != null))
                {
                    this.CreateHelperAssembly();
                }
            }
        }

        public string CodeBehindLanguage
        {
            get
            {
                IfReqUpdateFromServer();
                return _strCodeBehindLanguage;
            }
            set
            {
                _strCodeBehindLanguage = value;
            }
        }

        public string CodeBehindFileName
        {
            get
            {
                IfReqUpdateFromServer();
                return _strCodeBehindFileName;
            }
            set
            {
                _strCodeBehindFileName = value;
            }
        }

        public string GeometryUnit
        {
            get { return _geometryUnit; }
            set { _geometryUnit = value; }
        }

        public SpcLocalConvention LocalConvention
        {
            get
            {
                return this._localConvention;
            }
            set
            {
                this._localConvention = value;
                OnLocalCoventionChange();
            }
        }

        /// <summary>
        /// The setter only stores the value; a later server load overwrites it.
        /// </summary>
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

        /// <summary>
        /// Only stores the flag; StartEdit and EndEdit are what also change the properties'
        /// ReadOnly state.
        /// </summary>
        public bool IsLocked
        {
            get { return _bLocked; }
            set { _bLocked = value; }
        }

        public string BaseDataVersion
        {
            get { return _strBaseDataVersion; }
            set { _strBaseDataVersion = value; }
        }

        public string UnitSystem
        {
            get { return _strUnitSystem; }
            set { _strUnitSystem = value; }
        }

        private void OnLocalCoventionChange()
        {
        }

        /// <summary>
        /// Example with ID "Pipe Clamp-A" and data version "1.2": the definition file becomes
        /// "Pipe_Clamp-A.xml" and the unversioned name "SC_Pipe_Clamp_A_Helper". The plugin name
        /// becomes "SC_Pipe_Clamp_A_Helper_1_2", and the assembly becomes
        /// "Bentley.Structural.PropertyCatalog.Plugins.SC_Pipe_Clamp_A_Helper.1.2.dll".
        /// </summary>
        private void InitializeAssemblyInfo()
        {
            string dataVersion = CatalogManager.DataVersion;

            string helperName = this._strTemplateID;

            helperName = helperName.Replace(' ', '_');
            this._strDefinitionFile = helperName + ".xml";
            string strPluginNameUnversioned = string.Format("SC_{0}_Helper", helperName);
            strPluginNameUnversioned = strPluginNameUnversioned.Replace(' ', '_');
            strPluginNameUnversioned = strPluginNameUnversioned.Replace('-', '_');
            // Dots in the version become underscores because this name is used as the generated
            // class name, which must be a valid C# identifier.
            this._strPluginName = string.Format("{0}_{1}", strPluginNameUnversioned, dataVersion.Replace('.', '_'));

            // The assembly file name keeps the dotted version, unlike the class name.
            helperName = string.Format("Bentley.Structural.PropertyCatalog.Plugins.{0}.{1}.dll", strPluginNameUnversioned, dataVersion);
            this._strPluginAssemblyName = helperName;

            this._strCodeBehindLanguage = "C#";
            this._strCodeBehindFileName = strPluginNameUnversioned + ".xml";

            this._codeBehind = SpcCodeBehind.CreateNewCodeBehind();
        }
        /// <summary>
        /// Sets strCode only when the code-behind ends up dirty; otherwise the caller's string is
        /// left untouched.
        /// </summary>
        private void CreateCodeBehind(ref string strCode)
        {

            StringBuilder strBuilder = new StringBuilder();
            // A clean code-behind is replaced with the server copy and clears any earlier compile
            // error, so the server version gets a fresh compile attempt.
            if (_codeBehind.Dirty == false)
            {
                //If there is code behind specified Get it from Server
                if ((!string.IsNullOrEmpty(_strCodeBehindLanguage)) && (!string.IsNullOrEmpty(_strCodeBehindFileName)) && (CodeBehindReceiver != null))
                {
                    _codeBehind = CodeBehindReceiver(_strTemplateID);
                    _dynamicAssembleyGenerationError = false;
                }
            }

            // Source is generated only for dirty code-behind; whether a server copy is dirty
            // depends on what the receiver returns.
            if (_codeBehind.Dirty == true)
            {
                strBuilder.AppendLine(@"using System;");
                strBuilder.AppendLine(@"using System.Collections.Generic;");
                strBuilder.AppendLine(@"using System.Text;");
                strBuilder.AppendLine(@"using Bentley.Structural.PropertyCatalog.Client;");
                strBuilder.AppendLine(@"using System.Reflection;");
                strBuilder.AppendLine(@"using System.Runtime.CompilerServices;");
                strBuilder.AppendLine(@"using System.Runtime.InteropServices;");
                strBuilder.AppendLine(@"using System.Diagnostics;");

                strBuilder.AppendLine(@"[assembly: AssemblyCompany(""Bentley Systems Inc."")]");
                strBuilder.AppendLine(@"[assembly: AssemblyProduct(""Bentley.Structural.PropertyCatalog.Client"")]");
                strBuilder.AppendLine(@"[assembly: AssemblyCopyright(""Copyright © Bentley Systems Inc. 2011"")]");
                strBuilder.AppendLine(@"[assembly: ComVisible(false)]");
                strBuilder.AppendLine(@"[assembly: AssemblyVersion(""1.0.0.0"")]");
                strBuilder.AppendLine(@"[assembly: AssemblyFileVersion(""1.0.0.0"")]");

                strBuilder.AppendLine(@"namespace Bentley.Structural.PropertyCatalog.Plugins");
                strBuilder.AppendLine(@"{");

                // The generated class uses the plugin name and derives from
                // CMSPipeSupportExtension, and each block below fills one of its override bodies.
                strBuilder.AppendFormat("public class {0} : {1}", _strPluginName, typeof(CMSPipeSupportExtension).ToString());
                strBuilder.AppendLine("\n{");

                //GetError code Function
                strBuilder.AppendLine("\npublic override void GetErrorCodes(string strCulture, string strErrorCodeFile)\n{\n");
                SpcCodeBlock codeBlock = _codeBehind.GetCodeBlock("GetErrorCodes");
                string strCodeBlock = null;
                if (codeBlock != null)
                {
                    strCodeBlock = codeBlock.Code;
                }
                // An empty or missing block leaves an empty method body, which is valid for a void
                // override.
                if ((string.IsNullOrEmpty(strCodeBlock) == false))
                {
                    strBuilder.AppendLine(strCodeBlock);
                }

                strBuilder.AppendLine("\n}");

                //Create Geometry Function
                strBuilder.AppendLine("\npublic override void CreateGeometry(CMSPipeSupportModel model)\n{\n");
                codeBlock = _codeBehind.GetCodeBlock("CreateGeometry");
                strCodeBlock = null;
                if (codeBlock != null)
                {
                    strCodeBlock = codeBlock.Code;
                }
                if ((string.IsNullOrEmpty(strCodeBlock) == false))
                {
                    strBuilder.AppendLine(strCodeBlock);
                }

                strBuilder.AppendLine("\n}");

                //Create InsertionPoints Function
                strBuilder.AppendLine("\npublic override void CreateInsertionPoints(CMSPipeSupportModel model, SpcInsertionPointDictionary InsertionPoints)\n{\n");
                codeBlock = _codeBehind.GetCodeBlock("CreateInsertionPoints");
                strCodeBlock = null;
                if (codeBlock != null)
                {
                    strCodeBlock = codeBlock.Code;
                }
                if ((string.IsNullOrEmpty(strCodeBlock) == false))
                {
                    strBuilder.AppendLine(strCodeBlock);
                }

                strBuilder.AppendLine("\n}");

                //Calculate PipeSupport properties
                strBuilder.AppendLine("\npublic override void CalculateStructuralPipeSupportProperties(CMSPipeSupportModel model)\n{\n");
                // The block key "CalculateStructuralProperties" fills the override named
                // CalculateStructuralPipeSupportProperties; the key and method name differ.
                codeBlock = _codeBehind.GetCodeBlock("CalculateStructuralProperties");
                strCodeBlock = null;
                if (codeBlock != null)
                {
                    strCodeBlock = codeBlock.Code;
                }
                if ((string.IsNullOrEmpty(strCodeBlock) == false))
                {
                    strBuilder.AppendLine(strCodeBlock);
                }

                strBuilder.AppendLine("\n}");

                //Calculate Section Dependent PipeSupport properties
                strBuilder.AppendLine("\npublic override void CalculateStructuralPipeSupportDependentProperties(CMSPipeSupportModel model)\n{\n");
                // The block key "CalculateStructuralSectionDependentProperties" fills
                // CalculateStructuralPipeSupportDependentProperties.
                codeBlock = _codeBehind.GetCodeBlock("CalculateStructuralSectionDependentProperties");
                strCodeBlock = null;
                if (codeBlock != null)
                {
                    strCodeBlock = codeBlock.Code;
                }
                if ((string.IsNullOrEmpty(strCodeBlock) == false))
                {
                    strBuilder.AppendLine(strCodeBlock);
                }

                strBuilder.AppendLine("\n}");

                //Validate function
                strBuilder.AppendLine("\npublic override bool Validate(ref List<string> errorStack)\n {\n");
                codeBlock = _codeBehind.GetCodeBlock("Validate");
                strCodeBlock = null;
                if (codeBlock != null)
                {
                    strCodeBlock = codeBlock.Code;
                }
                if ((string.IsNullOrEmpty(strCodeBlock) == false))
                {
                    strBuilder.AppendLine(strCodeBlock);
                }
                else
                {
                    // A bool method needs a return value, so an empty Validate block defaults to
                    // accepting.
                    strBuilder.AppendLine(@"return true;");
                }
                strBuilder.AppendLine("\n}");

                //Opportunity to let template developer write any number of functions and can use it at any place(in plugin)
                codeBlock = _codeBehind.GetCodeBlock("UserDefinedFunctions");
                // This block goes in as raw class members after the overrides, so it may hold any
                // number of methods or fields.
                strCodeBlock = null;
                if (codeBlock != null)
                {
                    strCodeBlock = codeBlock.Code;
                }
                if ((string.IsNullOrEmpty(strCodeBlock) == false))
                {
                    strBuilder.AppendLine(strCodeBlock);
                }

                strBuilder.AppendLine("\n");

                strBuilder.AppendLine("}");
                strBuilder.AppendLine("}");

                // The two closing braces above end the class and then the namespace.
                strCode = strBuilder.ToString();
            }
        }

        private void IfReqUpdateFromServer()
        {
            if ((_bNeedUpdateFromServer) && (TemplateReceiver != null))
            {
                // The properties are unlocked first so they can be added and changed, and EndEdit
                // relocks them at the end.
                StartEdit();
                string dataVersion = CatalogManager.DataVersion;
                CMSPipeSupportMaster pipeSupportMaster = null;
                SpcUnitSystem unitSystem = null;
                // The receiver may swap in new icon and code-behind receivers by ref, and it sets
                // the master through the out parameter.
                CMSSPipeSupportTemplate serverTemplate = TemplateReceiver(this._strTemplateID,
                                                                                              ref IconLargeReceiver,
                                                                                              ref IconSmallReceiver,
                                                                                              ref CodeBehindReceiver,
                                                                                              out pipeSupportMaster,
                                                                                              out unitSystem);

                this._strDefinitionFile = serverTemplate.DefinitionFile;
                this._strDescription = serverTemplate.Description;
                this._strDisplayName = serverTemplate.DisplayName;
                this._isPublished = serverTemplate.IsPublished;
                this._strLargeIconName = serverTemplate.IconLarge;
                this._strSmallIconName = serverTemplate.IconSmall;
                this._strServerLocation = serverTemplate.Location;
                this._geometryUnit = serverTemplate.GeometricUnit;
                this._strBaseDataVersion = serverTemplate.BaseDataVersion;
                this._pipeSupportMaster = pipeSupportMaster;
                this._category = (CMSPipeSupportCategory)serverTemplate.Category;

                // Server entries are appended to the existing list without clearing it.
                foreach (string p in serverTemplate.IgnoreStockProperty)
                {
                    this._ignoreStockPropertyList.Add(p);
                }

                // Example: server assembly "X" and plugin "Y" with data version "1.2" give
                // "X.1.2.dll" and class name "Y_1_2", matching the pattern InitializeAssemblyInfo
                // uses.
                this._strPluginAssemblyName = serverTemplate.PluginAssemblyName + "." + dataVersion + ".dll";
                this._strPluginName = serverTemplate.PluginName + "_" + dataVersion.Replace('.', '_');

                this._strCodeBehindLanguage = serverTemplate.CodeBehindLanguage;
                this._strCodeBehindFileName = serverTemplate.CodeBehindFileName;


                SpcLocalConventionDef localConventionDef;
                foreach (SCSProperty prop in serverTemplate.Properties.InnerCollection.Values)
                {
                    localConventionDef = null;
                    // Each server property gets the "STRUCT_CROSS_PipeSupport" convention
                    // definition when the local convention has one, and null otherwise.
                    if ((this._localConvention != null) && (this._localConvention.Contains("STRUCT_CROSS_PipeSupport")))
                    {
                        localConventionDef = this._localConvention["STRUCT_CROSS_PipeSupport"];
                    }

                    this._properties.AddProperty(localConventionDef, SpcCatalogManager.ConvertServerPropertyToClient(prop, _catalogManager.ClientInfo.UnitSystem), _catalogManager.ClientInfo.UnitSystem);
                }

                // Runs after all server properties are in, so convention values overwrite matching
                // server properties and any missing ones are added.
                UpdateInLocalCovention();
                this._bNeedUpdateFromServer = false;
                // Leaves the template locked and its properties read-only even if it was unlocked
                // before the load.
                EndEdit();
            }
        }

        /// <summary>
        /// This function will sync the properties of template with properties from local convention
        /// </summary>
        internal void UpdateInLocalCovention()
        {
            // Does nothing when there is no local convention or it lacks
            // "STRUCT_CROSS_PipeSupport".
            if ((this._localConvention != null) && (this._localConvention.Contains("STRUCT_CROSS_PipeSupport")))
            {
                foreach (SpcProperty identifier in this._localConvention["STRUCT_CROSS_PipeSupport"].Properties.Values)
                {
                    // Properties listed in IgnoreStockProperty are left exactly as the template
                    // has them.
                    if (!_ignoreStockPropertyList.Contains(identifier.ID))
                    {
                        if (this._properties.ContainsKey(identifier.ID))
                        {
                            SpcProperty prop = this._properties[identifier.ID];
                            prop.Description = identifier.Description;
                            prop.DisplayName = identifier.DisplayName;
                            // The output unit is chosen for the client's current unit system ID.
                            prop.OutputUnit = identifier.GetUnit(_catalogManager.ClientInfo.UnitSystem.ID);
                            prop.Category = identifier.Category;
                            // The "Override" attribute is set to an empty string on every synced
                            // property.
                            prop.SetAttribute("Override", string.Empty);

                        }
                        else
                        {
                            //Open the new added to localconvention into the template(eg: In case of new local convention import or new property added to existing)
                            SpcLocalConventionDef localConventionDef = null;

                            if ((this._localConvention != null) && (this._localConvention.Contains("STRUCT_CROSS_PipeSupport")))
                            {
                                localConventionDef = this._localConvention["STRUCT_CROSS_PipeSupport"];
                            }

                            // New properties come from the convention itself, have their native
                            // data cleared, are not database-linked, and are tagged with
                            // "StockProperty".
                            SpcProperty newProp = this._properties.AddProperty(localConventionDef, identifier, _catalogManager.ClientInfo.UnitSystem);
                            newProp.DNativeData = null;
                            newProp.DBLinked = false;
                            newProp.SetAttribute("StockProperty", string.Empty);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Example: name "Depth", type double, default "NaN", unit "mm" gives "public System.Double
        /// Depth = System.Double.NaN;" followed by a line "public string Depth_Unit = "mm";".
        /// </summary>
        public string CreatePropertyCode(string name, Type t, string defValue, string strUnit)
        {
            IfReqUpdateFromServer();
            StringBuilder strBuilder = new StringBuilder();
            // With a null or empty default, the bare declaration in the else branch is used.
            if ((null != defValue) && (string.Empty != defValue))
            {
                string strDefVal = defValue;
                // The "NaN" match is case-sensitive; for doubles it becomes System.Double.NaN.
                if (string.IsNullOrEmpty(defValue) || string.Compare(defValue, "NaN", false, CultureInfo.InvariantCulture) == 0)
                {
                    strDefVal = string.Empty;
                }
                // Types other than Double, Int32 and String with a default produce no field line,
                // only the unit line.
                switch (t.ToString())
                {
                    case "System.Double":
                        {
                            strBuilder.AppendFormat("public {0} {1} = {2};", t.ToString(), name, string.IsNullOrEmpty(strDefVal) ? "System.Double.NaN" : strDefVal);
                            break;
                        }
                    case "System.Int32":
                        {
                            strBuilder.AppendFormat("public {0} {1} = {2};", t.ToString(), name, strDefVal);
                            break;
                        }
                    case "System.String":
                        {
                            // The default is put between quotes as is, with no escaping of its
                            // characters.
                            strBuilder.AppendFormat("public {0} {1} = \"{2}\";", t.ToString(), name, strDefVal);
                            break;
                        }
                }
            }
            else
            {
                strBuilder.AppendFormat("public {0} {1};", t.ToString(), name);
            }

            // Every call emits a companion "<name>_Unit" string field holding strUnit.
            strBuilder.AppendFormat("\npublic string {0}_Unit = \"{1}\";", name, strUnit);
            return strBuilder.ToString();
        }

        /// <summary>
        /// Loads server data, builds the source, and compiles it only when the code-behind is
        /// dirty, the source is non-empty and no earlier compile failed. Otherwise it updates
        /// _canLoadAssembly: a non-dirty code-behind counts as loadable only when the template is
        /// published.
        /// </summary>
        public void CreateHelperAssembly()
        {
            string strCode = string.Empty;
            IfReqUpdateFromServer();
            CreateCodeBehind(ref strCode);
            if (_codeBehind.Dirty == true)
            {
                if (string.IsNullOrEmpty(strCode) == false)
                {
                    if (_dynamicAssembleyGenerationError == false)
                    {
                        CompilerParameters compilerParameters = new CompilerParameters();
                        CompilerResults results = null;

                        // _strCacheDir is joined to "Assembly\" by plain concatenation, so it is
                        // expected to end with a path separator.
                        compilerParameters.OutputAssembly = Path.Combine(_strCacheDir + @"Assembly\", _strPluginAssemblyName);
                        compilerParameters.GenerateExecutable = false;
                        compilerParameters.GenerateInMemory = false;

                        // Generate a release build, as DebugView can't see our trace statements in a debug build.
                        compilerParameters.CompilerOptions = "/optimize /define:TRACE";

                        //Add the System.dll assembly.
                        compilerParameters.ReferencedAssemblies.Add("System.dll");
                        // References the assembly running this code, so the generated source can
                        // use types from that assembly.
                        string catalogCalcAssemblyName = Assembly.GetExecutingAssembly().Location.ToString();
                        compilerParameters.ReferencedAssemblies.Add(catalogCalcAssemblyName);

                        using (CSharpCodeProvider provider = new CSharpCodeProvider())
                        {
                            results = provider.CompileAssemblyFromSource(compilerParameters, strCode);
                        }

                        // Compile errors mark the template as not loadable and block further
                        // compile attempts until the error flag is reset.
                        if ((results != null) && (results.Errors.HasErrors == true))
                        {
                            _canLoadAssembly = false;
                            _dynamicAssembleyGenerationError = true;
                            return;
                        }
                        else
                        {
                            // Clearing Dirty means a later call compiles nothing, unless the
                            // code-behind is set again.
                            _codeBehind.Dirty = false;
                            _canLoadAssembly = true;
                            return;
                        }
                    }
                    else
                    {
                        _canLoadAssembly = false;
                    }
                }
                else
                {
                    _canLoadAssembly = false;
                }
            }
            else
            {
                // If the template is not published, _canLoadAssembly keeps whatever value it had.
                if (_isPublished == true)
                {
                    _canLoadAssembly = true;
                }
            }
        }

        public override string ToString()
        {
            return _strDisplayName;
        }

        /// <summary>
        /// Sets the template unlocked and makes every property writable.
        /// </summary>
        public void StartEdit()
        {
            _bLocked = false;
            UnLockProperties();
        }

        /// <summary>
        /// Properties are made read-only before the locked flag is set.
        /// </summary>
        public void EndEdit()
        {
            LockProperties();
            _bLocked = true;
        }

        public void UpdateNewTemplateLocalConventionProperty()
        {
            UpdateInLocalCovention();
        }

        /// <summary>
        /// The check is done entirely by the catalog manager for this template.
        /// </summary>
        internal bool IsCodeBehindUpToDate()
        {
            return (_catalogManager.IsCodeBehindUpToDate(this));
        }
    }

    /// <summary>
    /// Dictionary of templates keyed by ID, with the same modified-flag and notification rules as
    /// the master collection.
    /// </summary>
    internal class CMSPipeSupportTemplateCollection : Dictionary<string, CMSPipeSupportTemplate>, ISCTrackable
    {
        private bool _bModified;
        private bool _bLockEvent;
        private SpcCatalogManager _catalogManager;

        private OnModified OnModifiedDelegate;
        private OnBeforeRemove OnBeforeRemoveDelegate;

        public delegate void OnBeforeRemove();
        public delegate void OnModified(int iOperation, string sID);

        /// <summary>
        /// This constructor leaves both callbacks null, so SetModified only stores the flag.
        /// </summary>
        public CMSPipeSupportTemplateCollection(SpcCatalogManager catalogManager)
        {
            this._catalogManager = catalogManager;
        }

        public CMSPipeSupportTemplateCollection(SpcCatalogManager catalogManager, OnModified callback1, OnBeforeRemove callback2)
        {
            this._catalogManager = catalogManager;
            this.OnModifiedDelegate = callback1;
            this.OnBeforeRemoveDelegate = callback2;
        }

        public bool IsModified()
        {
            return (_bModified);
        }

        public void SetModified(bool Modified)
        {
            // Calls the callback with operation 3 and an empty ID only on a true-to-false change
            // while notifications are unlocked.
            if ((_bLockEvent == false) && (_bModified == true) && (Modified == false))
            {
                if (OnModifiedDelegate != null)
                {
                    OnModifiedDelegate(3, string.Empty);
                }

            }
            _bModified = Modified;
        }

        public void LockAllNotification()
        {
            _bLockEvent = true;
        }

        public void UnLockAllNotification()
        {
            _bLockEvent = false;
        }

        public SpcCatalogManager CatalogManager
        {
            get
            {
                return (_catalogManager);
            }
        }
    }
}
