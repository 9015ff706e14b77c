using System.Collections.Generic;
using Bentley.DgnPlatform;
using Bentley.DgnPlatform.Store;
using Bentley.GeometryNET;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    using DgnModel = Bentley.DgnPlatformNET.DgnModel;
    using CurveVector = Bentley.GeometryNET.CurveVector;
    using DPoint3d = Bentley.GeometryNET.DPoint3d;
    using DSegment3d = Bentley.GeometryNET.DSegment3d;
    using DEllipse3d = Bentley.GeometryNET.DEllipse3d;
    using DTransform3d = Bentley.GeometryNET.DTransform3d;
    internal static unsafe partial class MSElementHelper
    {
        private const int LineStringElementType = 4;
        private const int SolidElementType = 19;

        /// <summary>
        /// ISM (metres) to design-file coordinates: a scale by the units per metre. The host stand-in keeps no global
        /// origin, so includeOrigin adds no translation.
        /// </summary>
        public static DTransform3d GetIsmToDgnTransform(DgnModel dgnModel, bool includeOrigin)
        {
            return DTransform3d.Scale(GetIsmToDgnScaleFactor(dgnModel));
        }

        /// <summary>
        /// A solid swept from the profile (placed at start) to end: its points are the profile's points, then the same
        /// points moved by end - start. It goes into components, in no model until a cell definition takes it.
        /// </summary>
        public static bool ConstructSolidOfProjection(ElementAgenda* components, DgnModel dgnModel, CurveVector profile, ref DPoint3d start, ref DPoint3d end)
        {
            List<DPoint3d> points = GetPoints(profile);
            if (points.Count < 2)
                return false;
            ElementData solid = new ElementData { Type = SolidElementType, Points = new double[6 * points.Count] };
            int n = 3 * points.Count;
            for (int i = 0; i < points.Count; i++)
            {
                solid.Points[3 * i] = points[i].X;
                solid.Points[3 * i + 1] = points[i].Y;
                solid.Points[3 * i + 2] = points[i].Z;
                solid.Points[n + 3 * i] = points[i].X + end.X - start.X;
                solid.Points[n + 3 * i + 1] = points[i].Y + end.Y - start.Y;
                solid.Points[n + 3 * i + 2] = points[i].Z + end.Z - start.Z;
            }
            SetRange(solid);
            components->Insert((ElementRefBase*)NativeStore.ElementP(solid), null, false);
            return true;
        }

        /// <summary>
        /// Components built here already carry the host's default presentation (level, colour, weight and style 0, so
        /// they take those of the cell that places them).
        /// </summary>
        public static void SetDefaultAgendaPresentation(ElementAgenda* components)
        {
        }

        /// <summary>
        /// The surfaces of the host solid kernel's bodies into components: a swept profile as its solid of projection;
        /// of a Boolean body, a union draws both operands and a difference, intersection or cut its first (the stand-in
        /// kernel evaluates no boundary). False when nothing is drawn.
        /// </summary>
        public static bool ConstructSolidSurfaces(ElementAgenda* components, DgnModel dgnModel, Bentley.bentley_containers.DVectorList* solids)
        {
            return ConstructBodies(components, dgnModel, DgnPlatformNativeModule.SolidList(solids));
        }

        private static bool ConstructBodies(ElementAgenda* components, DgnModel dgnModel, List<object> bodies)
        {
            bool drawn = false;
            foreach (object body in bodies)
            {
                SolidGeometryHelper.SolidSweep sweep = body as SolidGeometryHelper.SolidSweep;
                DgnPlatformNativeModule.SolidBoolean operation = body as DgnPlatformNativeModule.SolidBoolean;
                DPoint3d start = DPoint3d.Zero, end = null == sweep ? start : DPoint3d.Add(start, sweep.Vector);
                if (null != sweep)
                    drawn |= ConstructSolidOfProjection(components, dgnModel, sweep.Base, ref start, ref end);
                else if (null != operation)
                    drawn |= ConstructBodies(components, dgnModel, operation.Left) | (0 == operation.Operation && ConstructBodies(components, dgnModel, operation.Right));
            }
            return drawn;
        }

        /// <summary>A line-string element through the points into components, in no model until a cell definition takes it.</summary>
        public static bool ConstructLineString(ElementAgenda* components, IList<DPoint3d> points)
        {
            if (points.Count < 2)
                return false;
            ElementData line = new ElementData { Type = LineStringElementType, Points = new double[3 * points.Count] };
            for (int i = 0; i < points.Count; i++)
            {
                line.Points[3 * i] = points[i].X;
                line.Points[3 * i + 1] = points[i].Y;
                line.Points[3 * i + 2] = points[i].Z;
            }
            SetRange(line);
            components->Insert((ElementRefBase*)NativeStore.ElementP(line), null, false);
            return true;
        }

        /// <summary>A line-string element through the points of the curve vector, added to the model and put into eeh.</summary>
        public static bool ConstructCurve(EditElementHandle* eeh, DgnModel dgnModel, CurveVector curve)
        {
            List<DPoint3d> points = GetPoints(curve);
            if (points.Count < 2)
                return false;
            double* xyz = stackalloc double[3 * points.Count];
            for (int i = 0; i < points.Count; i++)
            {
                xyz[3 * i] = points[i].X;
                xyz[3 * i + 1] = points[i].Y;
                xyz[3 * i + 2] = points[i].Z;
            }
            int status;
            PersistentElementRef* element = DgnPlatformNativeModule.DgnModel_AddElement((Bentley.DgnPlatform.DgnModel*)dgnModel.GetNative().ToPointer(), LineStringElementType, 0, xyz, points.Count, &status);
            if (null == element)
                return false;
            eeh->SetElementRef(element);
            return true;
        }

        /// <summary>The points of lines and line strings, and of arcs at 16 steps, in order (a repeated joint point once).</summary>
        internal static List<DPoint3d> GetPoints(CurveVector curve)
        {
            List<DPoint3d> points = new List<DPoint3d>();
            if (null == curve)
                return points;
            foreach (CurvePrimitive primitive in curve)
            {
                List<DPoint3d> primitivePoints = new List<DPoint3d>();
                DSegment3d segment;
                DEllipse3d arc;
                if (primitive.TryGetLine(out segment))
                {
                    primitivePoints.Add(segment.StartPoint);
                    primitivePoints.Add(segment.EndPoint);
                }
                else if (primitive.TryGetArc(out arc))
                {
                    for (int i = 0; i <= 16; i++)
                        primitivePoints.Add(arc.PointAtFraction(i / 16.0));
                }
                else
                    primitive.TryGetLineString(primitivePoints);
                foreach (DPoint3d point in primitivePoints)
                    if (0 == points.Count || points[points.Count - 1].Distance(point) > 0.0)
                        points.Add(point);
            }
            return points;
        }

        internal static void SetRange(ElementData element)
        {
            for (int k = 0; k < 3; k++)
            {
                element.Range[k] = double.MaxValue;
                element.Range[k + 3] = double.MinValue;
            }
            for (int i = 0; i < element.Points.Length; i += 3)
                for (int k = 0; k < 3; k++)
                {
                    element.Range[k] = System.Math.Min(element.Range[k], element.Points[i + k]);
                    element.Range[k + 3] = System.Math.Max(element.Range[k + 3], element.Points[i + k]);
                }
        }
    }
}
