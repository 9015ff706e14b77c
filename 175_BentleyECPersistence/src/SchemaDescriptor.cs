using Bentley.ECObjects;
using Bentley.ECObjects.Schema;

namespace Bentley.EC.Persistence
    {
    /// <summary>
    /// Holds the parsed name and version of a schema, the provider that owns it, and the schema
    /// object if it was loaded.
    /// </summary>
    public class SchemaDescriptor
        {
        private string m_schemaName;
        private string m_schemaFullName;
        private int m_major;
        private int m_minor;
        private string m_provider;
        private IECSchema m_schema;
        private bool m_failedToLocate;

        /// <summary>
        /// SchemaDescriptor constructor
        /// </summary>
        /// <param name="schemaFullName">schema full name</param>
        /// <param name="provider">which provider owns this schema descriptor</param>
        /// <param name="schema">schema</param>
		public SchemaDescriptor(string schemaFullName, string provider, IECSchema schema)
            {
            // The name and both version numbers come only from parsing the full name. A full name
            // that cannot be parsed is handled by ParseFullSchemaName, and the settable Schema is
            // never checked against it.
            ECObjects.ECObjects.ParseFullSchemaName(out m_schemaName, out m_major, out m_minor, schemaFullName);
            m_schemaFullName = schemaFullName;
            m_provider = provider;
            m_schema = schema;
            }

        /// <summary>
        /// SchemaDescriptor for a schema known by name and version
        /// </summary>
        public SchemaDescriptor(string schemaName, int versionMajor, int versionMinor, string provider, IECSchema schema)
            {
            m_schemaName = schemaName;
            m_major = versionMajor;
            m_minor = versionMinor;
            m_schemaFullName = ECObjects.ECObjects.FormatFullSchemaName(schemaName, versionMajor, versionMinor);
            m_provider = provider;
            m_schema = schema;
            }

        /// <summary>
        /// schema name
        /// </summary>
        public string Name
            {
            get { return m_schemaName; }
            }

        /// <summary>
        /// schema full name
        /// </summary>
        public string FullName
            {
            get { return m_schemaFullName; }
            }

        /// <summary>
        /// schema major version number
        /// </summary>
        public int VersionMajor
            {
            get { return m_major; }
            }

        /// <summary>
        /// schema minor version number
        /// </summary>
        public int VersionMinor
            {
            get { return m_minor; }
            }

        /// <summary>
        /// which provider owns this schema descriptor
        /// </summary>
        public string ProviderID
            {
            get {return m_provider;}
            // The provider and schema can be replaced after construction, but the name and version
            // stay as parsed.
            set {m_provider = value;}
            }

        /// <summary>
        /// schema object
        /// </summary>
        public IECSchema Schema
            {
            get {return m_schema;}
            set {m_schema = value;}
            }

        /// <summary>
        /// true if we failed to locate the ECSchema form the file
        /// </summary>
        public bool FailedToLocate
            {
            get {return m_failedToLocate;}
            // Set by the code that loads the schema. It is not tied to whether Schema is null.
            set {m_failedToLocate = value;}
            }

        }
    }
