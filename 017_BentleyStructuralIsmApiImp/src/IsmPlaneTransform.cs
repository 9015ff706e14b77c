using System;
using System.Collections.Generic;
using System.Linq;
using B = Bentley.Geometry.Common;
using Bentley.Geometry;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// Represents the transform between a 3D plane and the global coordinate system and provides methods for converting between them.
    /// </summary>
    public class IsmPlaneTransform
    {
        DPlane3d m_plane;
        DTransform3d m_planeToWorld;
        DTransform3d m_worldToPlane;

        /// <summary>
        /// Constructor.
        /// </summary>
        public IsmPlaneTransform(IsmPlane3D plane)
        {
            m_plane = plane.DPlane3d;
            DPoint3d origin = plane.CoordinateSystem.Origin.ToDPoint3d();
            DVector3d rAxis = plane.CoordinateSystem.RAxis.ToDVector3d();
            DVector3d sAxis = plane.CoordinateSystem.SAxis.ToDVector3d();
            var matrix = new DMatrix3d();
            // The plane's R and S axes become the first two columns of the matrix, so plane X and
            // Y map onto R and S.
            matrix.InitFrom2Vectors(ref rAxis, ref sAxis);
            m_planeToWorld = new DTransform3d();
            // The plane origin is the translation, so plane point (0,0,0) maps to the coordinate
            // system origin.
            m_planeToWorld.InitMatrixAndTranslation(ref matrix, ref origin);
            m_worldToPlane = new DTransform3d();
            // World-to-plane is the inverse of plane-to-world, so converting a point one way and
            // back returns it up to rounding.
            m_worldToPlane.InverseOf(ref m_planeToWorld);

            // This round trip of the origin keeps nothing; its results are discarded.
            IsmPoint3D tempPoint = new IsmPoint3D(origin);
            IsmPoint3D tempPlanePoint = ToPlaneCoordinates(tempPoint);
            IsmPoint3D globalPoint = ToGlobalCoordinates(tempPlanePoint);
        }

        // Coordinte inversion methods
        //
        /// <summary>
        /// Convert from global coordinates to the plane's own coordinate system.
        /// </summary>
        public IsmPoint3D ToPlaneCoordinates(IsmPoint3D globalValue)
        {
            DPoint3d globalDPoint = globalValue.ToDPoint3d();
            DPoint3d planeDPoint = new DPoint3d();
            m_worldToPlane.Multiply(ref planeDPoint, ref globalDPoint);
            return new IsmPoint3D(planeDPoint);
        }

        /// <summary>
        /// Convert from global coordinates to the plane's own coordinate system.
        /// </summary>
        public IsmLineSegment3D ToPlaneCoordinates(IsmLineSegment3D globalValue)
        {
            IsmPoint3D planeStart = ToPlaneCoordinates(globalValue.StartPoint);
            IsmPoint3D planeEnd = ToPlaneCoordinates(globalValue.EndPoint);
            return new IsmLineSegment3D(planeStart, planeEnd);
        }

        /// <summary>
        /// Convert the given point to 2D.
        /// </summary>
        public IsmPoint2D ToPlaneCoordinates2D(IsmPoint3D globalValue)
        {
            DPoint3d globalDPoint = globalValue.ToDPoint3d();
            DPoint3d planeDPoint = new DPoint3d();
            m_worldToPlane.Multiply(ref planeDPoint, ref globalDPoint);
            // Dropping Z after the transform projects the point onto the plane; a world point 2
            // units off the plane gives the same 2D point as its foot on the plane.
            planeDPoint.z = 0;
            return new IsmPoint2D(planeDPoint);
        }

        /// <summary>
        /// Convert the given line segment to 2D.
        /// </summary>
        public IsmLineSegment2D ToPlaneCoordinates2D(IsmLineSegment3D globalValue)
        {
            IsmPoint2D planeStart = ToPlaneCoordinates2D(globalValue.StartPoint);
            IsmPoint2D planeEnd = ToPlaneCoordinates2D(globalValue.EndPoint);
            return new IsmLineSegment2D(planeStart, planeEnd);
        }


        /// <summary>
        /// Convert from global coordinates to the plane's own coordinate system.
        /// </summary>
        public IsmPolygon3D ToPlaneCoordinates(IsmPolygon3D globalValue)
        {
            int count = globalValue.PointCount;
            IsmPoint3D[] points = new IsmPoint3D[count];

            for (int i = 0; i < count; i++)
            {
                IsmPoint3D globalPoint = globalValue.Point(i);

                points[i] = ToPlaneCoordinates(globalPoint);
            }

            // Points keep their order and count, so an empty polygon gives an empty polygon.
            return new IsmPolygon3D(points);
        }

        /// <summary>
        /// Convert the given polygon to 2D.
        /// </summary>
        public IsmPolygon2D ToPlaneCoordinates2D(IsmPolygon3D globalValue)
        {
            int count = globalValue.PointCount;
            IsmPoint2D[] points = new IsmPoint2D[count];

            for (int i = 0; i < count; i++)
            {
                IsmPoint3D globalPoint = globalValue.Point(i);

                points[i] = ToPlaneCoordinates2D(globalPoint);
            }

            return new IsmPolygon2D(points);
        }


        /// <summary>
        /// Convert from global coordinates to the plane's own coordinate system.
        /// </summary>
        public IsmPolyline3D ToPlaneCoordinates(IsmPolyline3D globalValue)
        {
            int count = globalValue.PointCount;
            IsmPoint3D[] points = new IsmPoint3D[count];

            for (int i = 0; i < count; i++)
            {
                IsmPoint3D globalPoint = globalValue.Point(i);

                points[i] = ToPlaneCoordinates(globalPoint);
            }

            // The converted polyline is created with no creation flags, whatever flags the source
            // polyline had.
            return new IsmPolyline3D(points, IsmPolylineCreationFlags.None);
        }

        /// <summary>
        /// Convert the given polyline to 2D.
        /// </summary>
        public IsmPolyline2D ToPlaneCoordinates2D(IsmPolyline3D globalValue)
        {
            int count = globalValue.PointCount;
            IsmPoint2D[] points = new IsmPoint2D[count];

            for (int i = 0; i < count; i++)
            {
                IsmPoint3D globalPoint = globalValue.Point(i);

                points[i] = ToPlaneCoordinates2D(globalPoint);
            }

            return new IsmPolyline2D(points, IsmPolylineCreationFlags.None);
        }


        /// <summary>
        /// Convert from the plane's own coordinate system to global coordinates.
        /// </summary>
        public IsmPoint3D ToGlobalCoordinates(IsmPoint3D planeValue)
        {
            DPoint3d planeDPoint = planeValue.ToDPoint3d();
            DPoint3d globalDPoint = new DPoint3d();
            m_planeToWorld.Multiply(ref globalDPoint, ref planeDPoint);
            return new IsmPoint3D(globalDPoint);
        }

        /// <summary>
        /// Convert from the plane's own coordinate system to global coordinates.
        /// </summary>
        public IsmLineSegment3D ToGlobalCoordinates(IsmLineSegment3D planeValue)
        {
            IsmPoint3D globalStart = ToGlobalCoordinates(planeValue.StartPoint);
            IsmPoint3D globalEnd = ToGlobalCoordinates(planeValue.EndPoint);
            return new IsmLineSegment3D(globalStart, globalEnd);
        }


        /// <summary>
        /// Convert from the plane's own coordinate system to global coordinates.
        /// </summary>
        public IsmPoint3D ToGlobalCoordinates(IsmPoint2D planeValue)
        {
            // A 2D point is lifted with Z of 0, so it lands on the plane itself.
            DPoint3d planeDPoint = planeValue.ToDPoint3d();
            DPoint3d globalDPoint = new DPoint3d();
            m_planeToWorld.Multiply(ref globalDPoint, ref planeDPoint);
            return new IsmPoint3D(globalDPoint);
        }

        /// <summary>
        /// Convert from the plane's own coordinate system to global coordinates.
        /// </summary>
        public IsmLineSegment3D ToGlobalCoordinates(IsmLineSegment2D planeValue)
        {
            IsmPoint3D globalStart = ToGlobalCoordinates(planeValue.StartPoint);
            IsmPoint3D globalEnd = ToGlobalCoordinates(planeValue.EndPoint);
            return new IsmLineSegment3D(globalStart, globalEnd);
        }


        /// <summary>
        /// Convert from the plane's own coordinate system to global coordinates.
        /// </summary>
        public IsmPolygon3D ToGlobalCoordinates(IsmPolygon3D planeValue)
        {
            int count = planeValue.PointCount;
            IsmPoint3D[] points = new IsmPoint3D[count];

            for (int i = 0; i < count; i++)
            {
                IsmPoint3D planePoint = planeValue.Point(i);

                points[i] = ToGlobalCoordinates(planePoint);
            }

            return new IsmPolygon3D(points);
        }

        /// <summary>
        /// Convert from the plane's own coordinate system to global coordinates.
        /// </summary>
        public IsmPolygon3D ToGlobalCoordinates(IsmPolygon2D planeValue)
        {
            int count = planeValue.PointCount;
            IsmPoint3D[] points = new IsmPoint3D[count];

            for (int i = 0; i < count; i++)
            {
                IsmPoint2D planePoint = planeValue.Point(i);

                points[i] = ToGlobalCoordinates(planePoint);
            }

            return new IsmPolygon3D(points);
        }
        /// <summary>
        /// Segments are converted one by one in list order; an empty list gives an empty list.
        /// </summary>
        public List<IsmLineSegment3D> ToGlobalCoordinates(List<IsmLineSegment2D> planeValue)
        {
            var list = new List<IsmLineSegment3D>();
            foreach (var point in planeValue)
            {
                list.Add(ToGlobalCoordinates(point));
            }
            return list;
        }
    }
}
