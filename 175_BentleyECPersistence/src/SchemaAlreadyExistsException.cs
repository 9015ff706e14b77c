using System;

using Bentley.Exceptions;

namespace Bentley.EC.Persistence
    {
    [Serializable]
    public class SchemaAlreadyExistsException : Bentley.Exceptions.EnvironmentalException
        {
        /// <summary>
        /// Holds the full name of the schema that already exists, and is carried across
        /// serialization by GetObjectData and the serialization constructor.
        /// </summary>
        private string m_existingSchemaFullName;

        public SchemaAlreadyExistsException() { }
        public SchemaAlreadyExistsException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Only this overload records the existing schema's full name; the other constructors leave
        /// ExistingSchemaFullName null.
        /// </summary>
        public SchemaAlreadyExistsException(string existingSchemaFullName)
            {
            this.m_existingSchemaFullName = existingSchemaFullName;
            }

        /// <summary>
        ///     Creates a new SchemaAlreadyExistsException instance. The constructor accepts a serialization context and information
        ///     as specified by the .NET Framework.
        /// </summary>
        /// <param name="serializationInfo">The serialization information that describes how objects are to be initialized.</param>
        /// <param name="streamingContext">The context that describes the source or destination of the serialized stream.</param>
        protected SchemaAlreadyExistsException (System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext) 
            : base (serializationInfo, streamingContext)
            {
            // Reads the value under the same key GetObjectData writes, "existingSchemaFullName";
            // renaming the key on one side only makes deserialization throw because the entry is
            // missing.
            this.m_existingSchemaFullName = (string) serializationInfo.GetValue ("existingSchemaFullName", typeof (string));
            }

        /// <summary>
        ///     Gets serialization information with all of the data needed to reconstruct an instance of the SchemaAlreadyExistsException class.
        /// </summary>
        /// <param name="info">The serialized data about the exception to be thrown.</param>
        /// <param name="context">The streaming context for the exception.</param>
        public override void GetObjectData (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
            // The field is stored by hand because the base class only serializes its own state, so
            // without this line the full name would come back null after a round trip.
            info.AddValue ("existingSchemaFullName", this.ExistingSchemaFullName);
            base.GetObjectData (info, context);
            }
        /// <summary>
        /// Gets the full name of the conflicting schema that ECDb tried to import.
        /// </summary>
        public string ExistingSchemaFullName
            {
            get { return this.m_existingSchemaFullName; }
            }
        }
    }
