using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using System.Globalization;
using Bentley.Exceptions;
using System.Diagnostics;

using Bentley.ECObjects;

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// A <see cref="IECSchema"/> container that lists a schema and references to other schemas it's associated with.
    /// </summary>
    [DebuggerDisplay("Schema={PrimarySchema.FullName}, #Referenced:{ReferencedSchemas.Count}, #Referencing:{ReferencingSchemas.Count}, #Supplemental:{SupplementalSchemas.Count}")]
    public class SchemaGraphNode
        {
        #region Fields
        private IECSchema m_primarySchema;
        private List<IECSchema> m_supplementalSchemas;
        private SchemaGraphNodeDictionary m_referencedSchemas;
        private SchemaGraphNodeDictionary m_referencingSchemas;

        /// <summary>
        /// Both flags are computed once from the primary schema when the node is initialized and
        /// are not updated if PrimarySchema is later replaced.
        /// </summary>
        private bool m_isStandardSchema;
        private bool m_isLonesomeSupplemental;
        #endregion Fields

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SchemaGraphNode"/> class.
        /// </summary>
        /// <param name="primarySchema">The primary schema.</param>
        public SchemaGraphNode(
            IECSchema primarySchema)
            {
            InitializeNode(primarySchema, null, null, null, true);
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="SchemaGraphNode"/> class.
        /// </summary>
        /// <param name="primarySchema">The primary schema.</param>
        /// <param name="supplementalSchemas">The supplemental schemas.</param>
        public SchemaGraphNode(
            IECSchema primarySchema,
            IEnumerable<IECSchema> supplementalSchemas)
            {
            InitializeNode(primarySchema, supplementalSchemas, null, null, true);
            }
        /// <summary>
        /// Initializes a new instance of the <see cref="SchemaGraphNode"/> class.
        /// </summary>
        /// <param name="primarySchema">The primary schema.</param>
        /// <param name="supplementalSchemas">The supplemental schemas.</param>
        /// <param name="referencedSchemas">The referenced schemas.</param>
        /// <param name="referencingSchemas">The referencing schemas.</param>
        public SchemaGraphNode(
            IECSchema primarySchema,
            IEnumerable<IECSchema> supplementalSchemas,
            IEnumerable<SchemaGraphNode> referencedSchemas,
            IEnumerable<SchemaGraphNode> referencingSchemas)
            {
            InitializeNode(primarySchema, supplementalSchemas, referencedSchemas, referencingSchemas, true);
            }


        /// <summary>
        /// The validation flag is false only on the internal path that builds nodes for referenced
        /// schemas, where no supplementals are supplied.
        /// </summary>
        private void InitializeNode(IECSchema primarySchema, IEnumerable<IECSchema> supplementalSchemas, IEnumerable<SchemaGraphNode> referencedSchemas, IEnumerable<SchemaGraphNode> referencingSchemas, bool validateAllSupplementalsSupplied)
            {
            if (primarySchema == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("primarySchema"));
            m_primarySchema = primarySchema;
            // Only the schema name is checked here, not the version.
            m_isStandardSchema = StandardSchemas.IsStandardSchema(primarySchema.Name);
            m_isLonesomeSupplemental = SupplementalSchemaMetaData.IsSupplemental(primarySchema);

            // A schema that is itself a supplemental may not have supplementals. Null entries are
            // ignored, so a list holding only nulls passes.
            if (IsLonesomeSupplemental && HasSupplementals(supplementalSchemas))
                throw ThrowingPolicy.Apply(new ProgrammerException(
                        string.Format(CultureInfo.CurrentCulture, "The schema '{0}' is a supplemental schema but one or more schema was passed in via the " +
                            "'supplementalSchemas' parameter.", primarySchema.FullName)));

            // A new list is always made, so the caller's sequence is copied and
            // HasSupplementalSchema reads false when none are given.
            m_supplementalSchemas = new List<IECSchema>();
            if (supplementalSchemas != null)
                m_supplementalSchemas.AddRange(supplementalSchemas);

            // This runs after the list is filled, because the check reads m_supplementalSchemas.
            if (validateAllSupplementalsSupplied)
                ValidateAllSupplementalsSupplied();

            if (referencedSchemas != null)
                m_referencedSchemas = new SchemaGraphNodeDictionary(referencedSchemas);
            else
                m_referencedSchemas = new SchemaGraphNodeDictionary();

            if (referencingSchemas != null)
                m_referencingSchemas = new SchemaGraphNodeDictionary(referencingSchemas);
            else
                m_referencingSchemas = new SchemaGraphNodeDictionary();
            }

        /// <summary>
        /// True only when the sequence holds at least one non-null entry; a null or empty sequence
        /// gives false.
        /// </summary>
        static private bool HasSupplementals(IEnumerable<IECSchema> supplementalSchemaList)
            {
            if (supplementalSchemaList == null)
                return false;
            foreach (var supplementalSchema in supplementalSchemaList)
                {
                if (supplementalSchema != null)
                    {
                    return true;
                    }
                }
            return false;
            }

        /// <summary>
        /// Plain ordinal, case-sensitive comparison of full names.
        /// </summary>
        static private bool NoSchemaWithSameFullName(string fullName, List<IECSchema> schemaList)
            {
            foreach (var schema in schemaList)
                {
                // A null entry in the list throws here when its FullName is read.
                if (string.Equals(fullName, schema.FullName))
                    return false;
                }
            return true;
            }

        internal void ValidateAllSupplementalsSupplied()
            {
            // A primary schema that is not supplemented needs nothing supplied.
            if (!m_primarySchema.IsSupplemented)
                return;
            // Supplemented but given an empty list is rejected before the names are compared one
            // by one.
            if (m_supplementalSchemas.Count == 0)
                throw ThrowingPolicy.Apply(new ProgrammerException(
                    string.Format(CultureInfo.CurrentCulture, "Cannot create schema node for '{0}' because the 'primarySchema' is supplemented but no supplementals are provided.", m_primarySchema.FullName)));

            string[] supplementalSchemaNames = m_primarySchema.SupplementalInformation.SupplementalSchemaNames;

            // Every supplemental name recorded in the primary schema must match the full name of
            // one supplied schema; extra supplied schemas are allowed.
            for (int i = 0; i < supplementalSchemaNames.Length; i++)
                {
                string fullSchemaNameOfSupplemental = supplementalSchemaNames[i];
                if (NoSchemaWithSameFullName(fullSchemaNameOfSupplemental, m_supplementalSchemas))
                    throw ThrowingPolicy.Apply(new ProgrammerException(
                    string.Format(CultureInfo.CurrentCulture, "Cannot create the schema node for '{0}' because the supplemental '{1}' is used in '{0}' but was not provied.",
                                                            m_primarySchema.FullName, fullSchemaNameOfSupplemental)));
                }
            }

        /// <summary>
        /// Builds a node and, through ObtainSchemaContainer, nodes for every schema it references,
        /// sharing a single dictionary so that each schema gets at most one node.
        /// </summary>
        internal SchemaGraphNode(IECSchema primarySchema, ref SchemaGraphNodeDictionary schemaDictionary)
            {
            InitializeNode(primarySchema, null, null, null, false);

            if (schemaDictionary == null)
                schemaDictionary = new SchemaGraphNodeDictionary();

            // The node registers itself before its references are walked, so a reference cycle
            // finds the node already present and stops instead of recursing forever.
            if (!schemaDictionary.Contains(primarySchema))
                schemaDictionary.Add(this);

            // Only referenced schemas are filled in here; referencing links are added separately
            // through AddReferencingSchema.
            AddReferencedSchemas(ref schemaDictionary, primarySchema.GetReferencedSchemas());
            }

        static private SchemaGraphNode ObtainSchemaContainer(SchemaGraphNodeDictionary schemaDictionary, IECSchema schema)
            {
            SchemaGraphNode container = null;

            // Creates a node only when the schema is not yet in the dictionary. The constructor
            // normally adds it itself; the second Contains check keeps the node from being added
            // twice.
            if (!schemaDictionary.TryGetValue(schema, out container))
                {
                container = new SchemaGraphNode(schema, ref schemaDictionary);

                if (!schemaDictionary.Contains(schema))
                    schemaDictionary.Add(container);
                }
            return container;
            }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the primary <see cref="IECSchema"/>.
        /// </summary>
        /// <value>
        /// The schema.
        /// </value>
        public IECSchema PrimarySchema
            {
            get { return m_primarySchema; }
            // Setting this does not recompute IsStandardSchema, IsLonesomeSupplemental or the
            // supplemental list.
            set { m_primarySchema = value; }
            }

        /// <summary>
        /// Gets a value indicating whether this schema is a standard ec schema.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is ec schema; otherwise, <c>false</c>.
        /// </value>
        public bool IsStandardSchema
            {
            get
                {
                return m_isStandardSchema;
                }
            }

        /// <summary>
        /// Gets a value indicating whether this schema is a stand alone supplemental schema, and not a schema that is itself supplemented.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is a standalone supplemental schema; otherwise, <c>false</c>.
        /// </value>
        public bool IsLonesomeSupplemental
            {
            get { return m_isLonesomeSupplemental; }
            }

        /// <summary>
        /// Gets the supplemental schemas.
        /// </summary>
        /// <value>
        /// The supplemental schemas.
        /// </value>
        public IList<IECSchema> SupplementalSchemas
            {
            get { return m_supplementalSchemas; }
            }

        /// <summary>
        /// Gets a value indicating whether this instance has supplemental schema.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has supplemental schema; otherwise, <c>false</c>.
        /// </value>
        public bool HasSupplementalSchema
            {
            get { return m_supplementalSchemas.Count > 0; }
            }

        /// <summary>
        /// Gets the referenced containers.
        /// </summary>
        /// <value>
        /// The referenced containers.
        /// </value>
        public SchemaGraphNodeDictionary ReferencedContainers
            {
            get { return m_referencedSchemas; }
            }

        /// <summary>
        /// Gets the referenced schemas.
        /// </summary>
        /// <value>
        /// The referenced schemas.
        /// </value>
        public IList<SchemaGraphNode> ReferencedSchemas
            {
            // Returns the same dictionary as ReferencedContainers viewed as a list, so changes
            // made through either are seen by both.
            get { return m_referencedSchemas; }
            }

        /// <summary>
        /// Gets the contexts/schemas that reference this schema.
        /// </summary>
        /// <value>
        /// The referencing contexts.
        /// </value>
        public SchemaGraphNodeDictionary ReferencingContainers
            {
            get { return m_referencingSchemas; }
            }

        /// <summary>
        /// Gets the contexts/schemas that reference this schema.
        /// </summary>
        /// <value>
        /// The referencing contexts.
        /// </value>
        public IList<SchemaGraphNode> ReferencingSchemas
            {
            get { return m_referencingSchemas; }
            }
        #endregion Properties

        #region Public methods

        #region Reference methods
        /// <summary>
        /// A null array does nothing; a schema already linked is skipped, so calling this twice
        /// with the same schema adds one entry. Nodes for new schemas are taken from or added to
        /// the shared dictionary.
        /// </summary>
        internal void AddReferencingSchema(ref SchemaGraphNodeDictionary schemaDictionary, params IECSchema[] schemas)
            {
            if (schemas == null)
                return;

            if (schemaDictionary == null)
                schemaDictionary = new SchemaGraphNodeDictionary();

            foreach (IECSchema schema in schemas)
                {
                if (!ReferencingContainers.Contains(schema))
                    ReferencingContainers.Add(ObtainSchemaContainer(schemaDictionary, schema));
                }
            }

        /// <summary>
        /// Same rules as AddReferencingSchema, applied to the referenced side; a null dictionary is
        /// replaced by a new one and handed back through the ref parameter.
        /// </summary>
        internal void AddReferencedSchemas(ref SchemaGraphNodeDictionary schemaDictionary, params IECSchema[] schemas)
            {
            if (schemas == null)
                return;

            if (schemaDictionary == null)
                schemaDictionary = new SchemaGraphNodeDictionary();

            foreach (IECSchema schema in schemas)
                {
                if (!ReferencedContainers.Contains(schema))
                    ReferencedContainers.Add(ObtainSchemaContainer(schemaDictionary, schema));
                }
            }
        #endregion Reference methods
        #endregion Public methods
        }
    }
