using Bentley.Collections;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// A value that can be represented as a byte array using a serialization context.
    /// </summary>
    public interface IECBinaryFormattableValueWithContext
        {
        /// <summary>
        /// Gets the value as a byte array.
        /// </summary>
        /// <param name="serializationContext">The serialization context.</param>
        /// <returns>The byte array.</returns>
        byte[] GetByteArrayValue (IExtendedParameters serializationContext);

        /// <summary>
        /// Sets the value from a byte array.
        /// </summary>
        /// <param name="byteArrayData">The byte array.</param>
        /// <param name="serializationContext">The serialization context.</param>
        void SetByteArrayValue (byte[] byteArrayData, IExtendedParameters serializationContext);
        }
    }
