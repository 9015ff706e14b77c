/*
 * Holds one antenna type built from a template: its IDs, database table and connection names, and
 * a set of table properties keyed by property type ID. The three-argument constructor derives the
 * table name from the template. AddProperty resolves a named type and value against the master
 * property type list given at construction. SaveToXml writes the type as a MaterialType element,
 * and GetFieldSelectionString turns a field list into an SQL column list by way of the template's
 * properties. Detail types and detail table info are held in dictionaries that are created when
 * first needed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Runtime.Serialization;

namespace Bentley.Structural.PropertyCatalog.ServerData
{    
    /// <summary>
    /// Template, the master property type list, detail tables and DetailTableInfo are not data
    /// members, so a deserialized instance keeps only TemplateID. Template has to be set again
    /// before SaveToXml or GetFieldSelectionString, because both read _template.
    /// </summary>
    [DataContractAttribute]
    public class CMSSAntennaType
    {
        /// <summary>
        /// The master property type list stays null here, so AddProperty on such an instance hits
        /// its catch and returns false.
        /// </summary>
        public CMSSAntennaType()
        {           
            _properties = new SCSTablePropertyCollection();
        }

        public CMSSAntennaType(SCSTablePropertyTypeCollection tblPropTypeList)
        {
            _masterTblPropertyTypeList = tblPropTypeList;      
            _properties = new SCSTablePropertyCollection();
        }

        /// <summary>
        /// The template must not be null, because its ID is read at once. The table name joins the
        /// template ID and sID with an underscore, and only spaces are then replaced. For example,
        /// "Dish" and "Type A" give "Dish_Type A", which becomes "Dish_Type_A".
        /// </summary>
        public CMSSAntennaType(string sID, CMSSAntennaTemplate template, SCSTablePropertyTypeCollection tblPropTypeList)
        {
            _strID = sID;
            _strDisplayName = sID;
            _template = template;           
            _strTemplateID = _template.ID;
            _tableName = template.ID + "_" + sID;
            _tableName = _tableName.Replace(' ', '_');
            // Connection alias fixed for every type built from a template; DBConnectionName can
            // change it later.
            _connectionName = "MaterialDatabase";
            _masterTblPropertyTypeList = tblPropTypeList;
            _properties = new SCSTablePropertyCollection(); 
        }
        #region MaterialType node

        string _strID;
        [DataMember]
        public string ID
        {
            get { return _strID; }
            set { _strID = value; }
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
            set 
            { 
                _tableName = value; 
            }
            get 
            { 
                return _tableName; 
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

     #endregion

        #region Runtime Variables
        CMSSAntennaTemplate _template;
        /// <summary>
        /// Associated CMSSTemplate object with which this Material Type is associated.
        /// This helps in browser type scenarios where the template can be returned to the GUI layer
        /// which uses the template data and builds the UI for that. This is temporary.
        /// </summary>
        public CMSSAntennaTemplate Template
        {
            get
            {
                return _template;
            }
            set
            {
                _template = value;
                // TemplateID is kept in step with the template. Assigning null throws
                // NullReferenceException, because the ID is read without a check.
                _strTemplateID = _template.ID;
            }
        }

        /// <summary>
        /// Starts empty so that types built without a template still report a non-null TemplateID.
        /// </summary>
        string _strTemplateID = string.Empty;
        /// <summary>
        /// This is the Template ID with which this Material Type is associated.
        /// </summary>
        [DataMember]
        public string TemplateID
        {
            get
            {
                return _strTemplateID;
            }
            set
            {
                _strTemplateID = value;
            }
        }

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
        /// Master list that AddProperty resolves type names against; it is set only by the
        /// constructors that take it.
        /// </summary>
        SCSTablePropertyTypeCollection _masterTblPropertyTypeList;

        public Dictionary<string, string> DetailTableInfo
        {
            get
            {
                // Created on first read, so callers always get a dictionary they can fill.
                if(_detailTableInfo == null)
                {
                    _detailTableInfo = new Dictionary<string, string>();
                }
                return _detailTableInfo;
            }
        }
		
		 public SCSTableProperty this[string key]
        {
            get
            {
                // A missing key returns null instead of an exception.
                if (_properties.ContainsKey(key))
                {
                    return _properties[key];
                }
                return null;
            }
        }
       #endregion

        /// <summary>
        /// Builds an element such as &lt;MaterialType ID="x"&gt; with Template, DBTableName and
        /// DBConnection children. Each stored property adds one more child under
        /// ExtendedProperties. For example, a property of type "Color" with ID "Red" is written as
        /// &lt;Color&gt;Red&lt;/Color&gt;, so every type ID must be a valid XML name or
        /// CreateElement throws XmlException.
        /// </summary>
        public XmlElement SaveToXml(XmlDocument doc)
        {
            XmlElement matTypeElem = doc.CreateElement("MaterialType");
            matTypeElem.SetAttribute("ID", _strID);

            XmlElement child1 = doc.CreateElement("Template");
            // Writes the ID of the live template object, not the TemplateID field, so a null
            // Template throws here.
            child1.InnerText = _template.ID;
            matTypeElem.AppendChild(child1);

            child1 = doc.CreateElement("DBTableName");
            child1.InnerText = _tableName;
            matTypeElem.AppendChild(child1);

            child1 = doc.CreateElement("DBConnection");
            child1.InnerText = _connectionName;
            matTypeElem.AppendChild(child1);

            // ExtendedProperties is left out entirely when there are no properties.
            if (_properties.Count > 0)
            {
                child1 = doc.CreateElement("ExtendedProperties");
                matTypeElem.AppendChild(child1);

                XmlElement child2;
                foreach (SCSTableProperty prop in _properties.Values)
                {
                    child2 = doc.CreateElement(prop.Type.ID);
                    child2.InnerText = prop.ID;
                    child1.AppendChild(child2);
                }
            }

            return matTypeElem;
        }

        /// <summary>
        /// Returns true when the type name resolves to null, and then nothing is added. Any
        /// exception inside the try block, whether from the lookup or the add, is swallowed and
        /// reported as false.
        /// </summary>
        public bool AddProperty(string strTablePropertyType, string strValue)
        {
            bool b = true;

            try
            {
                SCSTablePropertyType propertyType = _masterTblPropertyTypeList[strTablePropertyType];
                if (propertyType != null)
                {
                    SCSTableProperty tableProperty = null;

                    // A value found among the type's available values is stored as that shared
                    // property object, keyed by its type ID.
                    propertyType.AvailableValues.InnerCollection.TryGetValue(strValue, out tableProperty);
                    if (tableProperty != null)
                    {
                        _properties.Add(tableProperty.Type.ID, tableProperty);
                    }
                    else
                    {
                        // An unknown value still records the type, using a placeholder property
                        // with ID "NA".
                        tableProperty = new SCSTableProperty("NA", propertyType);
                        _properties.Add(tableProperty.Type.ID, tableProperty);
                    }
                }
            }
            catch
            {
                b = false;
            }

            return b;
        }

        public override string ToString()
        {
            // May be null, because only the constructors that take an ID set the display name.
            return _strDisplayName;
        }
		
		/// <summary>
		/// Splits on both spaces and commas, so "Width, Depth" gives "Width", "", "Depth", and the
		/// empty token simply matches nothing. Matched columns are joined with " , " and the list
		/// always ends with " , Obsolete, Published". For example, "Width" with a matching property
		/// gives its SQL field string followed by " , Obsolete, Published".
		/// </summary>
		public string GetFieldSelectionString(String strFields)
        {
            StringBuilder sb = new StringBuilder();
            string[] strArray = strFields.Split(' ', ',');
            if (strArray != null)
            {
                // Only the first token is checked, so "* Width" also selects every DB-linked
                // template property.
                if (strArray[0] == "*")
                {
                    bool bvalueFirst = true;
                    foreach (SCSProperty prop in _template.Properties.InnerCollection.Values)
                    {
                        // In the "*" branch, only properties carrying DBLinkAttribute become
                        // columns.
                        if (prop.Attributes != null && prop.CheckAttribute(SCSProperty.DBLinkAttribute))
                        {
                            if (!bvalueFirst)
                            {
                                sb.Append(" , ");
                            }
                            sb.Append(prop.GetFieldStringForSQL());
                            // The flag is cleared after the first match so that the separator goes
                            // only between entries.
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
                        // Names not found in the template are skipped without error. Output
                        // follows input order, and a repeated name is emitted twice; this branch
                        // does not check DBLinkAttribute.
                        _template.Properties.InnerCollection.TryGetValue(str, out prop);
                        if (prop != null)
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

        #region Masterformat
        Dictionary<string, CMSSAntennaType> _detailTables;

        /// <summary>
        /// Returns null when no detail table has been added under propID.
        /// </summary>
        public CMSSAntennaType GetDetailTable(string propID)
        {
            CMSSAntennaType type = null;
            if (_detailTables != null)
            {
                _detailTables.TryGetValue(propID, out type);
            }
            return type;
        }

        /// <summary>
        /// The first entry for a propID wins; a later one returns false and is not stored. A null
        /// propID throws ArgumentNullException from the dictionary.
        /// </summary>
        public bool AddDetailTable(string propID, CMSSAntennaType mTempDetail)
        {
            if (_detailTables == null)
            {
                _detailTables = new Dictionary<string, CMSSAntennaType>();
            }

            if (!_detailTables.ContainsKey(propID))
            {
                _detailTables.Add(propID, mTempDetail);
                return true;
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Backing field for DetailTableInfo, filled lazily and not serialized.
        /// </summary>
        Dictionary<string, string> _detailTableInfo;
    }
}
