using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET.FileIO
    {
    /// <summary>
    /// Represents a DgnPlatform DgnFileBase. The term OpenDgnFile means a native DgnFile is open. The native DgnFile must be open in order to exist.
    /// </summary>
    /// <group>Dgn DataBase </group>    
    /// <seealso cref="Bentley.DgnPlatformNET.DgnModel"/>
    /// <seealso cref="Bentley.DgnPlatformNET.DgnElement"/>
    public partial class DgnFile
        {
        #region Public Classes

        /// <summary>
        /// Information about the DgnFile::OnSave event
        /// </summary>
        public class OnSaveEventArgs : EventArgs
            {
            /// <summary>
            /// BEFORE or AFTER
            /// </summary>
            public ProcessChangesWhen When;
            /// <summary>
            /// Which kinds of changes are about to be processed?
            /// </summary>
            public DgnFileChanges ChangesFlag;
            /// <summary>
            /// Why is the file being saved?
            /// </summary>
            public DgnSaveReason Reason;
            /// <summary>
            /// The time that the save event occurred.
            /// </summary>
            public double Timestamp;
            /// <summary>
            /// Fields are public and writable, so handlers share and can alter the same instance
            /// for the rest of the invocation list.
            /// </summary>
            internal OnSaveEventArgs(ProcessChangesWhen when, DgnFileChanges changesFlag, DgnSaveReason reason, double timestamp)
                {
                When = when;
                ChangesFlag = changesFlag;
                Reason = reason;
                Timestamp = timestamp;
                }
            };

        /// <summary>
        /// Information about the DgnFile::OnModelDelete event
        /// </summary>
        /// <remarks>
        /// When this event is fired, the model has not yet actually been deleted.
        /// </remarks>
        public class OnModelDeleteEventArgs : EventArgs
            {
            public ProcessChangesWhen When;
            public ModelId ModelId;
            internal OnModelDeleteEventArgs (ProcessChangesWhen when, ModelId modelId) { When = when; ModelId = modelId; }
            };

        /// <summary>
        /// Information about the DgnFile::OnModelUndeleted event
        /// </summary>
        public class OnModelUndeletedEventArgs : EventArgs
            {
            public ModelId ModelId;
            internal OnModelUndeletedEventArgs (ModelId modelId) { ModelId = modelId; }
            };

        #endregion

        #region Public Events

        /// <summary>
        /// Called when file was just cleaned up and AppData is no longer valid.
        /// </summary>
        /// <remarks>
        /// Called when file is cleaned up. This event can be used to determine when a DgnFile
        /// object is no longer valid. However, the actual C# object may not be finalized until the runtime
        /// garbage collector runs.
        /// </remarks>
        public event EventHandler<EventArgs> OnCleanup;
        /// <summary>
        /// Called in DgnFile::OnSave
        /// </summary>
        public event EventHandler<DgnFile.OnSaveEventArgs> OnSave;
        /// <summary>
        /// Called when a model is about to be deleted.
        /// </summary>
        public event EventHandler<DgnFile.OnModelDeleteEventArgs> OnModelDelete;
        /// <summary>
        /// Called when a model is undeleted.
        /// </summary>
        public event EventHandler<DgnFile.OnModelUndeletedEventArgs> OnModelUndeleted;

        #endregion

        #region Public and Internal properties, methods, and constructors

        /// <summary>
        /// The time of the last save of the file
        /// </summary>
        unsafe public double LastSaveTime { get { return WrapperMethods.GetLastSaveTime(GetDgnFileP(false)); } }

        /// <summary>
        /// Whether the file is transactable.
        /// </summary>
        /// <returns>True if the file is transactable.</returns>
        unsafe public bool IsTransactable { get { return WrapperMethods.IsTransactable (GetDgnFileP(false)); } }

        /// <summary>
        /// True if the file has been loaded.
        /// </summary>
        unsafe public bool IsLoaded { get { return WrapperMethods.IsLoaded (GetDgnFileP(false)); } }

        /// <summary>
        /// True if the file isn't closed.
        /// </summary>
        /// <returns>True if the file is open</returns>
        unsafe public bool IsOpen { get { return WrapperMethods.IsOpen (GetDgnFileP(false)); } }

        /// <summary>
        /// True if the file is readonly
        /// </summary>
        unsafe public bool IsReadOnly { get { return WrapperMethods.IsReadOnly (GetDgnFileP(false)); } }

        /// <summary>
        /// True if the file is an i-model
        /// </summary>
        unsafe public bool IsIModel { get { return WrapperMethods.IsIModel (GetDgnFileP(false)); } }

        /// <summary>
        /// Whether the file is shareable.
        /// </summary>
        unsafe public bool IsShareable { get { return WrapperMethods.IsShareable (GetDgnFileP(false)); } set { WrapperMethods.SetShareable (GetDgnFileP(false), value); } }

        /// <summary>
        /// Takes a native reference for this wrapper and marks it valid and owning that reference.
        /// </summary>
        unsafe internal DgnFile (Bentley.DgnPlatform.DgnFile* peer)
            {
            m_objectIsValid = true;
            m_isOwner = true;
            this.m_native = peer;
            WrapperMethods.AddRef (peer);
            }

        /// <summary>
        /// Get the root model of a DgnFile
        /// </summary>
        unsafe public ModelId DefaultModelId
            {
            get 
                {
                // ModelId is a struct, so assigning m_modelId is enough to make it fully assigned
                // before return.
                ModelId modelId;
                Bentley.DgnPlatform.DgnFile* native = GetDgnFileP(false);
                modelId.m_modelId = WrapperMethods.GetDefaultModelId (native);
                return modelId;
                }
            }

        /// <summary>
        /// Get the last active model id.
        /// </summary>
        /// <returns>The model id of the last active model</returns>
        unsafe public ModelId LastActiveModelId
            {
            get
                {
                ModelId modelId;
                Bentley.DgnPlatform.DgnFile* native = GetDgnFileP (false);
                modelId.m_modelId = WrapperMethods.GetLastActiveModel (native);
                return modelId;
                }
            }

        /// <summary>
        /// Whether or not this file has any changes waiting to be transacted.
        /// </summary>
        /// <returns>true if there was a data change notification.</returns>
        unsafe public bool HasPendingChanges { get { return WrapperMethods.HasPendingChanges  (GetDgnFileP(false)); } }

        /// <summary>
        /// Get the <see cref="FileLevelCache"/> for this file.
        /// </summary>
        /// <returns>the DgnLevelCache for this file.</returns>
        unsafe public FileLevelCache GetLevelCache() { return WrapperHelper.ConvertFileLevelCacheToManaged (WrapperMethods.GetLevelCache(GetDgnFileP(false)), this); }

        /// <summary>
        /// Get the signature count of the specified type for this file.
        /// </summary>
        /// <param name="ct">The kind of signature count to return</param>
        /// <returns>The signature count</returns>
        unsafe public uint GetSignatureCount(FileSignatureCountType ct) { return WrapperMethods.GetSignatureCount (GetDgnFileP(false), ct); }

        /// <summary>
        /// Forces a complete refill of the file's dictionary model.
        /// </summary>
        unsafe public StatusInt FillDictionaryModel() { return WrapperMethods.FillDictionaryModel (GetDgnFileP(false)); }

        /// <summary>
        /// Fills the sections specified on the specified model.
        /// </summary>
        /// <param name="model">The model to fill.</param>
        /// <param name="sectionsToFill">The sections to fill this DgnModel with.</param>
        unsafe public StatusInt FillSectionsInModel(DgnModel model, DgnModelSections sectionsToFill) { return WrapperMethods.FillSectionsInModel (GetDgnFileP(false), model, sectionsToFill); }

        /// <summary>
        /// Adds a reference to this file.
        /// </summary>
        /// <returns>The new reference count</returns>
        unsafe public int AddRef() { return WrapperMethods.AddRef (GetDgnFileP(false));}

        /// <summary>
        /// Releases a reference from this file.
        /// </summary>
        /// <returns>The new reference count</returns>
        unsafe public int Release() { return WrapperMethods.Release (GetDgnFileP(false)); }

        /// <summary>
        /// Get a collection of all of the model indexes in this DgnFile.
        /// </summary>
        /// <returns>A collection of all of the model indexes.  An empty collection will be returned if there are no model indexes in this file.</returns>
        public ModelIndexCollection GetModelIndexCollection() { return WrapperHelper.ConvertModelIndexCollectionToManaged(this); }

        /// <summary>
        /// Return the dictionary model
        /// </summary>
        unsafe public DgnModel GetDictionaryModel() { return WrapperHelper.ConvertDgnModelToManaged (WrapperMethods.GetDictionaryModel (GetDgnFileP(false))); }

        /// <summary>
        /// Find a loaded model by ID.
        /// </summary>
        /// <param name="modelId">The model's ID.</param>
        /// <returns>the model with the requested  ID only if it has already been loaded. If there is no model by that ID in memory, then null is returned. </returns>
        unsafe public DgnModel FindLoadedModelById(ModelId modelId) { return WrapperHelper.ConvertDgnModelToManaged (WrapperMethods.FindLoadedModelById (GetDgnFileP(false), modelId.m_modelId)); }

        /// <summary>
        /// Set the file saving state to indicate a "Save As" operation, to force all data to be saved.
        /// </summary>
        unsafe public void SetFullSaveFlag() { WrapperMethods.SetFullSaveFlag (GetDgnFileP(false)); }

        /// <summary>
        /// Set the file saving state to indicate an "Abandon Changes" operation, to force all changed data to be discarded.
        /// </summary>
        unsafe public void SetAbandonChangesFlag() { WrapperMethods.SetAbandonChangesFlag (GetDgnFileP(false)); }

        /// <summary>
        /// Clear the file saving state from an "Abandon Changes" operation.
        /// </summary>
        unsafe public void ClearAbandonChangesFlag() { WrapperMethods.ClearAbandonChangesFlag (GetDgnFileP(false)); }

        /// <summary>
        /// Flush the file's pending data.
        /// </summary>
        /// <param name="reason">Why the file is being saved</param>
        /// <returns>Success or error details</returns>
        /// <remarks>
        /// Flushing a file writes all new and changed elements, AppData, and file table entries to their file
        /// streams. No changes are written until this method is called.
        /// </remarks>
        /// <seealso cref="DgnSaveReason"/>
        public StatusInt ProcessChanges(DgnSaveReason reason) { return ProcessChanges(reason, 0.0); }

        /// <summary>
        /// Flush the file's pending data.
        /// </summary>
        /// <param name="reason">Why the file is being saved</param>
        /// <param name="timestamp">The timestamp of the save.</param>
        /// <returns>Success or error details</returns>
        /// <seealso cref="DgnFile.ProcessChanges"/>
        unsafe public StatusInt ProcessChanges(DgnSaveReason reason, double timestamp) { return WrapperMethods.ProcessChanges (GetDgnFileP(false), reason, timestamp); }

        /// <summary>
        /// Low-level interface for saving a file to a new DgnDocument.
        /// </summary>
        /// <param name="newDoc">the file to save as</param>
        /// <param name="saveChanges">Whether to call ProcessChanges before saving the file</param>
        /// <param name="doPreSaveAsHooks">Whether to invoke pre-save-as hooks</param>
        /// <param name="format">The format for saving the file</param>
        /// <returns>Success or error details</returns>
        unsafe public StatusInt DoSaveAs (DgnDocument newDoc, int format, bool saveChanges, bool doPreSaveAsHooks) { return WrapperMethods.DoSaveAs (GetDgnFileP(false), newDoc, format, saveChanges, doPreSaveAsHooks); }

        /// <summary>
        /// Set if this DgnFile is transactable.
        /// </summary>
        /// <param name="yesNo">Whether the file is transactable.</param>
        unsafe public void SetTransactable (bool yesNo) { WrapperMethods.SetTransactable (GetDgnFileP(false), yesNo); }

        /// <summary>
        /// Copy all of the elements in a model to another.
        /// </summary>
        /// <param name="destModel">the destination model for the copy</param>
        /// <param name="sourceModel">the source model to copy</param>
        /// <returns>success if able to copy the source model to the destination model.</returns>
        unsafe public static BentleyStatus CopyModelContents (DgnModel destModel, DgnModel sourceModel)  { return WrapperMethods.CopyModelContents (destModel, sourceModel); }

        /// <summary>
        /// Delete a model from this file.
        /// </summary>
        /// <param name="dgnModel">the model to delete</param>
        /// <returns>Success or error details</returns>
        unsafe public StatusInt DeleteModel (DgnModel dgnModel)
            {
            // Passing true for forWrite has no effect in GetDgnFileP, which only checks validity.
            StatusInt status = WrapperMethods.DeleteModel (GetDgnFileP(true), dgnModel);
            // Keeps the managed model reachable until the native call returns, so its finalizer
            // cannot release the native model mid-call.
            GC.KeepAlive (dgnModel);
            return status;
            }

        /// <summary>
        /// Load a root model of this file by its ID.
        /// </summary>
        /// <param name="errorDetails">Success or error details</param>
        /// <param name="modelId">The ID of the model to load</param>
        /// <returns>the loaded model</returns>
        public DgnModel LoadRootModelById (out StatusInt errorDetails, ModelId modelId) { return LoadRootModelById (out errorDetails, modelId, true, true, true); }

        /// <summary>
        /// Whether the model is a root model of this file.
        /// </summary>
        /// <param name="model">the model to look for</param>
        unsafe public bool HasRootModel (DgnModel model)
            {
            // Keeps the model reachable until the native call has finished with it.
            bool hasModel = WrapperMethods.HasRootModel (GetDgnFileP(false), model);
            GC.KeepAlive (model);
            return hasModel;
            }

        /// <summary>
        /// Drop a root model from this file.
        /// </summary>
        /// <param name="model">the model to drop</param>
        /// <returns>Success or error details</returns>
        unsafe public StatusInt DropRootModel (DgnModel model)
            {
            // Keeps the model reachable until the native drop has finished with it.
            StatusInt status = WrapperMethods.DropRootModel (GetDgnFileP(true), model);
            GC.KeepAlive (model);
            return status;
            }

        /// <summary>
        /// Add a root model to this file.
        /// </summary>
        /// <param name="model">the model to add</param>
        unsafe public bool AddRootModel (DgnModel model)
            {
            // Keeps the model reachable until the native call has finished with it.
            bool added = WrapperMethods.AddRootModel (GetDgnFileP(true), model);
            GC.KeepAlive (model);
            return added;
            }

        /// <summary>
        /// Whether the specified digital right is granted on this file.
        /// </summary>
        /// <param name="right">the right to check</param>
        unsafe public bool HasDigitalRight (DigitalRight right)
            {
            bool hasRight = WrapperMethods.HasDigitalRight (GetDgnFileP(true), right);
            // Keeps this wrapper reachable until the native query returns, since only the raw
            // pointer is passed.
            GC.KeepAlive (this);
            return hasRight;
            }

        /// <summary>
        /// Ges this DgnFile's <see cref="DgnColorMap"/>.
        /// </summary>
        /// <returns>the color map for this file</returns>
        unsafe public DgnColorMap GetColorMap() { return WrapperHelper.ConvertDgnColorMapToManaged (WrapperMethods.GetDgnColorMap (GetDgnFileP(false)), this); }

        /// <summary>
        /// Get this file's <see cref="DgnFontNumberMap"/>.
        /// </summary>
        /// <returns>the font map</returns>
        unsafe public DgnFontNumberMap GetDgnFontMap() { return WrapperHelper.ConvertDgnFontNumMapToManaged (WrapperMethods.GetDgnFontNumMap (GetDgnFileP(false)), this);}

        /// <summary>
        /// Get this file's <see cref="LsDgnFileMap"/>.
        /// </summary>
        /// <returns>the linestyle map for this file</returns>
        unsafe public LsDgnFileMap GetLineStyleMap() { return WrapperHelper.ConvertLsDgnFileMapToManaged (WrapperMethods.GetLsDgnFileMap (GetDgnFileP(false)), this); }

        /// <summary>
        /// Get the <see cref="ViewGroupCollection"/> for this file.
        /// </summary>
        /// <returns>a ViewGroupCollection that contains all of the <see cref="ViewGroup">ViewGroups</see> for this file</returns>
        unsafe public ViewGroupCollection GetViewGroups() { return WrapperHelper.ConvertViewGroupCollectionToManaged (WrapperMethods.GetViewGroups(GetDgnFileP(false)), this); }

        /// <summary>
        /// Get the <see cref="DimensionStyleCollection"/> for this file.
        /// </summary>
        /// <returns>A DimensionStyleCollection that contains all of the <see cref="DimensionStyle">DimensionStyles</see> for this file</returns>
        public DimensionStyleCollection GetDimensionStyles() { return new DimensionStyleCollection (this); }

        /// <summary>
        /// Get the <see cref="TextStyleCollection"/> for this file.
        /// </summary>
        /// <returns>A TextStyleCollection that contains all of the <see cref="TextStyle">TextStyles</see> for this file</returns>
        public TextStyleCollection GetTextStyles() { return new TextStyleCollection (this); }


        /// <summary>
        /// Get the <see cref="MultilineStyleCollection"/> for this file.
        /// </summary>
        /// <returns>A MultilineStyleCollection that contains all of the MultilineStyles for this file</returns>
        public MultilineStyleCollection GetMultilineStyles() { return new MultilineStyleCollection (this); }

        /// <summary>
        /// Get the <see cref="NamedViewCollection"/> for this file.  The NamedViewCollection contains all of the saved views for this DgnFile.
        /// </summary>
        /// <returns>A NamedViewCollection object must be disposed.</returns>
        unsafe public NamedViewCollection GetNamedViews() { return WrapperHelper.ConvertNamedViewCollectionToManaged (WrapperMethods.GetNamedViews(GetDgnFileP(false)), this); }

        /// <summary>
        /// Get the <see cref="SharedCellDefinitionCollection"/> for this file.
        /// </summary>
        /// <returns>A SharedCellDefinitionCollection object containing all of the shared cells in this file.</returns>
        public SharedCellDefinitionCollection GetNamedSharedCellDefinitions() { return new SharedCellDefinitionCollection(this, true); }

        /// <summary>
        /// Get the <see cref="SharedCellDefinitionCollection"/> for this file.
        /// </summary>
        /// <returns>A SharedCellDefinitionCollection object containing all of the anonymous shared cells in this file.</returns>
        public SharedCellDefinitionCollection GetAnonymousSharedCellDefinitions() { return new SharedCellDefinitionCollection(this, false); }

        /// <summary>
        /// Get the <see cref="TagSetCollection"/> for this file
        /// </summary>
        /// <returns>A collection containing all of the tagsets in this file.</returns>
        public TagSetCollection GetTagSets() { return new TagSetCollection (this); }

        /// <summary>
        /// Clean up AppData and allow for garbage collection.
        /// </summary>
        internal void AppDataCleanup()
            {
            // Copying the delegate to a local before the null test keeps a concurrent unsubscribe
            // from leaving a null to invoke.
            EventHandler<EventArgs> handler;
            EventArgs e = EventArgs.Empty;
            handler = OnCleanup;
            if (handler != null) handler.Invoke (this, e);

            // Cleared after handlers run, so they can still use the file; afterwards every
            // GetDgnFileP call throws.
            m_objectIsValid = false;
            }

        /// <summary>
        /// Raise Event DgnFile::OnSave
        /// </summary>
        internal void RaiseOnSave(ProcessChangesWhen when, DgnFileChanges changesFlag, DgnSaveReason reason, double timestamp)
            {
            // Reads the delegate once so the null test and the call use the same snapshot.
            EventHandler<DgnFile.OnSaveEventArgs> handler;
            DgnFile.OnSaveEventArgs e = new DgnFile.OnSaveEventArgs (when, changesFlag, reason, timestamp);
            handler = this.OnSave;
            if (handler != null) handler (this, e);
            }

        /// <summary>
        /// Raise the Event DgnFile::OnModelDelete
        /// </summary>
        internal void RaiseOnModelDelete(ProcessChangesWhen when, ModelId modelId)
            {
            // Reads the delegate once so the null test and the call use the same snapshot.
            EventHandler<DgnFile.OnModelDeleteEventArgs> handler;
            DgnFile.OnModelDeleteEventArgs e = new DgnFile.OnModelDeleteEventArgs (when, modelId);
            handler = this.OnModelDelete;
            if (handler != null) handler (this, e);
            }

        /// <summary>
        /// Raise the Event DgnFile::OnModelUndeleted
        /// </summary>
        internal void RaiseOnModelUndeleted(ModelId modelId)
            {
            // Reads the delegate once so the null test and the call use the same snapshot.
            EventHandler<DgnFile.OnModelUndeletedEventArgs> handler;
            DgnFile.OnModelUndeletedEventArgs e = new DgnFile.OnModelUndeletedEventArgs (modelId);
            handler = this.OnModelUndeleted;
            if (handler != null) handler (this, e);
            }

        /// <summary>
        /// Store application data on this file under the given key.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="applicationData"></param>
        public void SetApplicationData(object key, object applicationData)
            {
            // The table is created lazily on first store, so the find and remove methods must
            // allow for null.
            if (m_applicationData == null)
                m_applicationData = new Hashtable();

            // Hashtable.Add throws on a null key or on a key already present; remove the old entry
            // before storing again under the same key.
            m_applicationData.Add(key, applicationData);
            }

        /// <summary>
        /// Remove the application data stored under the given key.
        /// </summary>
        /// <param name="key"></param>
        public void RemoveApplicationData(object key)
            {
            // Removing a key that was never stored, or before any store, does nothing.
            if (m_applicationData != null)
                m_applicationData.Remove (key);
            }

        /// <summary>
        /// Find the application data stored under the given key.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public object FindApplicationData(object key)
            {
            // Before any store, every lookup returns null, the same as for an absent key.
            if (m_applicationData == null)
                return null;

            // The indexer returns null for a missing key, so a stored null value cannot be told
            // apart from no entry.
            return m_applicationData[key];
            }

        /// <summary>
        /// Get a DgnFile wrapper for a native DgnFile.
        /// </summary>
        /// <param name="dgnFile"></param>
        /// <returns></returns>
        unsafe public static DgnFile GetDgnFile (System.IntPtr dgnFile)
            {
            // A zero IntPtr returns null rather than a wrapper around a null native file.
            void* p = dgnFile.ToPointer();

            if (null == p)
                return null;

            return WrapperHelper.ConvertDgnFileToManaged ((Bentley.DgnPlatform.DgnFile*)p);
            }

        /// <summary>
        /// Reads m_native directly, so unlike the other members it does not throw once the file is
        /// invalid.
        /// </summary>
        unsafe public IntPtr GetNative() { return new System.IntPtr (m_native); }

#endregion

        #region Internal and Private properties, methods and constructors

        bool   m_objectIsValid;
        unsafe Bentley.DgnPlatform.DgnFile* m_native;
        unsafe DgnFileMapAppData*   m_appData;
        bool   m_isOwner;
        Hashtable   m_applicationData;

        unsafe private DgnFile (Bentley.DgnPlatform.DgnFile* nDgnFile, bool isOwner)
            {
            // Marks the wrapper usable; AppDataCleanup clears this when the native file goes away.
            m_objectIsValid = true;
            m_native = nDgnFile;
            m_isOwner = isOwner;
            // Attaches native AppData that holds a handle to this wrapper, which lets
            // FindManagedDgnFile return the same peer later.
            m_appData = WrapperMethods.InitDgnFileMapAppData (nDgnFile, this);
            }

        /// <summary>
        /// Get the .Net peer of a native DgnFileBase
        /// </summary>
        /// <param name="nativeDgnFile"></param>
        /// <returns></returns>
        unsafe internal static DgnFile FindManagedDgnFile (Bentley.DgnPlatform.DgnFile* nativeDgnFile)
            {
            // Looks up the native AppData under the same key that InitDgnFileMapAppData
            // registered.
            Bentley.DgnPlatform.DgnFileAppData.Key* key = WrapperMethods.InitDgnFileMapKey();
            DgnFileMapAppData* appData = (DgnFileMapAppData*)WrapperMethods.FindDgnHandlersMapAppData (nativeDgnFile, key);

            // No AppData means no peer has been made for this native file yet.
            if (null == appData)
                return null;

            IntPtr referentPtr = new System.IntPtr (appData->m_peerDgnFilePtr);
            // The stored pointer is a GCHandle to the peer; Target gives back the live DgnFile.
            GCHandle referent = (GCHandle)(referentPtr);

            return (DgnFile)(referent.Target);
            }

        /// <summary>
        /// If you have a native DgnFile, call this to get the AppData'd C# peer
        /// </summary>
        /// <param name="nativeDgnFile"></param>
        /// <returns></returns>
        unsafe internal static DgnFile GetManagedDgnFile (Bentley.DgnPlatform.DgnFile* nativeDgnFile)
            {
            // Reusing the existing peer keeps one managed wrapper per native file, so events and
            // application data stay in one place.
            DgnFile file = FindManagedDgnFile (nativeDgnFile);

            if (null != file)
                return file;

            // Note that we must make a C# peer to hold the AppData
            return new DgnFile (nativeDgnFile, false);
            }

        unsafe internal static Bentley.DgnPlatform.DgnFile* GetNativeDgnFileP (DgnFile model, bool forWrite)
            {
            // Only a null file with forWrite gives a null pointer; a null file without forWrite
            // throws NullReferenceException on the next line.
            if (null == model && forWrite)
                return (Bentley.DgnPlatform.DgnFile*)0;

            return model.m_native;
            }

        // Throws if the DgnFile is no longer valid
        unsafe internal Bentley.DgnPlatform.DgnFile* GetDgnFileP(bool forWrite)
            {
            // Guards every native call made through this method after AppDataCleanup has run.
            if (!m_objectIsValid)
                throw Bentley.Exceptions.ThrowingPolicy.Apply (new DgnPlatformNetException ("Invalid DgnFile"));

            return m_native;
            }

        #endregion
        }

    #region Collection classes

    /// <summary>
    /// </summary>
    [System.Reflection.DefaultMemberAttribute("Item")]
    public class LoadedModelsCollection : System.Collections.ObjectModel.ReadOnlyCollection<DgnModel>
        {
        /// <summary>
        /// Wraps the given list without copying it, so later changes to that list show through this
        /// collection.
        /// </summary>
        internal LoadedModelsCollection (IList<DgnModel> models) : base (models) { }
        }
    #endregion
    }
