using System;
using Bentley.Logging;
using System.Resources;
using Bentley.Exceptions;
using System.Runtime.Serialization;

#pragma warning disable 1591

namespace Bentley.EC.Persistence.Operations
    {
    /// <summary>
    /// Thrown when an attempt to read/write an instance of an unsupported schema is detected for the given persistence resource even
    /// though that resource already references instances of other supported schemas.
    /// </summary>
    [Serializable()]
    public class SchemaNotSupportedException : EnvironmentalException
        {
        public SchemaNotSupportedException (string message) : base(message) { }
        public SchemaNotSupportedException (string message, Exception innerException) 
            : base(message, innerException) { }
        public SchemaNotSupportedException () : base("SchemaNotSupportedException") { }

        protected SchemaNotSupportedException (SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext) { }
        }
    }
