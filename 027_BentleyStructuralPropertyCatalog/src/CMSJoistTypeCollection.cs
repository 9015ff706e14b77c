using System.Collections.Generic;

namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// Joist types keyed by name; it tracks one modified flag for the whole collection and reports
    /// its clearing to the owner.
    /// </summary>
    class CMSJoistTypeCollection:Dictionary<string,CMSJoistType>,ISCTrackable
    {
        private SpcCatalogManager _catalogManager;
        private OnModified OnModifiedDelegate;
        private OnBeforeRemove OnBeforeRemoveDelegate;
        private bool _bModified = false;
        private bool _bLockEvent = false;
        CMSJoistTemplateCollection _templates;
        SpcTablePropertyTypeCollection _tblPropertyTypeList;
        SpcMaterialTypeCollection _materialTypeList;
        
        public delegate void OnModified(int iOperation, string sID);
        /// <summary>
        /// It could be used to notify user the current object will be deleted, so that user could do something before removal
        /// </summary>
        public delegate void OnBeforeRemove();

        public CMSJoistTypeCollection(SpcCatalogManager catalogManager, CMSJoistTemplateCollection templates, SpcMaterialTypeCollection materialTypeList, SpcTablePropertyTypeCollection tblPropertyTypeList, OnModified callback1, OnBeforeRemove callback2)
            : base()
        {
            _catalogManager = catalogManager;
            _templates = templates;
            _tblPropertyTypeList = tblPropertyTypeList;
            _materialTypeList = materialTypeList;
            OnModifiedDelegate = callback1;
            OnBeforeRemoveDelegate = callback2;
        }

        public CMSJoistType Add(string name,string templateID,string materialType)
        {
            // A name already present yields null and leaves the existing entry as it is, so
            // callers must check the result.
            if (this.ContainsKey(name))
                return null;
            // The template must exist in the template collection or the indexer throws; the
            // material type argument is not used here.
            CMSJoistType type = new CMSJoistType(_catalogManager, name, _templates[templateID], _tblPropertyTypeList);
            base.Add(name, type);
            return type;
        }
        #region ISCTrackable Interface
        public bool IsModified()
        {
            return _bModified;
        }

        public void SetModified(bool Modified)
        {          
            // Only a change from modified to unmodified notifies the owner, and not while
            // notifications are locked; setting true, or setting false when already false, stays
            // silent.
            if (_bLockEvent == false && _bModified == true && Modified == false)
            {
                if (OnModifiedDelegate != null)
                    OnModifiedDelegate(3, "");//to avoid fire event from child level
            }
            _bModified = Modified;
        }

        /// <summary>
        /// Lock the notification for whole object, won't fire event.
        /// If enter client function next time, it should unlock the notification, and ignore local changes.
        /// </summary>
        public void LockAllNotification()
        {
            // While locked, clearing the modified flag still resets it, but the owner gets no
            // notice of that change.
            _bLockEvent = true;
        }

        public void UnLockAllNotification()
        {
            _bLockEvent = false;
        }


        public SpcCatalogManager CatalogManager
        {
            get { return _catalogManager; }    
        }

        #endregion
    }

}
