using System;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Units
    {
    /// <summary>
    /// Thrown when a UnitsFramework contains inconsistent data
    /// </summary>
    [Serializable]
    public class MalformedUnitException : ProgrammerException
        {
        /// <summary>
        /// Default constructor
        /// </summary>
        public MalformedUnitException ()
            {
            }

        /// <summary>
        /// Constructor
        /// </summary>
        public MalformedUnitException (string message) : base (message)
            {
            }

        /// <summary>
        /// Constructor
        /// </summary>
        public MalformedUnitException (string message, params Object[] args) : base (message, args)
            {
            }

        /// <summary>
        /// Constructor
        /// </summary>
        public MalformedUnitException (string message, Exception innerException) : base (message, innerException)
            {
            }

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        protected MalformedUnitException (SerializationInfo serializationInfo, StreamingContext streamingContext) : base (serializationInfo, streamingContext)
            {
            }
        }
    }
