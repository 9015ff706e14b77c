using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
    /// <summary>
    ///  SCSTablePropertyType for Shape Catalog
    /// </summary>
    [DataContract]
    public class SCSTablePropertyType
    {
        #region private variables and structures
        private string _strName = string.Empty;
        private string _strDisplayName = string.Empty;
        private string _strID = string.Empty;
        private string _strDescription = string.Empty;
        /// <summary>
        /// The parent array stays null until the first AddParent call. ParentArray can therefore
        /// return null, and readers must check for that.
        /// </summary>
        private Dictionary<string, SCSTablePropertyType> _parentArray;
        private SCSTablePropertyCollection _scTablePropertyList = null;
        #endregion

        /// <summary>
        /// Constructor of SCSTablePropertyType
        /// </summary>
        public SCSTablePropertyType()
        {
            // The value collection is created with this instance as owner, so values added through
            // it point back to this type.
            _scTablePropertyList = new SCSTablePropertyCollection(this);
        }

        /// <summary>
        /// Constructor of SCSTablePropertyType
        /// </summary>
        /// <param name="UID">Unique Identifier</param>
        public SCSTablePropertyType(string UID)
        {
            _strID = UID;
            _strDisplayName = _strID;
            _scTablePropertyList = new SCSTablePropertyCollection(this);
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
        /// getter/setter for AvailableValues
        /// </summary>
        public SCSTablePropertyCollection AvailableValues
        {
            // AvailableValues has no DataMember attribute, so the values are not part of the
            // serialized contract. After deserialization the collection is the empty one made in
            // the constructor.
            get { return _scTablePropertyList; }
            set { _scTablePropertyList = value; }
        }

        #endregion


        public bool AddParent(SCSTablePropertyType tablePropertyType)
        {
            // A duplicate check is needed only when the dictionary already exists, because the
            // first parent added can never be a duplicate.
            if (_parentArray == null)
            {
                _parentArray = new Dictionary<string, SCSTablePropertyType>();
            }
            // Do not allow duplicates.
            else if (_parentArray.ContainsKey(tablePropertyType.ID))
            {
                // We'll let the caller handle this
                return false;
            }

            // Parents are keyed by the parent's current ID. Changing that ID later leaves the
            // stale key in place.
            _parentArray.Add(tablePropertyType.ID, tablePropertyType);
            return true;
        }

        public static String[] ParseParentAttribute(String Parents)
        {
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
        /// Retrieves a value from a parent.
        /// </summary>
        /// <param name="sParent">Unique Identifier of the parent table property type</param>
        /// <param name="propID"> Unique Identifier of the table property wanted</param>
        /// <returns>Table Property value or null if not found.</returns>
        public SCSTableProperty GetTablePropertyFromParent(String sParent, String propID)
        {
            SCSTableProperty tempPropHandle = null;

            // ContainsKey is checked before TryGetValue, so a missing parent or an empty parent
            // array returns null and does not throw.
            if (_parentArray != null && _parentArray.ContainsKey(sParent))
            {
                SCSTablePropertyType tempTablePropertyType = null;

                _parentArray.TryGetValue(sParent, out tempTablePropertyType);
                if (tempTablePropertyType != null)
                {
                    tempTablePropertyType.AvailableValues.InnerCollection.TryGetValue(propID, out tempPropHandle);
                }
            }

            return tempPropHandle;
        }

        /// <summary>
        /// Gets the parent table property type list
        /// </summary>
        public Dictionary<string, SCSTablePropertyType> ParentArray
        {
            get { return _parentArray; }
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
    /// container class for SCSTablePropertyType
    /// </summary>
    [DataContract]
    public class SCSTablePropertyTypeCollection : ISCSTrackable
    {
        #region variables

        private bool _bModified = false;
        private bool _bLockEvent = false;
        private OnModified OnModifiedDelegate;
        private OnBeforeRemove OnBeforeRemoveDelegate;

        [DataMember]
        internal Dictionary<string, SCSTablePropertyType> InnerCollection = new Dictionary<string, SCSTablePropertyType>();
        #endregion
        /// <summary>
        /// Constructs a SCSTablePropertyTypeCollection
        /// </summary>
        public SCSTablePropertyTypeCollection()
        {
        }

        /// <summary>
        /// Constructs a SCSTablePropertyTypeCollection
        /// </summary>
        public SCSTablePropertyTypeCollection(SCSTablePropertyTypeCollection.OnModified callback1, SCSTablePropertyTypeCollection.OnBeforeRemove callback2)
        {
            OnModifiedDelegate = callback1;
            OnBeforeRemoveDelegate = callback2;
        }

        /// <summary>
        /// creates and adds a new SCSTablePropertyType if strID is not present
        /// </summary>
        /// <param name="strID">unique  identifier of SCSTablePropertyType</param>
        /// <returns>added table property</returns>
        public SCSTablePropertyType Add(string strID)
        {
            // Don't allow similar keys
            if (ContainsKey(strID))
            {
                return null;
            }

            SCSTablePropertyType _tablePropType = new SCSTablePropertyType(strID);
            Add(strID, _tablePropType);

            // Add notifies only when notifications are unlocked, but it sets the modified flag
            // either way.
            if (OnModifiedDelegate != null && !_bLockEvent)
            {
                OnModifiedDelegate.Invoke((int)SCSTablePropertyTypeCollectionChangeOperations.Add, strID);
            }
            _bModified = true;

            return _tablePropType;
        }

        /// <summary>
        /// replaces an existing SCSTablePropertyType if strID is present
        /// </summary>
        /// <param name="strID">unique  identifier of SCSTablePropertyType</param>
        /// <param name="scTablePropertyType">replacement table property type object</param>
        /// <returns>Whether the action is complete or not</returns>
        public bool Edit(string strID, SCSTablePropertyType scTablePropertyType)
        {
            if (ContainsKey(strID))
            {
                // The replacement is stored under the given key even if its own ID differs. It
                // reports the Add operation and sets the modified flag.
                this[strID] = scTablePropertyType;
                if (OnModifiedDelegate != null && !_bLockEvent)
                {
                    OnModifiedDelegate.Invoke((int)SCSTablePropertyTypeCollectionChangeOperations.Add, strID);
                }
                _bModified = true;
                return true;
            }

            // This returns false when the ID was not present and nothing was replaced.
            return false;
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
                OnModifiedDelegate.Invoke((int)SCSTablePropertyTypeCollectionChangeOperations.Reset, "");
            }

            _bModified = Modified;
        }

        /// <summary>
        /// Locks notification dispatcher from raising the event OnBeforeRemove and OnChange
        /// </summary>
        public void LockAllNotification()
        {
            _bLockEvent = true;
        }

        /// <summary>
        /// Allows the notification dispatcher to call the any event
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
        public Dictionary<string, SCSTablePropertyType>.ValueCollection Values
        {
            get { return InnerCollection.Values; }
        }

        /// <summary>
        /// getter for collection keys
        /// </summary>
        public Dictionary<string, SCSTablePropertyType>.KeyCollection Keys
        {
            get { return InnerCollection.Keys; }
        }

        /// <summary>
        /// Add a key value pair to collection
        /// </summary>
        /// <param name="strKey">key of new pair</param>
        /// <param name="p">value of new pair</param>
        public void Add(string strKey, SCSTablePropertyType p)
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
        /// gets table property type for key
        /// </summary>
        /// <param name="strKey">key into collection</param>
        /// <returns>table property type</returns>
        public SCSTablePropertyType this[string strKey]
        {
            get { return InnerCollection[strKey]; }
            set { InnerCollection[strKey] = value; }
        }


        /// <summary>
        /// Makes the collection empty
        /// </summary>
        public void Clear()
        {
            InnerCollection.Clear();
        }
        /// <summary>
        /// count property
        /// </summary>
        public int Count
        {
            get { return InnerCollection.Count; }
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
