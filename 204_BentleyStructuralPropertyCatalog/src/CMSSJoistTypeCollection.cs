using System.Collections.Generic;
using System.Xml.Serialization;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
    /// <summary>
    /// Inherited from a Dictionary implementing ICMSSJoistTypeCollection  
    /// plus a get,and a bool modified
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class CMSSJoistTypeCollection : ISCSTrackable
    {
        private bool _bModified;
        private bool _bLockEvent = false;
        private OnModified OnModifiedDelegate;
        private OnBeforeRemove OnBeforeRemoveDelegate;
        /// <summary>
        /// The template, material and property type collections are shared references passed in by
        /// the constructor and never copied.
        /// </summary>
        private CMSSJoistTemplateCollection _templates;
        private SCSTablePropertyTypeCollection _tblPropertyTypeList;
        private SCSMaterialTypeCollection _materialTypeList;
        public delegate void OnModified(int iOperation, string sID);
        public delegate void OnBeforeRemove();
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal Dictionary<string, CMSSJoistType> InnerCollection = new Dictionary<string, CMSSJoistType>();

        public CMSSJoistTypeCollection(CMSSJoistTemplateCollection templates, SCSMaterialTypeCollection materialTypeList, SCSTablePropertyTypeCollection tblPropertyTypeList, OnModified callback1, OnBeforeRemove callback2)
        {
            _templates = templates;
            _tblPropertyTypeList = tblPropertyTypeList;
            _materialTypeList = materialTypeList;
            OnModifiedDelegate = callback1;
            OnBeforeRemoveDelegate = callback2;
        }

        /// <summary>
        /// Create a CMSSJoisttType object  with a template and  added into this collection 
        /// </summary>
        /// <returns></returns>
        public CMSSJoistType Add(string name,
                                 string templateID,
                                 string materialType)
        {
            // An existing name returns null rather than throwing, so callers must check the
            // result.
            if (this.ContainsKey(name))
                return null;

            // An unknown template ID throws KeyNotFoundException from the template collection's
            // indexer before anything is added.
            CMSSJoistType joistType = new CMSSJoistType(name, this._templates[templateID], this._tblPropertyTypeList);

            this.Add(name, joistType);

            return joistType;
        }
#region *****  Dictionary Interface Implementation *****
        /// <summary>
        /// Return a collection of values
        /// </summary>
        public Dictionary<string, CMSSJoistType>.ValueCollection Values
        {
            get { return InnerCollection.Values; }
        }

        /// <summary>
        /// Return a collection of keys
        /// </summary>
        public Dictionary<string, CMSSJoistType>.KeyCollection Keys
        {
            get { return InnerCollection.Keys; }
        }

        /// <summary>
        /// Add a new element given the pair of Key-Value
        /// </summary>
        /// <param name="strKey"></param>
        /// <param name="p"></param>
        public void Add(string strKey, CMSSJoistType p)
        {
            // This overload throws on a duplicate key, unlike the three-argument Add.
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
        /// <returns>CMSSJoistType</returns>
        public CMSSJoistType this[string strKey]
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
#endregion *****  Dictionary Interface Implementation *****
#region *****  ICMSSTrackable Interface  Implementation *****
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
        public void SetModified(bool Modified)
        {
            // Listeners hear only the transition from modified to clean, and only while unlocked.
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
#endregion *****  ICMSSTrackable Interface  Implementation *****

        /// <summary>
        /// Clearing does not set the modified flag or notify.
        /// </summary>
        public void Clear()
        {
            InnerCollection.Clear();
        }
    }

}
