/*
 * An exception type deriving from ProgrammerException, with the usual four constructors, each
 * passing its arguments straight to the base class.
 */
namespace Bentley.ECObjects.Units
{
    using System;
    using System.Runtime.Serialization;
    using Bentley.Exceptions;

    [Serializable]
    public partial class UnitsFrameworkInitializationExecption : ProgrammerException
        {
        public UnitsFrameworkInitializationExecption()
            {
            }

        public UnitsFrameworkInitializationExecption(string message)
            : base(message)
            {
            }

        /// <summary>
        /// Keeps the failure that caused this one as its InnerException.
        /// </summary>
        public UnitsFrameworkInitializationExecption(string message, Exception innerException)
            : base(message, innerException)
            {
            }

        /// <summary>
        /// Lets the [Serializable] exception be rebuilt during deserialization; the base class
        /// restores its state.
        /// </summary>
        protected UnitsFrameworkInitializationExecption(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
            {
            }
        }
}
