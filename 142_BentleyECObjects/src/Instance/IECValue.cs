namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// The most general EC value: every <see cref="IECPropertyValue"/> is one, so a property value
    /// found on an instance can be held as an IECValue.
    /// </summary>
    public interface IECValue
        {
        }
    }
