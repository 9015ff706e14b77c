/*
 * Holds catalog properties keyed by ID and reports batched changes to an owner through an optional
 * callback. AddProperty builds a fresh copy of an incoming property, resolves its unit for the
 * requested unit system, applies the local convention and stores it, while Add inserts an existing
 * object unchanged. Callers mark the collection modified during changes and later clear the flag,
 * which is when the owner is told; locking notifications suppresses that call.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
	[DataContract]
    public class SCSPropertyCollection : ISCSTrackable
	{
        // NOTE: This is meant to be an inner collection, It will not do all the correct host update you need to when adding and removing child collection to/from a host collection (e.g. ResourceCatalog)
        // For that, you must use the ResourceCatalog host collection Add() and Remove() methods.  ProjectCatalog does not have host collection so you can use inner collection Add method directly.
		[DataMember]
		internal Dictionary<string, SCSProperty> InnerCollection;
        private Boolean _bModified = false;
        private Boolean _bLockEvent = false;

		public delegate void OnModified(int iOperation, string sID);
        public delegate void OnBeforeRemove();
        private OnModified OnModifiedDelegate = null;
        private OnBeforeRemove OnBeforeRemoveDelegate = null;

        public SCSPropertyCollection()
		{
            InnerCollection = new Dictionary<string, SCSProperty>();
        }

        public SCSPropertyCollection(OnModified callback1, OnBeforeRemove callback2)
        {
            InnerCollection = new Dictionary<string, SCSProperty>();
            OnModifiedDelegate = callback1;
            OnBeforeRemoveDelegate = callback2;
        }

        /// <summary>
        /// Returns null and leaves the collection unchanged when the ID is already present. The
        /// copy takes names, type, value, priority, category, SQL string and attributes, but not
        /// DBID, lock state or system-specific units, so its DBID equals its ID.
        /// </summary>
        public SCSProperty AddProperty(SCSLocalConvention localConvention, SCSProperty p, string strUnitSystem)
        {
            if (!InnerCollection.ContainsKey(p.ID))
            {
                SCSProperty prop = new SCSProperty(p.ID);
                prop.DisplayName = p.DisplayName;
                prop.Description = p.Description;
                prop.PropertyType = p.PropertyType;
                prop.KindOfQuantity = p.KindOfQuantity;
                prop.SValue = p.SValue;
                prop.DisplayPriority = p.DisplayPriority;
                prop.Category = p.Category;
                prop.SqlFieldString = p.SqlFieldString;
                if( p.Attributes!=null &&p.Attributes.Count>0)
                {
                    foreach(String key in p.Attributes.Keys)
                    {
                        prop.SetAttribute(key, p.Attributes[key]);
                    }
                }
                // No unit system means p's default Unit; otherwise p's unit for that system,
                // falling back to its Unit; OutputUnit starts equal to it.
                if( String.IsNullOrEmpty(strUnitSystem))
                    prop.Unit = p.Unit;
                else
                    prop.Unit = p.GetUnit(strUnitSystem);
                prop.OutputUnit = prop.Unit;
                
                if (localConvention != null)
                {
                    prop.UpdatePropertyInLocalConvention(strUnitSystem,localConvention);
                }
                
                // Keyed by prop.ID read after the convention update, which may have replaced the
                // ID.
                InnerCollection.Add(prop.ID, prop);
				return prop;
            }
            return null;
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
        /// Stores p as is under strKey; Dictionary.Add throws on a duplicate key, and no callback
        /// fires.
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

        public Boolean IsModified()
        {
            return _bModified;
        }

        public void SetModified(Boolean Modified)
        {
            // The callback fires only on a true-to-false transition while notifications are
            // unlocked, so a batch of edits yields one BatchedOperation call; while locked the
            // flag still clears and that call is not made later.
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

        /// <summary>
        /// Empties the entries without touching the modified flag or calling back.
        /// </summary>
        public void Clear()
        {
            this.InnerCollection.Clear();
        }
    };
}
