using System;
using System.Runtime.Serialization;
using Bentley.Exceptions;

namespace Bentley.EC.Persistence
{
    /// <summary>
    /// Exception that is thrown when an instance is compared to a baseline which does not exist because there is no baseline specified in the user info of the PersistenceTraveler. 
    /// 
    /// This usually happens because PersistenceTraveler.ShowAllChangeSetElements is not enabled.     
    /// </summary>
    [Serializable]
    public class BaselineNotEnabledException : Bentley.Exceptions.ProgrammerException
        {
        /// <summary>
        /// Initializes a new instance of the BaselineNotEnabledException class.
        /// </summary>
        public BaselineNotEnabledException ()
            { }

        /// <summary>
        /// Initializes a new instance of the BaselineNotEnabledException class, setting additional message information.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public BaselineNotEnabledException (string message)
            : base (message)
            { }
        /// <summary>
        /// Initializes a new instance of the BaselineNotEnabledException class, setting additional message and inner exception information.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The inner exception.</param>
        public BaselineNotEnabledException (string message, Exception innerException)
            : base (message, innerException)
            { }
        /// <summary>
        /// Initializes a new instance of the BaselineNotEnabledException class with serialized data.
        /// </summary>
        /// <param name="serializationInfo">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="streamingContext">The StreamingContext that contains contextual information about the source or destination.</param>
        protected BaselineNotEnabledException (SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base (serializationInfo, streamingContext)
            { }

        }
    }
