/*
 * Two helper classes work with plant piping data. RefModelValidatorFor2D3D keeps a dictionary of
 * reference files, each mapped to an open repository connection. A file is kept only if the
 * connection has a schema named after the configured primary schema, that schema has instances of
 * the identifier classes, and the supplemented primary schema can be written into the connection.
 * That supplemented schema is built once, from the first accepted connection, and reused by later
 * ones. TapConnectionUtil creates TAP_CONNECTION instances, sizes their first port and relates
 * them to piping components and ISO sheets through BMECApi. It also queries branch spec tables and
 * re-creates each tap connection in the design file whose status allows it.
 */
namespace Bentley.OpenPlant.Modeler.Api
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Class used to validate attached 2D and 3D models.
    /// </summary>
    public partial class RefModelValidatorFor2D3D
    {
        
        /// <summary>
        /// Keyed by the reference file string exactly as passed in, using the default
        /// case-sensitive comparer. Each value is an open connection that this class closes in
        /// RemoveRefModel.
        /// </summary>
        private IDictionary<string, Bentley.ECSystem.Repository.RepositoryConnection> m_pidFileRefs;
        
        /// <summary>
        /// Starts true and is cleared by the first GetReferencedPIDFiles call, so
        /// ScanDGNForRefModels runs at most once per instance.
        /// </summary>
        private bool m_bScanForExistingRefFile;
        
        /// <summary>
        /// Stays null until a file passes IsValidConnection. It is reset to null when the last file
        /// is removed, so the next accepted file rebuilds it from its own connection.
        /// </summary>
        private Bentley.ECObjects.Schema.IECSchema m_PIDSchema;
        
        /// <summary>
        /// Passed to GetRepositoryConnection for every file and handed out by GetConnectionSession.
        /// </summary>
        private Bentley.ECSystem.Session.ECSession m_Session;
        
        private static string IS_2D3D_CONNECTION = "IS_2D3D_CONNECTION";
        
        /// <summary>
        /// This is the default c'tor
        /// </summary>
        public RefModelValidatorFor2D3D()
        {
            this.m_pidFileRefs = new System.Collections.Generic.Dictionary<string, Bentley.ECSystem.Repository.RepositoryConnection>();
            this.m_bScanForExistingRefFile = true;
            this.m_PIDSchema = null;
            // The global session is read once here, so the validator keeps using the session
            // object it had at construction.
            this.m_Session = Bentley.DgnPlatformNET.ECPresentationNET.GlobalSelectionHelper.Session;
        }
        
        /// <summary>
        /// This property returns true if there is any valid PID Model(s) attached.
        /// </summary>
        public bool IsValidPIDModelAttached
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                // Only counts entries already in the dictionary. Reading this property does not
                // start the one-time scan that GetReferencedPIDFiles performs.
                bool bValid;
                bValid = (m_pidFileRefs.Count > 0);
                return bValid;
            }
        }
        
        /// <summary>
        /// This function Validates and adds a reference model to RefModelValidatorFor2D3D.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool ValidateAndAddRefModel(string strRefFile)
        {
            // Opens a fresh connection and keeps it only when the file qualifies, its schemas
            // update and the file is new. Every other path that got a connection closes it before
            // returning.
            bool bSupported;
            Bentley.ECSystem.Repository.RepositoryConnection repConn;
            repConn = this.GetRepositoryConnection(strRefFile, this.m_Session);
            // No connection means no state change and a false result.
            if ((null == repConn))
            {
                return false;
            }
            bSupported = this.IsValidConnection(repConn);
            // For a file that is already registered, the new connection is closed but bSupported
            // stays true. For example, adding the same path twice returns true both times and
            // keeps the first connection.
            if ((bSupported && !this.m_pidFileRefs.ContainsKey(strRefFile)))
            {
                // The supplemented schema comes from the first accepted file only. Later files
                // reuse it even if their own schema context differs.
                if ((null == this.m_PIDSchema))
                {
                    this.m_PIDSchema = this.SupplementPIDPrimarySchema(repConn);
                }
                // On failure the file is not recorded, but m_PIDSchema keeps whatever value was
                // built above, so the next file reuses it.
                bSupported = this.UpdateConnectionSchemas(repConn);
                if (!bSupported)
                {
                    this.CloseRepositoryConnection(repConn);
                }
                else
                {
                    this.m_pidFileRefs.Add(strRefFile, repConn);
                }
            }
            else
            {
                this.CloseRepositoryConnection(repConn);
            }
            return bSupported;
        }
        
        /// <summary>
        /// This function removes a reference model from RefModelValidatorFor2D3D.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool RemoveRefModel(string strRefFile)
        {
            // An unknown file returns false and leaves every field unchanged.
            if (((this.m_pidFileRefs.Count > 0) 
                        && this.m_pidFileRefs.ContainsKey(strRefFile)))
            {
                Bentley.ECSystem.Repository.RepositoryConnection repConn;
                repConn = this.m_pidFileRefs[strRefFile];
                // The connection is closed before the entry is dropped, so the dictionary never
                // holds a connection this class can no longer reach.
                this.CloseRepositoryConnection(repConn);
                this.m_pidFileRefs.Remove(strRefFile);
                // Removing the last file clears the shared schema so a later addition rebuilds it.
                if ((0 == this.m_pidFileRefs.Count))
                {
                    this.m_PIDSchema = null;
                }
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// This function gives a list of 2D reference models. This list will be empty if no 2D reference model is connected.
        /// </summary>
        public System.Collections.Generic.IList<string> GetReferencedPIDFiles()
        {
            // The flag is cleared before scanning, so a scan that throws is not retried on later
            // calls.
            if (this.m_bScanForExistingRefFile)
            {
                this.m_bScanForExistingRefFile = false;
                this.ScanDGNForRefModels();
            }
            System.Collections.Generic.List<string> refFileList;
            // Returns a copy of the keys, so callers can change the list without touching the
            // dictionary.
            refFileList = new System.Collections.Generic.List<string>(this.m_pidFileRefs.Keys);
            return refFileList;
        }
        
        /// <summary>
        /// This function gives PID Primary Schema Name. 
        /// </summary>
        public string GetPIDPrimarySchemaName()
        {
            BMECApi bmeApi;
            bmeApi = BMECApi.Instance;
            BMECInstanceManager instMgr;
            instMgr = BMECInstanceManager.Instance;
            string strSchemaName;
            // A config variable that is unset or empty falls back to the default name "OpenPlant",
            // which SupplementPIDPrimarySchema also checks for.
            strSchemaName = BMECInstanceManager.FindConfigVariableName("OPM_2D3D_2D_PRIMARY_SCHEMA_NAME");
            if (string.IsNullOrEmpty(strSchemaName))
            {
                strSchemaName = "OpenPlant";
            }
            return strSchemaName;
        }
        
        /// <summary>
        /// This function gives PID supplemental Schema name. This supplemental schema is used in consistency check.
        /// </summary>
        public string GetPIDSupplementalSchemaName()
        {
            BMECApi bmeApi;
            bmeApi = BMECApi.Instance;
            BMECInstanceManager instMgr;
            instMgr = BMECInstanceManager.Instance;
            string strSchemaName;
            // Falls back the same way when the config variable is null or empty.
            strSchemaName = BMECInstanceManager.FindConfigVariableName("OPM_2D3D_CONSISTENCYCHECKER_SCHEMA_NAME");
            if (string.IsNullOrEmpty(strSchemaName))
            {
                strSchemaName = "OpenPlant_Supplemental_ConsistencyChecker";
            }
            return strSchemaName;
        }
        
        /// <summary>
        /// This function gives Supplemented PID Primary Schema. This schema has tagging supplemental 
        /// schema and consistency check supplemental schema applied this primary schema.
        /// </summary>
        public Bentley.ECObjects.Schema.IECSchema GetSupplementedPIDPrimarySchema()
        {
            // Null before any file is accepted and after the last one is removed.
            return this.m_PIDSchema;
        }
        
        /// <summary>
        /// This function gives 2D RepositoryConnction from the list of currently connected reference models.
        /// </summary>
        public Bentley.ECSystem.Repository.RepositoryConnection OpenRepositoryConnection(string strRefFile)
        {
            // Opens nothing. It returns the connection stored when the file was added, which is
            // the same object RemoveRefModel later closes, or null for an unknown file.
            if (((this.m_pidFileRefs.Count > 0) 
                        && this.m_pidFileRefs.ContainsKey(strRefFile)))
            {
                Bentley.ECSystem.Repository.RepositoryConnection repConn;
                repConn = this.m_pidFileRefs[strRefFile];
                return repConn;
            }
            return null;
        }
        
        /// <summary>
        /// This function closes RepositoryConnection.
        /// </summary>
        public void CloseRepositoryConnection(Bentley.ECSystem.Repository.RepositoryConnection repConn)
        {
            Bentley.DgnECPlugin.DgnECRepositoryConnectionProvider repConnProvider;
            repConnProvider = Bentley.DgnECPlugin.DgnECRepositoryConnectionProvider.Instance;
            // Only a non-null connection that the provider reports as Open is closed, so repeated
            // calls or a null argument do nothing.
            if (((null != repConn) 
                        && (Bentley.ECSystem.Repository.ConnectionState.Open == repConnProvider.GetState(repConn, null))))
            {
                Bentley.ECSystem.Repository.RepositoryConnectionServiceFactory.GetService().Close(repConn, null);
            }
        }
        
        /// <summary>
        /// This function get RepositoryConnection's session.
        /// </summary>
        public Bentley.ECSystem.Session.ECSession GetConnectionSession()
        {
            return this.m_Session;
        }
        
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        private bool IsValidConnection(Bentley.ECSystem.Repository.RepositoryConnection repConn)
        {
            // Walks the connection's schemas and stops at the first one whose name matches and
            // whose query finds at least one instance. If no schema qualifies the result stays
            // false.
            BMECApi bmeApi;
            bmeApi = BMECApi.Instance;
            bool bSupported;
            bSupported = false;
            string strSchemaName;
            strSchemaName = GetPIDPrimarySchemaName();
            foreach (Bentley.ECObjects.Schema.IECSchema schema in Bentley.EC.Persistence.PersistenceServiceFactory.GetService().GetConnectionSchemas(repConn))
            {
                char[] splitChar;
                splitChar = new char[] {
                        '.'};
                // Only the part of the full name before the first '.' is compared, ignoring case.
                // For example, a full name such as OpenPlant.01.07 yields OpenPlant and matches
                // the default.
                if ((0 != string.Compare(strSchemaName, schema.FullName.Split(splitChar)[0], true))) {
                    continue;
                }
                char[] splitChar2;
                splitChar2 = new char[] {
                        '|'};
                string[] strSupportedECClasses;
                BMECInstanceManager instMgr;
                instMgr = BMECInstanceManager.Instance;
                // The class list is split on '|' with empty pieces removed, so "A|B||C" gives A, B
                // and C. Each name is trimmed before lookup.
                strSupportedECClasses = BMECInstanceManager.FindConfigVariableName("OPM_2D3D_IDENTIFIER_CLASS_LIST").Split(splitChar2, System.StringSplitOptions.RemoveEmptyEntries);
                Bentley.EC.Persistence.Query.ECQuery ecQuery;
                ecQuery = new Bentley.EC.Persistence.Query.ECQuery();
                // When the config list yields no names, the query searches PID_DOCUMENT instead.
                if (((null != strSupportedECClasses) 
                            && (0 < strSupportedECClasses.Length))) {
                    foreach (string tagClassName in strSupportedECClasses) {
                        Bentley.ECObjects.Schema.IECClass ecClass;
                        ecClass = schema.GetClass(tagClassName.Trim());
                        // Names the schema does not define are skipped, and a class listed twice
                        // is added once.
                        if (((null != ecClass) 
                                    && (false == ecQuery.ContainsSearchClass(ecClass)))) {
                            ecQuery.AddSearchClass(ecClass, true);
                        }
                    }
                }
                else
                {
                    ecQuery.AddSearchClass(schema.GetClass("PID_DOCUMENT"), true);
                }
                ecQuery.SelectClause.SelectAllProperties = true;
                // Results are disposed after each schema. Finding any instance marks the
                // connection valid, and break skips the remaining schemas.
                using (Bentley.EC.Persistence.QueryResults instances = Bentley.EC.Persistence.PersistenceServiceFactory.GetService().ExecuteQuery(repConn, ecQuery))
                {
                    if (0 < instances.Count)
                    {
                        bSupported = true;
                        break;
                    }
                }
            }
            return bSupported;
        }
        
        /// <summary>
        /// Locates the primary schema and applies the consistency-check and tagging supplemental
        /// schemas to it, using the connection's schema context. If the primary schema cannot be
        /// found the result is null; if the consistency-check schema is missing, the unsupplemented
        /// primary schema is returned.
        /// </summary>
        private Bentley.ECObjects.Schema.IECSchema SupplementPIDPrimarySchema(Bentley.ECSystem.Repository.RepositoryConnection repConn)
        {
            string strPrimSchemaName;
            strPrimSchemaName = GetPIDPrimarySchemaName();
            string strSupplSchemaName;
            strSupplSchemaName = GetPIDSupplementalSchemaName();
            Bentley.ECObjects.Schema.IECSchema primSchema;
            // The default name is located without the connection's schema context. Any other
            // configured name is looked up in the connection's context.
            if ((0 == string.Compare("OpenPlant", strPrimSchemaName, true)))
            {
                primSchema = Bentley.ECObjects.ECObjects.LocateSchema(strPrimSchemaName, Bentley.ECObjects.Schema.SchemaMatchType.LatestReadCompatible, null, null);
                if ((null == primSchema))
                {
                    return null;
                }
            }
            else
            {
                primSchema = Bentley.ECObjects.ECObjects.LocateSchema(strPrimSchemaName, Bentley.ECObjects.Schema.SchemaMatchType.LatestReadCompatible, null, Bentley.EC.Persistence.PersistenceServiceFactory.GetService().GetSchemaContext(repConn));
                if ((null == primSchema))
                {
                    // Only this branch closes the connection before returning null.
                    this.CloseRepositoryConnection(repConn);
                    return null;
                }
            }
            Bentley.ECObjects.Schema.IECSchema consistencyCheckSchema;
            consistencyCheckSchema = Bentley.ECObjects.ECObjects.LocateSchema(strSupplSchemaName, Bentley.ECObjects.Schema.SchemaMatchType.LatestReadCompatible, null, null);
            // Without the consistency-check schema, the tagging schema is not applied either.
            if ((null == consistencyCheckSchema))
            {
                return primSchema;
            }
            Bentley.ECObjects.Schema.IECSchema tagSchema;
            tagSchema = Bentley.ECObjects.ECObjects.LocateSchema("OpenPlant_Supplemental_Tagging", Bentley.ECObjects.Schema.SchemaMatchType.LatestReadCompatible, null, null);
            Bentley.ECObjects.Schema.SupplementalSchemaMetaData metaData;
            metaData = null;
            // Each supplemental schema's PrimarySchemaName attribute is rewritten to the located
            // primary schema's name, so their metadata names the schema they are applied to even
            // when the configured name differs from the default.
            if (Bentley.ECObjects.Schema.SupplementalSchemaMetaData.TryGetFromSchema(consistencyCheckSchema, out metaData))
            {
                Bentley.ECObjects.Instance.IECInstance instance;
                instance = consistencyCheckSchema.GetCustomAttributes("SupplementalSchemaMetaData");
                instance.FindPropertyValue("PrimarySchemaName", false, false, false).StringValue = primSchema.Name;
                consistencyCheckSchema.SetCustomAttribute(instance);
            }
            metaData = null;
            if (Bentley.ECObjects.Schema.SupplementalSchemaMetaData.TryGetFromSchema(tagSchema, out metaData))
            {
                Bentley.ECObjects.Instance.IECInstance instance;
                instance = tagSchema.GetCustomAttributes("SupplementalSchemaMetaData");
                instance.FindPropertyValue("PrimarySchemaName", false, false, false).StringValue = primSchema.Name;
                tagSchema.SetCustomAttribute(instance);
            }
            System.Collections.Generic.IList<Bentley.ECObjects.Schema.IECSchema> supplementalSchemaList;
            supplementalSchemaList = new System.Collections.Generic.List<Bentley.ECObjects.Schema.IECSchema>();
            supplementalSchemaList.Add(consistencyCheckSchema);
            supplementalSchemaList.Add(tagSchema);
            Bentley.ECObjects.Schema.SupplementedSchemaBuilder builder;
            builder = new Bentley.ECObjects.Schema.SupplementedSchemaBuilder();
            // The builder takes primSchema by ref, so the variable now holds the supplemented
            // schema that is returned and stored by the caller.
            builder.UpdateSchema(ref primSchema, supplementalSchemaList, Bentley.EC.Persistence.PersistenceServiceFactory.GetService().GetSchemaContext(repConn));
            return primSchema;
        }
        
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        private bool UpdateConnectionSchemas(Bentley.ECSystem.Repository.RepositoryConnection repConn)
        {
            // Builds a schema graph holding only the shared supplemented schema and writes it into
            // the connection's repository. The options stop supplementals being added to primary
            // nodes and add a BMEC locater for OPM_DIR_SCHEMAS.
            Bentley.Collections.IExtendedParameters readParams;
            readParams = Bentley.Collections.ExtendedParameters.Create();
            Bentley.ECObjects.Schema.SchemaGraphCreationOptions options;
            options = new Bentley.ECObjects.Schema.SchemaGraphCreationOptions();
            options.SupplementationMode = Bentley.ECObjects.Schema.SchemaGraphFactorySupplementalMode.NeverAddToPrimaryNodes;
            string boltSchemaDirPlaceHolder;
            boltSchemaDirPlaceHolder = "OPM_DIR_SCHEMAS";
            options.SchemaLocaters.Add(new BMECSchemaLocater(boltSchemaDirPlaceHolder, false));
            bool bSchemaUpdate;
            bSchemaUpdate = true;
            System.Collections.Generic.List<Bentley.ECObjects.Schema.IECSchema> schemaList;
            schemaList = new System.Collections.Generic.List<Bentley.ECObjects.Schema.IECSchema>();
            Bentley.ECObjects.Schema.IECSchema primaryPIDSchema;
            primaryPIDSchema = this.m_PIDSchema;
            schemaList.Add(primaryPIDSchema);
            try
            {
                // Building the graph and updating the repository share one try, so a failure in
                // either step gives false.
                Bentley.ECObjects.Schema.SchemaGraph fullSchemaGraph = Bentley.ECObjects.Schema.SchemaGraphFactory.Create(schemaList, options);
                Bentley.EC.Persistence.PersistenceServiceFactory.GetService().UpdateSchema(repConn, "Bentley.DgnECPlugin3", fullSchemaGraph, false, readParams);
            }
            catch (System.Exception)
            {
                // The exception is swallowed; the caller sees false and closes the connection.
                bSchemaUpdate = false;
            }
            return bSchemaUpdate;
        }
    }
    
    /// <summary>
    /// Tap Connection Utility class
    /// </summary>
    public class TapConnectionUtil
    {
        /// <summary>
        /// Create Tap Connection instance
        /// </summary>
        public BMECObject Create(double diameter, double nominalDiameter)
        {
            // Each Create overload builds the same TAP_CONNECTION instance with a description and
            // graphics update flag. They differ only in how port 0 is sized.
            BMECApi bmeApi;
            bmeApi = BMECApi.Instance;
            Bentley.ECObjects.Instance.IECInstance tapConnInst;
            tapConnInst = BMECInstanceManager.Instance.CreateECInstance("TAP_CONNECTION");
            tapConnInst["SHORT_DESCRIPTION"].StringValue = "Tap-Connection";
            tapConnInst["UPDATE_GRAPHICS"].NativeValue = true;
            BMECObject tapConnObj;
            tapConnObj = new BMECObject(tapConnInst);
            // Both setters write the first port of the component, so the nominal and outside
            // diameters here come straight from the two arguments.
            this.SetNominalDiameter(tapConnObj, nominalDiameter);
            this.SetOutsideDiameter(tapConnObj, diameter);
            return tapConnObj;
        }
        
        /// <summary>
        /// Create Tap Connection instance
        /// </summary>
        public BMECObject Create(double diameter)
        {
            BMECApi bmeApi;
            bmeApi = BMECApi.Instance;
            Bentley.ECObjects.Instance.IECInstance tapConnInst;
            tapConnInst = BMECInstanceManager.Instance.CreateECInstance("TAP_CONNECTION");
            tapConnInst["SHORT_DESCRIPTION"].StringValue = "Tap-Connection";
            tapConnInst["UPDATE_GRAPHICS"].NativeValue = true;
            BMECObject tapConnObj;
            tapConnObj = new BMECObject(tapConnInst);
            // The single value is used as the nominal diameter in spec units and then converted
            // for the outside diameter.
            this.SetNominalDiameter(tapConnObj, diameter);
            Bentley.Units.Core.Unit unit;
            // The conversion uses the unit attached to the NOMINAL_DIAMETER property. If that unit
            // were inches, a diameter of 2 would give 50.8 mm.
            unit = Bentley.ECObjects.Units.ECSchemaUnitsManager.GetPropertyValueUnit(tapConnInst.GetPropertyValue("NOMINAL_DIAMETER"));
            double diameterInMm;
            diameterInMm = 0;
            // When the unit cannot convert to millimetres, the outside diameter is set to 0.
            if (unit.CanConvertBetween(Bentley.Units.Core.LibraryUnits.Current.GetUnit("MILLIMETRE")))
            {
                diameterInMm = Bentley.Units.Core.LibraryUnits.Current.GetUnit("MILLIMETRE").ConvertFrom(diameter, unit);
            }
            this.SetOutsideDiameter(tapConnObj, diameterInMm);
            return tapConnObj;
        }
        
        /// <summary>
        /// Create Tap Connection instance
        /// </summary>
        public BMECObject Create()
        {
            // Leaves port 0 unsized; callers can size it later with SetNominalDiameter and
            // SetOutsideDiameter.
            BMECApi bmeApi;
            bmeApi = BMECApi.Instance;
            Bentley.ECObjects.Instance.IECInstance tapConnInst;
            tapConnInst = BMECInstanceManager.Instance.CreateECInstance("TAP_CONNECTION");
            tapConnInst["SHORT_DESCRIPTION"].StringValue = "Tap-Connection";
            tapConnInst["UPDATE_GRAPHICS"].NativeValue = true;
            BMECObject tapConnObj;
            tapConnObj = new BMECObject(tapConnInst);
            return tapConnObj;
        }
        
        /// <summary>
        /// Set Tap-Connection object to the component specified
        /// </summary>
        public void AddTapConnectionToComponent(BMECObject component, BMECObject tapConnection)
        {
            // The component's pipeline and segment are made active before Create, and LINENUMBER
            // is copied from the pipeline's NAME. This places the new tap connection in the
            // component's network.
            BMECApi apiObject;
            apiObject = BMECApi.Instance;
            if ((null != tapConnection))
            {
                apiObject.SetActivePipeline(component.NetworkSystem);
                apiObject.SetActiveSegment(component.NetworkSegment);
                tapConnection.SetStringValue("LINENUMBER", component.NetworkSystem["NAME"].StringValue);
                tapConnection.Create();
            }
            // After the relationship is made, the instance is wrapped in a fresh BMECObject and
            // created again. The sheet association below uses this new object.
            if ((null != component))
            {
                // Associate TAP_CONNECTION to component
                apiObject.AddTapConnectionToComponent(component.Instance, tapConnection.Instance);
                // Get the BMECObject for created instance
                tapConnection = apiObject.CreateBMECObjectForInstance(tapConnection.Instance);
                tapConnection.Create();
            }
            // Associate tap-connection to the ISO sheet
            Bentley.ECObjects.Instance.IECInstance sheetInst;
            // If the component belongs to an ISO sheet, the tap connection is associated with that
            // sheet too.
            sheetInst = apiObject.GetRelatedISOSheetForComponent(component.Instance);
            if ((null != sheetInst))
            {
                apiObject.AssociateComponentWithISOSheet(tapConnection.Instance, sheetInst);
            }
        }
        
        /// <summary>
        /// Set Nominal Diameter to the TAP-CONNECTION object
        /// </summary>
        public void SetNominalDiameter(BMECObject tapConnObj, double diameter)
        {
            ((Bentley.Building.Mechanical.Components.FluidPort)(tapConnObj.Component.Ports[0])).NominalDiameterInSpecUnits = diameter;
        }
        
        /// <summary>
        /// Set Outside Diameter to the TAP-CONNECTION object
        /// </summary>
        public void SetOutsideDiameter(BMECObject tapConnObj, double diameter)
        {
            ((Bentley.Building.Mechanical.Components.FluidPort)(tapConnObj.Component.Ports[0])).DiameterInMM = diameter;
        }
        
        /// <summary>
        /// Update Reference Point for the TAP-CONNECTION object
        /// </summary>
        public void UpdateReferencePoint(BMECObject tapConnObj)
        {
            // The reference point is refreshed only by running Create again on the object.
            tapConnObj.Create();
        }
        
        /// <summary>
        /// Get related TAP_CONNECTION(S) to component(main/header)
        /// </summary>
        public System.Collections.Generic.List<Bentley.ECObjects.Instance.IECInstance> GetTapConnections(BMECObject component)
        {
            // Follows the relationship forward from the component. Only instances whose class name
            // is exactly TAP_CONNECTION are kept. A null component or instance gives an empty
            // list, never null.
            System.Collections.Generic.List<Bentley.ECObjects.Instance.IECInstance> apiObjectList;
            Bentley.ECObjects.Instance.IECInstance refInstance;
            BMECApi apiObject;
            apiObject = BMECApi.Instance;
            System.Collections.Generic.List<Bentley.ECObjects.Instance.IECInstance> returnInstList;
            returnInstList = new System.Collections.Generic.List<Bentley.ECObjects.Instance.IECInstance>();
            if ((null != component))
            {
                refInstance = component.Instance;
                if ((null != refInstance))
                {
                    RelatedInstanceArgs keyIn;
                    keyIn = new RelatedInstanceArgs(refInstance, "TAP_CONNECTION", "PIPING_COMPONENT_HAS_TAP_CONNECTION", Bentley.ECObjects.Instance.RelatedInstanceDirection.Forward);
                    apiObjectList = apiObject.FindRelatedInstances(keyIn);
                    if (((null != apiObjectList) 
                                && (0 < apiObjectList.Count)))
                    {
                        foreach (Bentley.ECObjects.Instance.IECInstance currentInstance in apiObjectList)
                        {
                            // The exact name match drops related instances of any class with a
                            // different name.
                            if (currentInstance.ClassDefinition.Name.Equals("TAP_CONNECTION"))
                            {
                                returnInstList.Add(currentInstance);
                            }
                        }
                    }
                }
            }
            return returnInstList;
        }
        
        /// <summary>
        /// Get related tapped component of tap connection
        /// </summary>
        public BMECObject FindTappedComponent(BMECObject tapConnObj, string tappedClassName)
        {
            // Follows the same relationship backward from the tap connection and wraps the first
            // related instance whose class name equals tappedClassName. If there is none, the
            // result is null.
            System.Collections.Generic.List<Bentley.ECObjects.Instance.IECInstance> apiObjectList;
            Bentley.ECObjects.Instance.IECInstance refInstance;
            BMECApi bmecApi;
            bmecApi = BMECApi.Instance;
            BMECObject instanceToReturn;
            instanceToReturn = null;
            if ((null != tapConnObj))
            {
                refInstance = tapConnObj.Instance;
                if ((null != refInstance))
                {
                    RelatedInstanceArgs source;
                    source = new RelatedInstanceArgs(refInstance, tappedClassName, "PIPING_COMPONENT_HAS_TAP_CONNECTION", Bentley.ECObjects.Instance.RelatedInstanceDirection.Backward);
                    apiObjectList = bmecApi.FindRelatedInstances(source);
                    if (((null != apiObjectList) 
                                && (0 < apiObjectList.Count)))
                    {
                        foreach (Bentley.ECObjects.Instance.IECInstance currentObject in apiObjectList)
                        {
                            if (currentObject.ClassDefinition.Name.Equals(tappedClassName))
                            {
                                instanceToReturn = bmecApi.CreateBMECObjectForInstance(currentObject);
                                break;
                            }
                        }
                    }
                }
            }
            return instanceToReturn;
        }
        
        /// <summary>
        /// Transfer tap connection to another component
        /// </summary>
        public void TransferTapConnection(BMECObject sourceObj, BMECObject targetObj, BMECObject tapConnection)
        {
            // The tap connection is disassociated from the source first.
            // AddTapConnectionToComponent then re-creates it in the target's pipeline and segment,
            // relates it to the target, and adds the target's ISO sheet if it has one.
            BMECApi.Instance.DisassociateTapConnection(sourceObj.Instance, tapConnection.Instance);
            this.AddTapConnectionToComponent(targetObj, tapConnection);
        }
        
        /// <summary>
        /// Function to compute the X value for taps used in Insertion length
        /// </summary>
        public double CalculateVerticalInsertionLength(double mainRadius, double branchRadius)
        {
            // Computes R minus sqrt(R² − r²). For example, R=5 and r=3 give 5 − 4 = 1. Because of
            // Abs, a branch wider than the main, such as R=3 and r=5, gives 3 − 4 = −1.
            return (mainRadius - Math.Sqrt(Math.Abs((Math.Pow(mainRadius, 2) - Math.Pow(branchRadius, 2)))));
        }
        
        /// <summary>
        /// Queries a spec table to retrieve a specific branch instance
        /// </summary>
        public System.Collections.Generic.List<Bentley.ECObjects.Instance.IECInstance> QueryBranchTable(double mainSize, double branchSize, string specName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool showDialog)
        {
            // The two sizes are the spec query inputs, keyed by the property names the BRANCH
            // class is searched on.
            System.Collections.Hashtable queryInput;
            queryInput = new System.Collections.Hashtable();
            queryInput.Add("NOMINAL_DIAMETER", mainSize);
            queryInput.Add("NOMINAL_DIAMETER_BRANCH", branchSize);
            BMECApi apiObject;
            apiObject = BMECApi.Instance;
            Bentley.ECObjects.Schema.IECClass tapBranchClass;
            // A throwaway BRANCH instance is created only to obtain its class definition for the
            // query.
            tapBranchClass = BMECInstanceManager.Instance.CreateECInstance("BRANCH").ClassDefinition;
            System.Collections.Generic.List<Bentley.ECObjects.Instance.IECInstance> apiObjectList;
            // showDialog and specName are passed through unchanged; the list comes back exactly as
            // the spec query returns it.
            apiObjectList = apiObject.RunSpecQuery(tapBranchClass, queryInput, specName, showDialog, "BRANCH");
            return apiObjectList;
        }
        
        /// <summary>
        /// process the all TAP_CONNECTION(S) of the design file for Migration change
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool MigrateTapConnectionsInDesignFile()
        {
            // Visits every TAP_CONNECTION instance in the design file and re-creates each one that
            // is not referenced out, in a reference file or locked.
            BMECApi apiObject;
            apiObject = BMECApi.Instance;
            try
            {
                Hashtable instList;
                instList = apiObject.GetClassInstances("TAP_CONNECTION");
                if (((null != instList) 
                            && (0 < instList.Count)))
                {
                    System.Collections.IEnumerator instEnum;
                    instEnum = instList.Values.GetEnumerator();
                    while (instEnum.MoveNext())
                    {
                        bool bCheck;
                        BMECObject tConnection;
                        int num;
                        Bentley.ECObjects.Instance.IECInstance tConnectionInstance;
                        tConnectionInstance = ((Bentley.ECObjects.Instance.IECInstance)(instEnum.Current));
                        tConnection = apiObject.CreateBMECObjectForInstance(tConnectionInstance);
                        // The status is fetched again for each comparison, so one instance may be
                        // queried up to three times.
                        if (((ComponentStatus.ReferencedOut == apiObject.GetComponentStatus(tConnection)) 
                                    || ((ComponentStatus.InReferenceFile == apiObject.GetComponentStatus(tConnection)) 
                                    || (ComponentStatus.Locked == apiObject.GetComponentStatus(tConnection)))))
                        {
                            num = 1;
                        }
                        else
                        {
                            num = 0;
                        }
                        // num is 1 for a blocked status, so bCheck true means the instance is
                        // skipped.
                        bCheck = Convert.ToBoolean(num);
                        if (((false == bCheck) 
                                    && (null != tConnection)))
                        {
                            // Each editable connection is created again and its wrapper disposed
                            // before moving on.
                            tConnection.Create();
                            tConnection.Dispose();
                        }
                    }
                    // Returns true whenever any instance exists, even if all were skipped. Returns
                    // false only when the file has no tap connections.
                    return true;
                }
            }
            catch (System.Exception)
            {
                // Exceptions are rethrown with their stack intact, so a failure on one instance
                // stops the whole migration.
                throw;
            }
            return false;
        }
    }
}
