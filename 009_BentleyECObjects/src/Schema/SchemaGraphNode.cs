using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Bentley.Exceptions;
using Bentley.ECObjects.Schema;
using System.Globalization;
using Bentley.ECObjects.Standards;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// Maintains information about a particular IECSchema (and any supplementals tied to that schema) within a directed acyclic graph that represents all of the various ECSchema references.
    /// </summary>
    /// <remarks>Programmers should NEVER instance this class directly, but use a <see cref="SchemaGraphFactory"/> to create new SchemaGraphNode objects.</remarks>
    [DebuggerDisplay("Schema={PrimarySchema.FullName}, #Referenced:{ReferencedSchemas.Count}, #Referencing:{ReferencingSchemas.Count}, #Supplemental:{SupplementalSchemas.Count}")]
    public class SchemaGraphNode
        {
        /// <summary>
        /// The node's own schema; a graph node is keyed by it.
        /// </summary>
        IECSchema m_primarySchema;
        List<IECSchema> m_supplementalSchemas;
        SchemaGraph m_referencedSchemas;
        SchemaGraph m_referencingSchemas;
        bool m_isStandardSchema;
        /// <summary>
        /// True when the primary schema is itself a supplemental; such a node must have no
        /// supplementals of its own.
        /// </summary>
        bool m_isLonesomeSupplemental;
        /// <summary>
        /// Initializes a new instance of the <see cref="SchemaGraphNode"/> class.
        /// </summary>
        /// <param name="primarySchema">The primary ECSchema that this graph node represents.</param>
        /// <remarks>
        /// <note type="note">No supplemental schemas will be available after using this constructor override</note>
        /// </remarks>
        public SchemaGraphNode(IECSchema primarySchema)
            {
            SchemaGraph dictionary = new SchemaGraph();
            InitializeNode(dictionary, primarySchema, null, null, null, true);
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="SchemaGraphNode"/> class.
        /// </summary>
        /// <param name="primarySchema">The primary ECSchema that this graph node represents.</param>
        /// <param name="supplementalSchemas">Any supplemental schemas (explicit or implicit), needed to complete the definition of the the input primary schema.</param>
        public SchemaGraphNode(IECSchema primarySchema, IEnumerable<IECSchema> supplementalSchemas)
            {
            SchemaGraph dictionary = new SchemaGraph();
            InitializeNode(dictionary, primarySchema, supplementalSchemas, null, null, true);
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="SchemaGraphNode"/> class.
        /// </summary>
        /// <param name="primarySchema">The primary ECSchema that this graph node represents.</param>
        /// <param name="supplementalSchemas">Any supplemental schemas (explicit or implicit), needed to complete the definition of the the input primary schema.</param>
        /// <param name="referencedSchemas">This is a list of schema graphs that indicates the ECSchemas that the input primary schema references directly.</param>
        /// <param name="referencingSchemas">This is a list of schema graphs that indicates the ECSchemas that are referencing the input primary schema directly.</param>
        public SchemaGraphNode(IECSchema primarySchema, IEnumerable<IECSchema> supplementalSchemas, IEnumerable<SchemaGraphNode> referencedSchemas, IEnumerable<SchemaGraphNode> referencingSchemas)
            {
            // The referencing and referenced nodes seed the working graph so the supplemental
            // check below can find schemas already there.
            SchemaGraph dictionary = new SchemaGraph();
            foreach (SchemaGraphNode referencingSchemaGraph in referencingSchemas)
                {
                dictionary.Add(referencingSchemaGraph);
                }

            foreach (SchemaGraphNode referencedSchemaGraph in referencedSchemas)
                {
                dictionary.Add(referencedSchemaGraph);
                }
            InitializeNode(dictionary, primarySchema, supplementalSchemas, referencedSchemas, referencingSchemas, true);
            }

        /// <summary>
        /// Shared setup for every constructor; the primary schema must be set before the
        /// supplemental check, which reads it.
        /// </summary>
        void InitializeNode(SchemaGraph graph, IECSchema primarySchema, IEnumerable<IECSchema> supplementalSchemas, IEnumerable<SchemaGraphNode> referencedSchemas, IEnumerable<SchemaGraphNode> referencingSchemas, bool validateAllSupplementalsSupplied)
            {
            if (null == primarySchema)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("primarySchema"));
                }

            //ensure the graph is set up before any possible calls to AddSupplemental() or AddReferenced()
            m_primarySchema = primarySchema;
            m_isStandardSchema = StandardSchemas.IsStandardSchema(primarySchema.Name);
            m_isLonesomeSupplemental = SupplementalSchemaMetaData.IsSupplemental(primarySchema);
            // A supplemental primary with any non-null supplemental throws; a list of only nulls
            // is accepted.
            if (m_isLonesomeSupplemental && HasSupplementals(supplementalSchemas))
                {
                throw ThrowingPolicy.Apply(new Bentley.Exceptions.ProgrammerException(string.Format(CultureInfo.CurrentCulture, "The schema '{0}' is a supplemental schema but one or more schema was passed in via the 'supplementalSchemas' parameter.", primarySchema.FullName)));
                }
            m_supplementalSchemas = new List<IECSchema>();
            if (null != supplementalSchemas)
                {
                m_supplementalSchemas.AddRange(supplementalSchemas);
                }

            if (null != referencedSchemas)
                {
                // The node keeps its own graph built from the given lists, so later additions do
                // not change the caller's lists.
                m_referencedSchemas = new SchemaGraph(referencedSchemas);
                }
            else
                {
                m_referencedSchemas = new SchemaGraph();
                }

            if (null != referencingSchemas)
                {
                m_referencingSchemas = new SchemaGraph(referencingSchemas);
                }
            else
                {
                m_referencingSchemas = new SchemaGraph();
                }

            if (validateAllSupplementalsSupplied)
                {
                // Missing supplementals are sought with default options, so the locaters in the
                // options decide whether they can be found.
                ValidateAllSupplementalsSupplied(graph, new SchemaGraphCreationOptions());
                }
            }

        /// <summary>
        /// True only when the list has at least one non-null entry.
        /// </summary>
        static bool HasSupplementals(IEnumerable<IECSchema> supplementalSchemaList)
            {
            if (null == supplementalSchemaList)
                return false;
            foreach (IECSchema s in supplementalSchemaList)
                {
                if (null != s)
                    return true;
                }
            return false;
            }

        static bool NoSchemaWithSameFullName(string fullName, List<IECSchema> schemaList)
            {
            foreach (IECSchema s in schemaList)
                {
                // Names compare by exact ordinal text, so a version spelt differently counts as
                // missing.
                if (string.Equals(fullName, s.FullName))
                    return false;
                }
            return true;
            }

        /// <summary>
        /// Throws once listing every required supplemental that neither was supplied nor could be
        /// found, rather than stopping at the first.
        /// </summary>
        internal void ValidateAllSupplementalsSupplied(SchemaGraph graph, SchemaGraphCreationOptions options)
            {
            if (!PrimarySchema.IsSupplemented)
                {
                return;
                }
            bool throwException = false;
            StringBuilder errorString = new StringBuilder();
            // Found supplementals are added as the loop runs, so later names are checked against a
            // growing list.
            foreach (string suppFullName in m_primarySchema.SupplementalInformation.SupplementalSchemaNames)
                {
                if (NoSchemaWithSameFullName(suppFullName, m_supplementalSchemas))
                    {
                    // no supplemental schems supplied with this - lets really see if it's there or not by using the schema locaters (which may affect the required supplementals).
                    SchemaLocaterContext context = new SchemaLocaterContext(graph.AllSchemas, options.SchemaLocaters);
                    // only look for this very specific version.
                    IECSchema foundSchema = context.LocateSchema(suppFullName, SchemaMatchType.Exact);
                    if (null != foundSchema)
                        {
                        AddSupplementalSchemas(graph, foundSchema);
                        }
                    else
                        {
                        throwException = true;
                        // Each name is prefixed with ", " so the list reads straight after "found"
                        // in the message.
                        errorString.AppendFormat(CultureInfo.InvariantCulture, ", {0}", suppFullName);
                        }
                    }
                }
            if (throwException)
                {
                throw ThrowingPolicy.Apply(new Bentley.Exceptions.ProgrammerException(string.Format(CultureInfo.CurrentCulture, "Cannot create schema node for '{0}' because it is supplemented but not all the supplementals were provided to the factory and no SchemaLocaters were input to the factory or the input SchemaLocaters could not locate the supplementals.  The following supplemental schemas could not be found{1}.", m_primarySchema.FullName, errorString.ToString())));
                }
            }
        /// <summary>
        /// Builds a node and its referenced nodes recursively within one shared graph;
        /// supplementals are not checked here.
        /// </summary>
        internal SchemaGraphNode(IECSchema primarySchema, SchemaGraph schemaDictionary)
            {
            if (null == schemaDictionary)
                throw ThrowingPolicy.Apply(new ArgumentNullException("schemaDictionary"));

            InitializeNode(schemaDictionary, primarySchema, null, null, null, false);

            // Note that we need to add this schemaGraph to the dictionary (so that we don't recurse infinitely on ourselves during recursive reference discovery).
            if (!schemaDictionary.Contains(primarySchema))
                schemaDictionary.Add(this);

            // Add reference schemas, recursively.
            AddReferencedSchemas(schemaDictionary, primarySchema.GetReferencedSchemas());
            }

        /// <summary>
        /// Returns the existing node for a schema, or builds one, so each schema has only one node
        /// per graph.
        /// </summary>
        private static SchemaGraphNode ObtainSchemaContainer(SchemaGraph schemaDictionary, IECSchema schema)
            {
            SchemaGraphNode schemaConatiner = null;
            if (!schemaDictionary.TryGetValue(schema, out schemaConatiner))
                {
                schemaConatiner = new SchemaGraphNode(schema, schemaDictionary);
                // The new node's constructor may already have added itself, so it is added only if
                // still absent.
                if (!schemaDictionary.Contains(schema))
                    schemaDictionary.Add(schemaConatiner);
                }

            return schemaConatiner;
            }

        /// <summary>
        /// Gets all the primary and all of the supplemental schemas attached to this particular node.
        /// </summary>
        public IEnumerable<IECSchema> PrimaryAndSupplementals
            {
            // The primary always comes first, then the supplementals in the order they were added.
            get
                {
                //enumerates through the primary schema then all of the supplementals
                yield return PrimarySchema;
                foreach (var supplementalSchema in this.SupplementalSchemas)
                    {
                    yield return supplementalSchema;
                    }
                }
            }
        /// <summary>
        /// Gets or sets the primary ECSchema.
        /// </summary>
        /// <value>The primary schema.</value>
        public IECSchema PrimarySchema
            {
            [DebuggerStepThrough]
            get { return m_primarySchema; }
            set { m_primarySchema = value; }
            }

        /// <summary>
        /// Gets a value that indicates whether this instance is a standard schema (i.e. a schema that is in the 'standard' ECSchema catalog)
        /// </summary>
        /// <value><c>true</c> if this instance is standard schema, <c>false</c> if it is not.</value>
        public bool IsStandardSchema
            {
            get { return m_isStandardSchema; }
            }
            
        /// <summary>
        /// Gets a value indicating whether the PrimarySchema is a supplemental schema
        /// </summary>
        public bool IsLonesomeSupplemental
            {
            get { return m_isLonesomeSupplemental; }
            }

        /// <summary>
        /// Gets the supplemental ECSchemas (if any) to the schema represented by this graph instance.
        /// </summary>
        /// <value>The collection of supplemental ECSchemas.</value>
        /// <remarks>
        /// Supplemental ECSchemas are <strong>not</strong> actually referenced in the ECSchemaReferences section of an ECSchema, but are instead inherited from a Supplemental CustomAttribute.<br/>
        /// Note that having the supplemental schemas on the primary definitely makes things somewhat complicated for Graph node users... but ensures that the graph handles situations where
        /// a supplemental schema is referencd by a different schema than the primary.
        /// A primary schema could have multiple sets of supplemental schemas.
        /// </remarks>
        public IList<IECSchema> SupplementalSchemas
            {
            get { return m_supplementalSchemas; }
            }

        /// <summary>
        /// Gets a value indicating whether this instance of <see cref="SchemaGraphNode"/> has supplemental schema.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance of <see cref="SchemaGraphNode"/> has supplemental schema; otherwise, <c>false</c>.
        /// </value>
        public bool HasSupplementalSchema
            {
            get
                {
                return (m_supplementalSchemas.Count > 0);
                }
            }

        /// <summary>
        /// Gets container of SchemaGraphs for the ECSchemas that are referenced (directly) by this <see cref="SchemaGraphNode"/>'s <see cref="PrimarySchema"/>.
        /// </summary>
        /// <value>The SchemaGraph Dictionary of referenced ECSchema nodes.</value>
        public SchemaGraph ReferencedContainers
            {
            get { return m_referencedSchemas; }
            }

        /// <summary>
        /// Gets list of SchemaGraphs for the ECSchemas that are referenced (directly) by this <see cref="SchemaGraphNode"/>'s <see cref="PrimarySchema"/>.
        /// </summary>
        /// <value>The list of referenced ECSchema nodes.</value>
        public IList<SchemaGraphNode> ReferencedSchemas
            {
            get { return m_referencedSchemas; }
            }

        /// <summary>
        /// Gets collection of SchemaGraphs for the ECSchemas that are referencing (directly) by this <see cref="SchemaGraphNode"/>'s <see cref="PrimarySchema"/>.
        /// </summary>
        /// <value>The SchemaGraph Dictionary of referencing  ECSchema nodes.</value>
        public SchemaGraph ReferencingContainers
            {
            get { return m_referencingSchemas; }
            }

        /// <summary>
        /// Gets list of SchemaGraphs for the ECSchemas that are referencing (directly) by this <see cref="SchemaGraphNode"/>'s <see cref="PrimarySchema"/>.
        /// </summary>
        /// <value>The list of referencing ECSchema nodes.</value>
        public IList<SchemaGraphNode> ReferencingSchemas
            {
            get { return m_referencingSchemas; }
            }

        /// <summary>
        /// Internals the add referencing schema.
        /// </summary>
        /// <param name="schemaDictionary">The schema container.</param>
        /// <param name="schemas">The referencing schemas.</param>
        internal void AddReferencingSchema(SchemaGraph schemaDictionary, params IECSchema[] schemas)
            {
            // A null array is ignored; a null graph throws only when schemas were given.
            if (null == schemas) return;

            if (null == schemaDictionary)
                throw ThrowingPolicy.Apply(new ArgumentNullException("schemaDictionary"));

            foreach (IECSchema schema in schemas)
                {
                if (!ReferencingContainers.Contains(schema))
                    ReferencingContainers.Add(ObtainSchemaContainer(schemaDictionary, schema));
                }
            }

        /// <summary>
        /// Internals the add referenced schemas.
        /// </summary>
        /// <param name="schemaDictionary">The schema container.</param>
        /// <param name="schemas">The referenced schemas.</param>
        internal void AddReferencedSchemas(SchemaGraph schemaDictionary, params IECSchema[] schemas)
            {
            if (null == schemas) return;

            if (null == schemaDictionary)
                throw ThrowingPolicy.Apply(new ArgumentNullException("schemaDictionary"));

            foreach (IECSchema schema in schemas)
                {
                // Schemas already listed are skipped, so repeated calls do not add duplicate
                // edges.
                if (!ReferencedContainers.Contains(schema))
                    ReferencedContainers.Add(ObtainSchemaContainer(schemaDictionary, schema));
                }
            }

        /// <summary>
        /// Internals the add supplemental schemas.
        /// </summary>
        /// <param name="schemaDictionary">The schema container.</param>
        /// <param name="supplementalSchemas">The supplemental schemas.</param>
        internal void AddSupplementalSchemas(SchemaGraph schemaDictionary, params IECSchema[] supplementalSchemas)
            {
            if (null == supplementalSchemas) return;

            foreach (IECSchema schema in supplementalSchemas)
                {
                // A supplemental already present is skipped, so its references are not walked
                // twice.
                if (!m_supplementalSchemas.Contains(schema))
                    {
                    m_supplementalSchemas.Add(schema);
                    // Also need to add (recursively) my references to my referenced schemas - that's what supplementals do.
                    AddReferencedSchemas(schemaDictionary, schema.GetReferencedSchemas());
                    }
                }
            }
        }
    }
