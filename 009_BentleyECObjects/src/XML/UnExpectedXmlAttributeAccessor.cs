using Bentley.Collections;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;


namespace Bentley.ECObjects.XML
    {
    /// <summary>
    /// Provides access to unexpected XML attributes in other ECObject classes.
    /// </summary>
    public class UnexpectedXmlAttributeAccessor : NamedValueAccessor<UnexpectedXmlAttributeAccessor, UnexpectedXmlAttributeContainer>
        {
        }

    /// <summary>
    /// This class is used to store unexpected xml attributes that have been read in, by element name.
    /// </summary>
    public class UnexpectedXmlAttributeContainer
        {
        // 1st key: Element name
        // 2nd key Attribute Name
        // value - Attribute Value
        Dictionary<string, Dictionary<string, string>> m_unknownAttributesByElementName;

        /// <summary>
        /// Keys are element names; each value maps attribute names to their values.
        /// </summary>
        internal UnexpectedXmlAttributeContainer()
            {
            m_unknownAttributesByElementName = new Dictionary<string, Dictionary<string, string>>();
            }

        internal UnexpectedXmlAttributeContainer(string elementName, Dictionary<string, string> elementAttributes)
            {
            m_unknownAttributesByElementName = new Dictionary<string, Dictionary<string, string>>();
            // Add throws if the same element name is given twice, though with a single entry that
            // cannot happen here.
            m_unknownAttributesByElementName.Add(elementName, elementAttributes);
            }

        internal Dictionary<string, string> this[string elementName]
            {
            get
                {
                // The getter throws KeyNotFoundException for an element with no stored attributes;
                // the setter adds or replaces.
                return m_unknownAttributesByElementName[elementName];
                }
            set
                {
                m_unknownAttributesByElementName[elementName] = value;
                }
            }

        /// <summary>
        /// Returns all attributes in the container by element name
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> AttributesByElementName
            {
            get
                {
                return m_unknownAttributesByElementName;
                }
            }

        /// <summary>
        /// Returns a string with the unexpected XML attributes (name -> value) for the given element
        /// </summary>
        public string ToString(string elementName)
            {
            StringBuilder builder = new StringBuilder();
            // An unknown element name gives an empty string, not an exception.
            if (m_unknownAttributesByElementName.TryGetValue(elementName, out Dictionary<string, string> unknownAttributesForElement))
                UnknownAttributesForElement(builder, elementName, "", unknownAttributesForElement);
            return builder.ToString();
            }

        private static void UnknownAttributesForElement(StringBuilder builder, string elementName, string indent, Dictionary<string,string> unknownAttributesForElement)
            {
            builder.AppendLine("Unknown attributes for element: " + elementName);
            foreach (var item in unknownAttributesForElement)
                {
                // Invariant culture keeps the text the same on every machine.
                builder.AppendFormat(CultureInfo.InvariantCulture, "{0}Name: '{1}'  Value: '{2}'", indent, item.Key, item.Value);
                builder.AppendLine();
                }
            }

        /// <summary>
        /// Returns a string with the unexpected XML attributes for the object
        /// </summary>
        public override string ToString()
            {
            StringBuilder builder = new StringBuilder();
            foreach (var item in m_unknownAttributesByElementName)
                {
                // Each element's attributes are indented four spaces under its heading line.
                UnknownAttributesForElement(builder, item.Key, "    ", item.Value);
                }
            return builder.ToString();
            }

        }
    }
