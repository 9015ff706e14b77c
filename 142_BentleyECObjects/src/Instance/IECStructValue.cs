namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// A struct property value: a property value that is itself a named container of the member
    /// values its struct class defines, addressed by access strings relative to the struct.
    /// </summary>
    public interface IECStructValue : IECPropertyValue, IECNamedValueContainer
        {
        }
    }
