/*
 * Static wrappers pass native dimension-edit handler and element-handle pointers straight to the
 * matching DgnPlatform.IDimensionEdit calls. Managed values are converted on the way in: a
 * DimensionStyle becomes its native pointer, and the justification enum is cast by number. Native
 * status codes are cast back to BentleyStatus. Callers must supply valid native pointers, since
 * nothing here checks them.
 */
using System;

using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET.Elements
{
    public partial class DimensionEdit : DimensionQuery
    {
        unsafe private DgnPlatform.IDimensionEdit* m_handler = null;

        public static unsafe void ApplyDimensionStyle(DgnPlatform.IDimensionEdit* handler, DgnPlatform.EditElementHandle* dimElement, DimensionStyle dimStyle, bool retainOverrides)
            {
            DgnPlatform.DimensionStyle* dimStyleP = DimensionStyle.GetNativeDimensionStyleP(dimStyle, false);
            DgnPlatform.IDimensionEdit.ApplyDimensionStyle(handler, dimElement, dimStyleP, retainOverrides);
            // Keeps the managed style reachable until the native call returns, so the garbage
            // collector cannot reclaim it while the raw pointer taken from it is still in use.
            GC.KeepAlive(dimStyle);
            }

        public static unsafe BentleyStatus SetHeight(DgnPlatform.IDimensionEdit* handler, DgnPlatform.EditElementHandle* dim, double height)
            {
            return (BentleyStatus)DgnPlatform.IDimensionEdit.SetHeight(handler, dim, height);
            }
        public static unsafe BentleyStatus SetJustification(DgnPlatform.IDimensionEdit * handler, DgnPlatform.EditElementHandle * dim, int segmentNo, DimStyleProp_Text_Justification just)
            {
            // The enum cast maps by underlying numeric value, so the managed and native
            // justification enums must keep the same value for each member.
            return (BentleyStatus)DgnPlatform.IDimensionEdit.SetJustification(handler, dim, segmentNo, (DgnPlatform.DimStyleProp_Text_Justification)just);
            }
        public static unsafe BentleyStatus SetWitnessVisibility(DgnPlatform.IDimensionEdit * handler, DgnPlatform.EditElementHandle * dim, int pointNo, bool status)
            {
            return (BentleyStatus)DgnPlatform.IDimensionEdit.SetWitnessVisibility(handler, dim, pointNo, status);
            }
        public static unsafe BentleyStatus SetWitnessUseAltSymbology(DgnPlatform.IDimensionEdit * handler, DgnPlatform.EditElementHandle * dim, int pointNo, bool status)
            {
            return (BentleyStatus)DgnPlatform.IDimensionEdit.SetWitnessUseAltSymbology(handler, dim, pointNo, status);
            }
        public static unsafe BentleyStatus DeletePoint(DgnPlatform.IDimensionEdit * handler, DgnPlatform.EditElementHandle * dim, int pointNo)
            {
            return (BentleyStatus)DgnPlatform.IDimensionEdit.DeletePoint(handler, dim, pointNo);
            }

        public static unsafe void SetAngularDimensionClockWiseSweep(DgnPlatform.IDimensionEdit* handler, DgnPlatform.EditElementHandle* dimElement, bool value)
            {
            // Unlike the setters above, this call returns no status, so the caller has no result
            // to check.
            DgnPlatform.IDimensionEdit.SetAngularDimensionClockWiseSweep(handler, dimElement, value);
            }
        }
}
