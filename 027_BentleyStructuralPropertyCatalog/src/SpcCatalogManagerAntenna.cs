/*
 * Keeps catalog antenna templates and the user code attached to them, and compiles that code into
 * a helper assembly in the template's cache directory. A template pulls its definition, names and
 * properties from a server once, the first time most of its getters run, through delegate
 * receivers that other code assigns. Around that pull the properties are unlocked and then
 * relocked. The template wraps named code blocks into overridden methods of a generated class
 * derived from CMSAntennaExtension and compiles it with the CodeDOM C# provider. Two
 * dictionary-based collections keep a modified flag that raises a commit callback when it is
 * cleared, unless notifications are locked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Bentley.Structural.PropertyCatalog.Client.ServiceContract;
using System.IO;
using System.Drawing;
using System.CodeDom.Compiler;
using System.Reflection;
using System.Security;
namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// Dictionary of antenna types keyed by string, with modified-state tracking through
    /// ISCTrackable.
    /// </summary>
    internal class CMSAntennaTypeCollection : Dictionary<string, CMSAntennaType>, ISCTrackable
    {
        public delegate void OnBeforeRemove();

        /// <summary>
        /// SetModified calls this with SCTrackableOperation.CommitData and an empty ID.
        /// </summary>
        public delegate void OnModified(int iOperation, string sID);

        /// <summary>
        /// Written only by SetModified and read by IsModified.
        /// </summary>
        private bool _bModified = false;
        /// <summary>
        /// While true, SetModified still updates the flag but invokes no callback.
        /// </summary>
        private bool _bLockEvent = false;
        private OnModified OnModifiedDelegate = null;
        private OnBeforeRemove OnBeforeRemoveDelegate = null;
        private CMSAntennaTemplateCollection _templates;
        private SpcTablePropertyTypeCollection _tblPropertyTypeList;
        private SpcCatalogManager _catalogManager;

        /// <summary>
        /// Leaves every reference null, so SetModified never notifies.
        /// </summary>
        public CMSAntennaTypeCollection()
        {
        }

        public CMSAntennaTypeCollection(SpcCatalogManager catalogManager, CMSAntennaTemplateCollection templates, SpcTablePropertyTypeCollection tblPropertyTypeList, OnModified callback1, OnBeforeRemove callback2)
        {
            _catalogManager = catalogManager;
            _templates = templates;
            _tblPropertyTypeList = tblPropertyTypeList;
            OnModifiedDelegate = callback1;
            OnBeforeRemoveDelegate = callback2;
        }

        /// <summary>
        /// Only the callbacks are stored; the catalog manager, templates and property type list
        /// stay null.
        /// </summary>
        public CMSAntennaTypeCollection(OnModified callback1, OnBeforeRemove callback2)
        {
            OnModifiedDelegate = callback1;
            OnBeforeRemoveDelegate = callback2;
        }

        public bool IsModified()
        {
            return _bModified;
        }

        /// <summary>
        /// The callback fires only on a true-to-false transition, i.e. when pending changes are
        /// committed: true then false notifies, while false then false, true then true and false
        /// then true do not. The flag is updated even while notifications are locked.
        /// </summary>
        public void SetModified(bool Modified)
        {
            if (!_bLockEvent)
            {
                if (_bModified && !Modified && OnModifiedDelegate != null)
                {
                    OnModifiedDelegate((int)SCTrackableOperation.CommitData, String.Empty);
                }
            }
            _bModified = Modified;
        }

        /// <summary>
        /// Locking does not nest: one UnLockAllNotification call re-enables callbacks after any
        /// number of lock calls.
        /// </summary>
        public void LockAllNotification()
        {
            _bLockEvent = true;
        }

        public void UnLockAllNotification()
        {
            _bLockEvent = false;
        }      

    }

    /// <summary>
    /// Summary description for CMSAntennaTemplate.
    /// </summary>
    public class CMSAntennaTemplate
    {
        internal delegate Image GetIconLargeForTemplate(string strTemplateID);
        internal delegate Image GetIconSmallForTemplate(string strTemplateID);
        /// <summary>
        /// The code-behind receiver is passed by ref, so the callee can replace the template's
        /// CodeBehindReceiver field.
        /// </summary>
        internal delegate CMSSAntennaTemplate UpdateAntennaFromServer(string strIDref, ref GetAntennaTemplateCodeBehindFromServer codeReceiver);
        internal delegate CMSAntennaCodeBehind GetAntennaTemplateCodeBehindFromServer(string strTemplateID);

        /// <summary>
        /// Exposes the public detailtemplate field; nothing in this class assigns it.
        /// </summary>
        public CMSAntennaTemplate DetailTemplate { get { return detailtemplate; } }
        public CMSAntennaTemplate detailtemplate;
        private string _strTemplateID;
        private string _strDisplayName;
        private string _strDescription;
        private string _strDefinitionFile;
        private string _strPluginName;
        private string _strPluginAssemblyName;
        private string _strCacheDir;
        private Image _templateLargeIcon = null;
        private string _strLargeIconName = null;
        private Image _templateSmallIcon = null;
        private string _strServerLoacation = null;
        private SpcPropertyDictionary _properties;
        private SpcLocalConvention _localConvention;
        private SpcTemplateState _state = SpcTemplateState.Uptodate;
        private SpcCodeBehind _codeBehind;
        /// <summary>
        /// Set true by CreateHelperAssembly when compilation succeeds or nothing needs compiling,
        /// and cleared whenever a new code behind is assigned.
        /// </summary>
        private bool _canLoadAssembly = false;
        /// <summary>
        /// While true and TemplateReceiver is set, the next call to most getters fetches the
        /// template from the server once.
        /// </summary>
        private bool _bNeedUpdateFromServer = false;
        private bool _isPublished = false;
        private SpcCatalogManager _catalogManager = null;
        private List<string> _ignoreStockPropertyList = new List<string>();
        private bool _bLocked = false;
        private string _strCodeBehindFileName = string.Empty;
        private string _strCodeBehindLanguage = string.Empty;
        /// <summary>
        /// Set after a failed compile so CreateHelperAssembly does not try again; cleared when a
        /// code behind is assigned or dropped in CreateCodeBehind.
        /// </summary>
        private bool _dynamicAssembleyGenerationError;
        private string _strBaseDataVersion;
        private string _geometryUnit = "m";
        private string _strUnitSystem;

        /// <summary>
        /// Each receiver is assigned from outside; a null receiver disables the matching server
        /// lookup.
        /// </summary>
        internal GetIconLargeForTemplate IconLargeReceiver = null;
        internal GetIconSmallForTemplate IconAntennaSmallReceiver = null;
        internal GetAntennaTemplateCodeBehindFromServer CodeBehindReceiver = null;
        internal UpdateAntennaFromServer TemplateReceiver = null;

        /// <summary>
        /// Leaves the ID null and skips InitializeAssemblyInfo, so file, plugin and assembly names
        /// and the code behind stay unset until assigned.
        /// </summary>
        public CMSAntennaTemplate(SpcCatalogManager catalogManager, string strCache, SpcLocalConvention localConvention)
        {
            _catalogManager = catalogManager;
            _properties = new SpcPropertyDictionary(_catalogManager);
            _strCacheDir = strCache;
            _localConvention = localConvention;
        }

        /// <summary>
        /// The ID also serves as the initial display name. InitializeAssemblyInfo reads
        /// CatalogManager.DataVersion and the ID, so both must be non-null here.
        /// </summary>
        public CMSAntennaTemplate(SpcCatalogManager catalogManager, string strCache, String strUID, SpcLocalConvention localConvention)
        {
            _catalogManager = catalogManager;
            _strTemplateID = strUID;
            _strDisplayName = strUID;
            _properties = new SpcPropertyDictionary(_catalogManager);
            _strCacheDir = strCache;
            _localConvention = localConvention;
            InitializeAssemblyInfo();
        }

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
        /// StartEdit calls this before the server refresh writes properties.
        /// </summary>
        internal void UnLockProperties()
        {
            foreach (SpcProperty property in _properties.Values)
            {
                property.ReadOnly = false;
            }
        }

        /// <summary>
        /// EndEdit calls this so properties are read-only outside an edit.
        /// </summary>
        internal void LockProperties()
        {
            foreach (SpcProperty property in _properties.Values)
            {
                property.ReadOnly = true;
            }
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
        /// When an icon name and IconLargeReceiver are both present, every read disposes the cached
        /// image and fetches a new one. A clone is returned, so the caller owns it and may dispose
        /// it without touching the cache. The setter stores the image without disposing the
        /// previous one.
        /// </summary>
        public Image IconLarge
        {
            get
            {
                IfReqUpdateFromServer();
                if (!String.IsNullOrEmpty(_strLargeIconName) && IconLargeReceiver != null)
                {
                    if (_templateLargeIcon != null)
                    {
                        _templateLargeIcon.Dispose();
                    }
                    _templateLargeIcon = IconLargeReceiver(_strTemplateID);
                }
                if (_templateLargeIcon == null)
                {
                    return null;
                }
                return (Image)(_templateLargeIcon.Clone());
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
                // return the value from server
                IfReqUpdateFromServer();
                return _strLargeIconName;
            }
            set
            {
                _strLargeIconName = value;
            }
        }

        /// <summary>
        /// Reading still triggers the server refresh, but the result is always null whatever the
        /// setter stored.
        /// </summary>
        public Image IconSmall
        {
            get
            {
                // ignored
                IfReqUpdateFromServer();
                return null;
            }
            set
            {
                _templateSmallIcon = value;
            }
        }

        public string DefinitionFile
        {
            get
            {
                // returns the value from server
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
                // returns the value from server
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
                // returns the value from server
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
                // returns the value from server
                IfReqUpdateFromServer();
                return _strPluginAssemblyName;
            }
            set
            {
                _strPluginAssemblyName = value;
            }
        }

        public string CacheLocation
        {
            get
            {
                // ignored: local value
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
                // returns the value from server
                IfReqUpdateFromServer();
                return _strDescription;
            }
            set
            {
                _strDescription = value;
            }
        }
        // returns the property dictionary which contains all the SpcProperty object.
        public SpcPropertyDictionary Properties
        {
            get
            {
                IfReqUpdateFromServer();
                return _properties;
            }
        }

        /// <summary>
        /// Refreshes from the server first, so a property added by the server is found on the first
        /// lookup.
        /// </summary>
        public SpcProperty this[String propName]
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

        public SpcCodeBehind CodeBehind
        {
            get
            {
                IfReqUpdateFromServer();
                return _codeBehind;
            }
            // Assigning marks the code behind dirty and resets both assembly flags. It compiles at
            // once only when language, file name and CodeBehindReceiver are all set; otherwise
            // CreateHelperAssembly must be called explicitly. A null value throws at the Dirty
            // assignment.
            set
            {
                _codeBehind = value;
                _codeBehind.Dirty = true;
                _canLoadAssembly = false;
                _dynamicAssembleyGenerationError = false;
                if (!string.IsNullOrEmpty(_strCodeBehindLanguage) && !string.IsNullOrEmpty(_strCodeBehindFileName) && CodeBehindReceiver != null)
                {
                    CreateHelperAssembly();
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
        /// Not refreshed from the server; StartEdit clears it and EndEdit sets it.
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
            get { return _strUnitSystem; }
            set { _strUnitSystem = value; }
        }

        private void OnLocalCoventionChange()
        {
        }

        /// <summary>
        /// Derives file, class and assembly names from the ID and data version. Example: ID "My
        /// Tower-1" with DataVersion "2.0" gives definition file "My_Tower-1.xml", plugin class
        /// "SJI_My_Tower_1_Helper_2_0", an assembly name of the plugin namespace prefix plus
        /// "SJI_My_Tower_1_Helper.2.0.dll", and code-behind file "SJI_My_Tower_1_Helper.xml".
        /// Spaces, hyphens and dots are replaced in the plugin name because it becomes a C# class
        /// name.
        /// </summary>
        private void InitializeAssemblyInfo()
        {
            string strDVersion = CatalogManager.DataVersion;

            string strModifiedID = _strTemplateID;
            strModifiedID = strModifiedID.Replace(' ', '_');
            _strDefinitionFile = strModifiedID + ".xml";

            string strModified = "SJI_" + strModifiedID + "_Helper";

            strModified = strModified.Replace(' ', '_');
            strModified = strModified.Replace('-', '_');
            _strPluginName = strModified + "_" + strDVersion.Replace('.', '_');

            strModifiedID = "Bentley.Structural.PropertyCatalog.Plugins." + strModified + "." + strDVersion + ".dll";

            _strPluginAssemblyName = strModifiedID;
            _strCodeBehindLanguage = "C#";
            _strCodeBehindFileName = strModified + ".xml";
            // Starts with an empty code behind, so CreateCodeBehind has an object to check Dirty
            // on.
            _codeBehind = SpcCodeBehind.CreateNewCodeBehind();//create empty code behind
        }

        /// <summary>
        /// Writes source into strCode only when the code behind exists and is dirty; otherwise
        /// strCode keeps the caller's value. Each overridden method body is the text of one named
        /// block, or empty when the block is missing. Block IDs differ from method names, e.g.
        /// "CalculateStructuralProperties" fills CalculateStructuralAntennaProperties.
        /// </summary>
        private void CreateCodeBehind(ref string strCode)
        {
            StringBuilder strCodeBehind = new StringBuilder();
            // A clean code behind that can be fetched from the server is dropped here. The Dirty
            // check just below then skips code generation.
            if (!_codeBehind.Dirty && !string.IsNullOrEmpty(_strCodeBehindLanguage) && !string.IsNullOrEmpty(_strCodeBehindFileName) && CodeBehindReceiver != null)
            {
                _codeBehind = null;
                _dynamicAssembleyGenerationError = false;
            }

            if (_codeBehind != null && _codeBehind.Dirty)
            {
                strCodeBehind.AppendLine("using System;");
                strCodeBehind.AppendLine("using System.Collections.Generic;");
                strCodeBehind.AppendLine("using System.Text;");
                strCodeBehind.AppendLine("using Bentley.Structural.PropertyCatalog.Client;");
                strCodeBehind.AppendLine("using System.Reflection;");
                strCodeBehind.AppendLine("using System.Runtime.CompilerServices;");
                strCodeBehind.AppendLine("using System.Runtime.InteropServices;");
                strCodeBehind.AppendLine("using System.Diagnostics;");
                strCodeBehind.AppendLine("[assembly: AssemblyCompany(\"Bentley Systems Inc.\")]");
                strCodeBehind.AppendLine("[assembly: AssemblyProduct(\"Bentley.Structural.PropertyCatalog.Client\")]");
                strCodeBehind.AppendLine("[assembly: AssemblyCopyright(\"Copyright © Bentley Systems Inc. 2011\")]");
                strCodeBehind.AppendLine("[assembly: ComVisible(false)]");
                strCodeBehind.AppendLine("[assembly: AssemblyVersion(\"1.0.0.0\")]");
                strCodeBehind.AppendLine("[assembly: AssemblyFileVersion(\"1.0.0.0\")]");
                strCodeBehind.AppendLine("namespace Bentley.Structural.PropertyCatalog.Plugins");
                strCodeBehind.AppendLine("{");//start 1
                // AppendFormat adds no newline; the next line begins with "\n{", which ends the
                // class header.
                strCodeBehind.AppendFormat("public class {0} : {1}", _strPluginName, typeof(CMSAntennaExtension).ToString());
                strCodeBehind.AppendLine("\n{");//start 2

                // return the errorCode file in given culture
                strCodeBehind.AppendLine("\npublic override void GetErrorCodes(string strCulture, string strErrorCodeFile)\n{\n"); // start method 0
                SpcCodeBlock codeblock = _codeBehind.GetCodeBlock("GetErrorCodes");
                string strCodeText = codeblock != null ? codeblock.Code : string.Empty;
                if (!string.IsNullOrEmpty(strCodeText))
                {
                    strCodeBehind.AppendLine(strCodeText);
                }
                strCodeBehind.AppendLine("\n}");// end method 0

                // public override void CreateGeometry()
                strCodeBehind.AppendLine("\npublic override void CreateGeometry(CMSAntennaModel model)\n{\n"); // start method
                codeblock = _codeBehind.GetCodeBlock("CreateGeometry");
                strCodeText = codeblock != null ? codeblock.Code : string.Empty;
                if (!string.IsNullOrEmpty(strCodeText))
                {
                    strCodeBehind.AppendLine(strCodeText);
                }
                strCodeBehind.AppendLine("\n}");// end method

                // public override void CalculateStructuralAntennaProperties()
                strCodeBehind.AppendLine("\npublic override void CalculateStructuralAntennaProperties(CMSAntennaModel model)\n{\n"); // start method

                codeblock = _codeBehind.GetCodeBlock("CalculateStructuralProperties"); 
                strCodeText = codeblock != null ? codeblock.Code : string.Empty;
                if (!string.IsNullOrEmpty(strCodeText))
                {
                    strCodeBehind.AppendLine(strCodeText);
                }
                strCodeBehind.AppendLine("\n}");// end method


                // public override void CalculateStructuralAntennaDependentProperties()
                strCodeBehind.AppendLine("\npublic override void CalculateStructuralAntennaDependentProperties(CMSAntennaModel model)\n{\n"); // start method
                codeblock = _codeBehind.GetCodeBlock("CalculateStructuralSectionDependentProperties");
                strCodeText = codeblock != null ? codeblock.Code : string.Empty;
                if (!string.IsNullOrEmpty(strCodeText))
                {
                    strCodeBehind.AppendLine(strCodeText);
                }
                strCodeBehind.AppendLine("\n}");// end method
                // public virtual bool Validate(ref List<string> errorStack)
                strCodeBehind.AppendLine("\npublic override bool Validate(ref List<string> errorStack)\n {\n"); // start method
                codeblock = _codeBehind.GetCodeBlock("Validate");
                strCodeText = codeblock != null ? codeblock.Code : string.Empty;
                if (!string.IsNullOrEmpty(strCodeText))
                {
                    strCodeBehind.AppendLine(strCodeText);
                }
                else
                {
                    // Validate returns bool, so an empty body would not compile; a missing block
                    // therefore defaults to accepting.
                    strCodeBehind.AppendLine("return true;");
                }
                strCodeBehind.AppendLine("\n}");// end method

                // Function definitions
                codeblock = _codeBehind.GetCodeBlock("UserDefinedFunctions");
                // UserDefinedFunctions text goes in at class level, after the overridden methods,
                // so it must consist of whole member declarations.
                strCodeText = codeblock != null ? codeblock.Code : string.Empty;
                if (!string.IsNullOrEmpty(strCodeText))
                {
                    strCodeBehind.AppendLine(strCodeText);
                }
                strCodeBehind.AppendLine("\n");
                strCodeBehind.AppendLine("}"); // end class                
                strCodeBehind.AppendLine("}");// end namespace
                strCode = strCodeBehind.ToString();
            }
        }

        /// <summary>
        /// The refresh runs once. Fields are assigned directly because _bNeedUpdateFromServer stays
        /// true until the end, so calling a getter here would re-enter. If the receiver throws, the
        /// flag stays set and the properties stay unlocked, and the next getter tries again. The
        /// receiver must return a non-null template.
        /// </summary>
        private void IfReqUpdateFromServer()
        {
            if (_bNeedUpdateFromServer && TemplateReceiver != null)
            {
                // Unlocks the properties so AddProperty can write them; EndEdit relocks them and
                // sets IsLocked.
                StartEdit();
                string strDataVersion = CatalogManager.DataVersion;
                CMSSAntennaTemplate data = TemplateReceiver(_strTemplateID, ref CodeBehindReceiver);
                _strDefinitionFile = data.DefinitionFile;
                _strDescription = data.Description;
                _strDisplayName = data.DisplayName;
                _strServerLoacation = data.Location;

                _strCodeBehindLanguage = data.CodeBehindLanguage;
                _strCodeBehindFileName = data.CodeBehindFileName;
                // Get Local Conventions
                SpcLocalConventionDef localConvention = null;
                // Properties get the "STRUCT_BAR_Antenna" convention entry when one exists;
                // otherwise AddProperty receives null.
                if (_localConvention != null)
                {
                    if (_localConvention.Contains("STRUCT_BAR_Antenna"))
                    {
                        localConvention = _localConvention["STRUCT_BAR_Antenna"];
                    }
                }
                // From Server code
                foreach (SCSProperty propData in data.Properties.InnerCollection.Values)
                {
                    // Each server property is converted into the client unit system before it is
                    // added.
                    _properties.AddProperty(localConvention, SpcCatalogManager.ConvertServerPropertyToClient(propData, _catalogManager.ClientInfo.UnitSystem), _catalogManager.ClientInfo.UnitSystem);
                }
                _bNeedUpdateFromServer = false;
                EndEdit();
            }
        }

        /// <summary>
        /// Outcomes: a dirty code behind with source and no earlier error is compiled, and
        /// CanLoadAssembly reflects success. A dirty code behind after a failed compile gives false
        /// without compiling. A clean or dropped code behind gives true, so the existing assembly
        /// is treated as loadable.
        /// </summary>
        public void CreateHelperAssembly()
        {
            // creates the Source code for the assembly
            string strCode = string.Empty;
            CreateCodeBehind(ref strCode);
            if (_codeBehind != null && _codeBehind.Dirty)
            {
                if (!string.IsNullOrEmpty(strCode) && !_dynamicAssembleyGenerationError) //code is defined by user
                {
                    CompilerParameters cp = new CompilerParameters();
                    CompilerResults cr = null;
                    // The cache directory is joined to "Assembly\" by plain string concatenation,
                    // so it must end with a separator: "cache\" gives "cache\Assembly\<assembly
                    // name>".
                    cp.OutputAssembly = System.IO.Path.Combine(_strCacheDir + @"Assembly\", _strPluginAssemblyName);
                    cp.GenerateExecutable = false;
                    cp.GenerateInMemory = false;
                    cp.CompilerOptions = "/optimize /define:TRACE";
                    cp.ReferencedAssemblies.Add("System.dll");
                    string strAssemblyLocation = Assembly.GetExecutingAssembly().Location.ToString();
                    // References the running assembly so the generated class can derive from
                    // CMSAntennaExtension and use the client types.
                    cp.ReferencedAssemblies.Add(strAssemblyLocation);

                    using (Microsoft.CSharp.CSharpCodeProvider provider = new Microsoft.CSharp.CSharpCodeProvider())
                    {
                        cr = provider.CompileAssemblyFromSource(cp, strCode);
                    }
                    // Only errors fail the build; warnings still produce an assembly.
                    if (cr != null && cr.Errors.HasErrors)
                    {
                        _canLoadAssembly = false;
                        _dynamicAssembleyGenerationError = true;
                        return;
                    }

                    // Dirty is cleared only after a successful compile, so a later
                    // CreateHelperAssembly call does not rebuild.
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
                _canLoadAssembly = true;
            }
        }

        /// <summary>
        /// Reads the field without a server refresh, so before the first refresh it shows the ID or
        /// null.
        /// </summary>
        public override string ToString()
        {
            return _strDisplayName;
        }

        /// <summary>
        /// Call before changing properties; pairs with EndEdit.
        /// </summary>
        public void StartEdit()
        {
            _bLocked = false;
            UnLockProperties();
        }

        /// <summary>
        /// Relocks every property and marks the template locked.
        /// </summary>
        public void EndEdit()
        {
            LockProperties();
            _bLocked = true;
        }
    }

    /// <summary>
    /// Summary description for CMSAntennaTemplateCollection.
    /// </summary>
    internal class CMSAntennaTemplateCollection : Dictionary<String, CMSAntennaTemplate>, ISCTrackable
    {
        public delegate void OnModified(int iOperation, string sID);

        public delegate void OnBeforeRemove();

        /// <summary>
        /// Follows the same rule as the type collection: SetModified invokes the callback only when
        /// the flag goes from true to false while notifications are unlocked.
        /// </summary>
        private bool _bModified = false;
        private bool _bLockEvent = false;
        private SpcCatalogManager _catalogManager;
        private OnModified OnModifiedDelegate = null;
        private OnBeforeRemove OnBeforeRemoveDelegate = null;

        /// <summary>
        /// Without callbacks, SetModified only updates the flag.
        /// </summary>
        public CMSAntennaTemplateCollection(SpcCatalogManager catalogManager)
        {
            _catalogManager = catalogManager;
        }

        public CMSAntennaTemplateCollection(SpcCatalogManager catalogManager, OnModified callback1, OnBeforeRemove callback2)
        {
            _catalogManager = catalogManager;
            OnModifiedDelegate = callback1;
            OnBeforeRemoveDelegate = callback2;
        }

        public bool IsModified()
        {
            return _bModified;
        }

        /// <summary>
        /// Example: after SetModified(true), SetModified(false) raises CommitData unless
        /// LockAllNotification was called first.
        /// </summary>
        public void SetModified(bool Modified)
        {
            if (!_bLockEvent)
            {
                if (_bModified && !Modified && OnModifiedDelegate != null)
                {
                    OnModifiedDelegate((int)SCTrackableOperation.CommitData, String.Empty);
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
                return _catalogManager;
            }
        }
    }

    /// <summary>
    /// Holds a block ID, the text of the function signature it implements, and its body code.
    /// </summary>
    public class CMSAntennaCodeBlock
    {
        private string _strID;
        private string _functionDefinition;        
        private string _code;

        /// <summary>
        /// Code starts null until it is assigned or loaded.
        /// </summary>
        public CMSAntennaCodeBlock(string strID, string strFunction)
        {
            _strID = strID;
            _functionDefinition = strFunction;
        }

        public string ID
        {
            get
            {
                return _strID;
            }
        }

        public string FunctionDefinition
        {
            get { return _functionDefinition; }
            set { _functionDefinition = value; }
        }

        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }
        /// <summary>
        /// Lists a block by its signature rather than its ID.
        /// </summary>
        public override string ToString()
        {
            return _functionDefinition;
        }
    }

    /// <summary>
    /// Stores code blocks keyed by ID and can fill them from an XML file.
    /// </summary>
    public class CMSAntennaCodeBehind
    {
        //const
        private const string CreateVariablePropertyValuesFunction = "public virtual void GetVariablePropertyValues(string strPropID, CMSAntenna Antenna, object obj)";
        private const string CalculatePropertiesFunction = "public virtual void CalculateProperties()";

        /// <summary>
        /// Each constant serves both as an XML element name in LoadCodeBehind and as a block ID.
        /// </summary>
        public const string CreateVariablePropertyValues = "CreateVariablePropertyValues";
        public const string CalculateProperties = "CalculateProperties";

        Dictionary<string, CMSAntennaCodeBlock> _codeBlocks = new Dictionary<string, CMSAntennaCodeBlock>();

        /// <summary>
        /// Not set anywhere in this class; other code marks it.
        /// </summary>
        internal bool Dirty = false;

        internal CMSAntennaCodeBehind()
        {
        }
        /// <summary>
        /// Reads every SCORECODEBEHIND element and uses each recognised child to create or reuse a
        /// block, whose code is overwritten with the trimmed inner text. Children with other names
        /// are skipped, and a repeated child overwrites the earlier one. Any exception, such as a
        /// missing file or malformed XML, is swallowed, and blocks filled before the failure
        /// remain.
        /// </summary>
        internal void LoadCodeBehind(string strFilePath)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            try
            {
                doc.Load(strFilePath);
                System.Xml.XmlNodeList nl = doc.GetElementsByTagName("SCORECODEBEHIND");
                foreach (System.Xml.XmlNode node in nl)
                {
                    foreach (System.Xml.XmlNode childnode in node.ChildNodes)
                    {
                        switch (childnode.Name)
                        {
                            case CreateVariablePropertyValues:
                                CMSAntennaCodeBlock blk = this.CreateNewCodeBlock(CreateVariablePropertyValues, CreateVariablePropertyValuesFunction);
                                blk.Code = childnode.InnerText.Trim();
                                break;
                            case CalculateProperties:
                                CMSAntennaCodeBlock cblk = this.CreateNewCodeBlock(CalculateProperties, CalculatePropertiesFunction);
                                cblk.Code = childnode.InnerText.Trim();
                                break;
                        }
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Returns null when no block has this ID.
        /// </summary>
        public CMSAntennaCodeBlock GetCodeBlock(string blockID)
        {
            CMSAntennaCodeBlock blk = null;
            _codeBlocks.TryGetValue(blockID, out blk);
            return blk;
        }
        /// <summary>
        /// Updates an existing block only; returns false and creates nothing when the ID is
        /// unknown.
        /// </summary>
        public bool SetCodeBlock(string blockID, string code)
        {
            CMSAntennaCodeBlock blk = null;
            _codeBlocks.TryGetValue(blockID, out blk);
            if (blk != null)
            {
                blk.Code = code;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The block gets a new GUID as its ID, so it never collides but cannot be found by a fixed
        /// name.
        /// </summary>
        public CMSAntennaCodeBlock CreateNewCodeBlock(string function)
        {
            CMSAntennaCodeBlock block = new CMSAntennaCodeBlock(Guid.NewGuid().ToString(), function);
            _codeBlocks.Add(block.ID, block);
            return block;
        }
        /// <summary>
        /// Reuses a block with this ID as it is; the function text is applied only when the block
        /// is new.
        /// </summary>
        public CMSAntennaCodeBlock CreateNewCodeBlock(string strID, string function)
        {
            CMSAntennaCodeBlock block = null;
            _codeBlocks.TryGetValue(strID, out block);
            if (block == null)
            {
                block = new CMSAntennaCodeBlock(strID, function);
                _codeBlocks.Add(block.ID, block);
            }
            return block;
        }

        /// <summary>
        /// Only the CreateVariablePropertyValues block is created in advance; CalculateProperties
        /// appears only after LoadCodeBehind finds it.
        /// </summary>
        public static CMSAntennaCodeBehind CreateNewCodeBehind()
        {
            CMSAntennaCodeBehind codeBehind = new CMSAntennaCodeBehind();
            codeBehind.CreateNewCodeBlock(CreateVariablePropertyValues, CreateVariablePropertyValuesFunction);
            return codeBehind;
        }

        /// <summary>
        /// Returns the live dictionary, so changes through it affect this code behind directly.
        /// </summary>
        public Dictionary<string, CMSAntennaCodeBlock> CodeBlocks
        {
            get
            {
                return _codeBlocks;
            }
        }
    }
   
}
