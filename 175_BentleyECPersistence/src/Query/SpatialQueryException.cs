using System;
using System.Runtime.Serialization;

namespace Bentley.EC.Persistence.Query
{
    /// <summary>
    /// SpatialQueryException is used to identify when there was an exception in Spatial portion of the query.
    /// This type of exception is useful for data access code to let the user know to check the geometry object that was passed in.
    /// </summary>
    [Serializable]
    public class SpatialQueryException : ApplicationException
    {
        /// <summary>
        /// Constructs a new SpatialQueryException
        /// </summary>
        public
            SpatialQueryException()
            : base()
        {
        }

        /// <summary>
        /// Constructs a new SpatialQueryException
        /// </summary>
        /// <param name="message">description of exception</param>
        public
            SpatialQueryException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructs a new SpatialQueryException with an inner exception
        /// </summary>
        /// <param name="message">description of exception</param>
        /// <param name="innerException">inner exception to be stored in SpatialQueryException (see InnerException property on base Exception)</param>
        public
            SpatialQueryException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        /// <param name="serializationInfo">Information about how to deserialize class from stream</param>
        /// <param name="streamingContext">Information about sreaming context (destinationcontext)</param>
        protected
            SpatialQueryException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
