using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Data;
using System.Text.RegularExpressions;
using Bentley.Structural.PropertyCatalog.Client.ServiceContract;


namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// Definition for a Section Type.
    /// </summary>
    public class CMSAntennaType:IDisposable
    {
        //Variables required for local persistance
        private string _strID;                              //Unique identifier
        private string _strDisplayName;                     //User displayed name
        private string _strDescription;                     //User description
        private CMSAntennaTemplate _template;               //Template associated with this section type
        private SpcTablePropertyTypeCollection _masterTblPropertyTypeList;//Reference to master table property list
        private SpcTablePropertyCollection _properties;     //Table based properties for this specific type
        private string _masterTableName;                    //Master table name associate with the section type
        private string _connectionName;                     //Database connection name for retrieving additional information about the section
        private DataTable _NonPersistentSectionTable;
        private DataTable _aliasTable;
        private SpcCatalogManager _catalogManager;
        private string _strBaseDataVersion;
        internal bool _needUpdateFromServer;
        /// <summary>
        /// When this is null, the server load never runs.
        /// </summary>
        internal GetAntennaTypeFromServer TypeReceiver;
        internal LockSectionNameAtServer LockSectionName;
        /// <summary>
        /// Empty means this section has no associated material type.
        /// </summary>
        private string _strMaterialTypeID=string.Empty;     //Associated material type for this section, if empty, there is no associated material type
        private string _strDefaultMaterial=string.Empty;    //Unique identifier of default material
        private string _strDesignationPattern=string.Empty; //Designation pattern for section type.

        /// <summary>
        /// Creates a blank Section Type.
        /// </summary>
        internal CMSAntennaType()
        {
            // This runs before any catalog manager is assigned, so the collection is built with a
            // null manager.
            _properties = new SpcTablePropertyCollection(_catalogManager);
        }

        /// <summary>
        /// Function creates a generic, new section type.
        /// </summary>
        /// <param name="catalogManager">Value of SpcCatalogManager</param>
        /// <param name="UID">Value of UID</param>
        internal CMSAntennaType(SpcCatalogManager catalogManager,string UID)
        {
            _catalogManager = catalogManager;
            _strID = UID;
            // Display name defaults to the ID until it is set or loaded from the server.
            _strDisplayName = _strID;
            _properties = new SpcTablePropertyCollection(_catalogManager);
        }

        /// <summary>
        /// Function creates a generic, new section type.
        /// </summary>
        /// <param name="catalogManager">Value of SpcCatalogManager</param>
        /// <param name="UID">Value of UID</param>
        /// <param name="tblPropTypeList">Value of tblPropTypeList</param>
        internal CMSAntennaType(SpcCatalogManager catalogManager,string UID,SpcTablePropertyTypeCollection tblPropTypeList)
        {
            _catalogManager = catalogManager;
            _strID = UID;
            _strDisplayName = _strID;
            _template = null;
            _masterTableName = "";
            _connectionName = "";
            _masterTblPropertyTypeList = tblPropTypeList;
            _properties = new SpcTablePropertyCollection(_catalogManager);
        }

        /// <summary>
        /// Creates a section type of a known template
        /// </summary>
        /// <param name="catalogManager">Reference to SpcCatalogManger, needed for obtaining property information from PropertyDefs</param>
        /// <param name="UID">Unique identifier for this section</param>
        /// <param name="sectionTemplate">Section template associated with this section</param>
        /// <param name="tablePropTypeList">Reference to a PropertyDefs TableProperty type list to be used by this section</param>
        internal CMSAntennaType(SpcCatalogManager catalogManager, string UID, CMSAntennaTemplate sectionTemplate, SpcTablePropertyTypeCollection tablePropTypeList)
        {
            _catalogManager = catalogManager;
            _strID = UID;
            _strDisplayName = _strID;
            _template = sectionTemplate;
            // Example: template ID "W" and UID "My Type" give "W_My Type", then "W_My_Type". Only
            // spaces are replaced.
            _masterTableName = sectionTemplate.ID + "_" + UID;
            _masterTableName = _masterTableName.Replace(' ', '_');
            _connectionName = "SectionDatabase";
            _masterTblPropertyTypeList = tablePropTypeList;
            _properties = new SpcTablePropertyCollection(_catalogManager);
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~CMSAntennaType()
        {
            Dispose(false);
        }

        internal DataTable AliasTable
        {
            get { return _aliasTable; }
            set { _aliasTable = value; }
        }

        /// <summary>
        /// Lazy load that every getter but ID, CatalogManager and BaseDataVersion goes through. It
        /// runs only when the update flag is set and a receiver is attached. With no receiver the
        /// flag stays set and local values are returned unchanged.
        /// </summary>
        private void IfReqUpdateFromServer()
        {
            if (_needUpdateFromServer && TypeReceiver != null)
            {
                // The server copy is looked up by the current ID, so changing ID before the first
                // access changes which record is loaded.
                CMSSAntennaType srvType = TypeReceiver(_strID);

                // Server values overwrite any connection name, table name, description or display
                // name set locally before the first access.
                this._connectionName = srvType.DBConnectionName;
                this._masterTableName = srvType.DBTableName;
                this._strDescription = srvType.Description;
                this._strDisplayName = srvType.DisplayName;
                foreach (SCSTableProperty spTP in srvType.Properties.InnerCollection.Values)
                {
                    SpcTablePropertyType tType = null;
                    _masterTblPropertyTypeList.TryGetValue(spTP.Type.ID, out tType);
                    if (tType == null)
                        continue;

                    SpcTableProperty tProp = new SpcTableProperty(_catalogManager, spTP.ID, tType);
                    tProp.Description = spTP.Description;
                    tProp.DisplayName = spTP.DisplayName;
                    foreach (SCSProperty serverProperty in spTP.Properties.InnerCollection.Values)
                    {
                        SpcProperty pClientProperty = SpcCatalogManager.ConvertServerPropertyToClient(serverProperty, _catalogManager.ClientInfo.UnitSystem);
                        tProp.Properties.Add(pClientProperty.ID, pClientProperty);
                    }
                    // AddProperty stores the entry from the master list's available values, keyed
                    // by type ID. A type already present keeps its existing value.
                    this.AddProperty(tProp.Type.ID, tProp.ID);
                }

                // Cleared only after every property has been copied. If the receiver or a
                // conversion throws, the flag stays set and the next access tries the load again.
                _needUpdateFromServer = false;
            }
        }

        #region Indexers

        /// <summary>
        /// Access point for Catalog Manager
        /// </summary>
        public SpcCatalogManager CatalogManager
        {
            get { return _catalogManager; }
        }

        /// <summary>
        /// Unique identifier for this section
        /// </summary>
        public string ID
        {
            // Setting the ID does not recompute the master table name.
            get { return _strID; }
            set { _strID = value; }
        }

        /// <summary>
        /// Section type display name
        /// </summary>
        public string DisplayName
        {
            get
            {
                IfReqUpdateFromServer();
                return _strDisplayName;
            }
            set { _strDisplayName = value; }
        }

        /// <summary>
        /// Section description - Can be user defined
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
        /// Name of master table in SpcDatabase that declare this section
        /// </summary>
        public string DBTableName
        {
            get
            {
                IfReqUpdateFromServer();
                return _masterTableName;
            }
            set { _masterTableName = value; }
        }

        /// <summary>
        /// Name of database connection used to retrieve this section's information
        /// </summary>
        public string DBConnectionName
        {
            get
            {
                IfReqUpdateFromServer();
                return _connectionName;
            }
            set { _connectionName = value; }
        }

        /// <summary>
        /// Section template associated with this section type
        /// </summary>
        public CMSAntennaTemplate Template
        {
            get
            {
                IfReqUpdateFromServer();
                return _template;
            }
            set { _template = value; }
        }

        /// <summary>
        /// Collection of all extended table properties for this section
        /// </summary>
        public Dictionary<string, SpcTableProperty> Properties
        {
            // Returns the live collection, so changes made by callers affect this type directly.
            get
            {
                IfReqUpdateFromServer();
                return _properties;
            }
        }

        /// <summary>
        /// Indexer for accessing table that extend this section type
        /// </summary>
        public SpcTableProperty this[string key]
        {
            // Returns null for an unknown key instead of throwing.
            get
            {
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

        public string BaseDataVersion
        {
            get { return _strBaseDataVersion; }
            set { _strBaseDataVersion = value; }
        }
 
        #endregion

        /// <summary>
        /// Handle for retrieving a table that returns table schema for all input properties defined by the 
        /// associated template plus the designation.  It can be used to generate a DataTable for
        /// a client.
        /// </summary>
        public DataTable NonPersistentSections
        {
            // Built once and cached. Later changes to the template or table name are not reflected
            // in it. This getter does not trigger the server load.
            get
            {
                //Check if the non-persistent table has been created if not then generate it
                if (_NonPersistentSectionTable == null)
                {
                    // Example: master table "W_My_Type" gives "NONPERSITANT_W_My_Type".
                    String Id = "NONPERSITANT_" + _masterTableName;
                    _NonPersistentSectionTable = new DataTable(Id);

                    DataColumn col;
                    foreach (SpcProperty property in _template.Properties.Values)
                    {
                        // Designation is always included even when it is not an input. Columns are
                        // named by DBID, not by property ID.
                        if (property.IsInput || property.ID == "Designation")
                        {
                            col = new DataColumn();
                            col.DataType = SpcProperty.GetSystemType(property.PropertyType.ToString());
                            col.ColumnName = property.DBID;
                            _NonPersistentSectionTable.Columns.Add(col);
                        }
                    }
                }
                return _NonPersistentSectionTable;
            }
        }

        /// <summary>
        /// Associated material type for this section, empty if there is none
        /// </summary>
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

        /// <summary>
        /// The designation pattern for the section
        /// </summary>
        public string DesignationPattern
        {
            get
            {
                IfReqUpdateFromServer();
                return _strDesignationPattern;
            }
            set { _strDesignationPattern = value; }
        }

        /// <summary>
        /// Creates a XML representation of this section type (no data)
        /// </summary>
        /// <param name="doc">Reference document to use as creator for XML element</param>
        /// <returns>XML SectionType element</returns>
        public XmlElement SaveToXml(XmlDocument doc)
        {
            // Loads from the server first so the saved table name and connection are current.
            IfReqUpdateFromServer();
            XmlElement s = doc.CreateElement("SectionType");
            s.SetAttribute("ID", _strID);    //Set ID for profil

            XmlElement SectionData = doc.CreateElement("Template");
            SectionData.InnerText = _template.ID;
            s.AppendChild(SectionData);

            SectionData = doc.CreateElement("DBTableName");
            SectionData.InnerText = _masterTableName;
            s.AppendChild(SectionData);

            SectionData = doc.CreateElement("DBConnection");
            SectionData.InnerText = _connectionName;
            s.AppendChild(SectionData);

            // The ExtendedProperties element is written only when at least one table property
            // exists.
            if (_properties.Count > 0)
            {
                XmlElement ExtendedProperties = doc.CreateElement("ExtendedProperties");
                s.AppendChild(ExtendedProperties);

                XmlElement ExProperty;
                foreach (SpcTableProperty tableProperty in _properties.Values)
                {
                    // Each child element is named after the table property type ID.
                    // XmlDocument.CreateElement throws if that ID is not a valid XML name.
                    ExProperty = doc.CreateElement(tableProperty.Type.ID);
                    ExProperty.InnerText = tableProperty.ID;
                    ExtendedProperties.AppendChild(ExProperty);
                }
            }
            return s;
        }

        /// <summary>
        /// Adds a table properties to this type
        /// </summary>
        /// <param name="strTablePropertyType">Table property type ID</param>
        /// <param name="strValue">Table property value ID</param>
        public void AddProperty(string strTablePropertyType, string strValue)
        {
            // Properties are keyed by type ID, so this type holds at most one value per table
            // property type. A second value of the same type is ignored.
            SpcTablePropertyType tbType = _masterTblPropertyTypeList[strTablePropertyType];
            if (tbType != null)
            {
                SpcTableProperty tbProperty = tbType.AvailableValues[strValue];
                if (tbProperty != null)
                {
                    if (!_properties.ContainsKey(tbProperty.Type.ID))
                    {
                        _properties.Add(tbProperty.Type.ID, tbProperty);
                    }
                }
            }
        }

        /// <summary>
        /// Overrides ToString method, returns display name
        /// </summary>
        /// <returns>Section display name</returns>
        public override string ToString()
        {
            IfReqUpdateFromServer();
            return _strDisplayName;
        }

        public string GetFieldSelectionString(string strFields)
        {
            IfReqUpdateFromServer();
            StringBuilder s = new StringBuilder();
            // Splitting on both separators turns "Width, Depth" into "Width", "", "Depth". Empty
            // or unknown names fail the template lookup and are skipped, giving two fields joined
            // by " , ". Split never returns null, and an empty input yields one empty token and an
            // empty result.
            string[] Fields = strFields.Split(new char[] { ' ', ',' });
            if (Fields != null)
            {
                // Only the first token is tested, so "* Width" selects every template property.
                if (Fields[0] == "*")
                {
                    bool b_IsFirst = true;
                    foreach (SpcProperty j in _template.Properties.Values)
                    {
                        if (!b_IsFirst)
                        {
                            s.Append(" , ");
                        }

                        s.Append(j.GetFieldStringForSQL());
                        if (b_IsFirst)
                        {
                            b_IsFirst = false;
                        }
                    }
                }
                else
                {
                    bool b_IsFirst = true;
                    foreach (string k in Fields)
                    {
                        SpcProperty j = null;

                        // Lookup is by property ID. Names not in the template are dropped without
                        // error.
                        _template.Properties.TryGetValue(k, out j);

                        if (j != null)
                        {
                            if (!b_IsFirst)
                            {
                                s.Append(" , ");
                            }

                            s.Append(j.GetFieldStringForSQL());

                            if (b_IsFirst)
                            {
                                b_IsFirst = false;
                            }

                        }
                    }
                }
            }
            return s.ToString();
        }

        /// <summary>
        /// Create a parametric section from data in this type
        /// </summary>
        /// <param name="dr">SpcSection table DataRow</param>
        /// <returns>A parametric section for this section type</returns>
        public Bentley.Structural.PropertyCatalog.Client.Antenna.CMSParametricAntenna CreateParametricAntenna(DataRow dr)
        {
            Bentley.Structural.PropertyCatalog.Client.Antenna.CMSParametricAntenna section
                = new Bentley.Structural.PropertyCatalog.Client.Antenna.CMSParametricAntenna(_catalogManager,
                                                                                          dr["Name"].ToString(),
                                                                                          this);
            // Property population is bracketed by StartInput and EndInput on the section.
            section.StartInput();
            section.Persistent = true;

            SpcProperty subProp;
            foreach (SpcProperty property in _template.Properties.Values)
            {
                subProp = section.AddProperty(null, property, null);

                // Non-input doubles start with no value, so they stay empty unless a linked
                // database column fills them.
                if (property.PropertyType == SpcPropertyType.SCDouble && !property.IsInput)
                {
                    subProp.DNativeData = null;
                }

                String value = "";
                if (property.DBLinked)
                {
                    try
                    {
                        // A database null arrives as DBNull, whose text is empty, so string
                        // properties receive an empty string.
                        object x = dr[property.DBID];
                        if (x != null)
                        {
                            value = x.ToString();
                        }
                        else
                        {
                            value = "";
                        }

                        if (property.PropertyType == SpcPropertyType.SCDouble)
                        {
                            // The invariant culture parses "1.5" the same way on every machine
                            // locale.
                            subProp.DNativeData = Convert.ToDouble(dr[property.DBID], System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            subProp.SNativeData = value;
                        }

                    }
                    catch
                    {
                        value = "";
                    }
                }
            }

            // This lies outside the try block. The row must have an Obsolete column, or the
            // DataRow indexer throws, and its text must read as "True" or "False", or
            // Convert.ToBoolean throws.
            if (!dr.IsNull("Obsolete"))
            {
                section.IsObsolete = Convert.ToBoolean(dr["Obsolete"].ToString());
            }

            // The same rule applies to the Published column.
            if (!dr.IsNull("Published"))
            {
                section.IsPublished = Convert.ToBoolean(dr["Published"].ToString());
            }

            section.EndInput();
            return section;
        }


        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Managed tables are released only on an explicit Dispose. The finalizer path touches
        /// nothing, since those objects may already have been finalized.
        /// </summary>
        private void Dispose(Boolean Disposing)
        {
            if (Disposing)
            {
                if (_aliasTable != null)
                {
                    _aliasTable.Dispose();
                }

                //Remove self from Finalization queue
                GC.SuppressFinalize(this);

            }
        }

        /// <summary>
        /// Check if the input string conform to the designation
        /// </summary>
        /// <param name="strDesignation">Input designation string</param>
        /// <returns>Boolean indication the input string conform to the designation</returns>
        public bool CheckDesignation(string strDesignation)
        {
            // Reads the field directly, so it does not trigger the server load. The pattern is
            // rebuilt on every call. Matching ignores case and succeeds on a match anywhere in the
            // input unless the pattern is anchored. An invalid pattern throws ArgumentException.
            bool isConformed = false;

            Regex objRegex = new Regex(_strDesignationPattern, RegexOptions.IgnoreCase);

            isConformed = objRegex.IsMatch(strDesignation);

            return isConformed;
        }

        /// <summary>
        /// Supplies the server copy of a type from its ID. It is used only by the lazy load.
        /// </summary>
        internal delegate CMSSAntennaType GetAntennaTypeFromServer(string strID);

        internal delegate int LockSectionNameAtServer(string strTypeID, string strSectionID);

    }
}
