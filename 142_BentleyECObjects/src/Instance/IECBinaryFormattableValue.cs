namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// A value that can be represented as a byte array.
    /// </summary>
    public interface IECBinaryFormattableValue
        {
        /// <summary>
        /// Gets or sets the value as a byte array.
        /// </summary>
        byte[] ByteArrayValue { get; set; }
        }
    }
