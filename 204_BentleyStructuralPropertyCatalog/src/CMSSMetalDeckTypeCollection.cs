/*
 * Stores metal deck types by name in a dictionary that is serialized as a data member. The
 * constructor keeps the template collection, material type list and master property type list,
 * along with two callbacks. Add(name, templateID, materialType) looks up the template by ID and
 * passes it, together with the master list, to each new type. A modified flag raises the
 * OnModified callback on change, unless notifications are locked.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bentley.Structural.PropertyCatalog.ServerData
{    
    [DataContractAttribute]
    public class CMSSMetalDeckTypeCollection : ISCSTrackable
    {  
        /// <summary>
        /// None of these collections or callbacks are data members, so a deserialized instance has
        /// them all null.
        /// </summary>
        public CMSSMetalDeckTypeCollection(CMSSMetalDeckTemplateCollection templates,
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
        /// Returns null for a name that is already present. The template comes from the template
        /// collection's indexer, which throws KeyNotFoundException for an unknown templateID. The
        /// new type's table name is the template ID, an underscore and the name, with spaces
        /// changed to underscores, and its connection is "MetalDeckDatabase".
        /// </summary>
        public CMSSMetalDeckType Add(string name, string templateID, string materialType)
        {
            if (ContainsKey(name))
            {
                return null;
            }

            CMSSMetalDeckType type = new CMSSMetalDeckType(name, _templates[templateID], _tblPropertyTypeList);
            Add(name, type);

            return type;
        }

        #region overriden members

        public Dictionary<string, CMSSMetalDeckType>.ValueCollection Values
        {
            get { return InnerCollection.Values; }
        }

        public Dictionary<string, CMSSMetalDeckType>.KeyCollection Keys
        {
            get { return InnerCollection.Keys; }
        }

        public void Add(string strKey, CMSSMetalDeckType p)
        {
            // Throws on a duplicate or null key.
            InnerCollection.Add(strKey, p);
        }


        public bool ContainsKey(string strKey)
        {
            return InnerCollection.ContainsKey(strKey);
        }

        public CMSSMetalDeckType this[string strKey]
        {
            // Throws KeyNotFoundException when the key is absent.
            get { return InnerCollection[strKey]; }
        }

        public int Count
        {
            get { return InnerCollection.Count; }
        }
        #endregion

        #region ICMSSTrackable Members

        bool _bModified = false;
        bool _bLockEvent = false;

        public delegate void OnModified(int iOperation, string sID);
        OnModified OnModifiedDelegate = null;

        public delegate void OnBeforeRemove();
        OnBeforeRemove OnBeforeRemoveDelegate = null;

        public bool IsModified()
        {
            return _bModified;
        }

        public void SetModified(bool Modified)
        {
            // Fires only when the flag goes from true to false, with notifications unlocked and a
            // delegate set, passing 3 and an empty ID.
            if (!_bLockEvent && _bModified && !Modified && OnModifiedDelegate != null)
            {
                OnModifiedDelegate(3, "");
            }
            _bModified = Modified;
        }

        #endregion

        #region Local Variables
        [DataMember]
        internal Dictionary<string, CMSSMetalDeckType> InnerCollection = new Dictionary<string, CMSSMetalDeckType>();

        CMSSMetalDeckTemplateCollection _templates;
        SCSTablePropertyTypeCollection _tblPropertyTypeList;
        SCSMaterialTypeCollection _materialTypeList;

        #endregion
       
        #region ICMSSTrackable Members
        public void LockAllNotification()
        {
            // Blocks only the callback; the modified flag is still updated.
            _bLockEvent = true;
        }

        public void UnLockAllNotification()
        {
            _bLockEvent = false;
        }
        #endregion

        #region ICMSSTrackable Members


        public void Clear()
        {
            // Removes all types but leaves the flag, the lock and the stored collections
            // unchanged.
            InnerCollection.Clear();
        }

        #endregion
    }
}
