/*
 * Pairs the source-side and target-side hashed entries stored under one key and derives a
 * difference status from them. Status first works out the instance-level result: it checks which
 * sides are present, then compares checksums, then uses the optional InstanceComparer. Only when
 * that result is Equal and either side is file- or folder-backed does it also compare the backing
 * resources. The result is kept in _status, whose starting value NonExisting doubles as "not yet
 * computed". ObjectSetComparer fills that field from its per-key cache.
 */
using System.IO;

namespace Bentley.ECExchange.Differencing
{
    /// <summary>
    /// Plain holder of a source and a target value; either may be null, and ComparedPair reads a
    /// null side as absence from that set.
    /// </summary>
    public class Pair<T>
    {
        public T Source;
        public T Target;
        public Pair(T source, T target)
        {
            Source = source;
            Target = target;
        }
    }
    public class ComparedPair : Pair<HashedInstanceCollection.Entry>
    {
        /// <summary>
        /// May be null; then a checksum mismatch counts as Modified without comparing any property
        /// values.
        /// </summary>
        InstanceComparer _comparer;
        /// <summary>
        /// Internal so ObjectSetComparer.RetrieveStatus can preload a cached status; once it holds
        /// anything other than NonExisting, Status returns it without comparing again.
        /// </summary>
        internal DiffStatus _status = DiffStatus.NonExisting;

        public ComparedPair(HashedInstanceCollection.Entry sourceEntry, HashedInstanceCollection.Entry targetEntry, InstanceComparer instanceComparer) 
            : base(sourceEntry, targetEntry)
        {
            _comparer = instanceComparer;
        }

        public InstanceComparer InstanceComparer
        {
            get { return _comparer; }
            set { _comparer = value; }
        }

        public DiffStatus Status
        {
            get
            {
                // With both sides null nothing is computed and NonExisting is returned.
                if ((Source != null) || (Target != null))
                {
                    if (DiffStatus.NonExisting == _status)
                    {
                        DiffStatus instanceStatus = InstanceStatus;
                        // A New, Deleted or Modified instance result is final; backing resources
                        // can only turn an Equal result into Modified.
                        if ((DiffStatus.Equal != instanceStatus) || (!IsResourceBacked))
                        {
                            _status = instanceStatus;
                        }
                        else
                        {
                            _status = AreResourcesDifferent(Source, Target) ? DiffStatus.Modified : instanceStatus;
                        }
                    }
                }
                return _status;
            }
        }
        public DiffStatus InstanceStatus
        {
            get
            {
                // Presence is tested before Checksum is read, so a missing side is never
                // dereferenced; New means present only in source, Deleted present only in target.
                if ((null == Source) && (null == Target))
                {
                    return DiffStatus.NonExisting;
                }
                else if ((null != Source) && (null == Target))
                {
                    return DiffStatus.New;
                }
                else if (Source == null)
                {
                    return DiffStatus.Deleted;
                }
                // Matching checksums short-circuit to Equal, so the comparer is consulted only on
                // a mismatch and can then still report Equal, for example when doubles differ by
                // less than its tolerance.
                if (Source.Checksum == Target.Checksum)
                {
                    return DiffStatus.Equal;
                }
                if (_comparer != null)
                {
                    if (!_comparer.Compare(Source.Instance, Target.Instance))
                    {
                        return DiffStatus.Modified;
                    }
                    return DiffStatus.Equal;
                }
                return DiffStatus.Modified;
            }
        }
        /// <summary>
        /// Applies the same presence rules as InstanceStatus to file backing alone; Status does not
        /// call it.
        /// </summary>
        public DiffStatus BackedFileStatus
        {
            get 
            {
                bool hasSourceBackingFile = (Source != null) && Source.IsFileBacked;
                bool hasTargetBackingFile = (Target != null) && Target.IsFileBacked;

                if ((!hasSourceBackingFile) && (!hasTargetBackingFile))
                {
                    return DiffStatus.NonExisting;
                }
                else if (hasSourceBackingFile && (!hasTargetBackingFile))
                {
                    return DiffStatus.New;
                }
                else if (!hasSourceBackingFile)
                {
                    return DiffStatus.Deleted;
                }
                if (AreFilesDifferent(Source, Target))
                {
                    return DiffStatus.Modified;
                }
                return DiffStatus.Equal;
            }
        }
        /// <summary>
        /// Folder counterpart of BackedFileStatus, judged only by folder name when both sides have
        /// one.
        /// </summary>
        public DiffStatus BackedFolderStatus
        {
            get
            {
                bool hasSourceBackingFolder = (Source != null) && Source.IsFolderBacked;
                bool hasTargetBackingFolder = (Target != null) && Target.IsFolderBacked;

                if ((!hasSourceBackingFolder) && (!hasTargetBackingFolder))
                {
                    return DiffStatus.NonExisting;
                }
                else if (hasSourceBackingFolder && (!hasTargetBackingFolder))
                {
                    return DiffStatus.New;
                }
                else if (!hasSourceBackingFolder)
                {
                    return DiffStatus.Deleted;
                }
                if (AreFoldersDifferent(Source, Target))
                {
                    return DiffStatus.Modified;
                }
                return DiffStatus.Equal;
            }
        }
        public bool IsFileBacked
        {
            get { return ((Source != null) && Source.IsFileBacked) || ((Target != null) && Target.IsFileBacked); }
        }
        public bool IsFolderBacked
        {
            get { return ((Source != null) && Source.IsFolderBacked) || ((Target != null) && Target.IsFolderBacked); }
        }
        public bool IsResourceBacked
        {
            get { return IsFileBacked || IsFolderBacked; }
        }
        /// <summary>
        /// A change in the kind of backing counts as a difference before any content is looked at;
        /// for example, a file-backed source against a folder-backed target returns true at once.
        /// </summary>
        static bool AreResourcesDifferent(HashedInstanceCollection.Entry srcEntry, HashedInstanceCollection.Entry trgtEntry)
        {
            if ((srcEntry.IsResourceBacked != trgtEntry.IsResourceBacked) ||
                (srcEntry.IsFileBacked != trgtEntry.IsFileBacked) ||
                (srcEntry.IsFolderBacked != trgtEntry.IsFolderBacked))
            {
                return true;
            }
            if (srcEntry.IsFolderBacked && trgtEntry.IsFolderBacked && AreFoldersDifferent(srcEntry, trgtEntry))
            {
                return true;
            }
            if (srcEntry.IsFileBacked && trgtEntry.IsFileBacked && AreFilesDifferent(srcEntry, trgtEntry))
            {
                return true;
            }
            return false;
        }
        static bool AreFilesDifferent(HashedInstanceCollection.Entry srcEntry, HashedInstanceCollection.Entry trgtEntry)
        {
            // Only the file-name part of the relative path is compared, so "a/x.dat" and "b/x.dat"
            // with the same file checksum are treated as the same file.
            return (Path.GetFileName(srcEntry.FileBackedDescriptor.RelativePath) != Path.GetFileName(trgtEntry.FileBackedDescriptor.RelativePath)) ||
                (srcEntry.FileChecksum != trgtEntry.FileChecksum);
        }
        static bool AreFoldersDifferent(HashedInstanceCollection.Entry srcEntry, HashedInstanceCollection.Entry trgtEntry)
        {
            // Folders are compared by name only; their contents play no part here.
            return (srcEntry.BackedFolderName != trgtEntry.BackedFolderName);
        }
    }
}
