using System;
using System.Collections.Generic;
using System.Xml;
using System.Runtime.Serialization;
using System.Text;

namespace Bentley.Structural.PropertyCatalog.ServerData
{

    /// <summary>
    ///  SectionType for Shape Catalog
    ///  - container for Section Template extended for Steel Sections
    /// </summary>
    [DataContract]
    public class SCSSectionType
    {
        #region private variables and structures

        private string _strID;
        private string _strDisplayName;
        private string _strDescription;
        private SCSSectionTemplate _template;
        /// <summary>
        /// This ID is kept so a section type can be serialized without the template object. The
        /// Template setter keeps it in step whenever a non-null template is assigned.
        /// </summary>
        private string _templateID; //member only used in Database serialization
        private SCSTablePropertyTypeCollection _masterTblPropertyTypeList;
        private SCSTablePropertyCollection _properties = null;
        private string _tableName;
        private string _connectionName;
        private bool _isPublished;
        private bool _bPersistent = true;
        private string _specialCondition = string.Empty;
        private string _strMaterialTypeID = String.Empty;
        private string _strDefaultMaterial = String.Empty;
        private string _strDesignationPattern = String.Empty;

        private List<string> _applicableMaterials = new List<string>();

        #endregion

        /// <summary>
        /// Constructs Collection of special properties of section
        /// </summary>
        public SCSSectionType()
        {
            _properties = new SCSTablePropertyCollection();
        }

        /// <summary>
        /// Constructor of Collection of special properties of section
        /// </summary>
        /// <param name="UID">Unique Identifier</param>
        /// <param name="tblPropTypeList">TableProperty type list</param>
        public SCSSectionType(
            string UID,
            SCSTablePropertyTypeCollection tblPropTypeList)
        {
            _strID = UID;
            _strDisplayName = _strID;
            _template = null;
            _templateID = string.Empty;

            // This constructor has no template, so the table and connection names are empty and
            // _template is null. SaveToXml, CustomizeCondition and GetFieldSelectionString all
            // dereference the template.
            _tableName = "";
            _connectionName = "";

            _masterTblPropertyTypeList = tblPropTypeList;
            _properties = new SCSTablePropertyCollection();
        }

        /// <summary>
        /// Constructor of Collection of special properties of section
        /// </summary>
        /// <param name="UID">Unique Identifier</param>
        /// <param name="sectionTemplate">section template</param>
        public SCSSectionType(
            string UID,
            SCSSectionTemplate sectionTemplate,
            SCSTablePropertyTypeCollection tablePropTypeList)
        {
            _strID = UID;
            _strDisplayName = _strID;
            _template = sectionTemplate;
            // The template must not be null here, because its ID is read immediately.
            _templateID = _template.ID;

            // The table name is the template ID, an underscore and the UID, with spaces turned
            // into underscores. Template "Wide Flange" and UID "US W" give "Wide_Flange_US_W".
            _tableName = sectionTemplate.ID + "_" + UID;
            _tableName = _tableName.Replace(' ', '_');
            _connectionName = "SectionDatabase";

            _masterTblPropertyTypeList = tablePropTypeList;
            _properties = new SCSTablePropertyCollection();
        }

        #region Properties
        /// <summary>
        /// getter/setter for ID
        /// </summary>
        [DataMember]
        public string ID
        {
            get { return _strID; }
            set { _strID = value; }
        }

        /// <summary>
        /// getter/setter for DisplayName
        /// </summary>
        [DataMember]
        public string DisplayName
        {
            get { return _strDisplayName; }
            set { _strDisplayName = value; }
        }

        /// <summary>
        /// getter/setter for Description
        /// </summary>
        [DataMember]
        public string Description
        {
            get { return _strDescription; }
            set { _strDescription = value; }
        }

        /// <summary>
        /// getter/setter for DBTableName
        /// </summary>
        [DataMember]
        public string DBTableName
        {
            get { return _tableName; }
            set { _tableName = value; }
        }

        /// <summary>
        /// getter/setter for DBConnectionName
        /// </summary>
        [DataMember]
        public string DBConnectionName
        {
            get { return _connectionName; }
            set { _connectionName = value; }
        }

        /// <summary>
        /// getter/setter for PhysicalMaterialType
        /// </summary>
        [DataMember]
        public string AssociatedMaterialTypeID
        {
            get { return _strMaterialTypeID; }
            set { _strMaterialTypeID = value; }
        }

        /// <summary>
        /// getter/setter for default Physical Material in material type
        /// </summary>
        [DataMember]
        public string DefaultMaterialID
        {
            get { return _strDefaultMaterial; }
            set { _strDefaultMaterial = value; }
        }

