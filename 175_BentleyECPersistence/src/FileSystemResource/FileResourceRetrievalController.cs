using System;
using System.Collections.Generic;
using System.IO;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem;
using Bentley.ECSystem.Operations;
using Bentley.EC.Persistence.Operations;
using Bentley.Logging;
using Bentley.Exceptions;

namespace Bentley.EC.Persistence.FileSystemResource
    {
    /// <summary>
    /// Controlls workflow state processses for retrieving file backed resources and placing
    /// them on a local file system as a managed FileSystemResource which obeys ReadOnly file
    /// attributes as a lock.
    /// </summary>
    /// <remarks>
    /// This class deals with both pushing and pulling file based resources onto the local
    /// physical storage as referenced by an ECInstance
    /// </remarks>
    public abstract class FileResourceRetrievalController
        {
        private const string LSID_CHECKINGLOCALCACHE = "CheckingLocalCache";
        private const string LSID_OverwriteLocalChanges = "OverwriteLocalChanges";
        private const string LSID_KeepLocalChanges = "KeepLocalChanges";
        private const string LSID_WarnLocalChanged = "WarnLocalChanged";
        private const string LSID_WarnServerLocalChanged = "WarnServerLocalChanged";

        private IECInstance m_instance;
        private FileResourceManager m_resourceManager;
        private RetrieveBackingFileOperation m_operation;
        private FileBackedDescriptor m_descriptor;

        /// <summary>
        /// Specifies whether the instance requires a lock of the source repository for file property modifications.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if lock; otherwise, <c>false</c>.
        /// </value>
        public abstract bool InstanceRequiresLockForLocalFileModifications
            {
            get;
            }

        /// <summary>
        /// Specifies whether the retrieval is of the version where the retrieval operation is also transfering the lock from the 
        /// repository to the user.
        /// </summary>
        /// <value><c>true</c> if lock; otherwise, <c>false</c>.</value>
        public abstract bool ObtainingLockDuringRetrieval
            {
            get;
            }

        /// <summary>
        /// Defines an abstract method which can not be called by derived classes in their own abstract methods. This method
        /// is called at the appropriate time with respect to the workflow of the Run method and reports its success by
        /// modifying the Manifest file to a state where the repository and file system are in a predictable state.
        /// </summary>
        /// <param name="transferFile">The transfer file.</param>
        public abstract void DoRetrieveFile (bool transferFile);

        /// <summary>
        /// Retrieved from a target ECInstance containing Lock and File backing properties.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <param name="resourceManager">The resource manager.</param>
        /// <param name="operation">The operation.</param>
        public FileResourceRetrievalController (
            IECInstance instance,
            FileResourceManager resourceManager,
            RetrieveBackingFileOperation operation)
            {
            if (instance == null)
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("instance"));

            if (resourceManager == null)
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("resourceManager"));

            if (operation == null)
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("operation"));

            m_instance = instance;
            m_resourceManager = resourceManager;
            m_operation = operation;

            if (!Bentley.Collections.NamedValueAccessor
                    <FileBackedDescriptor,
                     FileBackedDescriptor>.TryGetFrom(instance, out m_descriptor))
                {
                throw ThrowingPolicy.Apply(new FileBackedDescriptorMissingException("The FileResourceRetrievalController can only act on instances with FileBackedDescriptors"));
                }

            // Checked here so that a controller that needs a lock fails when it is built, not
            // during Run.
            if (InstanceRequiresLockForLocalFileModifications &&
                !Bentley.Collections.NamedValueAccessor
                    <LockDescriptor,
                     LockDescriptor>.IsContainedIn(instance) )
            {
            throw ThrowingPolicy.Apply(new LockDescriptorMissingException("The FileResourceRetrievalController can only act on instances with LockDescriptors when InstanceRequiresLockForLocalFileModifications is set."));
            }
            }

        /// <summary>
        /// Gets the instance used to contruct the controller.
        /// </summary>
        public IECInstance Instance
            {
            get
                {
                return m_instance;
                }
            }

        /// <summary>
        /// Gets the operation used to construct the controller.
        /// </summary>
        public RetrieveBackingFileOperation Operation
            {
            get
                {
                return m_operation;
                }
            }

        /// <summary>
        /// Gets the resource manager used to construct the controller, can be cached or stream based.
        /// </summary>
        public FileResourceManager ResourceManager
            {
            get
                {
                return m_resourceManager;
                }
            }

        /// <summary>
        /// The cached backed descriptor used for constructing the controller.
        /// </summary>
        public FileBackedDescriptor FileDescriptor
            {
            get
                {
                return m_descriptor;
                }
            }

        /// <summary>
        /// Uses a workflow to determine what kind of transfer should be executed for a file
        /// that must be transferred onto a file transfer device. This workflow takes into 
        /// account whether the file device in question uses Hashing or File Attributes
        /// for determining whether a push/pull (wrt the file device) operation should be
        /// performed on a target file system resource.
        /// </summary>
        /// <remarks>
        /// Hash devices and devices that use FileAttributes (not read only) to determine whether
        /// a transfer is needed both share certain scenarios where a file transfer decision
        /// is made in the same way.
        /// This class relies upon a lock indicating whether the calling application has access
        /// to change the file backed descriptor and the file system resource.
        /// </remarks>
        /// <exception cref="Bentley.ECSystem.Operations.BatchExecutionTerminatedException">
        /// Thrown with an inner FileTransferCancelException when the client cancels the file transfer.
        /// </exception>
        /// <exception cref="Bentley.EC.Persistence.Operations.FileRetrievalConflictException">
        /// Thrown when the conflict handling is set to warn and the local file conflicts with the
        /// repository state. It carries the responses the user may choose from.
        /// </exception>
        public void Run ()
            {
            // transferFile decides whether DoRetrieveFile downloads; isFileExisting decides
            // whether an existing local copy is backed up first.
            bool transferFile = false;
            bool isFileExisting = false;

            // Sanity checks for FileSystemResource and Lock computed mode.
            string fullFilePath = ResourceManager.GetFileLocation (m_instance);
            string fileName = System.IO.Path.GetFileName( fullFilePath );
            if (InstanceRequiresLockForLocalFileModifications &&
                !Bentley.Collections.NamedValueAccessor
                        <LockDescriptor,
                         LockDescriptor>.IsContainedIn(Instance))
                {
                throw ThrowingPolicy.Apply((new Bentley.Exceptions.ProgrammerException("When InstanceRequiresLockForLocalFileModifications is set to true in the FileResourceRetrievalController then it is required that the instance contain a lock descriptor.")));
                }

            QueryPerfCounter perfCounter = null;
            try
                {
                if (Logger.Instance.isSeverityEnabled(Logging.SEVERITY.LOG_TRACE))
                    {
                    Logger.Instance.trace("BEGIN FileResourceRetrievalController.Start");
                    perfCounter = new QueryPerfCounter();
                    perfCounter.Start();
                    }

                // Workflow begins
                TransferStartedEvent fileStartEvent = new TransferStartedEvent(ResourceManager.Connection.Session, ResourceManager.Connection.RepositoryIdentifier.ECPluginID, fileName, 0, System.Threading.Thread.CurrentThread.GetHashCode(), 0);
                // A result of 0 from the start event means a client cancelled, and the run stops
                // before any file is touched.
                if (fileStartEvent.Trigger(false, Bentley.ECSystem.Extensibility.EventHookManager.TriggerEventFlags.AggragateZero) == 0)
                    {
                    throw new BatchExecutionTerminatedException(null, new FileTransferCancelException());
                    }

                TransferInProgressUpdateEvent evF = new TransferInProgressUpdateEvent(ResourceManager.Connection.Session, 0, 0, System.Threading.Thread.CurrentThread.GetHashCode(), Resources.LocalizedStrings.GetString(LSID_CHECKINGLOCALCACHE, ResourceManager.Connection.Session.Culture));
                evF.Trigger(false, Bentley.ECSystem.Extensibility.EventHookManager.TriggerEventFlags.AggragateZero);

                // To transfer or not to transfer
                bool fileExists = System.IO.File.Exists(fullFilePath);
                if (!fileExists)
                    {
                    transferFile = true;
                    }
                else
                    {
                    FileMetaData record = ManifestXmlDocument.GetFileMetaData(fullFilePath);
                    // An untracked file is overwritten, with a backup if that is enabled, because
                    // its state cannot be compared.
                    if (record == null)
                        {
                        isFileExisting = true;
                        transferFile = true;
                        }
                    else
                        {
                        bool bLocalChanged = FileResourceManager.HasLocalFileChanged( record, fullFilePath );
                        bool bServerChanged = ResourceManager.HasRepositoryFileChanged( record, FileDescriptor );

                        // If updated from server and no changes locally then pull server changes
                        if (bServerChanged && !bLocalChanged)
                            {
                            transferFile = true;
                            isFileExisting = false;
                            }
                        else
                            {
                            // If server has changes and locally changed as well or
                            // (locally changed and no changes from the server):
                            List<ResourceConflictHandling> conflictHandling = new List<ResourceConflictHandling> ();
                            List<string> conflictHandlingResponses = new List<string> ();
                            string strWarn = null;

                            // File Conflicts: Local and Server changes or just Server
                            if (bServerChanged && bLocalChanged)
                                {
                                isFileExisting = false;

                                // Warn raises an exception that lists the allowed responses; the
                                // caller repeats the call with the chosen handling.
                                if( Operation.ConflictHandling == ResourceConflictHandling.Warn)
                                    {
                                    strWarn = Resources.LocalizedStrings.GetString( LSID_WarnServerLocalChanged, ResourceManager.Connection.Session.Culture );
                                    conflictHandling.Add( ResourceConflictHandling.OverwriteLocalChanges );
                                    conflictHandlingResponses.Add( Resources.LocalizedStrings.GetString( LSID_OverwriteLocalChanges, ResourceManager.Connection.Session.Culture ) );
                                    // Keeping local changes is offered only when local edits do
                                    // not require a lock.
                                    if( !InstanceRequiresLockForLocalFileModifications )
                                        {
                                        conflictHandling.Add( ResourceConflictHandling.KeepLocalChanges );
                                        conflictHandlingResponses.Add( Resources.LocalizedStrings.GetString( LSID_KeepLocalChanges, ResourceManager.Connection.Session.Culture ) );
                                        }

                                    throw new FileRetrievalConflictException(strWarn, fullFilePath, conflictHandlingResponses, conflictHandling);
                                    }

                                if ( Operation.ConflictHandling == ResourceConflictHandling.KeepLocalChanges )
                                    {
                                    transferFile = false;
                                    isFileExisting = false;
                                    }
                                else if ( Operation.ConflictHandling == ResourceConflictHandling.OverwriteLocalChanges )
                                    {
                                    transferFile = true;
                                    isFileExisting = true;
                                    }

                                }
                            else if ( !bServerChanged) // local file changed (no changes on server)
                                {
                                if (bLocalChanged)
                                    {
                                    LockDescriptor lockDescriptor = null;
                                    if ( InstanceRequiresLockForLocalFileModifications )
                                        {
                                        lockDescriptor = Bentley.Collections.NamedValueAccessor
                                                <LockDescriptor,
                                                LockDescriptor>.GetFrom( Instance );
                                        }

                                    // A local edit without the lock conflicts with retrieval; a
                                    // local edit while the user holds the lock, or where no lock
                                    // applies, is never overwritten.
                                    if ( lockDescriptor != null && !lockDescriptor.ActiveUserHoldsLock)
                                        {
                                        if ( Operation.ConflictHandling == ResourceConflictHandling.Warn)
                                            {
                                            strWarn = Resources.LocalizedStrings.GetString( LSID_WarnLocalChanged, ResourceManager.Connection.Session.Culture );
                                            conflictHandling.Add( ResourceConflictHandling.OverwriteLocalChanges );
                                            conflictHandlingResponses.Add( Resources.LocalizedStrings.GetString( LSID_OverwriteLocalChanges, ResourceManager.Connection.Session.Culture ) );
                                            // Keeping local changes is offered only when this
                                            // retrieval also takes the lock.
                                            if( ObtainingLockDuringRetrieval )
                                                {
                                                conflictHandling.Add( ResourceConflictHandling.KeepLocalChanges );
                                                conflictHandlingResponses.Add( Resources.LocalizedStrings.GetString( LSID_KeepLocalChanges, ResourceManager.Connection.Session.Culture ) );
                                                }
                                            throw new FileRetrievalConflictException(strWarn, fullFilePath, conflictHandlingResponses, conflictHandling);
                                            }

                                        if ( Operation.ConflictHandling == ResourceConflictHandling.KeepLocalChanges )
                                            {
                                            transferFile = false;
                                            isFileExisting = false;
                                            }
                                        else if ( Operation.ConflictHandling == ResourceConflictHandling.OverwriteLocalChanges )
                                            {
                                            transferFile = true;
                                            isFileExisting = true;
                                            }
                                        }
                                    else
                                        {
                                        // Attempting to overwrite a file that was opened for edit. 
                                        // We don't allow transfering the file because that would result in loss of changes. 
                                        transferFile = false;
                                        isFileExisting = false;
                                        }
                                    }
                                }
                            }
                        }
                    }

                // Back up the changed file before overwriting
                if ( transferFile == true && isFileExisting == true && Operation.BackupBeforeOverwrite == true )
                    {
                    ResourceManager.Backup(Instance);
                    }

                // Download the file from server
                try
                    {
                    // Set the Read-Only attribute to be false to allow re-write it.
                    if ( transferFile == true )
                        {
                        if ( fileExists == true )
                            {
                            // Clears read-only so the download can write the file; a failure here
                            // is logged and the transfer still goes ahead.
                            System.IO.File.SetAttributes (fullFilePath, FileAttributes.Normal);
                            }
                        }
                    }
                catch (Exception ex)
                    {
                    Logger.Instance.error("Error changing file attribute to normal " + fullFilePath + "\n" + ex.Message);
                    }

                // Do the file transfer
                DoRetrieveFile(transferFile);

                // Contract check: after a transfer, DoRetrieveFile must have updated the manifest
                // so the cache matches the repository.
                if (transferFile && !ResourceManager.IsLocalFileSameAsRepository (this.Instance))
                    {
                    throw ThrowingPolicy.Apply( new Bentley.Exceptions.ProgrammerException( "FileResourceRetrievalController has invoked DoRetrieveFile but the implementation has not synchronized the cache and repository state as required by contract" ) );
                    }

                // Double check.  Client should have set these as appropriate in DoRetrieveFile, but just in case.
                if ( !transferFile && ResourceManager.HasRepositoryFileChanged( Instance ) )
                    {
                    throw ThrowingPolicy.Apply( new Bentley.Exceptions.ProgrammerException( "FileResourceRetrievalController has invoked DoRetrieveFile but the implementation has not synchronized the cache and repository state as required by contract" ) );
                    }

                // Read-only acts as the lock marker: the file is writable only when no lock is
                // required or the active user holds it. This replaces every other attribute.
                if (System.IO.File.Exists(fullFilePath))
                    {
                    if (!InstanceRequiresLockForLocalFileModifications)
                        {
                        System.IO.File.SetAttributes (fullFilePath, FileAttributes.Normal);
                        }
                    else
                        {
                        LockDescriptor lockDescriptor = Bentley.Collections.NamedValueAccessor
                                                            <LockDescriptor,
                                                            LockDescriptor>.GetFrom( Instance );
                        if (lockDescriptor.ActiveUserHoldsLock)
                            {
                            System.IO.File.SetAttributes (fullFilePath, FileAttributes.Normal);
                            }
                        else
                            {
                            System.IO.File.SetAttributes (fullFilePath, FileAttributes.ReadOnly);
                            }
                        }
                    }
                }
            finally
                {
                // The end event always fires, even after a cancel or conflict exception, so client
                // progress tracking is closed.
                TransferEndedEvent transferEndEvent = new TransferEndedEvent(ResourceManager.Connection.Session, System.Threading.Thread.CurrentThread.GetHashCode(), 0, null);
                transferEndEvent.Trigger(false, Bentley.ECSystem.Extensibility.EventHookManager.TriggerEventFlags.AggragateZero);

                if (perfCounter != null)
                    {
                    perfCounter.Stop();
                    Logger.Instance.trace("PERF: FileResourceRetrievalControl.Run() execution time = " + perfCounter.Duration());
                    }
                }
            }
        }
    }
