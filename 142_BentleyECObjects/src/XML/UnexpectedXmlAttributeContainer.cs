/*
 * Maps element names to string-to-string dictionaries, so text pairs can be kept per element name.
 * The indexer and AttributesByElementName both reach the same underlying dictionary.
 */
using System.Collections.Generic;
using Bentley.ECObjects.Schema;
using System.Diagnostics.CodeAnalysis;

namespace Bentley.ECObjects.XML
    {
    [SuppressMessage ("Microsoft.Design", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification="Intentional")]
    class UnexpectedXmlAttributeContainer
        {
        Dictionary<string, Dictionary<string, string>> m_unknownAttributesByElementName;

        /// <summary>
        /// Constructs the unexpected attribute container.
        /// </summary>
        public UnexpectedXmlAttributeContainer ()
            {
            this.m_unknownAttributesByElementName = new Dictionary<string, Dictionary<string,string>> ();
            }

        /// <summary>
        /// The given dictionary is stored by reference, not copied, and a null element name makes
        /// Add throw ArgumentNullException.
        /// </summary>
        public UnexpectedXmlAttributeContainer (string elementName, Dictionary<string, string> elementAttributes)
            {
            this.m_unknownAttributesByElementName = new Dictionary<string, Dictionary<string,string>> ();
            this.m_unknownAttributesByElementName.Add (elementName, elementAttributes);
            }

        /// <summary>
        /// Retrieves attributes by element name
        /// </summary>
        public Dictionary<string, string> this [string elementName]
            {
            get { return this.m_unknownAttributesByElementName[elementName]; }
            set { this.m_unknownAttributesByElementName[elementName] = value; }
            }

        /// <summary>
        /// Exposes the live dictionary, so callers can add or remove entries directly. Unlike the
        /// indexer getter, which throws KeyNotFoundException for an absent name, it lets callers
        /// check for a key first.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> AttributesByElementName
            {
            get { return this.m_unknownAttributesByElementName; }
            }
        }
    }
