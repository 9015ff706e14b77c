using System.Linq;
using Bentley.DgnPlatformNET;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET.Elements
    {
    /// <summary>
    /// Represents an Ellipse element
    /// </summary>
    public partial class EllipseElement : EllipticArcBaseElement
        {
        /// <summary>
        /// Cast from raw unmanaged to typed element
        /// </summary>
        /// <param name="eh">The element handle to wrap</param>
        /// <returns>Typed element</returns>
        internal static unsafe Element GetEllipseElement (Bentley.DgnPlatform.ElementHandle* eh)
            {
            // Wraps the handle without copying or validating it; the caller must pass a handle
            // that really is an ellipse.
            return new EllipseElement (eh);
            }

        /// <summary>
        /// Create an AreaFillPropertiesEdit from the element
        /// </summary>
        /// <returns>An AreaFillPropertiesEdit or null</returns>
        public AreaFillPropertiesEdit AsAreaFillPropertiesEdit ()
            {
            // May return null, as the return note states.
            return AreaFillPropertiesEdit.GetAsAreaFillPropertiesEdit (this);
            }
        }

    /// <summary>
    /// Represents an Arc element
    /// </summary>
    public partial class ArcElement : EllipticArcBaseElement
        {
        /// <summary>
        /// Cast from raw unmanaged to typed element
        /// </summary>
        /// <param name="eh">The element handle to wrap</param>
        /// <returns>Typed element</returns>
        internal static unsafe Element GetArcElement (Bentley.DgnPlatform.ElementHandle* eh)
            {
            // Wraps the handle without copying or validating it; the caller must pass a handle
            // that really is an arc.
            return new ArcElement (eh);
            }
        }
    }
