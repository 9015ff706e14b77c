using System.Linq;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET.Elements
    {
    /// <summary>
    /// Represents an Ellipse or an Arc Element
    /// </summary>
    /// <seealso cref="ArcElement"/>
    /// <seealso cref="EllipseElement"/>
    public partial class EllipticArcBaseElement : DisplayableElement
        {
        /// <summary>
        /// Create a CurvePathEdit from the element
        /// </summary>
        public CurvePathEdit AsCurvePathEdit ()
            {
            // Returns whatever CurvePathEdit.GetAsCurvePathEdit gives for this element, which may
            // be null.
            return CurvePathEdit.GetAsCurvePathEdit (this);
            }

        }
    }
