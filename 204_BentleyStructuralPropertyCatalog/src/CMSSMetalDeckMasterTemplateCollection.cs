using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
    /// <summary>
    /// Only the inner dictionary is serialized; flags and callbacks are reset on deserialization.
    /// </summary>
    [DataContract()]
    public class CMSSMetalDeckMasterTemplateCollection : ISCSTrackable
    {
        private bool _bModified;
        private bool _bLockEvent = false;
        private OnModified OnModifiedDelegate;
        private OnBeforeRemove OnBeforeRemoveDelegate;

        public delegate void OnModified(int iOperation, string sID);
        public delegate void OnBeforeRemove();
        [DataMember()]
        internal Dictionary<string, CMSSMetalDeckMasterTemplate> InnerCollection = new Dictionary<string, CMSSMetalDeckMasterTemplate>();

        public CMSSMetalDeckMasterTemplateCollection()
        {
            OnModifiedDelegate = null; OnBeforeRemoveDelegate = null;
        }


        public CMSSMetalDeckMasterTemplateCollection( OnModified callback1, OnBeforeRemove callback2)
        {
            OnModifiedDelegate = callback1; OnBeforeRemoveDelegate = callback2;
        }

        #region Inteface Implementaion
        /// <summary>
        /// Indicate whether the object is modified or not
        /// </summary>
        /// <returns>True if the object is modified,otherwise false</returns>
        public bool IsModified()
        {
            return _bModified;
        }

        /// <summary>
        /// Set the modified flag and send a message to send the delegate the "Modified" message
        /// </summary>
        /// <param name="Modified">parameter of the SetModified function</param>
        public void SetModified(bool Modified) // with message sent to client 
        {
            // The callback fires only when a modified collection is marked clean while
            // notifications are unlocked.
            if (!_bLockEvent && _bModified && Modified == false && OnModifiedDelegate != null)
            {
                OnModifiedDelegate(3, ""); // the entire object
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
        /// Return a collection of values
        /// </summary>
        public Dictionary<string, CMSSMetalDeckMasterTemplate>.ValueCollection Values
        {
            get { return InnerCollection.Values; }
        }

        /// <summary>
        /// Return a collection of keys
        /// </summary>
        public Dictionary<string, CMSSMetalDeckMasterTemplate>.KeyCollection Keys
        {
            get { return InnerCollection.Keys; }
        }

        /// <summary>
        /// Add a new element given the pair of Key-Value
        /// </summary>
        /// <param name="strKey"></param>
        /// <param name="p"></param>
        public void Add(string strKey, CMSSMetalDeckMasterTemplate p)
        {
            InnerCollection.Add(strKey, p);
        }
        /// <summary>
        /// Checks whether the collection has an Item with specified key
        /// </summary>
        /// <param name="strKey">They key to check</param>
        public bool ContainsKey(string strKey)
        {
            return InnerCollection.ContainsKey(strKey);
        }

        /// <summary>
        /// The indexing operator for ProfileCatalogEditor
        /// </summary>
        /// <param name="strKey">The key</param>
        /// <returns>CMSSMetalDeckMasterTemplate</returns>
        public CMSSMetalDeckMasterTemplate this[string strKey]
        {
            get
            {
                return InnerCollection[strKey];
            }

            set
            {
                // Overwrites any existing entry and does not mark the collection modified.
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
        #endregion Interface Implementation

        /// <summary>
        /// Update the MetalDeckTemplate list in the master template
        /// </summary>
        /// <param name="strShapeID">User iD</param>
        /// <param name="strTemplateID">Templat eID</param>
        /// <returns></returns>
        public bool UpdateMetalDeckTemplateList(string strShapeID, string strTemplateID)
        {
            CMSSMetalDeckMasterTemplate template;
            // An unknown ID leaves the template null, and the method returns false.
            InnerCollection.TryGetValue(strShapeID, out template);

            if (template != null)
            {
                // A repeated template ID is ignored by the master template but still returns true.
                template.AddTemplateID(strTemplateID);
                return true;
            }

            return false;
        }

        public void Clear()
        {
            InnerCollection.Clear();
        }

    }
}
