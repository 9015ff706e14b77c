using System;

using Bentley.Exceptions;

namespace Bentley.ECSystem.Repository
{
    /// <summary>
    /// This exception should be thrown when trying to open a repository that you do not have correct privileges to.
    /// </summary>
    [System.Serializable]
    public class AccessDeniedException : FailedToOpenException
        {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the AccessDeniedException class.
        /// </summary>
        public AccessDeniedException()
            {
            }

        /// <summary>
        /// Initializes a new instance of the AccessDeniedException class.
        /// </summary>
        /// <param name="message"> that describes the error. </param>
        public AccessDeniedException(string message)
            : base(message)
            {
            }

        /// <summary>
        /// Initializes a new instance of the AccessDeniedException class.
        /// </summary>
        /// <param name="message"> that describes the error. </param>
        /// <param name="innerException"> If the current exception is the a result of a previous exception, this is that the inner exception </param>
        public AccessDeniedException(string message, Exception innerException)
            : base(message, innerException)
            {
            }

        /// <summary>
        /// Initializes a new instance of the AccessDeniedException class.
        /// </summary>
        /// <param name="repository">- identifier of the repository that was unable to be accessed. </param>
        /// <param name="message"> that describes the error. </param>
        /// <param name="errorCode"> error code of the failure. </param>
        public AccessDeniedException(RepositoryIdentifier repository, string message, int errorCode)
            : base(repository, message, errorCode)
            {
            // Only the constructors that take a repository set the Category. The message-only
            // constructors keep whatever category the base class gives.
            this.Category = ExceptionCategory.Environment;
            }

        /// <summary>
        /// Initializes a new instance of the AccessDeniedException class.
        /// </summary>
        /// <param name="repository">- identifier of the repository that was unable to be accessed.</param>
        /// <param name="message"> that describes the error.</param>
        /// <param name="errorCode">error code of the failure. </param>
        /// <param name="innerException"> If the current exception is the a result of a previous exception, this is that the inner exception </param>
        public AccessDeniedException(RepositoryIdentifier repository, string message, int errorCode, Exception innerException)
            : base(repository, message, errorCode, innerException)
            {
            this.Category = ExceptionCategory.Environment;
            }
        #endregion

        /// <summary>
        /// This constructor is required in the case that this exception is sent across an app domain. 
        /// The seralizationInfo contains everything required to make an AccessDeniedException.
        /// </summary>
        /// <param name="serializationInfo"> - context required to reconstruct an AccessDeniedException instance.</param>
        /// <param name="streamingContext"> - context required to reconstruct data that is serialized.</param>
        protected AccessDeniedException(System.Runtime.Serialization.SerializationInfo serializationInfo,
                                      System.Runtime.Serialization.StreamingContext streamingContext)
                                      : base(serializationInfo, streamingContext)
        {
        }
        }
}
