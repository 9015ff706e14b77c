using System;
using System.Collections.Generic;
using Bentley.Collections;

namespace Bentley.ECObjects.XML
    {
    /// <summary>
    /// Provides access to unexpected XML comments in other ECObject classes.
    /// </summary>
    public class XmlCommentAccessor : NamedValueAccessor<XmlCommentAccessor, XmlCommentContainer>
        {
        }

    /// <summary>
    /// This class is used to store unexpected xml comments that have been read in, by element name.
    /// </summary>
    public class XmlCommentContainer
        {
        /// <summary>
        /// Position keys: comments are stored by element name together with where they sat relative
        /// to that element.
        /// </summary>
        public const string BeforeElement = "BeforeElement";
        public const string AfterElement = "AfterElement";
        public const string InsideElementStart = "InsideElementStart";
        public const string InsideElementEnd = "InsideElementEnd";
        Dictionary<string, List<String>> m_xmlCommentsByElementName;

        internal XmlCommentContainer()
            {
            m_xmlCommentsByElementName = new Dictionary<string, List<String>>();
            }

        internal XmlCommentContainer(string elementName, List<String> elementAttributes)
            {
            m_xmlCommentsByElementName = new Dictionary<string, List<String>>();
            m_xmlCommentsByElementName.Add(elementName, elementAttributes);
            }

        internal List<String> this[string elementName]
            {
            get
                {
                // The getter throws KeyNotFoundException for an unknown name; the setter adds or
                // replaces.
                return m_xmlCommentsByElementName[elementName];
                }
            set
                {
                m_xmlCommentsByElementName[elementName] = value;
                }
            }

        /// <summary>
        /// Returns all comments in the container by element name
        /// </summary>
        public Dictionary<string, List<String>> CommentsByElementName { get { return m_xmlCommentsByElementName; } }


        }
    }
