/*
 * Wraps a dictionary of properties keyed by ID, tracking a modified flag and raising a callback
 * when that flag is cleared. AddProperty is the copying entry point: it rejects an ID already
 * present, builds a new property from selected fields of the source, picks its unit for the
 * requested unit system, applies any local convention and stores the result. Add and the indexer
 * pass straight through to the dictionary without copying or duplicate checks. Notification can be
 * suppressed with LockAllNotification until UnLockAllNotification is called.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace Bentley.Structural.PropertyCatalog.ServerData
{
    [DataContract]
    public class SCSPropertyCollection : ISCSTrackable
    {
        [DataMemberAttribute]
        internal Dictionary<string, SCSProperty> InnerCollection;

        private bool _bModified = false;

        private bool _bLockEvent = false;
        OnModified OnModifiedDelegate = null;

        OnBeforeRemove OnBeforeRemoveDelegate = null;

        public SCSPropertyCollection()
        {
            InnerCollection = new Dictionary<string, SCSProperty>();
        }


        /// <summary>
        /// This constructor creates an empty InnerCollection and stores the given callbacks.
        /// </summary>
        public SCSPropertyCollection(OnModified callback1, OnBeforeRemove callback2)
        {
            InnerCollection = new Dictionary<string, SCSProperty>();
            OnModifiedDelegate = callback1;
            OnBeforeRemoveDelegate = callback2;
        }


        public SCSProperty AddProperty(SCSLocalConvention localConvention, SCSProperty p, string strUnitSystem)
        {
            // Returns null instead of throwing when the ID is already present, so callers must
            // check the result.
            if (InnerCollection.ContainsKey(p.ID))
                return null;

            // Copies selected fields rather than using Clone, so DBID stays equal to ID and the
            // lock flag, UnitSystem and system-specific units are not carried over.
            SCSProperty newp = new SCSProperty(p.ID);

            newp.DisplayName = p.DisplayName;
            newp.Description = p.Description;
            newp.PropertyType = p.PropertyType;
            newp.KindOfQuantity = p.KindOfQuantity;
            newp.SValue = p.SValue;

            newp.DisplayPriority = p.DisplayPriority;

            newp.Category = p.Category;

            newp.SqlFieldString = p.SqlFieldString;

            if (p.Attributes != null)
            {
                if (p.Attributes.Count > 0)
                {
                    foreach(string key in p.Attributes.Keys)
                    {
                        newp.SetAttribute(key,p.Attributes[key]);
                    }
                }
            }

            // With no unit system the source's plain Unit is used; otherwise GetUnit picks that
            // system's unit, falling back to Unit.
            if (string.IsNullOrEmpty(strUnitSystem))
            {
                newp.Unit = p.Unit;
            }
            else
            {
                newp.Unit = p.GetUnit(strUnitSystem);
            }

            // OutputUnit starts equal to Unit, so the local convention below changes it only when
            // its unit differs.
            newp.OutputUnit = newp.Unit; 

            if (localConvention != null)
            {
                newp.UpdatePropertyInLocalConvention(strUnitSystem, localConvention);
            }

            // Keyed by the ID after the convention update, which can differ from the ID checked
            // above; a key already present makes Dictionary.Add throw.
            InnerCollection.Add(newp.ID, newp);
            return newp;
        }

        public Dictionary<string, SCSProperty>.ValueCollection Values
        {
            get
            {
                return InnerCollection.Values;
            }
        }

        public Dictionary<string, SCSProperty>.KeyCollection Keys
        {
            get
            {
                return InnerCollection.Keys;
            }
        }

        /// <summary>
        /// Adds the given instance under strKey with no copy, no unit handling and no modified
        /// flag; a duplicate key throws.
        /// </summary>
        public void Add(string strKey, SCSProperty p)
        {
            InnerCollection.Add(strKey, p);
        }
        public bool ContainsKey(string strKey)
        {
            return InnerCollection.ContainsKey(strKey);
        }
        public SCSProperty this[string strKey]
        {
            get
            {
                return InnerCollection[strKey];
            }
        }

        public bool IsModified()
        {
            return _bModified;
        }

        /// <summary>
        /// The callback fires only on a true-to-false change while notifications are unlocked,
        /// passing the OnModified event code and an empty ID; setting true never fires it.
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

        /// <summary>
        /// Empties the dictionary without touching the modified flag or raising any callback.
        /// </summary>
        public void Clear()
        {
            InnerCollection.Clear();
        }
        public delegate void OnModified(int iOperation, string sID);
        public delegate void OnBeforeRemove();
    }
}