        /// <summary>
        /// getter/setter for DesignationPattern
        /// </summary>
        [DataMember]
        public string DesignationPattern
        {
            get { return _strDesignationPattern; }
            set { _strDesignationPattern = value; }
        }

        /// <summary>
        /// getter/setter for ApplicableMaterials
        /// </summary>
        [DataMember]
        public List<string> ApplicableMaterials
        {
            get { return _applicableMaterials; }
            set { _applicableMaterials = value; }
        }

        /// <summary>
        /// getter/setter for IsPublished
        /// </summary>
        [DataMember]
        public bool IsPublished
        {
            get { return _isPublished; }
            set { _isPublished = value; }
        }

        #endregion

        #region SCS Exposed Properties
        /// <summary>
        /// getter/setter for Template
        /// </summary>
        public SCSSectionTemplate Template
        {
            get { return _template; }
            set
            {
                _template = value;
                // Assigning null clears the template but keeps the previous TemplateID, so the two
                // can differ afterwards.
                if (_template != null)
                {
                    _templateID = _template.ID;
                }
            }
        }

        /// <summary>
        /// getter/setter for TemplateID
        /// </summary>
        [DataMember]
        public string TemplateID
        {
            get { return _templateID; }
            set { _templateID = value; }
        }

        /// <summary>
        /// getter/setter for Properties
        /// </summary>
        [DataMember]
        public SCSTablePropertyCollection Properties
        {
            get { return _properties; }
            set { _properties = value; }
        } 
        #endregion

        /// <summary>
        /// gets SCSTableProperty by name
        /// </summary>
        /// <param name="key">SCSTableProperty name</param>
        public SCSTableProperty this[string key]
        {
            get
            {
                // Unlike the collection's own indexer, a missing key returns null here and does
                // not throw.
                if (_properties.ContainsKey(key))
                {
                    return _properties[key];
                }
                return null;
            }
        }

        /// <summary>
        /// getter/setter for persistence
        /// </summary>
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

        #region Utility Methods
        /// <summary>
        /// Save an XmlElement representing the structural type
        /// </summary>
        /// <param name="doc">the owner of XmlDocument</param>
        /// <returns>resulting element</returns>
        public XmlElement SaveToXml(XmlDocument doc)
        {
            XmlElement xmlStructuralType = doc.CreateElement("SectionType");
            xmlStructuralType.SetAttribute("ID", _strID);

            XmlElement xmlTemp = doc.CreateElement("Template");
            // This dereferences the template, so a section type built without one cannot be saved.
            xmlTemp.InnerText = _template.ID;
            xmlStructuralType.AppendChild(xmlTemp);

            xmlTemp = doc.CreateElement("DBTableName");
            xmlTemp.InnerText = _tableName;
            xmlStructuralType.AppendChild(xmlTemp);

            xmlTemp = doc.CreateElement("DBConnection");
            xmlTemp.InnerText = _connectionName;
            xmlStructuralType.AppendChild(xmlTemp);

            if (_properties.Count > 0)
            {
                // The ExtendedProperties element is written only when at least one property
                // exists.
                xmlTemp = doc.CreateElement("ExtendedProperties");
                xmlStructuralType.AppendChild(xmlTemp);

                foreach (SCSTableProperty prop in _properties.Values)
                {
                    // Each property's ID is used as the XML element name. It must therefore be a
                    // valid XML name, or CreateElement throws.
                    XmlElement xmlProp = doc.CreateElement(prop.ID);
                    xmlProp.InnerText = prop.Type.ID;
                    xmlTemp.AppendChild(xmlProp);
                }
            }
            return xmlStructuralType;
        }

        /// <summary>
        /// adds a SCSTableProperty case insensitively
        /// </summary>
        /// <param name="strTablePropertyType">key to table Property to be added</param>
        /// <param name="strValue">value of the property type</param>
        public void AddProperty(string strTablePropertyType, string strValue)
        {
            SCSTablePropertyType tempPropTypeHandler = null;
            // Type lookup uses the dictionary's default comparer. An unknown type name adds
            // nothing and does not report it.
            _masterTblPropertyTypeList.InnerCollection.TryGetValue(strTablePropertyType, out tempPropTypeHandler);

            if (tempPropTypeHandler != null)
            {
                SCSTableProperty tempPropHandler = null;
                tempPropTypeHandler.AvailableValues.InnerCollection.TryGetValue(strValue, out tempPropHandler);

                if (tempPropHandler != null)
                {
                    // Properties are keyed by type ID, so each type can appear only once. Adding a
                    // second value for the same type makes Dictionary.Add throw.
                    _properties.Add(tempPropHandler.Type.ID, tempPropHandler);
                }
                else
                {
                    // A value not in the type's available list is stored as a new property with ID
                    // "NA" under that type. The requested value is not kept.
                    tempPropHandler = new SCSTableProperty("NA", tempPropTypeHandler);
                    _properties.Add(tempPropHandler.Type.ID, tempPropHandler);
                }
            }
        }
        #endregion

