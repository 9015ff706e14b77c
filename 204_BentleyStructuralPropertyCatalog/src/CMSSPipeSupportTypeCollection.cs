/*
 * Stores pipe support types keyed by name, together with the template collection, the shared table
 * property-type list and a material type list passed in at construction. Add(name, templateID,
 * materialType) is the creating path: it rejects an existing name, resolves the template, builds
 * the type with the shared property-type list and inserts it. Only the dictionary is a
 * data-contract member, so the references and callbacks come from the constructor alone.
 * SetModified reports a cleared modified flag through OnModified unless notifications are locked.
 */
using System.Diagnostics.CodeAnalysis;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
    [DataContract]
    public class CMSSPipeSupportTypeCollection : ISCSTrackable
    {
        private bool _bModified;
        private bool _bLockEvent;
        public delegate void OnModified(int iOperation, string sID);
        OnModified OnModifiedDelegate;
        public delegate void OnBeforeRemove();
        OnBeforeRemove OnBeforeRemoveDelegate;
        private CMSSPipeSupportTemplateCollection _templates;
        private SCSTablePropertyTypeCollection _tblPropertyTypeList;
        private SCSMaterialTypeCollection _materialTypeList;
        [DataMember]
        internal Dictionary<string, CMSSPipeSupportType> InnerCollection = new Dictionary<string, CMSSPipeSupportType>();

        /// <summary>
        /// This is the only constructor, so every instance receives the lookups that Add needs,
        /// though any of them may still be passed as null.
        /// </summary>
        public CMSSPipeSupportTypeCollection(CMSSPipeSupportTemplateCollection templates, SCSMaterialTypeCollection materialTypeList,
                                        SCSTablePropertyTypeCollection tblPropertyTypeList, OnModified callback1, OnBeforeRemove callback2)
        {
            _templates = templates;
            _tblPropertyTypeList = tblPropertyTypeList;
            _materialTypeList = materialTypeList;
            this.OnModifiedDelegate = callback1;
            this.OnBeforeRemoveDelegate = callback2;
        }

        public CMSSPipeSupportType Add(string name, string templateID, string materialType)
        {
            // Returns null rather than throwing when the name is already present, and the existing
            // entry is left untouched.
            if (ContainsKey(name))
            {
                return null;
            }
            // An unknown templateID throws KeyNotFoundException from the template collection
            // before anything is inserted.
            CMSSPipeSupportType pipeSupport = new CMSSPipeSupportType(name, _templates[templateID], _tblPropertyTypeList);
            // Inserted under the same name that became its ID, so the key and pipeSupport.ID agree
            // on this path.
            Add(name, pipeSupport);
            return pipeSupport;
        }

        /// <summary>
        /// Access elements through an iterator
        /// </summary>
        public Dictionary<string, CMSSPipeSupportType>.ValueCollection Values
        {
            get
            {
                return this.InnerCollection.Values;
            }
        }

        /// <summary>
        /// Access keys through an iterator
        /// </summary>
        public Dictionary<string, CMSSPipeSupportType>.KeyCollection Keys
        {
            get
            {
                return this.InnerCollection.Keys;
            }
        }

        public void Add(string strKey, CMSSPipeSupportType p)
        {
            // A direct insert: nothing ties the key to the type's ID, and a duplicate key throws
            // ArgumentException.
            this.InnerCollection.Add(strKey, p);
        }

        public bool ContainsKey(string strKey)
        {
            return this.InnerCollection.ContainsKey(strKey);
        }

        public CMSSPipeSupportType this[string strKey]
        {
            get
            {
                // Read-only; a missing name throws KeyNotFoundException, unlike
                // CMSSPipeSupportType's property indexer, which returns null.
                return this.InnerCollection[strKey];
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
        /// <param name="Modified">new modified value</param>
        public void SetModified(bool Modified)
        {
            // Operation 3 with an empty ID is sent only on a true-to-false change while unlocked;
            // every other call just records the value.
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
            // Suppresses the callback only; SetModified still records each value while locked.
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

        public void Clear()
        {
            // Does not raise OnModified or change the modified flag; the template, property-type
            // and material references are kept.
            InnerCollection.Clear();
        }

    }
}
