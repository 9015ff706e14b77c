using System;
using Bentley.ECObjects.Instance;
using Bentley.Exceptions;
using System.Runtime.Serialization;

namespace Bentley.EC.Persistence
	{
	/// <summary>
	/// Provides a service layer for Managed ECProviders to leverage that enables them to hash instances.
	/// </summary>
    public abstract class ECResourceManager
        {
        /// <summary>
        /// Determines if the provider is hashable.
        /// </summary>
        public abstract bool IsHashable();

        /// <summary>
        /// Gets a hash of the passed in IECInstance
        /// </summary>
        /// <exception cref="HashNotSupportedException">Thrown if the provider does not support hashing</exception>
        public abstract string GetHash(IECInstance instance);
        }


	/// <summary>
	/// An exception class that is used to indicate that hashes are not supported in the installed provider for the specified ECSection.
	/// </summary>
	[Serializable]
	public class HashNotSupportedException : ProgrammerException
		{
		/// <summary>
		/// Constructor
		/// </summary>
		public HashNotSupportedException (string message) : base(message){}

		/// <summary>
		/// Constructor
		/// </summary>
        public HashNotSupportedException (string message, Exception innerException) : base(message,innerException){}

        /// <summary>
        /// Constructor
        /// </summary>
        public HashNotSupportedException(){}

        /// <summary>
        /// Constructor
        /// </summary>
        protected HashNotSupportedException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }
        }
	}
