/*
 * Keeps table properties keyed by ID for one table property type, with the same modified-flag and
 * notification-lock handling as the other catalog collections. Add builds each entry from whatever
 * catalog manager and owner the constructor stored.
 */
using System.Collections.Generic;

namespace Bentley.Structural.PropertyCatalog.Client
{
    internal class SpcTablePropertyCollection : Dictionary<string,SpcTableProperty>
    {
        public delegate void OnModified(int iOperation, string sID);
        
        public delegate void OnBeforeRemove();

        private bool _bModified = false;
        private bool _bLockEvent = false;

        private SpcCatalogManager _catalogManager;

        private OnModified OnModifiedDelegate = null;
        private OnBeforeRemove OnBeforeRemoveDelegate = null;

        private SpcTablePropertyType _owner;

        public SpcTablePropertyCollection(SpcCatalogManager catalogManager)
            : base()
        {
            _catalogManager = catalogManager;            
        }

        public SpcTablePropertyCollection(SpcCatalogManager catalogManager, OnModified callback1, OnBeforeRemove callback2)
            : base()
        {
            _catalogManager = catalogManager;
            OnModifiedDelegate = callback1;
            OnBeforeRemoveDelegate = callback2;
        }

        /// <summary>
        /// Stores only the owner, leaving the catalog manager null, so properties created by Add
        /// carry no catalog manager; the two catalog constructors instead leave the owner null, so
        /// created properties have a null Type.
        /// </summary>
        public SpcTablePropertyCollection(SpcTablePropertyType owner)
            : base()
        {
            _owner = owner;
        }

        public SpcTableProperty Add(string strTypeName)
        {
            // A duplicate ID returns null rather than reaching Dictionary.Add, which would throw;
            // the ID also becomes the new property's display name.
            if (!this.ContainsKey(strTypeName))
            {
                SpcTableProperty type = new SpcTableProperty(_catalogManager, strTypeName, _owner);
                base.Add(strTypeName, type);
                return type;
            }
            return null;            

        }

        //ISCTrackable Implementation
        public bool IsModified()
        {
            return _bModified;
        }

        public void SetModified(bool Modified)
        {
            // Calls the callback with CheckIn and an empty ID only when the flag changes from true
            // to false, no lock is held and a callback was supplied.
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
        //end of ISCTrackable implementation

        public SpcCatalogManager CatalogManager
        {
            get
            {
                return _catalogManager;
            }
        }
    }
}
