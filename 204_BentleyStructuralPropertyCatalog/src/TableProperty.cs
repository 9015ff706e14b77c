using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
    /// <summary>
    ///  SCSTableProperty for Shape Catalog
    ///  - special property containing user defined properties
    /// </summary>
    [DataContract]
    public class SCSTableProperty
    {
        #region private variables and structures
        private SCSTablePropertyType _Type;
        /// <summary>
        /// The parameterless constructor used by serialization still creates an empty collection.
        /// Type, however, stays null until it is set.
        /// </summary>
        private SCSPropertyCollection _properties = null;
        private string _strDisplayName = string.Empty;
        private string _strID = string.Empty;
        private string _strDescription = string.Empty;
        #endregion

        /// <summary>
        /// Constructs a SCSTableProperty
        /// </summary>
        public SCSTableProperty()
        {
            _properties = new SCSPropertyCollection();
        }

        /// <summary>
        /// Constructor of SCSTableProperty
        /// </summary>
        /// <param name="UID">Unique Identifier</param>
        /// <param name="type">SCSTableProperty type</param>
        public SCSTableProperty(string UID, SCSTablePropertyType type)
        {
            _strID = UID;
            _strDisplayName = _strID;
            _Type = type;
            _properties = new SCSPropertyCollection();
        }

        #region Properties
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
        /// getter/setter for ID
        /// </summary>
        [DataMember]
        public string ID
        {
            get { return _strID; }
            set { _strID = value; }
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
        /// getter/setter for Type
        /// </summary>
        [DataMember]
        public SCSTablePropertyType Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        #endregion

        #region Utility Methods
        /// <summary>
        /// Save an XmlElement representing the table property
        /// </summary>
        /// <param name="doc">the owner of XmlDocument</param>
        /// <returns>resulting element</returns>
        public XmlElement SaveToXml(XmlDocument doc)
        {
            XmlElement xmlPropertyType = doc.CreateElement("TableProperty");
            xmlPropertyType.SetAttribute("ID", _strID);

            foreach (SCSProperty property in _properties.Values)
            {
                // Only the ID and the child properties are written. DisplayName, Description and
                // Type are not written to XML.
                xmlPropertyType.AppendChild(property.SaveToXML(doc));
            }

            return xmlPropertyType;
        }
        #endregion

        public static String[] ParseParentAttribute(String Parents)
        {
            // Parents are separated by colons and trimmed, so "A : B" gives ["A", "B"]. An empty
            // string gives one empty entry, and null throws.
            String[] parentArray = Parents.Split(new char[] {
                ':'
            });
            for (int i = 0; i < parentArray.Length; i++)
            {
                parentArray[i] = parentArray[i].Trim();
            }

            return parentArray;
        }

        /// <summary>
        /// Gets a TableProperty from an XMLNode
        /// </summary>
        /// <param name="type">the type of the resulting TableProperty</param>
        /// <param name="elt">XML element containing the data</param>
        /// <returns>new instance of TableProperty</returns>
        public static SCSTableProperty CreateFromXml(SCSTablePropertyType type, XmlElement elt)
        {
            // The element must have an ID attribute, or the indexer returns null and Value throws.
            // DisplayName is made the same as the ID.
            SCSTableProperty pNew = new SCSTableProperty(elt.Attributes["ID"].Value, type);
            pNew.DisplayName = elt.Attributes["ID"].Value;

            foreach (XmlNode child in elt.ChildNodes)
            {
                // Every child node is cast to XmlElement. Comment or text nodes inside the element
                // make the cast throw.
                SCSProperty p = SCSProperty.CreateFromXml(null, null, (XmlElement)child);
                // Child IDs must be unique, because duplicates make Dictionary.Add throw.
                pNew.Properties.Add(p.ID, p);
            }

            return pNew;
        }

        #region ToString Method

        public override string ToString()
        {
            return _strDisplayName;
        }
        #endregion
    }

}

namespace Bentley.Structural.PropertyCatalog.ServerData
{
    /// <summary>
    /// container Class for SCSTableProperty Collection
    /// </summary>
    [DataContract]
    public class SCSTablePropertyCollection
    {
        #region Variables

        private bool _bModified = false;
        private bool _bLockEvent = false;
        private OnModified OnModifiedDelegate;
        private OnBeforeRemove OnBeforeRemoveDelegate;
        /// <summary>
        /// The owner is set only by the owner constructor. Add(string) passes it on as the Type of
        /// each new value, so a collection built another way creates values with a null Type.
        /// </summary>
        private SCSTablePropertyType _owner;

        [DataMember]
        internal Dictionary<string, SCSTableProperty> InnerCollection = new Dictionary<string, SCSTableProperty>();
        #endregion

        /// <summary>
        /// Constructs a SCSTablePropertyCollection
        /// </summary>
        public SCSTablePropertyCollection()
        {
        }

        /// <summary>
        /// Constructs a SCSTablePropertyCollection
        /// </summary>
        /// <param name="callback1">Event notifier when item is added</param>
        /// <param name="callback2">Event notifier before item is removed</param>
        public SCSTablePropertyCollection(OnModified callback1, OnBeforeRemove callback2)
        {
            OnModifiedDelegate = callback1;
            OnBeforeRemoveDelegate = callback2;
        }

        /// <summary>
        /// Constructs a SCSTablePropertyCollection
        /// </summary>
        /// <param name="owner">SCSTablePropertyType owner</param>
        public SCSTablePropertyCollection(SCSTablePropertyType owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// creates and adds a new SCSTableProperty if the key is not present
        /// </summary>
        /// <param name="strTypeName">unique  identifier of the new SCSTableProperty</param>
        /// <returns>added table property</returns>
        public SCSTableProperty Add(string strTypeName)
        {
            // Don't allow similar keys
            if (!ContainsKey(strTypeName))
            {
                // The new value's type is this collection's owner. A duplicate key returns null
                // and does not throw.
                SCSTableProperty _tablePropType = new SCSTableProperty(strTypeName, _owner);
                Add(strTypeName, _tablePropType);
                return _tablePropType;
            }
            return null;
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
            if (!_bLockEvent && _bModified && !Modified && OnModifiedDelegate != null)
            {
                OnModifiedDelegate.Invoke((int)SCSTablePropertyCollectionChangeOperations.Reset, "");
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

        #endregion

        #region Collection methods
        /// <summary>
        /// getter for collection values
        /// </summary>
        public Dictionary<string, SCSTableProperty>.ValueCollection Values
        {
            get { return InnerCollection.Values; }
        }

        /// <summary>
        /// getter for collection keys
        /// </summary>
        public Dictionary<string, SCSTableProperty>.KeyCollection Keys
        {
            get { return InnerCollection.Keys; }
        }

        /// <summary>
        /// Add a key value pair to collection
        /// </summary>
        /// <param name="strKey">key of new pair</param>
        /// <param name="p">value of new pair</param>
        public void Add(string strKey, SCSTableProperty p)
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
        /// gets or sets property based on key
        /// </summary>
        /// <param name="strKey">key into collection</param>
        /// <returns>stored value</returns>
        public SCSTableProperty this[string strKey]
        {
            get { return InnerCollection[strKey]; }
            // The setter inserts or overwrites without checking and does not touch the modified
            // flag.
            set { InnerCollection[strKey] = value; }
        }

        /// <summary>
        /// count property
        /// </summary>
        public int Count
        {
            get { return InnerCollection.Count; }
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
