/*
 * Keeps section types keyed by name, builds each one from a template looked up by ID, and tracks a
 * modified flag for the catalog. Add builds a section type from the shared template and
 * table-property-type collections passed to the constructor. SetModified reports a check-in
 * through the modify callback when the flag is cleared, unless notifications are locked.
 */
using System.Collections.Generic;

namespace Bentley.Structural.PropertyCatalog.Client
{
    class SpcSectionTypeCollection : Dictionary<string,SpcSectionType>, ISCTrackable
    {
        public delegate void OnModified(int iOperation, string sID);
        
        public delegate void OnBeforeRemove();

        private SpcCatalogManager _catalogManager;

        private OnModified OnModifiedDelegate = null;
        private OnBeforeRemove OnBeforeRemoveDelegate = null;
        private bool _bModified = false;
        private bool _bLockEvent = false;

        private SpcSectionTemplateCollection _templates;
        private SpcTablePropertyTypeCollection _tblPropertyTypeList;
        private SpcMaterialTypeCollection _materialTypeList;

        public SpcSectionTypeCollection(SpcCatalogManager catalogManager, SpcSectionTemplateCollection templates, SpcMaterialTypeCollection materialTypeList,
            SpcTablePropertyTypeCollection tblPropertyTypeList, OnModified callback1, OnBeforeRemove callback2): base()
        {
            _catalogManager = catalogManager;
            _templates = templates;
            _tblPropertyTypeList = tblPropertyTypeList;
            _materialTypeList = materialTypeList;

            OnModifiedDelegate = callback1;
            OnBeforeRemoveDelegate = callback2;
        }

        public SpcSectionType Add(string name, string templateID, string materialType)
        {
            // Returns null for a name already present, so a duplicate never reaches
            // Dictionary.Add, which would throw; the template is looked up in the shared template
            // collection by templateID.
            if (this.ContainsKey(name))
                return null;

            SpcSectionType sec = new SpcSectionType(_catalogManager, name, _templates[templateID], _tblPropertyTypeList);

            base.Add(name, sec);
            return sec;
        }

        public bool IsModified()
        {
            return _bModified;
        }

        public void SetModified(bool Modified)
        {
            // Notifies only on a true-to-false change: with the flag true, SetModified(false)
            // calls the callback with CheckIn and an empty ID, while SetModified(true) or a
            // repeated false does not; a lock suppresses the call but the flag is still stored.
            if ((!_bLockEvent && (_bModified && !Modified)) && OnModifiedDelegate != null)
            {
                OnModifiedDelegate((int)SCModifyOperation.CheckIn, "");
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

        public SpcCatalogManager CatalogManager
        {
            get
            {
                return _catalogManager;
            }
        }

        
    }
}
