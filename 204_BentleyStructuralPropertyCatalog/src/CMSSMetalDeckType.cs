using System;
using System.Text;
using System.Xml;
using System.Runtime.Serialization;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
    /// <summary>
    /// A metal deck type made from a template; it keeps its selected table properties and builds
    /// SQL field lists from the template's properties.
    /// </summary>
    [DataContractAttribute]
    public class CMSSMetalDeckType
    { 
        /// <summary>
        /// Leaves the template and the master property type list null, so AddProperty,
        /// CustomizeCondition and GetFieldSelectionString throw until they are supplied. Only
        /// Template can be set afterwards.
        /// </summary>
        public CMSSMetalDeckType()
        {            
            _properties = new SCSTablePropertyCollection();
        }

        /// <summary>
        /// Leaves the template null, so calls that use the template throw on a type built this way,
        /// while AddProperty still works.
        /// </summary>
        public CMSSMetalDeckType(string UID, SCSTablePropertyTypeCollection tblPropTypeList)
        {
            _strID = UID;
            _strDisplayName = _strID;

            _template = null;
            _templateID = string.Empty;
            _tableName = "";
            _tableNameSeries = "";
            _sperimposedLoadTableComposite = "";
            _diaphramShearTableComposite = "";
            _uniformLoadTable = "";
            _diaphramShearTable = "";           
            _flexcibilityFactorTable = "";
            _connectionName = "";
            _masterTblPropertyTypeList = tblPropTypeList;
            _properties = new SCSTablePropertyCollection();
        }
        
        /// <summary>
        /// The template must not be null; it is read at once.
        /// </summary>
        public CMSSMetalDeckType(String UID, CMSSMetalDeckTemplate metalDeckTemplate, SCSTablePropertyTypeCollection tablePropTypeList)
        {
            _strID = UID;
            _strDisplayName = _strID;

            _template = metalDeckTemplate;
            _templateID = _template.ID;
            // Table name is template ID, underscore, type ID, with spaces turned into underscores.
            // For example, template "Deck A" and type "W 2" give "Deck_A_W_2". Other characters
            // are kept.
            _tableName = metalDeckTemplate.ID + "_" + UID;
            _tableName = _tableName.Replace(' ', '_');
            _tableNameSeries = "";
            _sperimposedLoadTableComposite = "";
            _diaphramShearTableComposite = "";
            _uniformLoadTable = "";
            _diaphramShearTable = "";            
            _flexcibilityFactorTable = "";
            _connectionName = "MetalDeckDatabase";
            _masterTblPropertyTypeList = tablePropTypeList;
            _properties = new SCSTablePropertyCollection();
        }

        #region MaterialType Node
        string _strID;
        [DataMember]
        public string ID
        {
            set { _strID = value; }
            get { return _strID; }
        }

        string _strDisplayName;
        /// <summary>
        /// Name of the Material Type which would be shown in GUI.
        /// </summary>
        [DataMember]
        public string DisplayName
        {
            get
            {
                return _strDisplayName;
            }
            set
            {
                _strDisplayName = value;
            }
        }

        string _strDescription;
        /// <summary>
        /// This is the Description of the Material. It can change from one version to the other.
        /// </summary>
        [DataMember]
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
        #endregion

        #region DBRecordTable Node
        string _tableName;
        /// <summary>
        /// Name of the DB table in which the data is stored
        /// </summary>
        [DataMember]
        public string DBTableName
        {
            get
            {
                return _tableName;
            }
            set
            {
                _tableName = value;
            }
        }


        string _tableNameSeries;
        /// <summary>
        /// Name of the DB table in which the data is stored for series
        /// </summary>
        [DataMember]
        public string DBSeriesTableName
        {
            get
            {
                return _tableNameSeries;
            }
            set
            {
                _tableNameSeries = value;
            }
        }

        string _sperimposedLoadTableComposite;
        /// <summary>
        /// Name of the DB table in which the Supperimposed Load for Composite Deck data is stored
        /// </summary>
        [DataMember]
        public string SupperimposedLoadTableNameForCompositeDeck
        {
            get
            {
                return _sperimposedLoadTableComposite;
            }
            set
            {
                _sperimposedLoadTableComposite = value;
            }
        }

        string _diaphramShearTableComposite;
        /// <summary>
        /// Name of the DB table in which the Diaphram Shear for Composite Deck data is stored
        /// </summary>
        [DataMember]
        public string DiapharmShearTableNameForCompositeDeck
        {
            get
            {
                return _diaphramShearTableComposite;
            }
            set
            {
                _diaphramShearTableComposite = value;
            }
        }

        string _uniformLoadTable;
        /// <summary>
        /// Name of the DB table in which the Unitform load data is stored
        /// </summary>
        [DataMember]
        public string UniformLoadTableName
        {
            get
            {
                return _uniformLoadTable;
            }
            set
            {
                _uniformLoadTable = value;
            }
        }

        string _diaphramShearTable;
        /// <summary>
        /// Name of the DB table in which the Diaphram load data is stored
        /// </summary>
        [DataMember]
        public string DiaphramTableName
        {
            get
            {
                return _diaphramShearTable;
            }
            set
            {
                _diaphramShearTable = value;
            }
        }


        string _flexcibilityFactorTable;
        /// <summary>
        ///  Name of the Material Flexcibility Factor table
        ///  This table is needed for gamma which is not calculated in Science
        /// </summary>
        [DataMember]
        public string FlexcibilityFactorTableName
        {
            get
            {
                return _flexcibilityFactorTable;
            }
            set
            {
                _flexcibilityFactorTable = value;
            }
        }

        string _connectionName;
        /// <summary>
        /// DBConnection Alias Name through which the table is accessible for reading and writing.
        /// </summary>
        [DataMember]
        public string DBConnectionName
        {
            get
            {
                return _connectionName;
            }
            set
            {
                _connectionName = value;
            }
        }

        string _strMaterialTypeID = string.Empty;
        /// <summary>
        /// Id of the material associated with this detailed
        /// </summary>
        [DataMember]
        public string AssociatedMaterialTypeID
        {
            get
            {
                return _strMaterialTypeID;
            }
            set
            {
                _strMaterialTypeID = value;
            }
        }
        #endregion

        bool _isPublished = false;
        /// <summary>
        /// This contains the value that the object has been published so all customers can use it
        /// </summary>
        [DataMember]
        public bool IsPublished
        {
            get
            {
                return _isPublished;
            }
            set
            {
                _isPublished = value;
            }
        }

        #region Runtime Variables
        CMSSMetalDeckTemplate _template;
        /// <summary>
        /// Associated CMSSTemplate object with which this Material Type is associated.
        /// This helps in browser type scenarios where the template can be returned to the GUI layer
        /// which uses the template data and builds the UI for that. This is temporary.
        /// </summary>
        public CMSSMetalDeckTemplate Template
        {
            get
            {
                return _template;
            }
            set
            {
                _template = value;
                // Setting null keeps the previous TemplateID, so the ID can outlive the object it
                // names.
                if (_template != null)
                {
                    _templateID = _template.ID;
                }
            }
        }

        string _templateID;
        /// <summary>
        /// This is the Template ID with which this Material Type is associated.
        /// </summary>
        [DataMember]
        public string TemplateID
        {
            set
            {
                _templateID = value;
            }
            get
            {
                return _templateID;
            }
        }

        SCSTablePropertyTypeCollection _masterTblPropertyTypeList;

        SCSTablePropertyCollection _properties;
        /// <summary>
        /// This is the collection of the database properties. This collection would be filled up when the GUI
        /// makes a selection. All fields in this colelction would be written to the database.
        /// </summary>
        [DataMember]
        public SCSTablePropertyCollection Properties
        {
            get { return _properties; }
            set { _properties = value; }
        }

        /// <summary>
        /// Returns null for a missing key instead of throwing.
        /// </summary>
        public SCSTableProperty this[string key]
        {
            get
            {
                if (_properties.ContainsKey(key))
                {
                    return _properties[key];
                }
                return null;
            }
        }

        bool _bPersistent = true;
        /// <summary>
        /// This is a temporary variable which helps in creation of streams for data transfer over
        /// network. This flag tells the XML serializer to serialize the object iinto XML stream
        /// if this flag is set.
        /// </summary>
        [DataMember]
        public bool Persistent
        {
            get
            {
                return _bPersistent;
            }
            set
            {
                _bPersistent = value;
            }
        }

        string _specialCondition = string.Empty;
        [DataMember]
        public string SpecialCondition
        {
            get 
            { 
                return _specialCondition; 
            }
            set 
            { 
                _specialCondition = value; 
            }
        }

        string _strBaseDataVersion;
        /// <summary>
        /// This contains the base data version on which the customor data is based
        /// </summary>
        [DataMember]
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
        #endregion

        /// <summary>
        /// Writes only an empty MetalDeckType element; no fields of the type are saved.
        /// </summary>
        public XmlElement SaveToXml(XmlDocument doc)
        {
            XmlElement elem = doc.CreateElement("MetalDeckType");
            return elem;
        }

        /// <summary>
        /// An unknown property type name is skipped without any signal. A value not among the
        /// available values is stored as an "NA" property of that type. Adding a second value for
        /// the same type throws, because the collection is keyed by the type's ID.
        /// </summary>
        public void AddProperty(string strTablePropertyType,string strValue)
        {
            //validate the Key and value before adding.
            SCSTablePropertyType propertyType = null;
            _masterTblPropertyTypeList.InnerCollection.TryGetValue(strTablePropertyType, out propertyType);

            if (propertyType != null)
            {
                SCSTableProperty tableProperty = null;

                propertyType.AvailableValues.InnerCollection.TryGetValue(strValue, out tableProperty);

                if (tableProperty != null)
                {                   
                    _properties.Add(tableProperty.Type.ID, tableProperty);                  
                }
				else
                {
                    tableProperty = new SCSTableProperty("NA", propertyType);
                    _properties.Add(tableProperty.Type.ID, tableProperty);
                }
            }
        }

        public override string ToString()
        {
            return _strDisplayName;
        }

        /// <summary>
        /// Replaces each property's DBID in the condition with its SqlFieldString when the two
        /// differ. Replacement is plain substring text, applied in the order the dictionary yields
        /// the properties, so a DBID contained in another name is also replaced. For example, with
        /// DBID "W" mapped to "Width", the condition "W &gt; 2" becomes "Width &gt; 2".
        /// </summary>
        public string CustomizeCondition(string strCondition)
        {
            string strTempCondition = strCondition;
            string strCondition1 = strCondition;
            string strCustomize = null;
            foreach (SCSProperty prop in _template.Properties.InnerCollection.Values)
            {
                strCustomize = prop.SqlFieldString;
                if (!string.IsNullOrEmpty(strCustomize) && string.Compare(prop.DBID, strCustomize, false, System.Globalization.CultureInfo.InvariantCulture) != 0)
                {
                    strCondition1 = strTempCondition.Replace(prop.DBID, strCustomize);
                    strTempCondition = strCondition1;
                }
            }
            return strCondition1;
        }

        /// <summary>
        /// "*" selects every DB-linked template property; otherwise the names split on spaces and
        /// commas are looked up, and unknown or non-linked names are skipped. " , Obsolete,
        /// Published" is always appended, so when nothing matched the result starts with a comma.
        /// </summary>
        public String GetFieldSelectionString(String strFields)
        {
            StringBuilder sb = new StringBuilder();
            // Consecutive separators yield empty entries, which find no property and are skipped.
            string[] strArray = strFields.Split(' ', ',');
            if (strArray != null)
            {
                if (strArray[0] == "*")
                {
                    bool bvalueFirst = true;
                    foreach (SCSProperty prop in _template.Properties.InnerCollection.Values)
                    {
                        if (prop.Attributes != null && prop.CheckAttribute(SCSProperty.DBLinkAttribute))
                        {
                            if (!bvalueFirst)
                            {
                                sb.Append(" , ");
                            }
                            sb.Append(prop.GetFieldStringForSQL());
                            if (bvalueFirst)
                            {
                                bvalueFirst = false;
                            }
                        }
                    }
                }
                else
                {
                    bool bvalueFirst = true;
                    foreach (string str in strArray)
                    {
                        SCSProperty prop = null;
                        _template.Properties.InnerCollection.TryGetValue(str, out prop);                        
                        if (prop != null && prop.Attributes != null && prop.CheckAttribute(SCSProperty.DBLinkAttribute))
                        {
                            if (!bvalueFirst)
                            {
                                sb.Append(" , ");
                            }
                            sb.Append(prop.GetFieldStringForSQL());
                            if (bvalueFirst)
                            {
                                bvalueFirst = false;
                            }
                        }
                    }
                }
                sb.Append(" , Obsolete, Published");
            }

           return sb.ToString();
        }
    }
}
