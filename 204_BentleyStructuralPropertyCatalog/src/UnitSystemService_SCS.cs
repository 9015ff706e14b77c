/*
 * Defines a unit system, holding kinds of quantity and units keyed by name, and a keyed collection
 * of unit systems. The collection uses a modified flag with notification: SetModified(false) after
 * a modified state tells the owner of a batched change unless notifications are locked.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
	[DataContract]
	public class SCSUnitSystem
	{
		[DataMember]
		public string Name = String.Empty;

		[DataMember]
		public string Description = String.Empty;

		[DataMember]
		public string UnitSystemID = String.Empty;

		[DataMember]
		public Dictionary<string, SCSKindOfQuantity> KindOfQuantities = new Dictionary<string, SCSKindOfQuantity>();

		[DataMember]
		public Dictionary<string, SCSUnit> Units = new Dictionary<string, SCSUnit>();
		/// <summary>
		/// Only sets the ID; Name and Description start empty and both dictionaries start empty.
		/// </summary>
		public SCSUnitSystem(string strID)
		{
			UnitSystemID = strID;
		}
	}

	[DataContract]
	public class SCSUnitSystemCollection
	{
		[DataMember]
		internal Dictionary<string, SCSUnitSystem> InnerCollection = new Dictionary<string, SCSUnitSystem>();

		private Boolean _bModified = false;
		private Boolean _bLockEvent = false;

		public SCSUnitSystemCollection()
		{
		}
		public SCSUnitSystemCollection(OnModified callback1, OnBeforeRemove callback2)
		{
			OnModifiedDelegate = callback1;
			OnBeforeRemoveDelegate = callback2;
		}


        /// <summary>
        /// Creates, stores and returns an empty unit system for a new ID; an existing ID returns
        /// null without replacing anything, so callers can tell a new entry from a duplicate.
        /// </summary>
        public SCSUnitSystem Add(string strUnitSystemID)
        {
            if (!this.ContainsKey(strUnitSystemID))
            {
                SCSUnitSystem unitsystem = new SCSUnitSystem(strUnitSystemID);
                this.Add(strUnitSystemID, unitsystem);
				return unitsystem;
            }
			return null;
        }

		public Boolean IsModified()
        {
            return _bModified;
        }

        public void SetModified(Boolean Modified)
        {
            // For example, SetModified(true) then SetModified(false) calls OnModified once with
            // BatchedOperation and an empty ID; a second SetModified(false) calls nothing because
            // the flag is already false.
            if ((!_bLockEvent) && (_bModified) && (!Modified))
            {
                if (OnModifiedDelegate != null)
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


        public delegate void OnModified(int iOperation, string sID);
		public delegate void OnBeforeRemove();
		private OnModified OnModifiedDelegate = null;
		private OnBeforeRemove OnBeforeRemoveDelegate = null;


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

        /// <summary>
        /// Throws on a duplicate key, as Dictionary.Add does.
        /// </summary>
        public void Add(string strKey, SCSUnitSystem p)
        {
            InnerCollection.Add(strKey, p);
        }

        public bool ContainsKey(string strKey)
        {
            return InnerCollection.ContainsKey(strKey);
        }

        /// <summary>
        /// Reading a missing key throws KeyNotFoundException; assigning inserts or replaces
        /// silently, without the null result Add(string) gives for an existing ID.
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

        public void Clear()
        {
            this.InnerCollection.Clear();
        }
    }
}
