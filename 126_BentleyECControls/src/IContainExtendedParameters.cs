using Bentley.Collections;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Indicates that an object contains an IExtendedParameters object.
    /// </summary>
    public interface IContainExtendedParameters
    {
        /// <summary>
        /// The IExtendedParameters object.
        /// </summary>
        IExtendedParameters ExtendedParameters { get; }
    }
}
