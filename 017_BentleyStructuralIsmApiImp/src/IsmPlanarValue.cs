using System;
using System.Linq;

#pragma warning disable 1591

using Bentley.GeometryNET;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.Structural.Ism.ApiImp
{
    // This class assumes that the point values do not have to be ...
    // evenly-spaced to form a plane. The position of each point must be given along with its value.
    // This class produces values at any point in the plane of the three given points.
    internal class IsmPlanarValue
    {
        IsmPlane3D m_basePlane;
        IsmPlaneTransform m_basePlaneTransform;
        IsmPlane3D m_valuePlane;
        
        /// <summary>
        /// The three points must not be collinear, or the base plane is undefined. Values become Z
        /// over the plane's 2D coordinates, so the value plane is linear in position, e.g. values
        /// 0, 10, 10 at (0,0), (1,0), (0,1) give 5 at (0.5,0).
        /// </summary>
        public IsmPlanarValue(IsmPoint3D point0, IsmPoint3D point1, IsmPoint3D point2, double value0, double value1, double value2)
        {
            m_basePlane = new IsmPlane3D(point0, point1, point2);
            m_basePlaneTransform = m_basePlane.Transform;
            
            IsmPoint2D point0In2D = m_basePlaneTransform.ToPlaneCoordinates2D(point0);
            IsmPoint2D point1In2D = m_basePlaneTransform.ToPlaneCoordinates2D(point1);
            IsmPoint2D point2In2D = m_basePlaneTransform.ToPlaneCoordinates2D(point2);
            IsmPoint3D value0In3D = new IsmPoint3D(point0In2D.X, point0In2D.Y, value0);
            IsmPoint3D value1In3D = new IsmPoint3D(point1In2D.X, point1In2D.Y, value1);
            IsmPoint3D value2In3D = new IsmPoint3D(point2In2D.X, point2In2D.Y, value2);
            m_valuePlane = new IsmPlane3D(value0In3D, value1In3D, value2In3D);
        }
        public double ValueForPoint(IsmPoint3D point)
        {
            IsmPoint2D pointIn2D = m_basePlaneTransform.ToPlaneCoordinates2D(point);
            IsmPoint3D pointOnBase = new IsmPoint3D(pointIn2D.X, pointIn2D.Y, 0.0);
            // The test segment only needs a nonzero vertical extent. Using at least 1.0 keeps it
            // non-degenerate at the plane origin.
            double maxValue = Math.Max(pointOnBase.Magnitude(), 1.0);
            IsmPoint3D pointOnValueTest = new IsmPoint3D(pointIn2D.X, pointIn2D.Y, maxValue); // Its Z is the replacement for the actual value
            IsmLineSegment3D line = new IsmLineSegment3D(pointOnBase, pointOnValueTest);
            // The segment is vertical in value space, so it crosses the value plane at the
            // interpolated value, assuming the intersection is not clipped to the segment length.
            IsmPoint3D intersectionPoint = m_valuePlane.IntersectLine(line);
            return intersectionPoint.Z;
        }
    }
}
