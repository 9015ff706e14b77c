/*
 * Carries the options for ECInstance JSON conversion as plain get/set properties with no
 * validation: the reference-preservation mode, indentation, a geometry factory, a default schema
 * and an untyped schema context.
 */
namespace Bentley.ECObjects.Json
{
    using Bentley.Collections;
    using Bentley.ECObjects.Instance;
    using Bentley.ECObjects.Schema;
    using Bentley.ECObjects.XML;
    using Bentley.Geometry.Common;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    public class ECJsonConverterSettings
        {
        private PreserveReferencesHandling m_preserveReferencesHandling;
        /// <summary>
        /// Indentation defaults to on, while the other fields start at their type defaults: null,
        /// or None for PreserveReferencesHandling.
        /// </summary>
        private bool m_indented = true;
        private AbstractFactory m_geometryFactory;
        private IECSchema m_defaultSchema;
        /// <summary>
        /// Typed as object, so any context can be stored; nothing here checks its type.
        /// </summary>
        private object m_schemaContext;

        public PreserveReferencesHandling PreserveReferencesHandling
            {
            get { return m_preserveReferencesHandling; }
            set
                {
                m_preserveReferencesHandling = value;
                }
            }

        public bool Indented
            {
            get { return m_indented; }
            set { m_indented = value; }
            }

        public AbstractFactory GeometryFactory
            {
            get { return m_geometryFactory; }
            set { m_geometryFactory = value; }
            }

        public IECSchema DefaultSchema
            {
            get { return m_defaultSchema; }
            set { m_defaultSchema = value; }
            }

        public object SchemaContext
            {
            get { return m_schemaContext; }
            set { m_schemaContext = value; }
            }
        }
    }
