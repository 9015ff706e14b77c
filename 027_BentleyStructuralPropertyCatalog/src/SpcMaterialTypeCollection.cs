#region Using directives

using System;
using System.Collections.Generic;

#endregion

namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// Dictionary of material types keyed by name with modified-state tracking. Types are built
    /// against the template collection and table property types given at construction, or else
    /// the catalog manager's.
    /// </summary>
    class SpcMaterialTypeCollection : Dictionary<string, SpcMaterialType>, ISCTrackable
    {
        #region - Name: Constructor - Summary: Version 1 constructor for the collection. Defines the catalog manager for the collection, and creates the private member variables for tracking status of modifications, auditing status, and two delegates.
        /// <summary>
        /// Constructor for the collection.
        /// </summary>
        /// <param name="catalogManager"></param>
        public SpcMaterialTypeCollection(SpcCatalogManager catalogManager, SpcMaterialTemplateCollection templates, SpcTablePropertyTypeCollection tblPropertyTypeList)
        {
            _catalogManager = catalogManager;
            _templates = templates;
            _tblPropertyTypeList = tblPropertyTypeList;
        }

        /// <summary>
        /// Constructor for the collection.
        /// </summary>
        /// <param name="catalogManager"></param>
        /// <param name="callback1"></param>
        /// <param name="callback2"></param>
        public SpcMaterialTypeCollection(SpcCatalogManager catalogManager, OnModified callback1, OnBeforeRemove callback2)
        {
            _catalogManager = catalogManager;
            _templates = (SpcMaterialTemplateCollection)catalogManager.MaterialTemplates;
            _tblPropertyTypeList = (SpcTablePropertyTypeCollection)catalogManager.TablePropertyTypes;
            OnModifiedDelegate = callback1;
            OnBeforeRemoveDelegate = callback2;
        }
        #endregion

        #region - Name: CatalogManager : SpcCatalogManager - Summary: Read-only public property exposing the catalog manager containing this collection.
        /// <summary>
        /// Read only public property holding the catalog manager for this collection.
        /// </summary>
        public SpcCatalogManager CatalogManager
        {
            get { return _catalogManager; }
        }
        #endregion

        #region - Name: Add(string, string) : SpcMaterialType - Summary: Overloaded version of the Add method that will create a new SpcMaterialType using the supplied name string as it's ID.

        /// <summary>
        /// Overload of the Dictionary Add method. Creates a new SpcMaterialType object, assigns the name to it,
        /// and adds it to the collection.
        /// </summary>
        /// <param name="name">ID string to assign to the new type</param>
        /// <returns></returns>
        public SpcMaterialType Add(string name, string templateID)
        {
            if (ContainsKey(name))
            {
                return null;
            }

            SpcMaterialType material = new SpcMaterialType(_catalogManager, name, _templates[templateID], _tblPropertyTypeList);
            this.Add(name, material);

            return material;
        }
        #endregion

        #region - Name: IsModified() : bool : ISCTrackable Member - Summary: Returns the private member variable to read the modified status of the collection.

        public bool IsModified()
        {
            return _bModified;
        }
        #endregion

        #region - Name: SetModified(bool Modified) : void - Summary: ISCTrackable member that will update the private tracking member variable to the value passed into the parameter.
        /// <summary>
        /// Notifies with operation 3 and an empty ID only on a change from modified to unmodified
        /// while notifications are unlocked.
        /// </summary>
        public void SetModified(bool Modified)
        {
            // previous state is modified and new state is unmodified
            if ((!_bLockEvent) && _bModified && (!Modified) && (OnModifiedDelegate != null))
            {
                OnModifiedDelegate(3, ""); // update
            }

            _bModified = Modified;
        }
        #endregion

        #region - Name: LockAllNotifications() : void - Summary: When called, this foundation command will lock all collections events from firing notifications within the collection's state tracking infrastruction.

        /// <summary>
        /// Lock only mutes notices; IsModified still reports changes.
        /// </summary>
        public void LockAllNotification()
        {
            _bLockEvent = true;
        }
        #endregion

        #region - Name: UnLockAllNotifications() : void - Summary: When called, this foundation command will unlock all collections events from firing notifications within the collection's state tracking infrastruction.
        public void UnLockAllNotification()
        {
            _bLockEvent = false;
        }

        #endregion

        #region - Name: Delegate Methods - Summary: Declarations for the two delegate methods, defining the delegate keyword and the other return types and parameter lists of these two variables.

        public delegate void OnModified(int iOperation, string sID);
        public delegate void OnBeforeRemove();
        #endregion

        #region - Name: Private Member Variables - Summary: Declaration of the private member variables used by this class.
        private bool _bModified; // flag to tell if this collection has been modified (plus and minus) since it's loaded into the program.
        private bool _bLockEvent; // flag to determine whether the collections should throw events that can be witnessed to modify an audit stack.
        
        private OnModified OnModifiedDelegate;  // delegate that returns an event to witness when the collection has been modified.
        private OnBeforeRemove OnBeforeRemoveDelegate;  // delegate that returns an event when an item in the collection is removed.
        private SpcMaterialTemplateCollection _templates; // Object to refer to the category templates.
        private SpcTablePropertyTypeCollection _tblPropertyTypeList; // Collection of table property type. Referenced by the material type
        private SpcCatalogManager _catalogManager; // Object to refer to the catalog stored in the catalog manager.
        #endregion
    }
}
