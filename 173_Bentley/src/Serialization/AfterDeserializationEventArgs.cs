using System;
using Bentley.Collections;

namespace Bentley.Serialization
	{
	/// <summary>
	/// Provides the event arguments that are supplied after an object has been deserialized.
	/// </summary>
	public class AfterDeserializationEventArgs : System.EventArgs
		{
		/// <summary>
		/// Both the XML type string and the resolved type are kept, so listeners can compare what
		/// was asked for with what was created.
		/// </summary>
		private string m_typeString;
		private Type m_type;
		/// <summary>
		/// The new object is held by reference, so changes made by a handler remain on the
		/// deserialized result.
		/// </summary>
		private object m_object;
		private IExtendedParameters m_parameters;

        /// <summary>
        /// Initializes a new instance of the <see cref="AfterDeserializationEventArgs"/> class.
        /// </summary>
        /// <param name="typeString">The type string that was specified in the XML.</param>
        /// <param name="type">The type that was created.</param>
		/// <param name="obj">The object that was just deserialized.</param>
        /// <param name="parameters">An <see cref="IExtendedParameters"/> collection in which additional named
		/// parameters can be supplied and retrieved. If no additional parameters are
		/// required, this argument may be null.</param>
		public AfterDeserializationEventArgs (string typeString, Type type, object obj, IExtendedParameters parameters)
			{
			m_typeString = typeString;
			m_type       = type;
			m_object     = obj;
			// Null is stored unchanged when no extra parameters are supplied.
			m_parameters = parameters;
			}

        /// <summary>
        /// Gets the type string that was specified in the XML.
        /// </summary>
		public string TypeString {
			get{return m_typeString;}
		}
        /// <summary>
        /// Gets the type that was created.
        /// </summary>
        public Type Type {
			get{return m_type;}
		}
        /// <summary>
        /// Gets the object that was just deserialized.
        /// </summary>
		public object Object { 
			get{return m_object;}
		}
        /// <summary>
        /// Gets the collection of additional parameters.
        /// </summary>		
		public IExtendedParameters ExtendedParameters{
			// May return null; check before reading named parameters.
			get{return m_parameters;}
			}
		}
	}
