using System;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.DgnPlatformNET
    {
    using System;
    //=======================================================================================
    //! An ItemTypeLibrary is a collection of ItemTypes and CustomPropertyTypes that have been defined for a DgnFile.
    //! @ingroup CISIGroup
    //=======================================================================================
    public partial class ItemTypeLibrary : IDisposable
        {
        /// <summary>
        /// Native library this wrapper points at; ShallowCopy creates a second wrapper over the
        /// same pointer.
        /// </summary>
        private unsafe Bentley.DgnPlatform.ItemTypeLibrary* m_native;
        private unsafe ReleaseMarshaller* m_marshaller;
        /// <summary>
        /// Native listener shared by all libraries, set up when the first handler subscribes to
        /// ItemTypeLibraryChanged.
        /// </summary>
        private static unsafe Bentley.DgnPlatform.IItemTypeLibraryTransactionListener* s_nativeTransactionListener = null;

        /// <summary>
        /// Creates and returns an unpersisted ItemTypeLibrary with the given name.
        /// </summary>
        public static ItemTypeLibrary Create (string name, DgnFile dgnfile) { return Create (name, dgnfile, false); }

        //! @private
        internal unsafe Bentley.DgnPlatform.ItemTypeLibrary* GetNative() { return m_native; }
        /// <summary>
        /// Returns the ElementId for this ItemTypeLibrary.
        /// </summary>
        public unsafe ElementId Id {get {ElementId elemId; elemId.m_elementId = m_native->_GetElementId(); return elemId;}}

        /// <summary>
        /// Name of the ItemTypeLibrary.
        /// </summary>
        public unsafe string Name {get {return new string (m_native->_GetName());}}
        //! <summary>
        //! The name of this ItemTypeLibrary in the name-space scheme. 
        //! </summary>
        //! <returns>
        //! The internal name used to identify this type library.
        //! </returns>
        public unsafe string InternalName { get { return new string (m_native->_GetInternalName()); } }
        //! <summary>
        //! Returns whether or not this ItemTypeLibrary has been saved or added to the host DgnFile. 
        //! </summary>
        public unsafe bool IsPersisted { get { return m_native->_IsPersisted(); } }
        /// <summary>
        /// <para>This method returns the DgnFile in which this ItemTypeLibrary resides.</para>
        /// </summary>
        public unsafe DgnFile File
            {
            get
                {
                // The native file pointer is wrapped in an IntPtr so the existing managed DgnFile
                // for it can be looked up.
                System.IntPtr filePtr = new System.IntPtr ((void*)m_native->_GetDgnFileP());
                return DgnFile.GetDgnFile (filePtr);
                }
            }//end File
        /// <summary>
        /// <para>Gets the number of ItemTypeS in this library.</para>
        /// </summary>
        public unsafe uint ItemTypeCount {get {return m_native->_GetItemTypeCount();}}

        /// <summary>
        /// <para>Gets the number of CustomPropertyTypeS in this library.</para>
        /// </summary>
        public unsafe uint CustomTypeCount {get {return m_native->_GetCustomTypeCount();}}


        /// <summary>
        /// <para>Creates a new ItemType.</para>
        /// </summary>
        /// <returns>
        /// The new <see cref="ItemType"/> object.
        /// </returns>
        public ItemType AddItemType (string name) { return AddItemType (name, false); }
        //! <summary>
        //! Creates a new CustomPropertyType.
        //! </summary>
        //! <returns>
        //! The new <see cref="CustomPropertyType"/> object.
        //! </returns>
        public CustomPropertyType AddCustomType (String name) { return AddCustomType (name, false); }
        
        /// <summary>
        /// <para>This method removes the given ItemType from this ItemTypeLibrary.</para>
        /// </summary>
        /// <returns>
        /// True if the ItemType was removed, false otherwise.
        /// </returns>
        public unsafe bool RemoveItemType (ItemType it) { return m_native->_RemoveItemType (it.Id); }
        //! <summary>
        //! <para>This method removes the given CustomPropertyType from this ItemTypeLibrary.</para>
        //! </summary>
        //! <returns>
        //! True if the CustomPropertyType was removed, false otherwise.
        //! </returns>
        public unsafe bool RemoveCustomType (CustomPropertyType ct) { return m_native->_RemoveCustomType (ct.Id); }
        
        /// <summary>
        /// <para>Returns the property container or property with the given id, or null if there is none.</para>
        /// </summary>
        public ItemTypeLibraryComponent GetComponentByGuid (uint guid)
            {
            // Containers are checked before properties, so if both could match an id the container
            // wins; null is returned when neither matches.
            ItemTypeLibraryComponent componentFound;
            ItemTypeLibraryComponent propContainer = GetPropertyContainerById (guid);
            if(null != propContainer)
                {
                componentFound = (ItemTypeLibraryComponent) propContainer;
                }
            else
                { componentFound = LookupPropertyByGuid (guid); }
            return componentFound;
            }//end GetComponentByGuid
        //! <summary>
        //! Returns true if the library has been modified, false otherwise.
        //! </summary>
        public unsafe bool IsModified { get { return m_native->_IsModified(); } }
        /// <summary>
        /// <para>Writes the ItemTypeLibrary to its DgnFile.</para>
        /// </summary>
        /// <returns>
        /// True if the library was written, false otherwise.
        /// </returns>
        public unsafe bool Write() { return m_native->_Write(); }
        /// <summary>
        /// <para>Reads the contents of this ItemTypeLibrary again from its DgnFile.</para>
        /// </summary>
        /// <returns>
        /// True if the library was reverted, false otherwise.
        /// </returns>
        public unsafe bool Revert() { return m_native->_Revert(); }
        /// <summary>
        /// <para>Deletes this ItemTypeLibrary from its DgnFile.</para>
        /// </summary>
        /// <returns>
        /// The status of the deletion.
        /// </returns>
        public unsafe SchemaDeleteStatus Delete() { return (SchemaDeleteStatus)m_native->_DeleteStyle(); }
        /// <summary>
        /// <para>Deletes all instances of the items of this library.</para>
        /// </summary>
        /// <returns>
        /// True if the operation was completed without error.
        /// </returns>
        public unsafe bool DeleteAllInstances() { return m_native->_DeleteAllInstances(); }
        /// <summary>
        /// Returns true if there are any instances in this library. 
        /// </summary>
        public unsafe bool HasInstancesInFile { get { return m_native->_HasItemInstancesInFile(); } }

        //! <summary>
        //! <para>Returns or sets whether this library is a dwg attribute definitions library.</para>
        //! </summary>
        public unsafe bool IsDwgAttributeDefinitionsLibrary
            {
            // The getter and setter call differently named native methods; setting converts the
            // library to or from an attribute definitions library.
            get { return m_native->_IsDwgAttributeDefinitionsLibrary(); }
            set { m_native->_MakeAttributeDefinitionsLibrary(value); }
            }

        
        /// <summary>
        /// Returns true if the 2 libraries are equivalent. 
        /// </summary>
        public unsafe bool CompareTo (ItemTypeLibrary other) { return m_native->_CompareTo (other.GetNative()); }
        //! <summary>
        //! Clones this ItemTypeLibrary to another DgnFile. 
        //! </summary>
        //! <returns>The cloned ItemTypeLibrary.</returns>
        public ItemTypeLibrary CloneForFile (DgnFile dgnfile) { return CloneForFile (dgnfile, false); }

        /// <summary>
        /// <para>Returns the ECSchema representing this ItemTypeLibrary.</para>
        /// </summary>
        public unsafe Bentley.ECObjects.Schema.IECSchema ECSchema
            {
            get
                {
                // The schema is searched in an element-hosted scope over the library's own file.
                Bentley.DgnPlatformNET.DgnEC.FindInstancesScopeOption searchOption = new Bentley.DgnPlatformNET.DgnEC.FindInstancesScopeOption (DgnEC.DgnECHostType.Element);
                Bentley.DgnPlatformNET.DgnEC.FindInstancesScope scopeModel = Bentley.DgnPlatformNET.DgnEC.FindInstancesScope.CreateScope (File, searchOption);
                // The library's internal name is used as the schema name, because the schema
                // representing the library is stored under that name.
                string schemaName = new string (m_native->_GetInternalName());
                // The schema lookup asks for version 1.0 with match type 1; the result may be null
                // when no schema is found.
                return Bentley.DgnPlatformNET.DgnEC.DgnECManager.Manager.LocateSchemaInScope(scopeModel, schemaName, 1, 0, (Bentley.ECObjects.Schema.SchemaMatchType)1);
                }
            }
        /// <summary>
        /// Event that is fired when changes occur to ItemTypeLibrarys
        /// </summary>
        public static event ItemTypeLibraryChangedEventHandler ItemTypeLibraryChanged 
            {
            add 
                {
                // The shared native listener is registered before the handler is added so a change
                // cannot arrive between the two steps unheard; removing handlers never unregisters
                // it.
                RegisterNativeTransactionListener ();
                s_itemTypeLibraryChanged = (ItemTypeLibraryChangedEventHandler) Delegate.Combine(s_itemTypeLibraryChanged, value);
                }
            remove 
                {
                s_itemTypeLibraryChanged = (ItemTypeLibraryChangedEventHandler) Delegate.Remove(s_itemTypeLibraryChanged, value);
                }
            }
        //! Called by ItemTypeLibrary to raise change events. 
        //! @private
        static public void raise_ItemTypeLibraryChanged (object sender, ItemTypeLibraryChangedEventArgs args)
            {
            // With no subscribers nothing is raised, so changes made before the first subscription
            // are never reported.
            if ( s_itemTypeLibraryChanged != null )
                s_itemTypeLibraryChanged( sender, args);
            }       
        /// <summary>
        /// Creates a shallow copy of this object.
        /// </summary>
        public unsafe ItemTypeLibrary ShallowCopy() { return new ItemTypeLibrary (m_native); }

        /// <summary>
        /// Dispose is for explicit dispose of ItemTypeLibrary
        /// </summary>
        /// <param name="isDisposing">Set true on explicit dispose, false on finalizer thread</param>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose (bool isDisposing)
            {
            // Both branches release resources; only the path differs for explicit dispose and
            // finalization.
            if (isDisposing)
                {
                ReleaseManagedResources();
                }
            else
                {
                ReleaseUnmanagedResources();
                }
            }
        /// <summary>
        /// Dispose releases resources used by this ItemTypeLibrary
        /// </summary>
        public void Dispose()
            {
            Dispose (true);
            // The finalizer is suppressed only after Dispose(true) has already released the native
            // resources.
            System.GC.SuppressFinalize (this);
            }

        /// <summary>
        /// Static, so handlers are shared across all libraries and stay alive until removed.
        /// </summary>
        static ItemTypeLibraryChangedEventHandler s_itemTypeLibraryChanged = null;

        public enum TagUpgradeStatus
            {
            UpgradedAndRemoved,             //!< Upgrade complete, no orphan tags remain
            OrphanTagsRemain,               //!< The ItemType was created, but orphan tags remain in the DgnFile
            AlreadyUpgraded,                //!< Already upgraded
            FailedToCreateItemType,         //!< No ItemType created
            FailedToConvertTag,             //!< A tag could not be converted
            UnknownError                    //!< There was an unknown error converting the tag
            }
        };//end ItemTypeLibrary
    } //end namespace
