using System.Collections.Generic;
using System.Runtime.Serialization;
using System;

namespace Bentley.Structural.PropertyCatalog.ServerData
{

    /// <summary>
    ///  Section Template class
    ///  - prototype for extending steel shapes with more properties
    /// </summary>
    [DataContract]
    public class SCSSectionTemplate
    {
        #region internal variables and structures

        /// <summary>
        /// Only the ID, DisplayName and Category constructor sets the ID, display name and
        /// category; the parameterless constructor used by serialization leaves every string field
        /// null.
        /// </summary>
        private string _strTemplateID;
        private string _strDisplayName;
        private string _strDescription;
        private string _strDefinitionFile;
        private string _strPluginName;
        private string _strPluginAssemblyName;
        private string _strTemplateDir;
        private string _strLargeIcon;
        private string _strSmallIcon;
        /// <summary>
        /// Both constructors replace this null with an empty collection, so the indexer and
        /// UpdateInLocalCovention can rely on it being set unless the Properties setter assigns
        /// null.
        /// </summary>
        private SCSPropertyCollection _properties = null;
        private string _strCodeBehindFileName;
        private string _strCodeBehindLanguage;
        private string _shapeID;

        private string _strGeometricUnit = null;
        private string _strUnitSystem = null;
        private SCSSectionCategory _category;
        private bool _isPublished;
        private string _strBaseDataVersion;

        /// <summary>
        /// Created at field initialization. Serialization skips that initializer, so the
        /// IgnoreStockProperty setter creates the list when it is missing.
        /// </summary>
        private List<string> _ignoreStockPropertyList = new List<string>();

        #endregion

        /// <summary>
        /// prototype Constructor
        /// </summary>
        public SCSSectionTemplate()
        {
            _properties = new SCSPropertyCollection();
        }

        /// <summary>
        /// new instance with ID
        /// </summary>
        public SCSSectionTemplate(string strUID, SCSSectionCategory category)
        {
            _strTemplateID = strUID;
            _strDisplayName = strUID;
            _category = category;

            // Definition file, plugin names and icons stay null here; InitializeAssemblyInfo is
            // the only method that derives them, and this constructor does not call it.
            _properties = new SCSPropertyCollection();
        }


        /// <summary>
        /// Initialize Template
        /// </summary>
        private void InitializeAssemblyInfo(string strUID, SCSSectionCategory category)
        {
            // The definition file is the UID with ".xml" appended, for example "WideFlange"
            // becomes "WideFlange.xml"; spaces are kept here.
            _strDefinitionFile = strUID + ".xml";

            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder("SC_");
            strBuilder.Append(strUID);
            strBuilder.Append("_Helper");
            // Replace runs after the whole name is built, so spaces in the UID become underscores:
            // UID "Wide Flange" gives "SC_Wide_Flange_Helper".
            strBuilder.Replace(' ', '_');

            _category = category;

            //set plugin name
            _strPluginName = strBuilder.ToString();

            //Set plugin assembly name
            _strPluginAssemblyName = string.Format("Bentley.Structural.PropertyCatalog.Plugins.{0}", (_strPluginName.Substring(0)));
        }

        #region Properties
        /// <summary>
        /// getter/setter for ID
        /// </summary>
        [DataMember]
        public string ID
        {
            get { return _strTemplateID; }
            set { _strTemplateID = value; }
        }

        /// <summary>
        /// getter/setter for Category
        /// </summary>
        [DataMember]
        public SCSSectionCategory Category
        {
            get { return _category; }
            set { _category = value; }
        }

        /// <summary>
        /// getter/setter for IconLarge
        /// </summary>
        [DataMember]
        public string IconLarge
        {
            get { return _strLargeIcon; }
            set { _strLargeIcon = value; }
        }

        /// <summary>
        /// getter/setter for IconSmall
        /// </summary>
        [DataMember]
        public string IconSmall
        {
            get { return _strSmallIcon; }
            set { _strSmallIcon = value; }
        }

