/*
 * Represents one pipe support standard type in the client catalog: its template, database table
 * and connection names, material settings, designation pattern and a set of table properties keyed
 * by property type. An instance can start empty and be filled lazily. When _needUpdateFromServer
 * is set and TypeReceiver is assigned, the first read of most properties pulls the server copy
 * through IfReqUpdateFromServer. The type also turns data rows into parametric pipe supports and
 * keeps an in-memory table of non-persistent supports with a duplicate check on designation. It
 * also builds SQL field lists from the template, maps designations to aliases through an alias XML
 * file, and checks designations against a regular expression.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Xml;
using System.Data.SqlClient;
using Bentley.Structural.PropertyCatalog;
using Bentley.Structural.PropertyCatalog.Client;
using Bentley.Structural.PropertyCatalog.Client.PipeSupports;
using Bentley.Structural.PropertyCatalog.Client.ServiceContract;
using System.Linq;
using System.Text.RegularExpressions;
namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// Implements IDisposable only to release the cached alias table; the finalizer path releases
    /// nothing.
    /// </summary>
    public class CMSPipeSupportType:IDisposable
    {
        #region fields
        private string _strID;
        private string _strDisplayName;
        private string _strDescription;
        /// <summary>
        /// Supplies the property definitions for SQL field lists, the non-persistent table columns
        /// and parametric supports; SaveToXml and GetFieldSelectionString read it without a null
        /// check, so it must be set before they are called.
        /// </summary>
        private CMSPipeSupportTemplate _template; 
        /// <summary>
        /// Master list of table property types; AddProperty and the server refresh resolve type IDs
        /// against it, so only types present here can end up in _properties.
        /// </summary>
        private SpcTablePropertyTypeCollection _masterTblPropertyTypeList;
        /// <summary>
        /// Keyed by table property type ID, so it holds at most one property per type.
        /// </summary>
        private SpcTablePropertyCollection _properties;
        private string _tableName;//name in the database
        private string _connectionName;
        /// <summary>
        /// Defaults to true until it is set or overwritten by the server copy.
        /// </summary>
        private bool _bPersistent = true;
        /// <summary>
        /// Created lazily on first use by NonPersistentPipeSupports or
        /// AddNewNonPersistentPipeSupport, and reused afterwards.
        /// </summary>
        private DataTable _NonPersistentPipeSupportTable;
        /// <summary>
        /// Loaded once from the alias file by LoadAliasTable and disposed in Dispose.
        /// </summary>
        private DataTable _aliasTable;
        private SpcCatalogManager _catalogManager;
        private string _strMaterialTypeID = string.Empty;
        private string _strDefaultMaterial = string.Empty;
        /// <summary>
        /// The server refresh appends to this list rather than replacing it.
        /// </summary>
        List<string> _applicableMaterials = new List<string>();
        string _strDesignationPattern = string.Empty;
        bool _isPublished;
        private string _strBaseDataVersion;

        /// <summary>
        /// When true, the next guarded read refreshes from the server through TypeReceiver; it is
        /// cleared only after a refresh completes.
        /// </summary>
        internal bool _needUpdateFromServer = false;//should get updated data from server
        /// <summary>
        /// Callback that returns the server copy of a type for a given ID; while it is null no
        /// refresh happens and the flag stays set.
        /// </summary>
        internal UpdateFromServer TypeReceiver;
        internal LockPipeSupportNameAtServer LockPipeSupportName;

        #endregion
        /// <summary>
        /// _catalogManager is still null at this point, so the property collection is built without
        /// a catalog manager, and the master type list also stays null.
        /// </summary>
        internal CMSPipeSupportType()
        {
            _properties = new SpcTablePropertyCollection(_catalogManager);
        }

        #region constructors
        /// <summary>
        /// Sets only the ID, display name and an empty property collection; AddProperty and the
        /// server refresh need the master type list, which only the other constructors supply.
        /// </summary>
        internal CMSPipeSupportType(SpcCatalogManager catalogManager, string UID)
        {
            _catalogManager = catalogManager;
            _strID = UID;
            _strDisplayName = _strID;
            _properties = new SpcTablePropertyCollection(_catalogManager);
            //this method is called for creating instance for the purpose of database update.
            //so do not load anything
        }

        internal CMSPipeSupportType(SpcCatalogManager catalogManager, string UID, SpcTablePropertyTypeCollection tblPropTypeList)
        {
            _catalogManager = catalogManager;
            _strID = UID;
            _strDisplayName = _strID;
            _template = null;
            _tableName = ""; //empty string is not allowed in the database so in the server an empty string is replaced byan space.
            _connectionName = "";
            _masterTblPropertyTypeList = tblPropTypeList;
            _properties = new SpcTablePropertyCollection(_catalogManager);
            //this method is called for creating instance for the purpose of database update.
            //so do not load anything
        }

        internal CMSPipeSupportType(SpcCatalogManager catalogManager, string UID, CMSPipeSupportTemplate pipeSupportTemplate, 
                        SpcTablePropertyTypeCollection tablePropTypeList)
        {
            _catalogManager = catalogManager;
            _strID = UID;
            _strDisplayName = _strID;
            _template = pipeSupportTemplate;
            // The table name joins the template ID and UID with an underscore and turns spaces
            // into underscores: template "Clamp" and UID "Type A" give "Clamp_Type_A".
            _tableName = pipeSupportTemplate.ID + "_" + UID;
            _tableName = _tableName.Replace(' ', '_');
            _connectionName = "PipeSupportDatabase";
            _masterTblPropertyTypeList = tablePropTypeList;
            _properties = new SpcTablePropertyCollection(_catalogManager);
        }

        /// <summary>
        /// Runs Dispose(false), which releases nothing; the alias table is disposed only through an
        /// explicit Dispose call.
        /// </summary>
        ~CMSPipeSupportType()
        {
            Dispose(false);
        }
        #endregion

        #region internal methods

        internal DataTable AliasTable
        {
            get { return _aliasTable; }
            set { _aliasTable = value; }
        }

        /// <summary>
        /// Copies each scalar field from the server type, appends its applicable materials and adds
        /// one table property per server property whose type ID is in the master list; properties
        /// of unknown types are skipped. The flag is reset only at the end, so while TypeReceiver
        /// is null nothing changes and the next guarded read tries again.
        /// </summary>
        private void IfReqUpdateFromServer()
        {
            if (_needUpdateFromServer)
            {
                if (TypeReceiver != null)
                {
                    //get data from server
                    CMSSPipeSupportType standardType = TypeReceiver(_strID);
                    _connectionName = standardType.DBConnectionName;
                    _tableName = standardType.DBTableName;
                    _strDescription = standardType.Description;
                    _strDisplayName = standardType.DisplayName;
                    _isPublished = standardType.IsPublished;
                    _bPersistent = standardType.Persistent;
                    _strMaterialTypeID = standardType.AssociatedMaterialTypeID;
                    _strDefaultMaterial = standardType.DefaultMaterialID;
                    _strDesignationPattern = standardType.DesignationPattern;
                    foreach (string mat in standardType.ApplicableMaterials)
                    {
                        _applicableMaterials.Add(mat);
                    }
                    foreach (SCSTableProperty serverProp in standardType.Properties.InnerCollection.Values)
                    {
                        SpcTablePropertyType masterTblPropType = null;
                        // TryGetValue leaves masterTblPropType null when the server type ID is
                        // unknown, which skips this property.
                        _masterTblPropertyTypeList.TryGetValue(serverProp.Type.ID, out masterTblPropType);
                        if (masterTblPropType == null)
                            continue;
                        //create table property
                        SpcTableProperty tblProp = new SpcTableProperty(_catalogManager, serverProp.ID, masterTblPropType);
                        tblProp.Description = serverProp.Description;
                        tblProp.DisplayName = serverProp.DisplayName;
                        foreach (SCSProperty serverProp1 in serverProp.Properties.InnerCollection.Values)
                        {
                            // Child values are converted into the client's unit system before they
                            // are added.
                            SpcProperty clientProp = SpcCatalogManager.ConvertServerPropertyToClient(serverProp1, _catalogManager.ClientInfo.UnitSystem);
                            tblProp.Properties.Add(clientProp.ID, clientProp);
                        }
                        // AddProperty looks the type and value ID up again in the master list, so
                        // what gets stored is the master type's available value with this ID;
                        // tblProp contributes only its type ID and ID.
                        AddProperty(tblProp.Type.ID, tblProp.ID);
                    }
                    _needUpdateFromServer = false;
                }                
            }
        }
        #endregion
        #region public methods and properties

        public SpcCatalogManager CatalogManager
        {
            get { return _catalogManager; }
        }
        /// <summary>
        /// The identifier of this standard type
        /// </summary>
        public string ID
        {
            // Neither accessor triggers a server refresh, so the ID is usable before the lazy
            // load, which itself uses it as the lookup key.
            get { return _strID; }
            set { _strID = value; }
        }
        /// <summary>
        /// The display name of this standard type
        /// </summary>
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
        /// <summary>
        /// The descriptive text
        /// </summary>
        public string Description
        {
            get
            {
                IfReqUpdateFromServer();
                return _strDescription; 
            }
            set { _strDescription = value; }
        }
        /// <summary>
        /// Name of the table in the database  
        /// </summary>
        public string DBTableName
        {
            get 
            { 
                IfReqUpdateFromServer();
                return _tableName; 
            }
            set { _tableName = value; }
        }
        /// <summary>
        /// Connection String or the name of the connection inthe configuration file
        /// </summary>
        public String DBConnectionName
        {
            get 
            {
                IfReqUpdateFromServer();
                return _connectionName; 
            }
            set { _connectionName = value; }
        }
        /// <summary>
        /// the name of the template on which this standard type is based
        /// </summary>
        public CMSPipeSupportTemplate Template
        {
            get
            {
                IfReqUpdateFromServer();
                return _template; 
            }
            set { _template = value; }
        }
        /// <summary>
        /// The extended properties that identify a standard from others uniquely and a given material
        /// </summary>
        public Dictionary<string, SpcTableProperty> Properties
        {
            get
            {
                IfReqUpdateFromServer();
                // Returns the live collection rather than a copy, so callers that add or remove
                // entries change this type's state directly.
                return _properties; 
            }
        }

        public SpcTableProperty this[string key]
        {
            get
            {
                // The key is a table property type ID, the same key AddProperty uses; an absent
                // key yields null instead of an exception.
                IfReqUpdateFromServer();
                if (_properties.ContainsKey(key))
                {
                    return _properties[key];
                }
                else
                {
                    return null;
                }

            }
        }

        /// <summary>
        /// Is this pipe support persistent
        /// </summary>
        public Boolean Persistent
        {
            get
            {
                IfReqUpdateFromServer();
                return _bPersistent;
            }

            set { _bPersistent = value; }
        }

        public string BaseDataVersion
        {
            // Unlike most properties here, this one never triggers a server refresh.
            get { return _strBaseDataVersion; }
            set { _strBaseDataVersion = value; }
        }

        public DataTable NonPersistentPipeSupports
        {
            get
            {
                // Columns come from template properties that are inputs or have ID "Designation",
                // each named by its DBID and typed through SpcProperty.GetSystemType. The name
                // uses _tableName directly, so no server refresh happens here, and the column
                // layout must stay in step with the same construction in
                // AddNewNonPersistentPipeSupport.
                if (_NonPersistentPipeSupportTable == null)
                {
                    //create table 
                    string tableName = "NONPERSITANT_" + _tableName;
                    _NonPersistentPipeSupportTable = new DataTable(tableName);

                    foreach (SpcProperty prop in _template.Properties.Values)
                    {
                        if (prop.IsInput || (prop.ID == "Designation"))
                        {
                            DataColumn col = new DataColumn();
                            col.DataType = SpcProperty.GetSystemType(prop.PropertyType.ToString());
                            col.ColumnName = prop.DBID;
                            _NonPersistentPipeSupportTable.Columns.Add(col);
                        }
                    }

                }
                return _NonPersistentPipeSupportTable;
            }
        }

        public string AssociatedMaterialTypeID
        {
            get
            {
                IfReqUpdateFromServer();
                return _strMaterialTypeID;
            }
            set { _strMaterialTypeID = value; }
        }

        public string DefaultMaterialID
        {
            get
            {
                IfReqUpdateFromServer();
                return _strDefaultMaterial;
            }
            set { _strDefaultMaterial = value; }
        }

        public string DesignationPattern
        {
            get 
            {
                IfReqUpdateFromServer();
                return _strDesignationPattern; 
            }
            set { _strDesignationPattern = value; }
        }

        public List<string> ApplicableMaterials
        {
            get
            {
                IfReqUpdateFromServer();
                return _applicableMaterials;
            }
        }

        public bool IsPublished
        {
            get
            {
                IfReqUpdateFromServer();
                return _isPublished;
            }
        }
        public XmlElement SaveToXml(XmlDocument doc)
        {
            // Writes a PipeSupportType element with an ID attribute and Template, DBTableName and
            // DBConnection children; the element is returned unattached, so the caller must append
            // it to the document.
            IfReqUpdateFromServer();
            XmlElement range = doc.CreateElement("PipeSupportType");
            range.SetAttribute("ID", _strID);

            //save the template
            XmlElement template = doc.CreateElement("Template");
            template.InnerText = _template.ID;
            range.AppendChild(template);

            //save the table name and connection name
            XmlElement tableName = doc.CreateElement("DBTableName");
            tableName.InnerText = _tableName;
            range.AppendChild(tableName);

            XmlElement conName = doc.CreateElement("DBConnection");
            conName.InnerText = _connectionName;
            range.AppendChild(conName);
            //save the extended section properties
            if (_properties.Count > 0)
            {
                XmlElement exProp = doc.CreateElement("ExtendedProperties");
                range.AppendChild(exProp);
                foreach (SpcTableProperty prop in _properties.Values)
                {
                    // Each extended property becomes an element named after its type ID whose text
                    // is the property ID: type "Size" with value "M10" gives an element Size
                    // holding M10. A type ID that is not a valid XML name makes CreateElement
                    // throw.
                    XmlElement exPropType = doc.CreateElement(prop.Type.ID);
                    exPropType.InnerText = prop.ID;
                    exProp.AppendChild(exPropType);
                }
            }
            //else, we simply ignore any extended properties information
            return range;
        }
        #endregion

        #region methods
        /// <summary>
        /// Resolves the type in the master list, then the value among that type's available values;
        /// a null result from either lookup is ignored. The first property added per type wins:
        /// adding Size M10 and then Size M12 keeps M10.
        /// </summary>
        public void AddProperty(string strTablePropertyType, string strValue)
        {
            SpcTablePropertyType propType = _masterTblPropertyTypeList[strTablePropertyType];
            if (propType != null)
            {
                SpcTableProperty prop = propType.AvailableValues[strValue];
                //ignore if already existing
                if ((prop != null) && !_properties.ContainsKey(prop.Type.ID))
                {
                    _properties.Add(prop.Type.ID, prop);
                }
            }

        }

        public override string ToString()
        {
            // Triggers the server refresh so the returned name reflects the server copy.
            IfReqUpdateFromServer();
            return _strDisplayName;
        }

        public string GetFieldSelectionString(string strFields)
        {
            IfReqUpdateFromServer();
            StringBuilder sb = new StringBuilder();
            // Splitting on spaces and commas yields empty tokens for input like "Width, Height";
            // those, like any name not in the template, fail the TryGetValue lookup and are
            // skipped.
            string[] fields = strFields.Split(new char[] { ' ', ',' });
            if (fields != null)
            {
                // A leading "*" selects every template property and ignores the remaining tokens.
                if (fields[0] == "*")
                {
                    bool bFirst = true;
                    foreach (SpcProperty propInTemplate in _template.Properties.Values)
                    {

                        if (!bFirst)
                        {
                            sb.Append(" , ");
                        }
                        sb.Append(propInTemplate.GetFieldStringForSQL());
                        if (bFirst)
                        {
                            bFirst = false;
                        }
                    }
                }
                else
                {
                    // Fragments are joined with " , ", so "Width, Height" gives the Width
                    // fragment, " , ", then the Height fragment; if no token matches, the result
                    // is an empty string.
                    bool bFirst = true;
                    foreach (string strProp in fields)
                    {
                        SpcProperty propInTemplate = null;
                        _template.Properties.TryGetValue(strProp, out propInTemplate);
                        if (propInTemplate != null)
                        {
                            if (!bFirst)
                            {
                                sb.Append(" , ");
                            }
                            sb.Append(propInTemplate.GetFieldStringForSQL());
                            if (bFirst)
                            {
                                bFirst = false;
                            }
                        }
                    }
                }
            }

            return sb.ToString();
        }



        internal delegate int LockPipeSupportNameAtServer(string strTypeID,string strPipeSupportID);

        internal delegate CMSSPipeSupportType UpdateFromServer(string strID);

        #region Parametric expressions
        /// <summary>
        /// Builds a persistent parametric support named by the row's Designation, adding every
        /// template property between StartInput and EndInput and then validating. Any exception,
        /// including a missing Designation, Obsolete or Published column, makes it return null, so
        /// callers must check the result.
        /// </summary>
        public CMSParametricPipeSupport CreateParametricPipeSupport(DataRow dr)
        {
            try
            {
                CMSParametricPipeSupport pipeSR = new CMSParametricPipeSupport(_catalogManager, dr["Designation"].ToString(), this);
                pipeSR.StartInput();
                pipeSR.Persistent = true;
                foreach (SpcProperty prop in _template.Properties.Values)
                {
                    SpcProperty valuableProp = pipeSR.AddProperty(null, prop, null);
                    if (prop.PropertyType == SpcPropertyType.SCDouble)
                    {
                        // Doubles start as null, so those not linked to the database stay null.
                        valuableProp.DNativeData = null;
                    }

                    string strValue = "";
                    if (prop.DBLinked)
                    {
                        try
                        {
                            object val = dr[prop.DBID];
                            if (val != null)
                            {
                                strValue = val.ToString();
                            }
                            else
                            {
                                strValue = "";
                            }

                            // Text values are parsed with the invariant culture, so they must use
                            // a dot as the decimal separator: "12.5" reads as 12.5 in every
                            // locale.
                            if (prop.PropertyType == SpcPropertyType.SCDouble)
                                valuableProp.DNativeData = System.Convert.ToDouble(dr[prop.DBID],System.Globalization.CultureInfo.InvariantCulture);
                            else
                                valuableProp.SNativeData = strValue;//This updates the SValue also with the same value.
                        }
                        catch
                        {
                            //this means no value exists
                            strValue = "";
                            // A missing column or a failed conversion leaves the property holding
                            // an empty string, doubles included.
                            valuableProp.SNativeData = strValue;
                        }                        
                    }                    
                }
                //Check if the Pipe Support is Obsolete
                if (dr["Obsolete"] != null && !string.IsNullOrEmpty(dr["Obsolete"].ToString()))
                {
                    // Convert.ToBoolean accepts "True" or "False" in any letter case; other text
                    // throws and the method returns null.
                    pipeSR.IsObsolete = System.Convert.ToBoolean(dr["Obsolete"].ToString());
                }
                //Check if the Pipe Support is Published
                if (dr["Published"] != null && !string.IsNullOrEmpty(dr["Published"].ToString()))
                {
                    pipeSR.IsPublished = System.Convert.ToBoolean(dr["Published"].ToString());
                }
                pipeSR.EndInput();
                // Validation runs after EndInput, once all values are in place.
                pipeSR.ValidateInputInternal();
                return pipeSR;
            }
            catch
            {
                return null;
            }            
        }

        public List<CMSPipeSupport> CreatePipeSupportList(DataTable dt)
        {
            // Refreshes from the server first; a null table yields an empty list, and each call
            // returns a new list.
            IfReqUpdateFromServer();
            List<CMSPipeSupport> pipeSupportList = new List<CMSPipeSupport>();
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                }
            }
            return pipeSupportList;
        }

        /// <summary>
        /// Returns 0 when a row is added and 1 when a row with the same designation is already
        /// stored. On first use it creates the table with the same columns as
        /// NonPersistentPipeSupports, and the duplicate check is skipped because the new table is
        /// empty.
        /// </summary>
        public int AddNewNonPersistentPipeSupport(CMSPipeSupport pipeSupport)
        {
            if (_NonPersistentPipeSupportTable == null)
            {
                //create table 
                string tableName = "NONPERSITANT_" + _tableName;
                _NonPersistentPipeSupportTable = new DataTable(tableName);

                foreach (SpcProperty prop in _template.Properties.Values)
                {
                    if (prop.IsInput || (prop.ID == "Designation"))
                    {
                        DataColumn col = new DataColumn();
                        col.DataType = SpcProperty.GetSystemType(prop.PropertyType.ToString());
                        col.ColumnName = prop.DBID;
                        _NonPersistentPipeSupportTable.Columns.Add(col);
                    }
                }
            }
            else
            {
                //check for duplicate records insert
                DataRow[] drsNPPS = _NonPersistentPipeSupportTable.Select("Designation like '" + EscapeLikeValue(pipeSupport["Designation"].SValue) + "'");

                // The test matches the whole designation. When it is already stored the return is
                // 1 and no row is added. On a successful add the return is 0.
                if (drsNPPS.Length > 0)
                {
                    return 1;
                }
            }

            // Values come from the pipe support's own properties, limited to inputs and
            // Designation. String columns receive SValue, double columns receive SValue parsed
            // with the invariant culture, and columns of any other type stay DBNull.
            DataRow newRow = _NonPersistentPipeSupportTable.NewRow();
            foreach (SpcProperty prop in pipeSupport.Properties.Values)
            {
                if (prop.IsInput || (prop.ID == "Designation"))
                {
                    if (SpcProperty.GetSystemType(prop.PropertyType.ToString()) == typeof(string))
                    {
                        newRow[prop.DBID] = pipeSupport[prop.ID].SValue;
                    }
                    else if (SpcProperty.GetSystemType(prop.PropertyType.ToString()) == typeof(double))
                    {
                        string strVal = pipeSupport[prop.ID].SValue;
                        // A parse failure throws before Rows.Add, so no partial row is stored.
                        newRow[prop.DBID] = System.Convert.ToDouble(strVal, System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
            }
            _NonPersistentPipeSupportTable.Rows.Add(newRow);
            return 0;
        }

        /// <summary>
        /// Escapes a value for use inside a LIKE pattern of a DataTable filter expression
        /// </summary>
        private static string EscapeLikeValue(string value)
        {
            // Null or empty input is returned unchanged.
            if (string.IsNullOrEmpty(value))
                return value;

            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                // Single quotes are doubled for the filter's string literal, and [, ], * and % are
                // wrapped in brackets so LIKE treats them as plain characters: O'B[1]* becomes
                // O''B[[]1[]][*].
                if (c == '\'')
                    sb.Append("''");
                else if (c == '[' || c == ']' || c == '*' || c == '%')
                    sb.Append('[').Append(c).Append(']');
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Loads the Alias table from the alias file
        /// </summary>
        /// <returns>flag indicating the result of loading</returns>
        internal bool LoadAliasTable()
        {
            // The table is loaded at most once; a cached table returns here.
            if (_aliasTable != null)
                return true;

            // The alias file is located by the type ID plus "-SECTION", so ID "PS1" looks up
            // "PS1-SECTION"; no path means no aliases and a false result.
            string strAliasSectionPrefix = _strID + "-SECTION";
            string strAliasFilePath = _catalogManager.ClientInfo.AliasManager.GetAliasFilePathName(strAliasSectionPrefix);
            if (string.IsNullOrEmpty(strAliasFilePath))
                return false;

            try
            {
                DataSet ds = new DataSet();
                ds.ReadXml(strAliasFilePath);
                // If the file has no ALIAS table, this stores null but still returns true, so the
                // next call loads again and both lookup methods report false.
                _aliasTable = ds.Tables["ALIAS"];
            }
            catch
            {
                // A read failure leaves the cache empty, so a later call can retry.
                _aliasTable = null;
                return false;
            }
            return true;
        }


        /// <summary>
        /// Gets the alias name for the given design wing section name.
        /// </summary>
        /// <param name="Designation">Design Name</param>        
        /// <param name="aliasName">out param which returns the alias name for the design wing name</param>   
        /// <returns>flag indicating the status of the operation. Fails if supporting information not found</returns>
        public bool GetAliasNameFromDesignation(String Designation, out String aliasName)
        {
            bool bFound = false;
            aliasName = null;
            //Load alias if the alias not loaded before
            if (!LoadAliasTable())
                return false;

            if (_aliasTable != null)
            {
                try
                {
                    // The trimmed Designation column is compared case-sensitively with the
                    // argument as given; the argument itself is not trimmed.
                    var aliases = from DataRow r in _aliasTable.Rows
                                  where string.Compare(r["Designation"].ToString().Trim(), Designation, false, System.Globalization.CultureInfo.InvariantCulture) == 0
                                  select r;
                    // Only a single match sets aliasName; no match or several matches still return
                    // true with aliasName null, so callers must test aliasName as well as the
                    // result.
                    if (aliases != null && aliases.Count() == 1)
                    {
                        aliasName = aliases.ElementAt(0)["AliasName"].ToString();
                    }
                    bFound = true;
                }
                catch
                {
                    // A missing Designation or AliasName column throws while the query is
                    // enumerated and ends up here.
                    bFound = false;
                }
            }
            return bFound;
        }


        /// <summary>
        /// Gets the pipe support name for the aliasname for the given design wing section.
        /// </summary>
        /// <param name="aliasName">Input Alias Name</param>        
        /// <param name="Designation">out param which returns the pipe support name for the given alias name for design wing name</param>   
        /// <returns>flag indicating the status of the operation. Fails if supporting information not found</returns>
        public bool GetDesignationFromAliasName(String aliasName, out String Designation)
        {
            bool bFound = false;
            Designation = null;
            //Load alias if the alias not loaded before
            if (!LoadAliasTable())
                return false;

            if (_aliasTable != null)
            {
                try
                {
                    // Same lookup in the other direction: the trimmed AliasName column is compared
                    // case-sensitively, only a unique match fills Designation, and true is
                    // returned whenever the search runs without error.
                    var aliases = from DataRow r in _aliasTable.Rows
                                  where string.Compare(r["AliasName"].ToString().Trim(), aliasName, false, System.Globalization.CultureInfo.InvariantCulture) == 0
                                  select r;
                    if (aliases != null && aliases.Count() == 1)
                    {
                        Designation = aliases.ElementAt(0)["Designation"].ToString();
                    }
                    bFound = true;
                }
                catch
                {
                    bFound = false;
                }
            }
            return bFound;
        }

        #region CMSPipeSupportType Members

        public void Dispose()
        {
            Dispose(true);
        }



        /// <summary>
        /// Releases only the managed alias table, and only when called from Dispose; the finalizer
        /// passes false, so nothing is released on that path.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Dispose managed resources. 
                if (_aliasTable != null)
                {
                    _aliasTable.Dispose();
                }

                GC.SuppressFinalize(this);
            }
        }

        #endregion

        #endregion
        /// <summary>
        /// This function will return if for the pipeSupport designation is valid or not corresponding to the pipeSupportDesignationPaattern 
        /// </summary>
        /// <param name="strDesignation">Pass pipeSupport Designation</param>
        /// <returns>returns the status if the designation is valid or not</returns>
        public bool CheckDesignation(string strDesignation)
        {
            bool bDesValid = false;
            IfReqUpdateFromServer();
            // The pattern is built on each call and matched case-insensitively anywhere in the
            // string unless it is anchored, so PS-\d+ accepts xPS-12y. An empty pattern accepts
            // every designation, and a null designation makes IsMatch throw.
            Regex rexPS = new Regex(_strDesignationPattern, RegexOptions.IgnoreCase);
            bDesValid = rexPS.IsMatch(strDesignation);
            return bDesValid;
        }
        #endregion
    }
}
