/*
 * Tracks, for each repository connection, which instances are versions of which parent instance,
 * stored as versions.xml in the repository's metadata folder. GetInstance builds one manager per
 * connection, keeps it in the connection's extended data, and reads the file when the manager is
 * created. AddVersion records versions in memory only, keyed by the parent instance id from the
 * instance's version descriptor, and Write must be called to save the table. GetVersions answers
 * from memory.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.IO;
using System.Xml;

using Bentley.Serialization;

using Bentley.EC.Persistence;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Logging;

using Bentley.Collections;
using Bentley.Exceptions;

namespace Bentley.FsrECPlugin
    {
    internal class VersionManager : NamedValueAccessor<VersionManager, VersionManager>
        {
        internal static string VERSION_TABLE_FILE = "versions.xml";
        /// <summary>
        /// Maps a parent instance id to the keys of the instances recorded as its versions.
        /// </summary>
        private Dictionary<string, List<ECTypedKey>>     m_versionTable;
        private string  m_path;
        private RepositoryConnection m_connection;

        private VersionManager (string path, RepositoryConnection connection)
            {
            m_path = path;
            m_connection = connection;
            Read ();
            }

        /// <summary>
        /// Same once-per-connection pattern as SupplementalSchemaMap: path is read only when no
        /// manager is stored on the connection yet.
        /// </summary>
        internal static VersionManager GetInstance (RepositoryConnection connection, string path)
            {
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException ("connection"));

            if (!NamedValueAccessor<VersionManager, VersionManager>.IsContainedIn(connection.ExtendedData))
                {
                VersionManager map = new VersionManager (Path.Combine (path, VERSION_TABLE_FILE), connection);
                NamedValueAccessor<VersionManager, VersionManager>.SetIn(connection, map);
                }

            return NamedValueAccessor<VersionManager, VersionManager>.GetFrom (connection.ExtendedData);
            }

        internal static VersionManager GetInstance (RepositoryConnection connection)
            {
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException ("connection"));

            // Requires an open connection; a closed one, or a null metadata path, raises
            // ClosedRepositoryException.
            FSRepositoryProvider provider = new FSRepositoryProvider ();
            if (ConnectionState.Open != provider.GetState (connection, null))
                throw ThrowingPolicy.Apply(new ClosedRepositoryException (connection.Session, connection.RepositoryIdentifier));

            string path = provider.GetRepositoryMetaDataPath (connection.RepositoryIdentifier);
            if (null == path)
                {
                LoggerManager.LogSessionMessage (FSPersistenceProvider.s_log, connection.Session, Bentley.Logging.SEVERITY.LOG_ERROR, "FSRepositoryProvider.GetOpenRepositoryMetaDataPath returned null.  This is unexpected because the method should throw an exception if the repository is not open.");
                throw ThrowingPolicy.Apply(new ClosedRepositoryException (connection.Session, connection.RepositoryIdentifier));
                }

            return GetInstance (connection, path);
            }

       /// <summary>
       /// Ignores instances with no version descriptor in their extended data, and instances whose
       /// descriptor has no parent instance id.
       /// </summary>
       internal void AddVersion (IECInstance instance)
            {
            if(!NamedValueAccessor<NORLANIA.EC.Persistence.VersionDescriptor, NORLANIA.EC.Persistence.VersionDescriptor>.IsContainedIn(instance.ExtendedData))
                {
                return;
                }

            NORLANIA.EC.Persistence.VersionDescriptor vd = NamedValueAccessor<NORLANIA.EC.Persistence.VersionDescriptor, NORLANIA.EC.Persistence.VersionDescriptor>.GetFrom(instance.ExtendedData);

            if(vd.ParentInstanceId != null)
                {
                List<ECTypedKey> versions;
                if(m_versionTable.ContainsKey(vd.ParentInstanceId))
                    {
                    versions = m_versionTable[vd.ParentInstanceId];
                    }
                else
                    {
                    versions = new List<ECTypedKey>();
                    }

                // Add key to the list of versions
                ECTypedKey key = Bentley.EC.Persistence.Utility.CreateECObjectsKey(instance);
                // Keys already listed are not added again, so recording the same instance twice
                // leaves one entry.
                if(!versions.Contains(key))
                    {
                    versions.Add(key);
                    }

                // Stores the list under the parent id. This is needed for a new list and changes
                // nothing for an existing one.
                m_versionTable[vd.ParentInstanceId] = versions;
                }

            }
        
        /// <summary>
        /// Replaces the file with the whole table.
        /// </summary>
        public void Write()
            {
            using (FileStream fileStream = SharedDocument.Open(m_path, FileMode.Create, FileAccess.ReadWrite))
                {
                using (XmlTextWriter writer = new XmlTextWriter(fileStream, System.Text.Encoding.UTF8))
                    {
                    DynamicXmlSerializer.Serialize(writer, m_versionTable);
                    }
                }
            }

        private void Read ()
            {
            // A missing file gives an empty table rather than an error.
            if (!System.IO.File.Exists (m_path))
                {
                m_versionTable = new Dictionary<string, List<ECTypedKey>> ();
                return;
                }
            using (FileStream fileStream = SharedDocument.Open(m_path, FileMode.Open, FileAccess.Read))
                {
                using (XmlTextReader reader = new XmlTextReader(fileStream))
                    {
                    // The as cast leaves the table null if the file holds some other type;
                    // GetVersions treats that as no versions.
                    m_versionTable = DynamicXmlSerializer.Deserialize (reader) as Dictionary<string, List<ECTypedKey>>;
                    }
                }
            }

        /// <summary>
        /// Returns the stored list for instanceId, which the caller shares with the table, or a new
        /// empty list when the id is unknown.
        /// </summary>
        public List<ECTypedKey> GetVersions(string instanceId)
            {
            if (null == m_versionTable)
                return new List<ECTypedKey>();

            if(m_versionTable.ContainsKey(instanceId))
                {
                return m_versionTable[instanceId];
                }
            else
                {
                return new List<ECTypedKey>();
                }
            }

        /// <summary>
        /// Clears memory only; the file keeps its contents until Write is called.
        /// </summary>
        public void Clear()
            {
            m_versionTable.Clear();
            }
        }
    }
