using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Units;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.Expressions;
using Bentley.Exceptions;
using Bentley.Diagnostics;
using Bentley.Collections;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Manages a calculated value by maintaining a value of type contained within an ECProperty value.
    /// </summary>
    public interface IECCalculatedStringPropertyValue : IECCalculatedPropertyValue, IECPropertyValue
        {
        /// <summary>
        /// Set the contained value as a string of the same type as this object.
        /// </summary>
        void SetInternalStringValue (string calculatedValue);
        }
    }
