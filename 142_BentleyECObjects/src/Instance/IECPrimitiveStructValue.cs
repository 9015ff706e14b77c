using System.Security.Permissions;
using System.Xml.Serialization;

using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Common behavior for primitive struct values
    /// </summary>
    public interface IECPrimitiveStructValue
        {
        /// <summary>
        /// Gets the value member with the specified name.
        /// </summary>
        /// <value>The value.</value>
        IECPropertyValue this[string accessString] { get; }
        }
    }
