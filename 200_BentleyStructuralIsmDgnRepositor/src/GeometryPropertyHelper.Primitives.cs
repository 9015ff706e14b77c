using System;
using Bentley.ECObjects.Instance;
using Bentley.GeometryNET;
using Bentley.Geometry.Common;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    using CurveVector = Bentley.GeometryNET.CurveVector;
    using DPoint3d = Bentley.GeometryNET.DPoint3d;
    using DVector3d = Bentley.GeometryNET.DVector3d;
    using DEllipse3d = Bentley.GeometryNET.DEllipse3d;
    using DSegment3d = Bentley.GeometryNET.DSegment3d;
    using Angle = Bentley.GeometryNET.Angle;
    internal partial class GeometryPropertyHelper
    {
        /// <summary>The geometry held by the instance's property; null when it has none.</summary>
        public static IGeometry GetGeometry(IECInstance instance, string propertyName)
        {
            IECPropertyValue value = null == instance ? null : instance.GetPropertyValue(propertyName);
            return null == value || value.IsNull ? null : value.NativeValue as IGeometry;
        }

        /// <summary>The coordinate as a DPoint3d (boxed); null when the geometry is not a coordinate.</summary>
        public static ValueType GetPoint(IGeometry geometry)
        {
            ICoordinate coordinate = geometry as ICoordinate;
            if (null == coordinate)
                return null;
            Bentley.Geometry.DPoint3d point;
            coordinate.GetCoordinate(out point);
            return new DPoint3d(point.X, point.Y, point.Z);
        }

        /// <summary>The property's coordinate as a unit DVector3d (boxed); null when it has none or it is zero.</summary>
        public static ValueType GetUnitVector(IECInstance instance, string propertyName)
        {
            ICoordinate coordinate = GetGeometry(instance, propertyName) as ICoordinate;
            if (null == coordinate)
                return null;
            Bentley.Geometry.DPoint3d point;
            coordinate.GetCoordinate(out point);
            DVector3d vector = new DVector3d(point.X, point.Y, point.Z);
            if (!vector.TryNormalize(out vector))
                return null;
            return vector;
        }

        /// <summary>True when the vector is a closed path, or a single open path whose ends meet (it is then made an outer loop).</summary>
        internal static bool CloseCurveVector(CurveVector curveVector)
        {
            if (null == curveVector)
                return false;
            if (curveVector.IsClosedPath)
                return true;
            DPoint3d start, end;
            if (CurveVector.BoundaryType.Open != curveVector.GetBoundaryType() || !curveVector.GetStartEnd(out start, out end) || start.Distance(end) > 1.0e-9 * (1.0 + curveVector.FastMaxAbs()))
                return false;
            curveVector.SetBoundaryType(CurveVector.BoundaryType.Outer);
            return true;
        }

        private static CurvePrimitive GetLineSegment(IGeometry geometry)
        {
            ILineSegment line = geometry as ILineSegment;
            if (null == line)
                return null;
            Bentley.Geometry.DPoint3d start, end;
            line.GetLineSegment(out start, out end);
            DSegment3d segment = new DSegment3d(new DPoint3d(start.X, start.Y, start.Z), new DPoint3d(end.X, end.Y, end.Z));
            return CurvePrimitive.CreateLine(ref segment);
        }

        private static CurvePrimitive GetCircularArc(IGeometry geometry)
        {
            ICircularArc arc = geometry as ICircularArc;
            if (null == arc)
                return null;
            IPlacement placement;
            double radius;
            Bentley.Geometry.Angle start, sweep;
            arc.GetCircularArc(out placement, out radius, out start, out sweep);
            return CreateArc(placement, radius, radius, start, sweep);
        }

        private static CurvePrimitive GetEllipticArc(IGeometry geometry)
        {
            IEllipticArc arc = geometry as IEllipticArc;
            if (null == arc)
                return null;
            IPlacement placement;
            double radiusA, radiusB;
            Bentley.Geometry.Angle start, sweep;
            arc.GetEllipticArc(out placement, out radiusA, out radiusB, out start, out sweep);
            return CreateArc(placement, radiusA, radiusB, start, sweep);
        }

        private static CurvePrimitive CreateArc(IPlacement placement, double radiusA, double radiusB, Bentley.Geometry.Angle start, Bentley.Geometry.Angle sweep)
        {
            Bentley.Geometry.DPoint3d center;
            Bentley.Geometry.DVector3d vector0, vector90;
            placement.GetScaledXYVectors(radiusA, radiusB, out center, out vector0, out vector90);
            DEllipse3d ellipse = new DEllipse3d(new DPoint3d(center.X, center.Y, center.Z), new DVector3d(vector0.X, vector0.Y, vector0.Z),
                new DVector3d(vector90.X, vector90.Y, vector90.Z), Angle.FromRadians(start.Radians), Angle.FromRadians(sweep.Radians));
            return CurvePrimitive.CreateArc(ref ellipse);
        }
    }
}
