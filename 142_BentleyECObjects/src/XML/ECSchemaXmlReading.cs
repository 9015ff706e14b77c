/*
 * Turns ECSchema XML held in a stream or a string into an IECSchema by feeding the same input
 * three times, each through a fresh XmlTextReader with XmlResolver set to null, to the base
 * reader's first-pass, second-pass and custom-attribute methods, which build up the shared
 * m_schema. The stream reader rewinds to its starting position before each later pass, while the
 * string reader simply wraps the string again. After the passes succeed, both readers call
 * AddSchemaReferenceOriginalVersionMapToExtendedData and trim the schema when it supports
 * IECTrimToSize. Small accessor and container classes hold unknown XML fragments, unexpected
 * attributes and comments, and a default factory creates plain schema, class and property objects.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Globalization;

using Bentley.Collections;
using Bentley.Diagnostics;
using Bentley.Exceptions;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;

namespace Bentley.ECObjects.XML
    {

    /// <summary>
    /// This object knows how to deserialize an ECSchema from a FileStream.
    /// </summary>
    public class ECSchemaXmlStreamReader : ECSchemaXmlReader, IDisposable
        {
        /// <summary>
        /// The input stream, which this reader owns: Dispose closes it. Deserialize both reads and
        /// sets Position, so the stream must support seeking.
        /// </summary>
        Stream m_stream;

        /// <summary>
        /// Kept as fields rather than locals so Dispose can close whichever of them were created;
        /// only Deserialize creates the second and third.
        /// </summary>
        XmlTextReader m_firstPassReader;
        XmlTextReader m_secondPassReader;
        XmlTextReader m_thirdPassReader;

        /// <summary>
        /// Set once Dispose has run, so later calls to Dispose or Close do nothing.
        /// </summary>
        bool m_disposed;

        /// <summary>
        /// Creates a new object that knows how to read an ECSchema from a filestream.
        /// </summary>
        /// <param name="stream"></param>        
        public ECSchemaXmlStreamReader(Stream stream)
            {
            // Checked here, and in the other constructor, so that no later method has to test
            // m_stream for null before the reader is disposed.
            if (stream == null)
                {
                throw new ECObjectsException.ArgumentError( "CantBeNullExceptionMessage", "stream");
                }
            
            m_stream = stream;
            }

        /// <summary>
        /// Creates a new object that knows how to read an ECSchema from a filestream, using the specified IECSchemaFactory
        /// </summary>
        /// <param name="stream"></param>  
        /// <param name="factory"></param>        
        public ECSchemaXmlStreamReader(Stream stream, IECSchemaFactory factory)
            :
            base(factory)
            {
            if (stream == null)
                {
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "stream");
                }

            m_stream = stream;
            }

		/// <inheritdoc />
		public IECSchema Deserialize ()
			{
            // With a null schema, any failure is reported by the catch in the overload below
            // through the message that has no schema name.
            return Deserialize(null);
			}

        /// <inheritdoc />
		public IECSchema Deserialize (IECSchema schema)
			{
        //*******************************************************
        // The ECSchemaXmlReader has 3 Passes
        // 1. Reads all of the parts of a Schema using the classesToDeserializeInFirstPass list
        // 2. Reads all of class nodes only to process Property and Relationship Class declarations
        // 3. Reads the Custom Attribute Nodes only, linking them to their instances

            // Store the filepath of the stream we are reading from, if the stream is a FileStream
            string ecSchemaXmlFilePath = m_stream is FileStream ? ((FileStream)m_stream).Name : m_stream.ToString();

            // For a FileStream the logged text is its file name; for any other stream it is
            // whatever that stream's ToString returns.
            ECObjects.Logger.debug("ECSchemaXmlReader is reading an ECSchema from  \"" + ecSchemaXmlFilePath + "\".");

            //preserve the current position so we can get back to it for the second pass.
            long currentPos = m_stream.Position;

            // The position saved just above is where every pass starts, so XML that begins partway
            // into a larger stream, say at byte 100, is re-read from byte 100 each time rather
            // than from 0.
            m_firstPassReader = new XmlTextReader (m_stream);
            // With no resolver, the reader does not fetch external resources such as DTDs that the
            // XML refers to.
            m_firstPassReader.XmlResolver = null;

			try
				{
				// Fills m_schema, which every later step in this block reads.
				DeserializeFirstPass (m_firstPassReader, schema);

				// initialize the schema's preferred encoding with the encoding from the schema's stream object
				if (null != m_firstPassReader && null != m_firstPassReader.Encoding)
					ECSchema.SetPreferredEncoding (m_schema, m_firstPassReader.Encoding);

				// The first reader has consumed, and may have buffered ahead in, the stream, so
				// without this reset the second reader would start at the wrong place and see no
				// schema or a partial one.
				m_stream.Position = currentPos;
                m_secondPassReader = new XmlTextReader(m_stream);
                m_secondPassReader.XmlResolver = null;
                DeserializeSecondPass(m_secondPassReader);

                m_stream.Position = currentPos;
                m_thirdPassReader = new XmlTextReader(m_stream);
                m_thirdPassReader.XmlResolver = null;

                // Runs last, once the earlier passes have created the schema items that the custom
                // attributes are linked to.
                DeserializeCustomAttributes(m_thirdPassReader);							

			    // Reached only after all three passes succeed; an exception thrown here is wrapped
			    // by the catch below like any pass failure.
			    AddSchemaReferenceOriginalVersionMapToExtendedData();

				ECObjects.Logger.debug("ECSchemaXmlReader successfully read \"" + m_schema.FullName + "\" from \"" + ecSchemaXmlFilePath + "\".");				
				}
			catch (Exception e)
				{
				// This tests the schema argument, not m_schema, so a call through Deserialize()
				// always takes the else branch and reports the file path without a schema name.
				if (null != schema && null != schema.FullName)
					throw ThrowingPolicy.Apply (
						new ECObjectsException.FailedToReadSchema(schema.FullName, ecSchemaXmlFilePath, e));
				else
					{
					// The localized text is formatted with the current culture, and the file path
					// is its only argument.
					String nullSchemaName = String.Format (CultureInfo.CurrentCulture, 
                        ECObjects.GetLocalizedString ("FailedToReadSchema_NoSchemaName"),
					    ecSchemaXmlFilePath);

					throw ThrowingPolicy.Apply (
						new ECObjectsException.FailedToReadSchema (nullSchemaName, e));
					}
				}

            // Reached only on success, because every path through the catch throws.
            IECTrimToSize trimmedSchema = m_schema as IECTrimToSize;

            if (null != trimmedSchema)
                {
                trimmedSchema.TrimToSize();
                }
            
            // The same object the first pass stored in the base class's m_schema.
            return m_schema;
        	}
        /// <summary>
        /// Reads only the schema name, version, prefix, description and display label of the ECSchema in the stream
        /// (and the file name of a file stream) into schemaFileInfo. Returns false when the stream holds no ECSchema.
        /// </summary>
        public bool DeserializeSchemaAttributes (SchemaFileInfo schemaFileInfo)
            {
            // Only a FileStream has a name to record; for other streams FileName is left
            // untouched.
            FileStream fileStream = m_stream as FileStream;
            if (null != fileStream)
                schemaFileInfo.FileName = fileStream.Name;

            // Unlike Deserialize, the stream position is not saved or restored here, so a later
            // Deserialize on the same instance starts wherever this reading left the stream.
            m_firstPassReader = new XmlTextReader (m_stream);
            m_firstPassReader.XmlResolver = null;
            return DeserializeSchemaAttributes (m_firstPassReader, schemaFileInfo);
            }

        #region IDisposable Members

        /// <summary>
		/// This will close all filestream readers
        /// </summary>
        public void Dispose()
            {
            // Releases the readers and the stream through the shared Dispose(bool) path.
            Dispose(true);
            GC.SuppressFinalize(this);
            }

        protected virtual void Dispose(bool disposing)
            {
            // Each field is set to null once closed and the flag is set at the end, so a second
            // call does nothing.
            if (!m_disposed)
                {
                if (disposing)
                    {
                    if (null != m_firstPassReader)
                        {
                        m_firstPassReader.Close();
                        m_firstPassReader = null;
                        }
                    if (null != m_secondPassReader)
                        {
                        m_secondPassReader.Close();
                        m_secondPassReader = null;
                        }
                    if (null != m_thirdPassReader)
                        {
                        m_thirdPassReader.Close();
                        m_thirdPassReader = null;
                        }

                    if (null != m_stream)
                        {
                        // Closing here ends the caller's use of the stream too; after disposal, a
                        // call to Deserialize fails on the null m_stream.
                        m_stream.Close();
                        m_stream = null;
                        }
                    }
                m_disposed = true;
                }
            }

        /// <summary>
        /// Same effect as Dispose.
        /// </summary>
        public void Close()
            {
            Dispose();
            }
		#endregion
	    }


	/// <summary>
	/// This object knows how to deserialize an ECSchema from a String containing XML which confirms to the Schema.xsd.
	/// </summary>
	public class ECSchemaXmlStringReader : ECSchemaXmlReader
		{
		/// <summary>
		/// The whole XML text; since each pass wraps it in a new StringReader, no position has to
		/// be saved or reset as in the stream reader.
		/// </summary>
		string m_string;

		/// <summary>
		/// Creates a new object that knows how to read an ECSchema from a string
		/// </summary>
		/// <param name="xmlString"></param>
		public ECSchemaXmlStringReader(string xmlString)
			{
			if (null == xmlString)
				{
                throw new ECObjectsException.ArgumentError( "CantBeNullExceptionMessage", "xmlString");				
				}

			m_string = xmlString;
			}

		/// <summary>
		/// Creates a new object that knows how to read an ECSchema from a string using the specified IECSchemaFactory
		/// </summary>
		/// <param name="xmlString"></param>
		/// <param name="factory"></param>
		public ECSchemaXmlStringReader(string xmlString, IECSchemaFactory factory)
			:
			base (factory)
			{
			if (null == xmlString)
				{
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "xmlString");
				}

			m_string = xmlString;
			}

		/// <inheritdoc />
		public IECSchema Deserialize ()
			{
            return Deserialize(null);
		    }

        /// <inheritdoc />
		public IECSchema Deserialize (IECSchema schema)
			{
            // Times all three passes together; the elapsed time is logged after the using block
            // ends.
            NamedTimer namedTimer = new NamedTimer ("Deserialize ECSchema");
            
            using (NamedTimer timer = namedTimer.Start ())
                {
                XmlTextReader reader = null;

                try
                    {
                    // Each pass gets its own StringReader over the same string, so every pass
                    // reads from the first character.
                    reader = new XmlTextReader (new StringReader (m_string));
                    reader.XmlResolver = null;

                    DeserializeFirstPass(reader, schema);

                    // Closed before being replaced so that each pass's reader is released before
                    // the next is made.
                    reader.Close();
                    reader = new XmlTextReader (new StringReader (m_string));
                    reader.XmlResolver = null;
                    DeserializeSecondPass(reader);

                    reader.Close();
                    reader = new XmlTextReader (new StringReader (m_string));
                    reader.XmlResolver = null;

                    DeserializeCustomAttributes(reader);

                    reader.Close();

                    AddSchemaReferenceOriginalVersionMapToExtendedData();                   

                    IECTrimToSize trimmedSchema = m_schema as IECTrimToSize;

                    if (null != trimmedSchema)
                        {
                        trimmedSchema.TrimToSize();
                        }
                    }
                catch (Exception e)
                    {
                    // Unlike the stream reader, this tests m_schema, which the first pass sets;
                    // when it is null or has no name, the bare throw rethrows the original
                    // exception with its stack trace intact.
                    if (null != m_schema && null != m_schema.Name)
                        {
                        String exceptionMessage = String.Format (
                             ECObjects.GetLocalizedString ("ECXMLFormatErrorMessageReadingECSchema"), m_schema.FullName);

                        throw ThrowingPolicy.Apply (new ECObjectsException.ECXMLFormatError (exceptionMessage, e));
                        }
                    else
                        {
                        throw;
                        }
                    }
                }

		    // ElapsedMilliseconds divided by 1000.0 gives seconds, so 1500 ms is logged as 1.5.
		    ECObjects.Logger.debug ("Read ECSchema '" + m_schema.FullName + "' in " + (namedTimer.ElapsedMilliseconds / 1000.0) + " seconds.");
			return m_schema;
		    }
		}

    /// <summary>
    /// Named-value accessor whose value is a map from an IECSchema to a string; the class passes
    /// itself as the first type argument.
    /// </summary>
    class SchemaReferenceOriginalVersionMapAccessor :
        NamedValueAccessor<SchemaReferenceOriginalVersionMapAccessor, Dictionary<IECSchema, string>>
        {
        }

    /// <summary>
    /// Named-value accessor whose value is an UnknownXmlFragmentList.
    /// </summary>
    class UnknownCustomAttributeAccessor :
        NamedValueAccessor<UnknownCustomAttributeAccessor, UnknownXmlFragmentList>
        {
        }

    class UnknownXmlFragmentList
        {
        List<UnknownXmlFragment> m_list = new List<UnknownXmlFragment>();

        public UnknownXmlFragmentList()
            {
            }

        /// <summary>
        /// With duplicateFragments true, each fragment is copied, so the new list shares no
        /// fragment objects with fragmentList; with false, the same fragment objects are added.
        /// </summary>
        public UnknownXmlFragmentList(List<UnknownXmlFragment> fragmentList, bool duplicateFragments)
            {
            if (duplicateFragments)
                {
                m_list.AddRange (UnknownXmlFragment.CreateListOfDuplicates (fragmentList));
                }
            else
                {
                m_list.AddRange (fragmentList);
                }
            }

        /// <summary>
        /// Returns the live list, so changes made through it show up in this object; the setter
        /// replaces the list outright.
        /// </summary>
        public List<UnknownXmlFragment> List
            {
            get
                {
                return m_list;
                }
            set
                {
                m_list = value;
                }
            }
        }

    /// <summary>
    /// Holds one piece of XML text with its container key; each factory method sets exactly one of
    /// the two flags, and the private constructor leaves both flags false for any other path.
    /// </summary>
    class UnknownXmlFragment
        {
        private string m_xmlFragment;
        private string m_containerKey;
        private IECSchema m_referencedSchema;
        private bool m_isCustomAttribute;
        private bool m_isPropertyValue;

        UnknownXmlFragment ()
            { }

        /// <summary>
        /// Copies field by field; the strings are immutable and the referenced schema object is
        /// shared with the source, not cloned.
        /// </summary>
        internal UnknownXmlFragment (UnknownXmlFragment fragment)
            {
            m_xmlFragment = fragment.XmlFragment;
            m_containerKey = fragment.ContainerKey;
            m_referencedSchema = fragment.ReferencedSchema;
            m_isCustomAttribute = fragment.IsCustomAttribute;
            m_isPropertyValue = fragment.IsPropertyValue;
            }

        /// <summary>
        /// An empty sequence gives an empty list, and a null sequence throws when the foreach
        /// starts.
        /// </summary>
        internal static List<UnknownXmlFragment> CreateListOfDuplicates (IEnumerable<UnknownXmlFragment> fragmentsToDuplicate)
            {
            List <UnknownXmlFragment> newFragments = new List<UnknownXmlFragment>();
            foreach (UnknownXmlFragment fragment in fragmentsToDuplicate)
                {
                newFragments.Add (new UnknownXmlFragment (fragment));
                }
            return newFragments;
            }

        /// <summary>
        /// The only factory that sets ReferencedSchema; it also marks the fragment as a custom
        /// attribute.
        /// </summary>
        public static UnknownXmlFragment CreateCustomAttributeFragment
                    (IECSchema referencedSchema, string customAttributeContainerKey, string xmlFragment)
            {
            UnknownXmlFragment fragment = new UnknownXmlFragment();

            fragment.m_containerKey = customAttributeContainerKey;
            fragment.m_referencedSchema = referencedSchema;
            fragment.m_xmlFragment = xmlFragment;
            fragment.m_isCustomAttribute = true;

            return fragment;
            }

        /// <summary>
        /// Leaves ReferencedSchema null and marks the fragment as a property value.
        /// </summary>
        public static UnknownXmlFragment CreatePropertyValueFragment(string propertyContainerKey, string xmlFragment)
            {
            UnknownXmlFragment fragment = new UnknownXmlFragment();

            fragment.m_containerKey = propertyContainerKey;
            fragment.m_xmlFragment = xmlFragment;
            fragment.m_isPropertyValue = true;

            return fragment;
            }

        public string XmlFragment
            {
            get
                {
                return m_xmlFragment;
                }
            }

        public string ContainerKey
            {
            get
                {
                return m_containerKey;
                }
            }

        public IECSchema ReferencedSchema
            {
            get
                {
                return m_referencedSchema;
                }
            }

        public bool IsCustomAttribute
            {
            get
                {
                return m_isCustomAttribute;
                }
            }

        public bool IsPropertyValue
            {
            get
                {
                return m_isPropertyValue;
                }
            }
        }
    /// <summary>
    /// Used to store unexpected XML attributes, for round-tripping
    /// </summary>
    class UnexpectedXmlAttributeAccessor :
        NamedValueAccessor<UnexpectedXmlAttributeAccessor, UnexpectedXmlAttributeContainer>
        {
        }

    /// <summary>
    /// Used to store unexpected XML attributes, for round-tripping
    /// </summary>
    class UnexpectedXmlAttributeContainer
        {
        /// <summary>
        /// Outer key is an element name; each value is a dictionary kept for that element.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> m_unknownAttributesByElementName;

        public UnexpectedXmlAttributeContainer()
            {
            m_unknownAttributesByElementName = new Dictionary<string, Dictionary<string, string>>();
            }

        /// <summary>
        /// Stores the given dictionary itself rather than a copy, so later changes made by the
        /// caller show up here.
        /// </summary>
        public UnexpectedXmlAttributeContainer(string elementName, Dictionary<string,string> elementAttributes)
            {
            m_unknownAttributesByElementName = new Dictionary<string, Dictionary<string, string>>();
            m_unknownAttributesByElementName.Add(elementName, elementAttributes);
            }

        /// <summary>
        /// The getter throws KeyNotFoundException for an element name that was never added, while
        /// the setter adds or replaces the entry.
        /// </summary>
        public Dictionary<string, string> this[string elementName]
            {
            get
                {
                return m_unknownAttributesByElementName[elementName];
                }
            set
                {
                m_unknownAttributesByElementName[elementName] = value;
                }
            }

        /// <summary>
        /// The live dictionary, not a copy.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> AttributesByElementName
            {
            get
                {
                return m_unknownAttributesByElementName;
                }
            }
        }

    /// <summary>
    /// Used to store XML comments, for round-tripping
    /// </summary>
    class XmlCommentAccessor :
        NamedValueAccessor<XmlCommentAccessor, XmlCommentContainer>
        {
        }

    /// <summary>
    /// Used to store XML comments, for round-tripping
    /// </summary>
    class XmlCommentContainer
        {
        public const string BeforeElement = "BeforeElement";
        public const string AfterElement = "AfterElement";
        public const string InsideElementStart = "InsideElementStart";
        public const string InsideElementEnd = "InsideElementEnd";

        /// <summary>
        /// Maps an element name to its list of comment strings.
        /// </summary>
        private Dictionary<string, List<string>> m_xmlCommentsByElementName;

        public XmlCommentContainer()
            {
            m_xmlCommentsByElementName = new Dictionary<string, List<string>>();
            }

        /// <summary>
        /// Despite its name, elementAttributes is the list of comments for elementName; it is
        /// stored as given, not copied.
        /// </summary>
        public XmlCommentContainer(string elementName, List<string> elementAttributes)
            {
            m_xmlCommentsByElementName = new Dictionary<string, List<string>>();
            m_xmlCommentsByElementName.Add(elementName, elementAttributes);
            }

        /// <summary>
        /// As with the attribute container, the getter throws for an unknown element name, while
        /// the setter adds or replaces.
        /// </summary>
        public List<string> this[string elementName]
            {
            get
                {
                return m_xmlCommentsByElementName[elementName];
                }
            set
                {
                m_xmlCommentsByElementName[elementName] = value;
                }
            }

        /// <summary>
        /// The live dictionary, not a copy.
        /// </summary>
        public Dictionary<string, List<string>> CommentsByElementName
            {
            get
                {
                return m_xmlCommentsByElementName;
                }
            }
        }
    }

namespace Bentley.ECObjects.XML
{

using System;
using Bentley.ECObjects.Schema;

/// <summary>
/// Creates each object directly with its constructor; the schema and ecClass arguments are not
/// passed on, so nothing created here is added to them by this class, and all four methods are
/// virtual so a subclass can supply other types.
/// </summary>
public class ECSchemaDefaultFactory : IECSchemaFactory
    {
    /// <inheritdoc />
    public virtual IECSchema CreateSchema(string schemaName, int versionMajor, int versionMinor, string nameSpacePrefix)
        {
        return new ECSchema(schemaName, versionMajor, versionMinor, nameSpacePrefix);
        }

    /// <inheritdoc />
    public virtual IECClass CreateClass(IECSchema schema, string className, IECClass baseClass, bool isStruct)
        {
        return new ECClass(className, baseClass, isStruct);
        }

    /// <inheritdoc />
    public virtual IECRelationshipClass CreateRelationshipClass(IECSchema schema, string className, IECClass baseClass)
        {
        return new ECRelationshipClass(className, baseClass);
        }

    /// <inheritdoc />
    public virtual IECProperty CreateProperty(IECClass ecClass, string propertyName, IECType propertyType)
        {
        return new ECProperty(propertyName, propertyType);
        }
    }
}
