/*
 * Represents one pipe support type built from a template: identifiers, database table and
 * connection names, material settings, published and persistence flags, and a collection of table
 * properties drawn from a shared list of table property types. The template reference is not a
 * data member, so TemplateID carries the link in serialized form, and the Template setter keeps
 * the two in step. AddProperty resolves a property type and a value by name from the shared list.
 * SaveToXml writes the type and its property types to XML. CustomizeCondition and
 * GetFieldSelectionString turn template property database IDs into SQL text for conditions and
 * column lists. SaveToXml, CustomizeCondition and GetFieldSelectionString need a non-null
 * template.
 */
using System.Diagnostics.CodeAnalysis;
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Xml;
using System.Runtime.Serialization;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
    /// <summary>
    /// This represents a Pipe Support Category
    /// </summary>
    [DataContract]
    public class CMSSPipeSupportType
    {

        private string _strID;
        private string _strDisplayName;
        private string _strDescription;
        private CMSSPipeSupportTemplate _template;
        private string _templateID; // Used for Data Transfer across hardware/underlying platform
        private SCSTablePropertyTypeCollection _masterTblPropertyTypeList;
        private SCSTablePropertyCollection _properties;
        private string _tableName;
        private string _connectionName;
        private bool _isPublished;
        /// <summary>
        /// Defaults to true, and no constructor changes it.
        /// </summary>
        private bool _bPersistent = true;
        /// <summary>
        /// These string fields start empty rather than null in every constructor.
        /// </summary>
        private string _specialCondition = string.Empty;
        private string _strMaterialTypeID = string.Empty;
        private string _strDefaultMaterial = string.Empty;
        private string _strDesignationPattern = string.Empty;
        private List<string> _applicableMaterials = new List<string>();

        /// <summary>
        /// Default Constructor
        /// </summary>
        public CMSSPipeSupportType()
        {
            // Leaves the template, the ID and the shared property-type list null, so AddProperty
            // hits a null reference on an instance built this way.
            _properties = new SCSTablePropertyCollection();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="UID"></param>
        /// <param name="tblPropTypeList"></param>
        public CMSSPipeSupportType(string UID, SCSTablePropertyTypeCollection tblPropTypeList)
        {
            // Without a template, the table and connection names start empty and TemplateID is
            // empty.
            _strID = UID;
            _strDisplayName = _strID;
            _template = null;
            _templateID = String.Empty;
            _tableName = "";
            _connectionName = "";
            _masterTblPropertyTypeList = tblPropTypeList;
            _properties = new SCSTablePropertyCollection();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="UID"></param>
        /// <param name="sectionTemplate"></param>
        /// <param name="tablePropTypeList"></param>
        public CMSSPipeSupportType(string UID, CMSSPipeSupportTemplate sectionTemplate, SCSTablePropertyTypeCollection tablePropTypeList)
        {
            // sectionTemplate must not be null, because its ID is read immediately.
            _strID = UID;
            _strDisplayName = _strID;
            _template = sectionTemplate;
            _templateID = _template.ID;
            // For example, template "Std Clamp" with UID "A 1" gives "Std Clamp_A 1", and the next
            // line turns it into "Std_Clamp_A_1".
            _tableName = sectionTemplate.ID + "_" + UID; // Set table name to the template section name + _ + UID
            _tableName = _tableName.Replace(' ', '_');
            // Every template-based type gets this same fixed connection name.
            _connectionName = "PipeSupportDatabase";
            _masterTblPropertyTypeList = tablePropTypeList;
            _properties = new SCSTablePropertyCollection();
        }

        /// <summary>
        /// A unique ID of the pipe support type in the pipe support category
        /// </summary>
        [DataMember]
        public string ID
        {
            get { return _strID; }
            set { _strID = value; }
        }

        /// <summary>
        /// The display name used in the graphic  user interface 
        /// </summary>
        [DataMember]
        public string DisplayName
        {
            get { return _strDisplayName; }
            set { _strDisplayName = value; }
        }

        /// <summary>
        /// The description of the pipe support type
        /// </summary>
        [DataMember]
        public string Description
        {
            get { return _strDescription; }
            set { _strDescription = value; }
        }

        /// <summary>
        /// table name
        /// </summary>
        [DataMember]
        public string DBTableName
        {
            get { return _tableName; }
            set { _tableName = value; }
        }
        [DataMember]
        public string DBConnectionName
        {
            get { return _connectionName; }
            set { _connectionName = value; }
        }

        [DataMember]
        public string AssociatedMaterialTypeID
        {
            get { return _strMaterialTypeID; }
            set { _strMaterialTypeID = value; }
        }
        [DataMember]
        public string DefaultMaterialID
        {
            get { return _strDefaultMaterial; }
            set { _strDefaultMaterial = value; }
        }
        [DataMember]
        public string DesignationPattern
        {
            get { return _strDesignationPattern; }
            set { _strDesignationPattern = value; }
        }

        [DataMember]
        public List<string> ApplicableMaterials
        {
            get { return _applicableMaterials; }
            set { _applicableMaterials = value; }
        }

        [DataMember]
        public bool IsPublished
        {
            get { return _isPublished; }
            set { _isPublished = value; }
        }

        /// <summary>
        /// the template that defines this pipe support
        /// </summary>
        public CMSSPipeSupportTemplate Template
        {
            get { return _template; }
            // Assigning null clears the reference but keeps the previous TemplateID, so a
            // serialized copy still names the old template.
            set 
            {
                _template = value;
                if (_template != null)
                {
                    _templateID = _template.ID;
                }
            }
        }

        [DataMember]
        public string TemplateID
        {
            get { return _templateID; }
            set { _templateID = value; }
        }

        /// <summary>
        /// the extended properties of the pipe support
        /// </summary>
        [DataMember]
        public SCSTablePropertyCollection Properties
        {
            get { return _properties; }
            set { _properties = value; }
        }

        public SCSTableProperty this[string key]
        {
            get
            {
                // Returns null for a missing key instead of throwing, unlike the dictionary-based
                // indexers of the collections.
                if (_properties.ContainsKey(key))
                {
                    return _properties[key];
                }
                return null;
            }
        }

        [DataMember]
        public bool Persistent
        {
            get { return _bPersistent; }
            set { _bPersistent = value; }
        }

        [DataMember]
        public string SpecialCondition
        {
            get { return _specialCondition; }
            set { _specialCondition = value; }
        }
        /// <summary>
        /// Save the pipe support type to xml for Data transfer
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public XmlElement SaveToXml(XmlDocument doc)
        {
            XmlElement elementPipeFlangeType;
            XmlElement elementPropertyVal;

            // The element is created on doc but not appended to it; the caller places the returned
            // element.
            elementPipeFlangeType = doc.CreateElement("PipeSupportType");
            elementPipeFlangeType.SetAttribute("ID", _strID);

            // template
            elementPropertyVal = doc.CreateElement("Template");
            // Requires a template; with _template null this throws NullReferenceException.
            elementPropertyVal.InnerText = _template.ID;
            elementPipeFlangeType.AppendChild(elementPropertyVal);

            // table name
            elementPropertyVal = doc.CreateElement("DBTableName");
            elementPropertyVal.InnerText = _tableName;
            elementPipeFlangeType.AppendChild(elementPropertyVal);

            // DB COnnection
            elementPropertyVal = doc.CreateElement("DBConnection");
            elementPropertyVal.InnerText = _connectionName;
            elementPipeFlangeType.AppendChild(elementPropertyVal);

            // The ExtendedProperties element is written only when at least one property exists.
            if (_properties.Count > 0)
            {
                // export extended properties
                XmlElement elementExtPropertyCollection = doc.CreateElement("ExtendedProperties");
                elementPipeFlangeType.AppendChild(elementExtPropertyCollection);

                foreach (SCSTableProperty property in _properties.Values)
                {
                    // one element for each property
                    elementPropertyVal = doc.CreateElement(property.ID);
                    elementPropertyVal.InnerText = property.Type.ID;
                    elementExtPropertyCollection.AppendChild(elementPropertyVal);
                }
            }
            return elementPipeFlangeType;
        }

        /// <summary>
        /// add a property
        /// </summary>
        /// <param name="strTablePropertyType"></param>
        /// <param name="strValue"></param>
        public void AddProperty(string strTablePropertyType, string strValue)
        {
            SCSTablePropertyType tablePropertyType = null;
            // An unknown property type name is ignored: nothing is added and no error is raised.
            _masterTblPropertyTypeList.InnerCollection.TryGetValue(strTablePropertyType, out tablePropertyType);

            if (tablePropertyType != null)
            {
                SCSTableProperty property = null;
                // When strValue is among the type's available values, that shared value object is
                // stored; otherwise a new property with value "NA" for that type is stored. Either
                // way the key is the type's ID, so type "Finish" with an unlisted value stores an
                // "NA" property under "Finish".
                tablePropertyType.AvailableValues.InnerCollection.TryGetValue(strValue, out property);
                if (property != null)
                {
                    _properties.Add(property.Type.ID, property);
                }
                else
                {
                    property = new SCSTableProperty("NA", tablePropertyType);
                    _properties.Add(property.Type.ID, property);
                }
            }
        }

        /// <summary>
        /// ToString for Debug mode and data binding
        /// </summary>
        /// <returns>the display name as string</returns>
        public override string ToString()
        {
            return _strDisplayName;
        }

        /// <summary>
        /// Rewrites a condition by replacing each template property's DBID with its SqlFieldString.
        /// Properties with an empty SqlFieldString, or one equal to the DBID under a case-sensitive
        /// comparison, are skipped. Replacements build on one another in dictionary order, and each
        /// replaces every occurrence, including inside longer words.
        /// </summary>
        public string CustomizeCondition(string strCondition)
        {
            string strNewCondition = strCondition; // make a copy
            string strTempCondition = strCondition;
            string strFieldSqlString;
            // look for conversion table lookup
            foreach (SCSProperty property in _template.Properties.InnerCollection.Values)
            {
                strFieldSqlString = property.SqlFieldString;
                if (!string.IsNullOrEmpty(strFieldSqlString) && string.Compare(property.DBID, strFieldSqlString, false, CultureInfo.InvariantCulture) != 0)
                {
                    // For example, DBID "D" mapped to "Diam" turns "D > 5" into "Diam > 5", and
                    // also turns "DD" into "DiamDiam". A later property whose DBID is "Diam" would
                    // then rewrite that text again.
                    strTempCondition = strNewCondition.Replace(property.DBID, strFieldSqlString);
                    strNewCondition = strTempCondition;
                }
            }
            // strTempCondition equals strNewCondition after every replacement, so this is the
            // fully rewritten text, or the input unchanged if nothing matched.
            return strTempCondition;
        }

        /// <summary>
        /// Generate the selection String for a the fields separated by blank or comma
        /// </summary>
        /// <param name="strFields"></param>
        /// <returns></returns>
        public string GetFieldSelectionString(string strFields)
        {
            // Split never returns null or an empty array, so the null check below always passes
            // and fieldsList[0] exists; a null strFields throws before that point. Adjacent
            // separators, as in "A, B", produce an empty entry that is looked up like any other
            // name.
            StringBuilder sb = new StringBuilder();
            char[] delimiters = new char[] { ' ', ',' };
            string[] fieldsList = strFields.Split(delimiters);

            if (fieldsList != null)
            {
                // Only an exact "*" as the first token selects all DB-linked template properties;
                // a "*" anywhere else is treated as a field name.
                if (fieldsList[0] == "*")
                {
                    bool bFirst = true;
                    foreach (SCSProperty property in _template.Properties.InnerCollection.Values)
                    {
                        if (property.Attributes != null)
                        {
                            // A property contributes a column only if its attribute set is
                            // non-null and it passes CheckAttribute for DBLinkAttribute.
                            if (property.CheckAttribute(SCSProperty.DBLinkAttribute, null))
                            {
                                // bFirst places " , " between columns but never before the first
                                // column.
                                if (!bFirst)
                                {
                                    sb.Append(" , ");
                                }
                                sb.Append(property.GetFieldStringForSQL());
                                if (bFirst)
                                {
                                    bFirst = false;
                                }
                            }
                        }
                    }
                }
                else
                {
                    bool bFirst = true;
                    foreach (string field in fieldsList)
                    {
                        SCSProperty property = null;
                        // Names not found among the template properties are skipped silently.
                        _template.Properties.InnerCollection.TryGetValue(field, out property);
                        if (property != null)
                        {
                            if (property.Attributes != null)
                            {
                                if (property.CheckAttribute(SCSProperty.DBLinkAttribute, null))
                                {
                                    if (!bFirst)
                                    {
                                        sb.Append(" , ");
                                    }
                                    sb.Append(property.GetFieldStringForSQL());
                                    if (bFirst)
                                    {
                                        bFirst = false;
                                    }
                                }
                            }
                        }
                    }
                }
                // This suffix is always appended, even when no columns matched. "A,B" with both
                // properties linked gives "<A> , <B> , Obsolete, Published", and no matches give "
                // , Obsolete, Published".
                sb.Append(" , Obsolete, Published");
            }
            return sb.ToString();
        }

    }
}
