/*
 * Holds a material template's identity, its property dictionary and its code-behind, fills them
 * lazily from the server, and compiles the code-behind into a plugin assembly. A template built
 * with an ID derives its definition file, plugin and assembly names from that ID and the catalog's
 * data version, and starts with a fresh three-block code-behind. While NeedUpdateFromServer is set
 * and TemplateReceiver is bound, the first read of DisplayName, Properties, the indexer,
 * CodeBehind or the plugin names pulls the server definition and clears the flag.
 * CreateHelperAssembly turns a dirty code-behind into C# source, compiles it into the cache's
 * Assembly folder and records the outcome in CanLoadAssembly. Detail templates hang off a master
 * under a property ID and are queried from the server with a composite "master:detail" key.
 */
#region Using directives

using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;

using System.CodeDom.Compiler;
using System.Reflection;
using Microsoft.CSharp;
using System.Drawing;
using Bentley.Structural.PropertyCatalog.Client.ServiceContract;
#endregion

namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// Represent material template
    /// </summary>
    public class SpcMaterialTemplate
    {
        #region Member Variables
        private string _strID;
        private string _strDisplayName;
        private string _strDescription;
        private SpcPropertyDictionary _properties;

        /// <summary>
        /// Set only through AddDetailTemplate on the master; when non-null, IfReqUpdateFromServer
        /// queries with "masterID:ID" instead of the bare ID.
        /// </summary>
        private SpcMaterialTemplate _masterTemplate;
        /// <summary>
        /// Detail templates keyed by property ID; created on the first AddDetailTemplate call, so
        /// it stays null for a template that has no details.
        /// </summary>
        private Dictionary<string, SpcMaterialTemplate> _detaiTemplate;
        
        private SpcCatalogManager _catalogManager;
        private string _strServerLocation;
        private string _strDefinitionFile;

        private string _strPluginName;
        private string _strPluginAssemblyName;
        /// <summary>
        /// Both start empty, so the CodeBehind setter and CreateCodeBehind do not fetch server code
        /// until InitializeAssemblyInfo or a server update fills them.
        /// </summary>
        private string _strCodeBehindLanguage = string.Empty;
        private string _strCodeBehindFileName = string.Empty;
        private SpcMaterialCodeBehind _codeBehind;

        /// <summary>
        /// Result of the last CreateHelperAssembly call; false until that method has run.
        /// </summary>
        private bool _canLoadAssembly;
        private string _strCacheDir;

        private SpcLocalConvention _localConvention;

        /// <summary>
        /// Gate for IfReqUpdateFromServer; the update clears it, so the server is asked once each
        /// time the flag is set.
        /// </summary>
        private bool _bNeedUpdateFromServer;

        //  Delegates, they're set when SpcCatalogManager connected to server.
        internal GetIconLargeForTemplate IconLargeReceiver;
        internal GetIconSmallForTemplate IconSmallReceiver;
        /// <summary>
        /// Passed by ref into TemplateReceiver, so the update call can rebind it before
        /// CreateCodeBehind uses it.
        /// </summary>
        internal GetCodeBehindForMaterialTemplate CodeBehindReceiver;
        /// <summary>
        /// Returns the server-side definition for a query ID; IfReqUpdateFromServer copies names,
        /// plugin info and properties from its result.
        /// </summary>
        internal UpdateFromServer TemplateReceiver;
        #endregion

        #region Diagnostic
        /// <summary>
        /// Get larger icon for template.
        /// </summary>
        /// <param name="strTemplateID"></param>
        /// <returns></returns>
        internal delegate Image GetIconLargeForTemplate(string strTemplateID);

        /// <summary>
        /// Get small icon for template.
        /// </summary>
        /// <param name="strTemplateID"></param>
        /// <returns></returns>
        internal delegate Image GetIconSmallForTemplate(string strTemplateID);

        /// <summary>
        /// Delegate for calling gateway to get code behind definition for template. 
        /// </summary>
        /// <param name="strTemplateID"></param>
        /// <returns></returns>
        internal delegate SpcMaterialCodeBehind GetCodeBehindForMaterialTemplate(string strTemplateID);

        /// <summary>
        /// Delegate for updating material template from server.
        /// </summary>
        /// <param name="strIDref"></param>
        /// <param name="codeReceiver"></param>
        /// <returns></returns>
        internal delegate SCSMaterialTemplate UpdateFromServer(string strIDref, ref GetCodeBehindForMaterialTemplate codeReceiver);
        #endregion

        #region Interfaces
        /// <summary>
        /// Create a material template
        /// </summary>
        /// <param name="catalogManager"></param>
        public SpcMaterialTemplate(SpcCatalogManager catalogManager)
        {
            _catalogManager = catalogManager;
            _properties = new SpcPropertyDictionary(_catalogManager);
            // This constructor skips InitializeAssemblyInfo, so ID, plugin names and _codeBehind
            // stay null; CodeBehind must be assigned before CreateHelperAssembly reads
            // _codeBehind.Dirty.
            _strCacheDir = catalogManager.CacheLocation;
        }

        /// <summary>
        /// Create a material template
        /// </summary>
        /// <param name="catalogManager"></param>
        /// <param name="UID"></param>
        public SpcMaterialTemplate(SpcCatalogManager catalogManager, string UID)
        {
            _catalogManager = catalogManager;
            _strID = UID;
            // The display name starts as the ID and is replaced by the server's display name on
            // the first update.
            _strDisplayName = UID;
            _properties = new SpcPropertyDictionary(_catalogManager);
            _strCacheDir = catalogManager.CacheLocation;

            // Needs _strID assigned above; a null UID makes the Replace call inside throw
            // NullReferenceException.
            InitializeAssemblyInfo();
        }
        #endregion

        #region Public Properties

        [XmlIgnore()]
        public SpcCatalogManager CatalogManager
        {
            get { return _catalogManager; }
        }

        public string ID
        {
            get 
            {
                return _strID; 
            }

            set
            {
                _strID = value;
            }
        }

        public string DisplayName
        {
            get 
            {
                // May trigger the one-time server load before the name is read.
                IfReqUpdateFromServer();
                
                return _strDisplayName; 
            }

            set
            {
                _strDisplayName = value;
            }

        }

        public string Description
        {
            get
            {
                return _strDescription;
            }

            set
            {
                _strDescription = value;
            }
        }

        [XmlIgnore()]
        public SpcPropertyDictionary Properties
        {
            get 
            {
                // Refreshing first means callers see the server-loaded properties, not an empty
                // dictionary.
                IfReqUpdateFromServer();

                return _properties; 
            }
        }

        // indexer to make it easier to work with SpcMaterialTemplate
        public SpcProperty this[string propName]
        {
            get
            {
                // Refreshes before lookup so properties that only arrive from the server can be
                // found by name.
                IfReqUpdateFromServer();

                return _properties[propName];
            }
        }

        public SpcMaterialCodeBehind CodeBehind
        {
            get 
            {
                IfReqUpdateFromServer();

                // Null for a template made with the single-argument constructor until a value is
                // assigned.
                return _codeBehind;
            }

            set
            {
                _codeBehind = value;
                // Marking the new code-behind dirty stops CreateCodeBehind from replacing it with
                // the server copy and makes CreateHelperAssembly compile it.
                _codeBehind.Dirty = true;
                // remove the old code
                SCAssemblyLoader.RemoveMaterialPlugin(this);

                // update the definition from server
                if (!string.IsNullOrEmpty(_strCodeBehindLanguage) && !string.IsNullOrEmpty(_strCodeBehindFileName) && CodeBehindReceiver != null)
                {
                    // Recompiles at once only when language, file name and the server code
                    // delegate are all present; otherwise the new code waits for an explicit
                    // CreateHelperAssembly call.
                    CreateHelperAssembly();
                }
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns null when no detail templates exist or none is registered under propID.
        /// </summary>
        public SpcMaterialTemplate GetDetailTemplate(string propID)
        {
            SpcMaterialTemplate retVal = null;

            if (_detaiTemplate != null)
                _detaiTemplate.TryGetValue(propID, out retVal);

            return retVal;
        }

        /// <summary>
        /// The first registration for a property ID wins; a duplicate returns false and leaves the
        /// passed template's master link untouched.
        /// </summary>
        public bool AddDetailTemplate(string propID, SpcMaterialTemplate mTempDetail)
        {
            if (_detaiTemplate == null)
                _detaiTemplate = new Dictionary<string,SpcMaterialTemplate>();

            if (!_detaiTemplate.ContainsKey(propID))
            {
                // Linking before the add makes the detail's later server queries use the composite
                // master key.
                mTempDetail.MasterTemplate = this;
                _detaiTemplate.Add(propID, mTempDetail);
                return true;
            }
            else
               return false;
        }

        // needs to be exposed for command generator tools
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

        // needs to be exposed for command generator tools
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

        // needs to be exposed for command generator tools
        public string CacheLocation
        {
            get { return _strCacheDir; }
            set { _strCacheDir = value; }
        }

        public SpcMaterialTemplate MasterTemplate
        {
            get { return _masterTemplate; }
            internal set { _masterTemplate = value; }
        }

        internal string CodeBehindFileName
        {
            get { return _strCodeBehindFileName; }
            set { _strCodeBehindFileName = value; }
        }

        
        internal string ServerLocation
        {
            get { return _strServerLocation; }
            set { _strServerLocation = value; }
        }
        #endregion

        #region Internal Methods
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
        
        internal bool CanLoadAssembly
        {
            get { return _canLoadAssembly; }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Worked example: ID "Steel Plate" with data version "8.1" gives definition file
        /// "Steel_Plate.xml", helper ID "SC_Steel_Plate_Helper", plugin name
        /// "SC_Steel_Plate_Helper_8_1", assembly name "...Plugins.SC_Steel_Plate_Helper.8.1.dll"
        /// and code-behind file "SC_Steel_Plate_Helper.xml".
        /// </summary>
        private void InitializeAssemblyInfo()
        {
            string strDataVersion = this.CatalogManager.DataVersion;
            string strTemplateID = _strID;

            // keep the same naming convention as the template source files
            strTemplateID = strTemplateID.Replace(' ', '_');
            _strDefinitionFile = strTemplateID + ".xml";

            string strID = string.Format("SC_{0}_Helper", strTemplateID);
            strID = strID.Replace(' ', '_');
            // Hyphens are replaced only in the helper ID; the definition file name keeps them, so
            // "A-B" gives "A-B.xml" but "SC_A_B_Helper".
            strID = strID.Replace('-', '_');
            // Dots become underscores because this name is emitted as the generated class name,
            // which must be a valid C# identifier.
            _strPluginName = string.Format("{0}_{1}", strID, strDataVersion.Replace('.', '_'));
            // The assembly file name keeps the dots of the data version, unlike the plugin class
            // name.
            strTemplateID = string.Format("Bentley.Structural.PropertyCatalog.Plugins.{0}.{1}.dll", strID, strDataVersion);
            _strPluginAssemblyName = strTemplateID;

            _strCodeBehindLanguage = "C#";
            _strCodeBehindFileName = strID + ".xml";

            // Starts with the three named blocks that CreateCodeBehind later looks up.
            _codeBehind = SpcMaterialCodeBehind.CreateNewCodeBehind();
        }

        /// <summary>
        /// Leaves strCode untouched, so empty when passed in empty, unless the code-behind ends up
        /// dirty.
        /// </summary>
        private void CreateCodeBehind(ref string strCode)
        {
            StringBuilder strBulder = new StringBuilder();

            // create default code behind if there isn't custom code behind
            if (!_codeBehind.Dirty && !string.IsNullOrEmpty(_strCodeBehindLanguage) && !string.IsNullOrEmpty(_strCodeBehindFileName) && CodeBehindReceiver != null)
            {
                // With no local edits, the server's code-behind replaces the local one, and its
                // Dirty flag then decides whether source is generated.
                _codeBehind = CodeBehindReceiver(_strID);
            }

            // create a code is there is a dirty code behind or if we don't have code behind information from the server
            if (_codeBehind.Dirty)
            {
                // Namespaces.
                strBulder.AppendLine("using System;");
                strBulder.AppendLine("using System.Collections.Generic;");
                strBulder.AppendLine("using System.Text;");
                strBulder.AppendLine("using Bentley.Structural.PropertyCatalog.Client;");
                strBulder.AppendLine("using System.Reflection;");
                strBulder.AppendLine("using System.Runtime.CompilerServices;");
                strBulder.AppendLine("using System.Runtime.InteropServices;");
                strBulder.AppendLine("using System.Diagnostics;");
                // Versioning Informaion.
                strBulder.AppendLine("[assembly: AssemblyCompany(\"Bentley Systems Inc.\")]");
                strBulder.AppendLine("[assembly: AssemblyProduct(\"Bentley.Structural.PropertyCatalog.Client\")]");
                strBulder.AppendLine("[assembly: AssemblyCopyright(\"Copyright © Bentley Systems Inc. 2011\")]");
                strBulder.AppendLine("[assembly: ComVisible(false)]");
                strBulder.AppendLine("[assembly: AssemblyVersion(\"1.0.0.0\")]");
                strBulder.AppendLine("[assembly: AssemblyFileVersion(\"1.0.0.0\")]");

                strBulder.AppendLine("namespace Bentley.Structural.PropertyCatalog.Plugins");
                strBulder.AppendLine("{");

                // Class def.
                strBulder.AppendFormat("public class {0} : {1}", _strPluginName, typeof(SpcMaterialExtension).ToString());
                strBulder.AppendLine("\n{");

                strBulder.AppendLine("\npublic override void GetVariablePropertyValues(ref SpcProperty prop, SpcMaterial material, object obj)\n{\n");
                SpcMaterialCodeBlock codeBlock = _codeBehind.GetCodeBlock("CreateVariablePropertyValues");
                // A missing or empty block yields an empty method body rather than an error.
                string strCodeBlockCode = codeBlock != null ? codeBlock.Code : string.Empty;
                if(!string.IsNullOrEmpty(strCodeBlockCode))
                    strBulder.AppendLine(strCodeBlockCode);
                strBulder.AppendLine("\n}");

                strBulder.AppendLine("\npublic override void CalculateProperties()\n{\n");
                codeBlock = _codeBehind.GetCodeBlock("CalculateProperties");
                strCodeBlockCode = codeBlock != null ? codeBlock.Code : string.Empty;
                if (!string.IsNullOrEmpty(strCodeBlockCode))
                    strBulder.AppendLine(strCodeBlockCode);
                strBulder.AppendLine("\n}");

                // User-defined functions are pasted at class level after both overrides, so this
                // block must hold complete member declarations.
                codeBlock = _codeBehind.GetCodeBlock("UserDefinedFunctions");
                strCodeBlockCode = codeBlock != null ? codeBlock.Code : string.Empty;
                if (!string.IsNullOrEmpty(strCodeBlockCode))
                    strBulder.AppendLine(strCodeBlockCode);
                // Class Ends.
                strBulder.AppendLine("\n");
                strBulder.AppendLine("}"); 
                // Namespace Ends
                strBulder.AppendLine("}");

                strCode = strBulder.ToString();
            }
        }

        /// <summary>
        /// Function to create plugin for interface extension.
        /// </summary>
        public void CreateHelperAssembly()
        {
            string strCode = string.Empty;
            // Refreshing first makes the output assembly name and code-behind settings reflect the
            // server definition.
            IfReqUpdateFromServer();

            CreateCodeBehind(ref strCode);
            // A code-behind that is not dirty skips compilation, and the existing assembly is
            // reported as loadable at the end.
            if (_codeBehind.Dirty)
            {
                if (!string.IsNullOrEmpty(strCode))
                {
                    CompilerParameters parameters = new CompilerParameters();
                    CompilerResults compResult = null;

                    // The cache directory is concatenated with "Assembly\\" without a separator,
                    // so CacheLocation must end in one; "Cache\\" gives "Cache\\Assembly\\"
                    // followed by the assembly name.
                    parameters.OutputAssembly = Path.Combine(_strCacheDir + "Assembly\\", _strPluginAssemblyName);
                    parameters.GenerateExecutable = false;
                    parameters.GenerateInMemory = false;
                    parameters.CompilerOptions = "/optimize /define:TRACE";
                    parameters.ReferencedAssemblies.Add("System.dll");
                    string skCatalogExePath = System.Reflection.Assembly.GetExecutingAssembly().Location.ToString();
                    // The generated class derives from a type in the executing assembly, so that
                    // assembly is referenced by its file location.
                    parameters.ReferencedAssemblies.Add(skCatalogExePath);

                    using (CSharpCodeProvider c = new CSharpCodeProvider())
                    {
                        compResult = c.CompileAssemblyFromSource(parameters, strCode);
                    }

                    // On compile errors Dirty stays true, so the next call regenerates and retries
                    // the build.
                    if (compResult != null && compResult.Errors.HasErrors)
                    {
                        _canLoadAssembly = false;
                        return;
                    }

                    // Clearing Dirty after a successful build makes later calls skip compilation.
                    _codeBehind.Dirty = false;
                }
                else
                {
                    _canLoadAssembly = false;
                    return;
                }

                _canLoadAssembly = true;
                return;
            }

            _canLoadAssembly = true;
        }

        private void IfReqUpdateFromServer()
        {
            if (_bNeedUpdateFromServer && TemplateReceiver != null)
            {
                string strDataVersion = this.CatalogManager.DataVersion;
                string strQueryID = _strID;

                if (_masterTemplate != null)
                {
                    // Example: master "Concrete" with detail "Grade" queries "Concrete:Grade".
                    strQueryID = string.Format("{0}:{1}", _masterTemplate.ID, _strID);
                }
                SCSMaterialTemplate sTemplate = TemplateReceiver(strQueryID, ref CodeBehindReceiver);

                _strDefinitionFile= sTemplate.DefinitionFile;
                _strDescription = sTemplate.Description;
                _strDisplayName = sTemplate.DisplayName;
                _strServerLocation = sTemplate.Location;

                // Server names get the data version appended the same way InitializeAssemblyInfo
                // does: "X" with "8.1" gives "X.8.1.dll" and "X_8_1".
                _strPluginAssemblyName = string.Format("{0}.{1}.dll", sTemplate.PluginAssemblyName, strDataVersion);
                _strPluginName = string.Format("{0}_{1}", sTemplate.PluginName, strDataVersion.Replace('.', '_'));
                
                _strCodeBehindLanguage = sTemplate.CodeBehindLanguage;
                _strCodeBehindFileName = sTemplate.CodeBehindFileName;

                // Properties are added to the existing dictionary, which is not cleared first.
                foreach (SCSProperty sprop in sTemplate.Properties.InnerCollection.Values)
                {
                    try
                    {
                        SpcLocalConventionDef conven = null;
                        // The STRUCT_MATERIAL convention is applied only when a local convention
                        // is present and contains that key.
                        if (_localConvention != null && _localConvention.Contains("STRUCT_MATERIAL")) 
                        {
                            conven = _localConvention["STRUCT_MATERIAL"];
                        }

                        // Any exception for a single property is swallowed, so that property is
                        // skipped and the rest still load.
                        _properties.AddProperty(conven, SpcCatalogManager.ConvertServerPropertyToClient(sprop, _catalogManager.ClientInfo.UnitSystem), _catalogManager.ClientInfo.UnitSystem);
                    }
                    catch
                    {
                    }
                }

                // Cleared only after the whole update; an exception from TemplateReceiver leaves
                // the flag set, so the next access retries.
                _bNeedUpdateFromServer = false;
                return;
            }
        }
        #endregion
    }
}
