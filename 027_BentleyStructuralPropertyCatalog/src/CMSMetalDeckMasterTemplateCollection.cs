/*
 * Keeps master templates keyed by ID and passes its one catalog manager to every template it
 * creates. It also tracks a modified flag like the deck dictionary does.
 */
namespace Bentley.Structural.PropertyCatalog.Client
{
	using System;
	using System.Collections.Generic;
	 

	internal class CMSMetalDeckMasterTemplateCollection : Dictionary<String, CMSMetalDeckMasterTemplate>, ISCTrackable
	{
		public delegate void OnModified(
			int iOperation,
			String sID);
		public delegate void OnBeforeRemove();

		bool _bModified = false;
		bool _bLockEvent = false;

        private SpcCatalogManager _catalogManager;
		private OnModified OnModifiedDelegate = null;
		private OnBeforeRemove OnBeforeRemoveDelegate = null;

        public CMSMetalDeckMasterTemplateCollection(SpcCatalogManager catalogManager)
        {
            _catalogManager = catalogManager;
            OnModifiedDelegate = null;
            OnBeforeRemoveDelegate = null;
        }

        public CMSMetalDeckMasterTemplateCollection(
            SpcCatalogManager catalogManager,
            OnModified callback1,
            OnBeforeRemove callback2)
		{
            _catalogManager = catalogManager;
            OnModifiedDelegate = callback1;
            OnBeforeRemoveDelegate = callback2;
        }
		#region ISCTrackable Members

		public bool IsModified()
		{
			return _bModified;
		}

		/// <summary>
		/// The callback fires only on a true-to-false change while unlocked; the flag is always
		/// updated.
		/// </summary>
		public void SetModified(bool Modified)
		{
			if(!_bLockEvent)
			{
				if ( _bModified && (! Modified) && (OnModifiedDelegate != null) )
				{
					OnModifiedDelegate( (int)SCTrackableOperation.ObjectChanged, "");
				}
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

        /// <summary>
        /// Returns null and changes nothing when the ID is already present. Otherwise it creates
        /// the template with this collection's catalog manager and stores it under that ID.
        /// </summary>
        public CMSMetalDeckMasterTemplate Add(String strID,String strDisplayName)
        {
            if (ContainsKey(strID))
                return null;
            CMSMetalDeckMasterTemplate p = new CMSMetalDeckMasterTemplate(_catalogManager, strID);
            p.DisplayName = strDisplayName;
            base.Add(strID, p);
            return p;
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
