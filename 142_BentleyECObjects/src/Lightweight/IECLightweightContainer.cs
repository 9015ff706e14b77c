using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Lightweight
    {
    /// <summary>
    /// Interface that IECValueContainer implementations should use, if they are capable of being 
    /// instantiated from a lightweight property or the lightweight instance.
    /// </summary>
    public interface IECLightweightContainer : IECValueContainer
        {
        /// <summary>
        /// Gets the Lightweight instance that this container belongs to.
        /// </summary>
        LightweightInstance LWInstance { get; }

        /// <summary>
        /// Gets the array index to use when indexing to the next level.
        /// </summary>
        int ArrayIndex { get; }
        }
    }
