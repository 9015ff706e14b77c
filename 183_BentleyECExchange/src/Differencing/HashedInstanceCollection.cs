using System;
using System.Collections.Generic;
using System.Collections;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence.FileSystemResource;
using Bentley.EC.Persistence;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using System.IO;

namespace Bentley.ECExchange.Differencing
    {
    /// <summary>
    /// An incomplete collection of IECInstances.  Each one is checksummed, allowing you
    /// to compare one to another based on the checksums without needing to have identical instances.
    /// </summary>
    /// <remarks>Because the checksum doesn't contain the ECinstanceId, it is useful to find similar instances
    /// even when one instance has a different ID, as long as all the other properties are the same.</remarks>
    public class HashedInstanceCollection : IEnumerable<IECInstance>
        {
        private RepositoryConnection _connection;
        private FileResourceManager _fileManager;

        internal bool _applySyncID;
        internal bool _handleReferenceTypeRelationships;
        internal InstanceHasher _hasher;

        private Dictionary<ECKey, Entry> _idx = new Dictionary<ECKey, Entry> (1000);

        /// <summary>
        /// Constructor
        /// </summary>
        internal HashedInstanceCollection (RepositoryConnection connection, bool applySincID, bool supportReferenceTypeRelationships)
            {
            _connection = connection;
            _applySyncID = applySincID;
            _handleReferenceTypeRelationships = supportReferenceTypeRelationships;
            }


        /// <summary>
        /// add a connection while leaving the collection intact - all entries will be dirty because of this.
        /// </summary>
        internal RepositoryConnection Connection
            {
            get { return _connection; }
            set
                {
                if (value != _connection)
                    {
                    _connection = value;
                    _fileManager = null;
                    }
                }
            }

        /// <summary>
        /// For indexed access instead of returning IECInstances, returns items of type HashedInstanceCollection.Entry.  Same as GetEntry().
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public Entry this[ECKey key]
            {
            get { return GetEntry (key); }
            }

        /// <summary>
        /// Returns the Entry for the instance matching the given key.  If you need both the checksum and the instance
        /// this lets you access them both.  Use GetInstance() if you only want the instance.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public Entry GetEntry (ECKey key)
            {
            Entry entry;
            _idx.TryGetValue (key, out entry);
            return entry;
            }

        FileResourceManager FileManager
            {
            get
                {
                if (null == _connection)
                    return null;
                if (null == _fileManager)
                    _fileManager = new FileResourceManager (_connection);
                return _fileManager;
                }
            }

        /// <summary>
        ///  add an instance to the list
        /// </summary>
        /// <param name="inst"></param>
        /// <returns></returns>
        /// <remarks>Returns null if the instance has an ID that matches another instance in the list</remarks>
        internal Entry Add (IECInstance inst)
            {
            ECKey key = GetSyncKey (inst);
            if (!Contains (key))
                {
                Entry entry = new Entry (inst);
                entry.Checksum = _hasher.GetHashValue (inst);
                if (entry.IsFileBacked && null != FileManager)
                    entry.FileChecksum = FileManager.GetHash (inst);
                _idx.Add (key, entry);
                return entry;
                }
            return null;
            }

        /// <summary>
        /// Whether or not the collection contains this instance
        /// </summary>
        /// <param name="inst"></param>
        /// <returns></returns>
        public bool Contains (IECInstance inst)
            {
            return _idx.ContainsKey (GetSyncKey (inst));
            }

        /// <summary>
        /// Whether or not the collection contains this ECInstance
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool Contains (ECKey key)
            {
            return _idx.ContainsKey (key);
            }

        /// <summary>
        /// Returns the IECInstance having the indicated ECInstanceId.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public IECInstance GetInstance (ECKey key)
            {
            Entry entry;
            if (!_idx.TryGetValue (key, out entry))
                return null;
            return entry.Instance;
            }

        #region Keys
        /// <summary>
        /// Returns a list of all of the keys in the HashedInstanceCollection.
        /// </summary>
        /// <returns></returns>
        public List<ECKey> GetKeys ()
            {
            return new List<ECKey> (_idx.Keys);
            }

        #endregion

        /// <summary>
        /// The number of items in the collection
        /// </summary>
        public int Count { get { return _idx.Count; } }

        /// <summary>
        /// remove all members of the collection
        /// </summary>
        internal void Clear ()
            {
            _idx.Clear ();
            }

        #region IEnumerable<IECInstance> Members

        /// <summary>
        /// gets an enumerator that enumerates only the ECInstance member of the entry list.
        /// </summary>
        /// <returns></returns>
        public IEnumerator<IECInstance> GetEnumerator ()
            {
            return new Enumerator (_idx.Values.GetEnumerator ());
            }

        /// <summary>
        /// gets an enumerator that enumerates only the ECInstance member of the entry list.
        /// </summary>
        /// <returns></returns>
        IEnumerator IEnumerable.GetEnumerator ()
            {
            return new Enumerator (_idx.Values.GetEnumerator ());
            }

        private ECKey GetSyncKey (IECInstance instance)
            {
            return Utility.GetSyncKey (instance, _applySyncID, _handleReferenceTypeRelationships);
            }

        class Enumerator : IEnumerator<IECInstance>
            {
            IEnumerator<Entry> _master;
            public Enumerator (IEnumerator<Entry> master)
                {
                _master = master;
                }

            #region IEnumerator<IECInstance> Members

            public IECInstance Current
                {
                get { return _master.Current.Instance; }
                }

            #endregion

            #region IDisposable Members

            public void Dispose ()
                {
                _master.Dispose ();
                }

            #endregion

            #region IEnumerator Members

            object IEnumerator.Current
                {
                get { return _master.Current.Instance; }
                }

            public bool MoveNext ()
                {
                return _master.MoveNext ();
                }

            public void Reset ()
                {
                _master.Reset ();
                }

            #endregion
            }

        #endregion

        #region Entry Class
        /// <summary>
        /// Each entry in the hash list to be returned.  Holds the instance and the checksum.
        /// Can be used to determine whether or not an instance is backed by a file.
        /// </summary>
        public class Entry
            {
            /// <summary>
            /// The IECInstnace that matches a given ECKey.
            /// </summary>
            public IECInstance Instance;
            /// <summary>
            /// Hash computed over the instance's properties. If IsFileBacked is true, this value does not include the backing file.
            /// </summary>
            public string Checksum;
            /// <summary>
            /// Hash computed from the backing file (only if IsFileBacked is true)
            /// </summary>
            public string FileChecksum;

            internal Entry (IECInstance inst)
                {
                Instance = inst;
                }

            /// <summary>
            /// Returns true if the instance is a file-backed object
            /// </summary>
            public bool IsFileBacked { get { return Bentley.Collections.NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.IsContainedIn (Instance.ExtendedData); } }
            
            /// <summary>
            /// Returns true if the instance is a folder-backed object
            /// </summary>
            public bool IsFolderBacked { get { return Bentley.Collections.NamedValueAccessor<FolderBackedDescriptor, FolderBackedDescriptor>.IsContainedIn (Instance.ExtendedData); } }

            /// <summary>
            /// returns a valid descriptor if there is file backing
            /// </summary>
            public FileBackedDescriptor FileBackedDescriptor { get { return Bentley.Collections.NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.GetFrom (Instance.ExtendedData); } }
            
            /// <summary>
            /// returns a valid descriptor if there is folder backing
            /// </summary>
            public FolderBackedDescriptor FolderBackedDescriptor { get { return Bentley.Collections.NamedValueAccessor<FolderBackedDescriptor, FolderBackedDescriptor>.GetFrom (Instance.ExtendedData); } }

            /// <summary>
            /// returns true if the instance is either file or folder backed
            /// </summary>
            public bool IsResourceBacked { get { return IsFileBacked || IsFolderBacked; } }

            /// <summary>
            /// If instance is file backed, returns the name of the file, otherwise, returns null.
            /// </summary>
            public string BackedFileName
                {
                get
                    {
                    if (IsFileBacked)
                        return Path.GetFileName (FileBackedDescriptor.RelativePath);
                    return null;
                    }
                }
            /// <summary>
            /// If instance is folder backed, returns the name of the folder, otherwise, returns null.
            /// </summary>
            public string BackedFolderName
                {
                get
                    {
                    if (IsFolderBacked)
                        return Path.GetFileName (FolderBackedDescriptor.RelativePath);
                    return null;
                    }
                }
            }
        #endregion
        }
    }
