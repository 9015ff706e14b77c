/*
 * Describes one kind of catalog section: its identity, database table and connection, template,
 * table properties, material settings and designation pattern, plus helpers that turn database
 * rows into parametric sections. Most getters first call IfReqUpdateFromServer. When
 * _needUpdateFromServer is set and TypeReceiver is assigned, that method fetches the server's copy
 * once and overwrites the local fields, so both must be set before the first read for the fetch to
 * happen. Rows from a section table become SpcParametricSection objects through
 * CreateParametricSection. Sections not kept in the database collect in a lazily built in-memory
 * table where each designation may appear once. Designations and alias names are translated
 * through an XML alias file that is loaded once and then cached.
 */
namespace Bentley.Structural.PropertyCatalog.Client
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using System.Data;
    using System.Text.RegularExpressions;

    using Bentley.Structural.PropertyCatalog.Client.Sections;

    /// <summary>
    ///  Section type is the template of real sections of a built-in section family
    /// </summary>
    public class SpcSectionType : IDisposable
    {
        private string _strID = null;
        private string _strDisplayName = null;
        private string _strDescription = null;
        /// <summary>
        /// Persistent defaults to true until the setter or a server fetch changes it.
        /// </summary>
        private bool _bPersistent = true;
        private SpcSectionTemplate _template = null;
        /// <summary>
        /// Master list of table property types. AddProperty and the server fetch resolve type IDs
        /// against it, so it must be set before either runs; the first two constructors leave it
        /// null.
        /// </summary>
        private SpcTablePropertyTypeCollection _masterTblPropertyTypeList = null;
        /// <summary>
        /// Keyed by table property type ID, so it holds at most one property per type.
        /// </summary>
        private SpcTablePropertyCollection _properties = null;

        private string _tableName;
        private string _connectionName;
        /// <summary>
        /// Built on first use by NonPersistentSections or AddNewNonPersistentSection, and holds one
        /// row per section accepted by AddNewNonPersistentSection.
        /// </summary>
        private DataTable _NonPersistentSectionTable = null;
        /// <summary>
        /// Filled once by LoadAliasTable and stays null when the alias file is missing, unreadable
        /// or has no ALIAS table.
        /// </summary>
        private DataTable _aliasTable = null;

        private SpcCatalogManager _catalogManager;

        private bool _isPublished = false;

        private string _strBaseDataVersion = null;

        private string _strMaterialTypeID = string.Empty;
        private string _strDefaultMaterial = string.Empty;
        private List<String> _applicableMaterials = new List<string>();
        private string _strDesignationPattern = string.Empty;

        /// <summary>
        /// When true, the next getter that calls IfReqUpdateFromServer pulls data through
        /// TypeReceiver, and the flag is then cleared.
        /// </summary>
        internal bool _needUpdateFromServer = false;
        /// <summary>
        /// Supplies the server copy that IfReqUpdateFromServer reads; if it is null, no fetch ever
        /// happens.
        /// </summary>
        internal UpdateFromServer TypeReceiver;
        internal LockSectionNameAtServer LockSectionName;

        internal delegate Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSSectionType UpdateFromServer(string strID);
        internal delegate int LockSectionNameAtServer(string strTypeID, string strSectionID);

        internal SpcSectionType()
        {
            // _catalogManager is still null at this point, so the collection receives a null
            // manager.
            this._properties = new SpcTablePropertyCollection(_catalogManager);
        }

        internal SpcSectionType(SpcCatalogManager catalogManager, string UID)
        {
            this._catalogManager = catalogManager;
            this._strID = UID;
            // The display name starts as the ID until the setter or a server fetch replaces it.
            this._strDisplayName = _strID;
            this._properties = new SpcTablePropertyCollection(_catalogManager);
        }

        internal SpcSectionType(SpcCatalogManager catalogManager, string UID, SpcTablePropertyTypeCollection tblPropTypeList)
        {
            this._catalogManager = catalogManager;
            this._strID = UID;
            this._strDisplayName = _strID;
            this._template = null;
            this._tableName = "";
            this._connectionName = "";
            this._masterTblPropertyTypeList = tblPropTypeList;
            this._properties = new SpcTablePropertyCollection(_catalogManager);
        }

        internal SpcSectionType(
            SpcCatalogManager catalogManager,
            string UID,
            SpcSectionTemplate sectionTemplate,
            SpcTablePropertyTypeCollection tablePropTypeList)
        {
            this._catalogManager = catalogManager;
            this._strID = UID;
            this._strDisplayName = _strID;
            this._template = sectionTemplate;
            // The table name joins the template ID and the UID with an underscore, then turns
            // spaces into underscores. For example, template "I Shape" with UID "W 8" gives
            // "I_Shape_W_8". A null template throws here.
            this._tableName = sectionTemplate.ID + "_" + UID;
            this._tableName = this._tableName.Replace(' ', '_');

            this._connectionName = "SectionDatabase";

            this._masterTblPropertyTypeList = tablePropTypeList;
            this._properties = new SpcTablePropertyCollection(_catalogManager);
        }

        ~SpcSectionType()
        {
            // The finalizer passes false, and Dispose(false) releases nothing.
            this.Dispose(false);
        }

        internal DataTable AliasTable
        {
            get { return this._aliasTable; }
            set { this._aliasTable = value; }
        }

        /// <summary>
        /// If need update from server, get data from server
        /// </summary>
        private void IfReqUpdateFromServer()
        {
            // Both conditions are needed. Without a TypeReceiver the flag stays set and the
            // getters return the local values unchanged.
            if (_needUpdateFromServer && TypeReceiver != null)
            {
                ServiceContract.SCSSectionType oSCSST = TypeReceiver(this._strID);
                // Each of these fields is overwritten, including values set locally through the
                // setters before the fetch.
                _connectionName = oSCSST.DBConnectionName;
                _tableName = oSCSST.DBTableName;
                _strDescription = oSCSST.Description;
                _strDisplayName = oSCSST.DisplayName;
                _isPublished = oSCSST.IsPublished;
                _bPersistent = oSCSST.Persistent;
                _strMaterialTypeID = oSCSST.AssociatedMaterialTypeID;
                _strDefaultMaterial = oSCSST.DefaultMaterialID;
                _strDesignationPattern = oSCSST.DesignationPattern;

                string[] appMaterials = oSCSST.ApplicableMaterials;
                // Server materials are appended to the existing list rather than replacing it.
                for (int i = 0; i < appMaterials.Length; i++)
                {
                    this._applicableMaterials.Add(appMaterials[i]);
                }                

                // Get From SCSTableProperty collecton and convert to SpcTableProperty collection
                SpcTablePropertyType oSPTT = null;
                foreach (ServiceContract.SCSTableProperty oSCSTP in oSCSST.Properties.InnerCollection.Values)
                {
                    oSPTT = null;
                    // A property whose type ID is missing from the master list, or maps to null,
                    // is skipped without error.
                    if (!_masterTblPropertyTypeList.TryGetValue(oSCSTP.Type.ID, out oSPTT) || oSPTT == null)
                    {
                        continue;
                    }
                    SpcTableProperty oSTP = new SpcTableProperty(_catalogManager, oSCSTP.ID, oSPTT);
                    oSTP.Description = oSCSTP.Description;
                    oSTP.DisplayName = oSCSTP.DisplayName;

                    // Get from SCSSectionProperty collection, add to SpcSectionProperty collection;
                    foreach (ServiceContract.SCSProperty oSCSSP in oSCSTP.Properties.InnerCollection.Values)
                    {
                        // Server property values are converted into the client's unit system.
                        SpcProperty oSSP = SpcCatalogManager.ConvertServerPropertyToClient(
                                                oSCSSP,
                                                _catalogManager.ClientInfo.UnitSystem);
                        oSTP.Properties.Add(oSSP.ID, oSSP);
                    }

                    // Registration goes through AddProperty. It resolves the type ID and the
                    // property ID against the master list and keeps only the first property of
                    // each type.
                    this.AddProperty(oSTP.Type.ID, oSTP.ID);
                }
                // The flag is cleared only after every step above succeeds. If anything throws,
                // the flag stays set and the next getter repeats the fetch.
                _needUpdateFromServer = false;
            }
        }

        public SpcCatalogManager CatalogManager
        {
            get { return _catalogManager; }
        }

        public string ID
        {
            // Reading or writing the ID never triggers a server fetch.
            get { return _strID; }
            set { _strID = value; }
        }

        public string DisplayName
        {
            get
            {
                this.IfReqUpdateFromServer();
                return _strDisplayName;
            }
            set { _strDisplayName = value; }
        }

        public string Description
        {
            get
            {
                this.IfReqUpdateFromServer();
                return _strDescription;
            }
            set { _strDescription = value; }
        }

        public string DBTableName
        {
            get
            {
                this.IfReqUpdateFromServer();
                return _tableName;
            }

            set { _tableName = value; }
        }

        public string DBConnectionName
        {
            get
            {
                this.IfReqUpdateFromServer();
                return _connectionName;
            }

            set { _connectionName = value; }
        }

        public SpcSectionTemplate Template
        {
            get
            {
                this.IfReqUpdateFromServer();
                return _template;
            }
            set { _template = value; }
        }

        /// <summary>
        /// Returns the live dictionary, so changes made by callers alter this section type
        /// directly.
        /// </summary>
        public Dictionary<string, SpcTableProperty> Properties
        {
            get
            {
                this.IfReqUpdateFromServer();
                return _properties;
            }
        }

        public SpcTableProperty this[string key]
        {
            get
            {
                this.IfReqUpdateFromServer();
                // A missing key gives null instead of throwing.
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

        public bool Persistent
        {
            get
            {
                this.IfReqUpdateFromServer();
                return _bPersistent;
            }

            set { _bPersistent = value; }
        }

        public string BaseDataVersion
        {
            // This value is not part of the server fetch and is only kept locally.
            get { return _strBaseDataVersion; }
            set { _strBaseDataVersion = value; }
        }

        public DataTable NonPersistentSections
        {
            get
            {
                // The table is built from _tableName and _template directly, so no server fetch
                // runs and _template must be set. It gets one column for each template property
                // that is an input or has the ID "Designation". Each column is named by the
                // property's DBID and typed through GetSystemType.
                if (this._NonPersistentSectionTable == null)
                {
                    // For example, _tableName "I_Shape_W_8" gives a table named
                    // "NONPERSITANT_I_Shape_W_8".
                    String strTableID = "NONPERSITANT_" + this._tableName;
                    _NonPersistentSectionTable = new DataTable(strTableID);
                    foreach (SpcProperty oSP in this._template.Properties.Values)
                    {
                        if (oSP.IsInput || oSP.ID == "Designation")
                        {
                            DataColumn oDC = new DataColumn();
                            oDC.DataType = SpcProperty.GetSystemType(oSP.PropertyType.ToString());
                            oDC.ColumnName = oSP.DBID;

                            _NonPersistentSectionTable.Columns.Add(oDC);
                        }
                    }
                }

                return this._NonPersistentSectionTable;
            }
        }

        public string AssociatedMaterialTypeID
        {
            get
            {
                this.IfReqUpdateFromServer();
                return _strMaterialTypeID;
            }

            set { _strMaterialTypeID = value; }
        }

        public string DefaultMaterialID
        {
            get
            {
                this.IfReqUpdateFromServer();
                return _strDefaultMaterial;
            }

            set { _strDefaultMaterial = value; }
        }

        public string DesignationPattern
        {
            get
            {
                this.IfReqUpdateFromServer();
                return _strDesignationPattern;
            }

            set { _strDesignationPattern = value; }
        }

        public List<string> ApplicableMaterials
        {
            get
            {
                this.IfReqUpdateFromServer();
                // Returns the live list; server materials are added to this same list.
                return _applicableMaterials;
            }
        }

        /// <summary>
        /// Section type be published or not
        /// </summary>
        public bool IsPublished
        {
            get
            {
                this.IfReqUpdateFromServer();
                return _isPublished;
            }
        }

        /// <summary>
        /// Save section type information to XmlElement
        /// </summary>
        /// <param name="doc">XmlDocument object, to create new XmlElement</param>
        /// <returns>Save result, XmlElement</returns>
        public XmlElement SaveToXml(XmlDocument doc)
        {
            // The fetch runs first so the written values reflect the server copy.
            this.IfReqUpdateFromServer();
            XmlElement oXe = null;

            // Element SectionType
            oXe = doc.CreateElement("SectionType");
            oXe.SetAttribute("ID", this._strID);

            // Element Template
            XmlElement oXeT = doc.CreateElement("Template");
            // _template must be set; a null template throws NullReferenceException here.
            oXeT.InnerText = this._template.ID;
            oXe.AppendChild(oXeT);

            // Element DBTableName
            oXeT = doc.CreateElement("DBTableName");
            oXeT.InnerText = this._tableName;
            oXe.AppendChild(oXeT);

            // Element DBConnection
            oXeT = doc.CreateElement("DBConnection");
            oXeT.InnerText = this._connectionName;
            oXe.AppendChild(oXeT);

            // Element ExtendedProperties
            if (this._properties.Count > 0)
            {
                oXeT = doc.CreateElement("ExtendedProperties");
                oXe.AppendChild(oXeT);

                foreach (SpcTableProperty oSTP in this._properties.Values)
                {
                    // Each child element is named after the property type ID, so that ID must be a
                    // valid XML name or CreateElement throws. The element's text holds the
                    // property ID; for example, type "Standard" with property "AISC" gives an
                    // element Standard containing AISC.
                    XmlElement oXeP = doc.CreateElement(oSTP.Type.ID);
                    oXeP.InnerText = oSTP.ID;
                    oXeT.AppendChild(oXeP);
                }
            }

            return oXe;
        }

        /// <summary>
        /// Add table property to SpcSectionType
        /// </summary>
        /// <param name="strTablePropertyType">The table property type</param>
        /// <param name="strValue">Table property Value</param>
        public void AddProperty(string strTablePropertyType, string strValue)
        {
            // The type and the value are both resolved through the master list, so the stored
            // object is the instance from the type's AvailableValues.
            SpcTablePropertyType oPropType = this._masterTblPropertyTypeList[strTablePropertyType];
            if (oPropType != null)
            {
                SpcTableProperty oTableProp = oPropType.AvailableValues[strValue];
                // If a property of the same type is already stored, the call has no effect, so the
                // first value added for a type wins.
                if (oTableProp != null && !this._properties.ContainsKey(oTableProp.Type.ID))
                {
                    this._properties.Add(oTableProp.Type.ID, oTableProp);
                }
            }
        }

        public override string ToString()
        {
            // Triggers a fetch so the server display name is shown.
            this.IfReqUpdateFromServer();
            return _strDisplayName;
        }

        /// <summary>
        /// Get splitted strings of fields
        /// </summary>
        /// <param name="strFields">fields string, split with ' ' or ','</param>
        /// <returns>result string</returns>
        public string GetFieldSelectionString(string strFields)
        {
            this.IfReqUpdateFromServer();
            StringBuilder oSB = new StringBuilder();
            // Splitting on both separators yields empty entries for a ", " sequence; for example,
            // "Depth, Width" gives "Depth", "" and "Width". Empty and unknown IDs find no template
            // property and are skipped.
            string[] strFieldIDs = strFields.Split(new char[] { ' ', ',' });
            if (strFieldIDs != null)
            {
                // Only a leading "*" selects every template property. A "*" later in the list is
                // looked up as an ID and skipped.
                if (strFieldIDs[0] == "*")
                {
                    bool isFirstProp = true;
                    foreach (SpcProperty oSP in this._template.Properties.Values)
                    {
                        // Items are joined with " , ", and the flag keeps a separator from being
                        // placed before the first item. For example, Depth and Width give the
                        // Depth SQL field, then " , ", then the Width SQL field.
                        if (!isFirstProp)
                        {
                            oSB.Append(" , ");
                        }

                        oSB.Append(oSP.GetFieldStringForSQL());

                        if (isFirstProp)
                        {
                            isFirstProp = false;
                        }
                    }
                }
                else
                {
                    bool isFirstProp = true;
                    foreach (string strFieldID in strFieldIDs)
                    {
                        SpcProperty oProp = null;
                        this._template.Properties.TryGetValue(strFieldID, out oProp);
                        if (oProp != null)
                        {
                            if (!isFirstProp)
                            {
                                oSB.Append(" , ");
                            }

                            oSB.Append(oProp.GetFieldStringForSQL());

                            if (isFirstProp)
                            {
                                isFirstProp = false;
                            }
                        }
                    }
                }
            }

            return oSB.ToString();
        }

        public SpcParametricSection CreateParametricSection(DataRow dr)
        {
            try
            {
                // The section name comes from the row's Designation column. The row must also have
                // Obsolete and Published columns, because a missing column throws and the catch
                // then returns null.
                SpcParametricSection oNew = new SpcParametricSection(_catalogManager, dr["Designation"].ToString(), this);
                // Property values are set between StartInput and EndInput, and validation runs
                // only after EndInput.
                oNew.StartInput();
                oNew.Persistent = true;
                SpcProperty oRealProp;
                foreach (SpcProperty oSP in _template.Properties.Values)
                {
                    oRealProp = oNew.AddProperty(null, oSP, null);
                    if (oSP.PropertyType == SpcPropertyType.SCDouble) 
                    {
                        // Double values are cleared first, so a property that is not DB-linked, or
                        // whose cell is null, stays unset.
                        oRealProp.DNativeData = null;
                    }

                    if (oSP.DBLinked)
                    {
                        Object oData = dr[oSP.DBID];
                        // Numbers are parsed with the invariant culture. If conversion fails, the
                        // empty catch falls through and the raw text is stored as string data
                        // instead.
                        if (oSP.PropertyType == SpcPropertyType.SCDouble && oData != null && !DBNull.Value.Equals(oData))
                        {
                            try
                            {
                                double dVal = System.Convert.ToDouble(oData, System.Globalization.CultureInfo.InvariantCulture);
                                oRealProp.DNativeData = dVal;
                                // continue skips the string assignment below once the double value
                                // is stored.
                                continue;
                            }
                            catch
                            {
                            }
                        }

                        // A DBNull cell becomes an empty string here.
                        string strValue = oData == null ? String.Empty : oData.ToString();
                        oRealProp.SNativeData = strValue;
                    }
                }

                Object oObsolete = dr["Obsolete"];
                if (oObsolete != null && !DBNull.Value.Equals(oObsolete))
                {
                    // Convert.ToBoolean on the text accepts only "True" or "False" in any case.
                    // Other text, such as "1", throws, and the whole call returns null.
                    oNew.IsObsolete = Convert.ToBoolean(oObsolete.ToString());
                }

                Object oPublish = dr["Published"];
                if (oPublish != null && !DBNull.Value.Equals(oPublish))
                {
                    oNew.IsPublished = Convert.ToBoolean(oPublish.ToString());
                }

                oNew.EndInput();
                oNew.ValidateInputInternal();
                return oNew;
            }
            catch
            {
                return null;
            }
        }

        public List<SpcSection> CreateSectionList(DataTable dt)        
        {
            // The fetch runs once here, before any row is converted.
            this.IfReqUpdateFromServer();

            List<SpcSection> sectionList = new List<SpcSection>();

            if(dt != null)
            {    
                foreach (DataRow dr in dt.Rows)
                {
                   // A row that fails to convert adds null, so the list has one entry per row and
                   // may contain nulls. A null table gives an empty list.
                   sectionList.Add(this.CreateParametricSection(dr));
                }

            }

            return sectionList;
        }

        public int AddNewNonPersistentSection(SpcSection section)
        {
            // Builds the same column layout as NonPersistentSections. A newly created table is
            // empty, so the duplicate check is skipped on this path.
            if (this._NonPersistentSectionTable == null)
            {
                String strTableID = "NONPERSITANT_" + this._tableName;
                _NonPersistentSectionTable = new DataTable(strTableID);
                foreach (SpcProperty oSP in this._template.Properties.Values)
                {
                    if (oSP.IsInput || oSP.ID == "Designation")
                    {
                        DataColumn oDC = new DataColumn();
                        oDC.DataType = SpcProperty.GetSystemType(oSP.PropertyType.ToString());
                        oDC.ColumnName = oSP.DBID;

                        _NonPersistentSectionTable.Columns.Add(oDC);
                    }
                }
            }
            else
            {
                // LIKE without wildcards counts only a stored designation equal to the new one as
                // a duplicate. EscapeLikeValue makes quotes and wildcard characters in the
                // designation literal.
                String filter = "Designation like '" + EscapeLikeValue(section["Designation"].SValue) + "'";
                // The filter names the Designation column directly, so the designation property's
                // DBID must be "Designation" for Select to work. A match returns 1 and leaves the
                // table unchanged.
                DataRow[] results = _NonPersistentSectionTable.Select(filter);
                if (results.Length > 0)
                {
                    return 1;
                }
            }

            {
                DataRow dr = _NonPersistentSectionTable.NewRow();
                foreach (SpcProperty oSP in section.Properties.Values)
                {
                    if (oSP.IsInput || oSP.ID == "Designation")
                    {
                        // Only string and double columns are filled; inputs of other types stay
                        // DBNull in the new row.
                        if (typeof(String) == SpcProperty.GetSystemType(oSP.PropertyType.ToString()))
                        {
                            dr[oSP.DBID] = section[oSP.ID].SValue;
                        }
                        else if (typeof(Double) == SpcProperty.GetSystemType(oSP.PropertyType.ToString()))
                        {
                            string strVal = section[oSP.ID].SValue;
                            // The text is parsed with the invariant culture. A non-numeric value
                            // throws FormatException before the row is added, so no row is added.
                            dr[oSP.DBID] = System.Convert.ToDouble(strVal, System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }
                }

                _NonPersistentSectionTable.Rows.Add(dr);
                // 0 means the section was added as a new row.
                return 0;
            }            
        }

        /// <summary>
        /// Escapes a value for use inside a quoted LIKE pattern of a DataTable filter
        /// </summary>
        /// <param name="value">value to escape</param>
        /// <returns>escaped value</returns>
        private static string EscapeLikeValue(string value)
        {
            // A null value is returned unchanged.
            if (value == null)
            {
                return value;
            }

            StringBuilder oSB = new StringBuilder();
            foreach (char c in value)
            {
                if (c == '\'')
                {
                    // A single quote is doubled so it cannot end the quoted pattern.
                    oSB.Append("''");
                }
                else if (c == '[' || c == ']' || c == '*' || c == '%')
                {
                    // Brackets and wildcard characters are wrapped in brackets so LIKE treats them
                    // as literal characters; for example, "O'B*1" becomes "O''B[*]1".
                    oSB.Append('[').Append(c).Append(']');
                }
                else
                {
                    oSB.Append(c);
                }
            }

            return oSB.ToString();
        }

        internal bool LoadAliasTable()
        {
            // Once loaded, the table is reused without reading the file again.
            if (_aliasTable != null)
            {
                return true;
            }

            // For example, ID "W" gives the alias key "W-SECTION".
            string strAliasFileKey = _strID + "-SECTION";
            string aliasFilePath = _catalogManager.ClientInfo.AliasManager.GetAliasFilePathName(strAliasFileKey);

            if (string.IsNullOrEmpty(aliasFilePath))
            {
                return false;
            }
            else
            {
                try
                {
                    DataSet aliasDataSet = new DataSet();
                    aliasDataSet.ReadXml(aliasFilePath);
                    // The DataSet table indexer returns null when no table is named ALIAS. The
                    // method then returns true with _aliasTable still null, and the next call
                    // reads the file again.
                    _aliasTable = aliasDataSet.Tables["ALIAS"];
                }
                catch
                {
                    // A read error leaves the cache empty and reports false.
                    _aliasTable = null;
                    return false;
                }
            }

            return true;
        }

        public bool GetAliasNameFromDesignation(string Designation, out string aliasName)
        {
            bool result = false;
            aliasName = null;            

            // False here means no alias table could be loaded.
            if (this.LoadAliasTable() == false)
            {
                return false;
            }

            if (this._aliasTable != null)
            {
                try
                {
                    // Each stored designation is trimmed before a case-sensitive,
                    // invariant-culture comparison; the argument itself is not trimmed.
                    var aliasResult = from DataRow r in _aliasTable.Rows
                       where string.Compare(r["Designation"].ToString().Trim(), Designation, false, System.Globalization.CultureInfo.InvariantCulture) == 0
                       select r;

                    // An alias is returned only when exactly one row matches. No match, or several
                    // matches, leave aliasName null.
                    if (aliasResult != null && aliasResult.Count() == 1)
                    {
                        aliasName = aliasResult.ElementAt(0)["AliasName"].ToString();
                    }

                    // True means the search ran, not that an alias was found, so callers must also
                    // check aliasName for null.
                    result = true;
                }
                catch
                {
                    // A missing Designation or AliasName column throws inside the query and is
                    // reported as false.
                    result = false;
                }
            }

            return result;
        }

        public bool GetDesignationFromAliasName(string aliasName, out string Designation)
        {
            bool result = false;
            Designation = null;
            
            if(this.LoadAliasTable() == false)
            {
                return false;
            }

            if (this._aliasTable != null)
            {
                try
                {
                    // Works like GetAliasNameFromDesignation with the columns swapped: stored
                    // alias names are trimmed and compared case-sensitively.
                    var designationResult = from DataRow r in _aliasTable.Rows
                       where string.Compare(r["AliasName"].ToString().Trim(), aliasName, false, System.Globalization.CultureInfo.InvariantCulture) == 0
                       select r;

                    // Designation stays null unless exactly one row matches, and the method still
                    // returns true in that case.
                    if (designationResult != null && designationResult.Count() == 1)
                    {
                        Designation = designationResult.ElementAt(0)["Designation"].ToString();
                    }

                    result = true;
                }
                catch
                {
                    result = false;
                }
            }

            return result;
        }

        public void Dispose()
        {
            this.Dispose(true);
            // Dispose(true) releases the alias table, and SuppressFinalize then skips the
            // finalizer, which would release nothing anyway.
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the alias table is disposed, and its reference is kept, so LoadAliasTable
                // still treats it as loaded.
                if (this._aliasTable != null)
                {
                    this._aliasTable.Dispose();
                }
            }
        }

        /// <summary>
        /// Check the designation
        /// </summary>
        /// <param name="strDesignation">designation string to check</param>
        /// <returns>Returns true if the strDesignation matches section type's DesignationPattern.</returns>
        public bool CheckDesignation(string strDesignation)
        {
            bool result = false;
            // Matching ignores case and culture; for example, the pattern "W\d+" accepts "w10".
            RegexOptions oRO = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;
            // The pattern is read through the property, so a pending server fetch runs first. A
            // pattern that is not a valid regular expression throws from the Regex constructor.
            Regex oReg = new Regex(this.DesignationPattern, oRO);

            // IsMatch succeeds when the pattern matches anywhere in the string unless the pattern
            // is anchored, so "W\d+" also accepts "XW10Y". An empty pattern matches every string,
            // and a null strDesignation makes IsMatch throw ArgumentNullException.
            result = oReg.IsMatch(strDesignation);
            return result;
        }
    }
}
