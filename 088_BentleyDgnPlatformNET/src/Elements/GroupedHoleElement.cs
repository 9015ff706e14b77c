/*
 * Wraps a grouped-hole element. A static factory builds it from a native element handle, and two
 * methods return curve-path and area-fill editing views of this element through each view's
 * GetAs... helper.
 */
namespace Bentley.DgnPlatformNET.Elements
    {
    public partial class GroupedHoleElement : Type2Element
        {
        internal static unsafe Element GetGroupedHoleElement(DgnPlatform.ElementHandle* eh)
            {
            return new GroupedHoleElement(eh);
            }

        public CurvePathEdit AsCurvePathEdit()
            {
            return CurvePathEdit.GetAsCurvePathEdit(this);
            }

        public AreaFillPropertiesEdit AsAreaFillPropertiesEdit()
            {
            return AreaFillPropertiesEdit.GetAsAreaFillPropertiesEdit(this);
            }
        }
    }
