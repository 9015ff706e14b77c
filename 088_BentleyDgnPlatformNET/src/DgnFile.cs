using Bentley.DgnPlatformNET.FileIO;
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.Exceptions;
using System.Collections.Generic;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
{
    unsafe public partial class DgnFile
    {
        /// <summary>
        /// Cleared by AppDataCleanup; once false, GetDgnFileP throws instead of handing out the
        /// native pointer.
        /// </summary>
        bool m_objectIsValid;
        DgnPlatform.DgnFile* m_native;
        DgnFileMapAppData * m_appData;
        /// <summary>
        /// Records whether this wrapper was created as owner of the native file; the constructor
        /// that finds an existing file passes false.
        /// </summary>
        bool m_isOwner;
        /// <summary>
        /// Created on first SetApplicationData, so it stays null until then and the find and remove
        /// paths must allow for that.
        /// </summary>
        Hashtable m_applicationData;

        /// <summary>
        /// Wraps an existing native file and takes one native reference on it through
        /// DgnFile_AddRef.
        /// </summary>
        internal DgnFile(DgnPlatform.DgnFile* peer)
            {
            m_objectIsValid = true;
            m_native = peer;     
            DgnFile_AddRef(peer);
            }

        /// <summary>
        /// Registers this wrapper with the native file through DgnFileMapAppData_Ensure, so a later
        /// lookup by native pointer can find the same managed object.
        /// </summary>
        DgnFile(DgnPlatform.DgnFile* nDgnFile, [MarshalAs(UnmanagedType.U1)] bool isOwner)
            {
            m_objectIsValid = true;
            m_native = nDgnFile;
            m_isOwner = isOwner;
            m_appData = DgnFileMapAppData_Ensure(nDgnFile, GCHandle.ToIntPtr(GCHandle.Alloc(this, GCHandleType.Weak)));
        }

        /// <summary>
        /// With allowNull true, a null wrapper gives a null native pointer instead of a member
        /// access.
        /// </summary>
        internal static DgnPlatform.DgnFile* GetNativeDgnFileP(DgnFile model, [MarshalAs(UnmanagedType.U1)] bool allowNull)
            {
            if (null == model)
                {
                if (allowNull)
                    return null;
                }

            return model.m_native;
            }

        /// <summary>
        /// Every native call on this class goes through here, so after cleanup all of them throw
        /// the same "Invalid DgnFile" exception.
        /// </summary>
        internal DgnPlatform.DgnFile* GetDgnFileP()
            {
            if (!m_objectIsValid)
                throw ThrowingPolicy.Apply(new DgnPlatformNetException("Invalid DgnFile"));

            return m_native;
            }

        /// <summary>
        /// Reuses the wrapper already linked to this native file when there is one, so one native
        /// file maps to one managed object and its events and application data are not split.
        /// </summary>
        internal static DgnFile GetManagedDgnFile(DgnPlatform.DgnFile* nativeDgnFile)
            {
            DgnFile dgnFile = FindManagedDgnFile(nativeDgnFile);
            if (null != dgnFile)
                return dgnFile;

            // Not an owner: the wrapper was made only to represent a native file that already
            // existed.
            dgnFile = new DgnFile(nativeDgnFile, false);

            return dgnFile;
            }

        /// <summary>
        /// Handlers run before the wrapper is marked invalid, so they can still make native calls
        /// on this file.
        /// </summary>
        internal void AppDataCleanup()
            {
            EventArgs eventArgs = EventArgs.Empty;

            // Copying the delegate first means a handler removed on another thread between the
            // check and the call cannot cause a null invocation.
            EventHandler<EventArgs> handler = OnCleanup;
            if (handler != null)
                handler(this, eventArgs);

            m_objectIsValid = false;
            }

        public event EventHandler<EventArgs> OnCleanup;

        /// <summary>
        /// The timestamp is passed through unchanged in the native millisecond form, not converted
        /// to DateTime.
        /// </summary>
        internal void RaiseOnSave(ProcessChangesWhen when, DgnFileChanges changesFlag, DgnSaveReason reason, double timestamp)
            {
            OnSaveEventArgs eventArgs = new OnSaveEventArgs(when, changesFlag, reason, timestamp);

            // Same copy-then-invoke pattern as OnCleanup.
            EventHandler<OnSaveEventArgs> handler = OnSave;
            if (handler != null)
                handler(this, eventArgs);
            }

        public class OnSaveEventArgs : EventArgs
            {
            public ProcessChangesWhen When;     /* whether we are about to process changes or have just done so */
            public DgnFileChanges ChangesFlag;
            public DgnSaveReason Reason;      /* save, save-as, save-copy-as, etc. */
            public double Timestamp;     /* time of save */

            internal OnSaveEventArgs (ProcessChangesWhen when, DgnFileChanges changesFlag, DgnSaveReason reason, double timestamp)
                {
                When = when;
                ChangesFlag = changesFlag;
                Reason = reason;
                Timestamp = timestamp;
                }
            }

        public event EventHandler<OnSaveEventArgs> OnSave;

        /// <summary>
        /// Raised with a ProcessChangesWhen value, so a handler can see whether it is called before
        /// or after changes are processed.
        /// </summary>
        internal void RaiseOnModelDelete(ProcessChangesWhen when, ModelId modelId)
            {
            OnModelDeleteEventArgs eventArgs = new OnModelDeleteEventArgs(when, modelId);

            EventHandler<OnModelDeleteEventArgs> handler = OnModelDelete;
            if (handler != null)
                handler(this, eventArgs);
            }

        // Describes all Model Delete events
        public class OnModelDeleteEventArgs : EventArgs
            {
            public ProcessChangesWhen When;     /* whether we are about to process changes or have just done so */
            public ModelId ModelId;

            internal OnModelDeleteEventArgs(ProcessChangesWhen when, ModelId modelId)
                {
                When = when;
                ModelId = modelId;
                }
            }

        /// <summary>
        /// Raised when a model is about to be deleted.
        /// </summary>
        public event EventHandler<OnModelDeleteEventArgs> OnModelDelete;

        /// <summary>
        /// Carries no ProcessChangesWhen value, unlike the delete event.
        /// </summary>
        internal void RaiseOnModelUndeleted(ModelId modelId)
            {
            OnModelUndeletedEventArgs eventArgs = new OnModelUndeletedEventArgs(modelId);

            EventHandler<OnModelUndeletedEventArgs> handler = OnModelUndeleted;
            if (handler != null)
                handler(this, eventArgs);
            }

        // Describes all Model Undeleted events
        public class OnModelUndeletedEventArgs : EventArgs
            {
            public ModelId ModelId;

            internal OnModelUndeletedEventArgs(ModelId modelId)
                {
                ModelId = modelId;
                }
            }

        /// <summary>
        /// Raised when a model that is marked for deletion has undeleted.
        /// </summary>
        public event EventHandler<OnModelUndeletedEventArgs> OnModelUndeleted;

        /// <summary>
        /// The managed wrapper is handed to native code so the native side can find this object
        /// again from the file pointer.
        /// </summary>
        [DllImport("DgnPlatformNET", SetLastError = true)]
        internal static extern DgnFileMapAppData* DgnFileMapAppData_Ensure(DgnPlatform.DgnFile* dgnFile, IntPtr ManagedDgnFile);

        [DllImport("DgnPlatformNET", SetLastError = true)]
        internal static extern int DgnFile_AddRef(DgnPlatform.DgnFile* dgnFile);

        /// <summary>
        /// Gets the Last Save Time of the DgnFile.
        /// </summary>
        public double LastSaveTime
            {
            // Raw native value in milliseconds; LastSaveTimeUtc gives the same value as a
            // DateTime.
            get
                {
                return DgnFile_GetLastSaveTime(GetDgnFileP());
                }
            }

        [DllImport("DgnPlatformNET")]
        static extern double DgnFile_GetLastSaveTime(DgnPlatform.DgnFile* dgnfile);

        /// <summary>
        /// Gets the Last Save Time, in UTC, of the DgnFile.
        /// </summary>
        public DateTime LastSaveTimeUtc
            {
            get
                {
                // The native value counts milliseconds from the start of 1970, UTC.
                double lastTimeStamp = DgnFile_GetLastSaveTime(GetDgnFileP());
                return Convert.TimeFromMilliseconds(lastTimeStamp, 1970, DateTimeKind.Utc);
                }
            }

        /// <summary>
        /// Tests whether the DgnFile is in a state that can be transacted.
        /// </summary>
        public bool IsTransactable
            {
            // The native side returns a one-byte bool, so both sides are marshalled as one byte
            // rather than the default four-byte BOOL.
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return DgnFile_IsTransactable(GetDgnFileP());
                }
            }
        [DllImport("DgnPlatformNET")]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool DgnFile_IsTransactable(DgnPlatform.DgnFile* dgnfile);

        /// <summary>
        /// Indicates whether this DgnFile is loaded.
        /// </summary>
        public bool IsLoaded
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return DgnFile_IsLoaded(GetDgnFileP());
                }
            }

        [DllImport("DgnPlatformNET")]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool DgnFile_IsLoaded(DgnPlatform.DgnFile* dgnfile);
        /// <summary>
        /// Indicates whether this DgnFile is open.
        /// </summary>
        public bool IsOpen
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return DgnFile_IsOpen(GetDgnFileP());
                }
            }

        [DllImport("DgnPlatformNET")]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool DgnFile_IsOpen(DgnPlatform.DgnFile* dgnfile);
        /// <summary>
        /// Indicates whether this DgnFile is read-only.
        /// </summary>
        public bool IsReadOnly
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return DgnFile_IsReadOnly(GetDgnFileP());
                }
            }

        [DllImport("DgnPlatformNET")]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool DgnFile_IsReadOnly(DgnPlatform.DgnFile* dgnfile);

        /// <summary>
        /// Indicates whether this DgnFile is an i.model.
        /// </summary>
        public bool IsIModel
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return DgnFile_IsIModel(GetDgnFileP());
                }
            }

        [DllImport("DgnPlatformNET")]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool DgnFile_IsIModel(DgnPlatform.DgnFile* dgnfile);

        /// <summary>
        /// Gets or sets whether this DgnFile is shareable.
        /// </summary>
        public bool IsShareable
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return DgnFile_GetIsShareable(GetDgnFileP());
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                DgnFile_SetIsShareable(GetDgnFileP(), value);
                }
            }
        [DllImport("DgnPlatformNET")]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool DgnFile_GetIsShareable(DgnPlatform.DgnFile* dgnfile);
        [DllImport("DgnPlatformNET", SetLastError = true)]
        extern static void DgnFile_SetIsShareable(DgnPlatform.DgnFile* dgnfile, [MarshalAs(UnmanagedType.I1)] bool value);


        /// <summary>
        /// Gets or sets the modelId of the Default Model of the DgnFile.
        /// </summary>
        public ModelId DefaultModelId
            {
            // ModelId is filled field by field from the raw 64-bit id the native side returns.
            get
                {
                ModelId modelId;
                modelId.m_modelId = DgnFile_GetDefaultModelId(GetDgnFileP());
                return modelId;
                }

            set
                {
                DgnFile_SetDefaultModelId(GetDgnFileP(), value.m_modelId);
                }
            }

        /// <summary>
        /// Gets the modelId of the last Active Model of the DgnFile.
        /// </summary>
        public ModelId LastActiveModelId
            {
            get
                {
                ModelId modelId;
                // Reads the last active model id through the native model-state call.
                modelId.m_modelId = DgnFile_GetModelStateP(GetDgnFileP());
                return modelId;
                }
            }

        [DllImport("DgnPlatformNET", SetLastError = true)]
        extern static void DgnFile_SetDefaultModelId(DgnPlatform.DgnFile* dgnfile, UInt64 value);

        [DllImport("DgnPlatformNET")]
        [return: MarshalAs(UnmanagedType.U8)]
        static extern UInt64 DgnFile_GetDefaultModelId(DgnPlatform.DgnFile* dgnfile);

        [DllImport("DgnPlatformNET")]
        [return: MarshalAs(UnmanagedType.U8)]
        static extern UInt64 DgnFile_GetModelStateP(DgnPlatform.DgnFile* dgnfile);

        /// <summary>
        /// Returns whether there are changes to the DgnFile that require that it be saved.
        /// </summary>
        public bool HasPendingChanges
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return DgnFile_HasPendingChanges(GetDgnFileP());
                }
            }

        [DllImport("DgnPlatformNET")]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool DgnFile_HasPendingChanges(DgnPlatform.DgnFile* dgnfile);

        /// <summary>
        /// Gets the LevelCache for the DgnFile.
        /// </summary>
        /// <returns>The LevelCache</returns>
        public FileLevelCache GetLevelCache()
            {
            // The level cache wrapper is tied to this DgnFile so it refers back to its owning
            // file.
            Bentley.DgnPlatform.FileLevelCache* unmanagedObj = DgnFile_GetLevelCache(GetDgnFileP());
            FileLevelCache managedObj = Convert.FileLevelCacheToManaged(unmanagedObj, this);

            return managedObj;
            }
        [DllImport("DgnPlatformNET")]
        internal static extern DgnPlatform.FileLevelCache* DgnFile_GetLevelCache(DgnPlatform.DgnFile* dgnfile);

        /// <summary>
        /// Gets the value of one of the signature counts
        /// </summary>
        /// <param name="ct">The count to get</param>
        public uint GetSignatureCount(FileSignatureCountType ct)
            {
            // The managed enum is cast straight to the native one, so their numeric values must
            // stay in step.
            return DgnFile_GetSignatureCount(GetDgnFileP(), (DgnPlatform.DgnFile.SignatureCountType)ct);
            }

        [DllImport("DgnPlatformNET")]
        extern static UInt32 DgnFile_GetSignatureCount(DgnPlatform.DgnFile* dgnfile, DgnPlatform.DgnFile.SignatureCountType ct);

        /// <summary>
        /// Fills the dictionary model of the DgnFile.
        /// </summary>
        /// <returns>Nonzero error status if some error happened.</returns>
        public StatusInt FillDictionaryModel()
            {
            StatusInt status;
            status.m_status = DgnFile_FillDictionaryModel(GetDgnFileP());
            return status;
            }

        [DllImport("DgnPlatformNET")]
        extern static int DgnFile_FillDictionaryModel(DgnPlatform.DgnFile* dgnfile);

        /// <summary>
        /// Fills a DgnModel from any of its saved sections that are not already loaded.
        /// </summary>
        /// <param name="model">The model to fill.</param>
        /// <param name="sectionsToFill">The sections to be filled.</param>
        /// <returns>The status of the operation.</returns>
        public StatusInt FillSectionsInModel(DgnModel model, DgnModelSections sectionsToFill)
            {
            // Fetched first so an invalid file throws before the model pointer is resolved.
            DgnPlatform.DgnFile* nativeDgnFile = GetDgnFileP();
            StatusInt retVal;
            // A null model is not allowed here (allowNull false). IntPtr.Zero passes no options.
            retVal.m_status = DgnModel_FillSectionsFromModel(nativeDgnFile, DgnModel.GetNativeDgnModelP(model, false), (DgnPlatform.DgnModelSections)sectionsToFill, IntPtr.Zero);
            // Keeps the model wrapper reachable until the native call has returned, so it cannot
            // be collected while its native pointer is in use.
            System.GC.KeepAlive(model);

            return retVal;
            }
        [DllImport("DgnPlatformNET")]
        extern static int DgnModel_FillSectionsFromModel(DgnPlatform.DgnFile* dgnfile, DgnPlatform.DgnModel* model, DgnPlatform.DgnModelSections sectionsToFill, IntPtr options);

        /// <summary>
        /// Increments an internal reference count.
        /// If you hold on to a reference to a DgnFile through some mechanism that does not automatically increment its reference count,
        /// for example in your own cache, then you should call AddRef on it. Call Release when you are done with the DgnFile.
        /// </summary>
        ///
        /// <returns>
        /// the new incremented reference level.
        /// </returns>
        ///
        /// <seealso cref="Release"/>.
        public int AddRef()
            {
            // Each AddRef must be matched by one Release, or the native file is never freed.
            return DgnFile_AddRef(GetDgnFileP());
            }

        /// <summary>
        /// Decrements the internal reference level.
        /// </summary>
        /// <returns>The new reference level </returns>
        ///
        /// <seealso cref="AddRef"/>
        public int Release()
            {
            // Once the count reaches zero the native file may be freed, so this wrapper should not
            // be used after the last Release.
            return DgnFile_Release(GetDgnFileP());
            }

        [DllImport("DgnPlatformNET", SetLastError = true)]
        extern static int DgnFile_Release(DgnPlatform.DgnFile* dgnfile);

        /// <summary>
        /// Gets all of the models in a DgnFile.
        /// <para>
        /// This method only retrieves ids and info about the models. If you want to work with actual <see cref="DgnModel"/>s, then you
        /// must load a specific model, for example with LoadRootModelById.
        /// </para>
        /// </summary>
        public ModelIndexCollection GetModelIndexCollection()
            {
            // Returns ids and information only; loading a model is a separate step.
            return Convert.ModelIndexCollectionToManaged(this);
            }

        /// <summary>
        /// Gets the dictionary model of the DgnFile.
        /// </summary>
        public DgnModel GetDictionaryModel()
            {
            // The dictionary model is returned as a wrapper around a native model that this file
            // owns.
            return Convert.DgnModelToManaged(DgnFile_GetDictionaryModel(GetDgnFileP()));
            }

        [DllImport("DgnPlatformNET")]
        extern static DgnPlatform.DgnModel* DgnFile_GetDictionaryModel(DgnPlatform.DgnFile* dgnfile);

        /// <summary>
        /// Finds a <see cref="DgnModel"/> loaded into memory by its ModelId
        /// </summary>
        /// <param name="modelId">The id of the model to find</param>
        /// <returns>NULL if the model is not loaded into memory.</returns>
        public DgnModel FindLoadedModelById(ModelId modelId)
            {
            // A model that is not loaded yields null; this method never loads one.
            return Convert.DgnModelToManaged(DgnFile_FindLoadedModelById(GetDgnFileP(), modelId.m_modelId));
            }

        [DllImport("DgnPlatformNET")]
        static extern DgnPlatform.DgnModel* DgnFile_FindLoadedModelById(DgnPlatform.DgnFile* dgnfile, UInt64 modelId);

        /// <summary>
        /// Queries whether the DgnFile has a specific digital right.
        /// </summary>
        /// <param name="right">The digital right to test.</param>
        /// <returns>True if the DgnFile has the right.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool HasDigitalRight(DigitalRight right)
            {
            bool retVal = DgnFile_HasDigitalRight(GetDgnFileP(), (DgnPlatform.DgnFile.DigitalRight)right);
            // Keeps this wrapper reachable until the native call returns, so its native file
            // cannot be released during the call.
            System.GC.KeepAlive(this);
            return retVal;
            }
        [DllImport("DgnPlatformNET")]
        [return: MarshalAs(UnmanagedType.I1)]
        extern static bool DgnFile_HasDigitalRight(DgnPlatform.DgnFile* dgnfile, DgnPlatform.DgnFile.DigitalRight right);

        /// <summary>
        /// Set all of the model save flags on this file so that next save will write out all model information.
        /// </summary>
        public void SetFullSaveFlag()
            {
            DgnFile_SetFullSaveFlag(GetDgnFileP());
            }
        [DllImport("DgnPlatformNET", SetLastError = true)]
        extern static void DgnFile_SetFullSaveFlag(DgnPlatform.DgnFile* dgnfile);

        /// <summary>
        /// Set a flag indicating whether or not to abandon changes.
        /// </summary>
        public void SetAbandonChangesFlag()
            {
            DgnFile_SetAbandonChangesFlag(GetDgnFileP());
            }
        [DllImport("DgnPlatformNET", SetLastError = true)]
        extern static void DgnFile_SetAbandonChangesFlag(DgnPlatform.DgnFile* dgnfile);

        /// <summary>
        /// clear the flag indicating whether or not to abandon changes.
        /// </summary>
        public void ClearAbandonChangesFlag()
            {
            DgnFile_ClearAbandonChangesFlag(GetDgnFileP());
            }
        [DllImport("DgnPlatformNET", SetLastError = true)]
        extern static void DgnFile_ClearAbandonChangesFlag(DgnPlatform.DgnFile* dgnfile);

        /// <summary>
        /// Give all appdata watchers the opportunity to process any changes that have been made and need to go into the file.
        /// </summary>
        /// <param name="reason">SAVE reason for this processing call.</param>
        /// <param name="timestamp">the file revision time for which the changes apply</param>
        /// <returns>SUCCESS if progress can continue.</returns>
        public StatusInt ProcessChanges(DgnSaveReason reason, DateTime timestamp)
            {
            StatusInt retVal;
            // Converted to milliseconds from the start of 1970 in UTC, the same form LastSaveTime
            // returns.
            double timestampMs = Convert.TimeToMilliseconds(timestamp, 1970, DateTimeKind.Utc);
            retVal.m_status = DgnFile_ProcessChanges(GetDgnFileP(), (DgnPlatform.DgnSaveReason)reason, timestampMs);
            return retVal;
            }

        /// <summary>
        /// Give all appdata watchers the opportunity to process any changes that have been made and need to go into the file.
        /// </summary>
        /// <param name="reason">SAVE reason for this processing call.</param>
        /// <returns>SUCCESS if progress can continue.</returns>
        public StatusInt ProcessChanges(DgnSaveReason reason)
            {
            StatusInt retVal;
            // Passes a timestamp of 0, leaving the native side to treat the time as unspecified.
            retVal.m_status = DgnFile_ProcessChanges(GetDgnFileP(), (DgnPlatform.DgnSaveReason)reason, 0);

            return retVal;
            }
        [DllImport("DgnPlatformNET")]
        extern static int DgnFile_ProcessChanges(DgnPlatform.DgnFile* dgnfile, DgnPlatform.DgnSaveReason reason, double timestamp);

        /// <summary>
        /// Do a SaveAs operation on this file.
        /// </summary>
        /// <param name="newDoc">New Document to save as</param>
        /// <param name="format">Format of the newly saved Document</param>
        /// <param name="saveChanges">True to save changes.</param>
        /// <param name="doPreSaveAsHooks">True if the appdata event handlers should be called first.</param>
        /// <returns>SUCCESS if the SaveAs operation completed successfully.</returns>
        public StatusInt DoSaveAs(DgnDocument newDoc, DgnFileFormatType format, [MarshalAs(UnmanagedType.U1)] bool saveChanges, [MarshalAs(UnmanagedType.U1)] bool doPreSaveAsHooks)
            {
            StatusInt retVal;
            // newDoc must not be null (allowNull false). Only the returned status shows whether
            // the save worked.
            retVal.m_status = DgnFile_DoSaveAs(GetDgnFileP(), DgnDocument.GetNativeDgnDocumentP(newDoc, false), (DgnPlatform.DgnFileFormatType)format, saveChanges, doPreSaveAsHooks);
            // Keeps the document wrapper reachable until the native save returns.
            System.GC.KeepAlive(newDoc);

            return retVal;
            }
        [DllImport("DgnPlatformNET", SetLastError = true)]
        extern static int DgnFile_DoSaveAs(DgnPlatform.DgnFile* dgnfile, DgnPlatform.DgnDocument* document, DgnPlatform.DgnFileFormatType format, [MarshalAs(UnmanagedType.I1)] bool saveChanges, [MarshalAs(UnmanagedType.I1)] bool doPreSaveAsHooks);

        /// <summary>
        /// Sets whether or not the DgnFile can be transacted.
        /// </summary>
        /// <param name="yesNo">If true, the DgnFile is transactable</param>
        public void SetTransactable([MarshalAs(UnmanagedType.U1)] bool yesNo)
            {
            DgnFile_SetTransactable(GetDgnFileP(), yesNo);
            }
        [DllImport("DgnPlatformNET", SetLastError = true)]
        extern static void DgnFile_SetTransactable(DgnPlatform.DgnFile* dgnfile, [MarshalAs(UnmanagedType.I1)] bool yesNo);

        /// <summary>
        /// Copy model contents from sourceModel to destModel
        /// </summary>
        /// <param name="destModel">Destination model</param>
        /// <param name="sourceModel">Source model</param>
        /// <returns>SUCCESS is returned if the contents are copied.</returns>
        public static BentleyStatus CopyModelContents(DgnModel destModel, DgnModel sourceModel)
            {
            // Static: works on the two models directly and uses no DgnFile. Neither model may be
            // null. IntPtr.Zero passes no options.
            BentleyStatus copyStatus = DgnModel_CopyModelContentsDo(DgnModel.GetNativeDgnModelP(destModel, false), DgnModel.GetNativeDgnModelP(sourceModel, false), IntPtr.Zero);

            // Both wrappers are kept alive until after the native copy, because only their raw
            // pointers were passed to it.
            System.GC.KeepAlive(destModel);
            System.GC.KeepAlive(sourceModel);

            return copyStatus;
            }
        [DllImport("DgnPlatformNET", SetLastError = true)]
        internal extern static BentleyStatus DgnModel_CopyModelContentsDo(DgnPlatform.DgnModel* destModel, DgnPlatform.DgnModel* sourceModel, IntPtr options);

        /// <summary>
        /// Deletes a model and all of its elements from the DgnFile.
        /// </summary>
        /// <param name="dgnModel">The model to be deleted</param>
        /// <returns>SUCCESS if the model could be deleted.</returns>
        public StatusInt DeleteModel(DgnModel dgnModel)
            {
            StatusInt retVal;
            // dgnModel must not be null. The wrapper is kept alive until the call returns.
            retVal.m_status = DgnFile_DeleteModel(GetDgnFileP(), DgnModel.GetNativeDgnModelP(dgnModel, false));
            System.GC.KeepAlive(dgnModel);
            return retVal;
            }//DeleteModel

        [DllImport("DgnPlatformNET", SetLastError = true)]
        extern static int DgnFile_DeleteModel(DgnPlatform.DgnFile* dgnfile, DgnPlatform.DgnModel* model);

        /// <summary>
        /// Gets a root model by ModelId. If the model is not already loaded in memory, it will be loaded.
        /// </summary>
        /// <param name="errorDetails">Report load errors here</param>
        /// <param name="modelId">The Id of the model to load</param>
        /// <returns>NULL if the model could not be found or loaded.</returns>
        public DgnModel LoadRootModelById(out StatusInt errorDetails, ModelId modelId)
            {
            // Uses true for all three loading options of the full overload.
            return LoadRootModelById(out errorDetails, modelId, true, true, true);
            }

        /// <summary>
        /// Returns the color map of the DgnFile.
        /// </summary>
        /// <returns>The ColorMap</returns>
        public DgnColorMap GetColorMap()
            {
            // The colour map wrapper is bound to this file as its owner.
            return Convert.DgnColorMapToManaged(DgnFile_GetColorMap(GetDgnFileP()), this);
            }
        [DllImport("DgnPlatformNET")]
        internal extern static DgnPlatform.DgnColorMap* DgnFile_GetColorMap(DgnPlatform.DgnFile* dgnfile);

        /// <summary>
        /// Returns the map of this DgnFile's font numbers to font entries.
        /// </summary>
        /// <returns>The DgnFontNumberMap for this file</returns>
        public DgnFontNumberMap GetDgnFontMap()
            {
            return Convert.DgnFontNumMapToManaged(DgnFile_GetDgnFontMap(GetDgnFileP()), this);
            }
        [DllImport("DgnPlatformNET")]
        internal extern static Bentley.DgnPlatform.DgnFontNumberMap* DgnFile_GetDgnFontMap(DgnPlatform.DgnFile* dgnfile);

        /// <summary>
        /// Gets this DgnFile's LineStyle map.
        /// </summary>
        /// <returns>The LineStyle Map</returns>
        public LsDgnFileMap GetLineStyleMap()
            {
            LsDgnFileMap managedObj = Convert.LsDgnFileMapToManaged(DgnFile_GetLineStyleMap(GetDgnFileP()), this);

            return managedObj;
            }

        [DllImport("DgnPlatformNET")]
        internal extern static unsafe DgnPlatform.LsDgnFileMap* DgnFile_GetLineStyleMap(DgnPlatform.DgnFile* dgnfile);

        /// <summary>
        /// Gets the ViewGroups collection for this DgnFile.
        /// </summary>
        public ViewGroupCollection GetViewGroups()
            {
            Bentley.DgnPlatform.ViewGroups nativeObj;
            // The native view groups are returned by value and then wrapped together with this
            // file.
            nativeObj = DgnFile_GetViewGroups(GetDgnFileP());
            return Convert.ViewGroupCollectionToManaged((Bentley.DgnPlatform.ViewGroupCollection*)&nativeObj, this);
            }
        [DllImport("DgnPlatformNET", SetLastError = true)]
        internal extern static Bentley.DgnPlatform.ViewGroups DgnFile_GetViewGroups(DgnPlatform.DgnFile* dgnfile);

        /// <summary>
        /// Gets the DimensionStyle collection for this DgnFile.
        /// </summary>
        public DimensionStyleCollection GetDimensionStyles() { return new DimensionStyleCollection(this); }

        /// <summary>
        /// Gets the TextStyle collection for this DgnFile.
        /// </summary>
        public TextStyleCollection GetTextStyles() { return new TextStyleCollection(this); }

        /// <summary>
        /// Each call builds a new collection object over this file.
        /// </summary>
        public MultilineStyleCollection GetMultilineStyles() { return new MultilineStyleCollection(this); }

        /// <summary>
        /// Gets the NamedView collection for this DgnFile.
        /// </summary>
        public NamedViewCollection GetNamedViews()
            {
            Bentley.DgnPlatform.NamedViewCollection nativeObj;
            nativeObj = DgnFile_GetNamedViews(GetDgnFileP());
            return Convert.NamedViewCollectionToManaged(&nativeObj, this);
            }
        [DllImport("DgnPlatformNET")]
        internal extern static Bentley.DgnPlatform.NamedViewCollection DgnFile_GetNamedViews(DgnPlatform.DgnFile* dgnfile);

        /// <summary>
        /// Gets the named SharedCellDefinition collection for this DgnFile.
        /// </summary>
        public SharedCellDefinitionCollection GetNamedSharedCellDefinitions() { return new SharedCellDefinitionCollection(this, true); }

        /// <summary>
        /// Gets the anonymous SharedCellDefinition collection for this DgnFile.
        /// </summary>
        public SharedCellDefinitionCollection GetAnonymousSharedCellDefinitions() { return new SharedCellDefinitionCollection(this, false); }

        /// <summary>
        /// Each call builds a new collection object over this file.
        /// </summary>
        public TagSetCollection GetTagSets() { return new TagSetCollection(this); }

        /// <summary>
        /// Sets application data on the DgnFile
        /// </summary>
        /// <param name="key">Key to associate with the data</param>
        /// <param name="applicationData">Arbitrary data to associate with the DgnFile</param>
        /// <remarks>
        /// Use this method to store data on the DgnFile that you can later find with FindApplicationData
        /// and remove with RemoveApplicationData.
        ///</remarks>
        public void SetApplicationData(Object key, Object applicationData)
            {
            // Created lazily, so a file that never stores application data never allocates the
            // table.
            if (null == m_applicationData)
                m_applicationData = new Hashtable();

            // Hashtable.Add throws on a duplicate key. To replace a value, call
            // RemoveApplicationData first.
            m_applicationData.Add(key, applicationData);
            }

        /// <summary>
        /// Removes application data stored by SetApplicationData from the DgnFile. 
        /// </summary>
        /// <param name="key">Key to associate with the data</param>
        /// <remarks>
        /// If that key was not there, this method does nothing.
        ///</remarks>
        public void RemoveApplicationData(Object key)
            {
            // Does nothing if no data was ever stored or the key is absent.
            m_applicationData?.Remove(key);
            }

        /// <summary>
        /// Finds the application data that was stored on the DgnFile with the SetApplicationData method. 
        /// </summary>
        /// <returns>
        /// Application Data that was stored from SetApplicationData method or <see langword="null"/> if the key was not found.</returns>
        /// <param name="key">Key to associate with the data</param>
        public Object FindApplicationData(Object key)
            {
            if (null == m_applicationData)
                return null;

            // The Hashtable indexer returns null for a missing key, so a stored null and a missing
            // key look the same.
            return m_applicationData[key];
            }

        public IntPtr GetNative()
            {
            // Reads m_native directly without the validity check, so it still returns the pointer
            // after cleanup.
            IntPtr ptr = new IntPtr(m_native);
            return ptr;
            }

    }

    /// <summary>
    /// A collection of <see cref="DgnModel"/>s.
    /// </summary>
    [System.Reflection.DefaultMember("Item")]
    public class LoadedModelsCollection : System.Collections.ObjectModel.ReadOnlyCollection<DgnModel>
        {
        /// <summary>
        /// Read-only view over the given list; changes made to that list afterwards show through.
        /// </summary>
        internal LoadedModelsCollection(System.Collections.Generic.IList<DgnModel> models) : base(models) { }
        }

    }
