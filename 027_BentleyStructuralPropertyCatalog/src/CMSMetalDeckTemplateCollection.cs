/*
 * Holds metal-deck templates in a dictionary keyed by string, tracks a modified flag for
 * ISCTrackable, and can report changes through callbacks given to the second constructor. The only
 * notification raised here is OnModified(3, "") from SetModified, and LockAllNotification
 * suppresses it until UnLockAllNotification is called.
 */
using System;
using System.Collections.Generic;

namespace Bentley.Structural.PropertyCatalog.Client
{
    internal class CMSMetalDeckTemplateCollection : Dictionary<string, CMSMetalDeckTemplate>, ISCTrackable
    {
        public delegate void  OnModified(int iOperation, String sID);
        public delegate void  OnBeforeRemove();

        private bool _bModified = false;
        private bool _bLockEvent = false;
        private SpcCatalogManager _catalogManager = null;

        private OnModified OnModifiedDelegate = null;
        private OnBeforeRemove OnBeforeRemoveDelegate = null;

        //***************************************************************************************/
        //* Constructors
        //***************************************************************************************/
        public CMSMetalDeckTemplateCollection(SpcCatalogManager catalogManager)
        {
            _catalogManager = catalogManager;
        }

        /// <summary>
        /// A null OnModified callback leaves SetModified silent.
        /// </summary>
        public CMSMetalDeckTemplateCollection(SpcCatalogManager catalogManager, OnModified callback1, OnBeforeRemove callback2)
        {
            _catalogManager = catalogManager;
            OnModifiedDelegate = callback1;
            OnBeforeRemoveDelegate = callback2;
        }
        //***************************************************************************************/
        //* Interface Implementation
        //***************************************************************************************/
        public bool IsModified()
        {
            return _bModified;
        }

        public void SetModified(bool Modified)
        {
            // The callback fires only on a change from modified to unmodified while notifications
            // are unlocked; the flag itself is updated whatever the lock state.
            if (_bLockEvent == false && _bModified == true && Modified == false && OnModifiedDelegate != null)
                OnModifiedDelegate(3, "");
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
        //***************************************************************************************/
        //* Properties
        //***************************************************************************************/
        public SpcCatalogManager CatalogManager
        {
            get { return _catalogManager; }
        }
    }
}
