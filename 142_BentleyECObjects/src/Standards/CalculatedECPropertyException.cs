using System;
using System.Runtime.Serialization;

namespace Bentley.ECObjects.Standards
    {
    /// <summary>
    /// Represents errors that occur during during accessing EC Properties of an object.
    /// </summary>
    [Serializable()]
    public class CalculatedECPropertyException : Bentley.Exceptions.EnvironmentalException
        {
        /// <summary>
        /// Initializes a new instance of the Bentley.ECObjects.Standards.CalculatedECPropertyException class with no additional data.
        /// </summary>
        public CalculatedECPropertyException ()
            {

            }

        /// <summary>
        /// Initializes a new instance of the Bentley.ECObjects.Standards.CalculatedECPropertyException class with a specified
        /// error message.
        /// </summary>
        /// <param name="message">The string that indicates the reason for the exception.</param>
        public CalculatedECPropertyException (string message)
            : base (message)
            {

            }

        /// <summary>
        /// Initializes a new instance of the Bentley.ECObjects.Standards.CalculatedECPropertyException class with a specified
        /// error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The string that indicates the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        public CalculatedECPropertyException (string message, Exception innerException)
            : base (message, innerException)
            {

            }

        /// <summary>
        /// Initializes a new instance of the Bentley.ECObjects.Standards.CalculatedECPropertyException class with serialized data..
        /// </summary>
        /// <param name="serializationInfo">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about
        /// the exception being thrown.</param>
        /// <param name="streamingContext">The streaming context structure with the source and the destination of the serialized
        /// stream associated with the object.</param>
        protected CalculatedECPropertyException (SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base (serializationInfo, streamingContext)
            {

            }
        }
    }
