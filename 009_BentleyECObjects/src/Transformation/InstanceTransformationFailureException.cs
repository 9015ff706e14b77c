using System;
using System.Runtime.Serialization;

using Bentley.Exceptions;

namespace Bentley.ECObjects.Transformation
	{
	/// <summary>
	/// Exception class instantiated when an exception occurs while attempting to transform an ECEntityClass Mapping
	/// </summary>
	[Serializable]
	public class InstanceTransformationFailureException : UserFriendlyException
		{
		/// <summary>        
		/// Constructs a new InstanceTransformationFailureException.
		/// </summary>
		public InstanceTransformationFailureException()
			{
			}

		/// <summary>        
		/// Constructs a new InstanceTransformationFailureException with a specific failure message.
		/// </summary>
		public InstanceTransformationFailureException(string failureMessage)
			: base (failureMessage)
			{
			}

		/// <summary>        
		/// Constructs a new InstanceTransformationFailureException with a specific failure message and an inner exception
		/// </summary>
		public InstanceTransformationFailureException(string failureMessage, Exception innerException)
			: base (failureMessage, innerException)
			{
			}

		/// <summary>
		/// Constructs a new InstanceTransformationFailureException from serialization info and streaming context
		/// </summary>
		protected InstanceTransformationFailureException(SerializationInfo serializationInfo, StreamingContext streamingContext)
			: base (serializationInfo, streamingContext)
			{
			}
		}
	}
