using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using Bentley.Structural.PropertyCatalog.Client.ServiceContract;

namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// A client's connection to the catalogue server (made by SpcConnection.Connect): it opens the server
    /// contract, initializes the catalogue version and culture on the server, and holds the client-side
    /// catalogue - unit system, conventions, table property types, shapes, section and material templates and
    /// types - whose objects read their details from the server when first used. Sections and materials are
    /// queried from the server and built by their types.
    /// </summary>
    public partial class SpcCatalogManager : IDisposable
    {
        private SpcServerContractClient _server;
        private SpcClientInfo _clientInfo;
        private SpcCatalogManagerState _state = SpcCatalogManagerState.NotInitialized;
        private string _dataVersion = string.Empty;
        private string _culture = string.Empty;
        private string _cacheLocation = string.Empty;
        private SpcLocalConvention _activeConvention;
        private SpcProperty _accelDueToGravity;

        private SpcLocalConventionCollection _localConventions;
        private SpcTablePropertyTypeCollection _tablePropertyTypes = new SpcTablePropertyTypeCollection();
        private SpcShapeCollection _shapes;
        private SpcSectionTemplateCollection _sectionTemplates;
        private SpcSectionTypeCollection _sectionTypes;
        private SpcMaterialTemplateCollection _materialTemplates;
        private SpcMaterialTypeCollection _materialTypes;
        private CMSMetalDeckTemplateCollection _metalDeckTemplates;
        private Dictionary<string, CMSMetalDeckMasterTemplate> _metalDeckMasters;
        private CMSMetalDeckTypeCollection _metalDeckTypes;
        private Dictionary<string, CMSJoistMasterTemplate> _joistMasters;
        private CMSJoistTemplateCollection _joistTemplates;
        private Dictionary<string, CMSJoistType> _joistTypes;
        private CMSAntennaTemplateCollection _antennaTemplates;
        private CMSAntennaTypeCollection _antennaTypes;

        internal Dictionary<string, Assembly> SectionAssemblies = new Dictionary<string, Assembly>();
        internal Dictionary<string, Assembly> MaterialAssemblies = new Dictionary<string, Assembly>();
        internal Dictionary<string, Assembly> MetaldeckAssemblies = new Dictionary<string, Assembly>();
        internal Dictionary<string, Assembly> JoistAssemblies = new Dictionary<string, Assembly>();
        internal Dictionary<string, Assembly> AntennaAssemblies = new Dictionary<string, Assembly>();
        internal Dictionary<string, Assembly> PipeSupportAssemblies = new Dictionary<string, Assembly>();

        internal SpcCatalogManager()
        {
        }

        #region Connection

        /// <summary>
        /// Opens the server contract and loads the catalogue for this client. False when the server cannot be
        /// reached or refuses the version; the server's error codes are then on the client's error stack.
        /// </summary>
        internal bool Initialize(SpcClientInfo clientInfo, string catalogVersion, string culture, string cachePath,
            string unitSystemID, string engineeringConventionID, SpcFilter filter, bool loadCatalog)
        {
            _clientInfo = clientInfo;
            _cacheLocation = cachePath;
            try
            {
                _server = CreateServerClient();
                bool initialized = (filter != null && filter.Count > 0)
                    ? _server.InitializeWithFilter(catalogVersion, culture, filter.ToServerFilter())
                    : _server.Initialize(catalogVersion, culture);
                if (!initialized)
                {
                    ReadServerErrors();
                    _state = SpcCatalogManagerState.Faulted;
                    return false;
                }
                _dataVersion = _server.GetDataVersion();
                _culture = _server.GetCurrentCulture();
                Directory.CreateDirectory(_cacheLocation + "Assembly\\");
                Directory.CreateDirectory(_cacheLocation + "CodeBehind\\");

                SpcUnitSystem unitSystem = new SpcUnitSystem(unitSystemID);
                unitSystem.UnitSystemReceiver = _server.GetUnitSystem;
                unitSystem.NeedUpdateFromServer = true;
                _clientInfo.UnitSystem = unitSystem;
                _accelDueToGravity = new SpcProperty(unitSystem, "g", SpcPropertyType.SCDouble, "Acceleration", "m/sec2");
                _accelDueToGravity.DNativeData = 9.80665;

                if (loadCatalog)
                    LoadCatalog(engineeringConventionID);
            }
            catch (Exception e) when (e is CommunicationException || e is TimeoutException || e is System.Net.Sockets.SocketException)
            {
                _clientInfo.ErrorStack.AddClientError("ServerConnectionFailed");
                _state = SpcCatalogManagerState.Faulted;
                return false;
            }
            _state = SpcCatalogManagerState.Connected;
            return true;
        }

        /// <summary>
        /// The server contract's endpoint comes from the application's configuration when it names one (where
        /// the platform lacks named pipes); otherwise it is the service's own net.pipe address.
        /// </summary>
        private static SpcServerContractClient CreateServerClient()
        {
            try
            {
                return new SpcServerContractClient();
            }
            catch (InvalidOperationException)
            {
                NetNamedPipeBinding binding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None);
                binding.SendTimeout = TimeSpan.FromMinutes(10);
                binding.MaxReceivedMessageSize = int.MaxValue;
                return new SpcServerContractClient(binding, new EndpointAddress("net.pipe://localhost/ScoreServer"));
            }
        }

        private void ReadServerErrors()
        {
            try
            {
                string[] codes = _server.GetLastErrorAndWarningCodes();
                if (codes == null)
                    return;
                foreach (string code in codes)
                {
                    // "<type>:<code>" as the server writes them.
                    int colon = code.IndexOf(':');
                    string type = colon < 0 ? string.Empty : code.Substring(0, colon);
                    string id = colon < 0 ? code : code.Substring(colon + 1);
                    if (type.IndexOf("Warning", StringComparison.OrdinalIgnoreCase) >= 0)
                        _clientInfo.ErrorStack.AddServerWarning(id);
                    else
                        _clientInfo.ErrorStack.AddServerError(id);
                }
            }
            catch (CommunicationException)
            {
            }
        }

        private void LoadCatalog(string engineeringConventionID)
        {
            _localConventions = new SpcLocalConventionCollection(this);
            foreach (string id in _server.GetLocalConventionNames() ?? new string[0])
            {
                SpcLocalConvention convention = _localConventions.Add(id);
                convention.LocalConventionReceiver = _server.GetLocalConventionDefinitions;
                convention.NeedUpdateFromServer = true;
            }
            _localConventions.TryGetValue(engineeringConventionID ?? string.Empty, out _activeConvention);

            foreach (string id in _server.GetTablePropertyTypeNames() ?? new string[0])
            {
                SCSTablePropertyType st = _server.GetTablePropertyType(id);
                SpcTablePropertyType type = new SpcTablePropertyType(id);
                if (st != null)
                {
                    type.DisplayName = st.DisplayName;
                    type.Description = st.Description;
                }
                _tablePropertyTypes.Add(id, type);
            }
            foreach (SpcTablePropertyType type in _tablePropertyTypes.Values)
            {
                SCSTablePropertyCollection values = _server.GetAvailableValueOfTablePropertyType(type.ID);
                if (values != null && values.InnerCollection != null)
                {
                    foreach (SCSTableProperty sv in values.InnerCollection.Values)
                    {
                        SpcTableProperty value = ((SpcTablePropertyCollection)type.AvailableValues).Add(sv.ID);
                        if (value == null)
                            continue;
                        value.DisplayName = sv.DisplayName;
                        value.Description = sv.Description;
                        if (sv.Properties != null && sv.Properties.InnerCollection != null)
                            foreach (SCSProperty sp in sv.Properties.InnerCollection.Values)
                                value.Properties[sp.ID] = ConvertServerPropertyToClient(sp, _clientInfo.UnitSystem);
                    }
                }
                foreach (string parent in _server.GetPatentsOfTablePropertyType(type.ID) ?? new string[0])
                {
                    SpcTablePropertyType parentType;
                    if (_tablePropertyTypes.TryGetValue(parent, out parentType))
                        type.AddParent(parentType);
                }
            }

            _shapes = new SpcShapeCollection(this);
            foreach (string id in _server.GetShapeNames() ?? new string[0])
            {
                SpcShape shape = new SpcShape(this, id);
                shape.ShapeReceiver = ReceiveShape;
                shape.NeedUpdateFromServer = true;
                _shapes.Add(id, shape);
            }

            _sectionTemplates = new SpcSectionTemplateCollection(this);
            // Template names come as "Shape:Template".
            foreach (string name in _server.GetSectionTemplateNames() ?? new string[0])
            {
                string id = NamePart(name);
                SpcSectionTemplate template = new SpcSectionTemplate(this, _cacheLocation, id, _activeConvention);
                template.TemplateReceiver = _server.GetSectionTemplate;
                template.CodeBehindReceiver = ReceiveSectionCodeBehind;
                template.IconReceiver = ReceiveImage;
                template.NeedUpdateFromServer = true;
                _sectionTemplates.Add(id, template);
            }

            _materialTemplates = new SpcMaterialTemplateCollection(this);
            foreach (string id in _server.GetMaterialTemplateNames() ?? new string[0])
            {
                SpcMaterialTemplate template = new SpcMaterialTemplate(this, id);
                template.TemplateReceiver = ReceiveMaterialTemplate;
                template.NeedUpdateFromServer = true;
                _materialTemplates.Add(id, template);
            }

            _materialTypes = new SpcMaterialTypeCollection(this, _materialTemplates, _tablePropertyTypes);
            foreach (string id in _server.GetMaterialTypeNames() ?? new string[0])
            {
                SCSMaterialType st = _server.GetMaterialType(id);
                SpcMaterialTemplate template;
                if (st == null || !_materialTemplates.TryGetValue(st.TemplateID ?? string.Empty, out template))
                    continue;
                SpcMaterialType type = new SpcMaterialType(this, id, template, _tablePropertyTypes);
                type.DisplayName = st.DisplayName;
                type.Description = st.Description;
                type.DBTableName = st.DBTableName;
                type.DBConnectionName = st.DBConnectionName;
                if (st.Properties != null && st.Properties.InnerCollection != null)
                    foreach (SCSTableProperty tp in st.Properties.InnerCollection.Values)
                        type.AddProperty(tp.Type.ID, tp.ID);
                _materialTypes.Add(id, type);
            }

            _sectionTypes = new SpcSectionTypeCollection(this, _sectionTemplates, _materialTypes, _tablePropertyTypes, null, null);
            // Type names come as "Template:Type"; a type reads its details from the server when first used.
            foreach (string name in _server.GetSectionTypeNames() ?? new string[0])
            {
                string templateID = ParentPart(name);
                if (!_sectionTemplates.ContainsKey(templateID))
                    continue;
                SpcSectionType type = _sectionTypes.Add(NamePart(name), templateID, null);
                if (type == null)
                    continue;
                type.TypeReceiver = _server.GetSectionType;
                type._needUpdateFromServer = true;
            }

        }

        private static string NamePart(string name)
        {
            return name.Substring(name.IndexOf(':') + 1);
        }

        private static string ParentPart(string name)
        {
            int colon = name.IndexOf(':');
            return colon < 0 ? string.Empty : name.Substring(0, colon);
        }

        private SCSShape ReceiveShape(string strID, ref SpcShape parentShape)
        {
            SCSShape shape = _server.GetShape(strID);
            if (shape != null && !string.IsNullOrEmpty(shape.PaterntShapID) && _shapes.ContainsKey(shape.PaterntShapID))
                parentShape = _shapes[shape.PaterntShapID];
            return shape;
        }

        private SCSMaterialTemplate ReceiveMaterialTemplate(string strIDref, ref SpcMaterialTemplate.GetCodeBehindForMaterialTemplate codeReceiver)
        {
            int colon = strIDref.IndexOf(':');
            SCSMaterialTemplate template = colon < 0
                ? _server.GetMaterialTemplate(strIDref)
                : _server.GetMaterialDetailTemplate(strIDref.Substring(0, colon), strIDref.Substring(colon + 1));
            if (template != null && !string.IsNullOrEmpty(template.CodeBehindFileName))
            {
                string serverFile = template.Location + "CodeBehind\\" + template.CodeBehindFileName;
                codeReceiver = id =>
                {
                    SpcMaterialCodeBehind codeBehind = SpcMaterialCodeBehind.CreateNewCodeBehind();
                    string local = DownloadToCache(serverFile, "CodeBehind\\" + template.CodeBehindFileName);
                    if (local != null)
                    {
                        codeBehind.LoadCodeBehind(local);
                        codeBehind.Dirty = true;
                    }
                    return codeBehind;
                };
            }
            return template;
        }

        /// <summary>
        /// The template's code-behind as the server keeps it, stored in the cache and loaded from there.
        /// </summary>
        private SpcCodeBehind ReceiveSectionCodeBehind(string strTemplateID)
        {
            string[] lines = _server.GetCodeBehindForSectionTemplate(strTemplateID);
            if (lines == null)
                return null;
            string local = _cacheLocation + "CodeBehind\\" + _sectionTemplates[strTemplateID].CodeBehindFileName;
            File.WriteAllLines(local, lines);
            SpcCodeBehind codeBehind = SpcCodeBehind.CreateNewCodeBehind();
            codeBehind.LoadCodeBehind(local);
            codeBehind.Dirty = true;
            return codeBehind;
        }

        private System.Drawing.Image ReceiveImage(string strFileName)
        {
            FileStream fs = GetFileStream(strFileName);
            if (fs == null)
                return null;
            using (fs)
            {
                try
                {
                    using (System.Drawing.Image image = System.Drawing.Image.FromStream(fs))
                        return new System.Drawing.Bitmap(image);
                }
                catch (ArgumentException)
                {
                    // Not a picture.
                    return null;
                }
            }
        }

        /// <summary>
        /// True when the code-behind cached for the template's plug-in is the one the server holds.
        /// </summary>
        internal bool IsCodeBehindUpToDate(SpcSectionTemplate template)
        {
            return IsCachedFileUpToDate(template.ServerLocation + "CodeBehind\\" + template.CodeBehindFileName,
                                        "CodeBehind\\" + template.CodeBehindFileName);
        }

        internal bool IsCodeBehindUpToDate(CMSMetalDeckTemplate template)
        {
            return IsCachedFileUpToDate(template.ServerLocation + "CodeBehind\\" + template.CodeBehindFileName,
                                        "CodeBehind\\" + template.CodeBehindFileName);
        }

        internal bool IsCodeBehindUpToDate(CMSJoistTemplate template)
        {
            return IsCachedFileUpToDate(template.ServerLocation + "CodeBehind\\" + template.CodeBehindFileName,
                                        "CodeBehind\\" + template.CodeBehindFileName);
        }

        internal bool IsCodeBehindUpToDate(CMSPipeSupportTemplate template)
        {
            return IsCachedFileUpToDate(template.ServerLocation + "CodeBehind\\" + template.CodeBehindFileName,
                                        "CodeBehind\\" + template.CodeBehindFileName);
        }

        private bool IsCachedFileUpToDate(string serverFile, string cacheFile)
        {
            string local = _cacheLocation + cacheFile;
            if (!File.Exists(local))
                return false;
            using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
            using (FileStream fs = File.OpenRead(local))
            {
                string hash = BitConverter.ToString(md5.ComputeHash(fs)).Replace("-", string.Empty);
                return _server.CheckFileMD5(serverFile, hash);
            }
        }

        /// <summary>
        /// Copies a file of the server's data folder into the cache; null when the server has no such file.
        /// </summary>
        private string DownloadToCache(string serverFile, string cacheFile)
        {
            SCSFileTransferInfo info = _server.StartDownloadFile(serverFile);
            if (info == null)
                return null;
            string local = _cacheLocation + cacheFile;
            using (FileStream fs = File.Create(local))
            {
                byte[] data;
                while ((data = _server.DownloadFileData(info.FileTransferID)) != null && data.Length > 0)
                    fs.Write(data, 0, data.Length);
            }
            _server.EndDownloadFile(info.FileTransferID);
            return local;
        }

        /// <summary>
        /// A file of the catalogue (an icon, a picture) read from the server into the cache and opened there.
        /// </summary>
        public FileStream GetFileStream(string fileName)
        {
            string local = DownloadToCache(fileName, "File_" + Path.GetFileName(fileName.Replace('\\', '/')));
            return local == null ? null : File.OpenRead(local);
        }

        public void Dispose()
        {
            if (_server == null)
                return;
            try
            {
                if (_server.State == CommunicationState.Opened)
                    _server.Close();
                else
                    _server.Abort();
            }
            catch (CommunicationException)
            {
                _server.Abort();
            }
            _server = null;
            _state = SpcCatalogManagerState.NotInitialized;
        }

        #endregion

        #region Catalogue

        public SpcClientInfo ClientInfo { get { return _clientInfo; } }
        public SpcCatalogManagerState State { get { return _state; } }
        public string DataVersion { get { return _dataVersion; } }
        public string CurrentCulture { get { return _culture; } }
        public string CacheLocation { get { return _cacheLocation; } }
        public SpcLocalConvention ActiveConvention { get { return _activeConvention; } }

        /// <summary>
        /// The acceleration of gravity, used to turn unit weights into densities.
        /// </summary>
        public SpcProperty AccelDueToGravity { get { return _accelDueToGravity; } }

        public Dictionary<string, SpcTablePropertyType> TablePropertyTypes { get { return _tablePropertyTypes; } }
        public Dictionary<string, SpcShape> Shapes { get { return _shapes; } }
        public Dictionary<string, SpcSectionTemplate> SectionTemplates { get { return _sectionTemplates; } }
        public Dictionary<string, SpcSectionType> SectionTypes { get { return _sectionTypes; } }
        public Dictionary<string, SpcMaterialTemplate> MaterialTemplates { get { return _materialTemplates; } }
        public Dictionary<string, SpcMaterialType> MaterialTypes { get { return _materialTypes; } }
        public Dictionary<string, CMSMetalDeckTemplate> MetalDeckTemplates { get { LoadMetalDecks(); return _metalDeckTemplates; } }
        public Dictionary<string, CMSMetalDeckType> MetalDeckTypes { get { LoadMetalDecks(); return _metalDeckTypes; } }
        public Dictionary<string, CMSAntennaTemplate> AntennaTemplates { get { LoadAntennas(); return _antennaTemplates; } }
        public Dictionary<string, CMSAntennaType> AntennaTypes { get { LoadAntennas(); return _antennaTypes; } }

        /// <summary>
        /// The catalogue's subsystems that hold entries in the given version: "Sections", "Materials" (and, with
        /// bAll, the empty ones too).
        /// </summary>
        public string[] GetSubSystemInfo(string dataVersion, bool bAll)
        {
            List<string> subSystems = new List<string>();
            if (bAll || _sectionTypes.Count > 0)
                subSystems.Add("Sections");
            if (bAll || _materialTypes.Count > 0)
                subSystems.Add("Materials");
            if (bAll || MetalDeckTemplates.Count > 0)
                subSystems.Add("Metal Decks");
            return subSystems.ToArray();
        }

        /// <summary>
        /// Converts a property received from the server: value in its native unit, attributes, units per unit
        /// system.
        /// </summary>
        internal static SpcProperty ConvertServerPropertyToClient(SCSProperty sp, SpcUnitSystem unitSystem)
        {
            SpcPropertyType type = (SpcPropertyType)(int)sp.PropertyType;
            SpcProperty p = new SpcProperty(unitSystem, sp.ID, type, sp.KindOfQuantity, sp.Unit ?? string.Empty);
            p.DBID = string.IsNullOrEmpty(sp.DBID) ? sp.ID : sp.DBID;
            p.DisplayName = string.IsNullOrEmpty(sp.DisplayName) ? sp.ID : sp.DisplayName;
            p.Description = sp.Description;
            p.DisplayPriority = sp.DisplayPriority;
            p.ReadOnly = sp.Locked;
            if (sp.Attributes != null)
                foreach (KeyValuePair<string, string> a in sp.Attributes)
                    p.SetAttribute(a.Key, a.Value);
            if (sp.SystemSpecificUnits != null)
                foreach (KeyValuePair<string, string> u in sp.SystemSpecificUnits)
                    p.SetSystemSpecificUnit(u.Key, u.Value, false);
            p.OutputUnit = string.IsNullOrEmpty(sp.OutputUnit) ? p.NativeUnit : sp.OutputUnit;
            p.InputUnit = p.OutputUnit;
            if (type == SpcPropertyType.SCDouble)
            {
                double d;
                if (double.TryParse(sp.SValue, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                    p.DNativeData = d;
            }
            else
                p.SNativeData = sp.SValue ?? string.Empty;
            return p;
        }

        #endregion

        #region Sections

        /// <summary>
        /// The section of the given type and designation, with its properties; null when the catalogue has no
        /// such section.
        /// </summary>
        public SpcSection GetSection(string strSectionTypeID, string strSectionName)
        {
            SpcSectionType type;
            if (_sectionTypes == null || strSectionTypeID == null || !_sectionTypes.TryGetValue(strSectionTypeID, out type))
            {
                _clientInfo.ErrorStack.AddClientError("UnknownSectionType");
                return null;
            }
            SCSQueryResult result = _server.QuerySingleSection(strSectionTypeID, strSectionName);
            if (result == null || !result.Successful || result.Table == null || result.Table.Rows.Count == 0)
            {
                ReadServerErrors();
                _clientInfo.ErrorStack.AddClientError("SectionNotFound");
                return null;
            }
            return type.CreateParametricSection(result.Table.Rows[0]);
        }

        /// <summary>
        /// The section of the given designation in the section type of this organization, revision and
        /// manufacturer.
        /// </summary>
        public SpcSection GetSection(string strStandardsOrganization, string strRevision, string strManufacturer, string strSectionName)
        {
            // An empty revision or manufacturer matches any, as the callers' own type queries leave it out.
            string condition = "SectionSpec = " + strStandardsOrganization;
            if (!string.IsNullOrEmpty(strRevision))
                condition += " and SectionSpecVersion = " + strRevision;
            if (!string.IsNullOrEmpty(strManufacturer))
                condition += " and Manufacturer = " + strManufacturer;
            string typeIDs = FindSectionTypeIDs(condition);
            foreach (string typeID in typeIDs.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                SpcSection section = GetSection(typeID, strSectionName);
                if (section != null)
                    return section;
            }
            return null;
        }

        /// <summary>
        /// Sections of the given types (comma separated) that meet the SQL condition, in the given order.
        /// </summary>
        public List<SpcSection> GetSections(string strSectionTypeIDs, string strCondition, string strSortOrder)
        {
            List<SpcSection> sections = new List<SpcSection>();
            foreach (string typeID in strSectionTypeIDs.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                SpcSectionType type;
                if (!_sectionTypes.TryGetValue(typeID.Trim(), out type))
                    continue;
                DataTable table = FindSectionDataTable(type.ID, "*", strCondition, strSortOrder, false);
                if (table != null)
                    sections.AddRange(type.CreateSectionList(table));
            }
            return sections;
        }

        /// <summary>
        /// Rows of the given fields ("*" for all) of the sections of the given types that meet the condition.
        /// A field of one type's template that the catalogue table lacks (e.g. A) is the client's computed value.
        /// </summary>
        public DataTable FindSectionDataTable(string strSectionTypeIDs, string strFields, string strCondition, string strSortOrder, bool bDistributed)
        {
            SCSQueryResult result = _server.QuerySection(strSectionTypeIDs, strFields, strCondition ?? string.Empty, strSortOrder ?? string.Empty, bDistributed);
            if (result == null || !result.Successful)
            {
                ReadServerErrors();
                return null;
            }
            SpcSectionType type;
            if (result.Table != null && _sectionTypes.TryGetValue(strSectionTypeIDs.Trim(), out type))
            {
                string[] computed = strFields.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries)
                    .Where(f => type.Template.Properties.ContainsKey(f) && !result.Table.Columns.Contains(f)).ToArray();
                List<SpcSection> sections = computed.Length > 0 ? GetSections(type.ID, strCondition, strSortOrder) : null;
                foreach (string field in computed)
                {
                    result.Table.Columns.Add(field, typeof(double));
                    for (int i = 0; i < result.Table.Rows.Count && i < sections.Count; i++)
                        result.Table.Rows[i][field] = (object)sections[i][field].DNativeData ?? DBNull.Value;
                }
            }
            return result.Table;
        }

        /// <summary>
        /// Section types whose table properties meet the query, e.g. "Country = US and SectionSpec = AISC".
        /// </summary>
        public List<SpcSectionType> FindSectionTypes(string strQuery)
        {
            List<KeyValuePair<string, string>> conditions = ParseTablePropertyQuery(strQuery);
            return _sectionTypes.Values.Where(t => Matches(t.Properties, conditions)).ToList();
        }

        /// <summary>
        /// IDs of the section types that meet the query, comma separated.
        /// </summary>
        public string FindSectionTypeIDs(string strQuery)
        {
            return string.Join(",", FindSectionTypes(strQuery).Select(t => t.ID));
        }

        /// <summary>
        /// The distinct values of one table property type among the section types that meet the query.
        /// </summary>
        public List<SpcTableProperty> GetAllSectionTableProperties(string strTablePropertyTypeID, string strQuery)
        {
            return GetAllSectionTablePropertySets(strTablePropertyTypeID, strQuery).Select(s => s[0]).ToList();
        }

        /// <summary>
        /// The distinct combinations of values of the given table property types (comma separated) among the
        /// section types that meet the query.
        /// </summary>
        public List<List<SpcTableProperty>> GetAllSectionTablePropertySets(string strTablePropertyTypeIDs, string strQuery)
        {
            return DistinctSets(FindSectionTypes(strQuery).Select(t => t.Properties), strTablePropertyTypeIDs);
        }

        private static List<List<SpcTableProperty>> DistinctSets(IEnumerable<Dictionary<string, SpcTableProperty>> typeProperties, string strTypeIDs)
        {
            string[] ids = strTypeIDs.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray();
            List<List<SpcTableProperty>> sets = new List<List<SpcTableProperty>>();
            HashSet<string> seen = new HashSet<string>();
            foreach (Dictionary<string, SpcTableProperty> props in typeProperties)
            {
                if (!ids.All(props.ContainsKey))
                    continue;
                List<SpcTableProperty> set = ids.Select(id => props[id]).ToList();
                if (seen.Add(string.Join("\u0001", set.Select(p => p.ID))))
                    sets.Add(set);
            }
            return sets;
        }

        /// <summary>
        /// "A = x and (B = 'y')" as (A, x), (B, y); clauses without "=" are left out.
        /// </summary>
        private static List<KeyValuePair<string, string>> ParseTablePropertyQuery(string strQuery)
        {
            List<KeyValuePair<string, string>> conditions = new List<KeyValuePair<string, string>>();
            if (string.IsNullOrEmpty(strQuery))
                return conditions;
            foreach (string clause in System.Text.RegularExpressions.Regex.Split(strQuery, @"\s+and\s+", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
            {
                int eq = clause.IndexOf('=');
                if (eq < 0)
                    continue;
                char[] trim = { ' ', '(', ')', '\'', '"', '\t' };
                conditions.Add(new KeyValuePair<string, string>(clause.Substring(0, eq).Trim(trim), clause.Substring(eq + 1).Trim(trim).Replace("''", "'")));
            }
            return conditions;
        }

        private static bool Matches(Dictionary<string, SpcTableProperty> properties, List<KeyValuePair<string, string>> conditions)
        {
            foreach (KeyValuePair<string, string> c in conditions)
            {
                SpcTableProperty value;
                if (!properties.TryGetValue(c.Key, out value) || value == null || !string.Equals(value.ID, c.Value, StringComparison.Ordinal))
                    return false;
            }
            return true;
        }

        #endregion

        #region Materials

        /// <summary>
        /// Materials of the given types (comma separated) that meet the SQL condition.
        /// </summary>
        public List<SpcMaterial> GetMaterials(string strMaterialTypeIDs, string strCondition, string strSortOrder)
        {
            List<SpcMaterial> materials = new List<SpcMaterial>();
            foreach (string typeID in strMaterialTypeIDs.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                SpcMaterialType type;
                if (!_materialTypes.TryGetValue(typeID.Trim(), out type))
                    continue;
                DataTable table = FindMaterialDataTable(type.ID, "*", strCondition, strSortOrder, false);
                if (table == null)
                    continue;
                foreach (DataRow row in table.Rows)
                    materials.Add(type.CreateMaterial(row));
            }
            return materials;
        }

        /// <summary>
        /// The material of the given type and name; null when the catalogue has none.
        /// </summary>
        public SpcMaterial GetMaterial(string strMaterialTypeID, string strName)
        {
            List<SpcMaterial> materials = GetMaterials(strMaterialTypeID, "RTRIM(Name) = '" + (strName ?? string.Empty).Replace("'", "''") + "'", string.Empty);
            return materials.Count > 0 ? materials[0] : null;
        }

        public DataTable FindMaterialDataTable(string strMaterialTypeIDs, string strFields, string strCondition, string strSortOrder, bool bDistributed)
        {
            SCSQueryResult result = _server.QueryMaterial(strMaterialTypeIDs, strFields, strCondition ?? string.Empty, strSortOrder ?? string.Empty, bDistributed);
            if (result == null || !result.Successful)
            {
                ReadServerErrors();
                return null;
            }
            return result.Table;
        }

        /// <summary>
        /// Material types whose table properties meet the query (as FindSectionTypes).
        /// </summary>
        public List<SpcMaterialType> FindMaterialTypes(string strQuery)
        {
            List<KeyValuePair<string, string>> conditions = ParseTablePropertyQuery(strQuery);
            return _materialTypes.Values.Where(t => Matches(t.Properties, conditions)).ToList();
        }

        public List<SpcTableProperty> GetAllMaterialTableProperties(string strTablePropertyTypeID, string strQuery)
        {
            return DistinctSets(FindMaterialTypes(strQuery).Select(t => t.Properties), strTablePropertyTypeID).Select(s => s[0]).ToList();
        }

        /// <summary>
        /// Rows of a material type's detail table of a variable property.
        /// </summary>
        public DataTable FindMaterialDetails(string strMaterialTypeID, string strPropID, string strFields, string strCondition)
        {
            SCSQueryResult result = _server.QueryMaterialDetails(strMaterialTypeID, strPropID, strFields, strCondition ?? string.Empty, string.Empty, false);
            if (result == null || !result.Successful)
            {
                ReadServerErrors();
                return null;
            }
            return result.Table;
        }

        /// <summary>
        /// The detail materials of a variable property of a material type that meet the condition.
        /// </summary>
        public List<SpcMaterial> GetMaterialDetails(string strMaterialTypeID, string strPropID, string strCondition)
        {
            List<SpcMaterial> details = new List<SpcMaterial>();
            SpcMaterialType type;
            DataTable table = FindMaterialDetails(strMaterialTypeID, strPropID, "*", strCondition);
            if (table == null || !_materialTypes.TryGetValue(strMaterialTypeID, out type))
                return details;
            foreach (DataRow row in table.Rows)
                details.Add(type.CreateDetailMaterial(strPropID, row));
            return details;
        }

        #endregion

        #region Metal decks and joists

        /// <summary>
        /// Metal deck master templates, templates ("Master:Template") and types ("Template:Type"), read from the
        /// server on first use.
        /// </summary>
        private void LoadMetalDecks()
        {
            if (_metalDeckTemplates != null)
                return;
            _metalDeckMasters = new Dictionary<string, CMSMetalDeckMasterTemplate>();
            foreach (string id in _server.GetMetalDeckMasterTemplateNames() ?? new string[0])
            {
                CMSMetalDeckMasterTemplate master = new CMSMetalDeckMasterTemplate(this, id);
                master.MetalDeckMasterReceiver = (string masterID, ref CMSMetalDeckMasterTemplate parent) => _server.GetMetalDeckMasterTemplate(masterID);
                master.NeedUpdateFromServer = true;
                _metalDeckMasters.Add(id, master);
            }
            _metalDeckTemplates = new CMSMetalDeckTemplateCollection(this);
            foreach (string name in _server.GetMetalDeckTemplateNames() ?? new string[0])
            {
                string id = NamePart(name), masterID = ParentPart(name);
                if (_metalDeckTemplates.ContainsKey(id))
                    continue;
                CMSMetalDeckTemplate template = new CMSMetalDeckTemplate(this, _cacheLocation, id, _activeConvention);
                template.TemplateReceiver = (string templateID, ref CMSMetalDeckTemplate.GetIconLargeForTemplate large, ref CMSMetalDeckTemplate.GetDeckIconSmallForTemplate small,
                    ref CMSMetalDeckTemplate.GetmetalDeckTemplateCodeBehindFromServer code, out CMSMetalDeckMasterTemplate master, out SpcUnitSystem unitSystem) =>
                {
                    _metalDeckMasters.TryGetValue(masterID, out master);
                    unitSystem = _clientInfo.UnitSystem;
                    return _server.GetMetalDeckTemplate(templateID);
                };
                template.NeedUpdateFromServer = true;
                _metalDeckTemplates.Add(id, template);
            }
            _metalDeckTypes = new CMSMetalDeckTypeCollection(this, _metalDeckTemplates, _materialTypes, _tablePropertyTypes, null, null);
            foreach (string name in _server.GetMetalDeckTypeNames() ?? new string[0])
            {
                if (!_metalDeckTemplates.ContainsKey(ParentPart(name)))
                    continue;
                CMSMetalDeckType type = _metalDeckTypes.Add(NamePart(name), ParentPart(name), null);
                if (type == null)
                    continue;
                type.TypeReceiver = _server.GetMetalDeckType;
                type._needUpdateFromServer = true;
            }
        }

        /// <summary>
        /// Antenna templates and types, read from the server on first use; a type takes the template the
        /// server names for it.
        /// </summary>
        private void LoadAntennas()
        {
            if (_antennaTemplates != null)
                return;
            _antennaTemplates = new CMSAntennaTemplateCollection(this);
            foreach (string id in _server.GetAntennaTemplateNames() ?? new string[0])
            {
                CMSAntennaTemplate template = new CMSAntennaTemplate(this, _cacheLocation, id, _activeConvention);
                template.TemplateReceiver = (string templateID, ref CMSAntennaTemplate.GetAntennaTemplateCodeBehindFromServer code) => _server.GetAntennaTemplate(templateID);
                template.NeedUpdateFromServer = true;
                _antennaTemplates.Add(id, template);
            }
            _antennaTypes = new CMSAntennaTypeCollection(this, _antennaTemplates, _tablePropertyTypes, null, null);
            foreach (string id in _server.GetAntennaTypeNames() ?? new string[0])
            {
                CMSSAntennaType st = _server.GetAntennaType(id);
                CMSAntennaTemplate template;
                if (st == null || st.TemplateID == null || !_antennaTemplates.TryGetValue(st.TemplateID, out template))
                    continue;
                CMSAntennaType type = new CMSAntennaType(this, id, template, _tablePropertyTypes);
                type.TypeReceiver = _server.GetAntennaType;
                type._needUpdateFromServer = true;
                _antennaTypes.Add(id, type);
            }
        }

        /// <summary>
        /// Metal deck types whose table properties meet the query (as FindSectionTypes).
        /// </summary>
        public List<CMSMetalDeckType> FindMetalDeckTypes(string strQuery)
        {
            LoadMetalDecks();
            List<KeyValuePair<string, string>> conditions = ParseTablePropertyQuery(strQuery);
            return _metalDeckTypes.Values.Where(t => Matches(t.Properties, conditions)).ToList();
        }

        /// <summary>
        /// Metal decks of a type that meet the SQL condition, in the given order.
        /// </summary>
        public List<CMSMetalDeck> GetMetalDecks(string strMetalDeckTypeID, string strCondition, string strSortOrder)
        {
            LoadMetalDecks();
            List<CMSMetalDeck> decks = new List<CMSMetalDeck>();
            CMSMetalDeckType type;
            if (!_metalDeckTypes.TryGetValue(strMetalDeckTypeID ?? string.Empty, out type))
                return decks;
            SCSQueryResult result = _server.QueryMetalDeck(strMetalDeckTypeID, "*", strCondition ?? string.Empty, strSortOrder ?? string.Empty, false);
            if (result == null || !result.Successful || result.Table == null)
            {
                ReadServerErrors();
                return decks;
            }
            foreach (DataRow row in result.Table.Rows)
                decks.Add(type.CreateParametricmetalDeck(row));
            return decks;
        }

        public string GetThicknessFromGage(string strGage)
        {
            return _server.GetThicknessFromGageForDeck(strGage);
        }

        /// <summary>
        /// Joists of a type that meet a load specification: the span, series, loads or capacities that are given
        /// (not empty) become conditions of the server's joist query.
        /// </summary>
        public List<CMSJoist> GetJoists(string strJoistType, string strLoadSpec, string strSpan, string strSeriesID, string strLiveLoad,
            string strDeadLoad, string strShearCapacity, string strMomentCapacity, bool bDesignCriteria, string strOrderByClause)
        {
            List<string> conditions = new List<string>();
            string[,] given = { { "Span", strSpan }, { "SeriesID", strSeriesID }, { "LiveLoad", strLiveLoad }, { "DeadLoad", strDeadLoad },
                                { "ShearCapacity", strShearCapacity }, { "MomentCapacity", strMomentCapacity } };
            for (int i = 0; i < given.GetLength(0); i++)
            {
                if (string.IsNullOrEmpty(given[i, 1]))
                    continue;
                string op = (given[i, 0] == "Span" || given[i, 0] == "SeriesID") ? " = " : " >= ";
                double d;
                string value = double.TryParse(given[i, 1], NumberStyles.Float, CultureInfo.InvariantCulture, out d)
                    ? d.ToString(CultureInfo.InvariantCulture) : "'" + given[i, 1].Replace("'", "''") + "'";
                conditions.Add("[" + given[i, 0] + "]" + op + value);
            }
            if (!string.IsNullOrEmpty(strLoadSpec))
                conditions.Add("[LoadSpec] = '" + strLoadSpec.Replace("'", "''") + "'");
            List<CMSJoist> joists = new List<CMSJoist>();
            CMSJoistType type;
            if (!JoistAndGirderTypes.TryGetValue(strJoistType ?? string.Empty, out type))
                return joists;
            string sql = "SELECT * FROM [" + type.DBTableName + "]" + (conditions.Count > 0 ? " where " + string.Join(" and ", conditions) : string.Empty);
            if (!string.IsNullOrEmpty(strOrderByClause))
                sql += " " + strOrderByClause;
            SCSQueryResult result = _server.QueryJoist(strJoistType, sql, strOrderByClause ?? string.Empty);
            if (result == null || !result.Successful || result.Table == null)
            {
                ReadServerErrors();
                return joists;
            }
            foreach (DataRow row in result.Table.Rows)
                joists.Add(type.CreateParametricJoist(row));
            return joists;
        }

        /// <summary>
        /// Joist and girder types, read from the server with their templates and master templates on first use.
        /// </summary>
        internal Dictionary<string, CMSJoistType> JoistAndGirderTypes
        {
            get
            {
                if (_joistTypes != null)
                    return _joistTypes;
                _joistMasters = new Dictionary<string, CMSJoistMasterTemplate>();
                foreach (string id in _server.GetJoistMasterTemplateNames() ?? new string[0])
                {
                    CMSJoistMasterTemplate master = new CMSJoistMasterTemplate(this, id);
                    master.JoistMasterReceiver = _server.GetJoistMasterTemplate;
                    master.NeedUpdateFromServer = true;
                    _joistMasters.Add(id, master);
                }
                _joistTemplates = new CMSJoistTemplateCollection(this);
                foreach (string name in (_server.GetJoistTemplateNames() ?? new string[0]).Concat(_server.GetGirderTemplateNames() ?? new string[0]))
                {
                    string id = NamePart(name);
                    if (_joistTemplates.ContainsKey(id))
                        continue;
                    CMSJoistTemplate template = new CMSJoistTemplate(this, _cacheLocation, id, _activeConvention);
                    template.DetailTemplateReceiver = ReceiveJoistTemplate;
                    template.NeedUpdateFromServer = true;
                    _joistTemplates.Add(id, template);
                }
                _joistTypes = new CMSJoistTypeCollection(this, _joistTemplates, _materialTypes, _tablePropertyTypes, null, null);
                foreach (string name in (_server.GetJoistTypeNames() ?? new string[0]).Concat(_server.GetGirderTypeNames() ?? new string[0]))
                {
                    string id = NamePart(name), templateID = ParentPart(name);
                    if (_joistTypes.ContainsKey(id) || !_joistTemplates.ContainsKey(templateID))
                        continue;
                    CMSJoistType type = ((CMSJoistTypeCollection)_joistTypes).Add(id, templateID, null);
                    type.TypeReceiver = _server.GetJoistOrGirderType;
                    type._needUpdateFromServer = true;
                }
                return _joistTypes;
            }
        }

        /// <summary>
        /// Joist templates by ID (girder templates are in GirderTemplates).
        /// </summary>
        public Dictionary<string, CMSJoistTemplate> JoistTemplates
        {
            get { return TemplatesOf(_server.GetJoistTemplateNames()); }
        }

        public Dictionary<string, CMSJoistTemplate> GirderTemplates
        {
            get { return TemplatesOf(_server.GetGirderTemplateNames()); }
        }

        /// <summary>
        /// Joist types by ID (girder types are in GirderTypes).
        /// </summary>
        public Dictionary<string, CMSJoistType> JoistTypes
        {
            get { return TypesOf(_server.GetJoistTypeNames()); }
        }

        public Dictionary<string, CMSJoistType> GirderTypes
        {
            get { return TypesOf(_server.GetGirderTypeNames()); }
        }

        private Dictionary<string, CMSJoistType> TypesOf(string[] names)
        {
            Dictionary<string, CMSJoistType> types = new Dictionary<string, CMSJoistType>();
            foreach (string name in names ?? new string[0])
                if (JoistAndGirderTypes.ContainsKey(NamePart(name)))
                    types[NamePart(name)] = JoistAndGirderTypes[NamePart(name)];
            return types;
        }

        private Dictionary<string, CMSJoistTemplate> TemplatesOf(string[] names)
        {
            Dictionary<string, CMSJoistTemplate> templates = new Dictionary<string, CMSJoistTemplate>();
            if (JoistAndGirderTypes != null)
                foreach (string name in names ?? new string[0])
                    if (_joistTemplates.ContainsKey(NamePart(name)))
                        templates[NamePart(name)] = _joistTemplates[NamePart(name)];
            return templates;
        }

        /// <summary>
        /// IDs of the joist and girder types whose table properties meet the query, comma separated.
        /// </summary>
        public string FindJoistTypeIDs(string strQuery)
        {
            List<KeyValuePair<string, string>> conditions = ParseTablePropertyQuery(strQuery);
            return string.Join(",", JoistAndGirderTypes.Values.Where(t => Matches(t.Properties, conditions)).Select(t => t.ID));
        }

        /// <summary>
        /// Rows of the given fields of the joists of the given types that meet the condition.
        /// </summary>
        public DataTable FindJoistDataTable(string strJoistTypeIDs, string strFields, string strCondition, string strSortOrder, bool bDistributed)
        {
            SCSQueryResult result = _server.QueryJoistMaster(strJoistTypeIDs, strFields, strCondition ?? string.Empty, strSortOrder ?? string.Empty, bDistributed);
            if (result == null || !result.Successful)
            {
                ReadServerErrors();
                return null;
            }
            return result.Table;
        }

        /// <summary>
        /// The joist of the given designation in the joist types of this organization and revision; null when
        /// there is none.
        /// </summary>
        public CMSJoist GetJoist(string strOrganization, string strRevision, string strLoadSpec, string strJoistName)
        {
            string query = "JoistSpec = " + strOrganization + (string.IsNullOrEmpty(strRevision) ? string.Empty : " and JoistSpecVersion = " + strRevision);
            string typeIDs = FindJoistTypeIDs(query);
            foreach (string typeID in typeIDs.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                SCSQueryResult result = _server.QuerySingleJoist(typeID, strJoistName, strLoadSpec ?? string.Empty, string.Empty);
                if (result != null && result.Successful && result.Table != null && result.Table.Rows.Count > 0)
                    return JoistAndGirderTypes[typeID].CreateParametricJoist(result.Table.Rows[0]);
            }
            ReadServerErrors();
            return null;
        }

        private CMSSJoistTemplate ReceiveJoistTemplate(string strIDref, ref CMSJoistTemplate.GetIconLargeForTemplate iconLargeReceiver,
            ref CMSJoistTemplate.GetJoistTemplateIconSmallFromTheServer iconSmallReceiver, ref CMSJoistTemplate.GetJoistTemplateCodeBehindFromServer codeReceiver,
            out CMSJoistMasterTemplate masterTemplate, out SpcUnitSystem unitSystem)
        {
            CMSSJoistTemplate st = _server.GetJoistOrGirderTemplate(strIDref);
            masterTemplate = null;
            if (st != null && st.MasterTemplateID != null)
                _joistMasters.TryGetValue(st.MasterTemplateID, out masterTemplate);
            unitSystem = _clientInfo.UnitSystem;
            if (st != null)
            {
                iconLargeReceiver = id => ReceiveImage(st.Location + st.IconLarge);
                iconSmallReceiver = id => ReceiveImage(st.Location + st.IconSmall);
            }
            return st;
        }

        #endregion
    }
}
