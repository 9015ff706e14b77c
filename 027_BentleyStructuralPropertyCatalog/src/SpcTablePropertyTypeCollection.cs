/*
 * Holds table property types keyed by ID string and reports changes through an optional callback
 * with an operation code: 0 after an add or edit, 3 when a set modified flag is cleared. Lock and
 * unlock suppress only the callback from Add and SetModified; Add still marks the collection as
 * modified.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using Bentley.Structural.PropertyCatalog.Calc;
using System.Collections.Generic;

namespace Bentley.Structural.PropertyCatalog.Client
{
    internal class SpcTablePropertyTypeCollection : Dictionary<string, SpcTablePropertyType>, ISCTrackable
    {
        #region ISCTrackable Members

        bool _bModified;
        bool _bLockEvent;
        public delegate void OnModified(int iOperation,string sID);
        public delegate void OnBeforeRemove();
        OnModified OnModifiedDelegate;
        OnBeforeRemove OnBeforeRemoveDelegate;
        public SpcTablePropertyTypeCollection()
        {

        }
        public SpcTablePropertyTypeCollection(OnModified callback1, OnBeforeRemove callback2)
        {
            OnModifiedDelegate = callback1;
            OnBeforeRemoveDelegate = callback2;
	
        }
      
        public SpcTablePropertyType Add(string strID)
        {
            // A duplicate ID is not replaced: this returns null and raises no callback.
            if (ContainsKey(strID)) return null;
            SpcTablePropertyType compoundShape = new SpcTablePropertyType(strID);
            base.Add(strID, compoundShape);
            if (OnModifiedDelegate != null && _bLockEvent == false)
            {
                OnModifiedDelegate(0, strID);
            }
            _bModified = true;
            return compoundShape;
        }

        /// <summary>
        /// Only existing IDs are replaced. The callback fires even while notifications are locked,
        /// the modified flag is not set, and the result is true whether or not the ID existed.
        /// </summary>
        public bool Edit(string strID, SpcTablePropertyType scTablePropertyType)
        {
            if (ContainsKey(strID))
            {
                base[strID] = scTablePropertyType;
                if (OnModifiedDelegate != null)
                    OnModifiedDelegate(0, strID);
            }
            return true;
        }
        public bool IsModified()
        {
            return _bModified;
        }

        public void SetModified(bool Modified)
        {
            // Call not made as a result of user editing the collection
            if (_bLockEvent == false && _bModified == true && Modified == false && OnModifiedDelegate != null)
            {
                OnModifiedDelegate(3, "");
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
        #endregion
    }
}
