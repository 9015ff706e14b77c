/*
 * Static helpers for surface member regions: they convert a nullable offset thickness to and from
 * a one-element list, validate thickness and offset values, build boundary and centroid polygons,
 * and bring a region's boundary, R axis and bending behavior into a standard or matching form.
 * Most geometry helpers read region.PlanarBoundary, return null or do nothing when it is missing,
 * and assign any changed curve back to the region. Reversing orientation also negates Offset and
 * swaps Top and Bottom placement. MatchBoundaryOrientation and
 * PutBoundaryOrientationInStandardForm both reverse through ReverseBoundaryOrientation, so these
 * three properties change together.
 */
using System;
using System.Collections.Generic;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp {
    /// <summary>A collection of common and complex calculations for IsmSurfaceMemberRegion.</summary>
    public static class IsmSurfaceMemberRegionCalcs {

        /// <summary>
        /// A present value becomes a one-element list, and a missing value yields null rather than
        /// an empty list.
        /// </summary>
        public static IList<double> LegacyGetOffsetThickness(System.Nullable<double> value) {
            if (!value.HasValue) {
                return null;
            }
            return new List<double>(new[] { value.Value });
        }


        /// <summary>
        /// Does the reverse of LegacyGetOffsetThickness: a null or empty list passes null to the
        /// setter, otherwise only the first element is kept and any further elements are ignored.
        /// </summary>
        public static void LegacySetOffsetThickness(IList<double> value, Action<System.Nullable<double>> setter) {
            if (value == null || value.Count == 0) {
                setter(null);
            } else {
                setter(value[0]);
            }
        }


        /// <summary>
        /// Returns how many thicknesses to move from one placement surface to the other, adding
        /// +0.5 from Top or -0.5 from Bottom, then -0.5 to Top or +0.5 to Bottom. For example, Top
        /// to Middle gives 0.5, Top to Bottom gives 1.0 and Bottom to Top gives -1.0. An
        /// unrecognized placement on either side gives 0.
        /// </summary>
        public static double CalcOffsetFactor(IsmPlacementSurface fromPlacement, IsmPlacementSurface toPlacement) {
            double sum = 0;
            switch (fromPlacement) {
                case IsmPlacementSurface.Middle: sum += 0; break;
                case IsmPlacementSurface.Top: sum += 0.5; break;
                case IsmPlacementSurface.Bottom: sum += -0.5; break;
                default: return 0;
            }
            switch (toPlacement) {
                case IsmPlacementSurface.Middle: sum += 0; break;
                case IsmPlacementSurface.Top: sum += -0.5; break;
                case IsmPlacementSurface.Bottom: sum += 0.5; break;
                default: return 0;
            }
            return sum;
        }


        /// <summary>
        /// A null value is accepted, and a value of zero or below raises an invalid-argument error
        /// through IsmExceptionHelper.
        /// </summary>
        public static void ValidateThickness(IsmObject ismObject, string propertyName, object propertyValue) {
            if (propertyValue == null) return;
            var value = (System.Nullable<double>) propertyValue;
            if (!value.HasValue) IsmExceptionHelper.ThrowArgumentInvalid(propertyName, "must be a double");
            if (value.Value <= 0) IsmExceptionHelper.ThrowArgumentInvalid(propertyName, "must be greater than zero");
        }

        /// <summary>
        /// A null value is accepted, and any double passes, including zero and negative offsets.
        /// </summary>
        public static void ValidateOffset(IsmObject ismObject, string propertyName, object propertyValue) {
            if (propertyValue == null) return;
            var value = (System.Nullable<double>) propertyValue;
            if (!value.HasValue) IsmExceptionHelper.ThrowArgumentInvalid(propertyName, "must be a double");
        }

        /// <summary>
        /// The boundary's default polyline is treated as closed. The result is null when the region
        /// has no boundary.
        /// </summary>
        public static IsmPolygon3D CalcBoundaryPolygon(IsmSurfaceMemberRegion region) {
            var boundary = region.PlanarBoundary;
            if (boundary == null) return null;
            var polyline = boundary.ToDefaultPolyline();
            return new IsmPolygon3D(polyline, IsmPolygonCreationFlags.ConsiderPolylineClosed);
        }

        /// <summary>
        /// Moves the boundary polyline along the fitted plane's normal onto the middle surface by
        /// distance = offset + factor * thickness. For example, Top placement with thickness 0.2
        /// and offset 0.1 gives factor 0.5 and distance 0.1 + 0.1 = 0.2. A missing thickness or
        /// offset counts as 0, and a missing placement counts as Middle.
        /// </summary>
        public static IsmPolygon3D CalcCentroidPolygon(IsmSurfaceMemberRegion region) {
            var boundary = region.PlanarBoundary;
            if (boundary == null) return null;
            var polyline = boundary.ToDefaultPolyline();
            double thickness = region.Thickness.GetValueOrDefault(0);
            double offset = region.Offset.GetValueOrDefault(0);
            var placementSurface = region.PlacementSurface.GetValueOrDefault(IsmPlacementSurface.Middle);
            double factor = CalcOffsetFactor(placementSurface, IsmPlacementSurface.Middle);
            double distance = offset + factor * thickness;
            var plane = IsmPlane3D.FitToCurve(polyline);
            // When no plane can be fitted, there is no normal to shift along, so the whole result
            // is null.
            if (plane == null) return null;
            var shift = plane.Normal.Times(distance);
            polyline = polyline.Offset(shift);
            return new IsmPolygon3D(polyline, IsmPolygonCreationFlags.ConsiderPolylineClosed);
        }


        /// <summary>
        /// Copies the shadow's bending behavior only when this region has none, or when this region
        /// has LongitudinalMembraneAndOrthogonalShear and the shadow has
        /// OrthogonalMembraneAndLongitudinalShear. It returns true only when it writes. A null
        /// shadow or a shadow without a value returns false.
        /// </summary>
        public static bool CopyCompatibleShadowBendingBehavior(IsmSurfaceMemberRegion thisRegion, IsmSurfaceMemberRegion shadowRegion) {
            if (shadowRegion == null) return false;
            var shadowBendingBehavior = shadowRegion.BendingBehavior;
            if (!shadowBendingBehavior.HasValue) return false;
            var thisBendingBehavior = thisRegion.BendingBehavior;
            if (!thisBendingBehavior.HasValue) {
                thisRegion.BendingBehavior = shadowBendingBehavior;
                return true;
            }
            if (thisBendingBehavior == IsmSurfaceMemberBendingBehavior.LongitudinalMembraneAndOrthogonalShear && shadowBendingBehavior == IsmSurfaceMemberBendingBehavior.OrthogonalMembraneAndLongitudinalShear) {
                thisRegion.BendingBehavior = shadowBendingBehavior;
                return true;
            }
            return false;
        }


        /// <summary>
        /// Both boundaries must be IsmPolyline3D with equal point counts, otherwise the method
        /// returns false. It returns true both when the order is already aligned and when it
        /// rotates this boundary to match.
        /// </summary>
        public static bool CopyShadowBoundaryPointOrderAndAdjustAll(IsmSurfaceMemberRegion thisRegion, IsmSurfaceMemberRegion shadowRegion) {
            if (shadowRegion == null) return false;
            var thisPolyline = thisRegion.PlanarBoundary as IsmPolyline3D;
            var shadowPolyline = shadowRegion.PlanarBoundary as IsmPolyline3D;
            if (thisPolyline == null || shadowPolyline == null) return false;
            int thisPointsCount = thisPolyline.PointCount;
            if (thisPointsCount != shadowPolyline.PointCount) return false;

            // The closing point is removed before the shift is computed, so the repeated end point
            // is not matched. The shift is applied to the open list, which is closed again before
            // it is stored.
            var thisUnclosed = thisPolyline.Unclosed();
            var shadowUnclosed = shadowPolyline.Unclosed();
            int bestShift = thisUnclosed.BestPointShiftToMatch(shadowUnclosed);
            // A zero shift means the points are already aligned, so the boundary is not rewritten.
            if (bestShift == 0) return true;

            thisUnclosed = thisUnclosed.ShiftedBy(bestShift);

            thisRegion.PlanarBoundary = thisUnclosed.Closed();
            return true;
        }


        public static void MatchBoundaryOrientation(IsmSurfaceMemberRegion region, IsmPoint3D orientation) {
            var boundary = region.PlanarBoundary;
            if (boundary != null) {
                var plane = IsmPlane3D.FitToCurve(boundary);
                if (plane != null) {
                    // The boundary is reversed only when the fitted normal points away from the
                    // orientation. A perpendicular normal, with a dot product of 0, leaves the
                    // boundary as it is.
                    if (plane.Normal.DotProduct(orientation) < 0) {
                        ReverseBoundaryOrientation(region);
                    }
                }
            }
        }


        public static void PutBoundaryOrientationInStandardForm(IsmSurfaceMemberRegion region) {
            var boundary = region.PlanarBoundary;
            if (boundary != null) {
                if (!boundary.HasStandardBoundaryDirection()) {
                    ReverseBoundaryOrientation(region);
                }
            }
        }


        public static void PutBoundaryStartPointInStandardForm(IsmSurfaceMemberRegion region) {
            var boundary = region.PlanarBoundary;
            if (boundary != null) {
                // The start point is moved to StandardBoundaryStartPointIndex only when it is not
                // already standard, which avoids rewriting a boundary that is already in form.
                if (!boundary.HasStandardBoundaryStartPoint()) {
                    int index = boundary.StandardBoundaryStartPointIndex();
                    SetBoundaryStartControlPoint(region, index);
                }
            }
        }


        /// <summary>Sets the start point of the boundary.</summary>
        private static void SetBoundaryStartControlPoint(IsmSurfaceMemberRegion region, int newStartControlPointIndex) {
            var boundary = region.PlanarBoundary;
            if (boundary != null) {
                var newCurve = boundary.ShiftedToNewStartPoint(newStartControlPointIndex);
                region.PlanarBoundary = newCurve;
            }
        }


        /// <summary>
        /// Reverses the curve, negates Offset and swaps Top with Bottom, leaving Middle unchanged.
        /// An unknown placement is logged and left as it is. Offset and placement are flipped even
        /// when there is no boundary.
        /// </summary>
        public static void ReverseBoundaryOrientation(IsmSurfaceMemberRegion region) {
            var boundary = region.PlanarBoundary;
            if (boundary !=null ) {
                region.PlanarBoundary = boundary.Reversed();
            }
            if (region.Offset != null) {
                region.Offset = -region.Offset.Value;
            }
            var ps = region.PlacementSurface;
            if (ps.HasValue) {
                switch (ps.Value) {
                    case IsmPlacementSurface.Middle: break;
                    case IsmPlacementSurface.Top: region.PlacementSurface = IsmPlacementSurface.Bottom; break;
                    case IsmPlacementSurface.Bottom: region.PlacementSurface = IsmPlacementSurface.Top; break;
                    default: IsmLogger.error("Unexpected placement surface in IsmSurfaceMemberRegionCalcs.ReverseOrientation: " + ps.ToString()); break;
                }
            }
        }


        /// <summary>
        /// Returns null when there is no boundary or when no plane can be fitted to it.
        /// </summary>
        public static IsmPlane3D GetPlane(IsmSurfaceMemberRegion region) {
            var boundary = region.PlanarBoundary;
            if (boundary == null) return null;
            return IsmPlane3D.FitToCurve(boundary);
        }


        public static void PutRAxisInStandardForm(IsmSurfaceMemberRegion region) {
            var r = region.RAxisOrientation;
            if (r != null) {
                // The axis is flipped only when an orientation exists and is not already in the
                // standard direction.
                if (!r.HasStandardRAxisDirection()) {
                    FlipRAxis(region);
                }
            }
        }

        /// <summary>
        /// Negates the R axis vector by multiplying it by -1. A null orientation is left unchanged.
        /// </summary>
        public static void FlipRAxis(IsmSurfaceMemberRegion region) {
            var r = region.RAxisOrientation;
            if (r != null) {
                var flipped = r.Times(-1);
                region.RAxisOrientation = flipped;
            }

        }
    }
}
