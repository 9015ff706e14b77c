using System;
using System.Security;
using System.Security.Permissions;
using System.Runtime.Serialization;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Units
    {
    /// <summary>
    /// Exception used when the Unit Framework is badly initialized.
    /// </summary>
    [Serializable]
    public class UnitsFrameworkInitializationException : ProgrammerException
        {
        /// <summary>
        /// Constructor
        /// </summary>
        public UnitsFrameworkInitializationException ()
            {
            }

        /// <summary>
        /// Constructor
        /// </summary>
        public UnitsFrameworkInitializationException (string message) : base (message)
            {
            }

        /// <summary>
        /// Constructor
        /// </summary>
        public UnitsFrameworkInitializationException (string message, Exception innerException) : base (message, innerException)
            {
            }

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        protected UnitsFrameworkInitializationException (SerializationInfo serializationInfo, StreamingContext streamingContext) : base (serializationInfo, streamingContext)
            {
            }
        }
    }
