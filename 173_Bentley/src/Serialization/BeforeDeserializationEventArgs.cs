using System;
using System.Xml;
using Bentley.Collections;

namespace Bentley.Serialization
	{

	/// <summary>
	/// Provides the event arguments that are supplied before an object is deserialized.
	/// </summary>
	public class BeforeDeserializationEventArgs : System.EventArgs
		{
		/// <summary>
		/// The reader is shared with the caller, so a handler that moves it changes where
		/// deserialization continues.
		/// </summary>
		private XmlReader				m_reader;
		/// <summary>
		/// TypeString is kept as written in the XML and may differ from the name of the resolved
		/// Type.
		/// </summary>
		private string					m_typeString;
		private Type					m_type;
		private IExtendedParameters	m_parameters;

        /// <summary>
        /// Initializes a new instance of the <see cref="BeforeDeserializationEventArgs"/> class.
        /// </summary>
        /// <param name="reader">The current <see cref="XmlReader"/>, positioned at the start of the element that
		/// will be deserialized.</param>
		/// <param name="typeString">The type string that was specified in the XML. </param>
        /// <param name="type">The type that will be created.</param>
		/// <param name="parameters">An <see cref="IExtendedParameters"/> collection in which additional named
		/// parameters can be supplied and retrieved. If no additional parameters are
		/// required, this argument may be null.</param>
		public BeforeDeserializationEventArgs (XmlReader reader, string typeString, Type type, IExtendedParameters parameters)
			{
			m_reader     = reader;
			m_typeString = typeString;
			// No check ties type to typeString; both are stored exactly as passed.
			m_type       = type;
			// Null is accepted here and returned unchanged by ExtendedParameters.
			m_parameters = parameters;
			}
		
        /// <summary>
        /// Gets the current <see cref="XmlReader"/>, positioned at the start of the element that
        /// will be deserialized.
        /// </summary>
		public XmlReader Reader { 
			// Reading from this reader advances the shared position that the deserializer relies
			// on.
			get{return m_reader;}
		}
        /// <summary>
        /// Gets the type string that was specified in the XML for the object being deserialized.
        /// </summary>
		public string TypeString {
			get{return m_typeString;}
		}
        /// <summary>
        /// Gets the type that will be created.
        /// </summary>
        public Type Type {
			get{return m_type;}
		}
        /// <summary>
        /// Gets the collection of additional parameters.
        /// </summary>
		public IExtendedParameters ExtendedParameters{
			get{return m_parameters;}
			}
		}
	}
