using System.Collections.Generic;

namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// Used by CatalogManager, wrapping a dictionary of CMSJoistMasterTemplate by ID
    /// </summary>
    class CMSJoistMasterTemplateCollection : Dictionary<string, CMSJoistMasterTemplate>, ISCTrackable
    {
        //Values
        bool _bModified;
        /// <summary>
        /// While this is set, SetModified changes the flag but never raises the callback.
        /// </summary>
        bool _bLockEvent;

        SpcCatalogManager _catalogManager;

        // Events/Callbacks
        public delegate void OnModified(int iOperation, string sID);
        public delegate void OnBeforeRemove();

        OnModified OnModifiedDelegate = null;
        OnBeforeRemove OnBeforeRemoveDelegate = null;

        /// <summary>
        /// With no callbacks, SetModified only records the flag.
        /// </summary>
        public CMSJoistMasterTemplateCollection(SpcCatalogManager catalogManager)
        {
            _catalogManager = catalogManager;

            OnModifiedDelegate = null;
            OnBeforeRemoveDelegate = null;
        }

        public CMSJoistMasterTemplateCollection(SpcCatalogManager catalogManager, OnModified callback1, OnBeforeRemove callback2)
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
            // The callback fires only on a true-to-false change, that is when a modified
            // collection is marked clean. Setting true, or setting false twice, raises nothing.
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
        /// Add a CMSJoistMasterTemplate
        /// </summary>
        /// <param name="strID">the joist master template's ID, which is also used as its key in the collection</param>
        /// <param name="strDisplayName">the joist master template's display name, a string that may be shown in the ui</param>
        /// <returns>CMSJoistMasterTemplate reference, or null if the ID already exists</returns>
        public CMSJoistMasterTemplate Add(string strID, string strDisplayName)
        {
            // Duplicates are rejected without replacing the entry, so a caller cannot tell a
            // duplicate from a failure other than by the null result.
            if (this.ContainsKey(strID))
                return null;

            CMSJoistMasterTemplate newTemplate = new CMSJoistMasterTemplate(_catalogManager, strID);

            // This is set before the master's server flag is raised. A later server refresh
            // overwrites it.
            newTemplate.DisplayName = strDisplayName;

            base.Add(strID, newTemplate);

            return newTemplate;
        }

        public SpcCatalogManager CatalogManager{
            get { return _catalogManager; }
        }

    } // end of class CMSJoistMasterTemplateCollection

} //end of namespace
