using System.Linq;
using Bentley.GeometryNET;
using Bentley.GeometryNET.Common;

namespace Bentley.DgnPlatformNET.Elements
    {
    /// <summary>
    /// This class supports manipulation of element types identified
    /// by ComplexStringHdrElmHdr.
    /// </summary>
    public partial class ComplexStringElement : ChainHeaderElement
        {
        #region Static Methods

        /// <summary>
        /// Cast from raw unmanaged to typed element
        /// </summary>
        /// <param name="eh">The element handle to wrap</param>
        /// <returns>Typed element</returns>
        internal static unsafe Element GetComplexStringElement (Bentley.DgnPlatform.ElementHandle* eh)
            {
            // The handle is wrapped as given without a type check.
            return new ComplexStringElement(eh);
            }

        #endregion
        }
    }
