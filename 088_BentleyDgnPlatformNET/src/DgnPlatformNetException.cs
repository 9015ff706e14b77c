/*
 * Exception type the wrapper raises for its own errors, such as using a DgnAttachment after it has
 * been invalidated.
 */
namespace Bentley.DgnPlatformNET
{
    [System.Serializable]
    public class DgnPlatformNetException : System.Exception
    {
        public DgnPlatformNetException(string message, System.Exception inner) : base (message, inner) {}
        public DgnPlatformNetException(string message) : base (message) { }
        public DgnPlatformNetException() { }
        /// <summary>
        /// Rebuilds the exception from serialized data, which the Serializable attribute needs for
        /// the type to round-trip.
        /// </summary>
        protected DgnPlatformNetException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base (info, context) { }

    }
} // end of namespace
