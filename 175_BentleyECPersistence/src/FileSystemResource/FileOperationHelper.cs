/*
 * Inserts, updates and deletes file- and folder-backed EC instances through the persistence
 * service. Each operation wraps one instance in a one-item pageable container and passes it, with
 * a one-operation sequence, to ExecuteOperationSequence, which reads the outcome from a batch
 * controller's result event. The moniker and key overloads of Update and Delete first resolve
 * exactly one instance through FindInstance, which also loads the file, folder and lock
 * descriptors that the later steps read. Overloads that take another connection store it in the
 * extended parameters and then delegate. The class keeps no state of its own; the service is
 * fetched from the factory on each access.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Bentley.Collections;
using Bentley.EC.Persistence.Operations;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.Repository;
using Bentley.Exceptions;

namespace Bentley.EC.Persistence.FileSystemResource
{
    /// <summary>
    /// The static helper class that provides persistence operations with File-backed instances; the
    /// folder helper runs its updates and deletes through it too. Each call is an explicit Persistence
    /// Service operation.
    /// </summary>
    public static class FileOperationHelper
    {
        /// <summary>
        /// Nothing is cached here, so every use of Service asks PersistenceServiceFactory again.
        /// </summary>
        private static PersistenceService Service
        {
            get { return PersistenceServiceFactory.GetService(); }
        }

        /// <summary>
        /// True when the connection's repository supports monikers. Otherwise false, or a
        /// ResourceNotSupportedException when throwIfNotSupported is set.
        /// </summary>
        public static bool CheckIfSupportsMoniker(RepositoryConnection connection, bool throwIfNotSupported)
        {
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            string assertion = PersistenceServicePolicy.PolicyAssertionNames.SupportsMonikers;
            // The same assertion name is used to request the connection policy and to query it, so
            // the policy is asked about monikers only.
            bool supported = Service.GetRepositoryConnectionPolicy(connection, null, assertion).IsAssertionSupported(assertion);
            // With throwIfNotSupported off, the caller gets false and decides what to do.
            // FindInstance by moniker passes true, so an unsupported repository fails before any
            // query runs.
            if (!supported && throwIfNotSupported)
                throw ThrowingPolicy.Apply(new ResourceNotSupportedException("The repository " + connection.DisplayLabel + " does not support monikers."));
            return supported;
        }

        /// <summary>
        /// Runs the operation sequence over the instances and returns the first instance it reports back
        /// (or, when the provider reports none, the first instance given). A failure reported for an
        /// instance is thrown.
        /// </summary>
        public static IECInstance ExecuteOperationSequence(RepositoryConnection connection, PageableContainer<IECInstance> instances, IList<ECOperation> operationSequence,
                                                           LoadModifiers loadModifiers, WriteModifiers writeModifiers, string comments, IExtendedParameters extendedParameters)
        {
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            if (null == instances)
                throw ThrowingPolicy.Apply(new ArgumentNullException("instances"));

            // result and error are captured by the handler below. Only the first error and the
            // first successful item are kept; later results are ignored.
            IECInstance result = null;
            ExecutionError error = null;
            BatchExecutionController<IECInstance> controller = new BatchExecutionController<IECInstance>(true);
            // The handler sees each result the controller raises and sorts it into error or result
            // by IsSuccess.
            controller.ExecutionResultAvailable += delegate(object sender, ExecutionResultAvailableEventArgs<IECInstance> e)
            {
                if (null == error && !e.Result.IsSuccess)
                    error = e.Result.Error;
                if (null == result && e.Result.IsSuccess)
                    result = e.Result.Item;
            };

            // error and result are read right after this call returns, so they reflect only the
            // results raised before it returned.
            Service.ExecuteOperations(connection, instances, comments, operationSequence, loadModifiers, writeModifiers, controller, extendedParameters);

            // A failure wins over any success. For example, one success followed by one failure
            // still throws OperationFailedException, carrying the failure's message and inner
            // exception.
            if (null != error)
                throw ThrowingPolicy.Apply(new OperationFailedException(error.ErrorMessage, error.InnerException));
            // This fallback applies when no error and no success were reported: the first given
            // instance is returned. With an empty container, the result stays null.
            if (null == result && instances.Count > 0)
                result = instances[0];
            return result;
        }

        /// <summary>
        /// The path of the folder that backs the instance, as its folder-backed descriptor holds it; an
        /// empty path (the repository root) for no instance.
        /// </summary>
        public static string GetFolderPath(RepositoryConnection connection, IECInstance instance)
        {
            // A null instance stands for the repository root, so it yields an empty path instead
            // of an exception.
            if (null == instance)
                return string.Empty;

            FolderBackedDescriptor descriptor;
            // A missing descriptor and a stored null descriptor are both treated as missing.
            if (!NamedValueAccessor<FolderBackedDescriptor, FolderBackedDescriptor>.TryGetFrom(instance, out descriptor) || null == descriptor)
                throw ThrowingPolicy.Apply(new FolderBackedDescriptorMissingException("The instance " + instance.InstanceId + " carries no folder-backed descriptor."));
            // A null RelativePath is mapped to the empty root path.
            return descriptor.RelativePath ?? string.Empty;
        }

        /// <summary>
        /// Inserts a Document instance for a file already placed in the repository's folder
        /// directoryLocation; relativePath, the file's path within the repository, is its instance id.
        /// </summary>
        public static IECInstance InsertFile(RepositoryConnection connection, string directoryLocation, string targetFilePath, string relativePath, IExtendedParameters extendedParameters)
        {
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            // An empty path is reported as ArgumentNullException too.
            if (String.IsNullOrEmpty(targetFilePath))
                throw ThrowingPolicy.Apply(new ArgumentNullException("targetFilePath"));
            // The check runs only when directoryLocation is given. Both paths are made full, and a
            // trailing separator is trimmed from the folder, so "C:\repo\" matches "C:\repo", the
            // directory of "C:\repo\a.txt"; case is ignored. "C:\repo\sub\a.txt" fails, because
            // its directory is "C:\repo\sub".
            if (!String.IsNullOrEmpty(directoryLocation) && !String.Equals(Path.GetFullPath(directoryLocation).TrimEnd(Path.DirectorySeparatorChar),
                                                                         Path.GetDirectoryName(Path.GetFullPath(targetFilePath)), StringComparison.OrdinalIgnoreCase))
                throw ThrowingPolicy.Apply(new ArgumentException("The file " + targetFilePath + " is not in " + directoryLocation, "targetFilePath"));

            IECClass documentClass = RepositoryStandardClassesHelper.DocumentClass(connection);
            if (null == documentClass)
                throw ThrowingPolicy.Apply(new ProgrammerException("The DocumentClass for " + connection.DisplayLabel + " could not be found."));

            IECInstance document = documentClass.CreateInstance();
            // Without relativePath, a new GUID string becomes the instance id.
            document.InstanceId = String.IsNullOrEmpty(relativePath) ? Guid.NewGuid().ToString() : relativePath;
            FilePropertiesDescriptor fileProperties = StandardPropertiesHelper.GetFilePropertiesDescriptor(documentClass);
            // FileName is set only when the class's file-properties descriptor names such a
            // property. Only the name part is stored, e.g. "a.txt" for "C:\repo\a.txt".
            if (null != fileProperties && null != fileProperties.FileName)
                document.SetAsString(fileProperties.FileName, Path.GetFileName(targetFilePath));
            // The target path is attached to the new instance as its FileBackedDescriptor.
            NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.SetIn(document, new FileBackedDescriptor(targetFilePath));

            // The insert runs with no comments. The returned instance is the one the provider
            // reports back, or else the document itself, through the fallback in
            // ExecuteOperationSequence.
            return ExecuteOperationSequence(connection, SingleInstance(connection, document), OperationSequenceHelper.CreateSequence(PersistenceOperation.Insert),
                                            LoadModifiers.IncludeFileBackedDescriptor, WriteModifiers.None, null, extendedParameters);
        }

        #region Update
        public static IECInstance Update(RepositoryConnection connection, string moniker, string comments, bool onlyExecuteIfLockHeld, bool ignoreIfNotSupported, IExtendedParameters extendedParameters)
        {
            // FindInstance throws unless exactly one instance matches, and for a moniker it also
            // requires the repository to support monikers.
            return Update(connection, FindInstance(connection, moniker), comments, onlyExecuteIfLockHeld, ignoreIfNotSupported, extendedParameters);
        }

        public static IECInstance Update(RepositoryConnection connection, ECTypedKey key, string comments, bool onlyExecuteIfLockHeld, bool ignoreIfNotSupported, IExtendedParameters extendedParameters)
        {
            return Update(connection, FindInstance(connection, key), comments, onlyExecuteIfLockHeld, ignoreIfNotSupported, extendedParameters);
        }

        /// <summary>
        /// Writes the instance, with its backing file or folder, back to the repository and returns the
        /// written instance. Returns null without writing when onlyExecuteIfLockHeld is set and the user
        /// holds no lock on it, or when ignoreIfNotSupported is set and the instance is not updatable.
        /// </summary>
        public static IECInstance Update(RepositoryConnection connection, IECInstance instance, string comments, bool onlyExecuteIfLockHeld, bool ignoreIfNotSupported, IExtendedParameters extendedParameters)
        {
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            if (null == instance)
                throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));

            if (onlyExecuteIfLockHeld)
            {
                LockDescriptor lockDescriptor;
                // The lock is read from the instance as passed. Instances from FindInstance carry
                // a LockDescriptor, but one built by the caller without it is skipped (null is
                // returned) when onlyExecuteIfLockHeld is set.
                if (!NamedValueAccessor<LockDescriptor, LockDescriptor>.TryGetFrom(instance, out lockDescriptor) || null == lockDescriptor || !lockDescriptor.ActiveUserHoldsLock)
                    return null;
            }
            // The Updateable policy is queried only when ignoreIfNotSupported is set; otherwise
            // the update goes ahead.
            if (!IsSupported(connection, instance, PersistenceServicePolicy.PolicyAssertionNames.Updateable, ignoreIfNotSupported))
                return null;

            // The write modifiers ask for the backing files and folders to be written along with
            // the instance.
            return ExecuteOperationSequence(connection, SingleInstance(connection, instance), OperationSequenceHelper.CreateSequence(PersistenceOperation.Update),
                                            LoadModifiers.IncludeFileBackedDescriptor | LoadModifiers.IncludeFolderBackedDescriptor,
                                            WriteModifiers.IncludeBackingFiles | WriteModifiers.IncludeBackingFolders, comments, extendedParameters);
        }

        /// <summary>
        /// Updates through this connection an instance read from otherConnection; the operations learn
        /// the source connection from the extended parameters.
        /// </summary>
        public static IECInstance Update(RepositoryConnection connection, IECInstance instanceFromOtherConnection, RepositoryConnection otherConnection, string comments, bool onlyExecuteIfLockHeld, bool ignoreIfNotSupported, IExtendedParameters extendedParameters)
        {
            // WithSourceConnection throws when otherConnection is null, so these overloads require
            // it.
            return Update(connection, instanceFromOtherConnection, comments, onlyExecuteIfLockHeld, ignoreIfNotSupported, WithSourceConnection(extendedParameters, otherConnection));
        }

        /// <summary>
        /// Updates the instance with only the given property values changed from the repository's copy;
        /// with refreshInstance the instance is read back from the repository afterwards.
        /// </summary>
        public static IECInstance Update(RepositoryConnection connection, IECInstance instance, IEnumerable<IECPropertyValue> modifiedProperties, bool refreshInstance, string comments, bool onlyExecuteIfLockHeld, bool ignoreIfNotSupported, IExtendedParameters extendedParameters)
        {
            if (null == instance)
                throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));

            IECInstance toWrite = instance;
            // With modifiedProperties, the caller's instance supplies only its id. A fresh copy is
            // read from the repository and only the listed values are copied onto it, so other
            // edits on the caller's instance are not written. An empty list writes the fresh copy
            // unchanged, and null writes the caller's instance as is.
            if (null != modifiedProperties)
            {
                toWrite = FindInstance(connection, QueryHelper.CreateQueryForInstanceId(instance));
                foreach (IECPropertyValue modified in modifiedProperties)
                {
                    // Each value is looked up on the fresh copy by the access string of the
                    // modified value.
                    IECPropertyValue target = toWrite.FindPropertyValue(modified.AccessString, true, true, true);
                    // A null value is cleared with SetToNull rather than by copying its
                    // NativeValue.
                    if (modified.IsNull)
                        target.SetToNull();
                    else
                        target.NativeValue = modified.NativeValue;
                }
            }

            // The lock and support checks apply to the fresh copy, which carries the lock
            // descriptor loaded by FindInstance.
            IECInstance written = Update(connection, toWrite, comments, onlyExecuteIfLockHeld, ignoreIfNotSupported, extendedParameters);
            // The re-read happens only after an actual write; a skipped update returns null
            // without querying.
            if (null != written && refreshInstance)
                written = FindInstance(connection, QueryHelper.CreateQueryForInstanceId(written));
            return written;
        }

        public static IECInstance Update(RepositoryConnection connection, IECInstance instanceFromOtherConnection, IEnumerable<IECPropertyValue> modifiedProperties, RepositoryConnection otherConnection, bool refreshInstance, string comments, bool onlyExecuteIfLockHeld, bool ignoreIfNotSupported, IExtendedParameters extendedParameters)
        {
            return Update(connection, instanceFromOtherConnection, modifiedProperties, refreshInstance, comments, onlyExecuteIfLockHeld, ignoreIfNotSupported, WithSourceConnection(extendedParameters, otherConnection));
        }
        #endregion // Update

        #region Delete
        public static void Delete(RepositoryConnection connection, string moniker, string comments, bool ignoreIfNotSupported, IExtendedParameters extendedParameters)
        {
            Delete(connection, FindInstance(connection, moniker), comments, ignoreIfNotSupported, extendedParameters);
        }

        public static void Delete(RepositoryConnection connection, ECTypedKey key, string comments, bool ignoreIfNotSupported, IExtendedParameters extendedParameters)
        {
            Delete(connection, FindInstance(connection, key), comments, ignoreIfNotSupported, extendedParameters);
        }

        /// <summary>
        /// Deletes the instance together with its backing file or folder; with ignoreIfNotSupported an
        /// instance that cannot be deleted is left alone.
        /// </summary>
        public static void Delete(RepositoryConnection connection, IECInstance instance, string comments, bool ignoreIfNotSupported, IExtendedParameters extendedParameters)
        {
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            if (null == instance)
                throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));
            // Without ignoreIfNotSupported, no policy query is made, and an unsupported delete is
            // left to fail in the provider.
            if (!IsSupported(connection, instance, PersistenceServicePolicy.PolicyAssertionNames.Deleteable, ignoreIfNotSupported))
                return;

            // The returned instance is discarded, but a reported failure still throws out of
            // ExecuteOperationSequence.
            ExecuteOperationSequence(connection, SingleInstance(connection, instance), OperationSequenceHelper.CreateSequence(PersistenceOperation.Delete),
                                     LoadModifiers.None, WriteModifiers.IncludeBackingFiles | WriteModifiers.IncludeBackingFolders, comments, extendedParameters);
        }
        #endregion // Delete

        private static PageableContainer<IECInstance> SingleInstance(RepositoryConnection connection, IECInstance instance)
        {
            ECInstanceList list = new ECInstanceList();
            list.Add(instance);
            // The single instance goes through a forward-cursor container, so it takes the same
            // batch path as a multi-instance call.
            return new PageableContainer<IECInstance>(connection, 1, -1, new ForwardCursorDataSupplier<IECInstance>(list));
        }

        /// <summary>
        /// False when ignoreIfNotSupported is set and the instance policy does not support the assertion;
        /// otherwise true, leaving an unsupported operation to fail in the provider.
        /// </summary>
        private static bool IsSupported(RepositoryConnection connection, IECInstance instance, string assertion, bool ignoreIfNotSupported)
        {
            // This short-circuit means no policy request is made unless the caller asked to ignore
            // unsupported operations.
            if (!ignoreIfNotSupported)
                return true;
            return Service.GetInstancePolicy(connection, instance, null, assertion).IsAssertionSupported(assertion);
        }

        private static IExtendedParameters WithSourceConnection(IExtendedParameters extendedParameters, RepositoryConnection otherConnection)
        {
            if (null == otherConnection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("otherConnection"));
            // A null parameter set is replaced by a new one. Otherwise the source connection is
            // set into the caller's own parameters object, which is then passed on.
            IExtendedParameters parameters = extendedParameters ?? ExtendedParameters.Create();
            SourceRepositoryConnectionAccessor.SetIn(parameters, otherConnection);
            return parameters;
        }

        private static IECInstance FindInstance(RepositoryConnection connection, string moniker)
        {
            // An empty moniker is reported as ArgumentNullException, the same as a null one.
            if (String.IsNullOrEmpty(moniker))
                throw ThrowingPolicy.Apply(new ArgumentNullException("moniker"));
            CheckIfSupportsMoniker(connection, true);
            return FindInstance(connection, new ECQuery(new MonikerExpression(new string[] { moniker })));
        }

        private static IECInstance FindInstance(RepositoryConnection connection, ECTypedKey key)
        {
            if (null == key)
                throw ThrowingPolicy.Apply(new ArgumentNullException("key"));
            // The key query is built against the connection's schema context.
            return FindInstance(connection, QueryHelper.CreateQuery(Service.GetSchemaContext(connection), new ECKey[] { key }));
        }

        /// <summary>
        /// The one instance the query finds, with its file and folder descriptors.
        /// </summary>
        private static IECInstance FindInstance(RepositoryConnection connection, ECQuery query)
        {
            // File, folder and lock descriptors are loaded so that Update's lock check and the
            // write modifiers find them on the instance.
            using (QueryResults instances = Service.ExecuteQuery(connection, query, -1, LoadModifiers.IncludeFileBackedDescriptor | LoadModifiers.IncludeFolderBackedDescriptor | LoadModifiers.IncludeLockDescriptor))
            {
                // No match and several matches both throw InstanceDoesNotExistException, with the
                // count in the message.
                if (1 != instances.Count)
                    throw ThrowingPolicy.Apply(new InstanceDoesNotExistException("The query found " + instances.Count + " instances where one was expected."));
                // The instance is returned out of the using block, after which the QueryResults
                // object is disposed.
                return instances[0];
            }
        }
    }
}
