using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Transformation;
using SchemaGraphNode = Bentley.ECObjects.Transformation.SchemaGraphNode;
using Bentley.Exceptions;

namespace Bentley.EC.ClassEditor
    {
    /// <summary>
    /// The schemas edited through one class editor connection: primary schemas and the supplemental schemas that
    /// supplement them. It lives in the connection's session under <see cref="SessionKey"/>; the MetaSchema instances
    /// that the class editor plug-in serves are made from it, and committed changes are written back into it.
    /// </summary>
    public class ECClassEditorWorkspace
        {
        /// <summary>The key of the workspace in the session of a class editor connection.</summary>
        public const string SessionKey = "ECClassEditorWorkspaceKey";

        private readonly List<IECSchema> m_schemas = new List<IECSchema> ();
        // supplemental schema -> the primary schema it supplements (by reference, so renames keep the link)
        private readonly Dictionary<IECSchema, IECSchema> m_primaryOfSupplemental = new Dictionary<IECSchema, IECSchema> (ReferenceComparer.Instance);

        /// <summary>
        /// Creates a workspace holding the primary and supplemental schemas of the graph.
        /// </summary>
        public ECClassEditorWorkspace (SchemaGraphNodeDictionary schemaGraph)
            {
            if (null == schemaGraph)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("schemaGraph"));

            foreach (SchemaGraphNode node in schemaGraph)
                {
                if (!m_schemas.Contains (node.PrimarySchema, ReferenceComparer.Instance))
                    m_schemas.Add (node.PrimarySchema);
                foreach (IECSchema supplemental in node.SupplementalSchemas)
                    {
                    if (!m_schemas.Contains (supplemental, ReferenceComparer.Instance))
                        m_schemas.Add (supplemental);
                    m_primaryOfSupplemental[supplemental] = node.PrimarySchema;
                    }
                }
            }

        /// <summary>
        /// Every schema of the workspace, primary and supplemental.
        /// </summary>
        public IEnumerable<IECSchema> AllSchemas
            {
            get { return new List<IECSchema> (m_schemas); }
            }

        /// <summary>
        /// The schema of the workspace with the given full name, primary or supplemental, or null.
        /// </summary>
        public IECSchema GetSchemaFromWholeList (string schemaFullName)
            {
            return m_schemas.FirstOrDefault (schema => schema.FullName == schemaFullName);
            }

        /// <summary>
        /// Adds a primary schema to the workspace.
        /// </summary>
        public void AddNewNormalSchema (IECSchema schema)
            {
            if (null == schema)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("schema"));
            if (null != GetSchemaFromWholeList (schema.FullName))
                throw ThrowingPolicy.Apply (new ProgrammerException (string.Format (CultureInfo.CurrentCulture, "The schema '{0}' is already in the workspace.", schema.FullName)));
            m_schemas.Add (schema);
            }

        /// <summary>
        /// Creates an empty schema and adds it to the workspace. Fails, with the reason, when the name is not a valid
        /// EC name or a schema of that full name is already there.
        /// </summary>
        public bool TryCreateAndAddNewSchema (string schemaName, int versionMajor, int versionMinor, string namespacePrefix, string displayLabel, string description, out IECSchema newSchema, out string failureMessage)
            {
            newSchema = null;
            if (!ECNameValidation.IsValid (schemaName))
                {
                failureMessage = string.Format (CultureInfo.CurrentCulture, "'{0}' is not a valid schema name.", schemaName);
                return false;
                }
            if (null != GetSchemaFromWholeList (ECObjects.ECObjects.FormatFullSchemaName (schemaName, versionMajor, versionMinor)))
                {
                failureMessage = string.Format (CultureInfo.CurrentCulture, "A schema named '{0}' with version {1}.{2} is already in the workspace.", schemaName, versionMajor, versionMinor);
                return false;
                }

            newSchema = new ECSchema (schemaName, versionMajor, versionMinor, namespacePrefix);
            if (!string.IsNullOrEmpty (displayLabel))
                newSchema.DisplayLabel = displayLabel;
            newSchema.Description = description;
            m_schemas.Add (newSchema);
            failureMessage = null;
            return true;
            }

        /// <summary>
        /// Adds supplemental schemas to the workspace as supplementing the given primary schema, and supplements it.
        /// </summary>
        public void AddSupplementalsToSchema (string primarySchemaFullName, params IECSchema[] supplementalSchemas)
            {
            IECSchema primary = GetSchemaFromWholeList (primarySchemaFullName);
            if (null == primary)
                throw ThrowingPolicy.Apply (new ECObjectsException.SchemaNotFound (primarySchemaFullName));

            Unsupplement ();
            foreach (IECSchema supplemental in supplementalSchemas)
                {
                if (!m_schemas.Contains (supplemental, ReferenceComparer.Instance))
                    m_schemas.Add (supplemental);
                m_primaryOfSupplemental[supplemental] = primary;
                }
            Resupplement ();
            }

        /// <summary>The primary schema that a supplemental schema of the workspace supplements, or null.</summary>
        internal IECSchema GetPrimary (IECSchema supplementalSchema)
            {
            IECSchema primary;
            return m_primaryOfSupplemental.TryGetValue (supplementalSchema, out primary) ? primary : null;
            }

        /// <summary>The supplemental schemas of a primary schema of the workspace.</summary>
        internal List<IECSchema> GetSupplementals (IECSchema primarySchema)
            {
            return m_primaryOfSupplemental.Where (pair => object.ReferenceEquals (pair.Value, primarySchema)).Select (pair => pair.Key).ToList ();
            }

        /// <summary>Removes a schema (and its link to a primary or its supplementals) from the workspace.</summary>
        internal void RemoveSchema (IECSchema schema)
            {
            m_schemas.Remove (schema);
            m_primaryOfSupplemental.Remove (schema);
            foreach (IECSchema supplemental in GetSupplementals (schema))
                m_primaryOfSupplemental.Remove (supplemental);
            }

        /// <summary>
        /// Takes the supplemental custom attributes off the supplemented schemas, so every container shows only its own
        /// custom attributes while the workspace is read or changed.
        /// </summary>
        internal void Unsupplement ()
            {
            foreach (IECSchema primary in m_primaryOfSupplemental.Values.Distinct (ReferenceComparer.Instance))
                {
                if (!primary.IsSupplemented)
                    continue;
                UnsupplementContainer (primary);
                foreach (IECClass ecClass in primary.GetClasses ())
                    {
                    UnsupplementContainer (ecClass);
                    foreach (IECProperty property in ecClass)
                        UnsupplementContainer (property);
                    }
                primary.IsSupplemented = false;
                primary.SetSupplementalInfo (null);
                }
            }

        /// <summary>
        /// Supplements every primary schema that has supplementals with them again.
        /// </summary>
        internal void Resupplement ()
            {
            foreach (IECSchema primary in m_primaryOfSupplemental.Values.Distinct (ReferenceComparer.Instance).ToList ())
                {
                IECSchema supplemented = primary;
                new SupplementedSchemaBuilder ().UpdateSchema (ref supplemented, GetSupplementals (primary), null);
                }
            }

        private static void UnsupplementContainer (object container)
            {
            IECSupplementableCustomAttributeContainer supplementable = container as IECSupplementableCustomAttributeContainer;
            if (null != supplementable)
                supplementable.UnsupplementContainer ();
            }

        /// <summary>Compares schemas by reference, since a schema's name and version change while it is edited.</summary>
        private sealed class ReferenceComparer : IEqualityComparer<IECSchema>
            {
            internal static readonly ReferenceComparer Instance = new ReferenceComparer ();
            public bool Equals (IECSchema x, IECSchema y) { return object.ReferenceEquals (x, y); }
            public int GetHashCode (IECSchema obj) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode (obj); }
            }
        }
    }
