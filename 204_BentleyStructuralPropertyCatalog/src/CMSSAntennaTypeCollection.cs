/*
 * Holds antenna types keyed by name in a single dictionary. That dictionary is the only member
 * marked for data-contract serialization, so the template and table property-type references exist
 * only when a constructor supplies them, and so do the callbacks. Add(name, templateID) builds a
 * type from the template collection and the shared property-type list, while Add(key, value) is
 * the call that actually stores an entry. A modified flag guarded by a lock tracks changes, and
 * clearing that flag while unlocked reports to the owner through the OnModified callback.
 */
using System.Diagnostics.CodeAnalysis;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Runtime.Serialization;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
    [DataContract]
    public class CMSSAntennaTypeCollection : ISCSTrackable
    {
        private bool _bModified;
        private bool _bLockEvent;
        public delegate void OnModified(int iOperation, string sID);
        OnModified OnModifiedDelegate;
        public delegate void OnBeforeRemove();
        OnBeforeRemove OnBeforeRemoveDelegate;
        private CMSSAntennaTemplateCollection _templates;
        private SCSTablePropertyTypeCollection _tblPropertyTypeList;
        [DataMember]
        public Dictionary<string, CMSSAntennaType> InnerCollection = new Dictionary<string, CMSSAntennaType>();

        /// <summary>
        /// Sets the template and property-type sources that Add(name, templateID) needs. The
        /// callbacks stay null, so SetModified never notifies for an instance built here.
        /// </summary>
        public CMSSAntennaTypeCollection(CMSSAntennaTemplateCollection templates, SCSTablePropertyTypeCollection tblPropertyTypeList)
        {
            _templates = templates;
            _tblPropertyTypeList = tblPropertyTypeList;
        }

        /// <summary>
        /// Sets only the callbacks. _templates stays null, so Add(name, templateID) on an instance
        /// built here ends in a null reference whenever the name is new.
        /// </summary>
        public CMSSAntennaTypeCollection(OnModified callback1, OnBeforeRemove callback2)
        {
            this.OnModifiedDelegate = callback1;
            this.OnBeforeRemoveDelegate = callback2;
        }

        public Dictionary<string, CMSSAntennaType>.ValueCollection Values
        {
            get
            {
                return this.InnerCollection.Values;
            }
        }

        public Dictionary<string, CMSSAntennaType>.KeyCollection Keys
        {
            get
            {
                return this.InnerCollection.Keys;
            }
        }

        /// <summary>
        /// Inserts the pair exactly as given. Dictionary.Add throws ArgumentException on a
        /// duplicate key and ArgumentNullException on a null key.
        /// </summary>
        public void Add(string strKey, CMSSAntennaType p)
        {
            this.InnerCollection.Add(strKey, p);
        }

        public bool ContainsKey(string strKey)
        {
            return this.InnerCollection.ContainsKey(strKey);
        }

        /// <summary>
        /// Read-only indexer; a missing key throws KeyNotFoundException from the dictionary.
        /// </summary>
        public CMSSAntennaType this[string strKey]
        {
            get
            {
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
        /// Returns null when the name is already a key. Otherwise it creates a type from
        /// _templates[templateID] and the shared property-type list and returns it without placing
        /// it in InnerCollection. A caller that wants it kept stores it with Add(name, obj).
        /// </summary>
        public CMSSAntennaType Add(string name, string templateID)
        {
            if (ContainsKey(name))
            {
                return null;
            }
            CMSSAntennaType obj = new CMSSAntennaType(name, _templates[templateID], _tblPropertyTypeList);
            return obj;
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
            // Notifies only on a true-to-false change while unlocked, passing operation 3 and an
            // empty ID. For example, a flag that is true followed by SetModified(false) calls back
            // once, and a second SetModified(false) is silent.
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
            // While locked, SetModified still updates the flag but sends no callback.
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
            // Removes every entry; the modified flag, the lock and the callbacks are left as they
            // were.
            InnerCollection.Clear();
        }
    }
}
