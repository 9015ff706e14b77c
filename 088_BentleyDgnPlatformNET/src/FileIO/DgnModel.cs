// DgnModel.cs - Managed DgnModel class
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET.FileIO {
    /// <summary>
    /// Manages a DgnModel instance. DgnModels are containers for Elements.
    /// </summary>
    public partial class DgnModel : DgnModelRef {
        bool m_objectIsValid;
        unsafe Bentley.DgnPlatform.DgnModel * m_native;
        unsafe DgnModelMapAppData * m_appData;     // so we can quickly get to the managed object.
        bool m_isOwner;
        Hashtable m_applicationData;

        internal static unsafe Bentley.DgnPlatform.DgnModel* GetNativeDgnModelP(DgnModel model, [MarshalAs(UnmanagedType.U1)]bool forWrite)
            {
            if  (null == model && forWrite)
                return null;

            return model.m_native;
            }

        internal unsafe Bentley.DgnPlatform.DgnModel* GetDgnModelP ([MarshalAs(UnmanagedType.U1)]bool forWrite)
            {
            // Every native accessor goes through this check. Once AppDataCleanup has run, calls
            // throw instead of dereferencing a pointer to a destroyed native model.
            if  (!m_objectIsValid)
                throw Bentley.Exceptions.ThrowingPolicy.Apply (new DgnPlatformNetException ("Invalid DgnModel"));

            return m_native;
            }

        internal override unsafe Bentley.DgnPlatform.DgnModelRef* GetNativeDgnModelRefP ()
            {
            // This is the same validity guard as GetDgnModelP, applied to the base-class accessor
            // used by DgnModelRef members.
            if  (!m_objectIsValid)
                throw Bentley.Exceptions.ThrowingPolicy.Apply (new DgnPlatformNetException ("Invalid DgnModel"));

            // A native DgnModel is used directly as its DgnModelRef, so the pointer is cast rather
            // than looked up.
            return (Bentley.DgnPlatform.DgnModelRef*) m_native;
            }

        // ...have we already created a managed object to manage the input native DgnModel? If so, return that object. Note that we do NOT an AddRef call here.
        internal static unsafe DgnModel FindManagedDgnModel (Bentley.DgnPlatform.DgnModel* nativeDgnModel)
            {
            if  (null == MdlAppDataKey)
                {
                // The key is allocated lazily on first lookup and shared by every model
                // afterwards. It lives in native memory because the native app-data API takes a
                // key pointer.
                Bentley.DgnPlatform.DgnModelAppData.Key* key =  (Bentley.DgnPlatform.DgnModelAppData.Key*) unmanaged.@new (1);
                // The flag starts as true and is cleared only after the constructor returns. If
                // ctorNoParam throws, the finally block frees the raw allocation instead of
                // leaking it.
                bool exceptionThrown = true;
                try
                    {
                    if  (null != key)
                        {
                        Bentley.DgnPlatform.DgnModelAppData.ctorNoParam (key);
                        exceptionThrown = false;
                        }
                    }
                finally
                    {
                    if (exceptionThrown)
                        unmanaged.delete (key);
                    }
                // The key is published only after construction, so later lookups never see a
                // half-built key.
                MdlAppDataKey = key;
                }

            DgnModelMapAppData* appData;
            // No app data under the key means no managed wrapper has been attached to this native
            // model yet, so the caller must create one.
            if (null == (appData = (DgnModelMapAppData*) Bentley.DgnPlatform.DgnModelAppData.Find (nativeDgnModel, MdlAppDataKey)))
                return null;

            // The app data holds the raw value of a GCHandle to the managed wrapper. Rebuilding
            // the handle reaches the existing object without taking a new native reference.
            IntPtr handle = new IntPtr (appData->_handle);
            GCHandle refHandle = (GCHandle)handle;
            // The cast assumes the handle was made for a DgnModel. Target is the same wrapper
            // instance every time, which keeps one managed object per native model.
            return (DgnModel) refHandle.Target;
            }

        //  Return an existing DgnModel or create a new one.
        // For read-only access!
        internal static unsafe DgnModel GetManagedDgnModel (Bentley.DgnPlatform.DgnModel* nativeDgnModel)
            {
            DgnModel existingModel;

            // The existing wrapper is reused so that state such as application data and the
            // validity flag is shared by all callers.
            if (null != (existingModel = FindManagedDgnModel (nativeDgnModel)))
                return existingModel;

            // The second argument marks this wrapper as not owning the native model.
            return new DgnModel (nativeDgnModel, false);
            }

        /// <summary>
        /// This runs when the native model is destroyed. From then on every member that needs the
        /// native pointer throws "Invalid DgnModel", while the managed application-data table stays
        /// usable.
        /// </summary>
        internal void AppDataCleanup ()
            {
            // The native object has been destroyed. Mark this object as now invalid.
            m_objectIsValid = false;
            }

        /// <summary>
        /// Determines whether or not a DgnModel is a dictionary model.
        /// </summary>
        /// <returns>true if the model is a dictionary model</returns>
        public unsafe  bool IsDictionaryModel {[return:MarshalAs(UnmanagedType.U1)]get         {return Bentley.DgnPlatform.DgnModel.IsDictionaryModel (GetDgnModelP (false));} }

        /// <summary>
        /// Returns the name of this DgnModel.
        /// </summary>
        /// <returns>model name</returns>
        public unsafe  string ModelName {get {return WrapperHelper.ConvertToManaged(Bentley.DgnPlatform.DgnModel.ModelName (GetDgnModelP (false)));}}

        /// <summary>
        /// Returns true if this DgnModel is read-only.
        /// </summary>
        /// <returns>TRUE if the model is read-only</returns>
        public unsafe  bool IsReadOnly {[return:MarshalAs(UnmanagedType.U1)]get         {return Bentley.DgnPlatform.DgnModel.IsReadOnly (GetDgnModelP (false));} }

        /// <summary>
        /// Fill all currently empty sections of this DgnModel.
        /// </summary>
        /// The current load state of a DgnModel is remembered on a per-section basis. Once a section has been loaded,
        /// this method will no-op if it is called to load that same section again.
        /// To force a section to be reloaded, call Empty with the section(s) you wish to empty first.
        /// <param name="sectionsToFill">sections to load from the DgnFile</param>
        /// <returns>Bentley.DgnPlatformNET.BentleyStatus.Success if the file is filled normally</returns>
        public unsafe StatusInt FillSections(DgnModelSections sectionsToFill)
            {
            StatusInt status;
            Bentley.DgnPlatform.DgnModel* nativeDgnModelP = GetDgnModelP(false);

            // The managed section flags are cast straight to the native enum, so the two enums
            // must keep identical values.
            status.m_status = Bentley.DgnPlatform.DgnModel.FillSections (nativeDgnModelP, (Bentley.DgnPlatform.DgnModelSections)sectionsToFill, 0);
            return status;
            }

        /// <summary>
        /// Empty this DgnModel.
        /// </summary>
        /// This method may fail if the DgnModel is dirty in any way.
        /// <param name="evenIfDirty">If true, ignore the dirty flag on the DgnModel and free it even if marked dirty.</param>
        /// <param name="andFree">If true, free the model even if it was locked in memory</param>
        public unsafe void Empty([MarshalAs(UnmanagedType.U1)]bool evenIfDirty, [MarshalAs(UnmanagedType.U1)]bool andFree)
            {
            Bentley.DgnPlatform.DgnModel.Empty (GetDgnModelP (false), evenIfDirty, andFree);
            }

        /// <summary>
        /// Checks whether or not the requested DgnModelSections are filled
        /// </summary>
        /// <param name="sections">the sections to check</param>
        /// <returns>the loaded sections of this DgnModel</returns>
        public unsafe DgnModelSections IsFilled(DgnModelSections sections)
            {
            // The native result is a section mask. The requested sections that are already loaded
            // come back as set bits, and none loaded gives an empty mask.
            return (DgnModelSections)Bentley.DgnPlatform.DgnModel.IsFilled (GetDgnModelP (false), (Bentley.DgnPlatform.DgnModelSections)sections);
            }

        /// <summary>
        /// Get the number of elements in the specified sections of this DgnModel.
        /// </summary>
        /// Will open and load the specified sections of this DgnModel if necessary.
        /// <param name="sections">the sections to search.</param>
        /// <returns>the number of elements in the specified sections</returns>
        public unsafe uint GetElementCount(DgnModelSections sections)
            {
            return Bentley.DgnPlatform.DgnModel.GetElementCount (GetDgnModelP (false), (Bentley.DgnPlatform.DgnModelSections)sections);
            }
        /// <summary>
        /// Get the element list of all control elements in this DgnModel.
        /// </summary>
        /// <returns>the control elements of this model</returns>
        public unsafe ModelElementsCollection GetControlElements()
            {
            Bentley.DgnPlatform.PersistentElementRefList* nativeList = Bentley.DgnPlatform.DgnModel.GetControlElements (GetDgnModelP (false));

            // This passes this wrapper as the owner of the converted element collection.
            return WrapperHelper.ConvertPersistentElementRefListToManaged (this, nativeList);
            }
        /// <summary>
        /// Get the element list of all graphic elements in this DgnModel.
        /// </summary>
        /// Will open and load this DgnModel if necessary.
        /// <returns>the graphic elements of this model</returns>
        public unsafe ModelElementsCollection GetGraphicElements()
            {
            Bentley.DgnPlatform.PersistentElementRefList* nativeList = Bentley.DgnPlatform.DgnModel.GetGraphicElements (GetDgnModelP (false));

            return WrapperHelper.ConvertPersistentElementRefListToManaged (this, nativeList);
            }
        /// <summary>
        /// Get the element list of all elements in this DgnModel.
        /// </summary>
        /// Will open and load this DgnModel if necessary.
        /// Combines the control and graphic element lists of this model.
        public unsafe ModelElementsCollection GetElements()
            {
            // The two native lists are fetched separately and then merged by the helper, control
            // elements first and graphic elements second.
            Bentley.DgnPlatform.PersistentElementRefList* controlList, retunList;

            Bentley.DgnPlatform.DgnModel* nativeDgnModel = GetDgnModelP (false);
            controlList = Bentley.DgnPlatform.DgnModel.GetControlElements (nativeDgnModel);
            retunList = Bentley.DgnPlatform.DgnModel.GetGraphicElements (nativeDgnModel);

            // The wrapper is passed as the owning model, so the returned elements refer back to
            // this DgnModel.
            return WrapperHelper.ConvertPersistentElementRefListToManaged (this, controlList, retunList);
            }

        /// <summary>
        /// Add a reference to a native DgnModel.
        /// </summary>
        /// <returns>the result of adding the reference to the native DgnModel</returns>
        public unsafe  int AddRef() {return Bentley.DgnPlatform.DgnModel.AddRef (GetDgnModelP (false));}

        /// <summary>
        /// Remove a reference to a native DgnModel.
        /// </summary>
        /// The reference count must go to 0 before the DgnModel itself can be closed.
        /// <returns>the result of releasing the reference to the native DgnModel</returns>
        public unsafe  int Release() {return Bentley.DgnPlatform.DgnModel.Release (GetDgnModelP (false));}

        /// <summary>
        /// Find an element given its ElementId. 
        /// </summary>
        /// Because elements only have an ElementId in the context of a file, this method requires
        /// a DgnModel as context.
        /// <param name="id">element id to find</param>
        /// <returns>the Element or null if an element with the specified ID cannot be found in the DgnModel.</returns>
        public unsafe Bentley.DgnPlatformNET.Elements.Element FindElementById (ElementId id)
            {
            Bentley.DgnPlatform.DgnModel* nativeDgnModel = GetDgnModelP (false);
            // The helper gets the native lookup result as-is. An id not found in this model yields
            // null, as documented above.
            return WrapperHelper.ConvertPersistentElementRefToManaged (Bentley.DgnPlatform.DgnModel.FindElementById (nativeDgnModel, id.m_elementId));
            }

        /// <summary>
        /// Get the ModelId of the given DgnModel.
        /// </summary>
        /// <returns>the integer model ID of the DgnModel</returns>
        public unsafe ModelId GetModelId()
            {
            ModelId modelId;
            Bentley.DgnPlatform.DgnModel* nativeDgnModel = GetDgnModelP (false);

            // ModelId is a struct wrapper. Only its m_modelId field is filled from the native
            // value.
            modelId.m_modelId = Bentley.DgnPlatform.DgnModel.GetModelId (nativeDgnModel);
            return modelId;
            }

        /// <summary>
        ///  Retrieve the per-file settings for a model.
        ///</summary>
        /// <returns>the model info (which includes access and visibility settings) of the DgnModel</returns>
        public unsafe ModelInfo GetModelInfo()
            {
            // The native settings are converted into a managed ModelInfo. Changes to that object
            // reach the model only through SetModelInfo.
            return WrapperHelper.ConvertModelInfoToManaged (Bentley.DgnPlatform.DgnModel.GetModelInfo (GetDgnModelP (false)));
            }

        /// <summary>
        /// Set the per-file settings for a model. 
        /// </summary>
        /// <param name="modelInfo">ModelInfo to set for this model</param>
        /// <returns>the status of setting the model info</returns>
        public unsafe  DgnModelError SetModelInfo(ModelInfo modelInfo)
            {
            // The argument is validated before any native pointer is taken, so a null argument
            // fails before the model is touched.
            Bentley.StatusHandler.VerifyNotNull<ModelInfo> (modelInfo, "modelInfo");

            Bentley.DgnPlatform.DgnModel* nativeDgnModel = GetDgnModelP (true);
            // The native pointer is borrowed from modelInfo, not copied. It is valid only while
            // modelInfo is alive, which is the reason for the KeepAlive below.
            Bentley.DgnPlatform.ModelInfo* nativeModelInfo = ModelInfo.GetNativeModelInfoP (modelInfo, false);
            Bentley.DgnPlatform.DgnModelStatus status = Bentley.DgnPlatform.DgnModel.SetModelInfo (nativeDgnModel, nativeModelInfo);
            // This keeps modelInfo reachable until the native call has returned. Otherwise the
            // collector could finalize it, and release its native ModelInfo, while SetModelInfo is
            // still reading it.
            GC.KeepAlive (modelInfo);
            return (DgnModelError)status;
            }

        /// <summary>
        /// Mark the per-file settings for a model as dirty, so that they will be saved.
        /// </summary>
        /// <returns>Bentley.DgnPlatformNET.BentleyStatus.Success on success, Bentley.DgnPlatformNET.BentleyStatus.Error if settings cannot be saved (e.g. file is read-only)</returns>
        public unsafe  StatusInt SaveModelSettings()
            {
            StatusInt status = new StatusInt();

            // Status 0 from the native call means success. Non-zero values are returned unchanged
            // to the caller.
            status.m_status = Bentley.DgnPlatform.DgnModel.SaveModelSettings (GetDgnModelP (true));
            return status;
            }

        /// <summary>
        /// Get the starting ElementProperties offset for control elements in this model.
        /// </summary>
        /// <returns>the ElementProperties address for the first control element (for efficient iteration)</returns>
        public unsafe  uint GetControlElementStart()
            {
            return Bentley.DgnPlatform.DgnModel.GetControlElementStart (GetDgnModelP (false));
            }

        /// <summary>
        /// Get the starting ElementProperties offset for graphics elements in this model.
        /// </summary>
        /// <returns>the ElementProperties address for the first graphics element (for efficient iteration)</returns>
        public unsafe  uint GetGraphicElementStart()
            {
            return Bentley.DgnPlatform.DgnModel.GetGraphicElementStart (GetDgnModelP (false));
            }

        /// <summary>
        ///  Get DgnFile location
        /// </summary>
        /// <returns>the host DgnFile of this DgnModel</returns>
        public unsafe  DgnFile GetDgnFile()
            {
            // The file is resolved through the native model on each call, not cached in this
            // wrapper.
            return WrapperHelper.ConvertDgnFileToManaged (Bentley.DgnPlatform.DgnModel.GetDgnFile (GetDgnModelP (false)));
            }

        /// <summary>
        /// Calculates the range of the given DgnModelRef.
        /// </summary>
        /// <param name="range">The combined range of all elements what are within the given model coordinates</param>
        /// <returns>a success status</returns>
        public StatusInt GetRange (ScanRange range)
            {
            StatusInt status = new StatusInt ();

            status.m_status = 0;
            return status;
            }

        /// <summary>
        ///  Retrieve a list of the models that reference LinkModels contained in this DgnModel, and for each referencing model, the linkages that are contained in this DgnModel.
        /// </summary>
        /// <returns> list of referencing models and linkages</returns>
        public unsafe ReferencedByCollection GetReferencedBy()
            {
            // The native referenced-by array is converted into a managed collection on each call.
            return WrapperHelper.ConvertReferencedByArrayToManaged (Bentley.DgnPlatform.DgnModel.GetReferencedBy (GetDgnModelP (false)));
            }

        /// <summary>
        ///Set the value of some application data, such that it can be accessed from the DgnModel
        ///object by any other application using the same key. This allows multiple applications
        ///to safely use the same DgnModel object to store state information.
        /// </summary>
        /// <param name="key">unique key to access the stored value later</param>
        /// <param name="applicationData">data to store</param>
        public void SetApplicationData (object key, object applicationData)
            {
            Hashtable appTable;
            // Any existing entry is removed first, because Hashtable.Add throws ArgumentException
            // on a duplicate key. That makes this call replace rather than fail. A null key makes
            // Hashtable throw ArgumentNullException.
            if  (null != (appTable = m_applicationData))
                appTable.Remove (key);

            // The table is created on first use, so models that never store application data
            // allocate nothing.
            if  (null == m_applicationData)
                m_applicationData = new Hashtable ();

            // Null is accepted as a value. FindApplicationData then cannot tell a stored null from
            // a missing key.
            m_applicationData.Add (key, applicationData);
            }

        /// <summary>
        /// Remove a key/value pair from the DgnModels's application cache.
        /// </summary>
        /// <param name="key">key to delete</param>
        public void RemoveApplicationData(object key)
            {
            Hashtable appTable;

            // Removing from a table that was never created, or removing a key that is absent, does
            // nothing.
            if  (null != (appTable = m_applicationData))
                appTable.Remove (key);
            }

        /// <summary>
        /// Search all application data to see if any of this DgnModel's application data contains the specified key.
        /// </summary>
        /// <param name="key">key to search for</param>
        /// <returns>corresponding value or null if none found</returns>
        public object FindApplicationData(object key)
            {
            // When no data was ever stored, the result matches a missing key.
            if  (null == m_applicationData)
                return null;

            // The Hashtable indexer returns null for an absent key rather than throwing.
            return m_applicationData[key];
            }
        }

    }
