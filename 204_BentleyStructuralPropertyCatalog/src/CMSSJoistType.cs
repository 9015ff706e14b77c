/*
 * Models a joist type in the property catalog and the detail tables linked to it.
 * CMSSDetailTableInfo pairs an ID with a table name and a condition string; CMSSJoistType keeps
 * these in a dictionary keyed by ID and looks one up by its condition. A joist type is built from
 * a joist template and a master list of table property types. AddProperty resolves named values
 * against that master list, while CustomizeCondition and GetFieldSelectionString read the
 * template's properties to produce SQL field text. Only TemplateID is serialized, not Template, so
 * on a deserialized instance the template must be assigned again before those two methods run.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Linq;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
    /// <summary>
    /// One detail table entry: an ID, the table name, and a condition string that
    /// FindDetailTableInfo matches exactly.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class CMSSDetailTableInfo
    {
        private string _strID;
        private string _strTableName;
        private string _strCondition;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ID
        {
            get { return _strID; }
            set { _strID = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TableName
        {
            get { return _strTableName; }
            set { _strTableName = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Condition
        {
            get { return _strCondition; }
            set { _strCondition = value; }
        }

        /// <summary>
        /// Takes the table name before the condition, while AddDetailTableInfo takes the condition
        /// before the table name.
        /// </summary>
        public CMSSDetailTableInfo(string sID, string sTableName, string sCondition)
        {
            _strID = sID;
            _strTableName = sTableName;
            _strCondition = sCondition;
        }
    }
    /// <summary>
    /// A Simple Section CMSSJoistType Definition
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class CMSSJoistType
    {
        private string _strID;
        private string _strDisplayName;
        private string _strDescription;

        private CMSSJoistTemplate _template;
        /// <summary>
        /// Kept apart from _template so the template's ID survives serialization, because Template
        /// carries no data member mark.
        /// </summary>
        private string _templateID;

        /// <summary>
        /// Holds the property types, and their allowed values, that AddProperty looks names up in.
        /// It is not a data member and has no setter, so only the two parameterized constructors
        /// supply it.
        /// </summary>
        private SCSTablePropertyTypeCollection _masterTblPropertyTypeList;
        private SCSTablePropertyCollection _properties;

        private string _tableName;
        private string _connectionName;
        private bool _bGirder = false;

        private string _specialCondition = string.Empty;

        private string _strMaterialTypeID = string.Empty;
        private string _strDefaultMaterial = string.Empty;
        private string _strDesignationPattern = string.Empty;
        private List<string> _applicableMaterials = new List<string>();

        private string _strBaseDataVersion;
        private bool _isPublished;

        bool _bPersistent = true;
        /// <summary>
        /// Keyed by detail ID; Dictionary.Add rejects a second entry with the same ID.
        /// </summary>
        private Dictionary<string, CMSSDetailTableInfo> _detailTableInfo = new Dictionary<string, CMSSDetailTableInfo>();


        /// <summary>
        /// Leaves the ID, names, template and master property type list null; only the property
        /// collection and the field initializers are set.
        /// </summary>
        public CMSSJoistType()
        {
            _properties = new SCSTablePropertyCollection();
        }

        public CMSSJoistType(string UID, SCSTablePropertyTypeCollection tblPropTypeList)
        {
            _strID = UID;
            _strDisplayName = _strID;
            _template = null; 
            _templateID = string.Empty;
            _tableName = "";
            _connectionName = "";
            _masterTblPropertyTypeList = tblPropTypeList;
            _properties = new SCSTablePropertyCollection();
        }


        /// <summary>
        /// Builds the table name from the template ID and UID, with spaces turned into underscores:
        /// template "K Series" and UID "12K 1" give "K Series_12K 1", then "K_Series_12K_1". A null
        /// joistTemplate throws NullReferenceException, because its ID is read at once.
        /// </summary>
        public CMSSJoistType(string UID, CMSSJoistTemplate joistTemplate, SCSTablePropertyTypeCollection tablePropTypeList)
        {
            _strID = UID;
            _strDisplayName = _strID;
            _template = joistTemplate;
            _templateID = _template.ID;
            _tableName = joistTemplate.ID + "_" + UID;
            _tableName = _tableName.Replace(' ', '_');
            _connectionName = "JoistDatabase";
            _masterTblPropertyTypeList = tablePropTypeList;
            _properties = new SCSTablePropertyCollection();
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ID
        {
            get { return _strID; }
            set { _strID = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DisplayName
        {
            get { return _strDisplayName; }
            set { _strDisplayName = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description
        {
            get { return _strDescription; }
            set { _strDescription = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DBTableName
        {
            get { return _tableName; }
            set { _tableName = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public CMSSDetailTableInfo[] DetailTableInfo
        {
            // ToArray returns a new array, so resizing or replacing its slots leaves the stored
            // set unchanged. The order follows dictionary enumeration.
            get { return this._detailTableInfo.Values.ToArray(); }
            set
            {
                // The setter drops all existing entries and rebuilds them through
                // AddDetailTableInfo. A repeated ID in the incoming array throws
                // ArgumentException, and a null array throws when the loop enumerates it.
                _detailTableInfo = new Dictionary<string, CMSSDetailTableInfo>();
                foreach (CMSSDetailTableInfo detailTableInfo in value)
                {
                    AddDetailTableInfo(detailTableInfo.ID, detailTableInfo.Condition, detailTableInfo.TableName);
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DBConnectionName
        {
            get { return _connectionName; }
            set { _connectionName = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AssociatedMaterialTypeID
        {
            get { return _strMaterialTypeID;}
            set { _strMaterialTypeID = value;}
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DefaultMaterialID
        {
            get { return _strDefaultMaterial; }
            set{ _strDefaultMaterial = value;}
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DesignationPattern
        {
            get { return _strDesignationPattern; }
            set { _strDesignationPattern = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public List<string> ApplicableMaterials
        {
            get { return this._applicableMaterials; }
            set { this._applicableMaterials = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsPublished
        {
            get { return this._isPublished; }
            set { this._isPublished = value; }
        }

        public CMSSJoistTemplate Template
        {
            get { return _template; }
            set 
            {
                _template = value;
                // Assigning null clears Template but leaves TemplateID at its previous value.
                if (_template != null)
                {
                    _templateID = _template.ID;
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TemplateID
        {
            get { return _templateID; }
            set { _templateID = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public SCSTablePropertyCollection Properties
        {
            get { return _properties; }
            set { _properties = value; }
        }

        public SCSTableProperty this[string key]
        {
            get 
            {
                // Returns null for an unknown key instead of throwing.
                if (_properties.ContainsKey(key))
                {
                    return _properties[key];
                }
                return null;
             }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Persistent
        {
            get { return _bPersistent; }
            set { _bPersistent = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsGirder
        {
            get { return _bGirder; }
            set { _bGirder = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SpecialCondition
        {
            get { return _specialCondition; }
            set { _specialCondition = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string BaseDataVersion
        {
            set { _strBaseDataVersion = value; }
            get { return _strBaseDataVersion; }
        }

        public XmlElement SaveToXml(XmlDocument doc)
        {
            XmlElement retElem;
            // The element is created by doc but not appended to it, and it gets no attributes or
            // children here, so the caller must insert it.
            retElem = doc.CreateElement("JoistType");

            return retElem;
        }
        public void AddProperty(string strTablePropertyType, string strValue)
        {
            SCSTablePropertyType tableProperty;
            this._masterTblPropertyTypeList.InnerCollection.TryGetValue(strTablePropertyType, out tableProperty);
            // A property type name that is absent from the master list makes the call add nothing.
            if (tableProperty != null)
            {
                SCSTableProperty property = null;
                tableProperty.AvailableValues.InnerCollection.TryGetValue(strValue, out property);
                // Stores the matching available value under its type's ID.
                if (property != null)
                {
                    this._properties.Add(property.Type.ID, property);
                }
                else
                {
                    // When strValue is not among the type's available values, a property built
                    // from "NA" and the type is stored instead. Every property type found in the
                    // master list therefore gets an entry.
                    property = new SCSTableProperty("NA", tableProperty);
                    this._properties.Add(property.Type.ID, property);
                }

            }
        }

        /// <summary>
        /// Simple ToString for the Section
        /// </summary>
        /// <returns>Name of the Section</returns>
        public override string ToString()
        {
            return _strDisplayName;
        }

        public string CustomizeCondition(string strCondition)
        {
            string strTmpCondition = strCondition;
            string strChangedCond = strCondition;
            string strAttr;
            foreach (SCSProperty prop in this._template.Properties.InnerCollection.Values)
            {
                strAttr = prop.SqlFieldString;
                // Only properties whose SQL field string is non-empty and differs from the DBID
                // (compared case-sensitively) cause a replacement.
                if (!string.IsNullOrEmpty(strAttr) &&
                    string.Compare(prop.DBID, strAttr, false, System.Globalization.CultureInfo.InvariantCulture) != 0)
                {
                    // Every occurrence of the DBID is replaced as a plain substring, and each
                    // replacement works on the previous result, so the order of template
                    // properties can matter. Example: "Depth > 20", with DBID "Depth" and field
                    // string "JDepth", becomes "JDepth > 20". A DBID that appears inside a longer
                    // name or literal is replaced there too.
                    strChangedCond = strTmpCondition.Replace(prop.DBID, strAttr);
                    strTmpCondition = strChangedCond;
                }
            }
            // If no property qualifies, the condition comes back unchanged, even when it is null.
            return strChangedCond;
        }

        public string GetFieldSelectionString(string strFields)
        {
            StringBuilder strBld = new StringBuilder();

            // Splitting on both space and comma turns "A, B" into "A", "" and "B"; the empty
            // tokens are skipped below.
            string[] strSplitted = strFields.Split(new char[] { ' ' , ','});
            if (strSplitted != null)
            {
                // Only the first token is tested for "*". When it matches, the other tokens are
                // ignored and every template property that has the DB link attribute is listed.
                if (strSplitted[0] == "*")
                {
                    bool bFirst = true;
                    foreach (SCSProperty prop in this._template.Properties.InnerCollection.Values)
                    {
                        if (prop.Attributes != null && 
                            prop.CheckAttribute(SCSProperty.DBLinkAttribute, null))
                        {
                            // Puts " , " before every field except the first.
                            if (!bFirst)
                                strBld.Append(" , ");
                            strBld.Append(prop.GetFieldStringForSQL());
                            if (bFirst)
                                bFirst = false;
                        }
                    }
                }
                else
                {
                    bool bFirst = true;
                    foreach (string sField in strSplitted)
                    {
                        SCSProperty prop = null;
                        this._template.Properties.InnerCollection.TryGetValue(sField, out prop);
                        // A token that names a template property is included only when that
                        // property has the DB link attribute; otherwise it is silently dropped.
                        if (prop != null)
                        {
                            if (prop.Attributes != null && 
                                prop.CheckAttribute(SCSProperty.DBLinkAttribute, null))
                            {
                                if (!bFirst)
                                    strBld.Append(" , ");
                                strBld.Append(prop.GetFieldStringForSQL());
                                if (bFirst)
                                    bFirst = false;
                            }
                        }
                        else if( !string.IsNullOrEmpty(sField))
                        {
                            if (!bFirst)
                                strBld.Append(" , ");
                            strBld.Append(sField);
                            if (bFirst)
                                bFirst = false;
                        }
                    }
                }
                // Always appended. An empty input gives " , Obsolete, Published", and "Foo,Bar",
                // naming no template property, gives "Foo , Bar , Obsolete, Published".
                strBld.Append(" , Obsolete, Published");
            }
            return  strBld.ToString();
        }

        public void AddDetailTableInfo(string sID, string sCondition, string sTableName)
        {
            // Passes the arguments in the constructor's order: ID, table name, condition.
            CMSSDetailTableInfo detailTableInfo = new CMSSDetailTableInfo(sID, sTableName, sCondition);

            // Recreated if null, since the dictionary is missing when field initializers did not
            // run.
            if (_detailTableInfo == null)
            {
                _detailTableInfo = new Dictionary<string, CMSSDetailTableInfo>();
            }
            // A duplicate ID throws ArgumentException, and a null ID throws ArgumentNullException.
            _detailTableInfo.Add(sID, detailTableInfo);
        }

        public CMSSDetailTableInfo FindDetailTableInfo(string sCondition)
        {
            // Uses exact, case-sensitive string equality and returns null when nothing matches.
            // When several entries share a condition, the one returned depends on dictionary
            // enumeration order.
            CMSSDetailTableInfo detailTableInfo = this._detailTableInfo.Values.Where(tInfo => tInfo.Condition == sCondition).FirstOrDefault<CMSSDetailTableInfo>();

            return detailTableInfo;
        }
    }
}
