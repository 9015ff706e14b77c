using System;
using System.Data.SqlTypes;
using System.Runtime.Serialization;
using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects;
using Bentley.Exceptions;
using Bentley.Serialization;

namespace Bentley.EC.Persistence.Operations
    {
    //----------------------------------------------------------------------------------------
    /// <summary>
    /// Exceptions for Resource
    /// </summary>
    //----------------------------------------------------------------------------------------
    [Serializable]
    public class ResourceException : EnvironmentalException
        {
        // private data or field of the class
        private string m_errorCode = null;

        // Constructors
        //-------------
        public ResourceException( string errorCode, string message ) : base( message )
            {
            m_errorCode = errorCode;
            }

        /// <summary>
        /// Keeps the error code alongside the inner exception so callers can tell failures apart
        /// without parsing the message.
        /// </summary>
        public ResourceException( string errorCode, string message, System.Exception innerException ) : base( message, innerException )
            {
            m_errorCode = errorCode;
            }

        /// <summary>
        /// Constructor to create a exception with custom error message
        /// </summary>
        /// <param name="message">Custom error message to be displayed when this exception occurs</param>
        public ResourceException( string message ) : base( message )
            {
            }

        /// <summary>
        /// Constructor to create a exception with custom error message
        /// And inner exception
        /// </summary>
        /// <param name="message">Custom error message to be displayed when this exception occurs</param>
        /// <param name="innerException">Inner exception object</param>
        public ResourceException( string message, System.Exception innerException ) : base( message, innerException )
            {
            }

        /// <summary>
        /// Constructor to create a default Exceptionwith default error message.
        /// </summary>
        public ResourceException() : base( "ResourceException" )
            {
            }

        /// <summary>
        /// Constructor to create a exception with inner exception
        /// </summary>
        /// <param name="innerException">Inner exception object</param>
        public ResourceException( System.Exception innerException ) : base( null, innerException )
            {
            }

        /// <summary>
        /// Constructor used for passing serialized context and streaming context. Used for 
        /// remoting.
        /// </summary>
        /// <param name="serializationInfo"></param>
        /// <param name="streamingContext"></param>
        protected ResourceException( SerializationInfo serializationInfo, StreamingContext streamingContext ) : base( serializationInfo, streamingContext )
            {
            // Reads back the error code stored by GetObjectData under the key "errorCode"; the key
            // must match that call or a deserialized exception loses its code.
            m_errorCode = (string) serializationInfo.GetValue( "errorCode", typeof( string ) );
            }


        /// <summary>
        /// Overridden base method to get the serialization information of the object 
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public override void GetObjectData( SerializationInfo info, StreamingContext context )
            {
            // Stores the error code before the base data so a remoted copy keeps it; a null code
            // is stored as null and read back as null.
            info.AddValue( "errorCode", m_errorCode );

            // @warning - This is a must! Since this is a base implementation, you must call the
            // base method in the most derived override.
            base.GetObjectData( info, context );
            }

        /// <summary>
        /// Only the two constructors taking an errorCode, the serialization constructor and this
        /// setter ever assign the code; it is null after all other constructors.
        /// </summary>
        public string ErrorCode
            {
            get
                {
                return m_errorCode;
                }
            set
                {
                m_errorCode = value;
                }
            }
        }

    //----------------------------------------------------------------------------------------
    /// <summary>
    /// Exceptions for OperationFailed
    /// </summary>
    //----------------------------------------------------------------------------------------
    [Serializable]
    public class OperationFailedException : EnvironmentalException
        {
        /// <summary>
        /// Constructor to create a exception with custom error message
        /// </summary>
        /// <param name="message">Custom error message to be displayed when this exception occurs</param>
        public OperationFailedException( string message ) : base( message )
            {
            }

        /// <summary>
        /// Constructor to create a exception with custom error message
        /// And inner exception
        /// </summary>
        /// <param name="message">Custom error message to be displayed when this exception occurs</param>
        /// <param name="innerException">Inner exception object</param>
        public OperationFailedException( string message, System.Exception innerException ) : base( message, innerException )
            {
            }

        /// <summary>
        /// Constructor to create a default Exceptionwith default error message.
        /// </summary>
        public OperationFailedException() : base( "OperationFailedException" )
            {
            }

        /// <summary>
        /// Constructor used for passing serialized context and streaming context. Used for 
        /// remoting.
        /// </summary>
        /// <param name="serializationInfo"></param>
        /// <param name="streamingContext"></param>
        protected OperationFailedException( SerializationInfo serializationInfo, StreamingContext streamingContext ) : base( serializationInfo, streamingContext )
            {
            }
        }

    /// <summary>
    /// Named value accessor for the source repository connection.
    /// </summary>
    public class SourceRepositoryConnectionAccessor : NamedValueAccessor<SourceRepositoryConnectionAccessor, RepositoryConnection>
        {
        /// <summary>
        /// A public parameterless constructor is kept for the generic named-value accessor base.
        /// </summary>
        public SourceRepositoryConnectionAccessor()
            {
            }
        }
    }
