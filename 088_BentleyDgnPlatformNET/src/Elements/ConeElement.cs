using System.Linq;

namespace Bentley.DgnPlatformNET.Elements
    {
    /// <summary>
    /// Represents a cone element
    /// </summary>
    public partial class ConeElement : DisplayableElement
        {
        /// <summary>
        /// Cast from raw unmanaged to typed element
        /// </summary>
        /// <param name="eh">The element handle to wrap</param>
        /// <returns>Typed element</returns>
        internal static unsafe Element GetConeElement(Bentley.DgnPlatform.ElementHandle* eh)
            {
            // The handle is wrapped as given without a type check.
            return new ConeElement(eh);
            }

        /// <summary>
        /// Create a SolidPrimitiveEdit from the element
        /// </summary>
        public SolidPrimitiveEdit AsSolidPrimitive()
            {
            // Returns the result of GetAsSolidPrimitiveEdit unchanged.
            return SolidPrimitiveEdit.GetAsSolidPrimitiveEdit(this);
            }
        }
    }
