/*
 * Keeps a section template's data and loads it lazily: most getters first call
 * IfReqUpdateFromServer, which, once NeedUpdateFromServer is set and TemplateReceiver is given,
 * fills the fields and the property dictionary from the server record in one pass. Icons and the
 * code-behind come through their own receivers only when asked for. CreateHelperAssembly turns the
 * code-behind into C# source with CreateCodeBehind and compiles it. Between calls it keeps two
 * flags: _canLoadAssembly for the result, and _dynamicAssemblyGenerationError to stop recompiling
 * a code-behind that already failed. SpcSectionTemplateCollection holds templates by string key
 * together with their catalog manager.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// Section template: the properties of a section family, its shape, and the code-behind whose plug-in
    /// (an SpcSectionExtension) builds the geometry of a section from its inputs. The data is read from the
    /// server the first time a member needs it.
    /// </summary>
    public class SpcSectionTemplate
    {
        private string _strID;
        private string _strDisplayName;
        private string _strDescription;
        private string _strDefinitionFile;
        private string _strPluginName;
        private string _strPluginAssemblyName;
        private string _strCacheDir;
        private string _strServerLocation = string.Empty;
        private string _strCodeBehindLanguage = string.Empty;
        private string _strCodeBehindFileName = string.Empty;
        private string _strShapeID = string.Empty;
        /// <summary>
        /// Default geometry unit, kept when the server record gives none.
        /// </summary>
        private string _geometryUnit = "m";
        private string _strLargeIconName;
        private string _strSmallIconName;
        private Image _templateLargeIcon;
        private Image _templateSmallIcon;
        private bool _isPublished;
        private SpcSectionCategory _category = SpcSectionCategory.SolidSection;
        private SpcPropertyDictionary _properties;
        private SpcLocalConvention _localConvention;
        private SpcCodeBehind _codeBehind;
        /// <summary>
        /// Set only by CreateHelperAssembly, and false until that has run.
        /// </summary>
        private bool _canLoadAssembly;
        /// <summary>
        /// Set after a failed compile and cleared when a new code-behind is assigned or one is
        /// fetched from the server; while it is set, CreateHelperAssembly skips compiling.
        /// </summary>
        private bool _dynamicAssemblyGenerationError;
        private SpcCatalogManager _catalogManager;

        /// <summary>
        /// Setting this to true arms one load on the next guarded access; IfReqUpdateFromServer
        /// clears it.
        /// </summary>
        internal bool NeedUpdateFromServer;

        /// <summary>
        /// Returns the server record of the template with the given ID.
        /// </summary>
        internal delegate ServiceContract.SCSSectionTemplate UpdateFromServer(string strID);
        internal UpdateFromServer TemplateReceiver;

        internal delegate SpcCodeBehind GetCodeBehindFromServer(string strTemplateID);
        internal GetCodeBehindFromServer CodeBehindReceiver;

        /// <summary>
        /// Called with the server location and the icon name joined without a separator.
        /// </summary>
        internal delegate Image GetIconFromServer(string strIconName);
        internal GetIconFromServer IconReceiver;

        /// <summary>
        /// Starts with the ID as display name, an empty property dictionary and a new code-behind;
        /// nothing is read from the server here.
        /// </summary>
        public SpcSectionTemplate(SpcCatalogManager catalogManager, string strCache, string strUID, SpcLocalConvention localConvention)
        {
            _catalogManager = catalogManager;
            _strID = strUID;
            _strDisplayName = strUID;
            _strCacheDir = strCache;
            _localConvention = localConvention;
            _properties = new SpcPropertyDictionary(_catalogManager);
            _codeBehind = SpcCodeBehind.CreateNewCodeBehind();
        }

        public SpcCatalogManager CatalogManager { get { return _catalogManager; } }
        /// <summary>
        /// ID, CacheLocation, CatalogManager and CanLoadAssembly do not trigger the server load.
        /// </summary>
        public string ID { get { return _strID; } }
        public string DisplayName { get { IfReqUpdateFromServer(); return _strDisplayName; } }
        public string Description { get { IfReqUpdateFromServer(); return _strDescription; } }
        public string DefinitionFile { get { IfReqUpdateFromServer(); return _strDefinitionFile; } }
        public string PluginName { get { IfReqUpdateFromServer(); return _strPluginName; } }
        public string PluginAssemblyName { get { IfReqUpdateFromServer(); return _strPluginAssemblyName; } }
        public string CacheLocation { get { return _strCacheDir; } }
        public string GeometryUnit { get { IfReqUpdateFromServer(); return _geometryUnit; } }
        public bool IsPublished { get { IfReqUpdateFromServer(); return _isPublished; } }
        public SpcSectionCategory Category { get { IfReqUpdateFromServer(); return _category; } }
        public SpcPropertyDictionary Properties { get { IfReqUpdateFromServer(); return _properties; } }
        /// <summary>
        /// Triggers the load through Properties and gives null for an unknown name.
        /// </summary>
        public SpcProperty this[string propName] { get { return Properties[propName]; } }
        internal string ServerLocation { get { IfReqUpdateFromServer(); return _strServerLocation; } }
        internal string CodeBehindFileName { get { IfReqUpdateFromServer(); return _strCodeBehindFileName; } }
        internal bool CanLoadAssembly { get { return _canLoadAssembly; } }

        public SpcShape Shape
        {
            get
            {
                IfReqUpdateFromServer();
                SpcShape shape = null;
                // Looked up in the catalog manager's shapes by the shape ID from the server
                // record; null when no shape has that ID.
                _catalogManager.Shapes.TryGetValue(_strShapeID, out shape);
                return shape;
            }
        }

        public Image IconLarge
        {
            get
            {
                IfReqUpdateFromServer();
                // The image is cached once the receiver returns one; a null result is asked for
                // again on the next read.
                if (_templateLargeIcon == null && IconReceiver != null && !string.IsNullOrEmpty(_strLargeIconName))
                    _templateLargeIcon = IconReceiver(_strServerLocation + _strLargeIconName);
                return _templateLargeIcon;
            }
        }

        public Image IconSmall
        {
            get
            {
                IfReqUpdateFromServer();
                if (_templateSmallIcon == null && IconReceiver != null && !string.IsNullOrEmpty(_strSmallIconName))
                    _templateSmallIcon = IconReceiver(_strServerLocation + _strSmallIconName);
                return _templateSmallIcon;
            }
        }

        public SpcCodeBehind CodeBehind
        {
            get { IfReqUpdateFromServer(); return _codeBehind; }
            set
            {
                // value must not be null, since Dirty is set on it at once. Marking it dirty makes
                // the next CreateHelperAssembly compile it, and SCAssemblyLoader is told to remove
                // this template's section plug-in.
                _codeBehind = value;
                _codeBehind.Dirty = true;
                _dynamicAssemblyGenerationError = false;
                SCAssemblyLoader.RemoveSectionPlugin(this);
            }
        }

        internal bool IsCodeBehindUpToDate()
        {
            return _catalogManager.IsCodeBehindUpToDate(this);
        }

        private void IfReqUpdateFromServer()
        {
            // Without a receiver the flag stays set, so a receiver assigned later still gets the
            // load.
            if (!NeedUpdateFromServer || TemplateReceiver == null)
                return;
            // Cleared first: the property conversion below reads members of this template again.
            NeedUpdateFromServer = false;

            string strDataVersion = _catalogManager.DataVersion;
            ServiceContract.SCSSectionTemplate st = TemplateReceiver(_strID);
            _strDisplayName = st.DisplayName;
            _strDescription = st.Description;
            _strDefinitionFile = st.DefinitionFile;
            _strServerLocation = st.Location;
            _strShapeID = st.ShapeID;
            _strLargeIconName = st.IconLarge;
            _strSmallIconName = st.IconSmall;
            _isPublished = st.IsPublished;
            // Converted through int, so the server's category values must match SpcSectionCategory
            // numerically.
            _category = (SpcSectionCategory)(int)st.Category;
            if (!string.IsNullOrEmpty(st.GeometricUnit))
                _geometryUnit = st.GeometricUnit;
            // Server names carry no version: the data version is added as for every other template.
            _strPluginAssemblyName = st.PluginAssemblyName + "." + strDataVersion + ".dll";
            _strPluginName = st.PluginName + "_" + strDataVersion.Replace('.', '_');
            _strCodeBehindLanguage = st.CodeBehindLanguage;
            _strCodeBehindFileName = st.CodeBehindFileName;

            SpcLocalConventionDef def = null;
            // Only the convention definition for cross sections renames the properties; without
            // one, AddProperty keeps the server's names.
            if (_localConvention != null && _localConvention.Contains("STRUCT_CROSS_SECTION"))
                def = _localConvention["STRUCT_CROSS_SECTION"];
            if (st.Properties != null && st.Properties.InnerCollection != null)
            {
                foreach (ServiceContract.SCSProperty sp in st.Properties.InnerCollection.Values)
                {
                    // Each server property is converted in the client's unit system and then
                    // copied in; an ID already in the dictionary keeps the property held.
                    _properties.AddProperty(def, SpcCatalogManager.ConvertServerPropertyToClient(sp, _catalogManager.ClientInfo.UnitSystem),
                                            _catalogManager.ClientInfo.UnitSystem);
                }
            }
        }

        /// <summary>
        /// Source of the plug-in class: the code-behind's blocks placed in the overrides of SpcSectionExtension.
        /// Left empty when the code-behind is not dirty (the assembly on disk is current).
        /// </summary>
        private void CreateCodeBehind(ref string strCode)
        {
            // A code-behind with no local edits is refreshed from the server when it has a
            // code-behind file. A null answer keeps the current one, and either way the error flag
            // is cleared so that a compile may be tried again.
            if (!_codeBehind.Dirty && !string.IsNullOrEmpty(_strCodeBehindFileName) && CodeBehindReceiver != null)
            {
                SpcCodeBehind fromServer = CodeBehindReceiver(_strID);
                if (fromServer != null)
                    _codeBehind = fromServer;
                _dynamicAssemblyGenerationError = false;
            }
            if (!_codeBehind.Dirty)
                return;

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("using System;");
            sb.AppendLine("using System.Collections.Generic;");
            sb.AppendLine("using System.Text;");
            sb.AppendLine("using Bentley.Structural.PropertyCatalog.Client;");
            sb.AppendLine("namespace Bentley.Structural.PropertyCatalog.Plugins");
            sb.AppendLine("{");
            // The class is named after the versioned plug-in name and derives from
            // SpcSectionExtension by its full type name.
            sb.AppendFormat("public class {0} : {1}\n{{\n", _strPluginName, typeof(SpcSectionExtension).ToString());
            // Each row holds a code-block key, the override's signature and the body used when
            // that block is empty; Validate needs "return true;" to compile, while the void
            // methods can stay empty.
            string[,] overrides = {
                { SpcCodeBehind.GetErrorCodeSource, "public override void GetErrorCodes(string strCulture, string strErrorCodeFile)", "" },
                { SpcCodeBehind.CreateGeometrySource, "public override void CreateGeometry(SpcModel model)", "" },
                { SpcCodeBehind.CreateInsertionPointsSource, "public override void CreateInsertionPoints(SpcModel model, SpcInsertionPointDictionary InsertionPoints)", "" },
                { SpcCodeBehind.CalculatePropertiesSource, "public override void CalculateStructuralSectionProperties(SpcModel model)", "" },
                { SpcCodeBehind.CalculateDependentPropertiesSource, "public override void CalculateStructuralSectionDependentProperties(SpcModel model)", "" },
                { SpcCodeBehind.ValidationSource, "public override bool Validate(ref List<string> errorStack)", "return true;" } };
            for (int i = 0; i < overrides.GetLength(0); i++)
            {
                SpcCodeBlock block = _codeBehind.GetCodeBlock(overrides[i, 0]);
                string body = block != null ? block.Code : null;
                sb.AppendLine(overrides[i, 1]);
                sb.AppendLine("{");
                sb.AppendLine(string.IsNullOrEmpty(body) ? overrides[i, 2] : body);
                sb.AppendLine("}");
            }
            // User-defined functions go into the class after the overrides, so the overrides can
            // call them.
            SpcCodeBlock user = _codeBehind.GetCodeBlock(SpcCodeBehind.UserDefinedFunctionSource);
            if (user != null && !string.IsNullOrEmpty(user.Code))
                sb.AppendLine(user.Code);
            sb.AppendLine("}");
            sb.AppendLine("}");
            strCode = sb.ToString();
        }

        /// <summary>
        /// Compiles the plug-in into the cache folder with CodeDom; CanLoadAssembly tells whether it can be loaded.
        /// </summary>
        public void CreateHelperAssembly()
        {
            // The load must come first, because it sets the plug-in assembly and class names used
            // below.
            IfReqUpdateFromServer();
            string strCode = string.Empty;
            CreateCodeBehind(ref strCode);

            if (!_codeBehind.Dirty)
            {
                // The cache directory is concatenated directly with "Assembly\\", so it needs a
                // trailing separator.
                _canLoadAssembly = System.IO.File.Exists(_strCacheDir + "Assembly\\" + _strPluginAssemblyName);
                return;
            }
            if (string.IsNullOrEmpty(strCode) || _dynamicAssemblyGenerationError)
            {
                _canLoadAssembly = false;
                return;
            }

            System.CodeDom.Compiler.CompilerParameters parameters = new System.CodeDom.Compiler.CompilerParameters();
            parameters.OutputAssembly = System.IO.Path.Combine(_strCacheDir + "Assembly\\", _strPluginAssemblyName);
            parameters.GenerateExecutable = false;
            parameters.GenerateInMemory = false;
            parameters.CompilerOptions = "/optimize /define:TRACE";
            parameters.ReferencedAssemblies.Add("System.dll");
            // The generated class derives from types in this assembly and may use the calculation
            // assembly that holds PolygonClipper, so both are referenced by file location.
            parameters.ReferencedAssemblies.Add(typeof(SpcSectionTemplate).Assembly.Location);
            parameters.ReferencedAssemblies.Add(typeof(Bentley.Structural.PropertyCatalog.Calc.PolygonClipper).Assembly.Location);

            System.CodeDom.Compiler.CompilerResults result;
            using (Microsoft.CSharp.CSharpCodeProvider provider = new Microsoft.CSharp.CSharpCodeProvider())
            {
                result = provider.CompileAssemblyFromSource(parameters, strCode);
            }
            // Each compiler error is written to Trace, and the error flag stops later calls from
            // recompiling the same source.
            if (result == null || result.Errors.HasErrors)
            {
                if (result != null)
                    foreach (System.CodeDom.Compiler.CompilerError e in result.Errors)
                        System.Diagnostics.Trace.WriteLine("Section plug-in " + _strPluginName + ": " + e.ToString());
                _canLoadAssembly = false;
                _dynamicAssemblyGenerationError = true;
                return;
            }
            // Clearing Dirty makes later calls only check that the compiled file exists.
            _codeBehind.Dirty = false;
            _canLoadAssembly = true;
        }

        public override string ToString()
        {
            // Reading DisplayName triggers the server load.
            return DisplayName;
        }
    }

    internal class SpcSectionTemplateCollection : Dictionary<string, SpcSectionTemplate>
    {
        private SpcCatalogManager _catalogManager;

        public SpcSectionTemplateCollection(SpcCatalogManager catalogManager)
        {
            _catalogManager = catalogManager;
        }

        public SpcCatalogManager CatalogManager { get { return _catalogManager; } }
    }
}
