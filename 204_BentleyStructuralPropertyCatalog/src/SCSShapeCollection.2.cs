/*
 * Keyed set of shapes with the same modified flag and lockable notification as the other tracked
 * collections; UpdateSectionTemplateList adds a template ID to an existing shape. Both
 * constructors leave the dictionary ready, and the callback constructor wires OnModified for
 * SetModified.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
    [DataContract]
    public class SCSShapeCollection : ISCSTrackable
    {
        /// <summary>
        /// The dictionary is the serialized state; the flag, the lock and the callbacks are not
        /// data members.
        /// </summary>
        [DataMemberAttribute]
        internal Dictionary<string, SCSShape> InnerCollection = new Dictionary<string, SCSShape>();

        private bool _bModified = false;

        private bool _bLockEvent = false;
        OnModified OnModifiedDelegate = null;

        OnBeforeRemove OnBeforeRemoveDelegate = null;

        /// <summary>
        /// Without callbacks, SetModified changes the flag silently.
        /// </summary>
        public SCSShapeCollection()
        {
            OnModifiedDelegate = null;
            OnBeforeRemoveDelegate = null;
        }

        public SCSShapeCollection(OnModified callback1, OnBeforeRemove callback2)
        {
            OnModifiedDelegate = callback1;
            OnBeforeRemoveDelegate = callback2;
        }

        public bool IsModified()
        {
            return _bModified;
        }

        /// <summary>
        /// Calls OnModified only on a true-to-false change while unlocked: SetModified(true) then
        /// SetModified(false) notifies once.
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
        /// While locked, clearing the flag updates it without a callback.
        /// </summary>
        public void LockAllNotification()
        {
            _bLockEvent = true;
        }

        public void UnLockAllNotification()
        {
            _bLockEvent = false;
        }

        public Dictionary<string, SCSShape>.ValueCollection Values
        {
            get
            {
                return InnerCollection.Values;
            }
        }

        public Dictionary<string, SCSShape>.KeyCollection Keys
        {
            get
            {
                return InnerCollection.Keys;
            }
        }

        public void Add(string strKey, SCSShape p)
        {
            InnerCollection.Add(strKey, p);
        }
        public bool ContainsKey(string strKey)
        {
            return InnerCollection.ContainsKey(strKey);
        }
        /// <summary>
        /// The setter adds or replaces, unlike Add, which throws on a duplicate key.
        /// </summary>
        public SCSShape this[string strKey]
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
        /// Returns false without adding anything when no shape has strShapeID; TryGetValue avoids
        /// the exception the indexer raises for a missing key.
        /// </summary>
        public bool UpdateSectionTemplateList(string strShapeID, string strTemplateID)
        {
            SCSShape shape = null;
            InnerCollection.TryGetValue(strShapeID, out shape);
            if ( shape != null)
            {
                shape.AddTemplateID(strTemplateID);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes all shapes but keeps the modified flag.
        /// </summary>
        public void Clear()
        {
            InnerCollection.Clear();
        }

        public delegate void OnModified(int iOperation, string sID);
        public delegate void OnBeforeRemove();
    }
}