        #region ToString Method

        public override string ToString()
        {
            return _strDisplayName;
        }
        #endregion

        /// <summary>
        /// Turns a condition given in terms of Progress property IDs into a condition
        /// usable for the template section table
        /// </summary>
        /// <param name="strCondition">The condition in terms of template properties</param>
        /// <returns>The condition modified in terms of section table properties</returns>
        public String CustomizeCondition(String strCondition)
        {
            string tempCondition = strCondition;
            string oldCondition = strCondition;

            foreach (SCSProperty p in this._template.Properties.InnerCollection.Values)
            {
                string id = p.SqlFieldString;
                // Only properties whose SQL field string is non-empty and differs from the DB ID
                // by an ordinal, case-sensitive comparison cause a rewrite.
                if (!string.IsNullOrEmpty(id) && string.Compare(p.DBID, id, false, System.Globalization.CultureInfo.InvariantCulture) != 0)
                {
                    // This is a plain substring replace applied in dictionary order. A DB ID that
                    // is contained in another ID, or in a replacement made earlier, will also be
                    // rewritten.
                    tempCondition = oldCondition.Replace(p.DBID, id);
                    oldCondition = tempCondition;
                }
            }
            return tempCondition;
        }

        /// <summary>
        /// Turns a field selection list given in terms of Progress property names into
        /// a field selection string usable for the template section table
        /// </summary>        
        public string GetFieldSelectionString(String strFields)
        {
            System.Text.StringBuilder sb = new StringBuilder();
            // Splitting on both space and comma leaves empty entries for "a, b". These find no
            // property and are skipped.
            string[] fields = strFields.Split(new char[] { ' ', ',' });

            if (fields != null)
            {
                // A leading "*" selects every DB-linked template property, and any names after it
                // are ignored.
                if (fields[0] == "*")
                {
                    bool bFirst = true;
                    foreach (SCSProperty p in this._template.Properties.InnerCollection.Values)
                    {
                        if (p.Attributes != null && p.CheckAttribute(SCSProperty.DBLinkAttribute))
                        {
                            if (!bFirst)
                            {
                                // The separator goes before every field except the first, so there
                                // is no leading or trailing " , ".
                                sb.Append(" , ");
                            }
                            sb.Append(p.GetFieldStringForSQL());
                            if (bFirst)
                            {
                                bFirst = false;
                            }
                        }
                    }
                }
                //specific fields
                else
                {
                    bool bFirst = true;
                    foreach (string s in fields)
                    {
                        SCSProperty tempPropHandle = null;
                        _template.Properties.InnerCollection.TryGetValue(s, out tempPropHandle);
                        // Requested names that are not template properties, or that have no DB
                        // link attribute, are dropped without notice.
                        if (tempPropHandle != null && tempPropHandle.Attributes != null && tempPropHandle.CheckAttribute(SCSProperty.DBLinkAttribute))
                        {
                            if (!bFirst)
                            {
                                sb.Append(" , ");
                            }
                            sb.Append(tempPropHandle.GetFieldStringForSQL());
                            if (bFirst)
                            {
                                bFirst = false;
                            }
                        }
                    }
                }
                // REC_ID, Obsolete and Published are always added. With no matching fields the
                // result is "REC_ID , Obsolete, Published".
                sb.Insert(0, sb.Length > 0 ? "REC_ID," : "REC_ID");
                sb.Append(" , Obsolete, Published");
            }

            return sb.ToString();
        }
    }
}

namespace Bentley.Structural.PropertyCatalog.ServerData
{

    /// <summary>
    /// SectionType collection of SCSSectionType
    /// </summary>
    [DataContract]
    public class SCSSectionTypeCollection : ISCSTrackable
    {
        #region variables
        private bool _bModified = false;
        private bool _bLockEvent = false;
        private OnModified OnModifiedDelegate;
        private OnBeforeRemove OnBeforeRemoveDelegate;
        private SCSSectionTemplateCollection _templates;
        private SCSTablePropertyTypeCollection _tblPropertyTypeList;
        private SCSMaterialTypeCollection _materialTypeList;

