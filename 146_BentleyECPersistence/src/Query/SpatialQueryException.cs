using System;
using System.Runtime.Serialization;

namespace Bentley.EC.Persistence.Query
   {
   /// <summary>
   /// Indicates an unknown or unexpected error occurred while performing a spatial query operation.
   /// </summary>
   [Serializable]
   public class SpatialQueryException : ApplicationException
      {
      /// <summary>
      /// Default constructor.
      /// </summary>  
      public SpatialQueryException() : base() { }

      /// <summary>
      /// Constructor to set the information message.
      /// </summary>
      /// <param name="message">An informational message</param>
      public SpatialQueryException(string message) : base(message) { }

      /// <summary>
      /// Constructor to set the information message and an inner exception.
      /// </summary>
      /// <param name="message">An informational message</param>
      /// <param name="innerException"> Caught exception which resulted in the throw of this exception. </param>
      public SpatialQueryException(string message, Exception innerException) : base(message, innerException) { }

      /// <summary>
      /// Serializable constructor.
      /// </summary>
      /// <param name="serializationInfo"> Required parameter for serialization. </param>
      /// <param name="streamingContext"> Required parameter for serialization. </param>
      protected SpatialQueryException(SerializationInfo serializationInfo, StreamingContext streamingContext)
         : base(serializationInfo, streamingContext)
         {
         }

      }
}
