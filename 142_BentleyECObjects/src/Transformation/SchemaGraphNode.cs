using System;
using System.Collections.Generic;
using System.Globalization;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Transformation
{
    /// <summary>
    /// A node type used to expose <see cref="Schema">ECSchemas</see> as a collection of <see cref="IECSchema">IECSchemas</see>
    /// that share a dependency.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Schema={PrimarySchema.FullName}, #Referenced:{ReferencedSchemas.Count}, #Referencing:{ReferencingSchemas.Count}, #Supplemental:{SupplementalSchemas.Count}")]
    public partial class SchemaGraphNode
    {
        /// <summary>
        /// Each node holds one primary schema. Edges are kept as two dictionaries, pointing in each
        /// direction, to other nodes.
        /// </summary>
        private IECSchema m_primarySchema;
        private List<IECSchema> m_supplementalSchemas;
        private SchemaGraphNodeDictionary m_referencedSchemas;
        private SchemaGraphNodeDictionary m_referencingSchemas;
        private bool m_isStandardSchema;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="primarySchema">The primary <see cref="Bentley.ECObjects.Schema.IECSchema"/>.</param>
        /// <exception cref="ArgumentNullException">Thrown when the <see cref="Bentley.ECObjects.Schema.IECSchema"/> is null.</exception>
        public SchemaGraphNode(IECSchema primarySchema)
        {
            // Public construction always checks that every supplemental the primary schema names
            // has been supplied.
            InitializeNode(primarySchema, null, null, null, true);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="primarySchema">The primary <see cref="Bentley.ECObjects.Schema.IECSchema"/> of this node.</param>
        /// <param name="supplementalSchemas">The collection of supplemental ECSchemas for the primary schema.  This value is optional for primary ECSchemas with no supplementals.</param>
        /// <exception cref="ArgumentNullException">Thrown when the <see cref="Bentley.ECObjects.Schema.IECSchema"/> is null.</exception>
        /// <exception cref="ProgrammerException">Thrown when the 'primarySchema' has supplementals but an insufficient number of supplementals were provided.</exception>
        public SchemaGraphNode(IECSchema primarySchema, IEnumerable<IECSchema> supplementalSchemas)
        {
            InitializeNode(primarySchema, supplementalSchemas, null, null, true);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="primarySchema">The primary <see cref="Bentley.ECObjects.Schema.IECSchema"/> of this node.</param>
        /// <param name="supplementalSchemas">The supplemental schema for the primary ECSchema, this value is optional for primary ECSchemas with no supplementals.</param>
        /// <param name="referencedSchemas">A collection of <see cref="SchemaGraphNode"/> schemas that the primary ECSchema depends on.</param>
        /// <param name="referencingSchemas">A collection of <see cref="SchemaGraphNode"/> schemas that depend on the primary ECSchema.</param>
        /// <exception cref="ArgumentNullException">Thrown when the <see cref="Bentley.ECObjects.Schema.IECSchema"/> is null.</exception>
        /// <exception cref="ProgrammerException">Thrown when the 'primarySchema' has supplementals but an insufficient number of supplementals were provided.</exception>
        public SchemaGraphNode(IECSchema primarySchema, IEnumerable<IECSchema> supplementalSchemas, IEnumerable<SchemaGraphNode> referencedSchemas, IEnumerable<SchemaGraphNode> referencingSchemas)
        {
            InitializeNode(primarySchema, supplementalSchemas, referencedSchemas, referencingSchemas, true);
        }

        /// <summary>
        /// Matching uses exact, ordinal, case-sensitive full names. A supplemental whose name
        /// differs only in case counts as missing.
        /// </summary>
        private static bool NoSchemaWithSameFullName(string fullName, List<IECSchema> schemaList)
        {
            foreach (IECSchema schema in schemaList)
            {
                if (String.Equals(fullName, schema.FullName))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Constructor used to build a container that will recursively build its referenced schemas.
        /// </summary>
        internal SchemaGraphNode(IECSchema primarySchema, ref SchemaGraphNodeDictionary schemaDictionary)
        {
            // Recursive construction skips the supplemental check, so graphs can be built from
            // referenced schemas alone.
            InitializeNode(primarySchema, null, null, null, false);

            if (schemaDictionary == null)
            {
                schemaDictionary = new SchemaGraphNodeDictionary();
            }

            // The node registers itself before it recurses into its references. A later cycle back
            // to this schema then finds this node instead of building another one.
            if (!schemaDictionary.Contains(primarySchema))
            {
                schemaDictionary.Add(this);
            }

            // Recurses depth-first through references. Each schema gets one node, kept in the
            // shared dictionary.
            AddReferencedSchemas(ref schemaDictionary, primarySchema.GetReferencedSchemas());
        }

        /// <summary>
        /// Given a containing object, returns a container for the schema.
        /// If the schema is found the container is returned.
        /// If the schema is not found, a new container is created, added to the container and then returned.
        /// </summary>
        private static SchemaGraphNode ObtainSchemaContainer(SchemaGraphNodeDictionary schemaDictionary, IECSchema schema)
        {
            SchemaGraphNode schemaNode = null;
            // The recursive constructor may already have added schemaNode. The second Contains
            // check stops it from being added twice.
            if (!schemaDictionary.TryGetValue(schema, out schemaNode))
            {
                // The dictionary is passed by reference, but the constructor never replaces it
                // because it is not null here.
                schemaNode = new SchemaGraphNode(schema, ref schemaDictionary);
                if (!schemaDictionary.Contains(schema))
                {
                    schemaDictionary.Add(schemaNode);
                }
            }
            return schemaNode;

        }

        /// <summary>
        /// Gets or sets the primary <see cref="IECSchema" /> of this <see>SchemaGraphNode</see>.
        /// </summary>
        public IECSchema PrimarySchema
        {
            get { return m_primarySchema; }
            // Does not update IsStandardSchema or revalidate the supplementals.
            set { m_primarySchema = value; }
        }

        /// <summary>
        /// Gets whether the <see cref="PrimarySchema"/> is a standard schema.
        /// </summary>
        public bool IsStandardSchema
        {
            get
            {
                return m_isStandardSchema;
            }
        }

        /// <summary>
        /// Gets the supplemental schema(s) for the <see cref="PrimarySchema"/>.
        /// </summary>
        public IList<IECSchema> SupplementalSchemas
        {
            // Returns the live list. Changes made through it affect this node directly.
            get { return m_supplementalSchemas; }
        }

        /// <summary>
        /// Gets whether this node has a supplemental schema.
        /// </summary>
        public bool HasSupplementalSchema
        {
            get
            {
                return m_supplementalSchemas.Count > 0;
            }
        }

        /// <summary>
        /// Gets the dictionary collection of <see cref="SchemaGraphNode"/> for schemas that the <see cref="PrimarySchema"/> depends on.
        /// </summary>
        public SchemaGraphNodeDictionary ReferencedContainers
        {
            get { return m_referencedSchemas; }
        }

        /// <summary>
        /// Gets the collection of <see cref="SchemaGraphNode"/> for schemas that the <see cref="PrimarySchema"/> depends on.
        /// </summary>
        public IList<SchemaGraphNode> ReferencedSchemas
        {
            // The same object as ReferencedContainers, exposed as a list.
            get { return m_referencedSchemas; }
        }

        /// <summary>
        /// Gets the dictionary collection of <see cref="SchemaGraphNode"/> schemas that depend on the <see cref="PrimarySchema" />.
        /// </summary>
        public SchemaGraphNodeDictionary ReferencingContainers
        {
            get { return m_referencingSchemas; }
        }

        /// <summary>
        /// Gets the collection of <see cref="SchemaGraphNode"/> schemas that depend on the <see cref="PrimarySchema" />.
        /// </summary>
        public IList<SchemaGraphNode> ReferencingSchemas
        {
            // The same object as ReferencingContainers, exposed as a list.
            get { return m_referencingSchemas; }
        }

        /// <summary>
        /// Method used to build a node that is referencing the current node.
        /// </summary>
        internal void AddReferencingSchema(ref SchemaGraphNodeDictionary schemaDictionary, params IECSchema[] schemas)
        {
            // A null array means there is nothing to add. A null dictionary is replaced, and the
            // replacement is visible to the caller through the ref parameter.
            if (schemas == null)
            {
                return;
            }

            if (schemaDictionary == null)
            {
                schemaDictionary = new SchemaGraphNodeDictionary();
            }

            foreach (IECSchema schema in schemas)
            {
                //If the current node does not have a referencing container for schema
                // If the schema was found, add the found container to the current node
                // If the schema was not found, create a new node and see if it needs to be added to the main node dictionary.
                //    Then add the new node to the current node referencing containers.
                if (!this.ReferencingContainers.Contains(schema))
                {                    
                     // Only a forward edge is added. The referencing node does not get a back edge
                     // to this node in its referenced list.
                     this.ReferencingContainers.Add(ObtainSchemaContainer(schemaDictionary, schema));
                }
            }
        }

        /// <summary>
        /// Method used to build a node that is referenced by the current node.
        /// </summary>
        internal void AddReferencedSchemas(ref SchemaGraphNodeDictionary schemaDictionary, params IECSchema[] schemas)
        {
            // The null handling matches AddReferencingSchema. Duplicates already in this node's
            // referenced containers are skipped.
            if (schemas == null)
            {
                return;
            }

            if (schemaDictionary == null)
            {
                schemaDictionary = new SchemaGraphNodeDictionary();
            }

            foreach (IECSchema schema in schemas)
            {
                //If the current node does not have a referenced container for schema
                // If the schema was found, add the found container to the current node
                // If the schema was not found, create a new node and see if it needs to be added to the main node dictionary.
                //    Then add the new node to the current node referenced containers.
                if (!ReferencedContainers.Contains(schema))
                {
                    // Only the forward edge is added. The referenced node's referencing list is
                    // not updated.
                    ReferencedContainers.Add(ObtainSchemaContainer(schemaDictionary, schema));
                }
            }
        }
    }
}
