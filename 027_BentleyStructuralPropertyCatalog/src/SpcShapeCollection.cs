/*
 * Keeps shapes keyed by ID, creates new shapes bound to the catalog manager, and tracks a modified
 * flag. SetModified raises a check-in through the modify callback when the flag goes from true to
 * false and notifications are not locked. The constructor without callbacks leaves the callback
 * null, so that change is never reported.
 */
using System.Collections.Generic;

namespace Bentley.Structural.PropertyCatalog.Client
{
    internal class SpcShapeCollection : Dictionary<string,SpcShape>, ISCTrackable
    {
        public delegate void OnModified(int iOperation, string sID);
        
        public delegate void OnBeforeRemove();

        private bool _bModified = false;
        private bool _bLockEvent = false;

        private SpcCatalogManager _catalogManager;

        private OnModified OnModifiedDelegate = null;
        private OnBeforeRemove OnBeforeRemoveDelegate = null;

        public SpcShapeCollection(SpcCatalogManager catalogManager)
            : base()
        {
            _catalogManager = catalogManager;

            OnModifiedDelegate = null;
            OnBeforeRemoveDelegate = null;
        }

        public SpcShapeCollection(SpcCatalogManager catalogManager, OnModified callback1, OnBeforeRemove callback2)
            : base()
        {
            _catalogManager = catalogManager;
            OnModifiedDelegate = callback1;
            OnBeforeRemoveDelegate = callback2;
        }

        //ISCTrackable Implementation
        public bool IsModified()
        {
            return _bModified;
        }

        public void SetModified(bool Modified)
        {
            if ((!_bLockEvent && (_bModified && !Modified)) && OnModifiedDelegate != null)
            {
                OnModifiedDelegate((int)SCModifyOperation.CheckIn, "");
            }

            _bModified = Modified;
        }

        /// <summary>
        /// While locked, SetModified still updates the flag but never calls the callback, until
        /// UnLockAllNotification.
        /// </summary>
        public void LockAllNotification()
        {
            _bLockEvent = true;
        }

        public void UnLockAllNotification()
        {
            _bLockEvent = false;
        }
        //end of ISCTrackable implementation

        public SpcShape Add(string strID, string strDisplayName)
        {
            // A duplicate ID returns null instead of letting Dictionary.Add throw; a new shape
            // gets its display name before insertion, and that name is replaced if the shape is
            // later marked for a server update and loaded.
            if (this.ContainsKey(strID))
                return null;

            SpcShape shape = new SpcShape(_catalogManager, strID);
            shape.DisplayName = strDisplayName;
            base.Add(strID, shape);
            return shape;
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
