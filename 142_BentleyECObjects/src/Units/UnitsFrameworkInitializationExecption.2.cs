using System;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Units
    {
    /// <summary>
    /// Thrown when a units schema cannot be loaded or one of its classes cannot be turned into a
    /// dimension, unit or kind of quantity; wraps the underlying cause.
    /// </summary>
    [Serializable]
    public class UnitsFrameworkInitializationExecption : ProgrammerException
        {
        public UnitsFrameworkInitializationExecption () { }
        public UnitsFrameworkInitializationExecption (string message) : base(message) { }
        public UnitsFrameworkInitializationExecption (string message, Exception innerException) : base(message, innerException) { }
        protected UnitsFrameworkInitializationExecption (System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }
        }
    }
