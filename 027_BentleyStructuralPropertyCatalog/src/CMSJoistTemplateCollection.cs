using System.Collections.Generic;

namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// Used by CatalogManager, wrapping a dictionary of CMSJoistTemplate by ID
    /// </summary>
    class CMSJoistTemplateCollection : Dictionary<string, CMSJoistTemplate>, ISCTrackable
    {

        //Values
        bool _bModified;
        bool _bLockEvent;

        SpcCatalogManager _catalogManager;


        // Events/Callbacks
        public delegate void OnModified(int iOperation, string sID);
        public delegate void OnBeforeRemove();

        OnModified OnModifiedDelegate = null;
        OnBeforeRemove OnBeforeRemoveDelegate = null;

        /// <summary>
        /// Without callbacks, SetModified only records the flag.
        /// </summary>
        public CMSJoistTemplateCollection(SpcCatalogManager catalogManager)
        {
            _catalogManager = catalogManager;
        }

        public CMSJoistTemplateCollection(SpcCatalogManager catalogManager, OnModified callback1, OnBeforeRemove callback2)
        {
            _catalogManager = catalogManager;

            OnModifiedDelegate = callback1;
            OnBeforeRemoveDelegate = callback2;
        }

        // Is the collection class modified
        public bool IsModified()
        {
            return _bModified;
        }

        // Set whether the collection has been modified
        public void SetModified(bool Modified)
        {
            // Notification fires only when a modified collection is marked clean and notifications
            // are not locked.
            if (!_bLockEvent && _bModified && !Modified)
            {
                if (OnModifiedDelegate != null)
                    OnModifiedDelegate((int)SpcNotifyCode.NotifyClass, "");
            }

            _bModified = Modified;
        }

        // Lock all notification
        public void LockAllNotification()
        {
            _bLockEvent = true;
        }

        // UnLock all notification
        public void UnLockAllNotification()
        {
            _bLockEvent = false;
        }

        /// <summary>
        /// Unlike the master collection, there is no Add helper here, so entries go in through
        /// Dictionary.Add and a duplicate ID throws.
        /// </summary>
        public SpcCatalogManager CatalogManager{
            get { return _catalogManager; }
        }
    } // end of class CMSJoistTemplateCollection

} //end of namespace
