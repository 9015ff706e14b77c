using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
	/// <summary>
	/// Shapes keyed by string, with a modified flag. Only InnerCollection is a data member, so the
	/// flag and callbacks are not serialized.
	/// </summary>
	[DataContract]
    public class SCSShapeCollection : ISCSTrackable
    {
		[DataMember]
		internal Dictionary<string, SCSShape> InnerCollection = new Dictionary<string, SCSShape>();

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


        public Boolean IsModified()
        {
            return _bModified;
        }

        /// <summary>
        /// The callback fires only when the flag changes from true to false while notifications are
        /// unlocked. It reports one batched operation with an empty ID, not each change.
        /// </summary>
        public void SetModified(Boolean Modified)
        {
            if ((!_bLockEvent) && (_bModified) && (!Modified) && (OnModifiedDelegate != null))
            {
                OnModifiedDelegate((int)OnModifiedOperations.BatchedOperation, "");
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


		// NOTE: This is meant to be an inner collection, It will not do all the correct host update you need to when adding and removing child collection to/from a host collection (e.g. ResourceCatalog)
		// For that, you must use the ResourceCatalog host collection Add() and Remove() methods.  ProjectCatalog does not have host collection so you can use inner collection Add method directly.
		private Boolean _bModified = false;
        private Boolean _bLockEvent = false;

		public delegate void OnModified(int iOperation, string sID);
		public delegate void OnBeforeRemove();
		private OnModified OnModifiedDelegate = null;
        private OnBeforeRemove OnBeforeRemoveDelegate = null;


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

        /// <summary>
        /// Throws on a duplicate key, while the indexer setter replaces the entry. Neither one sets
        /// the modified flag.
        /// </summary>
        public void Add(string strKey, SCSShape p)
        {
            InnerCollection.Add(strKey, p);
        }

        public bool ContainsKey(string strKey)
        {
            return InnerCollection.ContainsKey(strKey);
        }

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
        /// An unknown shape ID returns false and changes nothing.
        /// </summary>
        public bool UpdateSectionTemplateList(string strShapeID, string strTemplateID)
        {
            SCSShape shape = null;
            InnerCollection.TryGetValue(strShapeID, out shape);
            if (shape != null)
            {
                shape.AddTemplateID(strTemplateID);
                return true;
            }
            return false;
        }

        public void Clear()
        {
            this.InnerCollection.Clear();
        }
    };
}
