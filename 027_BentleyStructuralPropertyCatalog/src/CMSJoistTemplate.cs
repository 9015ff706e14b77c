/*
 * Represents a client-side joist template whose metadata, icons, properties and code-behind come
 * from a catalog server through injected delegates. Most getters first run IfReqUpdateFromServer,
 * which fetches the server contract once while NeedUpdateFromServer is set and
 * DetailTemplateReceiver is attached. It copies the contract's fields, rebuilds the plugin names
 * from the catalog's DataVersion, and adds each server property between StartEdit and EndEdit so
 * the properties end up read-only. The stored code-behind blocks are stitched into C# source for a
 * class deriving from CMSJoistExtension, and CreateHelperAssembly compiles it to a DLL under the
 * cache directory, recording in CanLoadAssembly whether the plugin can be loaded. Detail templates
 * are kept in a dictionary keyed by property ID.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Bentley.Structural.PropertyCatalog.Client
{
    public class CMSJoistTemplate
    {
        string _strTemplateID = null;

        string _strDisplayName = null;
        string _strDescription = null;
        string _strDefinitionFile = null;
        string _strPluginName;
        string _strPluginAssemblyName;
        /// <summary>
        /// Used as a raw text prefix: CreateHelperAssembly appends "Assembly\\" by concatenation,
        /// so without a trailing separator the text is joined onto the last folder name.
        /// </summary>
        string _strCacheDir;
        System.Drawing.Image _templateLargeIcon = null;
        string _strLargeIconName = null;
        System.Drawing.Image _templateSmallIcon = null;
        string _strSmallIconName = null;
        string _strServerLoacation = null;

        SpcPropertyDictionary _properties = null;
        List<string> _ignoreStockPropertyList = new List<string>();

        SpcLocalConvention _localConvention = null;

        CMSJoistMasterTemplate _masterTemplate = null;
        /// <summary>
        /// Starts as Uptodate; only the public State setter changes it.
        /// </summary>
        SpcTemplateState _state = SpcTemplateState.Uptodate;

        string _strCodeBehindLanguage = string.Empty;
        string _strCodeBehindFileName = string.Empty;
        SpcCodeBehind _codeBehind = null;

        /// <summary>
        /// True only after CreateHelperAssembly finds the code-behind clean or compiles it without
        /// errors; the CodeBehind setter resets it to false.
        /// </summary>
        bool _canLoadAssembly;
        bool _bNeedUpdateFromServer;
        bool _isPublished;

        /// <summary>
        /// Default unit until a server refresh overwrites it with the contract's GeometricUnit.
        /// </summary>
        string _geometryUnit = "m";
        SpcCatalogManager _catalogManager;
        bool _bLocked;

        /// <summary>
        /// Set when compilation reports errors; while true CreateHelperAssembly does not recompile.
        /// The CodeBehind setter clears it, as does CreateCodeBehind when it refetches code from
        /// the server.
        /// </summary>
        bool _dynamicAssembleyGenerationError;

        /// <summary>
        /// Most recently added detail template; AddDetailTemplate updates it only when a new key is
        /// inserted.
        /// </summary>
        public CMSJoistTemplate detailtemplate;
        /// <summary>
        /// Detail templates keyed by property ID; null until the first AddDetailTemplate call
        /// creates it.
        /// </summary>
        public Dictionary<string, CMSJoistTemplate> _detaiTemplate;

        string _strBaseDataVersion = null;
        string _strUnitSystem = null;

        internal delegate System.Drawing.Image GetIconLargeForTemplate(string strTemplateID);
        internal GetIconLargeForTemplate IconLargeReceiver;

        internal delegate System.Drawing.Image GetJoistTemplateIconSmallFromTheServer(string strTemplateID);
        internal GetJoistTemplateIconSmallFromTheServer IconJoistSmallReceiver;

        internal delegate SpcCodeBehind GetJoistTemplateCodeBehindFromServer(string strTemplateID);
        internal GetJoistTemplateCodeBehindFromServer CodeBehindReceiver;

        /// <summary>
        /// The icon and code-behind delegates are passed by ref so the receiver can install or
        /// replace them on this template; the master template and unit system come back through out
        /// parameters.
        /// </summary>
        internal delegate ServiceContract.CMSSJoistTemplate UpdateJoistFromServer(string strIDref,
            ref CMSJoistTemplate.GetIconLargeForTemplate iconLargeReceiver, ref CMSJoistTemplate.GetJoistTemplateIconSmallFromTheServer IconJoistSmallReceiver,
            ref CMSJoistTemplate.GetJoistTemplateCodeBehindFromServer codeReceiver, out CMSJoistMasterTemplate masterTemplate, out SpcUnitSystem unitSystem);
        internal UpdateJoistFromServer DetailTemplateReceiver;

        internal string ServerLocation
        {
            get { return _strServerLoacation; }
            set { _strServerLoacation = value; }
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

        /// <summary>
        /// Makes every current property writable; StartEdit calls this before a server refresh adds
        /// properties.
        /// </summary>
        internal void UnLockProperties()
        {
            foreach (SpcProperty prop in _properties.Values)
            {
                prop.ReadOnly = false;
            }
        }

        /// <summary>
        /// Makes every property read-only; EndEdit calls this, so after a refresh newly added
        /// properties are locked as well.
        /// </summary>
        internal void LockProperties()
        {
            foreach (SpcProperty prop in _properties.Values)
            {
                prop.ReadOnly = true;
            }
        }

        /// <summary>
        /// Creates a template with no ID and no plugin naming; InitializeAssemblyInfo is not run,
        /// so the code-behind stays null until assigned through CodeBehind.
        /// </summary>
        public CMSJoistTemplate(SpcCatalogManager catalogManager, string strCache, SpcLocalConvention localConvention)
        {
            _catalogManager = catalogManager;

            _properties = new SpcPropertyDictionary(_catalogManager);

            _strCacheDir = strCache;

            _localConvention = localConvention;
        }

        /// <summary>
        /// The UID doubles as the initial display name; InitializeAssemblyInfo then derives file
        /// and plugin names from it, so strUID must be non-null and the catalog manager must supply
        /// DataVersion.
        /// </summary>
        public CMSJoistTemplate(SpcCatalogManager catalogManager, string strCache, string strUID, SpcLocalConvention localConvention)
        {
            _catalogManager = catalogManager;

            _strTemplateID = strUID;
            _strDisplayName = strUID;

            _properties = new SpcPropertyDictionary(_catalogManager);

            _strCacheDir = strCache;

            _localConvention = localConvention;

            InitializeAssemblyInfo();
        }

        public SpcCatalogManager CatalogManager
        {
            get
            {
                return _catalogManager;
            }
        }

        public string ID
        {
            get
            {
                return _strTemplateID;
            }
        }

        public CMSJoistTemplate DetailTemplate
        {
            get
            {
                return detailtemplate;
            }
        }

        public SpcTemplateState State
        {
            get
            {
                return _state;
            }

            set
            {
                _state = value;
            }
        }

        /// <summary>
        /// When a large icon name is known and a receiver is attached, every read disposes the
        /// cached image and fetches a fresh one; callers get a clone, so disposing the returned
        /// image leaves the cache intact.
        /// </summary>
        public System.Drawing.Image IconLarge
        {
            get
            {
                IfReqUpdateFromServer();

                if (!string.IsNullOrEmpty(_strLargeIconName))
                {
                    if (IconLargeReceiver != null)
                    {
                        if (_templateLargeIcon != null)
                            _templateLargeIcon.Dispose();

                        _templateLargeIcon = IconLargeReceiver(_strTemplateID);
                    }
                }

                if (_templateLargeIcon == null)
                    return null;

                return (System.Drawing.Image)_templateLargeIcon.Clone();
            }

            // Stores the image as the cache; the next read replaces it whenever an icon name and
            // receiver are present.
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

                return _strLargeIconName;
            }

            set
            {
                _strLargeIconName = value;
            }
        }

        /// <summary>
        /// Same refresh-and-clone pattern as IconLarge, using the small icon name and
        /// IconJoistSmallReceiver.
        /// </summary>
        public System.Drawing.Image IconSmall
        {
            get
            {
                IfReqUpdateFromServer();

                if (!string.IsNullOrEmpty(_strSmallIconName))
                {
                    if (IconJoistSmallReceiver != null)
                    {
                        if (_templateSmallIcon != null)
                            _templateSmallIcon.Dispose();

                        _templateSmallIcon = IconJoistSmallReceiver(_strTemplateID);
                    }
                }

                if (_templateSmallIcon == null)
                    return null;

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

                return _strSmallIconName;
            }

            set
            {
                _strSmallIconName = value;
            }
        }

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

        public string PluginAssemblyName
        {
            get
            {
                IfReqUpdateFromServer();

                return _strPluginAssemblyName;
            }

            set
            {
                _strPluginAssemblyName = value;
            }
        }

        /// <summary>
        /// Not touched by server refresh; only the constructors and this setter assign it.
        /// </summary>
        public string CacheLocation
        {
            get
            {
                return _strCacheDir;
            }

            set
            {
                _strCacheDir = value;
            }
        }

        public string Description
        {
            get
            {
                IfReqUpdateFromServer();

                return _strDescription;
            }

            set
            {
                _strDescription = value;
            }
        }

        public SpcPropertyDictionary Properties
        {
            get
            {
                IfReqUpdateFromServer();

                return _properties;
            }
        }

        public SpcProperty this[string propName]    // indexer
        {
            get
            {
                IfReqUpdateFromServer();

                return _properties[propName];
            }
        }

        public List<string> IgnoreStockProperty
        {
            get
            {
                IfReqUpdateFromServer();

                return _ignoreStockPropertyList;
            }
        }

        public CMSJoistMasterTemplate MasterTemplate
        {
            get
            {
                IfReqUpdateFromServer();

                return _masterTemplate;
            }

            set
            {
                _masterTemplate = value;
            }
        }

        public SpcCodeBehind CodeBehind
        {
            get
            {
                IfReqUpdateFromServer();

                return _codeBehind;
            }

            // A value assigned here always counts as changed. Any plugin already loaded for this
            // template is removed and the load and error flags are cleared. Recompilation happens
            // at once only when a language, a file name and a CodeBehindReceiver are all present;
            // otherwise CanLoadAssembly stays false until CreateHelperAssembly runs.
            set
            {
                // Update CodeBehind, remove current assembly and create helper assembly
                _codeBehind = value;
                _codeBehind.Dirty = true;

                SCAssemblyLoader.RemoveJoistPlugin(this);

                _canLoadAssembly = false;
                _dynamicAssembleyGenerationError = false;

                if (!String.IsNullOrEmpty(_strCodeBehindLanguage) && !String.IsNullOrEmpty(_strCodeBehindFileName))
                {
                    if (CodeBehindReceiver != null)
                    {
                        // Because the new code-behind is dirty, CreateCodeBehind skips the server
                        // fetch and compiles the blocks just assigned.
                        CreateHelperAssembly();
                    }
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
            get
            {
                return _geometryUnit;
            }

            set
            {
                _geometryUnit = value;
            }
        }

        public SpcLocalConvention LocalConvention
        {
            get
            {
                return _localConvention;
            }

            // The next server refresh reads this convention to pick the STRUCT_BAR_JOIST
            // definition for the properties it adds.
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

        /// <summary>
        /// Reflects the StartEdit/EndEdit cycle; the setter changes only the flag and does not lock
        /// or unlock any property.
        /// </summary>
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

        public string BaseDataVersion
        {
            get
            {
                return _strBaseDataVersion;
            }

            set
            {
                _strBaseDataVersion = value;
            }
        }

        public string UnitSystem
        {
            get
            {
                return _strUnitSystem;
            }

            set
            {
                _strUnitSystem = value;
            }
        }

        private void OnLocalCoventionChange()
        {
        }

        /// <summary>
        /// Derives names from the ID and the catalog DataVersion. For ID "K Series-2" and version
        /// "8.1" the results are definition file K_Series-2.xml, helper SJI_K_Series_2_Helper,
        /// plugin name SJI_K_Series_2_Helper_8_1, and an assembly name ending
        /// .SJI_K_Series_2_Helper.8.1.dll. The code-behind file becomes SJI_K_Series_2_Helper.xml.
        /// Hyphens are replaced only in the helper name, so the definition file keeps them.
        /// </summary>
        private void InitializeAssemblyInfo()
        {
            string strVersion = CatalogManager.DataVersion;

            string strTemplateID = _strTemplateID;
            strTemplateID = strTemplateID.Replace(' ', '_');

            _strDefinitionFile = strTemplateID + ".xml";

            string strHelperClassName1 = "SJI_" + strTemplateID + "_Helper";
            string strHelperClassName = strHelperClassName1.Replace(' ', '_');
            strHelperClassName = strHelperClassName.Replace('-', '_');

            // Dots in the version become underscores because the plugin name is used as the class
            // name in the generated source.
            _strPluginName = strHelperClassName + "_" + strVersion.Replace('.', '_');

            // The assembly file name keeps the dotted version, unlike the plugin class name.
            strTemplateID = "Bentley.Structural.PropertyCatalog.Plugins." + strHelperClassName + "." + strVersion + ".dll";

            _strPluginAssemblyName = strTemplateID;

            _strCodeBehindLanguage = "C#";
            _strCodeBehindFileName = strHelperClassName + ".xml";

            _codeBehind = SpcCodeBehind.CreateNewCodeBehind();
        }

        /// <summary>
        /// Writes generated source into strCode only when the code-behind is dirty; otherwise
        /// strCode is left as passed in. A clean code-behind is first replaced by the server copy
        /// when a language, file name and receiver exist, and that copy is then generated if it is
        /// dirty.
        /// </summary>
        private void CreateCodeBehind(ref string strCode)
        {
            StringBuilder stb = new StringBuilder();

            if (!_codeBehind.Dirty && !String.IsNullOrEmpty(_strCodeBehindLanguage) && !String.IsNullOrEmpty(_strCodeBehindFileName))
            {
                if (CodeBehindReceiver != null)
                {
                    _codeBehind = CodeBehindReceiver(_strTemplateID);

                    _dynamicAssembleyGenerationError = false;
                }
            }

            // Layout: using directives, assembly attributes, then a class named after the plugin
            // deriving from CMSJoistExtension, with each override filled from its stored code
            // block.
            if (_codeBehind.Dirty)
            {
                stb.AppendLine("using System;");
                stb.AppendLine("using System.Collections.Generic;");
                stb.AppendLine("using System.Text;");

                stb.AppendLine("using Bentley.Structural.PropertyCatalog.Client;");

                stb.AppendLine("using System.Reflection;");
                stb.AppendLine("using System.Runtime.CompilerServices;");
                stb.AppendLine("using System.Runtime.InteropServices;");
                stb.AppendLine("using System.Diagnostics;");

                stb.AppendLine("[assembly: AssemblyCompany(\"Bentley Systems Inc.\")]");
                stb.AppendLine("[assembly: AssemblyProduct(\"Bentley.Structural.PropertyCatalog.Client\")]");
                stb.AppendLine("[assembly: AssemblyCopyright(\"Copyright © Bentley Systems Inc. 2011\")]");
                stb.AppendLine("[assembly: ComVisible(false)]");
                stb.AppendLine("[assembly: AssemblyVersion(\"1.0.0.0\")]");
                stb.AppendLine("[assembly: AssemblyFileVersion(\"1.0.0.0\")]");

                stb.AppendLine("namespace Bentley.Structural.PropertyCatalog.Plugins");
                stb.AppendLine("{");

                // Type.ToString yields the full type name, so the generated file needs no extra
                // using for the base class.
                stb.AppendFormat("public class {0} : {1}", _strPluginName, typeof(CMSJoistExtension).ToString());
                stb.AppendLine("\n{");

                stb.AppendLine("\npublic override void GetErrorCodes(string strCulture, string strErrorCodeFile)\n{\n");
                // A missing or empty block leaves the method body empty, which compiles for the
                // void overrides.
                SpcCodeBlock code = _codeBehind.GetCodeBlock("GetErrorCodes");
                string strTemp = (code == null) ? string.Empty : code.Code;

                if (!String.IsNullOrEmpty(strTemp))
                {
                    stb.AppendLine(strTemp);
                }
                stb.AppendLine("\n}");

                stb.AppendLine("\npublic override void CreateGeometry(CMSJoistModel model)\n{\n");

                code = _codeBehind.GetCodeBlock("CreateGeometry");
                strTemp = (code == null) ? string.Empty : code.Code;

                if (!String.IsNullOrEmpty(strTemp))
                {
                    stb.AppendLine(strTemp);
                }
                stb.AppendLine("\n}");

                stb.AppendLine("\npublic override void CalculateStructuralJoistProperties(CMSJoistModel model)\n{\n");

                // Block names differ from the override names: CalculateStructuralProperties fills
                // CalculateStructuralJoistProperties, and
                // CalculateStructuralSectionDependentProperties fills
                // CalculateStructuralJoistDependentProperties.
                code = _codeBehind.GetCodeBlock("CalculateStructuralProperties");
                strTemp = (code == null) ? string.Empty : code.Code;

                if (!String.IsNullOrEmpty(strTemp))
                {
                    stb.AppendLine(strTemp);
                }
                stb.AppendLine("\n}");

                stb.AppendLine("\npublic override void CalculateStructuralJoistDependentProperties(CMSJoistModel model)\n{\n");

                code = _codeBehind.GetCodeBlock("CalculateStructuralSectionDependentProperties");
                strTemp = (code == null) ? string.Empty : code.Code;

                if (!String.IsNullOrEmpty(strTemp))
                {
                    stb.AppendLine(strTemp);
                }
                stb.AppendLine("\n}");

                stb.AppendLine("\npublic override bool Validate(ref List<string> errorStack)\n {\n");

                code = _codeBehind.GetCodeBlock("Validate");
                strTemp = (code == null) ? string.Empty : code.Code;

                if (!String.IsNullOrEmpty(strTemp))
                {
                    stb.AppendLine(strTemp);
                }
                else
                {
                    // Validate must return a bool, so a template without a Validate block always
                    // passes validation.
                    stb.AppendLine("return true;");
                }
                stb.AppendLine("\n}");

                //User defined functions

                code = _codeBehind.GetCodeBlock("UserDefinedFunctions");
                // Pasted as class members after the overrides, so these functions can be called
                // from any of the override bodies.
                strTemp = (code == null) ? string.Empty : code.Code;

                if (!String.IsNullOrEmpty(strTemp))
                {
                    stb.AppendLine(strTemp);
                }

                stb.AppendLine("\n");

                //Class is ended
                stb.AppendLine("}");

                stb.AppendLine("}");

                strCode = stb.ToString();
            }
        }

        /// <summary>
        /// Unlocks with StartEdit, fetches the contract once, copies its scalar fields and appends
        /// the current DataVersion to the plugin names. A server PluginName X with version 8.1
        /// becomes X_8_1 and assembly X.8.1.dll. Each server property is converted to the client
        /// unit system and added with the bar-joist convention definition if present. EndEdit then
        /// relocks all properties.
        /// </summary>
        private void IfReqUpdateFromServer()
        {
            if (_bNeedUpdateFromServer)
            {
                if (DetailTemplateReceiver != null)
                {
                    StartEdit();
                    string strVersion = CatalogManager.DataVersion;

                    CMSJoistMasterTemplate masterTemplate = null;
                    SpcUnitSystem unitSystem = null;
                    ServiceContract.CMSSJoistTemplate temp =
                            DetailTemplateReceiver.Invoke(_strTemplateID, ref IconLargeReceiver, ref IconJoistSmallReceiver, ref CodeBehindReceiver, out masterTemplate, out unitSystem);

                    _strDefinitionFile = temp.DefinitionFile;
                    _strDescription = temp.Description;
                    _strDisplayName = temp.DisplayName;
                    _isPublished = temp.IsPublished;
                    _strLargeIconName = temp.IconLarge;
                    _strSmallIconName = temp.IconSmall;
                    _geometryUnit = temp.GeometricUnit;
                    _strBaseDataVersion = temp.BaseDataVersion;
                    
                    _masterTemplate = masterTemplate;
                    _strServerLoacation = temp.Location;
                    _strPluginAssemblyName = temp.PluginAssemblyName + "." + strVersion + ".dll";
                    _strPluginName = temp.PluginName + "_" + strVersion.Replace('.', '_');
                    _strCodeBehindLanguage = temp.CodeBehindLanguage;
                    _strCodeBehindFileName = temp.CodeBehindFileName;

                    SpcLocalConventionDef localConventionDef = null;

                    // Without a convention or a STRUCT_BAR_JOIST entry, properties are added with
                    // a null definition.
                    if (_localConvention != null && _localConvention.Contains("STRUCT_BAR_JOIST"))
                        localConventionDef = _localConvention["STRUCT_BAR_JOIST"];

                    // Properties are added into the existing dictionary rather than replacing it;
                    // how a name already present is handled is up to
                    // SpcPropertyDictionary.AddProperty.
                    foreach (ServiceContract.SCSProperty prop in temp.Properties.InnerCollection.Values)
                    {
                        _properties.AddProperty(localConventionDef, SpcCatalogManager.ConvertServerPropertyToClient(prop, _catalogManager.ClientInfo.UnitSystem), _catalogManager.ClientInfo.UnitSystem);
                    }

                    // Cleared only after every property is added, so a refresh interrupted by an
                    // exception is retried on the next getter call.
                    _bNeedUpdateFromServer = false;
                    EndEdit();
                }
            }
        }

        /// <summary>
        /// Compiles only a dirty code-behind; a clean one sets CanLoadAssembly true without
        /// compiling. Empty source or an earlier compile error leaves it false. A successful
        /// compile clears Dirty and sets it true; errors set the error flag, blocking recompiles
        /// until the code-behind is reassigned or refetched.
        /// </summary>
        public void CreateHelperAssembly()
        {
            string strCodeString = string.Empty;

            CreateCodeBehind(ref strCodeString);

            if (_codeBehind.Dirty)
            {
                if (!String.IsNullOrEmpty(strCodeString) && !_dynamicAssembleyGenerationError)
                {
                    System.CodeDom.Compiler.CompilerParameters parameters = new System.CodeDom.Compiler.CompilerParameters();
                    System.CodeDom.Compiler.CompilerResults results = null;

                    // GenerateInMemory is false, so a real DLL is written to the cache folder
                    // under the plugin assembly name.
                    parameters.OutputAssembly = System.IO.Path.Combine(_strCacheDir + "Assembly\\", _strPluginAssemblyName);
                    parameters.GenerateExecutable = false;
                    parameters.GenerateInMemory = false;

                    // Defining TRACE keeps Trace calls in the generated code.
                    parameters.CompilerOptions = "/optimize /define:TRACE";
                    parameters.ReferencedAssemblies.Add("System.dll");

                    // Add references to the referencing assembly
                    string strAssemblyFile = System.Reflection.Assembly.GetExecutingAssembly().Location.ToString();
                    // References the assembly running this code so the generated class can derive
                    // from CMSJoistExtension and use the client types.
                    parameters.ReferencedAssemblies.Add(strAssemblyFile);

                    using (Microsoft.CSharp.CSharpCodeProvider p = new Microsoft.CSharp.CSharpCodeProvider())
                    {
                        results = p.CompileAssemblyFromSource(parameters, new string[] { strCodeString });
                    }

                    // Only errors, not warnings, count as failure.
                    if (results != null && results.Errors.HasErrors)
                    {
                        _canLoadAssembly = false;
                        _dynamicAssembleyGenerationError = true;
                    }
                    else
                    {
                        _codeBehind.Dirty = false; // reset
                        _canLoadAssembly = true;
                    }
                }
                else
                {
                    _canLoadAssembly = false;
                }
            }
            else
            {
                _canLoadAssembly = true;
            }

        }

        /// <summary>
        /// Reads the field directly, skipping the refresh the DisplayName getter performs; after
        /// the UID constructor this is the UID.
        /// </summary>
        public override string ToString()
        {
            return _strDisplayName;
        }

        public void StartEdit()
        {
            // Unlocks the template and every current property; pair with EndEdit.
            _bLocked = false;
            UnLockProperties();
        }

        public void EndEdit()
        {
            // Locks every property, including ones added since StartEdit, before marking the
            // template locked.
            LockProperties();
            _bLocked = true;
        }

        /// <summary>
        /// Returns false and changes nothing when propID is already present; a null propID makes
        /// the dictionary throw ArgumentNullException.
        /// </summary>
        public bool AddDetailTemplate(string propID, CMSJoistTemplate jTempDetail)
        {
            if (_detaiTemplate == null)
            {
                _detaiTemplate = new Dictionary<string, CMSJoistTemplate>();
            }
            if (!_detaiTemplate.ContainsKey(propID))
            {
                _detaiTemplate.Add(propID, jTempDetail);
                detailtemplate = jTempDetail;
                return true;
            }
            return false;
        }

        internal bool IsCodeBehindUpToDate()
        {
            // The up-to-date decision is made entirely by the catalog manager for this template.
            return _catalogManager.IsCodeBehindUpToDate(this);
        }
    } // end of class CMSJoistTemplate

} //end of namespace
