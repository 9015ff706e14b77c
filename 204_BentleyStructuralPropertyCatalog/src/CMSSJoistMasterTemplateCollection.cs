using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
    /// <summary>
    /// Only InnerCollection is a data member, so the modified flag, lock flag and callbacks are not
    /// serialized and come back unset after deserialization.
    /// </summary>
    [DataContract()]
    public class CMSSJoistMasterTemplateCollection : ISCSTrackable
    {
        private bool _bModified;
        private bool _bLockEvent = false;
        private OnModified OnModifiedDelegate;
        private OnBeforeRemove OnBeforeRemoveDelegate;

        /// <summary>
        /// The operation code 3 with an empty ID is the only value SetModified sends, and it stands
        /// for the whole collection.
        /// </summary>
        public delegate void OnModified(int iOperation, string sID);
        public delegate void OnBeforeRemove();
        [DataMember()]
        internal Dictionary<string, CMSSJoistMasterTemplate> InnerCollection = new Dictionary<string, CMSSJoistMasterTemplate>();

        public CMSSJoistMasterTemplateCollection()
        {
            OnModifiedDelegate = null; OnBeforeRemoveDelegate = null;
        }

        public CMSSJoistMasterTemplateCollection( OnModified callback1, OnBeforeRemove callback2)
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
            // The callback fires only on a change from modified to unmodified while notifications
            // are unlocked, so setting true, or clearing an already clear flag, stays silent.
            if (!_bLockEvent && _bModified && Modified == false && OnModifiedDelegate != null)
            {
                OnModifiedDelegate(3, ""); // the entire object
            }
            _bModified = Modified;
        }

        /// <summary>
        /// While locked, SetModified still updates the flag but never raises the callback, and no
        /// pending notice is replayed on unlock.
        /// </summary>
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
        public Dictionary<string, CMSSJoistMasterTemplate>.ValueCollection Values
        {
            get { return InnerCollection.Values; }
        }

        /// <summary>
        /// Return a collection of keys
        /// </summary>
        public Dictionary<string, CMSSJoistMasterTemplate>.KeyCollection Keys
        {
            get { return InnerCollection.Keys; }
        }

        /// <summary>
        /// Add a new element given the pair of Key-Value
        /// </summary>
        /// <param name="strKey"></param>
        /// <param name="p"></param>
        public void Add(string strKey, CMSSJoistMasterTemplate p)
        {
            // Dictionary.Add throws on a duplicate key, unlike the indexer setter, which
            // overwrites.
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
        /// <returns>CMSSJoistMasterTemplate</returns>
        public CMSSJoistMasterTemplate this[string strKey]
        {
            get
            {
                return InnerCollection[strKey];
            }

            set
            {
                // Assignment through the indexer replaces any existing entry without raising a
                // notification or setting the modified flag.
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
        /// Update the JoistTemplate list in the master template
        /// </summary>
        /// <param name="strShapeID">User iD</param>
        /// <param name="strTemplateID">Templat eID</param>
        /// <returns></returns>
        public bool UpdateJoistTemplateList(string strShapeID, string strTemplateID)
        {
            CMSSJoistMasterTemplate template;
            // A missing key leaves the template null, so an unknown shape ID returns false instead
            // of throwing.
            InnerCollection.TryGetValue(strShapeID, out template);

            if (template != null)
            {
                // The master template ignores a template ID it already holds, so a repeated call
                // still returns true without adding a duplicate.
                template.AddTemplateID(strTemplateID);
                return true;
            }

            return false;
        }

        public void Clear()
        {
            // Clearing neither marks the collection modified nor notifies listeners.
            InnerCollection.Clear();
        }



        #endregion Interface Implementation
    }
}