        /// <summary>
        /// getter/setter for DefinitionFile
        /// </summary>
        [DataMember]
        public string DefinitionFile
        {
            get { return _strDefinitionFile; }
            set { _strDefinitionFile = value; }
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
        /// getter/setter for PluginName
        /// </summary>
        [DataMember]
        public string PluginName
        {
            get { return _strPluginName; }
            set { _strPluginName = value; }
        }
     
        /// <summary>
        /// getter/setter for PluginAssemblyName
        /// </summary>
        [DataMember]
        public string PluginAssemblyName
        {
            get { return _strPluginAssemblyName; }
            set { _strPluginAssemblyName = value; }
        }

        /// <summary>
        /// getter/setter for Location
        /// </summary>
        [DataMember]
        public string Location
        {
            get { return _strTemplateDir; }
            set { _strTemplateDir = value; }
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
        /// getter/setter for Properties
        /// </summary>
        [DataMember]
        public SCSPropertyCollection Properties
        {
            get { return _properties; }
            set { _properties = value; }
        }
        
        /// <summary>
        /// getter/setter for shape ID
        /// </summary>
        [DataMember]
        public string ShapeID
        {
            get { return _shapeID; }
            set { _shapeID = value; }
        }
        
        /// <summary>
        /// indexer for Properties Collection
        /// </summary>
        public SCSProperty this[string propName]
        {
            // Lookup goes directly to the property collection, so a missing name behaves the way
            // that collection's indexer does.
            get { return _properties[propName]; }
        }

        /// <summary>
        /// Gets or sets the list of stock properties that should not be part of the template
        /// </summary>
        [DataMember]
        public IList<string> IgnoreStockProperty
        {
            get { return _ignoreStockPropertyList; }
            // The setter copies the given items into the existing list and does not keep the
            // caller's list. Later changes to the source list are not seen here. A deserialized
            // template has no list yet, so one is made, and a null value leaves it empty.
            set
            {
                if (_ignoreStockPropertyList == null)
                {
                    _ignoreStockPropertyList = new List<string>();
                }
                // The list is cleared before the copy, so setting the property replaces the
                // contents and does not add to them.
                _ignoreStockPropertyList.Clear();
                if (value != null)
                {
                    _ignoreStockPropertyList.AddRange(value);
                }
            }
        }
        
        /// <summary>
        /// getter/setter for CodeBehindFileName
        /// </summary>
        [DataMember]
        public string CodeBehindFileName
        {
            get { return _strCodeBehindFileName; }
            set { _strCodeBehindFileName = value; }
        }

        /// <summary>
        /// getter/setter for UnitSystem
        /// </summary>
        [DataMember]
        public string UnitSystem
        {
            get { return _strUnitSystem; }
            set { _strUnitSystem = value; }
        }

        /// <summary>
        /// getter/setter for GeometricUnit
        /// </summary>
        [DataMember]
        public string GeometricUnit
        {
            get { return _strGeometricUnit; }
            set { _strGeometricUnit = value; }
        }

        /// <summary>
        /// getter/setter for CodeBehindLanguage
        /// </summary>
        [DataMember]
        public string CodeBehindLanguage
        {
            get { return _strCodeBehindLanguage; }
            set { _strCodeBehindLanguage = value; }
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

        /// <summary>
        /// getter/setter for BaseDataVersion
        /// </summary>
        [DataMember]
        public string BaseDataVersion
        {
            get { return _strBaseDataVersion; }
            set { _strBaseDataVersion = value; }
        }
        #endregion

        /// <summary>
        /// Updates the section template with any new property in the local convention definition
        /// </summary>
        public void UpdateInLocalCovention(SCSLocalConvention localConvention)
        {
            // Each local convention property is added only when the template has no property with
            // that ID and the ID is not on the ignore list. Properties the template already has
            // are left untouched.
            foreach (SCSProperty convProperty in localConvention.Properties.Values)
            {
                if (!_properties.ContainsKey(convProperty.ID) && !_ignoreStockPropertyList.Contains(convProperty.ID))
                {
                    // The template's unit system is passed along, so the added property follows
                    // this template's units and not the convention's.
                    SCSProperty property = _properties.AddProperty(null, convProperty, _strUnitSystem);
                    // The DB link attribute is set to an empty string. Properties added this way
                    // are therefore marked with a blank link, not a real database column.
                    property.SetAttribute(SCSProperty.DBLinkAttribute, "");
                }
            }
        }
    }
}

namespace Bentley.Structural.PropertyCatalog.ServerData
{
    /// <summary>
    /// Collection of user defined properties 
    /// </summary>
    [DataContract]
    public class SCSSectionTemplateCollection : ISCSTrackable
    {
        #region variables
        /// <summary>
        /// The modified flag is only written through SetModified. Add and Clear do not change it
        /// and do not raise notifications.
        /// </summary>
        private bool _bModified = false;
        private bool _bLockEvent = false;
        private OnModified OnModifiedDelegate;
        private OnBeforeRemove OnBeforeRemoveDelegate;
        private string _strTemplateDir = null;

        /// <summary>
        /// The dictionary itself is the serialized member. The template directory and the callbacks
        /// are not data members, so after deserialization they keep their default values.
        /// </summary>
        [DataMember]
        internal Dictionary<string, SCSSectionTemplate> InnerCollection = new Dictionary<string, SCSSectionTemplate>();
        #endregion

        /// <summary>
        /// Constructs a SCSSectionTemplateCollection
        /// </summary>
        public SCSSectionTemplateCollection()
        {
            // The parameterless constructor sets an empty directory. The callback constructor
            // leaves the directory null.
            _strTemplateDir = "";
        }

        /// <summary>
        /// Constructs a SCSSectionTemplateCollection
        /// </summary>
        /// <param name="strTemplateDir">Template Directory</param>
        public SCSSectionTemplateCollection(string strTemplateDir)
        {
            _strTemplateDir = strTemplateDir;
        }

        /// <summary>
        /// getter for collection values
        /// </summary>
        public Dictionary<string, SCSSectionTemplate>.ValueCollection Values
        {
            get { return InnerCollection.Values; }
        }

        /// <summary>
        /// getter for collection keys
        /// </summary>
        public Dictionary<string, SCSSectionTemplate>.KeyCollection Keys
        {
            get { return InnerCollection.Keys; }
        }

        /// <summary>
        /// Add a key value pair to collection
        /// </summary>
        /// <param name="strKey">key of new pair</param>
        /// <param name="p">value of new pair</param>
        public void Add(string strKey, SCSSectionTemplate p)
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
        public SCSSectionTemplate this[string strKey]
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

        /// <summary>
        /// Constructs a SCSSectionTemplateCollection
        /// </summary>
        /// <param name="callback1">Event notifier when item is added</param>
        /// <param name="callback2">Event notifier before item is removed</param>
        public SCSSectionTemplateCollection(OnModified callback1, OnBeforeRemove callback2)
        {
            OnModifiedDelegate = callback1;
            OnBeforeRemoveDelegate = callback2;
        }

        /// <summary>
        /// getter/setter for templatedirectory
        /// </summary>
        public string TemplateDir
        {
            get { return _strTemplateDir; }
            set { _strTemplateDir = value; }
        }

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
            // A Reset notification fires only when the flag goes from modified to unmodified,
            // notifications are unlocked and a callback is set. Setting true, or setting false
            // while already clean, stays silent.
            if (!_bLockEvent && _bModified && !Modified && OnModifiedDelegate != null)
            {
                OnModifiedDelegate.Invoke((int)SCSSectionTemplateCollectionChangeOperations.Reset, "");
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
