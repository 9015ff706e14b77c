using System;
using Bentley.Collections;

namespace Bentley.Serialization
	{
	/// <summary>
	/// Provides the event arguments that are supplied before an object is serialized.
	/// </summary>
	public class BeforeSerializationEventArgs : System.EventArgs
		{
		/// <summary>
		/// The object is stored by reference, so listeners see and can change the same instance
		/// that is written.
		/// </summary>
		private object					m_object;
		private IExtendedParameters		m_parameters;

        /// <summary>
        /// Initializes a new instance of the <see cref="BeforeSerializationEventArgs"/> class.
        /// </summary>
        /// <param name="obj"> The object that is about to be serialized.</param>
        /// <param name="parameters">An <see cref="IExtendedParameters"/> collection in which additional named
		/// parameters can be supplied and retrieved. If no additional parameters are
		/// required, this argument may be null.</param>
		public BeforeSerializationEventArgs (object obj, IExtendedParameters parameters)
			{
			m_object     = obj;
			// Null is kept as given; handlers must check ExtendedParameters for null before using
			// it.
			m_parameters = parameters;
			}
        /// <summary>
        /// Gets the object that is about to be serialized.
        /// </summary>
		public object Object { 
			get{return m_object;}
		}
        /// <summary>
        /// Gets the collection of additional parameters.
        /// </summary>
		public IExtendedParameters ExtendedParameters{
			get{return m_parameters;}
			}
		}
	}
