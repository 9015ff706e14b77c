using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections;
using System.Collections.Generic;

using Bentley.Exceptions;
using Bentley.ECObjects;

namespace Bentley.ECObjects.Schema
{
	/// <summary>
	/// Provides context for locating ECSchemas.
	/// </summary>
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Didn't implement IDisposable from the start")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class SchemaLocaterContext
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="SchemaLocaterContext"/> class.
        /// </summary>
        /// <param name="graph">A SchemaGraph whose IECSchemas will be added to the locater context..</param>
        public SchemaLocaterContext(SchemaGraph graph)
        {
            // Only the graph's schemas are added; its locaters are not copied, so lookups beyond
            // these schemas fall back to the standard locater.
            if (null == graph)
                throw ThrowingPolicy.Apply(new ArgumentNullException("graph"));

            foreach (IECSchema schema in graph.AllSchemas)
                {
                AddSchema(schema);
                }
        }       

		/// <summary>
		/// Initializes a new instance of the <see cref="SchemaLocaterContext"/> class.
		/// </summary>
		/// <param name="context">A SchemaLocaterContext whos ECSchemaLocaters and IECSchemas will be added to this instance..</param>
		public SchemaLocaterContext(SchemaLocaterContext context)
		{
			// The copy shares the locater and schema objects but keeps its own list and
			// dictionary, so later additions to either context do not affect the other.
			if (null == context)
				throw ThrowingPolicy.Apply(new ArgumentNullException("context"));
			
			foreach (IECSchemaLocater locater in context.Locaters)
			{
				this.Locaters.Add(locater);
			}
			
			foreach (IECSchema schema in context.Schemas)
			{
				AddSchema(schema);
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SchemaLocaterContext"/> class.
		/// </summary>
		/// <param name="schemas">The schemas.</param>
		/// <param name="locaters">The locaters.</param>
        public SchemaLocaterContext(IEnumerable<IECSchema> schemas, IEnumerable<IECSchemaLocater> locaters)
        {
			// A null schema sequence is allowed and simply adds nothing; duplicate names keep the
			// first schema and log a warning.
			if (null != schemas)
			{
				foreach (IECSchema schema in schemas)
				{
					if ( ! AddSchema(schema))
					{
						ECObjects.Logger.warning("Attempting to add more than one copy of the schema name '{0}'.  Only the first copy will be added", schema.Name);
					}
				}
			} 
			
			// Unlike the locater-only constructor, null entries in this sequence are added to the
			// list.
			if (null != locaters)
			{
				foreach (IECSchemaLocater locater in locaters)
				{
					Locaters.Add(locater);
				}
			}
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="SchemaLocaterContext"/> class.
		/// </summary>
		/// <param name="locaters">The locaters.</param>
        public SchemaLocaterContext(params IECSchemaLocater[] locaters)
            :this ((IEnumerable<IECSchemaLocater>)locaters)
        {
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="SchemaLocaterContext"/> class.
		/// </summary>
		/// <param name="locaters">The locaters.</param>
		public SchemaLocaterContext(IEnumerable<IECSchemaLocater> locaters)
		{
			// A null sequence throws, while null entries inside it are skipped.
			if (null == locaters)
				throw ThrowingPolicy.Apply(new ArgumentNullException("locaters"));

			foreach (IECSchemaLocater locater in locaters)
			{
				if (null != locater)
					Locaters.Add(locater);
			}
		}

        /// <summary>
        /// Both collections are created lazily on first access by their properties, so code must go
        /// through the properties rather than the fields.
        /// </summary>
        private IList<IECSchemaLocater> m_locaters;
        private IDictionary<string, IECSchema> m_locatedSchemas;


        /// <summary>
        /// Ordered list of locaters specified in this context.
        /// </summary>
        public IList<IECSchemaLocater> Locaters
        {
            get
			{
				if (null == m_locaters)
				{
					m_locaters = new List<IECSchemaLocater>();
				}
				return m_locaters;
			}
            // Setting null is ignored; any other value is copied into a new list so later changes
            // to the caller's list are not seen here.
            internal set
			{
				if (null != value)
					m_locaters = new List<IECSchemaLocater>(value);
			}
        }

        /// <summary>
        /// Locates the schema with the specified full name.
        /// </summary>
        /// <param name="schemaFullName">Full name of the schema.</param>
		/// <param name="matchType">Determines how the version matching works.  See SchemaMatchType.</param>
        /// <returns>The located ECSchema, or null if it is not found.</returns>
        public IECSchema LocateSchema(string schemaFullName, SchemaMatchType matchType)
        {
            string schemaName = null;
            int versionMajor = 0, versionMinor = 0;
            // The parsed name and version are passed on unchanged, so parsing rules decide what an
            // unparsable full name resolves to.
            ECObjects.ParseFullSchemaName(out schemaName, out versionMajor, out versionMinor, schemaFullName);
			
			return LocateSchema(schemaName, versionMajor, versionMinor, matchType);
        }

        /// <summary>
        /// Locates the schema with the specified name and version information.
        /// </summary>
		/// <param name="schemaName">Name of the schema.</param>
        /// <param name="versionMajor">The ECSchema major version.</param>
        /// <param name="versionMinor">The ECSchema minor version.</param>
        /// <param name="matchType">Determines how the version matching works.  See SchemaMatchType.</param>
        /// <returns>The located ECSchema, or null if it is not found.</returns>
        public virtual IECSchema LocateSchema(string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType)
        {
			IECSchema schema = null;

			// A cached schema with the right name but the wrong version is not replaced; the
			// locaters are asked, and any schema they find is not cached because AddSchema refuses
			// the existing name.
			if (LocatedSchemas.TryGetValue(schemaName, out schema) && IsVersionMatch(schema, versionMajor, versionMinor, matchType))
			{
				return schema;
			}

            // Locaters are tried in list order and the first non-null result wins.
            foreach (IECSchemaLocater locater in Locaters)
            {
                schema = locater.LocateSchema(schemaName, versionMajor, versionMinor, matchType, null, this);

                if (null != schema)
                {
                    // Caching the result lets later lookups by name skip the locaters.
                    AddSchema(schema);

                    return schema;
                }
            }

			// now attempt to locate it off of disk.
			schema = ECObjects.StandardSchemaLocater.LocateSchema(schemaName, versionMajor, versionMinor, matchType, null, this);

			return schema;
        }

        /// <summary>
        /// Determines whether a particular version of an ECSchema is a match given the specific matching criteria.
        /// </summary>
        /// <param name="schema">The ECSchema.</param>
        /// <param name="versionMajor">The ECSchema major version.</param>
        /// <param name="versionMinor">The ECSchema minor version.</param>
        /// <param name="matchType">Determines how the version matching works.  See SchemaMatchType.</param>
        /// <returns>True if this ECSchema is a match.</returns>
        protected static bool IsVersionMatch(IECSchema schema, int versionMajor, int versionMinor, SchemaMatchType matchType)
		{
			// Latest accepts whatever schema is held, whatever version was requested.
			if (SchemaMatchType.Latest == matchType)
				return true;
			
			if (schema.VersionMajor == versionMajor)
			{
				// LatestCompatible needs the same major version and at least the requested minor;
				// asking for 2.3 accepts 2.3 or 2.5 but not 2.1 or 3.0.
				if (SchemaMatchType.LatestCompatible == matchType)
				{
					return (schema.VersionMinor >= versionMinor);
				}
				else if (schema.VersionMinor == versionMinor)
				{
					return true;
				}
			}
			
			// Any other match type needs an exact major and minor match.
			return false;
		}
        /// <summary>
        /// Searches for the ECSchema with the specified name and version, then returns a SchemaGraph containing that schema.
        /// </summary>
        /// <param name="schemaName">The schema nam.</param>
        /// <param name="versionMajor">The ECSchema major version.</param>
        /// <param name="versionMinor">The ECSchema minor version.</param>
        /// <param name="matchType">Determines how the version matching works.  See SchemaMatchType.</param>
        /// <returns>A SchemaGraph if the ECSchema is found locally, or null if it is not found.</returns>
		public virtual SchemaGraph LocateGraph(string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType)
        {
            // The returned graph holds every schema in this context, not only the one requested,
            // and is built anew on each call.
            IECSchema schema = LocateSchema(schemaName, versionMajor, versionMinor, matchType);
            if (null != schema)
			{
                // A schema found only by the standard locater is not added to the context, so it
                // is missing from this graph unless the graph's locaters resolve it.
                return LocatedSchemaGraph;
			}
			
			return null;
		}

        /// <summary>
        /// Searches for the ECSchema with the specified name and version, then returns a SchemaGraph containing that schema.
        /// </summary>
        /// <param name="schemaFullName">Full name of the schema.</param>
        /// <param name="matchType">Determines how the version matching works.  See SchemaMatchType.</param>
        /// <returns>
        /// A SchemaGraph if the ECSchema is found locally, or null if it is not found.
        /// </returns>
        public SchemaGraph LocateGraph(string schemaFullName, SchemaMatchType matchType)
        {
            string schemaName = null;
            int versionMajor = 0, versionMinor = 0;
            ECObjects.ParseFullSchemaName(out schemaName, out versionMajor, out versionMinor, schemaFullName);
            
			return LocateGraph(schemaName, versionMajor, versionMinor, matchType);
        }

        /// <summary>
        /// Gets the ECSchemas already in this context.
        /// </summary>
        public IEnumerable<IECSchema> Schemas
        {
            get { return LocatedSchemas.Values; }
        }

        /// <summary>
        /// Gets the list of ECSchemas keyed by schema name.  
        /// </summary>
        protected IDictionary<string, IECSchema> LocatedSchemas
        {
            get
			{
				if (null == m_locatedSchemas)
				{
					m_locatedSchemas = new Dictionary<string, IECSchema>();
				}
				return m_locatedSchemas;
			}
        }

        /// <summary>
        /// Adds the schema.
        /// </summary>
        /// <param name="schema">The schema.</param>
        /// <returns>True if schema successfully added, false if the schema already exists.</returns>
        public bool AddSchema(IECSchema schema)
        {
            // Schemas are keyed by name alone, so two versions of the same schema cannot both be
            // held.
            if (null == schema)
                throw ThrowingPolicy.Apply(new ArgumentNullException("schema"));

            if (LocatedSchemas.ContainsKey(schema.Name))
            {
                // Can't add it
                return false;
            }
            
            LocatedSchemas.Add(schema.Name, schema);
            return true;
        }

        /// <summary>
        /// Remove an ECSchema from this context.
        /// </summary>
        /// <param name="schema">The ECSchema to remove.</param>
        /// <returns>True if the schema existed and was removed, false if it didn't exist.</returns>
        public bool RemoveSchema(IECSchema schema)
        {
            if (null == schema)
                throw ThrowingPolicy.Apply(new ArgumentNullException("schema"));

            // Removal is by name, so it removes whatever schema holds that name even if it is a
            // different object.
            return LocatedSchemas.Remove(schema.Name);
        }

        /// <summary>
        /// Remove an ECswchema from this context given its Name.
        /// </summary>
        /// <param name="schemaName">Name (not full name) of the ECSchema to remove.</param>
        /// <returns>True if the schema existed and was removed, false if it didn't exist.</returns>
        public bool RemoveSchema(string schemaName)
        {
            // A null or empty name is treated as not found instead of throwing.
            if (string.IsNullOrEmpty(schemaName))
                return false;

            return LocatedSchemas.Remove(schemaName);
        }

        /// <summary>
        /// Gets a SchemaGraph of all the ECSchemas in this context.
        /// </summary>
        /// <returns>A SchemaGraph that from this SchemaLocaterContext.</returns>
        public virtual SchemaGraph LocatedSchemaGraph
        {
            get
            {
                SchemaGraphCreationOptions options = new SchemaGraphCreationOptions();
                // The graph is given the same locater list, so the factory can resolve schemas
                // that this context does not hold.
                options.SchemaLocaters = Locaters;
                return SchemaGraphFactory.Create(Schemas, options);
            }
        }
	}
}
