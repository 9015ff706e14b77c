/*
 * Maps element names to lists of comment strings. The indexer and CommentsByElementName both reach
 * the same underlying dictionary.
 */
using System.Collections.Generic;
using Bentley.ECObjects.Schema;
using System.Diagnostics.CodeAnalysis;

namespace Bentley.ECObjects.XML
    {
    [SuppressMessage ("Microsoft.Design", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification="Intentional")]
    class XmlCommentContainer
        {
        /// <summary>
        /// These are public string constants whose values match their names, and the container
        /// itself accepts any string as a key.
        /// </summary>
        public const string BeforeElement = "BeforeElement";
        public const string AfterElement = "AfterElement";
        public const string InsideElementStart = "InsideElementStart";
        public const string InsideElementEnd = "InsideElementEnd";

        Dictionary<string, List<string>> m_xmlCommentsByElementName;

        /// <summary>
        /// Constructs the xml comment container.
        /// </summary>
        public XmlCommentContainer ()
            {
            this.m_xmlCommentsByElementName = new Dictionary<string, List<string>>();
            }

        /// <summary>
        /// The list is stored by reference, not copied, and a null element name makes Add throw
        /// ArgumentNullException.
        /// </summary>
        public XmlCommentContainer (string elementName, List<string> elementAttributes)
            {
            this.m_xmlCommentsByElementName = new Dictionary<string, List<string>>();
            this.m_xmlCommentsByElementName.Add (elementName, elementAttributes);
            }

        /// <summary>
        /// Retrieves comments by element name
        /// </summary>
        public List<string> this [string elementName]
            {
            get { return this.m_xmlCommentsByElementName[elementName]; }
            set { this.m_xmlCommentsByElementName[elementName] = value; }
            }

        /// <summary>
        /// Exposes the live dictionary. The indexer getter throws KeyNotFoundException for an
        /// absent name, while its setter adds or replaces the list.
        /// </summary>
        public Dictionary<string, List<string>> CommentsByElementName
            {
            get { return this.m_xmlCommentsByElementName; }
            }
        }
    }
