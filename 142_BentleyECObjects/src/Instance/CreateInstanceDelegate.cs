using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Delegate that creates an instance of the given class.
    /// </summary>
    /// <param name="ecClass">The class of the instance to create.</param>
    /// <returns>The new instance.</returns>
    public delegate IECInstance CreateInstanceDelegate (IECClass ecClass);
    }
