/*
 * Pairs one repository connection with a schema map that starts empty; the getter-only properties
 * return the stored objects themselves, so callers add schemas to the same Hashtable.
 */
using System.Collections;
using Bentley.ECSystem.Repository;

namespace Bentley.EC.Persistence
    {
    internal class SchemaContext
        {
        private RepositoryConnection    m_connection;
        private Hashtable   m_schemas;
        public SchemaContext (RepositoryConnection connection)
            {
            // The connection is stored as given, without a null check.
            m_connection = connection;
            m_schemas = new Hashtable();
            }
            
        public RepositoryConnection Connection
            {
            get { return m_connection; }
            }
        public Hashtable SchemaMap
            {
            get { return m_schemas; }
            }
        }
    }
