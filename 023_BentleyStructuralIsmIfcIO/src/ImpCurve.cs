/*
 * Converts an IFC curve representation item into an ISM 3D curve. CreateCurve hands the item to
 * Get, which picks a builder by IFC class: polylines, trimmed lines, circles, ellipses, and
 * composite curves whose segments go back through Get. Each end of a trimmed curve comes from a
 * Cartesian point or from a parameter value, chosen by MasterRepresentation. Composite curves are
 * closed on request, and runs of adjacent straight pieces are merged into single polylines before
 * the result becomes a chain. Unsupported classes are logged and yield null, and the finished
 * curve is moved into global coordinates when a placement is present.
 */
using Bentley.ECObjects.Instance;
using Bentley.Geometry;
using Bentley.Structural.Ism.ApiImp;
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.IfcIO
{
    /// <summary>
    /// Import REPRESENTATION ITEM: Generic curve
    /// </summary>
    internal class ImpCurve : ImpRepresentationItem, ImpRepresentationItem.ICurveModel
    {
        public ImpCurve(ImportSession session, ImpRepresentation representation, IECInstance item, ImpPlacement placement, double precision)
            : base(session, representation, item, placement, precision)
        { 
        }

        /// <summary>
        /// Returns null when the IFC class is unsupported. With forceToClose, a single open curve
        /// whose ends are more than Precision apart gets a closing line back to its start and
        /// becomes a two-member chain. Chains are skipped because GetCompositeCurve has already
        /// closed them. The placement transform comes last, so closing happens in local
        /// coordinates.
        /// </summary>
        public IsmCurve3D CreateCurve(bool forceToClose = false)
        {
            var ifcCurve = ReprItem;
            var curve = Get(ifcCurve, forceToClose);
            if (curve == null)
                return null;
            if (forceToClose && !(curve is IsmCurveChain3D) && curve.StartPoint.Distance(curve.EndPoint) > this.Precision)
            {
                var closingLineSeg = new IsmLineSegment3D(curve.EndPoint, curve.StartPoint);
                curve = new IsmCurveChain3D(new IsmCurve3D[] { curve, closingLineSeg });
            }

            if (this.Placement != null)
            {
                curve = curve.InGlobalCoordinates(Placement.LCS);
            }
            return curve;
        }

        /// <summary>
        /// Only composite curves receive forceToClose. Circles and ellipses that arrive here
        /// directly are untrimmed, so they come back as full 0 to 2π arcs.
        /// </summary>
        private IsmCurve3D Get(IECInstance curve, bool forceToClose = false)
        {
            if (IfcSchema.isa(curve, "IfcPolyline"))
            {
                return GetPolyline(curve);
            }
            else if (IfcSchema.isa(curve, "IfcTrimmedCurve"))
            {
                return GetTrimmedCurve(curve);
            }
            else if (IfcSchema.isa(curve, "IfcCompositeCurve"))
            {
                return GetCompositeCurve(curve, forceToClose);
            }
            // the new IFC versions have separated circle an ellipse from the trimmed line
            else if (IfcSchema.isa(curve, "IfcCircle"))
            {
                return this.GetCircularArc(curve, null);
            }
            else if (IfcSchema.isa(curve, "IfcEllipse"))
            {
                return this.GetEllipticalArc(curve, null);
            }
            // Any class not matched above is traced and logged as not implemented, and the null
            // travels up to the caller.
            IfcSchema.TraceInfo(curve);
            Session.AddLogMessage(curve, Resources.Log_NotImpl, curve.ClassDefinition.Name);
            return null;
        }

        private IsmCurve3D GetTrimmedCurve(IECInstance curve)
        {
            // Only IfcLine, IfcCircle and IfcEllipse bases are handled. The trimmed curve itself
            // is passed along so its Trim1, Trim2 and MasterRepresentation can be read.
            var curveBasis = Session.IfcModel.RefMembers.GetSingle(curve, "IfcTrimmedCurve_BasisCurve");
            if (IfcSchema.isa(curveBasis, "IfcLine"))
            {
                return GetLineSegment(curveBasis, curve);
            }
            else if (IfcSchema.isa(curveBasis, "IfcCircle"))
            {
                return this.GetCircularArc(curveBasis, curve);
            }
            else if (IfcSchema.isa(curveBasis, "IfcEllipse"))
            {
                return this.GetEllipticalArc(curveBasis, curve);
            }
            Session.AddLogMessage(curveBasis, Resources.Log_NotImpl, curveBasis.ClassDefinition.Name);
            return null;
        }

        private IsmCurve3D GetLineSegment(IECInstance line, IECInstance trim)
        {
            // A missing Pnt falls back to the origin and a missing Dir to a unit X vector, the
            // latter with a log entry. The direction is scaled by its Magnitude (default 1), so a
            // trim parameter t maps to Pnt + t·Orientation·Magnitude.
            var pnt = Session.Units.Point(line["Pnt"], DPoint3d.Zero).Value;
            var vec = DVector3d.UnitX;
            var dir = Session.IfcModel.RefMembers.GetSingle(line, "IfcLine_Dir");
            if (dir != null)
            {
                vec = IfcSchema.GetVector(dir["Orientation"], DVector3d.UnitX).Value;
                double magnitude = Session.Units.Length(dir["Magnitude"], 1.0);
                vec.ScaleInPlace(magnitude);
            }
            else
                Session.AddLogMessage(line, Resources.Log_MissReqProp, "IfcLine.Dir");

            DSegment3d seg = new DSegment3d();
            string repr = IfcSchema.GetEnum(trim["MasterRepresentation"], "NULL_ENUM");
            // Example: Pnt (1,0,0), Orientation along X, Magnitude 2, Trim1 parameter 0 and Trim2
            // parameter 3 give a segment from (1,0,0) to (7,0,0).
            seg.StartPoint = GetTrimPoint(trim, "Trim1", pnt, vec, repr);
            seg.EndPoint = GetTrimPoint(trim, "Trim2", pnt, vec, repr);

            var res = new IsmLineSegment3D(seg);
            return res;

        }

        /// <summary>
        /// The trim select list may hold a parameter value, a Cartesian point or both. The point
        /// wins when MasterRepresentation is CARTESIAN or no parameter is given; otherwise the
        /// parameter is applied along the line. With neither present, the missing property is
        /// logged and the origin is returned.
        /// </summary>
        private DPoint3d GetTrimPoint(IECInstance trimmedLine, string param, DPoint3d p0, DVector3d v, string masterRepr)
        {
            DPoint3d? point = null;
            double? parameterVal = null;
            var points = Session.IfcModel.RefMembers.GetArray(trimmedLine, "IfcTrimmedCurve_" + param);
            foreach (var item in points)
            {
                if (IfcSchema.isa(item, "IfcParameterValue"))
                {
                    parameterVal = IfcSchema.GetUndimDouble(item["Value"]);
                }
                else if (IfcSchema.isa(item, "IfcCartesianPoint"))
                {
                    point = GetCartesianPoint(item);
                }
            }

            if (point.HasValue && (masterRepr == "CARTESIAN" || parameterVal.HasValue == false))
                return point.Value;
            // otherwise, take the parameterized point...
            if (parameterVal.HasValue == false)
            {
                Session.AddLogMessage(trimmedLine, Resources.Log_MissReqProp, "IfcTrimmedCurve." + param);
                return DPoint3d.Zero;
            }
            v.ScaleInPlace(parameterVal.Value);
            p0.AddInPlace(ref v);
            return p0;

        }

        /// <summary>
        /// Copies at most three coordinates, so a 2D point gets Z = 0 and any extra values are
        /// ignored. All three are then multiplied by the IFC length scale.
        /// </summary>
        private DPoint3d GetCartesianPoint(IECInstance point)
        {
            double[] r = new double[3];
            var coord = point["Coordinates"];
            var vc = coord.ContainedValues;
            int i = 0;
            foreach (var item in vc)
            {
                if (i < 3)
                    r[i] = item.DoubleValue;
                i++;
            }
            var dpt = new DPoint3d(r[0], r[1], r[2]);
            dpt.ScaleInPlace(Session.Units.IFCLengthScale);
            return dpt;
        }

        /// <summary>
        /// A missing Position returns null without a log entry. The arc lies in the plane of the
        /// position's RAxis and TAxis, Radius defaults to 1, and the angles come from
        /// GetEllipseArcAngles.
        /// </summary>
        private IsmCurve3D GetCircularArc(IECInstance circle, IECInstance trim)
        {
            var position = Session.IfcModel.RefMembers.GetSingle(circle, "IfcConic_Position");
            if (position == null)
                return null;

            ImpPlacement placement = new ImpPlacement(Session);
            placement.SetFromAxis2Placement(position);
            var r = Session.Units.Length(circle["Radius"], 1);
            double start;
            double sweep;
            GetEllipseArcAngles(trim, placement, r, r, out start, out sweep);

            var res = new IsmCircularArc3D(placement.LCS.Origin, r, placement.LCS.RAxis, placement.LCS.TAxis, start, sweep);
            return res;
        }

        /// <summary>
        /// Works like GetCircularArc, with SemiAxis1 and SemiAxis2 as the two radii, each
        /// defaulting to 1.
        /// </summary>
        private IsmCurve3D GetEllipticalArc(IECInstance ellipse, IECInstance trim)
        {
            var position = Session.IfcModel.RefMembers.GetSingle(ellipse, "IfcConic_Position");
            if (position == null)
                return null;

            ImpPlacement placement = new ImpPlacement(Session);
            placement.SetFromAxis2Placement(position);
            var rx = Session.Units.Length(ellipse["SemiAxis1"], 1);
            var ry = Session.Units.Length(ellipse["SemiAxis2"], 1);
            double start;
            double sweep;
            GetEllipseArcAngles(trim, placement, rx, ry, out start, out sweep);

            var res = new IsmEllipticalArc3D(placement.LCS.Origin,
                rx, ry,
                placement.LCS.RAxis, placement.LCS.TAxis,
                start, sweep);
            return res;

        }

        /// <summary>
        /// With no trim the arc is the full ellipse. Otherwise the sweep from Trim1 to Trim2 is
        /// normalised into [0, 2π], and when SenseAgreement is 0 it is turned into the matching
        /// negative sweep. Example: start 3π/2 and end π/2 give −π, normalised to +π, which becomes
        /// −π again when reversed. Equal start and end give 0, or −2π when reversed.
        /// </summary>
        private void GetEllipseArcAngles(IECInstance trim, ImpPlacement placemnet, double rx, double ry, out double start, out double sweep)
        {
            if (trim == null)
            {
                start = 0;
                sweep = Angle.TWOPI.Radians;
                return;
            }
            string repr = IfcSchema.GetEnum(trim["MasterRepresentation"], "NULL_ENUM");
            start = GetTrimAngle(trim, "Trim1", placemnet, repr, rx, ry);
            var end = GetTrimAngle(trim, "Trim2", placemnet, repr, rx, ry);
            bool rev = IfcSchema.GetInt(trim["SenseAgreement"], 1).Value == 0;
            sweep = end - start;
            while (sweep > Angle.TWOPI.Radians)
                sweep -= Angle.TWOPI.Radians;
            while (sweep < 0.0)
                sweep += Angle.TWOPI.Radians;
            if (rev)
                sweep -= Angle.TWOPI.Radians;
        }

        /// <summary>
        /// Unlike GetTrimPoint, the parameter wins here unless MasterRepresentation is CARTESIAN
        /// and a point exists. Parameters are converted by the IFC angle scale.
        /// </summary>
        private double GetTrimAngle(IECInstance trimmedCurve, string param, ImpPlacement lcs, string masterRepr, double rx, double ry)
        {
            IECInstance point = null;
            double? parameterVal = null;
            var points = Session.IfcModel.RefMembers.GetArray(trimmedCurve, "IfcTrimmedCurve_" + param);
            foreach (var item in points)
            {
                if (IfcSchema.isa(item, "IfcParameterValue"))
                {
                    parameterVal = IfcSchema.GetUndimDouble(item["Value"]) * Session.Units.IFCAngleScale;
                }
                else if (IfcSchema.isa(item, "IfcCartesianPoint"))
                {
                    point = item;
                }
            }

            if (parameterVal.HasValue && (masterRepr != "CARTESIAN" || point == null))
                return parameterVal.Value;
            // otherwise compute parameterized value...
            var lpt = GetCartesianPoint(point);
            var vpt = lcs.LCS.ToLocalCoordinates(new IsmPoint3D(lpt));
            parameterVal = Math.Atan2(vpt.Y * rx, vpt.X * ry);
            return parameterVal.Value;
        }

        /// <summary>
        /// Segments whose parent curve is missing or unsupported are dropped without a log entry
        /// here. Closing first tries reversing the end segments, and a straight closing segment is
        /// appended only if that fails. A single remaining segment is returned on its own, and an
        /// empty list yields null.
        /// </summary>
        private IsmCurve3D GetCompositeCurve(IECInstance curve, bool forceToClose = false)
        {
            var segments = Session.IfcModel.RefMembers.GetArray(curve, "IfcCompositeCurve_Segments");
            var ismSegments = new List<IsmCurve3D>();
            foreach (var segment in segments)
            {
                var ismSeg = GetCurveSegment(segment);
                if (ismSeg != null)
                    ismSegments.Add(ismSeg);
            }
            if (forceToClose && ismSegments.Count > 0)
            {
                IsmPoint3D firstPt = ismSegments.First().StartPoint;
                IsmPoint3D lastPt = ismSegments.Last().EndPoint;
                if (firstPt.Distance(lastPt) > this.Precision)
                {
                    if (!TryCloseCurve(ref ismSegments))
                    {
                        var closingLineSeg = new IsmLineSegment3D(lastPt, firstPt);
                        ismSegments.Add(closingLineSeg);
                    }
                }
            }
            ismSegments = EliminatePolylines(ismSegments);
            if (ismSegments.Count > 1)
                return new IsmCurveChain3D(ismSegments.ToArray());
            return ismSegments.FirstOrDefault();
        }

        /// <summary>
        /// Handles end segments stored in the wrong direction, comparing points using Precision. If
        /// the first start meets the last start, the last segment is reversed. If the first end
        /// meets the last end, the first is reversed. If the first end meets the last start, both
        /// are reversed. The list is updated in place.
        /// </summary>
        private bool TryCloseCurve(ref List<IsmCurve3D> ismSegments)
        {
            IsmCurve3D firstSeg = ismSegments.First();
            IsmCurve3D lastSeg = ismSegments.Last();
            if (firstSeg.StartPoint.Equals(lastSeg.StartPoint, 0.0, this.Precision))
            {
                ismSegments[ismSegments.Count - 1] = lastSeg.Reversed();
                return true;
            }
            else if (firstSeg.EndPoint.Equals(lastSeg.EndPoint, 0.0, this.Precision))
            {
                ismSegments[0] = firstSeg.Reversed();
                return true;
            }
            else if (firstSeg.EndPoint.Equals(lastSeg.StartPoint, 0.0, this.Precision))
            {
                ismSegments[ismSegments.Count - 1] = lastSeg.Reversed();
                ismSegments[0] = firstSeg.Reversed();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Merges each run of consecutive line segments and polylines into one polyline. A new list
        /// is built only at the first merge, seeded by CopyListUntil with the segments before it,
        /// so the input list is returned as is when nothing merges. Example: line (0,0)-(1,0),
        /// polyline (1,0),(1,1),(2,1), then an arc, becomes polyline (0,0),(1,0),(1,1),(2,1)
        /// followed by the arc.
        /// </summary>
        private List<IsmCurve3D> EliminatePolylines(List<IsmCurve3D> ismSegments)
        {
            List<IsmCurve3D> newList = null;
            for (int i = 0; i < ismSegments.Count; i++)
            {
                var oldSeg = ismSegments[i];
                // ExpandPolyline moves i onto the last merged segment, so the loop's increment
                // resumes after the run.
                var newSeg = ExpandPolyline(oldSeg, ismSegments, ref i);
                if (!object.ReferenceEquals(newSeg, oldSeg) && newList == null)
                    newList = CopyListUntil(ismSegments, oldSeg);
                if (newList != null)
                    newList.Add(newSeg);
            }
            if (newList != null)
                return newList;
            return ismSegments;
        }

        /// <summary>
        /// Compares by reference, so it stops at that exact segment object.
        /// </summary>
        private List<IsmCurve3D> CopyListUntil(List<IsmCurve3D> ismSegments, IsmCurve3D until)
        {
            List<IsmCurve3D> newList = new List<IsmCurve3D>();
            foreach (var seg in ismSegments)
            {
                if (object.ReferenceEquals(seg, until))
                    break;
                newList.Add(seg);
            }

            return newList;
        }

        /// <summary>
        /// Returns oldSeg unchanged unless both it and its successor are straight. The first
        /// control point of each following segment is removed because it repeats the previous end
        /// point.
        /// </summary>
        private IsmCurve3D ExpandPolyline(IsmCurve3D oldSeg, List<IsmCurve3D> ismSegments, ref int i)
        {
            if (i >= ismSegments.Count - 1)
                return oldSeg;
            var nextSeg = ismSegments[i + 1];
            if (IsPoly(oldSeg) == false)
                return oldSeg;
            if (IsPoly(nextSeg) == false)
                return oldSeg;

            var ptList = oldSeg.ControlPoints();
            while (i < ismSegments.Count - 1)
            {
                nextSeg = ismSegments[i + 1];
                if (IsPoly(nextSeg) == false)
                    break;
                var nextPoints = nextSeg.ControlPoints();
                nextPoints.RemoveAt(0);
                ptList.AddRange(nextPoints);
                i++;
            }

            return new IsmPolyline3D(ptList.ToArray(), IsmPolylineCreationFlags.None);
        }

        private bool IsPoly(IsmCurve3D curve)
        {
            if (curve is IsmLineSegment3D || curve is IsmPolyline3D)
                return true;
            return false;
        }

        /// <summary>
        /// The recursive call does not pass forceToClose, so nested curves are never closed on
        /// their own.
        /// </summary>
        private IsmCurve3D GetCurveSegment(IECInstance segment)
        {
            var par = Session.IfcModel.RefMembers.GetSingle(segment, "IfcCompositeCurveSegment_ParentCurve");
            if (par == null)
                return null;
            return Get(par);
        }

        /// <summary>
        /// An empty Points array yields null. Each vertex is converted through the session units.
        /// </summary>
        private IsmCurve3D GetPolyline(IECInstance poly)
        {
            var verts = poly["Points"];
            var array = verts as IECArrayValue;
            int n = array.Count;
            if (n <= 0)
                return null;
            var ptArray = new Bentley.Structural.Ism.ApiImp.IsmPoint3D[n];
            int i = 0;
            foreach (var item in array)
            {
                ptArray[i] = Session.Units.IsmPoint(item);
                i++;
            }
            var ismPt = new IsmPolyline3D(ptArray, IsmPolylineCreationFlags.None);
            return ismPt;
        }


    }
}
