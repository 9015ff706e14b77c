/*
 * Sets up a schema graph node from a primary schema: InitializeNode rejects a null primary,
 * records whether it is a standard or a supplemental schema, copies the supplied supplementals,
 * and builds the referenced and referencing node dictionaries. A primary schema that is itself
 * supplemental may not be given supplementals. ValidateAllSupplementalsSupplied reads the primary
 * schema and the supplementals list, so it can only run after both are set, which InitializeNode
 * does before calling it.
 */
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
    public partial class SchemaGraphNode
        {

        #region Fields
        /// <summary>
        /// Set once during initialization from the primary schema's supplemental metadata and only
        /// read through IsLonesomeSupplemental.
        /// </summary>
        private bool m_isLonesomeSupplemental;

        #endregion Fields
        #region Constructors


        private void InitializeNode(IECSchema primarySchema, IEnumerable<IECSchema> supplementalSchemas, IEnumerable<SchemaGraphNode> referencedSchemas, IEnumerable<SchemaGraphNode> referencingSchemas, bool validateAllSupplementalsSupplied)
            {
            if (primarySchema == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("primarySchema"));
            m_primarySchema = primarySchema;
            m_isStandardSchema = StandardSchemas.IsStandardSchema(primarySchema.Name);
            m_isLonesomeSupplemental = SupplementalSchemaMetaData.IsSupplemental(primarySchema);

            // HasSupplementals skips null entries, so a supplemental primary passed a list holding
            // only nulls is still accepted here.
            if (IsLonesomeSupplemental && HasSupplementals(supplementalSchemas))
                throw ThrowingPolicy.Apply(new ProgrammerException(
                        string.Format(CultureInfo.CurrentCulture, "The schema '{0}' is a supplemental schema but one or more schema was passed in via the " +
                            "'supplementalSchemas' parameter.", primarySchema.FullName)));

            // The list is always created, even when null is passed, because
            // ValidateAllSupplementalsSupplied reads its Count and contents.
            m_supplementalSchemas = new List<IECSchema>();
            if (supplementalSchemas != null)
                m_supplementalSchemas.AddRange(supplementalSchemas);

            if (validateAllSupplementalsSupplied)
                ValidateAllSupplementalsSupplied();

            // A null argument yields an empty dictionary, so the referenced and referencing fields
            // are never null after initialization.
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
        /// Returns true at the first non-null entry; a null, empty or all-null sequence returns
        /// false.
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

        internal void ValidateAllSupplementalsSupplied()
            {
            // An unsupplemented primary needs no supplementals, so validation passes regardless of
            // what was supplied.
            if (!m_primarySchema.IsSupplemented)
                return;
            // A supplemented primary with no supplied supplementals fails here, before any names
            // are compared.
            if (m_supplementalSchemas.Count == 0)
                throw ThrowingPolicy.Apply(new ProgrammerException(
                    string.Format(CultureInfo.CurrentCulture, "Cannot create schema node for '{0}' because the 'primarySchema' is supplemented but no supplementals are provided.", m_primarySchema.FullName)));

            string[] supplementalSchemaNames = m_primarySchema.SupplementalInformation.SupplementalSchemaNames;

            // Each name the primary lists must match the full name of a supplied schema; if it
            // lists two names and only the first was supplied, the loop throws on the second.
            // Supplied schemas that the primary does not list are not rejected.
            for (int i = 0; i < supplementalSchemaNames.Length; i++)
                {
                string fullSchemaNameOfSupplemental = supplementalSchemaNames[i];
                if (NoSchemaWithSameFullName(fullSchemaNameOfSupplemental, m_supplementalSchemas))
                    throw ThrowingPolicy.Apply(new ProgrammerException(
                    string.Format(CultureInfo.CurrentCulture, "Cannot create the schema node for '{0}' because the supplemental '{1}' is used in '{0}' but was not provied.",
                                                            m_primarySchema.FullName, fullSchemaNameOfSupplemental)));
                }
            }

        #endregion Constructors
        #region Properties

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

        #endregion Properties
        #region Public methods
        #region Reference methods
        #endregion Reference methods
        #endregion Public methods
        }
    }
