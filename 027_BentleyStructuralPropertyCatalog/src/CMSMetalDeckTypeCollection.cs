/*
 * Keeps metal deck types keyed by name. Each type is built from a template looked up by ID in the
 * shared template collection, plus the catalog manager and table property types passed in at
 * construction. The host sets and clears the modified flag, and clearing it while notifications
 * are unlocked reports a commit through the callback.
 */
using System;
using System.Collections.Generic;
using Bentley.Structural.PropertyCatalog.Client.ServiceContract;

namespace Bentley.Structural.PropertyCatalog.Client
{
    internal class CMSMetalDeckTypeCollection : Dictionary<string, CMSMetalDeckType>, ISCTrackable
    {
        public delegate void OnBeforeRemove();

        public delegate void OnModified(int iOperation, string sID);

        private bool _bModified = false;
        private bool _bLockEvent = false;
        private SpcCatalogManager _catalogManager;
        private CMSMetalDeckTemplateCollection _templates;
        private SpcTablePropertyTypeCollection _tblPropertyTypeList;
        private SpcMaterialTypeCollection _materialTypeList;

        private OnModified OnModifiedDelegate = null;
        private OnBeforeRemove OnBeforeRemoveDelegate = null;

        public CMSMetalDeckTypeCollection(SpcCatalogManager catalogManager, CMSMetalDeckTemplateCollection templates, SpcMaterialTypeCollection materialTypeList, SpcTablePropertyTypeCollection tblPropertyTypeList, OnModified callback1, OnBeforeRemove callback2)
        {
            _catalogManager = catalogManager;
            _templates = templates;
            _tblPropertyTypeList = tblPropertyTypeList;
            _materialTypeList = materialTypeList;
            OnModifiedDelegate = callback1;
            OnBeforeRemoveDelegate = callback2;
        }

        /// <summary>
        /// Names are unique keys. A name already present returns null and leaves the existing entry
        /// untouched, so callers must check for null instead of expecting an exception.
        /// </summary>
        public CMSMetalDeckType Add(string name, string templateID, string materialType)
        {
            if (this.ContainsKey(name))
            {
                return null;
            }

            CMSMetalDeckType metaldecktype = new CMSMetalDeckType(_catalogManager, name, _templates[templateID], _tblPropertyTypeList);
            base.Add(name, metaldecktype);
            return metaldecktype;
        }

        public bool IsModified()
        {
            return _bModified;
        }

        /// <summary>
        /// Only a true-to-false change with notifications unlocked calls back with CommitData and
        /// an empty ID. The flag is stored either way, so a commit made while locked is never
        /// reported later. Example: flag true, LockAllNotification, then SetModified(false) gives
        /// no callback, and unlocking afterwards raises nothing.
        /// </summary>
        public void SetModified(bool Modified)
        {
            if (!_bLockEvent)
            {
                if (_bModified && !Modified && OnModifiedDelegate != null)
                {
                    OnModifiedDelegate((int)SCTrackableOperation.CommitData, String.Empty);
                }
            }
            _bModified = Modified;
        }

        /// <summary>
        /// This gates only the commit callback in SetModified; the modified flag keeps changing
        /// while locked.
        /// </summary>
        public void LockAllNotification()
        {
            _bLockEvent = true;
        }

        public void UnLockAllNotification()
        {
            _bLockEvent = false;
        }

        public SpcCatalogManager CatalogManager
        {
            get
            {
                return _catalogManager;
            }
        }
    }

}
