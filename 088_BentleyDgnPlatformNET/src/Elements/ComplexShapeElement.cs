using System.Linq;
using Bentley.GeometryNET;
using Bentley.GeometryNET.Common;

namespace Bentley.DgnPlatformNET.Elements
    {
    /// <summary>
    /// This class supports manipulation of element types identified by ComplexShapeHdrElmHdr.
    /// </summary>
    public partial class ComplexShapeElement : ChainHeaderElement
        {
        #region Static Methods

        /// <summary>
        /// Cast from raw unmanaged to typed element
        /// </summary>
        /// <param name="eh">The element handle to wrap</param>
        /// <returns>Typed element</returns>
        internal static unsafe Element GetComplexShapeElement (Bentley.DgnPlatform.ElementHandle* eh)
            {
            // The handle is wrapped as given without a type check.
            return new ComplexShapeElement(eh);
            }

        #endregion

        #region Public methods
        /// <summary>
        /// Create a AreaFillPropertiesEdit from the element
        /// </summary>
        public AreaFillPropertiesEdit AsAreaFillPropertiesEdit ()
            {
            // Area fill is offered here, on the closed shape, and not on ComplexStringElement.
            return AreaFillPropertiesEdit.GetAsAreaFillPropertiesEdit (this);
            }
        #endregion
        }
    }
