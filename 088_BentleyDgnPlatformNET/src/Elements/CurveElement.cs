using System.Linq;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET.Elements
    {
    #region CurveElement
    /// <summary>
    /// Represents a Curve element
    /// </summary>
    public partial class CurveElement : DisplayableElement
        {
        /// <summary>
        /// Cast from raw unmanaged to typed element
        /// </summary>
        /// <param name="eh">The element handle to wrap</param>
        /// <returns>Typed element</returns>
        internal static unsafe Element GetCurveElement (Bentley.DgnPlatform.ElementHandle* eh)
            {
            // The handle is wrapped as given without a type check.
            return new CurveElement (eh);
            }

        /// <summary>
        /// Create a CurvePathEdit from the element
        /// </summary>
        /// <returns>Path edit if curve</returns>
        public CurvePathEdit AsCurvePathEdit ()
            {
            // The return note says a path edit is given only for a curve.
            return CurvePathEdit.GetAsCurvePathEdit (this);
            }
        }
    #endregion
    }
