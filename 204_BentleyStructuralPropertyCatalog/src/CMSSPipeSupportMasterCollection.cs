/*
 * Stores pipe support masters keyed by string in a dictionary, the only data-contract member, so
 * the callbacks and the modified and lock flags are not serialized. Callers add, look up or
 * replace masters directly. UpdatePipeSupportTemplateList routes a template ID to one master's
 * AddTemplateID. SetModified reports a cleared modified flag to the owner through OnModified
 * unless notifications are locked.
 */
using System.Diagnostics.CodeAnalysis;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
    [DataContract]
    public class CMSSPipeSupportMasterCollection : ISCSTrackable
    {
        private bool _bModified;
        private bool _bLockEvent;
        public delegate void OnModified(int iOperation, string sID);
        OnModified OnModifiedDelegate;
        public delegate void OnBeforeRemove();
        OnBeforeRemove OnBeforeRemoveDelegate;
        [DataMember]
        internal Dictionary<string, CMSSPipeSupportMaster> InnerCollection = new Dictionary<string, CMSSPipeSupportMaster>();

        /// <summary>
        /// Both callbacks are explicitly null, so SetModified never notifies for an instance built
        /// here.
        /// </summary>
        public CMSSPipeSupportMasterCollection()
        {
            this.OnModifiedDelegate = null;
            this.OnBeforeRemoveDelegate = null;
        }

        public CMSSPipeSupportMasterCollection(OnModified callback1, OnBeforeRemove callback2)
        {
            this.OnModifiedDelegate = callback1;
            this.OnBeforeRemoveDelegate = callback2;
        }

        /// <summary>
        /// Test whether the category is modified or not
        /// </summary>
        /// <returns></returns>
        public bool IsModified()
        {
            return _bModified;
        }

        /// <summary>
        /// set the modified value
        /// notify owner about the modification if modified flag switches from true to false
        /// </summary>
        /// <param name="Modified"></param>
        public void SetModified(bool Modified)
        {
            // Calls back only when the flag goes from true to false while unlocked, with operation
            // 3 and an empty ID. Setting true, or clearing a flag that is already false, is
            // silent.
            if (!_bLockEvent && _bModified && !Modified)
            {
                if (OnModifiedDelegate != null)
                {
                    OnModifiedDelegate(3, "");
                }
            }

            _bModified = Modified;
        }

        /// <summary>
        /// Lock all children event notification
        /// used by loader to prevent infinite loop
        /// </summary>
        public void LockAllNotification()
        {
            // The locked state suppresses only the callback; _bModified still takes each new
            // value.
            _bLockEvent = true;
        }

        /// <summary>
        /// release all children event notification
        /// used by loader to prevent infinite loop
        /// </summary>
        public void UnLockAllNotification()
        {
            _bLockEvent = false;
        }

        /// <summary>
        /// Access elements through an iterator
        /// </summary>
        public Dictionary<string, CMSSPipeSupportMaster>.ValueCollection Values
        {
            get
            {
                return this.InnerCollection.Values;
            }
        }

        /// <summary>
        /// Access keys through an iterator
        /// </summary>
        public Dictionary<string, CMSSPipeSupportMaster>.KeyCollection Keys
        {
            get
            {
                return this.InnerCollection.Keys;
            }
        }

        /// <summary>
        /// Throws ArgumentException if the key is already present; use the indexer setter to
        /// overwrite an entry.
        /// </summary>
        public void Add(string strKey, CMSSPipeSupportMaster p)
        {
            this.InnerCollection.Add(strKey, p);
        }

        public bool ContainsKey(string strKey)
        {
            return this.InnerCollection.ContainsKey(strKey);
        }

        public CMSSPipeSupportMaster this[string strKey]
        {
            get
            {
                return this.InnerCollection[strKey];
            }
            set
            {
                // Inserts when the key is new and overwrites the entry otherwise, without touching
                // the modified flag.
                this.InnerCollection[strKey] = value;
            }
        }

        public Int32 Count
        {
            get
            {
                return this.InnerCollection.Count;
            }
        }

        /// <summary>
        /// Returns false when no master is stored under the ID, or when the stored value is null.
        /// Otherwise it forwards to AddTemplateID and returns true, even if that template ID was
        /// already listed. A null master ID makes TryGetValue throw ArgumentNullException.
        /// </summary>
        public bool UpdatePipeSupportTemplateList(string strPipeSupportMasterID, string strTemplateID)
        {
            CMSSPipeSupportMaster pipeSupportMaster = null;
            InnerCollection.TryGetValue(strPipeSupportMasterID, out pipeSupportMaster);
            if (pipeSupportMaster != null)
            {
                pipeSupportMaster.AddTemplateID(strTemplateID);
                return true;
            }
            return false;
        }

        public void Clear()
        {
            // Empties the dictionary without notifying anyone and without changing the modified
            // flag.
            InnerCollection.Clear();
        }
    }
}
