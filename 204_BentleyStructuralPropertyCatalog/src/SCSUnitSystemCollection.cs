/*
 * Defines unit systems, each holding its kinds of quantity and units keyed by name, and a keyed
 * collection of them. The collection creates systems by ID through Add and offers dictionary-style
 * access. It repeats the modified flag and lockable OnModified notification of the tracked
 * collections, though it does not declare ISCSTrackable.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
    [DataContract]
    public class SCSUnitSystem
    {
        [DataMemberAttribute]
        public string Name = string.Empty;
        [DataMemberAttribute]
        public string Description = string.Empty;
        [DataMemberAttribute]
        public string UnitSystemID = string.Empty;
        /// <summary>
        /// Both dictionaries start empty, so a new system can be filled without null checks.
        /// </summary>
        [DataMemberAttribute]
        public Dictionary<string, SCSKindOfQuantity> KindOfQuantities = new Dictionary<string, SCSKindOfQuantity>();
        [DataMemberAttribute]
        public Dictionary<string, SCSUnit> Units = new Dictionary<string, SCSUnit>();
        /// <summary>
        /// Name and Description stay empty until the caller sets them.
        /// </summary>
        public SCSUnitSystem(string strID)
        {
            UnitSystemID = strID;
        }
    }

    [DataContract]
    public class SCSUnitSystemCollection
    {
        /// <summary>
        /// Only this dictionary and the members of each system are serialized.
        /// </summary>
        [DataMemberAttribute]
        internal Dictionary<string, SCSUnitSystem> InnerCollection = new Dictionary<string, SCSUnitSystem>();

        private bool _bModified = false;

        private bool _bLockEvent = false;
        OnModified OnModifiedDelegate = null;

        OnBeforeRemove OnBeforeRemoveDelegate = null;

        public SCSUnitSystemCollection()
        {
        }

        public SCSUnitSystemCollection(OnModified callback1, OnBeforeRemove callback2)
        {
            OnModifiedDelegate = callback1;
            OnBeforeRemoveDelegate = callback2;
        }

        /// <summary>
        /// Returns the new system, or null when the ID is already present, so callers must check
        /// for null before filling it: Add("SI") twice yields a system, then null.
        /// </summary>
        public SCSUnitSystem Add(string strUnitSystemID)
        {
            if (!ContainsKey(strUnitSystemID))
            {
                SCSUnitSystem p = new SCSUnitSystem(strUnitSystemID);
                Add(strUnitSystemID, p);
                return p;
            }
            return null;
        }

        public bool IsModified()
        {
            return _bModified;
        }
        /// <summary>
        /// Notifies OnModified only on a change from modified to unmodified while notifications are
        /// unlocked.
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
        public void LockAllNotification()
        {
            _bLockEvent = true;
        }
        public void UnLockAllNotification()
        {
            _bLockEvent = false;
        }

        public Dictionary<string, SCSUnitSystem>.ValueCollection Values
        {
            get
            {
                return InnerCollection.Values;
            }
        }

        public Dictionary<string, SCSUnitSystem>.KeyCollection Keys
        {
            get
            {
                return InnerCollection.Keys;
            }
        }

        public void Add(string strKey, SCSUnitSystem p)
        {
            InnerCollection.Add(strKey, p);
        }
        public bool ContainsKey(string strKey)
        {
            return InnerCollection.ContainsKey(strKey);
        }
        /// <summary>
        /// Setting by key adds or replaces; the stored system's UnitSystemID is not checked against
        /// the key.
        /// </summary>
        public SCSUnitSystem this[string strKey]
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
        /// Empties the collection; the modified flag is untouched.
        /// </summary>
        public void Clear()
        {
            InnerCollection.Clear();
        }
        public delegate void OnModified(int iOperation, string sID);
        public delegate void OnBeforeRemove();
    }
}
