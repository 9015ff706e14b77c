namespace Bentley.ECObjects.Lightweight
    {
    /// <summary>
    /// A lightweight container whose members are found by property name: a lightweight instance or a
    /// lightweight struct value. Its enumerator walks the members of its class.
    /// </summary>
    public interface IECLightweightNamedContainer : IECLightweightContainer
        {
        }
    }
