using System;

namespace Bentley.ECSystem.Repository
{
    /// <summary>
    /// Thrown if a repository instance fails to open, this exception is thrown.
    /// This exception is still being used.  However, it would be better to be
    /// super specific as to why the connection failed to be created.
    /// </summary>
    [System.Serializable]
    public class FailedToOpenException : Bentley.Exceptions.EnvironmentalException
        {
        /// <summary>
        /// The error code stays 0 when one of the constructors that only take a message is used.
        /// </summary>
        private RepositoryIdentifier m_repository;
        private int m_errorCode;

        /// <summary>
        /// Initializes a new instance of the FailedToOpenException class.
        /// </summary>
        public FailedToOpenException()
            {
            }

        /// <summary>
        /// Initializes a new instance of the FailedToOpenException class.
        /// </summary>
        /// <param name="message"> that describes the error. </param>
        public FailedToOpenException(string message)
            : base(message)
            {
            }

        /// <summary>
        /// Initializes a new instance of the FailedToOpenException class.
        /// </summary>
        /// <param name="message"> that describes the error. </param>
        /// <param name="innerException"> If the current exception is the a result of a previous exception, this is that the inner exception </param>
        public FailedToOpenException(string message, Exception innerException)
            : base(message, innerException)
            {
            }

        /// <summary>
        /// Initializes a new instance of the FailedToOpenException class.
        /// </summary>
        /// <param name="repository">- identifier of the repository that failed to open.</param>
        /// <param name="message"> that describes the error.</param>
        /// <param name="errorCode"> error code of the failure.</param>
        public FailedToOpenException(RepositoryIdentifier repository, string message, int errorCode)
            : base(message)
            {
            m_repository = repository;
            m_errorCode = errorCode;
            }

        /// <summary>
        /// Initializes a new instance of the FailedToOpenException class.
        /// </summary>
        /// <param name="repository">- identifier of the repository that failed to open.</param>
        /// <param name="message"> that describes the error.</param>
        /// <param name="errorCode"> error code of the failure.</param>
        /// <param name="innerException"> If the current exception is the a result of a previous exception, this is that the inner exception </param>
        public FailedToOpenException(RepositoryIdentifier repository, string message, int errorCode, Exception innerException)
            : base(message, innerException)
            {
            m_repository = repository;
            m_errorCode = errorCode;
            }

        /// <summary>
        /// This constructor is required in the case that this exception is sent across an app domain. 
        /// The seralizationInfo contains everything required to make a FailedToOpenException.
        /// </summary>
        /// <param name="serializationInfo"> - context required to reconstruct a FailedToOpenException instance.</param>
        /// <param name="streamingContext"> - context required to reconstruct data that is serialized.</param>
        protected FailedToOpenException(System.Runtime.Serialization.SerializationInfo serializationInfo,
                                                System.Runtime.Serialization.StreamingContext streamingContext)
                                                : base(serializationInfo, streamingContext)
            {
            m_repository = (RepositoryIdentifier) serializationInfo.GetValue("repository", typeof(RepositoryIdentifier));
            // The error code is read as a boxed int, and a missing key throws a
            // SerializationException.
            m_errorCode = (int)serializationInfo.GetValue("errorCode", typeof(int));
            }

        /// <summary>
        /// The identifier of the repository that failed to open.
        /// </summary>
        public RepositoryIdentifier Repository
            {
            get { return m_repository; }
            }

        /// <summary>
        /// The error code.
        /// </summary>
        public int ErrorCode
            {
            get { return m_errorCode; }
            }

        /// <summary>
        /// Using the passed in serialization information, this method writes the dependancies to the class and adds it to the serialization stream.
        /// </summary>
        /// <param name="info"> Describes the serialized stream to add this instance to.</param>
        /// <param name="context"> Streaming context information.</param>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
            // AccessDeniedException adds no extra fields, so it relies on this method and the
            // matching constructor.
            info.AddValue("errorCode", ErrorCode);
            info.AddValue("repository", Repository);
            base.GetObjectData(info, context);
            }
        }
}
