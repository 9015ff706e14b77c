using System;
using Bentley.Collections;

namespace Bentley.Serialization
	{
	/// <summary>
	/// Provides the event arguments that are supplied after an object has been serialized.
	/// </summary>
	public class AfterSerializationEventArgs : System.EventArgs
		{
		/// <summary>
		/// Holds the same reference that was serialized; no copy is taken.
		/// </summary>
		private object m_object;
		private IExtendedParameters m_parameters;

        /// <summary>
        /// Initializes a new instance of the <see cref="AfterSerializationEventArgs"/> class.
        /// </summary>
        /// <param name="obj">The object that has just been serialized.</param>
        /// <param name="parameters">An <see cref="IExtendedParameters"/> collection in which additional named
		/// parameters can be supplied and retrieved. If no additional parameters are
		/// required, this argument may be null.</param>
		public AfterSerializationEventArgs (object obj, IExtendedParameters parameters)
			{
			m_object     = obj;
			// Null is stored unchanged when no extra parameters are needed, so readers of
			// ExtendedParameters must allow for null.
			m_parameters = parameters;
			}
		
        /// <summary>
        /// Gets the object that has just been serialized.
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
