namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// A primitive property value that holds common geometry (<see cref="IECGeometryPropertyValueProvider.GeometryValue"/>).
    /// </summary>
    public interface IECGeometryValue : IECPropertyValue, IECGeometryPropertyValueProvider
        {
        }
    }
