/*
 * Wraps native solid modelling. The static methods handle empty inputs and argument checks
 * themselves and pass the real work to PerformBooleanOperation, BooleanHelper.CreateSolids or
 * CreateOneSheetOrWire. The three Boolean methods each clear the results list first, so an early
 * return leaves it empty rather than holding earlier bodies. CreateCurveFromWires goes the other
 * way, turning a list of wire entities into a curve vector.
 */
using GeometryNET = Bentley.GeometryNET;
using DgnPlatformNET = Bentley.DgnPlatformNET;
using Common = Bentley.Geometry.Common;
using IsmSupport = Bentley.Structural.Ism.DgnRepository.Support;
using Containers = Bentley.bentley_containers;
using static DgnPlatformNativeModule;


namespace Bentley.Structural.Ism.DgnRepository.Support
{
    internal partial class SolidGeometryHelper
    {
        /// <summary>
        /// Values are explicit and out of declaration order, and the enum value is what
        /// PerformBooleanOperation is given. Reordering the members is harmless, but changing a
        /// value changes the argument passed.
        /// </summary>
        private enum BooleanOperation
        {
            SheetSubtractKeepFront  = 3,
	        SheetSubtractKeepBack   = 4,
            BodyUnion               = 0,
            BodySubtract            = 2,
            BodyIntersect           = 1,
        };

        public static unsafe bool CreateSolidIntersection(Containers::DVectorList* results, Containers::DVectorList* solids1, Containers::DVectorList* solids2)
        {
            DVectorList_clear(results);

            // Intersecting with nothing yields nothing, so an empty input returns true with empty
            // results.
            if (0 < DVectorList_size(solids1) && 0 < DVectorList_size(solids2))
            {
                return PerformBooleanOperation(results, solids1, solids2, SolidGeometryHelper.BooleanOperation.BodyIntersect);
            }
            return true;
        }

        public static unsafe bool CreateSolidDifference(Containers::DVectorList* results, Containers::DVectorList* solids1, Containers::DVectorList* solids2)
        {
            DVectorList_clear(results);

            if (0 == DVectorList_size(solids1))
            {
                return true;
            }
            // Subtracting nothing leaves solids1 as it is, so it is copied straight to results.
            if (0 == DVectorList_size(solids2))
            {
                DVectorList_copy(results, solids1);

                return true;
            }
            return PerformBooleanOperation(results, solids1, solids2, SolidGeometryHelper.BooleanOperation.BodySubtract);
        }

        public static unsafe bool CreateSectionedSolid(Containers::DVectorList* results, Containers::DVectorList* solids, Containers::DVectorList* sectionPlane, bool keepFront)
        {
            DVectorList_clear(results);

            // Exactly one section plane is required; zero or several return false, with results
            // already cleared.
            if (1 != DVectorList_size(sectionPlane))
            {
                return false;
            }

            if (0 == DVectorList_size(solids))
            {
                return true;
            }
            SolidGeometryHelper.BooleanOperation op = (keepFront) ? BooleanOperation.SheetSubtractKeepFront : BooleanOperation.SheetSubtractKeepBack;

            return PerformBooleanOperation(results, solids, sectionPlane, op);
        }

        /// <summary>
        /// Does not clear solids. A null model or geometry returns false without touching the list;
        /// otherwise toWorld is passed on by ref to BooleanHelper.CreateSolids.
        /// </summary>
        public static unsafe bool CreateBooleanSolid(Containers::DVectorList* solids, DgnPlatformNET.DgnModel dgnModel, Common::IGeometry geometry, ref GeometryNET::DTransform3d toWorld)
        {
            if (null == dgnModel)
            {
                return false;
            }
            if (null == geometry)
            {
                return false;
            }
            return IsmSupport.BooleanHelper.CreateSolids(solids, dgnModel, geometry, ref toWorld);
        }

        public static unsafe bool CreateWire(DgnElementNative* entity, DgnPlatformNET.DgnModel dgnModel, GeometryNET::CurveVector curve)
        {
            if (null == dgnModel)
            {
                return false;
            }
            if (null == curve)
            {
                return false;
            }
            // Rejects any curve vector that is neither an open nor a closed path, such as one with
            // another boundary type.
            if (!curve.IsOpenPath && !curve.IsClosedPath)
            {
                return false;
            }
            return CreateOneSheetOrWire(entity, dgnModel, curve, false);
        }

        public static unsafe GeometryNET::CurveVector CreateCurveFromWires(Containers::DVectorList* wires, bool preferClosed)
        {
            ulong count = DVectorList_size(wires);

            // count is unsigned, so this catches only an empty list, which returns null.
            if (1 > count)
            {
                return null;
            }
            // A single wire's curve is returned directly, not wrapped in a container, and may be
            // null.
            if (1 == count)
            {
                return CreateCurveFromOneWire(DVectorList_get(wires, 0), preferClosed);
            }
            // For several wires, each converted curve becomes a child of a container with no
            // boundary type. Wires that fail to convert are skipped, so the container can be
            // empty.
            GeometryNET::CurveVector results = GeometryNET::CurveVector.Create(GeometryNET.CurveVector.BoundaryType.None);

            for (ulong i = 0; i < count; i++)
            {
                GeometryNET::CurveVector curve = CreateCurveFromOneWire(DVectorList_get(wires, i), preferClosed);

                if (null != curve)
                {
                    results.Add(GeometryNET::CurvePrimitive.CreateChildCurveVectorSwapFromSource(curve));
                }
            }
            return results;
        }

    } // end class SolidGeometryHelper
}
