/*
 * Keyed collection of material types that wraps a dictionary, which is its only serialized member,
 * and carries the modified flag and notification lock of the ISCSTrackable collections. The
 * template-based constructor supplies the template set and table property types that Add(name,
 * templateID) passes to each new SCSMaterialType. SetModified reports to the OnModified callback
 * when the flag is cleared, unless notifications are locked.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
    [DataContract]
    public class SCSMaterialTypeCollection : ISCSTrackable
    {
        private bool _bModified = false;

        private bool _bLockEvent = false;
        OnModified OnModifiedDelegate = null;

        OnBeforeRemove OnBeforeRemoveDelegate = null;

        SCSMaterialTemplateCollection _templates;
        SCSTablePropertyTypeCollection _tblPropertyTypeList;

        public Dictionary<string, SCSMaterialType>.ValueCollection Values
        {
            get
            {
                return InnerCollection.Values;
            }
        }

        public Dictionary<string, SCSMaterialType>.KeyCollection Keys
        {
            get
            {
                return InnerCollection.Keys;
            }
        }
        public void Add(string strKey, SCSMaterialType p)
        {
            InnerCollection.Add(strKey, p);
        }
        public bool ContainsKey(string strKey)
        {
            return InnerCollection.ContainsKey(strKey);
        }
        public SCSMaterialType this[string strKey]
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

        [DataMemberAttribute]
        public Dictionary<string, SCSMaterialType> InnerCollection = new Dictionary<string, SCSMaterialType>();

        public SCSMaterialTypeCollection(SCSMaterialTemplateCollection templates, SCSTablePropertyTypeCollection tblPropertyTypeList)
        {
            _templates = templates;
            _tblPropertyTypeList = tblPropertyTypeList;
        }

        public SCSMaterialTypeCollection(OnModified callback1, OnBeforeRemove callback2)
        {
            OnModifiedDelegate = callback1;
            OnBeforeRemoveDelegate = callback2;
        }

        /// <summary>
        /// Returns null and leaves the collection unchanged when the name is already taken;
        /// otherwise the name serves as both the key and the material's name.
        /// </summary>
        public SCSMaterialType Add(string name, string templateID)
        {
            if (ContainsKey(name))
            {
                return null;
            }
            SCSMaterialType p = new SCSMaterialType(name, _templates[templateID], _tblPropertyTypeList);
            Add(name,p);
            return p;
        }

        public bool IsModified()
        {
            return _bModified;
        }

        /// <summary>
        /// Fires OnModified only on a change from modified to unmodified while notifications are
        /// unlocked; setting true, or false again, raises nothing. For example, true then false
        /// calls the callback once, with the OnModified code and an empty ID.
        /// </summary>
        public void SetModified(bool Modified)
        {
            if (_bModified == true && Modified == false && _bLockEvent == false)
            {
                if (OnModifiedDelegate != null)
                {
                    OnModifiedDelegate((int)SCCollectionEvents.OnModified, "");
                }
            }
            _bModified = Modified;
        }

        /// <summary>
        /// While locked, clearing the modified flag still takes effect but sends no notification.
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
        /// Empties the dictionary but leaves the modified flag as it is.
        /// </summary>
        public void Clear()
        {
            InnerCollection.Clear();
        }

        public delegate void OnModified(int iOperation, string sID);
        public delegate void OnBeforeRemove();
    }
}
