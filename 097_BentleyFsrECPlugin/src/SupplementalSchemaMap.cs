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
    /// <summary>
    /// One map per repository connection, cached in the connection's extended data so every caller
    /// on that connection shares the same in-memory table and the same backing file.
    /// </summary>
    internal class SupplementalSchemaMap : NamedValueAccessor<SupplementalSchemaMap, SupplementalSchemaMap>
        {
        internal static string SCHEMA_CONTEXT_FILE = "SupplementalSchemaMap.xml";
        private Dictionary<string,List<string>>    m_supplementalSchemaContext;
        private string  m_path;
        private RepositoryConnection m_connection;

        private SupplementalSchemaMap (string path, RepositoryConnection connection)
            {
            m_path = path;
            m_connection = connection;
            LoadMap ();
            }

        internal static SupplementalSchemaMap GetInstance (RepositoryConnection connection, string path)
            {
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException ("connection"));

            // The map is built and its file read only on the first request for a connection; later
            // calls reuse the cached map and ignore the path argument.
            if (!NamedValueAccessor<SupplementalSchemaMap, SupplementalSchemaMap>.IsContainedIn(connection.ExtendedData))
                {
                SupplementalSchemaMap map = new SupplementalSchemaMap (Path.Combine (path, SCHEMA_CONTEXT_FILE), connection);
                NamedValueAccessor<SupplementalSchemaMap, SupplementalSchemaMap>.SetIn(connection, map);
                }

            return NamedValueAccessor<SupplementalSchemaMap, SupplementalSchemaMap>.GetFrom (connection.ExtendedData);
            }

        /// <summary>
        /// Get the instance of supplemental mapping data from the connection.  SupplementalSchemaMap data should be associated with a RepositoryConnection.
        /// </summary>
        /// <remarks>
        /// If supplemental mapping doesn't exist it will be created and added to the RepositoryConnection extended data.
        /// </remarks>
        /// <param name="connection">Repository connection associated with the repository containing the schemas referenced by this supplemental map</param>
        /// <returns>An instance of the supplemental schema mapping for this connection</returns>
        /// <exception cref="ClosedRepositoryException">Thrown if the requested repository is not open</exception>
        internal static SupplementalSchemaMap GetInstance (RepositoryConnection connection)
            {
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException ("connection"));

            FSRepositoryProvider provider = new FSRepositoryProvider ();
            // The metadata path is only meaningful for an open repository, so the state check
            // comes before the path lookup.
            if (ConnectionState.Open != provider.GetState (connection, null))
                throw ThrowingPolicy.Apply(new ClosedRepositoryException (connection.Session, connection.RepositoryIdentifier));

            string path = provider.GetRepositoryMetaDataPath (connection.RepositoryIdentifier);
            // A null path after the open check is treated as a closed repository rather than
            // passed on to Path.Combine.
            if (null == path)
                {
                LoggerManager.LogSessionMessage (FSPersistenceProvider.s_log, connection.Session, Bentley.Logging.SEVERITY.LOG_ERROR, "FSRepositoryProvider.GetOpenRepositoryMetaDataPath returned null.  This is unexpected because the method should throw an exception if the repository is not open.");
                throw ThrowingPolicy.Apply(new ClosedRepositoryException (connection.Session, connection.RepositoryIdentifier));
                }

            return GetInstance (connection, path);
            }

        /// <summary>
        /// Returns false when no usable map was read, either because the file is absent or because
        /// its content did not deserialize to the expected dictionary; the map is then empty but
        /// never null.
        /// </summary>
        internal bool LoadMap ()
            {
            bool fileExists = true;
            if (System.IO.File.Exists (m_path))
                {
                try
                    {
                    using (FileStream fileStream = SharedDocument.Open(m_path, FileMode.Open, FileAccess.Read))
                        {
                        using (XmlTextReader reader = new XmlTextReader(fileStream))
                            {
                            m_supplementalSchemaContext = DynamicXmlSerializer.Deserialize(reader) as Dictionary<string, List<string>>;
                            }
                        }
                    }
                catch(Exception ex)
                    {
                    HandlingPolicy.Apply(ex);
                    // The caller gets a ProgrammerException wrapping the deserialization failure;
                    // execution does not continue with an empty map.
                    throw ThrowingPolicy.Apply(new ProgrammerException("Unable To Deserialize the mapping between primary and supplemental schemas.", ex));
                    }
                }
            
            // Also covers a file whose content deserializes to some other type, since the "as"
            // cast yields null.
            if (null == m_supplementalSchemaContext)
                {
                m_supplementalSchemaContext = new Dictionary<string,List<string>>();
                fileExists = false;
                }
            return fileExists;
            }

        /// <summary>
        /// Clears only the in-memory map; the file keeps its content until the next add or remove
        /// rewrites it.
        /// </summary>
        internal void ClearContext ()
            {
            m_supplementalSchemaContext.Clear();
            }

        internal void RemoveMappingForSchema (IECSchema primarySchema)
            {
            if (null == m_supplementalSchemaContext)
                LoadMap ();            

            List<string> supplementals = null;
            // The file is rewritten only when a mapping was actually removed.
            if (m_supplementalSchemaContext.TryGetValue (primarySchema.FullName, out supplementals))
                {
                m_supplementalSchemaContext.Remove (primarySchema.FullName);
                SerialzeSchemaMapping();
                }
            }

        internal void AddMappingForSchema (IECSchema primarySchema)
            {
            string[] supplementalSchemaNames = primarySchema.SupplementalInformation.SupplementalSchemaNames;
            
            // A primary schema with no supplementals adds no entry and does not rewrite the file.
            if (null == supplementalSchemaNames || 0 == supplementalSchemaNames.Length)
                return;

            if (null == m_supplementalSchemaContext)
                LoadMap ();

            List<string> supplementalSchemaNamesList = null;
            if (!m_supplementalSchemaContext.TryGetValue (primarySchema.FullName, out supplementalSchemaNamesList))
                {
                    m_supplementalSchemaContext.Add (primarySchema.FullName, new List<string>(supplementalSchemaNames));
                }
            else
                {
                // Merges into the existing list without duplicates, so repeated calls for the same
                // schema are harmless.
                foreach (string supplementalSchemaName in supplementalSchemaNames)
                    {
                    if (!supplementalSchemaNamesList.Contains(supplementalSchemaName))
                        supplementalSchemaNamesList.Add(supplementalSchemaName);
                    }
                }

            SerialzeSchemaMapping();
            }

        /// <summary>
        /// Add a new primary/supplemental mapping to the table or update an existing one.
        /// </summary>
        /// <param name="schemaMetaData">Required.  Instance from which to get the primary schema identity</param>
        /// <param name="supplementalSchemaFullName">Required.  Schema identity of the supplemental schema</param>
        internal void AddMappingForSchema (SupplementalSchemaMetaData schemaMetaData, string supplementalSchemaFullName)
            {
            // The key must match IECSchema.FullName for the same schema, or lookups in
            // GetSupplementalSchemaNames will miss this entry.
            string primarySchemaFullName = ECObjects.ECObjects.FormatFullSchemaName (schemaMetaData.PrimarySchemaName, schemaMetaData.PrimarySchemaMajorVersion,
                                                                                        schemaMetaData.PrimarySchemaMinorVersion);

            if (null == m_supplementalSchemaContext)
                LoadMap();

            List<string> supplementalSchemaFullNames = null;
            if (!m_supplementalSchemaContext.TryGetValue (primarySchemaFullName, out supplementalSchemaFullNames))
                {
                List<string> newList = new List<string>();
                newList.Add (supplementalSchemaFullName);
                m_supplementalSchemaContext.Add (primarySchemaFullName, newList);
                }
            else if (!supplementalSchemaFullNames.Contains(supplementalSchemaFullName))
                supplementalSchemaFullNames.Add(supplementalSchemaFullName);
            SerialzeSchemaMapping();
            }


        /// <summary>
        /// Returns the stored list itself, not a copy, or null when no key matches; the connection
        /// and context arguments do not change the result.
        /// </summary>
        internal List<string> GetSupplementalSchemaNames (RepositoryConnection connection, IECSchema primarySchema, object context)
            {
            if (null == m_supplementalSchemaContext)
                LoadMap ();

            List<string> supplementals = null;
            // Keys are tried from most to least specific and the first hit wins.
            foreach (string key in BuildContextKeys(connection, primarySchema))
                {
                if (m_supplementalSchemaContext.TryGetValue (key,out supplementals))
                    return supplementals;
                }

            return null;
            }

        /// <summary>
        /// FileMode.Create truncates the file, so each call writes the whole map again; a failure
        /// partway can leave the file incomplete.
        /// </summary>
        private void SerialzeSchemaMapping ()
            {
            using (FileStream fileStream = SharedDocument.Open(m_path, FileMode.Create, FileAccess.Write))
                {
                using (XmlTextWriter writer = new XmlTextWriter(fileStream, System.Text.Encoding.UTF8))
                    {
                    DynamicXmlSerializer.Serialize(writer, m_supplementalSchemaContext);
                    }
                }
            }

        /// <summary>
        /// Build the list of strings that can be used as a key when searching the mapping file for supplemental schemas.
        /// </summary>
        /// <remarks>
        /// Currently returns only the full name of the schema with version.
        /// </remarks>      
        /// <param name="connection">The connection that is going to be using the primary schema/supplemental schema mapping file</param>
        /// <param name="schema">The primary schema</param>
        /// <returns>A List of strings that can be used to find supplemental schemas.  The list is ordered from most-specific to least specific</returns>
        private List<string> BuildContextKeys (RepositoryConnection connection, IECSchema schema)
            {
            List<string> keys = new List<string>();
            keys.Add (schema.FullName);
            return keys;
            }
        }
    }
