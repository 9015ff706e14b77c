/*
 * Applies a file- or folder-backed EC instance's standard properties (name, dates, hidden,
 * read-only) to the real file or directory, and inserts new instances into the repository.
 * ExecuteInsertOperation rejects duplicates and violated relationship cardinality, writes any
 * resource-backed relationship endpoints, then writes the backing file or folder before committing
 * the instance recursively. WriteBackingFolder moves or creates the directory and then calls
 * SetFolderStandardAttributes. SetFileStandardAttributes gets the property names to apply from
 * IdentifyPropertiesToModify. Any rename updates the destination and relative paths passed by ref
 * and drops the manifest metadata for the old path.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Globalization;

using Bentley.Collections;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Operations;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using static Bentley.ECObjects.ECObjectsException;
using ECSR = Bentley.ECSystem.Repository;
using Bentley.Exceptions;
using Bentley.Logging;

namespace Bentley.FsrECPlugin
{
    #region FsrPersistenceProvider
    public partial class FSPersistenceProvider : Bentley.EC.Plugin.PersistenceProvider
    {
        /// <summary>
        /// Does nothing unless the class has a file properties descriptor and a file exists at
        /// destPath. A rename happens before the date and hidden steps because those use destPath,
        /// and both ref paths are rewritten so the caller sees the new location. Clearing read-only
        /// happens at once, but setting it waits until the end so that earlier steps can still
        /// write the file.
        /// </summary>
        private static void SetFileStandardAttributes (IECInstance fileBackedInstance, ChangeSet changeSet,
                                                        ref string destPath, ref string relativePath)
        {
            var filePropertiesDescriptor = StandardPropertiesHelper.GetFilePropertiesDescriptor (fileBackedInstance.ClassDefinition);
            if ((null != filePropertiesDescriptor) && File.Exists (destPath))
            {
                string readOnlyProperty;
                string fileNameProperty;
                string creationDateProperty;
                string modificationDateProperty;
                string isHiddenProperty;
                // Each name comes back null when the descriptor lacks that property or when a
                // change set marks the instance modified but that property is not among the
                // changes, and a null name skips its step below.
                IdentifyPropertiesToModify (fileBackedInstance, changeSet, filePropertiesDescriptor,
                    out readOnlyProperty, out fileNameProperty, out creationDateProperty, out modificationDateProperty, out isHiddenProperty);

                // Set the ReadOnly property last because if the file is read-only then
                // all other properties would have to be modified before ReadOnly.
                bool setFileReadOnly = false;
                if (null != readOnlyProperty)
                {
                    // A missing or null value leaves the file's read-only attribute as it is.
                    var ecPropValue = fileBackedInstance.FindPropertyValue (readOnlyProperty, false, false, false);
                    if (ecPropValue != null && !ecPropValue.IsNull)
                    {
                        // Parses "True"/"False" in any letter case; other text such as "1" throws
                        // a FormatException.
                        bool readOnlyFlag = Convert.ToBoolean (ecPropValue.StringValue, CultureInfo.InvariantCulture);
                        if (readOnlyFlag)
                        {
                            setFileReadOnly = true;
                        }
                        else
                        {
                            // Cleared at once rather than at the end so the rename and date steps
                            // below can act on a file that was read-only. If the flag stays true
                            // on a file that is already read-only, the date steps throw instead of
                            // changing the times.
                            var fileInfo = new FileInfo (destPath);
                            fileInfo.Attributes &= ~(System.IO.FileAttributes.ReadOnly);
                        }
                    }
                }

                if (null != fileNameProperty)
                {
                    var ecPropValue = fileBackedInstance.FindPropertyValue (fileNameProperty, false, false, false);
                    if (ecPropValue != null && !ecPropValue.IsNull)
                    {
                        string newFileName = ecPropValue.StringValue;
                        // An empty name is rejected with a localized, user-facing message before
                        // any file is touched.
                        if (newFileName.Length < 1)
                        {
                            throw ThrowingPolicy.Apply (new UserFriendlyException (Resources.LocalizedStrings.GetString ("ZeroLengthFileNameError", CultureInfo.CurrentUICulture)));
                        }
                        // Rejects names that contain a directory part, and names made only of dots
                        // and spaces such as "..", so the file cannot leave its folder.
                        if (!IsSingleNameSegment (newFileName))
                        {
                            throw ThrowingPolicy.Apply (new ArgumentException ("The file name '" + newFileName + "' must not contain a path."));
                        }

                        // If filenName property is changed, move the underlying file.
                        if (newFileName != Path.GetFileName (destPath))
                        {
                            // Keeps the file in its current directory, for example
                            // C:\work\a\old.txt renamed to new.txt becomes C:\work\a\new.txt.
                            string destPathNewFileName = Path.Combine (Path.GetDirectoryName (destPath), newFileName);
                            // Refuses to overwrite an existing file and reports both the old and
                            // the new location.
                            if (File.Exists (destPathNewFileName))
                            {
                                throw ThrowingPolicy.Apply (new DuplicateInstanceException (string.Concat ("Can not move file ", Path.GetFileName(destPath), "to new location because it already exists at the new location.", "\nOriginal Location: ", destPath, "\nNew Location:      ", destPathNewFileName)));
                            }
                            File.Move (destPath, destPathNewFileName);
                            relativePath = Path.Combine (Path.GetDirectoryName (relativePath), newFileName);

                            // Drops the manifest metadata recorded for the old path, which no
                            // longer exists after the move.
                            Bentley.EC.Persistence.FileSystemResource.ManifestXmlDocument.RemoveFileMetaData(destPath);

                            // Later steps must act on the moved file, and the caller receives this
                            // value through the ref parameter.
                            destPath = destPathNewFileName;
                        }
                    }
                }
                if (null != creationDateProperty)
                {
                    var ecPropValue = fileBackedInstance.FindPropertyValue (creationDateProperty, false, false, false);
                    if (ecPropValue != null && !ecPropValue.IsNull)
                    {
                        // The cast requires NativeValue to be a DateTime; any other type throws an
                        // InvalidCastException.
                        DateTime createDate = (DateTime)ecPropValue.NativeValue;
                        // The value is compared with the local-time creation time, so an unchanged
                        // date is skipped and a read-only file with matching dates raises no
                        // error.
                        if (File.GetCreationTime (destPath) != createDate)
                        {
                            // The read-only check runs only when the date really has to change.
                            if ((File.GetAttributes (destPath) & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly)
                            {
                                throw ThrowingPolicy.Apply (new InsufficientPrivilegesException("Can't change the creation date of a read-only file"));
                            }
                            File.SetCreationTime (destPath, createDate);
                        }
                    }
                }
                if (null != modificationDateProperty)
                {
                    var ecPropValue = fileBackedInstance.FindPropertyValue (modificationDateProperty, false, false, false);
                    if (ecPropValue != null && !ecPropValue.IsNull)
                    {
                        DateTime modifiedDate = (DateTime)ecPropValue.NativeValue;
                        // Same rule as the creation date: an unchanged value skips the write and
                        // the read-only check.
                        if (File.GetLastWriteTime (destPath) != modifiedDate)
                        {
                            if ((File.GetAttributes (destPath) & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly)
                            {
                                throw ThrowingPolicy.Apply (new InsufficientPrivilegesException("Can't change the modification date of a read-only file"));
                            }
                            File.SetLastWriteTime (destPath, modifiedDate);
                        }
                    }
                }
                if (null != isHiddenProperty)
                {
                    var ecPropValue = fileBackedInstance.FindPropertyValue (isHiddenProperty, false, false, false);
                    if (ecPropValue != null && !ecPropValue.IsNull)
                    {
                        bool isHidden = Convert.ToBoolean (ecPropValue.StringValue, CultureInfo.InvariantCulture);
                        if (isHidden)
                        {
                            // The hidden flag is ORed into the current attributes, so read-only,
                            // archive and other flags stay as they are.
                            var fileAttributes = File.GetAttributes (destPath);
                            File.SetAttributes (destPath, System.IO.FileAttributes.Hidden | fileAttributes);
                        }
                        else
                        {
                            // Only the hidden bit is cleared; the other attributes are kept.
                            var fileInfo = new FileInfo (destPath);
                            fileInfo.Attributes &= ~(System.IO.FileAttributes.Hidden);
                        }
                    }
                }

                // Runs last so that every earlier step could still write to the file, and keeps
                // the hidden bit that may have just been set.
                if (setFileReadOnly)
                {
                    var fileAttributes = File.GetAttributes (destPath);
                    File.SetAttributes (destPath, System.IO.FileAttributes.ReadOnly | fileAttributes);
                }
            }
        }


        /// <summary>
        /// Path.GetFileName strips any directory part, so equality means the name has no separator.
        /// For example "a/b.txt" gives "b.txt" and fails the test, and "..." trims to empty and
        /// fails too.
        /// </summary>
        private static bool IsSingleNameSegment (string name)
        {
            return name == Path.GetFileName (name) && name.Trim ('.', ' ').Length > 0;
        }

        /// <summary>
        /// With no change set, or an instance the change set does not mark modified, every name
        /// from the descriptor is returned (each may be null). Otherwise a name is returned only
        /// when one of the changed property values has that access string, so unchanged properties
        /// are not written back to the file.
        /// </summary>
        private static void IdentifyPropertiesToModify (IECInstance fileBackedInstance, ChangeSet changeSet, FilePropertiesDescriptor filePropertiesDescriptor,
                out string readOnlyProperty, out string fileNameProperty, out string creationDateProperty, out string modificationDateProperty, out string isHiddenProperty)
        {
            if ((changeSet == null) || !changeSet.IsModified(fileBackedInstance))
            {
                readOnlyProperty = filePropertiesDescriptor.IsReadOnly;
                fileNameProperty = filePropertiesDescriptor.FileName;
                creationDateProperty = filePropertiesDescriptor.DateCreated;
                modificationDateProperty = filePropertiesDescriptor.DateModified;
                isHiddenProperty = filePropertiesDescriptor.IsHidden;
                return;
            }

            // Starting at null means a property missing from the change list is skipped by the
            // caller.
            readOnlyProperty = null;
            fileNameProperty = null;
            creationDateProperty = null;
            modificationDateProperty = null;
            isHiddenProperty = null;

            IEnumerator enumerator = changeSet.GetChangedPropertiesEnumerator (fileBackedInstance);
            enumerator.Reset ();
            while (enumerator.MoveNext ())
            {
                IECPropertyValue ecPropertyValue = enumerator.Current as IECPropertyValue;

                // The null checks stop a descriptor entry that is absent from matching a property
                // value whose access string is null. The else-if chain assigns at most one name
                // for each changed value.
                if (filePropertiesDescriptor.IsReadOnly != null && ecPropertyValue.AccessString == filePropertiesDescriptor.IsReadOnly)
                {
                    readOnlyProperty = filePropertiesDescriptor.IsReadOnly;
                }
                else if (filePropertiesDescriptor.FileName != null && ecPropertyValue.AccessString == filePropertiesDescriptor.FileName)
                {
                    fileNameProperty = filePropertiesDescriptor.FileName;
                }
                else if (filePropertiesDescriptor.DateCreated != null && ecPropertyValue.AccessString == filePropertiesDescriptor.DateCreated)
                {
                    creationDateProperty = filePropertiesDescriptor.DateCreated;
                }
                else if (filePropertiesDescriptor.DateModified != null && ecPropertyValue.AccessString == filePropertiesDescriptor.DateModified)
                {
                    modificationDateProperty = filePropertiesDescriptor.DateModified;
                }
                else if (filePropertiesDescriptor.IsHidden != null && ecPropertyValue.AccessString == filePropertiesDescriptor.IsHidden)
                {
                    isHiddenProperty = filePropertiesDescriptor.IsHidden;
                }
            }
        }


        /// <summary>
        /// Works out the folder's new relative path, moves the existing directory there or creates
        /// it, applies the folder standard properties, and stores the final path in the instance's
        /// FolderBackedDescriptor. The descriptor's RelativePath still holds the old location until
        /// the last line.
        /// </summary>
        private void WriteBackingFolder (ECSR.RepositoryConnection connection,
                                               IECInstance folderBackedInstance,
                                               InstanceCache cache,
                                               bool insertOrUpdateRelatedInstances,
                                               bool forceToRepositoryRoot,
                                               WriteModifiers writeModifiers,
                                               VersionManager versions,
                                               ref IExtendedParameters extendedParameters,
                                               InstanceChangeEventContext eventContext)
        {
            // Reads the folder descriptor from the instance's extended data; callers such as
            // ExecuteInsertOperation first check that one is present.
            var folderBackedDescriptor = NamedValueAccessor<FolderBackedDescriptor, FolderBackedDescriptor>.GetFrom (folderBackedInstance.ExtendedData);
            string[] pathSegments = null;
            if (null != folderBackedDescriptor.RelativePath)
            {
                // Both separator styles are accepted, so "Projects/Site A" and "Projects\Site A"
                // both give "Site A" as the last segment.
                pathSegments = folderBackedDescriptor.RelativePath.Split (new char[] { '\\', '/' });
            }
            if (pathSegments == null || pathSegments.Length == 0)
            {
                throw ThrowingPolicy.Apply (new ArgumentException ("The folder descriptor on instance " + folderBackedInstance.InstanceId + " of class " + folderBackedInstance.ClassDefinition.Name + "does not contain a folder name in the RelativePath property"));
            }
            string folderName = pathSegments[pathSegments.Length - 1];
            string newRelativePath;
            if (forceToRepositoryRoot)
            {
                // Keeps only the final name, so the folder is placed directly under the working
                // directory; "Projects\Site A" becomes "Site A".
                newRelativePath = Path.GetFileName (folderBackedDescriptor.RelativePath);
            }
            else
            {
                // Otherwise the relative path comes from GetNewFileSystemResourceRelativePath,
                // based on the folder name and the instance's relationships in the cache.
                newRelativePath = GetNewFileSystemResourceRelativePath (connection, folderBackedInstance, folderName, cache, insertOrUpdateRelatedInstances, writeModifiers, versions, ref extendedParameters, eventContext);
            }
            string workingDirectory = Bentley.EC.Persistence.FileSystemResource.WorkingDirectoryManager.Get (connection);

            // When the relative path has not changed, destPath and sourcePath are the same
            // directory and neither the move nor the create below runs.
            string destPath = Path.Combine (workingDirectory, newRelativePath);
            string sourcePath = Path.Combine (workingDirectory, folderBackedDescriptor.RelativePath);

            // An existing destination directory is left in place and is neither moved onto nor
            // created again.
            if (!Directory.Exists (destPath))
            {
                if (Directory.Exists (sourcePath))
                {
                    // Moves the existing directory with its whole content to the new location.
                    Directory.Move (sourcePath, destPath);
                    // Trailing spaces and backslashes are trimmed before removing the manifest
                    // metadata, so "C:\w\A\" is passed as "C:\w\A".
                    string sourceRelativeDir = sourcePath;
                    if (sourceRelativeDir.EndsWith ("\\", StringComparison.OrdinalIgnoreCase))
                    {
                        sourceRelativeDir = sourceRelativeDir.TrimEnd (' ', '\\');
                    }

                    Bentley.EC.Persistence.FileSystemResource.ManifestXmlDocument.RemoveFolderMetaData(sourceRelativeDir);
                }
                else if ((writeModifiers & WriteModifiers.IncludeBackingFolders) > 0)
                {
                    // A new, empty directory is created only when the IncludeBackingFolders bit is
                    // set in the write modifiers.
                    Directory.CreateDirectory (destPath);
                }
            }

            // If the directory at the destPath exists then go ahead and set the standard attributes
            if (Directory.Exists (destPath))
            {
                // We need to move the folder before we set its standard properties.
                SetFolderStandardAttributes (folderBackedInstance, ref destPath, ref newRelativePath);
            }

            // Stores the final path, including any rename done by SetFolderStandardAttributes, so
            // later writes find the folder where it now is.
            folderBackedDescriptor.RelativePath = newRelativePath;
        }

        /// <summary>
        /// Does nothing unless the class has a folder properties descriptor and destPath exists. A
        /// rename runs first and rewrites both ref paths, then the creation date, modification date
        /// and hidden flag are applied to the directory at its final location.
        /// </summary>
        private void SetFolderStandardAttributes (IECInstance folderBackedInstance,
                                                          ref string destPath,
                                                          ref string newRelativePath)
        {
            var folderPropertiesDescriptor = StandardPropertiesHelper.GetFolderPropertiesDescriptor (folderBackedInstance.ClassDefinition);
            if ((null != folderPropertiesDescriptor) && Directory.Exists (destPath))
            {
                // Folders don't have security of any kind, so we can do this serially.
                string folderNameProperty = folderPropertiesDescriptor.FolderName;
                if (null != folderNameProperty)
                {
                    // A missing or null value does not rename; the else branch below writes the
                    // directory's current name into the instance instead.
                    var ecPropValue = folderBackedInstance.FindPropertyValue (folderNameProperty, false, false, false);
                    if (ecPropValue != null && !ecPropValue.IsNull)
                    {

                        string folderName = ecPropValue.StringValue;
                        // An empty name is rejected with a localized, user-facing message before
                        // the directory is touched.
                        if (folderName.Length < 1)
                        {
                            throw ThrowingPolicy.Apply (new UserFriendlyException (Resources.LocalizedStrings.GetString ("ZeroLengthFolderNameError", CultureInfo.CurrentUICulture)));
                        }
                        // Rejects names that carry a directory part or consist only of dots and
                        // spaces.
                        if (!IsSingleNameSegment (folderName))
                        {
                            throw ThrowingPolicy.Apply (new ArgumentException ("The folder name '" + folderName + "' must not contain a path."));
                        }

                        // If folderName property is changed, move the underlying folder.
                        if (folderName != Path.GetFileName (destPath))
                        {
                            // Keeps the folder in its current parent, so C:\w\Projects\Old renamed
                            // to New becomes C:\w\Projects\New.
                            string destPathNewGroupName = Path.Combine (Path.GetDirectoryName (destPath), folderName);
                            if (Directory.Exists (destPathNewGroupName))
                            {
                                // Refuses to move onto an existing directory; the exception
                                // message is the path that is already taken.
                                throw ThrowingPolicy.Apply (new DuplicateInstanceException (destPathNewGroupName));
                            }

                            // The directory is moved, then the relative path gets the same new
                            // last segment, then the old path's manifest metadata is dropped.
                            Directory.Move (destPath, destPathNewGroupName);
                            newRelativePath = Path.Combine (Path.GetDirectoryName (newRelativePath), folderName);
                            Bentley.EC.Persistence.FileSystemResource.ManifestXmlDocument.RemoveFolderMetaData(destPath);

                            // The date and hidden steps below, and the caller through the ref
                            // parameter, must use the renamed directory.
                            destPath = destPathNewGroupName;
                        }
                    }
                    else
                    {
                        // LocalState datasource doesn't support partial save or IPX changeJournal so better set this value when the user didn't set it
                        folderBackedInstance.SetAsString(folderNameProperty, Path.GetFileName(destPath));
                    }
                }

                // Unlike the file case, folder dates are written without comparing them to the
                // current value and without a read-only check.
                string creationDateProperty = folderPropertiesDescriptor.DateCreated;
                if (null != creationDateProperty)
                {
                    var ecPropValue = folderBackedInstance.FindPropertyValue (creationDateProperty, false, false, false);
                    if (ecPropValue != null && !ecPropValue.IsNull)
                    {
                        // The cast requires NativeValue to be a DateTime; any other type throws an
                        // InvalidCastException.
                        DateTime createDate = (DateTime)ecPropValue.NativeValue;
                        Directory.SetCreationTime (destPath, createDate);
                    }
                }
                string modificationDateProperty = folderPropertiesDescriptor.DateModified;
                if (null != modificationDateProperty)
                {
                    var ecPropValue = folderBackedInstance.FindPropertyValue (modificationDateProperty, false, false, false);
                    if (ecPropValue != null && !ecPropValue.IsNull)
                    {
                        DateTime modifiedDate = (DateTime)ecPropValue.NativeValue;
                        Directory.SetLastWriteTime (destPath, modifiedDate);
                    }
                }

                string isHiddenProperty = folderPropertiesDescriptor.IsHidden;
                if (null != isHiddenProperty)
                {
                    var ecPropValue = folderBackedInstance.FindPropertyValue (isHiddenProperty, false, false, false);

                    if (ecPropValue != null && !ecPropValue.IsNull)
                    {
                        // Parses "True"/"False" in any letter case; other text throws a
                        // FormatException.
                        bool isHidden = Convert.ToBoolean (ecPropValue.StringValue);
                        // The hidden bit is changed only when it differs from the wanted state,
                        // and the other attributes are kept.
                        var folderInfo = new DirectoryInfo (destPath);
                        if (isHidden)
                        {
                            // set hidden
                            if ((folderInfo.Attributes & System.IO.FileAttributes.Hidden) == 0)
                            {
                                folderInfo.Attributes |= System.IO.FileAttributes.Hidden;
                            }
                        }
                        else
                        {
                            // clear hidden
                            if ((folderInfo.Attributes & System.IO.FileAttributes.Hidden) == System.IO.FileAttributes.Hidden)
                            {
                                folderInfo.Attributes &= ~(System.IO.FileAttributes.Hidden);
                            }
                        }
                    }
                }
            }
        }

        #region Helper methods

        /// <summary>
        /// This will add the instance to the data source, assuming it does not exist, and check to see if an identical schema exists.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="writeModifiers">The write modifiers.</param>
        /// <param name="clientInstance">The client instance.</param>
        /// <param name="differentVersion">The different version of the client instance class's schema.</param>
        /// <param name="changeSet">The change set.</param>
        /// <param name="cache">The cache.</param>
        /// <param name="insertOrUpdateRelatedInstances">if set to <c>true</c> [insert or update related instances].</param>
        /// <param name="versions">The versions.</param>
        /// <param name="removeExtendedDataFromInstances">if set to <c>true</c> [remove extended data from instances].</param>
        private void ExecuteInsertOperation (ECSR.RepositoryConnection connection, WriteModifiers writeModifiers,
                IECInstance clientInstance, IECClass differentVersion, ChangeSet changeSet, InstanceCache cache,
                bool insertOrUpdateRelatedInstances, VersionManager versions,
                ref IExtendedParameters extendedParameters, bool removeExtendedDataFromInstances,
                InstanceChangeEventContext eventContext)
        {
            // Steps run in a fixed order: duplicate check, relationship cardinality and endpoint
            // writes, per-call list setup, schema version check, backing file or folder write,
            // recursive commit, then working directory metadata. A throw at any step stops the
            // rest.
            s_log.trace ("ENTER ExecuteInsertOperation: Class={0}; InstanceId={1}", clientInstance.ClassDefinition.Name, clientInstance.InstanceId);

            // Check for duplicates by cInstanceId and Global Id.
            bool foundByInstanceId = false;
            // Filled by cache.Exists to tell which identifier matched, so the message can name the
            // clashing InstanceId, GlobalId or both.
            bool foundByGlobalId = false;
            string globalId = string.Empty;
            if (cache.Exists (clientInstance, out foundByInstanceId, out foundByGlobalId, out globalId))
            {
                string message = string.Empty;
                if (foundByInstanceId == true && foundByGlobalId == false)
                {
                    message = string.Format (CultureInfo.CurrentCulture, "ExecuteInsertOperation failure because Instance with InstanceId={0} already exists", clientInstance.InstanceId);
                }
                else if (foundByInstanceId == false && foundByGlobalId != false)
                {
                    message = string.Format (CultureInfo.CurrentCulture, "ExecuteInsertOperation failure because Instance with GlobalId={0} already exists", globalId);
                }
                else if (foundByInstanceId == true && foundByGlobalId == true)
                {
                    message = string.Format (CultureInfo.CurrentCulture, "ExecuteInsertOperation failure because Instance with InstanceId={0} and GlobalId={1} already exists", clientInstance.InstanceId, globalId);
                }

                // Thrown whenever Exists reports a match; if neither flag is set the message stays
                // empty.
                throw ThrowingPolicy.Apply (new DuplicateInstanceException (message));
            }

            // Only relationship instances get the cardinality check and the writing of
            // resource-backed endpoints.
            var clientInstanceAsRel = clientInstance as IECRelationshipInstance;
            if (null != clientInstanceAsRel)
            {
                // Check cardinality.
                if (!NamedValueAccessor<SkipCardinalityCheckAccessor, SkipCardinalityCheckAccessor>.IsContainedIn(extendedParameters))
                {
                    // Check Cardinality before even slightly modifying anything
                    var relClass = clientInstanceAsRel.ClassDefinition as IECRelationshipClass;
                    // An endpoint with an unbounded upper limit can never be exceeded, so it is
                    // not checked.
                    if (!relClass.Source.Cardinality.IsUpperLimitUnbounded())
                    {
                        checkCardinality(clientInstanceAsRel, relClass, RelationshipEndpoint.Source, cache);
                    }
                    if (!relClass.Target.Cardinality.IsUpperLimitUnbounded())
                    {
                        checkCardinality(clientInstanceAsRel, relClass, RelationshipEndpoint.Target, cache);
                    }
                }

                // The Source and/or Target instance may be a file or folder backed instance.
                // Write those backing files/folders.
                CommitResourceBackedRelationshipEndpoints (connection, writeModifiers, clientInstanceAsRel, false, false, cache, insertOrUpdateRelatedInstances, versions, ref extendedParameters, eventContext);
            }

            // Create the per-call list for instances processed via a particular client call to IProvider::Write with NamedValueAccessor<InstanceListHolder>
            // Note: We really only need un-mapped indirect properties here.  Currently indirect properties which map to resources are in InstanceListHolder<ECInstance>.
            CreateProcessedInstancesList (ref extendedParameters);

            // A class whose schema exists in the repository only in another version is rejected
            // here, after the relationship endpoints have been written.
            if (null != differentVersion)
            {
                throw ThrowingPolicy.Apply (new SchemaNotSupportedException ("The schema '" + clientInstance.ClassDefinition.Schema.FullName + "' does not exist in the repository '" + connection.RepositoryIdentifier.Location + "'. It has a different version: '" + differentVersion.Schema.FullName + "'."));
            }

            // A file-backed instance is written only when the IncludeBackingFiles bit is set, and
            // only for the repository's Document class; any other class with a file descriptor
            // throws.
            if ((writeModifiers & WriteModifiers.IncludeBackingFiles) > 0 && NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.IsContainedIn(clientInstance.ExtendedData))
            {
                if (ECClassHelper.AreEqual (clientInstance.ClassDefinition, RepositoryStandardClassesHelper.DocumentClass (connection)))
                {
                    WriteBackingFile (connection, clientInstance, cache, insertOrUpdateRelatedInstances, writeModifiers, versions, false, false, changeSet, ref extendedParameters, eventContext);
                }
                else
                {
                    throw ThrowingPolicy.Apply (new ResourceNotSupportedException ("Can't insert the file backed instance of class '" + clientInstance.ClassDefinition.Name + "' because it is not the specified file class '" + RepositoryStandardClassesHelper.DocumentClass (connection).Name + "'"));
                }
            }

            // The same rule for folders: the IncludeBackingFolders bit must be set and the class
            // must be the repository's Folder class.
            if (((writeModifiers & WriteModifiers.IncludeBackingFolders) > 0) && NamedValueAccessor<FolderBackedDescriptor, FolderBackedDescriptor>.IsContainedIn(clientInstance.ExtendedData))
            {
                if (ECClassHelper.AreEqual(clientInstance.ClassDefinition, RepositoryStandardClassesHelper.FolderClass (connection)))
                {
                    // Passes false for forceToRepositoryRoot, so the folder's location is computed
                    // from its relationships.
                    WriteBackingFolder (connection, clientInstance, cache, insertOrUpdateRelatedInstances, false, writeModifiers, versions, ref extendedParameters, eventContext);
                }
                else
                {
                    throw ThrowingPolicy.Apply (new ResourceNotSupportedException ("Can't insert the folder backed instance of class '" + clientInstance.ClassDefinition.Name + "' because it is not the specified folder class '" + RepositoryStandardClassesHelper.FolderClass (connection).Name + "'"));
                }
            }

            // Finally, insert the instance and related instances
            var insertedInstance = CommitInstanceRecursive (connection, clientInstance, changeSet, cache, insertOrUpdateRelatedInstances, writeModifiers, true, versions, ref extendedParameters, removeExtendedDataFromInstances, eventContext);

            // Runs after the commit so that metadata is recorded against the inserted instance.
            SetWorkingDirectoryMetadataFromExtendedData(connection, insertedInstance, versions);

            s_log.trace("EXIT ExecuteInsertOperation: Class={0}; InstanceId={1}", clientInstance.ClassDefinition.Name, clientInstance.InstanceId);
        }

        /// <summary>
        /// Checks the cardinality.
        /// </summary>
        /// <param name="relInstance">The rel instance.</param>
        /// <param name="relClass">The rel class.</param>
        /// <param name="endpointToCheckCardinality">The endpoint to check cardinality.</param>
        /// <exception cref="RelationshipCardinalityViolationException"></exception>
        private void checkCardinality (IECRelationshipInstance relInstance, IECRelationshipClass relClass, RelationshipEndpoint endpointToCheckCardinality, InstanceCache cache)
        {
            // The Source endpoint's upper limit is checked by counting the relationships the cache
            // already holds for the target instance, and the Target limit by counting those held
            // for the source instance. For example, with a Source upper limit of 1 and one
            // existing relationship at the target, 1 >= 1 throws.
            int cardinality;
            string className;
            List<IECInstance> list;
            if (endpointToCheckCardinality == RelationshipEndpoint.Source)
            {
                cardinality = relClass.Source.Cardinality.UpperLimit;
                className = relInstance.Source.ClassDefinition.Name;
                list = cache.Get (relClass, RelationshipEndpoint.Target, relInstance.Target.ClassDefinition, relInstance.Target.InstanceId);
            }
            else
            {
                cardinality = relClass.Target.Cardinality.UpperLimit;
                className = relInstance.Target.ClassDefinition.Name;
                list = cache.Get (relClass, RelationshipEndpoint.Source, relInstance.Source.ClassDefinition, relInstance.Source.InstanceId);
            }

            // If the list of existing relationship instances is null then the other endpoint instance is also to be inserted so it cannot already have a relationship instance
            // If the number of existing relationship instances are already more than or equal to the cardinality, then throw an exception
            if (null != list && list.Count >= cardinality)
            {
                throw ThrowingPolicy.Apply (new RelationshipCardinalityViolationException 
                    ("Relationship Cardinality Violation by an instance of Relationship: " + relClass.Name + ".Expecting only " + cardinality + " instance(s) of " + endpointToCheckCardinality + "(" + className + ")."));
            }
        }

        #endregion
    }
    #endregion FsrPersistenceProvider
}