        [DataMember]
        internal Dictionary<string, SCSSectionType> InnerCollection = new Dictionary<string, SCSSectionType>();
        #endregion


        /// <summary>
        ///  Constuctor for collection of SectionTypes
        /// </summary>
        /// <param name="callback1">Event notifier when item is added</param>
        /// <param name="callback2">Event notifier before item is removed</param>
        public SCSSectionTypeCollection(
            SCSSectionTemplateCollection templates,
            SCSMaterialTypeCollection materialTypeList,
            SCSTablePropertyTypeCollection tblPropertyTypeList,
            OnModified callback1,
            OnBeforeRemove callback2)
        {
            _templates = templates;
            _tblPropertyTypeList = tblPropertyTypeList;
            _materialTypeList = materialTypeList;
            OnModifiedDelegate = callback1;
            OnBeforeRemoveDelegate = callback2;
        }

        /// <summary>
        /// Adds SectionType to SectionTypeCollection if ID does not exist
        /// </summary>
        /// <param name="name"> Unique identifier of SectionType to Add</param>
        /// <param name="templateID"> Section template the SectionType derives from</param> 
        /// <param name="materialType">Material type of SectionType</param>
        public SCSSectionType Add(string name, string templateID, string materialType)
        {
            //don't allow duplicates
            if (ContainsKey(name))
            {
                // A duplicate name returns null and does not throw. The material type argument is
                // not used.
                return null;
            }

            // The template ID must exist in the template collection, or the indexer throws before
            // anything is added.
            SCSSectionType newSectionType = new SCSSectionType(name, _templates[templateID], _tblPropertyTypeList);
            Add(name, newSectionType);

            return newSectionType;
        }

        #region Collection Methods
        /// <summary>
        /// getter for collection values
        /// </summary>
        public Dictionary<string, SCSSectionType>.ValueCollection Values
        {
            get { return InnerCollection.Values; }
        }

        /// <summary>
        /// getter for collection keys
        /// </summary>
        public Dictionary<string, SCSSectionType>.KeyCollection Keys
        {
            get { return InnerCollection.Keys; }
        }

        /// <summary>
        /// Add a key value pair to collection
        /// </summary>
        /// <param name="strKey">key of new pair</param>
        /// <param name="p">value of new pair</param>
        public void Add(string strKey, SCSSectionType p)
        {
            InnerCollection.Add(strKey, p);
        }

        /// <summary>
        /// checks if key is present in collection
        /// </summary>
        /// <param name="strKey">key of pair</param>
        /// <returns>present or not</returns>
        public bool ContainsKey(string strKey)
        {
            return InnerCollection.ContainsKey(strKey);
        }

        /// <summary>
        /// index based on key
        /// </summary>
        /// <param name="strKey">key into collection</param>
        /// <returns>stored value</returns>
        public SCSSectionType this[string strKey]
        {
            get { return InnerCollection[strKey]; }
        }

        /// <summary>
        /// count property
        /// </summary>
        public int Count
        {
            get { return InnerCollection.Count; }
        } 
        #endregion

        #region ITrackable Members

        /// <summary>
        /// checks if collection has been modified
        /// </summary>
        public bool IsModified()
        {
            return _bModified;
        }

        /// <summary>
        /// set the modified flag
        /// </summary>
        public void SetModified(bool Modified)
        {
            if (!_bLockEvent && _bModified && !Modified && OnModifiedDelegate != null)
            {
                OnModifiedDelegate.Invoke((int)SCSSectionTypeCollectionChangeOperations.Reset, "");
            }

            _bModified = Modified;
        }

        /// <summary>
        /// Prevent OnChangeNotification being sent when this collection is changed
        /// </summary>
        public void LockAllNotification()
        {
            _bLockEvent = true;
        }

        /// <summary>
        /// Re-enable OnChangeNotification being sent when type or this collection is changed
        /// </summary>
        public void UnLockAllNotification()
        {
            _bLockEvent = false;
        }

        /// <summary>
        /// Makes the collection empty
        /// </summary>
        public void Clear()
        {
            InnerCollection.Clear();
        }

        #endregion

        #region Delegates
        /// <summary>
        /// Event notifier delegate when item is modified
        /// </summary>
        /// <param name="iOperation">identifier for operation</param>
        /// <param name="sID">identifier of the modified item</param>
        public delegate void OnModified(int iOperation, string sID);

        /// <summary>
        /// Event notifier delegate before item is removed
        /// </summary>
        public delegate void OnBeforeRemove();
        #endregion
    }
}
