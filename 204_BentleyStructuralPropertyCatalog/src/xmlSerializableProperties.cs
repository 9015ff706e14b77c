/*
 * Defines catalog entries for antenna types and pipe supports (types, masters, templates and their
 * keyed collections) for use with DataContract serialization, plus a database wrapper that loads a
 * driver assembly and runs queries through it. Each collection wraps a Dictionary keyed by ID and
 * keeps a modified flag whose clearing, from true to false, raises its OnModified callback unless
 * notifications are locked. A pipe support type is bound to a template whose properties drive its
 * SQL: CustomizeCondition rewrites property DB IDs into SQL field strings, and
 * GetFieldSelectionString builds a select list from DB-linked properties. SCSDatabase is built by
 * CreateFromXml, which normalizes the connection string and loads the driver, and every query then
 * goes through that driver.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Reflection;

using System.Data;


using Bentley.Structural.PropertyCatalog.DBDriver;
using System.Runtime.CompilerServices;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
    #region PropertyCatalog
    #region AntennaCatalog

    /// <summary>
    /// Only InnerCollection is a data member. DataContractSerializer runs no constructors or field
    /// initializers, so after deserialization the templates, the property-type list and both
    /// callbacks are null.
    /// </summary>
    [DataContract]
    public class CMSSAntennaTypeCollection : ISCSTrackable
    {
        #region ISCSTrackable Members
        /// <summary>
        /// Records state only. A notification is raised on the true-to-false change in SetModified,
        /// never on setting it to true.
        /// </summary>
        private bool _bModified = false;
        /// <summary>
        /// While true, SetModified still updates _bModified but raises no callback. A change made
        /// during the lock is not replayed by UnLockAllNotification.
        /// </summary>
        private bool _bLockEvent = false;
        public delegate void OnModified(int iOperation, string sID);
        /// <summary>
        /// Called by SetModified with ON_ALL and an empty ID, so listeners learn only that the
        /// whole collection changed.
        /// </summary>
        private OnModified OnModifiedDelegate = null;
        public delegate void OnBeforeRemove();
        private OnBeforeRemove OnBeforeRemoveDelegate = null;

        #endregion

        #region Private Data Member
        /// <summary>
        /// Read by Add(name, templateID) to find the template. It stays null when the callback
        /// constructor is used.
        /// </summary>
        private CMSSAntennaTemplateCollection _templates = null;
        private SCSTablePropertyTypeCollection _tblPropertyTypeList = null;
        #endregion

        #region public Data interface

        //note that creating a new interface necessitates duplicating code
        // because a deep copy is performed on the loaded xml
        // for compatibilty with previous versions
        // the datamember can be changed but class MAY NOT

        [DataMember]
        public Dictionary<string, CMSSAntennaType> InnerCollection = new Dictionary<string, CMSSAntennaType>();

        public Dictionary<String, CMSSAntennaType>.ValueCollection Values
        {
            get
            {
                return InnerCollection.Values;
            }
        }
        public Dictionary<String, CMSSAntennaType>.KeyCollection Keys
        {
            get
            {
                return InnerCollection.Keys;
            }
        }
        /// <summary>
        /// Dictionary.Add throws ArgumentException on a duplicate key, so call ContainsKey first
        /// when the name may already exist.
        /// </summary>
        public void Add(String strKey, CMSSAntennaType p)
        {
            InnerCollection.Add(strKey, p);
        }
        public bool ContainsKey(String strKey)
        {
            return InnerCollection.ContainsKey(strKey);
        }
        /// <summary>
        /// Throws KeyNotFoundException for an unknown key.
        /// </summary>
        public CMSSAntennaType this[String strKey]
        {
            get
            {
                return InnerCollection[strKey];
            }
        }
        public int Count
        {
            get
            {
                return InnerCollection.Count;
            }
        }
        #endregion 

        #region Constructor
        /// <summary>
        /// Leaves both callbacks null, so SetModified on an instance built here never notifies
        /// anyone.
        /// </summary>
        public CMSSAntennaTypeCollection(CMSSAntennaTemplateCollection templates,
                                        SCSTablePropertyTypeCollection tblPropertyTypeList)
        {
            _templates = templates;
            _tblPropertyTypeList = tblPropertyTypeList;
        }

        /// <summary>
        /// Leaves the templates and the property-type list null, so Add(name, templateID) needs an
        /// instance made with the other constructor.
        /// </summary>
        public CMSSAntennaTypeCollection(OnModified callback1, OnBeforeRemove callback2)
        {
            OnModifiedDelegate = callback1;
            OnBeforeRemoveDelegate = callback2;
        }
        #endregion
        #region Public methods

        /// <summary>
        /// Returns null when the name is already a key. Otherwise it builds a type from the
        /// template found under templateID and the shared property-type list, and returns it to the
        /// caller.
        /// </summary>
        public CMSSAntennaType Add(string name, string templateID)
        {
            if (ContainsKey(name) == true)     //this section already exist.
                return null;

            else
            {
                return new CMSSAntennaType(name, _templates[templateID], _tblPropertyTypeList);
            }
        }

        public bool IsModified()
        {
            return _bModified;
        }

        /// <summary>
        /// Example: the flag is true and nothing is locked, so SetModified(false) calls the
        /// callback with ON_ALL and "", then stores false. SetModified(true) and a false-to-false
        /// call never notify.
        /// </summary>
        public void SetModified(bool Modified)
        {
            // if this used to be modified and is now not, when notifcation is required
            if (!_bLockEvent && _bModified == true && Modified == false)
            {
                if (OnModifiedDelegate != null)
                    OnModifiedDelegate((int)OnOperation.ON_ALL, "");
            }
            _bModified = Modified;
        }

        public void LockAllNotification()
        {
            _bLockEvent = true;
        }

        public void UnLockAllNotification()
        {
            _bLockEvent = false;
        }


        /// <summary>
        /// Removes entries only. The modified flag is left as it is and no callback fires.
        /// </summary>
        public void Clear()
        {
            InnerCollection.Clear();
        }

        #endregion
    }
    #endregion // CMSSAntennaTypeCollection

    #region Pipe Support Catalog



    /// <summary>
    /// A named pipe support entry bound to a template. It carries its own database table and
    /// connection names and a set of extended table properties keyed by property type.
    /// </summary>
    [DataContract]
    public class CMSSPipeSupportType
    {
        private string _strID;
        private string _strDisplayName;
        private string _strDescription;
        /// <summary>
        /// Field initializers do not run under DataContractSerializer, so if Persistent is missing
        /// from the stored data it comes back false, not true.
        /// </summary>
        private bool _bPersistent = true;
        private string _specialCondition = string.Empty;
        private string _strMaterialTypeID = string.Empty;
        private string _strDefaultMaterial = string.Empty;
        private string _strDesignationPattern = string.Empty;
        private List<string> _applicableMaterials = new List<string>();



        /// <summary>
        /// Not a data member, so only TemplateID survives serialization. Template must be set again
        /// before SaveToXml, CustomizeCondition or GetFieldSelectionString, which all read it.
        /// </summary>
        private CMSSPipeSupportTemplate _template;
        private String _templateID;
        /// <summary>
        /// Source of property types for AddProperty. It is not serialized, and it is null when the
        /// parameterless constructor is used.
        /// </summary>
        private SCSTablePropertyTypeCollection _masterTblPropertyTypeList;
        private SCSTablePropertyCollection _properties;
        private String _tableName;
        private String _connectionName;

        private bool _isPublished;

        /// <summary>
        /// Sets up only an empty property collection. The ID, template, table, connection and
        /// master property-type list stay unset.
        /// </summary>
        public CMSSPipeSupportType()
        {
            _properties = new SCSTablePropertyCollection();
        }

        /// <summary>
        /// Builds an entry with no template: TemplateID and the table and connection names are
        /// empty.
        /// </summary>
        public CMSSPipeSupportType(String UID, SCSTablePropertyTypeCollection tblPropTypeList)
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
        /// Derives the table name from the template ID and UID. Example: template "Clamp" and UID
        /// "Type A" give "Clamp_Type A", which becomes "Clamp_Type_A" once spaces, including any in
        /// the template ID, turn into underscores. sectionTemplate must not be null, since its ID
        /// is read at once.
        /// </summary>
        public CMSSPipeSupportType(String UID, CMSSPipeSupportTemplate sectionTemplate,
                                    SCSTablePropertyTypeCollection tablePropTypeList)
        {
            _strID = UID;
            _strDisplayName = _strID;
            _template = sectionTemplate;
            _templateID = _template.ID;
            _tableName = sectionTemplate.ID + "_" + UID;
            _tableName = _tableName.Replace(' ', '_');
            _connectionName = "PipeSupportDatabase";
            _masterTblPropertyTypeList = tablePropTypeList;
            _properties = new SCSTablePropertyCollection();
        }

        #region Public Data Interface
        [DataMember]
        public String ID
        {
            get { return _strID; }
            set { _strID = value; }
        }

        [DataMember]
        public String DisplayName
        {
            get { return _strDisplayName; }
            set { _strDisplayName = value; }
        }

        [DataMember]
        public String Description
        {
            get { return _strDescription; }
            set { _strDescription = value; }
        }

        [DataMember]
        public String DBTableName
        {
            get { return _tableName; }
            set { _tableName = value; }
        }

        [DataMember]
        public String DBConnectionName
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
        /// Setting a template also copies its ID into TemplateID, while setting null keeps the
        /// previous TemplateID. Setting TemplateID never changes Template.
        /// </summary>
        public CMSSPipeSupportTemplate Template
        {
            get { return _template; }
            set
            {
                _template = value;
                if (_template != null)
                    _templateID = _template.ID;
            }
        }

        [DataMember]
        public String TemplateID
        {
            get { return _templateID; }
            set { _templateID = value; }
        }

        [DataMember]
        public SCSTablePropertyCollection Properties
        {
            get { return _properties; }
            set { _properties = value; }
        }

        /// <summary>
        /// Unlike the collection indexers, this returns null for an unknown key instead of
        /// throwing.
        /// </summary>
        public SCSTableProperty this[String key]
        {
            get
            {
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
        #endregion

        /// <summary>
        /// Writes a PipeSupportType element with an ID attribute and Template, DBTableName and
        /// DBConnection children. An ExtendedProperties child is added only when properties exist;
        /// each of its children is named after the property ID and holds the property type ID.
        /// XmlDocument.CreateElement throws XmlException when a property ID is not a valid XML
        /// name.
        /// </summary>
        public XmlElement SaveToXml(XmlDocument doc)
        {
            XmlElement pipeSupportElt = doc.CreateElement("PipeSupportType");
            pipeSupportElt.SetAttribute("ID", _strID);

            XmlElement child = doc.CreateElement("Template");
            child.InnerText = _template.ID;
            pipeSupportElt.AppendChild(child);

            child = doc.CreateElement("DBTableName");
            child.InnerText = _tableName;
            pipeSupportElt.AppendChild(child);

            child = doc.CreateElement("DBConnection");
            child.InnerText = _connectionName;
            pipeSupportElt.AppendChild(child);

            if (_properties.Count > 0)
            {
                child = doc.CreateElement("ExtendedProperties");
                pipeSupportElt.AppendChild(child);

                foreach (SCSTableProperty p in _properties.Values)
                {
                    XmlElement propElt = doc.CreateElement(p.ID);
                    propElt.InnerText = p.Type.ID;
                    child.AppendChild(propElt);
                }
            }
            return pipeSupportElt;
        }

        /// <summary>
        /// Looks up the property type by name in the master list and does nothing when the type is
        /// unknown. If strValue is one of the type's available values, that entry is stored;
        /// otherwise a new property is built from "NA" and the type. Either way the key is the type
        /// ID, so each type takes at most one entry.
        /// </summary>
        public void AddProperty(String strTablePropertyType, String strValue)
        {
            SCSTablePropertyType val = null;
            _masterTblPropertyTypeList.InnerCollection.TryGetValue(strTablePropertyType, out val);
            if (val != null)
            {
                SCSTableProperty p = null;
                val.AvailableValues.InnerCollection.TryGetValue(strValue, out p);
                if (p != null)
                {
                    _properties.Add(p.Type.ID, p);
                }
                else
                {
                    p = new SCSTableProperty("NA", val);
                    _properties.Add(p.Type.ID, p);
                }
            }
        }

        public override string ToString()
        {
            return _strDisplayName;
        }

        /// <summary>
        /// Rewrites a condition by replacing each template property's DBID with its SqlFieldString,
        /// for properties that have one differing from the DBID. Each replacement runs on the
        /// result of the one before it, in template dictionary order. Example: DBID "D" with SQL
        /// string "tbl.D" turns "D &gt; 5" into "tbl.D &gt; 5". Because string.Replace hits every
        /// ordinal occurrence, "DW" would become "tbl.DW" too.
        /// </summary>
        public string CustomizeCondition(string strCondition)
        {
            string intialString = strCondition;
            string finalString = strCondition;
            foreach (SCSProperty prop in _template.Properties.InnerCollection.Values)
            {
                string strSQLFieldString = prop.SqlFieldString;
                if (!string.IsNullOrEmpty(strSQLFieldString))
                {
                    // A culture-aware, case-sensitive comparison, so a SqlFieldString that differs
                    // from the DBID only in letter case still triggers a replacement.
                    if (string.Compare(prop.DBID, strSQLFieldString, false, System.Globalization.CultureInfo.InvariantCulture) != 0)
                    {
                        finalString = intialString.Replace(prop.DBID, strSQLFieldString);
                        intialString = finalString;
                    }
                }
            }
            return finalString;
        }

        /// <summary>
        /// Returns a comma-separated select list of the SQL field strings of DB-linked template
        /// properties, always ending with the Obsolete and Published columns. It needs Template to
        /// be set.
        /// </summary>
        public string GetFieldSelectionString(string strFields)
        {
            System.Text.StringBuilder selectString = new System.Text.StringBuilder();
            // Splits on both spaces and commas, so "Width, Depth" yields "Width", an empty entry,
            // then "Depth".
            string[] eachfield = strFields.Split(' ', ',');
            if (eachfield != null)
            {
                // A "*" in first position selects every DB-linked template property in dictionary
                // order, and any tokens after it are ignored.
                if (eachfield[0] == "*")
                {
                    // Stays true until the first field is written, so " , " goes only between
                    // fields and never before the first.
                    bool bLast = true;
                    foreach (SCSProperty prop in _template.Properties.InnerCollection.Values)
                    {
                        if (prop.Attributes != null)
                            if (prop.CheckAttribute(SCSProperty.DBLinkAttribute, null))
                            {
                                if (!bLast)
                                {
                                    selectString.Append(" , ");
                                }
                                selectString.Append(prop.GetFieldStringForSQL());
                                if (bLast)
                                {
                                    bLast = false;
                                }
                            }
                    }
                }
                else
                {
                    // Named fields keep the order of the request. Names not in the template and
                    // properties without the DB link attribute are skipped silently, and a name
                    // given twice is written twice.
                    bool bLast = true;
                    foreach (String xfield in eachfield)
                    {
                        SCSProperty prop = null;
                        _template.Properties.InnerCollection.TryGetValue(xfield, out prop);
                        if (prop != null)
                            if (prop.Attributes != null)
                                if (prop.CheckAttribute(SCSProperty.DBLinkAttribute, null))
                                {
                                    if (!bLast)
                                    {
                                        selectString.Append(" , ");
                                    }
                                    selectString.Append(prop.GetFieldStringForSQL());
                                    if (bLast)
                                    {
                                        bLast = false;
                                    }
                                }
                    }
                }
                // Added on both paths. Example: "Width, Depth" with both DB-linked gives "<Width
                // field> , <Depth field> , Obsolete, Published".
                selectString.Append(" , Obsolete, Published");
            }
            return selectString.ToString();
        }
    }


    /// <summary>
    /// Keyed collection of pipe support types. Its three-argument Add creates a type from a
    /// template and also stores it.
    /// </summary>
    [DataContract]
    public class CMSSPipeSupportTypeCollection : ISCSTrackable
    {


        private bool _bModified = false;
        private bool _bLockEvent = false;

        public delegate void OnModified(int iOperation, String sID);
        public delegate void OnBeforeRemove();

        private OnModified OnModifiedDelegate = null;
        private OnBeforeRemove OnBeforeRemoveDelegate = null;
        private CMSSPipeSupportTemplateCollection _templates = null;
        private SCSTablePropertyTypeCollection _tblPropertyTypeList = null;
        private SCSMaterialTypeCollection _materialTypeList = null;

        /// <summary>
        /// The only data member. After deserialization the templates, both lists and both callbacks
        /// are null, so the template-based Add cannot be used until the collection is rebuilt
        /// through the constructor.
        /// </summary>
        [DataMember]
        internal Dictionary<string, CMSSPipeSupportType> InnerCollection = new Dictionary<string, CMSSPipeSupportType>();

        public CMSSPipeSupportTypeCollection(CMSSPipeSupportTemplateCollection templates, SCSMaterialTypeCollection materialTypeList, SCSTablePropertyTypeCollection tblPropertyTypeList, OnModified callback1, OnBeforeRemove callback2)
        {
            _templates = templates;
            _tblPropertyTypeList = tblPropertyTypeList;
            _materialTypeList = materialTypeList;
            OnModifiedDelegate = callback1;
            OnBeforeRemoveDelegate = callback2;
        }
        /// <summary>
        /// Returns null when the name is already a key. Otherwise it builds a type from the
        /// template under templateID, where an unknown ID throws KeyNotFoundException from the
        /// template collection's indexer, stores it under name and returns it.
        /// </summary>
        public CMSSPipeSupportType Add(string name, string templateID, string materialType)
        {
            if (ContainsKey(name) == true)     //this section already exist.
                return null;

            else
            {
                CMSSPipeSupportType newPipeSupport = new CMSSPipeSupportType(name, _templates[templateID], _tblPropertyTypeList);

                //Add CMSSPipeSupportType because it's new crated here.
                Add(name, newPipeSupport);

                return newPipeSupport;
            }
        }

        public Dictionary<String, CMSSPipeSupportType>.ValueCollection Values
        {
            get
            {
                return InnerCollection.Values;
            }
        }
        public Dictionary<String, CMSSPipeSupportType>.KeyCollection Keys
        {
            get
            {
                return InnerCollection.Keys;
            }
        }
        /// <summary>
        /// Throws ArgumentException on a duplicate key. The template-based Add avoids this by
        /// testing ContainsKey first.
        /// </summary>
        public void Add(String strKey, CMSSPipeSupportType p)
        {
            InnerCollection.Add(strKey, p);
        }
        public bool ContainsKey(String strKey)
        {
            return InnerCollection.ContainsKey(strKey);
        }
        /// <summary>
        /// Throws KeyNotFoundException for an unknown key.
        /// </summary>
        public CMSSPipeSupportType this[String strKey]
        {
            get
            {
                return InnerCollection[strKey];
            }
        }
        public int Count
        {
            get
            {
                return InnerCollection.Count;
            }
        }


        #region ISCSTrackable Members

        public bool IsModified()
        {
            return _bModified;
        }

        /// <summary>
        /// Notifies only on a true-to-false change while unlocked, passing ON_ALL and an empty ID.
        /// </summary>
        public void SetModified(bool Modified)
        {
            // if this used to be modified and is now not, when notifcation is required
            if (!_bLockEvent && _bModified == true && Modified == false)
            {
                if (OnModifiedDelegate != null)
                    OnModifiedDelegate((int)OnOperation.ON_ALL, "");
            }
            _bModified = Modified;
        }

        public void LockAllNotification()
        {
            _bLockEvent = true;
        }

        public void UnLockAllNotification()
        {
            _bLockEvent = false;
        }

        #endregion

        /// <summary>
        /// Removes entries only. The modified flag is left unchanged and no callback fires.
        /// </summary>
        public void Clear()
        {
            InnerCollection.Clear();
        }

    }


    /// <summary>
    /// Keyed collection of pipe support masters. Unlike the other collections here, its indexer can
    /// also write.
    /// </summary>
    [DataContract]
    public class CMSSPipeSupportMasterCollection : ISCSTrackable
    {
        private bool _bModified = false;
        private bool _bLockEvent = false;

        public delegate void OnModified(int iOperation, String sID);
        public delegate void OnBeforeRemove();

        private OnModified OnModifiedDelegate = null;
        private OnBeforeRemove OnBeforeRemoveDelegate = null;

        [DataMember]
        internal Dictionary<string, CMSSPipeSupportMaster> InnerCollection = new Dictionary<string, CMSSPipeSupportMaster>();

        /// <summary>
        /// No callbacks, so SetModified on this instance never notifies.
        /// </summary>
        public CMSSPipeSupportMasterCollection()
        {
            OnModifiedDelegate = null;
            OnBeforeRemoveDelegate = null;
        }

        public CMSSPipeSupportMasterCollection(OnModified callback1, OnBeforeRemove callback2)
        {
            OnModifiedDelegate = callback1;
            OnBeforeRemoveDelegate = callback2;
        }

        #region ISCSTrackable Members

        public bool IsModified()
        {
            return _bModified;
        }

        /// <summary>
        /// Same rule as the other collections: a callback fires only when the flag goes from true
        /// to false while notifications are unlocked.
        /// </summary>
        public void SetModified(bool Modified)
        {
            // if this used to be modified and is now not, when notifcation is required
            if (!_bLockEvent && _bModified == true && Modified == false)
            {
                if (OnModifiedDelegate != null)
                    OnModifiedDelegate((int)OnOperation.ON_ALL, "");
            }
            _bModified = Modified;
        }

        public void LockAllNotification()
        {
            _bLockEvent = true;
        }

        public void UnLockAllNotification()
        {
            _bLockEvent = false;
        }

        #endregion

        public Dictionary<String, CMSSPipeSupportMaster>.ValueCollection Values
        {
            get
            {
                return InnerCollection.Values;
            }
        }

        public Dictionary<String, CMSSPipeSupportMaster>.KeyCollection Keys
        {
            get
            {
                return InnerCollection.Keys;
            }
        }
        public void Add(String strKey, CMSSPipeSupportMaster p)
        {
            InnerCollection.Add(strKey, p);
        }

        public bool ContainsKey(String strKey)
        {
            return InnerCollection.ContainsKey(strKey);
        }

        /// <summary>
        /// The setter inserts a new key or replaces an existing one without throwing, unlike Add.
        /// The getter throws KeyNotFoundException for an unknown key.
        /// </summary>
        public CMSSPipeSupportMaster this[String strKey]
        {
            get
            {
                return InnerCollection[strKey];
            }
            set
            {
                InnerCollection[strKey] = value;
            }
        }

        public int Count
        {
            get
            {
                return InnerCollection.Count;
            }
        }

        /// <summary>
        /// Returns false when no master has that ID. Otherwise it hands the template ID to the
        /// master and returns true, even when the master already listed that ID and nothing was
        /// added.
        /// </summary>
        public bool UpdatePipeSupportTemplateList(string strPipeSupportMasterID, string strTemplateID)
        {
            CMSSPipeSupportMaster pipeSupport = null;
            InnerCollection.TryGetValue(strPipeSupportMasterID, out pipeSupport);
            if (pipeSupport != null)
            {
                pipeSupport.AddTemplateID(strTemplateID);
                return true;
            }
            return false;
        }

        public void Clear()
        {
            InnerCollection.Clear();
        }
    }


    /// <summary>
    /// A master pipe support entry with descriptive fields, its own properties, a parent ID and a
    /// list of template IDs.
    /// </summary>
    [DataContract]
    public class CMSSPipeSupportMaster
    {
        private String _strID;
        private String _strDescription;
        private String _strDisplayName;
        private String _strDefaultTemplate;

        private SCSPropertyCollection _properties;
        //node: to be deprecated.
        private List<string> _sectionTemplateIDList = new List<string>();

        private bool _isPublished;
        private bool _isColdFormed;

        //added parentshap id to match graoup structure
        private string _strParentID = string.Empty;
        #region Public Data Interface

        public CMSSPipeSupportMaster()
        {
            _isColdFormed = false;
            _properties = new SCSPropertyCollection();
        }

        public CMSSPipeSupportMaster(bool bColdFormed)
        {
            _isColdFormed = bColdFormed;
            _properties = new SCSPropertyCollection();
        }

        [DataMember]
        public String ID
        {
            get { return _strID; }
            set { _strID = value; }
        }

        [DataMember]
        public string DisplayName
        {
            get { return _strDisplayName; }
            set { _strDisplayName = value; }
        }

        [DataMember]
        public String Description
        {
            get { return _strDescription; }
            set { _strDescription = value; }
        }


        [DataMember]

        public String DefaultTemplate
        {
            get { return _strDefaultTemplate; }
            set { _strDefaultTemplate = value; }
        }




        /// <summary>
        /// Holds the parent master's ID, the same field that SetParent writes.
        /// </summary>
        [DataMember]
        public String PaterntShapID
        {
            get { return _strParentID; }
            set { _strParentID = value; }
        }

        [DataMember]
        public SCSPropertyCollection Properties
        {
            get { return _properties; }
            set { _properties = value; }
        }

        [DataMember]
        public bool IsPublished
        {
            get { return _isPublished; }
            set { _isPublished = value; }
        }

        [DataMember]
        public bool IsColdFormed
        {
            get { return _isColdFormed; }
            set { _isColdFormed = value; }
        }
        #endregion

        /// <summary>
        /// The template ID list is not a data member and its initializer does not run on
        /// deserialization, so it is null then and is recreated here on first use. Each ID is kept
        /// once, compared ordinally and case-sensitively.
        /// </summary>
        public void AddTemplateID(string strTemplateID)
        {
            if (_sectionTemplateIDList == null)
            {
                _sectionTemplateIDList = new List<string>();
            }
            if (_sectionTemplateIDList.Where(s => s == strTemplateID).Count() == 0)
            {
                _sectionTemplateIDList.Add(strTemplateID);
            }
        }
        public void SetParent(string PipeSupportMasterID)
        {
            _strParentID = PipeSupportMasterID;
        }
    }


    /// <summary>
    /// A pipe support template: the property definitions behind pipe support types, plus plugin,
    /// file, icon and unit metadata.
    /// </summary>
    [DataContract]
    public class CMSSPipeSupportTemplate
    {
        private String _strTemplateID;
        private String _strDisplayName;
        private String _strDescription;
        private String _strDefinitionFile;
        private String _strPluginName;
        private String _strPluginAssemblyName;
        private String _strTemplateDir;
        private String _strLargeIcon;
        private String _strSmallIcon;
        private SCSPropertyCollection _properties;
        private String _strCodeBehindFileName;
        private String _strCodeBehindLanguage;

        // these are used for only the web application.
        private string _pipeSupportMasterID;
        private String _strGeometricUnit;
        private String _strUnitSystem;
        private CMSSPipeSupportCategory _category = null;
        /// <summary>
        /// Null after deserialization when IgnoreStockProperty is absent from the data, since
        /// initializers do not run. UpdateInLocalCovention reads this list.
        /// </summary>
        private List<string> _ignoreStockPropertyList = new List<string>();


        #region Public Data Interface
        public CMSSPipeSupportTemplate()
        {
            _properties = new SCSPropertyCollection();
        }

        /// <summary>
        /// Uses strUID as both ID and display name. Plugin, definition-file and unit fields stay
        /// unset.
        /// </summary>
        public CMSSPipeSupportTemplate(String strUID, CMSSPipeSupportCategory category)
        {
            _strTemplateID = strUID;
            _strDisplayName = strUID;
            _category = category;
            _properties = new SCSPropertyCollection();
        }


        /// <summary>
        /// Derives file and plugin names. Example: "Base Plate" gives definition file "Base
        /// Plate.xml" with the space kept, plugin "SC_Base_Plate_Helper" and assembly name
        /// "Bentley.Structural.PropertyCatalog.Plugins.SC_Base_Plate_Helper"; Substring(0) yields
        /// the whole plugin name.
        /// </summary>
        private void InitializeAssemblyInfo(String strUID, CMSSPipeSupportCategory category)
        {
            _strDefinitionFile = strUID + ".xml";
            StringBuilder tmpStrBuilder = new StringBuilder("SC_");
            tmpStrBuilder.Append(strUID);
            tmpStrBuilder.Append("_Helper");
            tmpStrBuilder.Replace(' ', '_');

            _category = category;
            _strPluginName = tmpStrBuilder.ToString();

            _strPluginAssemblyName = string.Format("Bentley.Structural.PropertyCatalog.Plugins.{0}", _strPluginName.Substring(0));
        }

        [DataMember]
        public String ID
        {
            get { return _strTemplateID; }
            set { _strTemplateID = value; }
        }

        [DataMember]
        public CMSSPipeSupportCategory Category
        {
            get { return _category; }
            set { _category = value; }
        }


        [DataMember]
        public String IconLarge
        {
            get { return _strLargeIcon; }
            set { _strLargeIcon = value; }
        }

        [DataMember]
        public String IconSmall
        {
            get { return _strSmallIcon; }
            set { _strSmallIcon = value; }
        }


        [DataMember]
        public String DefinitionFile
        {
            get { return _strDefinitionFile; }
            set { _strDefinitionFile = value; }
        }


        [DataMember]
        public String DisplayName
        {
            get { return _strDisplayName; }
            set { _strDisplayName = value; }
        }

        [DataMember]
        public String PluginName
        {
            get { return _strPluginName; }
            set { _strPluginName = value; }
        }


        [DataMember]
        public String PluginAssemblyName
        {
            get { return _strPluginAssemblyName; }
            set { _strPluginAssemblyName = value; }
        }

        [DataMember]
        public String Location
        {
            get { return _strTemplateDir; }
            set { _strTemplateDir = value; }
        }


        [DataMember]
        public String Description
        {
            get { return _strDescription; }
            set { _strDescription = value; }
        }

        [DataMember]
        public SCSPropertyCollection Properties
        {
            get { return _properties; }
            set { _properties = value; }
        }

        [DataMember]
        public String PipeSupportMasterID
        {
            get { return _pipeSupportMasterID; }
            set { _pipeSupportMasterID = value; }
        }



        public SCSProperty this[string propName]
        {
            get
            {
                return _properties[propName];
            }
        }

        [DataMember]
        public IList<string> IgnoreStockProperty
        {
            get
            {
                return _ignoreStockPropertyList;
            }
            set
            {
                // Copies into the existing list instead of replacing it, so references taken from
                // the getter keep seeing current contents. A deserialized template has no list
                // yet, so one is made, and a null value leaves it empty.
                if (_ignoreStockPropertyList == null)
                {
                    _ignoreStockPropertyList = new List<string>();
                }
                _ignoreStockPropertyList.Clear();
                if (value != null)
                {
                    _ignoreStockPropertyList.AddRange(value);
                }
            }
        }

        [DataMember]
        public String CodeBehindFileName
        {
            get { return _strCodeBehindFileName; }
            set { _strCodeBehindFileName = value; }
        }




        [DataMember]
        public String UnitSystem
        {
            get { return _strUnitSystem; }
            set { _strUnitSystem = value; }
        }

        [DataMember]
        public String GeometricUnit
        {
            get { return _strGeometricUnit; }
            set { _strGeometricUnit = value; }
        }

        [DataMember]
        public String CodeBehindLanguage
        {
            get { return _strCodeBehindLanguage; }
            set { _strCodeBehindLanguage = value; }
        }

        [DataMember]
        public bool IsPublished
        {
            get { return _isPublished; }
            set { _isPublished = value; }
        }

        [DataMember]
        public string BaseDataVersion
        {
            get { return _strBaseDataVersion; }
            set { _strBaseDataVersion = value; }
        }

        private bool _isPublished;
        private string _strBaseDataVersion;
        #endregion

        /// <summary>
        /// For each local-convention property that the template lacks and that is not on the ignore
        /// list, adds it using the template's unit system. It then tags it with DBLinkAttribute,
        /// the attribute GetFieldSelectionString checks. Properties already present are left alone,
        /// so a repeat call adds nothing new.
        /// </summary>
        public void UpdateInLocalCovention(SCSLocalConvention localConvention)
        {
            foreach (SCSProperty prop in localConvention.Properties.Values)
            {
                if (!_properties.ContainsKey(prop.ID) && !_ignoreStockPropertyList.Contains(prop.ID))
                {
                    _properties.AddProperty(null, prop, _strUnitSystem).SetAttribute(SCSProperty.DBLinkAttribute, "");
                }
            }
        }
    }


    /// <summary>
    /// Keyed collection of pipe support templates together with the directory they come from.
    /// </summary>
    [DataContract]
    public class CMSSPipeSupportTemplateCollection :ISCSTrackable
    {
        private bool _bModified = false;
        private bool _bLockEvent = false;

        public delegate void OnModified(int iOperation, String sID);
        public delegate void OnBeforeRemove();

        private OnModified OnModifiedDelegate = null;
        private OnBeforeRemove OnBeforeRemoveDelegate = null;

        /// <summary>
        /// Set to "" by the parameterless constructor and left null by the callback constructor.
        /// </summary>
        private string _strTemplateDir;

        [DataMember]
        internal Dictionary<string, CMSSPipeSupportTemplate> InnerCollection = new Dictionary<string, CMSSPipeSupportTemplate>();


        public CMSSPipeSupportTemplateCollection()
        {
            _strTemplateDir = "";
        }

        public CMSSPipeSupportTemplateCollection(string strTemplateDir)
        {
            _strTemplateDir = strTemplateDir;
        }
        public Dictionary<String, CMSSPipeSupportTemplate>.ValueCollection Values
        {
            get
            {
                return InnerCollection.Values;
            }
        }
        public Dictionary<String, CMSSPipeSupportTemplate>.KeyCollection Keys
        {
            get
            {
                return InnerCollection.Keys;
            }
        }
        public void Add(String strKey, CMSSPipeSupportTemplate p)
        {
            InnerCollection.Add(strKey, p);
        }
        public bool ContainsKey(String strKey)
        {
            return InnerCollection.ContainsKey(strKey);
        }
        /// <summary>
        /// Throws KeyNotFoundException for an unknown key. The pipe support type collection's Add
        /// relies on this lookup.
        /// </summary>
        public CMSSPipeSupportTemplate this[String strKey]
        {
            get
            {
                return InnerCollection[strKey];
            }
        }
        public int Count
        {
            get
            {
                return InnerCollection.Count;
            }
        }


        /// <summary>
        /// Leaves TemplateDir null; set it through the property when a directory is needed.
        /// </summary>
        public CMSSPipeSupportTemplateCollection(OnModified callback1, OnBeforeRemove callback2)
        {
            OnModifiedDelegate = callback1;
            OnBeforeRemoveDelegate = callback2;
        }

        public string TemplateDir
        {
            get { return _strTemplateDir; }
            set { _strTemplateDir = value; }
        }

        #region ISCSTrackable Members

        public bool IsModified()
        {
            return _bModified;
        }

        /// <summary>
        /// Notifies only on a true-to-false change while unlocked, passing ON_ALL and an empty ID.
        /// </summary>
        public void SetModified(bool Modified)
        {
            // if this used to be modified and is now not, when notifcation is required
            if (!_bLockEvent && _bModified == true && Modified == false)
            {
                if (OnModifiedDelegate != null)
                    OnModifiedDelegate((int)OnOperation.ON_ALL, "");
            }
            _bModified = Modified;
        }


        public void LockAllNotification()
        {
            _bLockEvent = true;
        }

        public void UnLockAllNotification()
        {
            _bLockEvent = false;
        }

        #endregion

        public void Clear()
        {
            InnerCollection.Clear();
        }
    }

    #endregion // PipeSupportCatalog

    #endregion // PropertCatalog

    #region SCSDatabse
    /// <summary>
    /// SCSDatabse Class
    /// </summary>
    public class SCSDatabase : IDisposable
    {
        private String _name;
        private String _ConnectionString;
        /// <summary>
        /// Set only by LoadDriver. ExecuteQuery, UpdateDBusingDataTable and ExecuteDMLQuery all
        /// call through it, so a driver must have loaded before any of them runs.
        /// </summary>
        private ISCSDBDriver _driver;

        #region Constructor
        public SCSDatabase()
        {
        }

        public SCSDatabase(String name)
        {
            _name = name;
        }
        #endregion

        #region Public Data Interface
        public String Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public String ConnectionString
        {
            get { return _ConnectionString; }
            set { _ConnectionString = value; }
        }
        #endregion

        /// <summary>
        /// This method is used for saving to file
        /// </summary>
        /// <param name="doc"> XmlDocument</param>
        /// <returns></returns>
        public XmlElement SaveToXml(XmlDocument doc)
        {
            XmlElement database = doc.CreateElement("Database");
            database.SetAttribute("name", _name);

            XmlElement connection = doc.CreateElement("ConnectionString");
            connection.InnerText = _ConnectionString;
            database.AppendChild(connection);
            return database;
        }

        /// <summary>
        /// This method is used for loading from file, node: this is made var static so strDataDir can be set
        /// after construction of a CSCServerData.
        /// </summary>
        /// <param name="elt"> XmlElement</param>
        /// <returns></returns>
        public static SCSDatabase CreateFromXml(XmlElement elt, String strDataDir)
        {
            SCSDatabase database = null;
            try
            {

                // GetAttribute returns an empty string when the attribute is missing, so an
                // element without a name yields a null result.
                String name = elt.GetAttribute("name");
                if (string.Empty != name)
                {
                    database = new SCSDatabase(name);

                    // Children are handled in document order, and Driver and ConnectionString are
                    // independent of each other.
                    foreach (XmlNode child in elt.ChildNodes)
                    {
                        switch (child.Name)
                        {
                            case "ConnectionString":
                                // Splits into "key=value" segments. A segment with no '=' or with
                                // more than one, such as a value that itself contains '=', is
                                // dropped.
                                string[] assignmentMain = child.InnerText.Split(';');
                                Dictionary<string, string> strConnectionDictionary = new Dictionary<string, string>();
                                foreach (string assignmentPair in assignmentMain)
                                {
                                    string[] assignment = assignmentPair.Split('=');
                                    if (assignment.Length == 2)
                                    {
                                        // A key repeated in the string makes Dictionary.Add throw.
                                        // The catch below then returns the database with its name
                                        // but no connection string, and later children are not
                                        // processed.
                                        strConnectionDictionary.Add(assignment[0].Trim(), assignment[1].Trim());
                                    }
                                }
                                // Add the Data Source path for Access File by checking the Assembly file info
                                if (strConnectionDictionary.ContainsKey("Data Source"))
                                {
                                    string strdataSource = strConnectionDictionary["Data Source"];
                                    // A path whose directory is missing or does not exist is moved
                                    // under the data directory. Example: "catalog.mdb" with
                                    // strDataDir "C:\Cat\" becomes
                                    // "C:\Cat\Databases//catalog.mdb". strDataDir is joined as is,
                                    // so it should end with a separator, and the new path is kept
                                    // only when it has an extension.
                                    string strDirectoryPart = Path.GetDirectoryName(strdataSource);
                                    if (string.IsNullOrEmpty(strDirectoryPart) || !Directory.Exists(strDirectoryPart))
                                    {
                                        string newstrdataSource = strDataDir + "Databases//" + strdataSource;
                                        if (!string.IsNullOrEmpty(Path.GetExtension(newstrdataSource)))
                                        {
                                            strConnectionDictionary["Data Source"] = newstrdataSource;
                                        }
                                        else
                                            strConnectionDictionary["Data Source"] = strdataSource;
                                    }
                                }
                                // Rebuilds the string from the parsed pairs as "key = value;" for
                                // each pair, so the stored text is normalized rather than copied
                                // from the file.
                                database.ConnectionString = "";
                                foreach (string strKey in strConnectionDictionary.Keys)
                                {
                                    database.ConnectionString += strKey + " = " + strConnectionDictionary[strKey] + ";";
                                }
                                break;
                            case "Driver":
                                // GetNamedItem returns null for a missing attribute, and reading
                                // Value then throws. The catch below absorbs that, leaving no
                                // driver loaded.
                                String assemblyName = child.Attributes.GetNamedItem("assembly").Value;
                                String driverType = child.Attributes.GetNamedItem("type").Value;
                                database.LoadDriver(assemblyName, driverType, strDataDir);
                                break;
                        }
                    }
                }
            }
            catch
            {
            }
            // Every exception in the body is caught, so callers must handle a null result or a
            // database without a driver or connection string.
            return database;
        }




        public void Dispose()
        {
        }

        #region ExecuteQuery
        /// <summary>
        /// Runs the query with the connection string stored from the XML.
        /// </summary>
        public System.Data.DataSet ExecuteQuery(String strSQL)
        {
            DataSet ds = _driver.ExecuteQuery(_ConnectionString, strSQL);
            return ds;
        }
        #endregion

        #region UpdateDBusingDataTable
        /// <summary>
        /// Uses the connection string passed in, not the stored one.
        /// </summary>
        public string UpdateDBusingDataTable(System.Data.DataTable deltaDataTable, String strConnectionString)
        {
            string strDBResponse = _driver.UpdateDBusingDataTable(deltaDataTable, strConnectionString);
            return strDBResponse;
        }
        #endregion

        #region ExecuteDMLQuery
        /// <summary>
        /// Runs the statement with the stored connection string and returns the driver's success
        /// flag.
        /// </summary>
        public bool ExecuteDMLQuery(String strDMLQuery)
        {
            bool bSuccess = _driver.ExecuteDMLQuery(_ConnectionString,strDMLQuery);
            return bSuccess;
        }
        #endregion

        #region LoadDriver
        /// <summary>
        /// Resolves the assembly path. A bare file name that exists relative to the current
        /// directory is used at its full path; any other value is appended to the executing
        /// assembly's directory, so "Sub\Driver.dll" becomes "&lt;exe dir&gt;\Sub\Driver.dll". When
        /// that file does not exist, _driver is left as it was.
        /// </summary>
        public void LoadDriver(String strAssembly, String strType, String strdataDir)
        {
            String strAbsPath = null;
            if (string.IsNullOrEmpty(Path.GetDirectoryName(strAssembly)) && File.Exists(strAssembly))
            {
                FileInfo fileInfo = new FileInfo(strAssembly);
                strAbsPath = fileInfo.FullName;
            }
            if (strAbsPath == null)
            {
                strAbsPath = (Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)) + "\\" + strAssembly;
            }

            if (File.Exists(strAbsPath))
            {
                Assembly assembly = Assembly.LoadFile(strAbsPath);
                // CreateInstance returns null when the type name is not found, which leaves
                // _driver null. A type that does not implement ISCSDBDriver throws
                // InvalidCastException here.
                _driver = (ISCSDBDriver)assembly.CreateInstance(strType);
            }
        }
        #endregion

    }
    #endregion
}
