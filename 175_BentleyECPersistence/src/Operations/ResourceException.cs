/*
 * Environmental exception for resource-related failures that can also carry an optional error
 * code, which it writes to and reads back from serialization data.
 */
using System;
using Bentley.Logging;
using System.Resources;
using Bentley.Exceptions;
using System.Runtime.Serialization;

#pragma warning disable 1591

namespace Bentley.EC.Persistence.Operations
    {
    /// <summary>
    /// An operation on a persistent resource has failed because of a resource-related error.
    /// </summary>
    [Serializable()]
    public class ResourceException : EnvironmentalException
        {
        /// <summary>
        /// Null whenever a constructor without an errorCode argument is used, until the setter
        /// assigns one.
        /// </summary>
        private string m_errorCode;

        public ResourceException (string errorCode, string message) : base(message) { m_errorCode = errorCode; }
        public ResourceException (string errorCode, string message, Exception innerException)
            : base(message, innerException) { m_errorCode = errorCode; }

        public ResourceException (string message) : base(message) { }
        public ResourceException (string message, Exception innerException)
            : base(message, innerException) { }
        public ResourceException () : base("ResourceException") { }
        /// <summary>
        /// Passes null as the message and wraps only the inner exception.
        /// </summary>
        public ResourceException (Exception innerException) : base(null, innerException) { }
        /// <summary>
        /// Reads the code back under the key errorCode; this key must match the one written in
        /// GetObjectData.
        /// </summary>
        protected ResourceException (SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext) { m_errorCode = (string)serializationInfo.GetValue("errorCode", typeof(string)); }
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
            {
            // The code is stored alongside the base data, null included.
            info.AddValue("errorCode", m_errorCode);
            base.GetObjectData(info, context);
            }
        public string ErrorCode
            {
            get { return m_errorCode; }
            set { m_errorCode = value;}
            }
        }
    }
