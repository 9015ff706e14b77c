using System;
using System.Globalization;
using System.Linq;
using System.Xml;
using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;
using Bentley.Exceptions;
using Bentley.Serialization;

namespace Bentley.EC.Persistence.Query
    {
    public class QuerySerializationClassContext : NamedValueAccessor<QuerySerializationClassContext, IECClass>
        {}

    public class QueryDeserializationSchemaContext : NamedValueAccessor<QueryDeserializationSchemaContext, object>
        {

        public static object ResolveSchemaContext (IExtendedParameters extendedParameters)
            {
            object schemaContext = null;

            // A schema context placed explicitly in the extended parameters takes precedence.
            // Otherwise one is derived from the repository connection. If neither is present, null
            // is returned.
            if (!TryGetFrom (extendedParameters, out schemaContext))
                {
                RepositoryConnection connection;
                if (RepositoryConnectionAccessor.TryGetFrom (extendedParameters, out connection))
                    schemaContext = EC.Persistence.PersistenceServiceFactory.GetService().GetSchemaContext(connection);
                }

            return schemaContext;
            }
        }

    internal class XmlHelper
        {
        internal static string LoggingNamespace = "Bentley.EC.Persistence.Query.XmlHelper";

        /// <summary>
        /// Determines whether the specified ECQuery element name is the name of an element in the ECQuery namespace for the 
        /// specified element name.
        /// </summary>
        /// <param name="reader">The reader to perform the check on.</param>
        /// <param name="elementName">Name of an ECQuery XML element.</param>
        /// <returns>
        /// 	<c>true</c> if the specified reader is element; otherwise, <c>false</c>.
        /// </returns>
        internal static bool IsElement (XmlReader reader, string elementName)
            {
            // IsStartElement calls MoveToContent first, so this can advance past whitespace. A
            // matching local name in any namespace other than ECQuery 1.0 is rejected.
            return reader.IsStartElement (elementName, ECQuery.XmlNamespace_1_0);
            }

        internal static bool IsEndOfElement (XmlReader reader, string elementName)
            {
            // Local name and namespace are checked separately, so a prefixed end tag in the
            // ECQuery namespace still matches.
            bool isEndOfElement = (XmlNodeType.EndElement == reader.NodeType)
                                  && (reader.LocalName == elementName)
                                  && (reader.NamespaceURI == ECQuery.XmlNamespace_1_0);
            
            return isEndOfElement;
            }

        /// <summary>
        /// Reads the end of the specified element.
        /// </summary>
        /// <param name="reader">The reader to perform the operation on.</param>
        /// <param name="elementName">The name of the element to read the end of.</param>
        internal static void ReadEndElement (XmlReader reader, string elementName)
            {
            // MoveToContent skips whitespace, comments and processing instructions, so the end-tag
            // check sees the real closing node.
            reader.MoveToContent();
            bool isEndOfElement = IsEndOfElement (reader, elementName);
            if (!isEndOfElement)
                {
                throw ThrowingPolicy.Apply (new XmlFormatError(string.Format(CultureInfo.InvariantCulture, "Programmer Error. Expected to be at end of {0} element.", elementName), reader));
                }

            // This runs only after the name and namespace are confirmed, so a mismatch reports the
            // expected element name instead of the reader's generic error.
            reader.ReadEndElement ();
            }

        /// <summary>
        /// Calls <see cref="XmlReader.ReadStartElement"/> and then checks to make sure the current node is not the EndElement.
        /// </summary>
        /// <param name="reader">Where to read the element from.</param>
        internal static void ReadStartElement (XmlReader reader)
            {
            // The reader must be on a start element. Its first content must be a child element:
            // text or an immediate end tag throws XmlFormatError.
            reader.ReadStartElement();
            reader.MoveToContent();

            bool isElement = reader.IsStartElement ();

            if (!isElement)
                {
                string message = "Expected to find a nested element.";
                throw ThrowingPolicy.Apply (new XmlFormatError(message, reader));
                }
            }

        /// <summary>
        /// Reads the start element and checks to see if it is empty. If it is empty, it reads the end version of the element.
        /// </summary>
        /// <param name="reader">The reader to perform the reads on.</param>
        /// <param name="XmlElementName">The name of the element to read.</param>
        /// <returns><c>true</c> if the element was empty, otherwise <c>false</c>.</returns>
        internal static bool ReadStartElementAndCheckForEnd (XmlReader reader, string XmlElementName)
            {
            // The reader must be on the start element named by XmlElementName. The method returns
            // true only when that element's end tag follows directly, and it consumes the end tag.
            // On false, the reader is left on the first content node.
            reader.ReadStartElement ();
            reader.MoveToContent ();
            
            if(IsEndOfElement(reader, XmlElementName))
                {
                ReadEndElement (reader, XmlElementName);
                return true;
                }
            return false;
            }

        /// <summary>
        /// Checks to see if the reader is on the element with the expected name. If it is not, it throws an XmlFormatError. 
        /// </summary>
        /// <param name="reader">The reader to check.</param>
        /// <param name="expectedElementName">Name of the expected element.</param>
        /// <exception cref="XmlFormatError">If Reader is not on the expected element.</exception>
        internal static void MoveToExpectedElement (XmlReader reader, string expectedElementName)
            {
            // This only checks the position and never advances past the element. The caller still
            // has to read it.
            bool isExpectedElement = reader.IsStartElement (expectedElementName, ECQuery.XmlNamespace_1_0);
            if (!isExpectedElement)
                {
                string message = string.Format(CultureInfo.InvariantCulture, "Expected to find element '{0}'. ", expectedElementName);
                throw ThrowingPolicy.Apply (new XmlFormatError(message, reader));
                }
            }
        }

    /// <summary>
    /// Describes a class to search for and whether the search is polymorphic. 
    /// </summary>
    public class SearchClass
        {
        /// <summary>
        /// The class we are searching for.
        /// </summary>
        private IECClass m_searchClass;

        /// <summary>
        /// True if the search is polymorphic. False if it isn't.
        /// </summary>
        private bool m_isPolymorphic;

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchClass"/> class.
        /// </summary>
        /// <param name="searchClass">The ECClass that is being searched for.</param>
        public SearchClass (IECClass searchClass)
            {
            // With this constructor the search is not polymorphic until IsPolymorphic is set.
            if (null == searchClass)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("searchClass"));
                }
            m_searchClass = searchClass;
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchClass"/> class.
        /// </summary>
        /// <param name="searchClass">The ECClass that is being searched for.</param>
        /// <param name="isPolymorphic">if set to <c>true</c> the search will be done polymorphically.</param>
        public SearchClass (IECClass searchClass, bool isPolymorphic)
            {
            if (null == searchClass)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("searchClass"));
                }
            m_searchClass = searchClass;
            m_isPolymorphic = isPolymorphic;
            }

        /// <summary>
        /// Gets or sets the class to search for.
        /// </summary>
        /// <value>The class to search for.</value>
        public IECClass Class
            {
            get { return m_searchClass; }
            set
                {
                // The class can never be null after construction, which Equals and GetHashCode
                // depend on.
                if (null == value)
                    {
                    throw ThrowingPolicy.Apply (new ArgumentNullException ("value"));
                    }
                m_searchClass = value;
                }
            }

        /// <summary>
        /// Gets or sets a value indicating whether the search is polymorphic.
        /// </summary>
        /// <value><c>true</c> if this instance is polymorphic; otherwise, <c>false</c>.</value>
        public bool IsPolymorphic
            {
            [System.Diagnostics.DebuggerStepThrough]
            get { return m_isPolymorphic; }
            [System.Diagnostics.DebuggerStepThrough]
            set { m_isPolymorphic = value; }
            }


        /// <summary>
        /// Determines whether the specified name is equal to the name of this search class.
        /// </summary>
        /// <param name="name">The name to check for equality.</param>
        /// <returns><c>true</c> if the two named are the same, regardless of case; otherwise <c>false</c>.</returns>
        public bool Equals (string name)
            {
            // This compares the name only and ignores the schema, so same-named classes from
            // different schemas match. A null name compares unequal to the non-null class name and
            // returns false.
            return (String.Compare (name, m_searchClass.Name, StringComparison.OrdinalIgnoreCase) == 0);
            }

        /// <summary>
        /// Determines whether the specified <see cref="Bentley.ECObjects.Schema.ECClass"/> is equal to this search class.
        /// </summary>
        /// <param name="ecClass">The ECClass to use for comparison.</param>
        /// <returns><c>true</c> if <paramref name="ecClass"/> and this search class are the same, otherwise <c>false</c>.</returns>
        public bool Equals (IECClass ecClass)
            {
            // A null class is simply unequal; only this overload tolerates null.
            if (null == ecClass)
                return false;

            // A missing schema throws rather than returning false, because the comparison depends
            // on the schema full name.
            if (null == m_searchClass.Schema)
                throw ThrowingPolicy.Apply (new ECObjects.ECObjectsException.ClassHasNoSchema (m_searchClass.Name));
            if (null == ecClass.Schema)
                throw ThrowingPolicy.Apply (new ECObjects.ECObjectsException.ClassHasNoSchema (ecClass.Name));

            return (String.Compare (m_searchClass.Schema.FullName, ecClass.Schema.FullName, StringComparison.OrdinalIgnoreCase) == 0
                        && (String.Compare (ecClass.Name, m_searchClass.Name, StringComparison.OrdinalIgnoreCase) == 0));
            }

        /// <summary>
        /// Determines whether the specified <see cref="SearchClass"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="SearchClass"/>to compare to this instance.</param>
        /// <returns>
        /// 	<c>true</c> if the specified <see cref="object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
            {     
            // The exact runtime type must match, so an instance of a type derived from SearchClass
            // never equals a plain SearchClass, and the reverse holds too.
            if (null == obj || obj.GetType() != GetType())
                return false;

            SearchClass otherSearchClass = (SearchClass)obj;

            // This calls the Equals(IECClass) overload, so two search classes match only when
            // polymorphism agrees and both schema full name and class name match, ignoring case.
            // It throws ClassHasNoSchema if either class lacks a schema.
            return ((otherSearchClass.IsPolymorphic == m_isPolymorphic) && otherSearchClass.Equals(m_searchClass));
            }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
            {
            // Only the class name is hashed, and case is ignored. Equal instances always share a
            // name under that comparison, so they get equal hashes. The schema is left out of the
            // hash.
            int hashCode = StringComparer.OrdinalIgnoreCase.GetHashCode(m_searchClass.Name);
            // The polymorphic flag adds one after scaling. A name hash h gives h*29 when the
            // search is not polymorphic and h*29+1 when it is.
            hashCode = hashCode*29 + (m_isPolymorphic ? 1 : 0);
            return hashCode;
            }
        }
    }
