using System.Collections.Generic;
using System.Xml.Serialization;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Instance.Dynamic;
using Bentley.ECObjects.Standards;

namespace Bentley.ECObjects.XML
    {
    /// <summary>
    /// Holds a piece of schema XML this version does not recognise, so it can be written back out
    /// unchanged. Each fragment is flagged as either a custom attribute or a property value.
    /// </summary>
    internal class UnknownXmlFragment
        {
        private string m_xmlFragment;
        private string m_containerKey;
        private IECSchema m_referencedSchema;
        private bool m_isCustomAttribute = false;
        private bool m_isPropertyValue = false;

        private UnknownXmlFragment () { }

        /// <summary>
        /// Copy constructor. It copies the field values, so the referenced schema object is shared
        /// with the source fragment.
        /// </summary>
        internal UnknownXmlFragment (UnknownXmlFragment fragment)
            {
            this.m_xmlFragment = fragment.XmlFragment;
            this.m_containerKey = fragment.ContainerKey;
            this.m_referencedSchema = fragment.ReferencedSchema;
            this.m_isCustomAttribute = fragment.IsCustomAttribute;
            this.m_isPropertyValue = fragment.IsPropertyValue;
            }

        /// <summary>
        /// Returns a new list holding one copy per input fragment, in the same order. An empty
        /// input gives an empty list.
        /// </summary>
        internal static List<UnknownXmlFragment> CreateListOfDuplicates (IEnumerable<UnknownXmlFragment> fragmentsToDuplicate)
            {
            List<UnknownXmlFragment> duplicates = new List<UnknownXmlFragment> ();
            foreach (UnknownXmlFragment fragment in fragmentsToDuplicate)
                duplicates.Add (new UnknownXmlFragment (fragment));
            return duplicates;
            }

        /// <summary>
        /// Creates a new <see cref="UnknownXmlFragment"/> object storing a string representation of the xml associated with a custom attributeand identifies it with referencing schema and a ClassName.PropertyName
        /// </summary>
        /// <param name="referencedSchema">The schema which defined the custom attribute</param>
        /// <param name="customAttributeContainerKey">The containing element in the form of 'ClassName' or 'ClassName.PropertyName'</param>
        /// <param name="xmlFragment">The XML unknown to the current ECSchema/version of ECObjects assembly</param>
        /// <returns>An UnknownXMLFragment object</returns>
        public static UnknownXmlFragment CreateCustomAttributeFragment (IECSchema referencedSchema, string customAttributeContainerKey, string xmlFragment)
            {
            // Only custom attribute fragments carry a referenced schema.
            UnknownXmlFragment u = new UnknownXmlFragment ();
            u.m_containerKey = customAttributeContainerKey;
            u.m_referencedSchema = referencedSchema;
            u.m_xmlFragment = xmlFragment;
            u.m_isCustomAttribute = true;

            return u;
            }

        /// <summary>
        /// Creates a new <see cref="UnknownXmlFragment"/> for custom serialization of a specified ECProperty's ECPropertyValue
        /// </summary>
        /// <remarks>
        /// The container key should be 'ClassName.PropertyName'.
        /// </remarks>
        /// <param name="propertyContainerKey">The containing element in the form of 'ClassName.PropertyName'</param>
        /// <param name="xmlFragment">The XML unknown to the current ECSchema/version of ECObjects assembly</param>
        /// <returns>An UnknownXMLFragment object</returns>
        public static UnknownXmlFragment CreatePropertyValueFragment (string propertyContainerKey, string xmlFragment)
            {
            // The referenced schema stays null here, and IsCustomAttribute stays false.
            UnknownXmlFragment u = new UnknownXmlFragment ();
            u.m_containerKey = propertyContainerKey;
            u.m_xmlFragment = xmlFragment;
            u.m_isPropertyValue = true;

            return u;
            }

        /// <summary>
        /// Gets the xml fragment value
        /// </summary>
        public string XmlFragment
            {
            get { return m_xmlFragment; }
            }

        /// <summary>
        /// Gets the container the xml fragment belongs in
        /// </summary>
        /// <remarks>
        /// The container key should be 'ClassName' or 'ClassName.PropertyName'.
        /// </remarks>
        public string ContainerKey
            {
            get { return this.m_containerKey; }
            }

        /// <summary>
        /// Gets the ECSchema that is referenced by the XML containing information about a CustomAttibute.
        /// </summary>
        /// <remarks>May be null.</remarks>
        public IECSchema ReferencedSchema
            {
            get { return m_referencedSchema; }
            }

        /// <summary>
        /// Gets whether the unknown xml fragment is identified as a custom attribute
        /// </summary>
        public bool IsCustomAttribute
            {
            get { return m_isCustomAttribute; }
            }

        /// <summary>
        /// Gets whether the unknown xml fragment is identified as an ECPropertyValue
        /// </summary>
        public bool IsPropertyValue
            {
            get { return m_isPropertyValue; }
            }
        }
    }
