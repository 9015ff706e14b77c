using System;
using System.Text;
using System.Xml;
using Bentley.Structural.Ism.Api_3_0;
using Bentley.Geometry.Common;
using Bentley.Geometry;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// A three dimensional coordinate system, usable as an api object (not just an implementation object)
    /// </summary>
    public class IsmCoordinateSystem3D
        : IsmGeometric3D,
                IIsmCoordinateSystem3D,
                Bentley.Structural.Ism.Api_4_0.IIsmCoordinateSystem3D,
                Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D
    {
        #region private data **************************************************************
        IsmAxesOrientation3D m_axes;
        IsmPoint3D m_origin;
        IsmCoordinateSystem3D m_cachedInverse;
        #endregion

        #region properties ****************************************************************
        /// <summary>
        /// Coordinate system axis orientation.
        /// </summary>
        /// <value></value>
        public IsmAxesOrientation3D Axes { get { return m_axes; } }

        /// <summary>
        /// Coordinate system origin.
        /// </summary>
        /// <value></value>
        public IsmPoint3D Origin { get { return m_origin; } }

        /// <summary>
        /// The axis (vector) that defines the 'R' direction.
        /// </summary>
        /// <value></value>
        public IsmPoint3D RAxis { get { return m_axes.RAxis; } }

        /// <summary>
        /// The axis (vector) that defines the 'S' direction.
        /// </summary>
        /// <value></value>
        public IsmPoint3D SAxis { get { return m_axes.SAxis; } }

        /// <summary>
        /// The axis (vector) that defines the 'T' direction.
        /// </summary>
        /// <value></value>
        public IsmPoint3D TAxis { get { return m_axes.TAxis; } }
        #endregion


        #region constructors **************************************************************
        /// <summary>
        /// Construct a coordinate system from an origin and axis orientation.
        /// </summary>
        /// <param name="origin">Coordinate system origin.</param>
        /// <param name="axes">Axis orientation.</param>
        /// <param name="inverse">Inverse coordinate system (in same coordinates).</param>
        private IsmCoordinateSystem3D(IsmPoint3D origin, IsmAxesOrientation3D axes, IsmCoordinateSystem3D inverse)
        {
            // Used only when an inverse is built, so that each system refers to the other. The
            // origin and axes references are stored as given.
            m_origin = origin;
            m_axes = axes;
            m_cachedInverse = inverse;
        }

        /// <summary>
        /// Construct a coordinate system from an origin and axis orientation.
        /// </summary>
        /// <param name="origin">Coordinate system origin.</param>
        /// <param name="axes">Axis orientation.</param>
        public IsmCoordinateSystem3D(IsmPoint3D origin, IsmAxesOrientation3D axes)
        {
            // The inverse is left null here and is built on the first call to Inverted. The origin
            // and axes references are stored as given.
            m_origin = origin;
            m_axes = axes;
            m_cachedInverse = null;
        }

        /// <summary>
        /// Construct a coordinate system from an origin and specified axes.
        /// </summary>
        /// <param name="origin">Coordinate system origin.</param>
        /// <param name="rAxis">Direction of R axis.</param>
        /// <param name="sAxis">Direction of S axis.</param>
        public IsmCoordinateSystem3D(IsmPoint3D origin, IsmPoint3D rAxis, IsmPoint3D sAxis)
        {
            m_origin = origin;
            m_axes = new IsmAxesOrientation3D(rAxis, sAxis);
            // The inverse is left null here and is built on the first call to Inverted.
            m_cachedInverse = null;
        }

        /// <summary>
        /// Construct a coordinate system from a common API group.
        /// </summary>
        /// <param name="group">Common API group.</param>
        /// <returns>Constructed coordinate system.</returns>
        public static IsmCoordinateSystem3D New(IGroup group)
        {
            IGeometry[] subItems = IsmGeometryHelper.ParseGroup(group);
            // Exactly three members are expected, in the order that CommonGeometry writes them:
            // origin, R axis, S axis. The T axis is never stored in the group.
            if (subItems.Length != 3)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("group", "The group must contain 3 items");
            }

            // item 0 is origin
            ICoordinate subItem = subItems[0] as ICoordinate;
            DPoint3d inDPoint;
            subItem.GetCoordinate(out inDPoint);
            IsmPoint3D origin = new IsmPoint3D(inDPoint.x, inDPoint.y, inDPoint.z);

            // items 1,2 are rAxis, sAxis
            subItem = subItems[1] as ICoordinate;
            subItem.GetCoordinate(out inDPoint);
            IsmPoint3D rAxis = new IsmPoint3D(inDPoint.x, inDPoint.y, inDPoint.z);
            subItem = subItems[2] as ICoordinate;
            subItem.GetCoordinate(out inDPoint);
            IsmPoint3D sAxis = new IsmPoint3D(inDPoint.x, inDPoint.y, inDPoint.z);

            // This goes through the R/S constructor, so the axes orientation is rebuilt from the
            // two stored directions.
            return new IsmCoordinateSystem3D(origin, rAxis, sAxis);
        }

        /// <summary>
        /// Construct a coordinate system from ISM XML.
        /// </summary>
        /// <param name="reader">XML reader.</param>
        /// <returns>Constructed coordinate system.</returns>
        public static IsmCoordinateSystem3D New(XmlReader reader)
        {
            // The reader must be positioned on a CoordinateSystem3D element. The children are read
            // in the order origin, then axes, which is the same order ToXml writes them.
            CheckAtElementType(reader, "CoordinateSystem3D");
            reader.ReadStartElement();

            IsmPoint3D origin = IsmPoint3D.New(reader);
            IsmAxesOrientation3D axes = IsmAxesOrientation3D.New(reader);

            // Consumes the closing tag so the reader is left just past this element for the
            // caller.
            reader.ReadEndElement();

            return new IsmCoordinateSystem3D(origin, axes);
        }
        #endregion

        #region static methods ************************************************************
        #endregion

        #region IIsmGeometric overrides***************************************************

        /// <summary>
        /// Generate a Bentley.Geometry.Common.IGroup representation of this geometric.
        /// </summary>
        /// <returns>An Bentley.Geometry.Common.IGeometry representation of this geometric.</returns>
        public override IGeometry CommonGeometry()
        {
            Group group = new Group();

            // The member order origin, R, S is what New(IGroup) reads back by index, so the two
            // must change together.
            group.AddMember(this.Origin.CommonGeometry());
            group.AddMember(this.RAxis.CommonGeometry());
            group.AddMember(this.SAxis.CommonGeometry());

            IsmGeometryHelper.AddIsmGeometryTag(group, "IsmCoordinateSystem3D");

            return group;
        }

        /// <summary>
        /// Provide an approximate user string for this value.
        /// </summary>
        /// <param name="significantFigures">Desired number of significant digits.</param>
        public override string UserString(int significantFigures)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Returns a new ISM 3D geometric that is a scaled version of this shape.
        /// </summary>
        /// <param name="scaleFactor">Geometrically scale the coordinates by this amount</param>
        /// <returns>A new IsmGeometric3D that holds a scaled version of this object.</returns>
        public override IsmGeometric Scaled_Geometric(double scaleFactor)
        {
            // Forwards to Scaled, which scales only the origin.
            return Scaled(scaleFactor);
        }

        /// <summary>
        /// Return true if the two IIsmGeometrics are equal.
        /// </summary>
        /// <param name="other">Other item being compared.</param>
        /// <param name="proportionalTolerance"></param>
        /// <param name="absoluteTolerance"></param>
        /// <returns></returns>
        public override bool Equals(IsmGeometric other, double proportionalTolerance, double absoluteTolerance)
        {
            // Any other geometric kind counts as not equal, so no exception is thrown for a
            // mismatched type.
            IsmCoordinateSystem3D otherCS = other as IsmCoordinateSystem3D;
            if (otherCS == null) return false;
            return Equals(otherCS, proportionalTolerance, absoluteTolerance);
        }


        /// <summary>
        /// Convert the coordinate system to an xml string.
        /// </summary>
        /// <param name="significantFigures"></param>
        /// <returns>XML string.</returns>
        public override string ToXml(int significantFigures)
        {
            StringBuilder sb = new StringBuilder();
            // The element name and child order must stay in step with New(XmlReader), which reads
            // the origin first and then the axes.
            sb.Append("<CoordinateSystem3D>");
            sb.Append(this.m_origin.ToXml(significantFigures));
            sb.Append(this.m_axes.ToXml(significantFigures));
            sb.Append("</CoordinateSystem3D>");

            return sb.ToString();
        }

        /// <inheritdoc />
        public override void GetPropertyObjectTreeViewContent(XmlDocument xmlDoc, XmlElement rootNode, int significantFigures, string nameOverride, string userUnit)
        {
            XmlElement currNode = rootNode;
            XmlAttribute currDisplayLabel = xmlDoc.CreateAttribute("displayLabel");
            currDisplayLabel.Value = IsmGeometric.FormatTreeViewContentNodeDisplayLabel(nameOverride, "CoordinateSystem3D");
            currNode.Attributes.Append(currDisplayLabel);

            XmlElement originElement = xmlDoc.CreateElement("IsmPoint3D");
            XmlElement axesElement = xmlDoc.CreateElement("IsmAxesOrientation3D");

            m_origin.GetPropertyObjectTreeViewContent(xmlDoc, originElement, significantFigures, "Origin", userUnit);
            // Axes are directions and carry no length unit, so no user unit is passed for them.
            // The origin above does get the caller's unit.
            m_axes.GetPropertyObjectTreeViewContent(xmlDoc, axesElement, significantFigures, "Axes", null);

            // Children are appended in the order origin, then axes.
            currNode.AppendChild(originElement);
            currNode.AppendChild(axesElement);
        }
        #endregion


        #region public methods ************************************************************
        /// <summary>
        /// Convert global vector to local vector - vector direction is rotated to local coordinates.
        /// </summary>
        /// <param name="globalValue"></param>
        /// <returns></returns>
        public IsmPoint3D ToLocalVector(IsmPoint3D globalValue)
        {
            // Unlike ToLocalCoordinates, the origin is not subtracted: a vector is a direction,
            // not a position. Example: with R=(0,1,0), S=(-1,0,0), T=(0,0,1), global (0,1,0)
            // becomes local (1,0,0) whatever the origin is.
            double r = m_axes.RAxis.DotProduct(globalValue);
            double s = m_axes.SAxis.DotProduct(globalValue);
            double t = m_axes.TAxis.DotProduct(globalValue);

            return new IsmPoint3D(r, s, t);
        }

        /// <summary>
        /// Convert global vector to local vector - vector direction is rotated to local coordinates.
        /// </summary>
        /// <param name="globalValue"></param>
        /// <returns></returns>
        public IsmGeometric3D ToLocalVector(IsmGeometric3D globalValue)
        {
            // Only points can be treated as vectors. Any other geometry goes to the internal-error
            // helper. The return after that call is needed so the method compiles.
            IsmPoint3D pt = globalValue as IsmPoint3D;
            if (pt != null) return ToLocalVector(pt);
            IsmExceptionHelper.ThrowInternalError("Unexpected geometry type " + globalValue.GetType().Name);
            return null;
        }

        /// <summary>
        /// Convert global coordinates to local coordinates.
        /// </summary>
        /// <param name="globalValue"></param>
        /// <returns></returns>
        public IsmPoint3D ToLocalCoordinates(IsmPoint3D globalValue)
        {
            // The origin is removed before projecting, so the global origin maps to local (0,0,0).
            // Each local component is the dot product with one axis. Example: origin (10,0,0),
            // R=(0,1,0), S=(-1,0,0), T=(0,0,1), global point (10,5,0): the difference is (0,5,0),
            // which gives local (5,0,0).
            IsmPoint3D rotatedPt = globalValue.Minus(m_origin);
            double r = m_axes.RAxis.DotProduct(rotatedPt);
            double s = m_axes.SAxis.DotProduct(rotatedPt);
            double t = m_axes.TAxis.DotProduct(rotatedPt);

            return new IsmPoint3D(r, s, t);
        }

        /// <summary>
        /// Convert global coordinates to local coordinates.
        /// </summary>
        /// <param name="globalValue"></param>
        /// <returns></returns>
        public IsmLineSegment3D ToLocalCoordinates(IsmLineSegment3D globalValue)
        {
            return globalValue.InLocalCoordinates(this);
        }

        /// <summary>
        /// Convert global coordinates to local coordinates.
        /// </summary>
        /// <param name="globalValue"></param>
        /// <returns></returns>
        public IsmCircularArc3D ToLocalCoordinates(IsmCircularArc3D globalValue)
        {
            return globalValue.InLocalCoordinates(this);
        }

        /// <summary>
        /// Convert global coordinates to local coordinates.
        /// </summary>
        /// <param name="globalValue"></param>
        /// <returns></returns>
        public IsmEllipticalArc3D ToLocalCoordinates(IsmEllipticalArc3D globalValue)
        {
            return globalValue.InLocalCoordinates(this);
        }

        /// <summary>
        /// Convert global coordinates to local coordinates.
        /// </summary>
        /// <param name="globalValue"></param>
        /// <returns></returns>
        public IsmBsplineCurve3D ToLocalCoordinates(IsmBsplineCurve3D globalValue)
        {
            return globalValue.InLocalCoordinates(this);
        }

        /// <summary>
        /// Convert global coordinates to local coordinates.
        /// </summary>
        /// <param name="globalValue"></param>
        /// <returns></returns>
        public IsmPolyline3D ToLocalCoordinates(IsmPolyline3D globalValue)
        {
            return globalValue.InLocalCoordinates(this);
        }

        /// <summary>
        /// Convert global coordinates to local coordinates.
        /// </summary>
        /// <param name="globalValue"></param>
        /// <returns></returns>
        public IsmCurveChain3D ToLocalCoordinates(IsmCurveChain3D globalValue)
        {
            return globalValue.InLocalCoordinates(this);
        }

        /// <summary>
        /// Convert global coordinates to local coordinates.
        /// </summary>
        /// <param name="globalValue"></param>
        /// <returns></returns>
        public IsmCurve3D ToLocalCoordinates(IsmCurve3D globalValue)
        {
            // Each cast trusts CurveType to match the object's runtime class. If they disagree,
            // the cast throws InvalidCastException. A curve type missing from this switch falls
            // through to the internal-error call.
            switch (globalValue.CurveType)
            {
                case Bentley.Structural.Ism.Api_5_0.IsmCurve3DType.CircularArc:
                    return ToLocalCoordinates((IsmCircularArc3D)globalValue);
                case Bentley.Structural.Ism.Api_5_0.IsmCurve3DType.EllipticalArc:
                    return ToLocalCoordinates((IsmEllipticalArc3D)globalValue);
                case Bentley.Structural.Ism.Api_5_0.IsmCurve3DType.CurveChain:
                    return ToLocalCoordinates((IsmCurveChain3D)globalValue);
                case Bentley.Structural.Ism.Api_5_0.IsmCurve3DType.LineSegment:
                    return ToLocalCoordinates((IsmLineSegment3D)globalValue);
                case Bentley.Structural.Ism.Api_5_0.IsmCurve3DType.Polyline:
                    return ToLocalCoordinates((IsmPolyline3D)globalValue);
                case Bentley.Structural.Ism.Api_5_0.IsmCurve3DType.BsplineCurve:
                    return ToLocalCoordinates((IsmBsplineCurve3D)globalValue);
            }
            IsmExceptionHelper.ThrowInternalError("Unknown curve type in IsmCoordinateSystemTransform.ToLocalCoordinates");
            return null;
        }

        /// <summary>
        /// Convert global coordinates to local coordinates.
        /// </summary>
        /// <param name="globalValue"></param>
        /// <returns></returns>
        public IsmPolygon3D ToLocalCoordinates(IsmPolygon3D globalValue)
        {
            // Points are converted one by one and keep their order. A polygon with zero points
            // gives an empty polygon, and no exception is thrown here.
            int n = globalValue.PointCount;

            IsmPoint3D[] localPoints = new IsmPoint3D[n];
            for (int i = 0; i < n; i++)
            {
                localPoints[i] = ToLocalCoordinates(globalValue.Point(i));
            }

            return new IsmPolygon3D(localPoints);
        }

        /// <summary>
        /// Convert global coordinates to local coordinates.
        /// </summary>
        /// <param name="globalValue"></param>
        /// <returns></returns>
        public IsmGeometric3D ToLocalCoordinates(IsmGeometric3D globalValue)
        {
            // assume any complex geometry that it not specifically handled in subclasses implements InLocalCoordinates
            IsmPoint3D pt = globalValue as IsmPoint3D;
            // Types are tested in this order: point, curve, polygon, then the shapes that convert
            // themselves. A point is converted as a position, not a vector. Other geometry passes
            // this system to the shape's own InLocalCoordinates.
            if (pt != null) return ToLocalCoordinates(pt);

            IsmCurve3D crv = globalValue as IsmCurve3D;
            if (crv != null) return ToLocalCoordinates(crv);

            IsmPolygon3D polygon = globalValue as IsmPolygon3D;
            if (polygon != null) return ToLocalCoordinates(polygon);

            IsmCoordinateSystem3D cs = globalValue as IsmCoordinateSystem3D;
            if (cs != null) return cs.InLocalCoordinates(this);

            IsmSpace3D space = globalValue as IsmSpace3D;
            if (space != null) return space.InLocalCoordinates(this);

            IsmSurface3D surface = globalValue as IsmSurface3D;
            if (surface != null) return surface.InLocalCoordinates(this);

            IsmTrimmedSurface3D trimmedSurface = globalValue as IsmTrimmedSurface3D;
            if (trimmedSurface != null) return trimmedSurface.InLocalCoordinates(this);

            // Reached only when none of the type tests above matched.
            IsmExceptionHelper.ThrowInternalError("Unknown geometry type " + globalValue.GetType().Name);
            return null;
        }

        /// <summary>
        /// Convert local vector to global direction vector.
        /// </summary>
        /// <param name="localValue"></param>
        /// <returns></returns>
        public IsmPoint3D ToGlobalVector(IsmPoint3D localValue)
        {
            // Same as ToGlobalCoordinates except that the origin is never added, so a direction
            // keeps its length and does not move with the system's position.
            IsmPoint3D gRAxis = m_axes.RAxis.Times(localValue.X);
            IsmPoint3D gSAxis = m_axes.SAxis.Times(localValue.Y);
            IsmPoint3D gTAxis = m_axes.TAxis.Times(localValue.Z);

            return gRAxis.Plus(gSAxis).Plus(gTAxis);
        }

        /// <summary>
        /// Convert local vector to global direction vector.
        /// </summary>
        /// <param name="localValue"></param>
        /// <returns></returns>
        public IsmGeometric3D ToGlobalVector(IsmGeometric3D localValue)
        {
            // Only points can be treated as vectors. Any other geometry goes to the internal-error
            // helper. The return after that call is needed so the method compiles.
            IsmPoint3D pt = localValue as IsmPoint3D;
            if (pt != null) return ToGlobalVector(pt);
            IsmExceptionHelper.ThrowInternalError("Unexpected geometry type " + localValue.GetType().Name);
            return null;
        }

        /// <summary>
        /// Convert local coordinates to global coordinates.
        /// </summary>
        /// <param name="localValue"></param>
        /// <returns></returns>
        public IsmPoint3D ToGlobalCoordinates(IsmPoint3D localValue)
        {
            // Each local component scales its axis, then the origin is added last. This is the
            // reverse of ToLocalCoordinates when the axes are orthonormal. Example: with the same
            // system, local (5,0,0) becomes 5*(0,1,0) + (10,0,0) = (10,5,0).
            IsmPoint3D gRAxis = m_axes.RAxis.Times(localValue.X);
            IsmPoint3D gSAxis = m_axes.SAxis.Times(localValue.Y);
            IsmPoint3D gTAxis = m_axes.TAxis.Times(localValue.Z);

            return gRAxis.Plus(gSAxis).Plus(gTAxis).Plus(m_origin);
        }

        /// <summary>
        /// Convert local coordinates to global coordinates.
        /// </summary>
        /// <param name="localValue"></param>
        /// <returns></returns>
        public IsmLineSegment3D ToGlobalCoordinates(IsmLineSegment3D localValue)
        {
            return localValue.InGlobalCoordinates(this);
        }

        /// <summary>
        /// Convert local coordinates to global coordinates.
        /// </summary>
        /// <param name="localValue"></param>
        /// <returns></returns>
        public IsmCircularArc3D ToGlobalCoordinates(IsmCircularArc3D localValue)
        {
            return localValue.InGlobalCoordinates(this);
        }

        /// <summary>
        /// Convert local coordinates to global coordinates.
        /// </summary>
        /// <param name="localValue"></param>
        /// <returns></returns>
        public IsmEllipticalArc3D ToGlobalCoordinates(IsmEllipticalArc3D localValue)
        {
            return localValue.InGlobalCoordinates(this);
        }

        /// <summary>
        /// Convert local coordinates to global coordinates.
        /// </summary>
        /// <param name="localValue"></param>
        /// <returns></returns>
        public IsmBsplineCurve3D ToGlobalCoordinates(IsmBsplineCurve3D localValue)
        {
            return localValue.InGlobalCoordinates(this);
        }

        /// <summary>
        /// Convert local coordinates to global coordinates.
        /// </summary>
        /// <param name="localValue"></param>
        /// <returns></returns>
        public IsmCurveChain3D ToGlobalCoordinates(IsmCurveChain3D localValue)
        {
            return localValue.InGlobalCoordinates(this);
        }

        /// <summary>
        /// Convert local coordinates to global coordinates.
        /// </summary>
        /// <param name="localValue"></param>
        /// <returns></returns>
        public IsmPolyline3D ToGlobalCoordinates(IsmPolyline3D localValue)
        {
            return localValue.InGlobalCoordinates(this);
        }

        /// <summary>
        /// Convert local coordinates to global coordinates.
        /// </summary>
        /// <param name="localValue"></param>
        /// <returns></returns>
        public IsmCurve3D ToGlobalCoordinates(IsmCurve3D localValue)
        {
            // Each cast trusts CurveType to match the object's runtime class. If they disagree,
            // the cast throws InvalidCastException. A curve type missing from this switch falls
            // through to the internal-error call.
            switch (localValue.CurveType)
            {
                case Bentley.Structural.Ism.Api_5_0.IsmCurve3DType.CircularArc:
                    return ToGlobalCoordinates((IsmCircularArc3D)localValue);
                case Bentley.Structural.Ism.Api_5_0.IsmCurve3DType.EllipticalArc:
                    return ToGlobalCoordinates((IsmEllipticalArc3D)localValue);
                case Bentley.Structural.Ism.Api_5_0.IsmCurve3DType.CurveChain:
                    return ToGlobalCoordinates((IsmCurveChain3D)localValue);
                case Bentley.Structural.Ism.Api_5_0.IsmCurve3DType.LineSegment:
                    return ToGlobalCoordinates((IsmLineSegment3D)localValue);
                case Bentley.Structural.Ism.Api_5_0.IsmCurve3DType.Polyline:
                    return ToGlobalCoordinates((IsmPolyline3D)localValue);
                case Bentley.Structural.Ism.Api_5_0.IsmCurve3DType.BsplineCurve:
                    return ToGlobalCoordinates((IsmBsplineCurve3D)localValue);
            }
            IsmExceptionHelper.ThrowInternalError("Unknown curve type in IsmCoordinateSystemTransform.ToGlobalCoordinates");
            return null;
        }

        /// <summary>
        /// Convert local coordinates to global coordinates.
        /// </summary>
        /// <param name="localValue"></param>
        /// <returns></returns>
        public IsmPolygon3D ToGlobalCoordinates(IsmPolygon3D localValue)
        {
            // Points are converted one by one and keep their order. A polygon with zero points
            // gives an empty polygon, and no exception is thrown here.
            int n = localValue.PointCount;

            IsmPoint3D[] globalPoints = new IsmPoint3D[n];
            for (int i = 0; i < n; i++)
            {
                globalPoints[i] = ToGlobalCoordinates(localValue.Point(i));
            }

            return new IsmPolygon3D(globalPoints);
        }

        /// <summary>
        /// Convert local coordinates to global coordinates.
        /// </summary>
        /// <param name="localValue"></param>
        /// <returns></returns>
        public IsmGeometric3D ToGlobalCoordinates(IsmGeometric3D localValue)
        {
            // assume any complex geometry that it not specifically handled in subclasses implements InGlobalCoordinates
            IsmPoint3D pt = localValue as IsmPoint3D;
            // Types are tested in this order: point, curve, polygon, then the shapes that convert
            // themselves. A point is converted as a position, not a vector. Other geometry passes
            // this system to the shape's own InGlobalCoordinates.
            if (pt != null) return ToGlobalCoordinates(pt);

            IsmCurve3D crv = localValue as IsmCurve3D;
            if (crv != null) return ToGlobalCoordinates(crv);

            IsmPolygon3D polygon = localValue as IsmPolygon3D;
            if (polygon != null) return ToGlobalCoordinates(polygon);

            IsmCoordinateSystem3D cs = localValue as IsmCoordinateSystem3D;
            if (cs != null) return cs.InGlobalCoordinates(this);

            IsmSpace3D space = localValue as IsmSpace3D;
            if (space != null) return space.InGlobalCoordinates(this);

            IsmSurface3D surface = localValue as IsmSurface3D;
            if (surface != null) return surface.InGlobalCoordinates(this);

            IsmTrimmedSurface3D trimmedSurface = localValue as IsmTrimmedSurface3D;
            if (trimmedSurface != null) return trimmedSurface.InGlobalCoordinates(this);

            // Reached only when none of the type tests above matched.
            IsmExceptionHelper.ThrowInternalError("Unknown geometry type " + localValue.GetType().Name);
            return null;
        }

        /// <summary>
        /// Invert a coordinate system.
        /// </summary>
        public IsmCoordinateSystem3D Inverted()
        {
            // The first call builds and stores the inverse. Every later call returns that same
            // instance.
            EnsureCachedInverse();
            return m_cachedInverse;
        }
        #endregion

        #region private methods ***********************************************************
        /// <summary>
        /// Builds the inverse once and reuses it for later calls. The check outside the lock skips
        /// locking once the inverse exists. The check inside the lock stops two threads from each
        /// building an inverse. s_cacheLock is static, so every instance shares one lock; that only
        /// matters for the short time the first inverse is built.
        /// </summary>
        private void EnsureCachedInverse()
        {
            if (null == m_cachedInverse)
            {
                lock (s_cacheLock)
                {
                    if (null == m_cachedInverse)
                    {
                        // Compute inverse for axes
                        IsmPoint3D globalRAxis = ToLocalVector(new IsmPoint3D(1, 0, 0));
                        IsmPoint3D globalSAxis = ToLocalVector(new IsmPoint3D(0, 1, 0));
                        IsmAxesOrientation3D globalAxesOrientation = new IsmAxesOrientation3D(globalRAxis, globalSAxis);

                        // compute inverse for origin
                        IsmPoint3D globalOrigin = ToLocalCoordinates(new IsmPoint3D(0, 0, 0));

                        // Passing this as the inverse's own cached inverse makes
                        // Inverted().Inverted() return this same instance, not a recomputed copy.
                        // The assignment is the last step, so a thread checking outside the lock
                        // never sees a partly built inverse through this field.
                        m_cachedInverse = new IsmCoordinateSystem3D(globalOrigin, globalAxesOrientation, this);
                    }
                }
            }
        }

        /// <summary>
        /// Shared by every instance and used only while the cached inverse is being built.
        /// </summary>
        private static object s_cacheLock = new object();
        #endregion

        #region public Equals IsmCoordinateSystem3D
        /// <summary>
        /// Determine if two coordinate systems are equal.
        /// </summary>
        /// <param name="other">Other coordinate system being compared.</param>
        /// <param name="proportionalTolerance"></param>
        /// <param name="absoluteTolerance"></param>
        /// <returns></returns>
        public bool Equals(IsmCoordinateSystem3D other, double proportionalTolerance, double absoluteTolerance)
        {
            // A null other is never equal. Any non-null other is compared within tolerance, not by
            // reference.
            if (other == null) return false;

            double tightenedTolerance = proportionalTolerance;

            // The origin is compared with both tolerances. The axes get only the proportional one,
            // because they are directions and are not compared by length.
            return (Origin.Equals(other.Origin, proportionalTolerance, absoluteTolerance) && Axes.Equals(other.Axes, tightenedTolerance));
        }
        #endregion

        #region public InLocalCoordinates *************************************************
        /// <summary>
        /// Compute the representation of the coordinate system in the local space defined by the provided coordinate system.
        /// </summary>
        /// <param name="coordinateSystem">The local coordinate system.</param>
        /// <returns>The coordinate system in the local space defined by the provided coordinate system.</returns>
        public IsmCoordinateSystem3D InLocalCoordinates(IsmCoordinateSystem3D coordinateSystem)
        {
            // The axes are rotated as directions, while the origin is converted as a position.
            // Mixing the two up would move the origin by the wrong amount.
            IsmAxesOrientation3D rotatedAxes = Axes.InLocalCoordinates(coordinateSystem);
            IsmPoint3D localOrigin = coordinateSystem.ToLocalCoordinates(Origin);

            return new IsmCoordinateSystem3D(localOrigin, rotatedAxes);
        }


        /// <summary>
        /// Compute the representation of the coordinate system in the global space defined by the provided coordinate system.
        /// </summary>
        /// <param name="coordinateSystem">The global coordinate system.</param>
        /// <returns>The coordinate system in the global space defined by the provided coordinate system.</returns>
        public IsmCoordinateSystem3D InGlobalCoordinates(IsmCoordinateSystem3D coordinateSystem)
        {
            // The axes are rotated as directions, while the origin is converted as a position.
            // Mixing the two up would move the origin by the wrong amount.
            IsmAxesOrientation3D rotatedAxes = Axes.InGlobalCoordinates(coordinateSystem);
            IsmPoint3D globalOrigin = coordinateSystem.ToGlobalCoordinates(Origin);

            return new IsmCoordinateSystem3D(globalOrigin, rotatedAxes);
        }
        #endregion

        #region public Scaled *************************************************************
        /// <summary>
        /// Geometrically scale the coordinates by the specified amount
        /// </summary>
        /// <param name="scaleFactor"></param>
        /// <returns></returns>
        public IsmCoordinateSystem3D Scaled(double scaleFactor)
        {
            // Only the origin is scaled. The axes are directions, and the same axes instance is
            // reused unscaled. Example: origin (2,0,0) with factor 3 gives (6,0,0) and unchanged
            // axes. The new system starts with no cached inverse.
            IsmPoint3D scaledOrigin = this.Origin.Scaled(scaleFactor);
            return new IsmCoordinateSystem3D(scaledOrigin, this.Axes);
        }
        #endregion

        #region IIsmCoordinateSystem3D **************************************************
        /// <summary>
        /// The 3.0, 4.0 and 5.0 interface members all forward to the same public members. A change
        /// to a public member therefore reaches every API version.
        /// </summary>
        Bentley.Structural.Ism.Api_3_0.IIsmAxesOrientation3D IIsmCoordinateSystem3D.Axes
        {
            get { return this.Axes; }
        }


        /// <summary>
        /// Compute the representation of the coordinate system in the local space defined by the provided coordinate system.
        /// </summary>
        /// <param name="coordinateSystem">The local coordinate system.</param>
        /// <returns>The coordinate system in the local space defined by the provided coordinate system.</returns>
        Bentley.Structural.Ism.Api_3_0.IIsmCoordinateSystem3D IIsmCoordinateSystem3D.InLocalCoordinates(Bentley.Structural.Ism.Api_3_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            // Converts the interface argument to the implementation class and then uses the same
            // path as the public method.
            return InLocalCoordinates(SC.Cast(coordinateSystem));
        }


        /// <summary>
        /// Compute the representation of the coordinate system in the global space defined by the provided coordinate system.
        /// </summary>
        /// <param name="coordinateSystem">The global coordinate system.</param>
        /// <returns>The coordinate system in the global space defined by the provided coordinate system.</returns>
        Bentley.Structural.Ism.Api_3_0.IIsmCoordinateSystem3D IIsmCoordinateSystem3D.InGlobalCoordinates(Bentley.Structural.Ism.Api_3_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InGlobalCoordinates(SC.Cast(coordinateSystem));
        }

        /// <summary>
        /// Invert a coordinate system.
        /// </summary>
        Bentley.Structural.Ism.Api_3_0.IIsmCoordinateSystem3D IIsmCoordinateSystem3D.Inverted()
        {
            // Returns the shared cached inverse instance, the same one the public method returns.
            return Inverted();
        }

        /// <summary>
        /// Coordinate system origin.
        /// </summary>
        /// <value></value>
        Bentley.Structural.Ism.Api_3_0.IIsmPoint3D IIsmCoordinateSystem3D.Origin
        {
            get { return this.Origin; }
        }

        /// <summary>
        /// The axis (vector) that defines the 'R' direction.
        /// </summary>
        /// <value></value>
        Bentley.Structural.Ism.Api_3_0.IIsmPoint3D IIsmCoordinateSystem3D.RAxis
        {
            get { return this.RAxis; }
        }

        /// <summary>
        /// The axis (vector) that defines the 'S' direction.
        /// </summary>
        /// <value></value>
        Bentley.Structural.Ism.Api_3_0.IIsmPoint3D IIsmCoordinateSystem3D.SAxis
        {
            get { return this.SAxis; }
        }

        /// <summary>
        /// The axis (vector) that defines the 'T' direction.
        /// </summary>
        /// <value></value>
        Bentley.Structural.Ism.Api_3_0.IIsmPoint3D IIsmCoordinateSystem3D.TAxis
        {
            get { return this.TAxis; }
        }

        /// <summary>
        /// Determine if two coordinate systems are equal.
        /// </summary>
        /// <param name="other">Other coordinate system being compared.</param>
        /// <param name="proportionalTolerance"></param>
        /// <param name="absoluteTolerance"></param>
        /// <returns></returns>
        bool Bentley.Structural.Ism.Api_3_0.IIsmCoordinateSystem3D.Equals(Bentley.Structural.Ism.Api_3_0.IIsmCoordinateSystem3D other, double proportionalTolerance, double absoluteTolerance)
        {
            // Converts the argument and then uses the tolerance comparison on origin and axes.
            return this.Equals(SC.Cast(other), proportionalTolerance, absoluteTolerance);
        }

        /// <summary>
        /// Convert local coordinates to global coordinates.
        /// </summary>
        /// <param name="localValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_3_0.IIsmCurveChain3D IIsmCoordinateSystem3D.ToGlobalCoordinates(Bentley.Structural.Ism.Api_3_0.IIsmCurveChain3D localValue)
        {
            return this.ToGlobalCoordinates(SC.Cast(localValue));
        }

        /// <summary>
        /// Convert local coordinates to global coordinates.
        /// </summary>
        /// <param name="localValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_3_0.IIsmPolyline3D IIsmCoordinateSystem3D.ToGlobalCoordinates(Bentley.Structural.Ism.Api_3_0.IIsmPolyline3D localValue)
        {
            return this.ToGlobalCoordinates(SC.Cast(localValue));
        }

        /// <summary>
        /// Convert local coordinates to global coordinates.
        /// </summary>
        /// <param name="localValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_3_0.IIsmCircularArc3D IIsmCoordinateSystem3D.ToGlobalCoordinates(Bentley.Structural.Ism.Api_3_0.IIsmCircularArc3D localValue)
        {
            return this.ToGlobalCoordinates(SC.Cast(localValue));
        }

        /// <summary>
        /// Convert local coordinates to global coordinates.
        /// </summary>
        /// <param name="localValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_3_0.IIsmLineSegment3D IIsmCoordinateSystem3D.ToGlobalCoordinates(Bentley.Structural.Ism.Api_3_0.IIsmLineSegment3D localValue)
        {
            return this.ToGlobalCoordinates(SC.Cast(localValue));
        }

        /// <summary>
        /// Convert local coordinates to global coordinates.
        /// </summary>
        /// <param name="localValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_3_0.IIsmCurve3D IIsmCoordinateSystem3D.ToGlobalCoordinates(Bentley.Structural.Ism.Api_3_0.IIsmCurve3D localValue)
        {
            return this.ToGlobalCoordinates(SC.Cast(localValue));
        }

        /// <summary>
        /// Convert local coordinates to global coordinates.
        /// </summary>
        /// <param name="localValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_3_0.IIsmPoint3D IIsmCoordinateSystem3D.ToGlobalCoordinates(Bentley.Structural.Ism.Api_3_0.IIsmPoint3D localValue)
        {
            // A point passed through this member is converted as a position, so the origin is
            // added.
            return this.ToGlobalCoordinates(SC.Cast(localValue));
        }


        /// <summary>
        /// Convert local vector to global direction vector.
        /// </summary>
        /// <param name="localValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_3_0.IIsmPoint3D IIsmCoordinateSystem3D.ToGlobalVector(Bentley.Structural.Ism.Api_3_0.IIsmPoint3D localValue)
        {
            // A point passed through this member is converted as a direction, so the origin is
            // ignored.
            return this.ToGlobalVector(SC.Cast(localValue));
        }

        /// <summary>
        /// Convert global coordinates to local coordinates.
        /// </summary>
        /// <param name="globalValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_3_0.IIsmCurveChain3D IIsmCoordinateSystem3D.ToLocalCoordinates(Bentley.Structural.Ism.Api_3_0.IIsmCurveChain3D globalValue)
        {
            return this.ToLocalCoordinates(SC.Cast(globalValue));
        }

        /// <summary>
        /// Convert global coordinates to local coordinates.
        /// </summary>
        /// <param name="globalValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_3_0.IIsmPolyline3D IIsmCoordinateSystem3D.ToLocalCoordinates(Bentley.Structural.Ism.Api_3_0.IIsmPolyline3D globalValue)
        {
            return this.ToLocalCoordinates(SC.Cast(globalValue));
        }

        /// <summary>
        /// Convert global coordinates to local coordinates.
        /// </summary>
        /// <param name="globalValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_3_0.IIsmCircularArc3D IIsmCoordinateSystem3D.ToLocalCoordinates(Bentley.Structural.Ism.Api_3_0.IIsmCircularArc3D globalValue)
        {
            return this.ToLocalCoordinates(SC.Cast(globalValue));
        }

        /// <summary>
        /// Convert global coordinates to local coordinates.
        /// </summary>
        /// <param name="globalValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_3_0.IIsmLineSegment3D IIsmCoordinateSystem3D.ToLocalCoordinates(Bentley.Structural.Ism.Api_3_0.IIsmLineSegment3D globalValue)
        {
            return this.ToLocalCoordinates(SC.Cast(globalValue));
        }

        /// <summary>
        /// Convert global coordinates to local coordinates.
        /// </summary>
        /// <param name="globalValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_3_0.IIsmCurve3D IIsmCoordinateSystem3D.ToLocalCoordinates(Bentley.Structural.Ism.Api_3_0.IIsmCurve3D globalValue)
        {
            return this.ToLocalCoordinates(SC.Cast(globalValue));
        }

        /// <summary>
        /// Convert global coordinates to local coordinates.
        /// </summary>
        /// <param name="globalValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_3_0.IIsmPoint3D IIsmCoordinateSystem3D.ToLocalCoordinates(Bentley.Structural.Ism.Api_3_0.IIsmPoint3D globalValue)
        {
            // A point passed through this member is converted as a position, so the origin is
            // subtracted first.
            return this.ToLocalCoordinates(SC.Cast(globalValue));
        }


        /// <summary>
        /// Convert global vector to local vector - vector direction is rotated to local coordinates.
        /// </summary>
        /// <param name="globalValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_3_0.IIsmPoint3D IIsmCoordinateSystem3D.ToLocalVector(Bentley.Structural.Ism.Api_3_0.IIsmPoint3D globalValue)
        {
            // A point passed through this member is converted as a direction, so the origin is not
            // subtracted.
            return this.ToLocalVector(SC.Cast(globalValue));
        }
        #endregion


        #region IIsmCoordinateSystem3D (4.0) **************************************************
        /// <summary>
        /// Same forwarding as the 3.0 members; the implementation type satisfies each versioned
        /// interface.
        /// </summary>
        Bentley.Structural.Ism.Api_4_0.IIsmAxesOrientation3D Bentley.Structural.Ism.Api_4_0.IIsmCoordinateSystem3D.Axes
        {
            get { return this.Axes; }
        }
        
        
        /// <summary>
        /// Compute the representation of the coordinate system in the local space defined by the provided coordinate system.
        /// </summary>
        /// <param name="coordinateSystem">The local coordinate system.</param>
        /// <returns>The coordinate system in the local space defined by the provided coordinate system.</returns>
        Bentley.Structural.Ism.Api_4_0.IIsmCoordinateSystem3D Bentley.Structural.Ism.Api_4_0.IIsmCoordinateSystem3D.InLocalCoordinates(Bentley.Structural.Ism.Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InLocalCoordinates(SC.Cast(coordinateSystem));
        }

        
        /// <summary>
        /// Compute the representation of the coordinate system in the global space defined by the provided coordinate system.
        /// </summary>
        /// <param name="coordinateSystem">The global coordinate system.</param>
        /// <returns>The coordinate system in the global space defined by the provided coordinate system.</returns>
        Bentley.Structural.Ism.Api_4_0.IIsmCoordinateSystem3D Bentley.Structural.Ism.Api_4_0.IIsmCoordinateSystem3D.InGlobalCoordinates(Bentley.Structural.Ism.Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InGlobalCoordinates(SC.Cast(coordinateSystem));
        }

        /// <summary>
        /// Invert a coordinate system.
        /// </summary>
        Bentley.Structural.Ism.Api_4_0.IIsmCoordinateSystem3D Bentley.Structural.Ism.Api_4_0.IIsmCoordinateSystem3D.Inverted()
        {
            // Returns the shared cached inverse instance, the same one the public method returns.
            return Inverted();
        }

        /// <summary>
        /// Coordinate system origin.
        /// </summary>
        /// <value></value>
        Bentley.Structural.Ism.Api_4_0.IIsmPoint3D Bentley.Structural.Ism.Api_4_0.IIsmCoordinateSystem3D.Origin
        {
            get { return this.Origin; }
        }

        /// <summary>
        /// The axis (vector) that defines the 'R' direction.
        /// </summary>
        /// <value></value>
        Bentley.Structural.Ism.Api_4_0.IIsmPoint3D Bentley.Structural.Ism.Api_4_0.IIsmCoordinateSystem3D.RAxis
        {
            get { return this.RAxis; }
        }

        /// <summary>
        /// The axis (vector) that defines the 'S' direction.
        /// </summary>
        /// <value></value>
        Bentley.Structural.Ism.Api_4_0.IIsmPoint3D Bentley.Structural.Ism.Api_4_0.IIsmCoordinateSystem3D.SAxis
        {
            get { return this.SAxis; }
        }

        /// <summary>
        /// The axis (vector) that defines the 'T' direction.
        /// </summary>
        /// <value></value>
        Bentley.Structural.Ism.Api_4_0.IIsmPoint3D Bentley.Structural.Ism.Api_4_0.IIsmCoordinateSystem3D.TAxis
        {
            get { return this.TAxis; }
        }

        /// <summary>
        /// Determine if two coordinate systems are equal.
        /// </summary>
        /// <param name="other">Other coordinate system being compared.</param>
        /// <param name="proportionalTolerance"></param>
        /// <param name="absoluteTolerance"></param>
        /// <returns></returns>
        bool Bentley.Structural.Ism.Api_4_0.IIsmCoordinateSystem3D.Equals(Bentley.Structural.Ism.Api_4_0.IIsmCoordinateSystem3D other, double proportionalTolerance, double absoluteTolerance)
        {
            return this.Equals(SC.Cast(other), proportionalTolerance, absoluteTolerance);
        }

        /// <summary>
        /// Convert local coordinates to global coordinates.
        /// </summary>
        /// <param name="localValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_4_0.IIsmCurveChain3D Bentley.Structural.Ism.Api_4_0.IIsmCoordinateSystem3D.ToGlobalCoordinates(Bentley.Structural.Ism.Api_4_0.IIsmCurveChain3D localValue)
        {
            return this.ToGlobalCoordinates(SC.Cast(localValue));
        }

        /// <summary>
        /// Convert local coordinates to global coordinates.
        /// </summary>
        /// <param name="localValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_4_0.IIsmPolyline3D Bentley.Structural.Ism.Api_4_0.IIsmCoordinateSystem3D.ToGlobalCoordinates(Bentley.Structural.Ism.Api_4_0.IIsmPolyline3D localValue)
        {
            return this.ToGlobalCoordinates(SC.Cast(localValue));
        }

        /// <summary>
        /// Convert local coordinates to global coordinates.
        /// </summary>
        /// <param name="localValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_4_0.IIsmCircularArc3D Bentley.Structural.Ism.Api_4_0.IIsmCoordinateSystem3D.ToGlobalCoordinates(Bentley.Structural.Ism.Api_4_0.IIsmCircularArc3D localValue)
        {
            return this.ToGlobalCoordinates(SC.Cast(localValue));
        }

        /// <summary>
        /// Convert local coordinates to global coordinates.
        /// </summary>
        /// <param name="localValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_4_0.IIsmLineSegment3D Bentley.Structural.Ism.Api_4_0.IIsmCoordinateSystem3D.ToGlobalCoordinates(Bentley.Structural.Ism.Api_4_0.IIsmLineSegment3D localValue)
        {
            return this.ToGlobalCoordinates(SC.Cast(localValue));
        }

        /// <summary>
        /// Convert local coordinates to global coordinates.
        /// </summary>
        /// <param name="localValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_4_0.IIsmCurve3D Bentley.Structural.Ism.Api_4_0.IIsmCoordinateSystem3D.ToGlobalCoordinates(Bentley.Structural.Ism.Api_4_0.IIsmCurve3D localValue)
        {
            return this.ToGlobalCoordinates(SC.Cast(localValue));
        }

        /// <summary>
        /// Convert local coordinates to global coordinates.
        /// </summary>
        /// <param name="localValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_4_0.IIsmPoint3D Bentley.Structural.Ism.Api_4_0.IIsmCoordinateSystem3D.ToGlobalCoordinates(Bentley.Structural.Ism.Api_4_0.IIsmPoint3D localValue)
        {
            return this.ToGlobalCoordinates(SC.Cast(localValue));
        }


        /// <summary>
        /// Convert local vector to global direction vector.
        /// </summary>
        /// <param name="localValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_4_0.IIsmPoint3D Bentley.Structural.Ism.Api_4_0.IIsmCoordinateSystem3D.ToGlobalVector(Bentley.Structural.Ism.Api_4_0.IIsmPoint3D localValue)
        {
            return this.ToGlobalVector(SC.Cast(localValue));
        }

        /// <summary>
        /// Convert global coordinates to local coordinates.
        /// </summary>
        /// <param name="globalValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_4_0.IIsmCurveChain3D Bentley.Structural.Ism.Api_4_0.IIsmCoordinateSystem3D.ToLocalCoordinates(Bentley.Structural.Ism.Api_4_0.IIsmCurveChain3D globalValue)
        {
            return this.ToLocalCoordinates(SC.Cast(globalValue));
        }

        /// <summary>
        /// Convert global coordinates to local coordinates.
        /// </summary>
        /// <param name="globalValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_4_0.IIsmPolyline3D Bentley.Structural.Ism.Api_4_0.IIsmCoordinateSystem3D.ToLocalCoordinates(Bentley.Structural.Ism.Api_4_0.IIsmPolyline3D globalValue)
        {
            return this.ToLocalCoordinates(SC.Cast(globalValue));
        }

        /// <summary>
        /// Convert global coordinates to local coordinates.
        /// </summary>
        /// <param name="globalValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_4_0.IIsmCircularArc3D Bentley.Structural.Ism.Api_4_0.IIsmCoordinateSystem3D.ToLocalCoordinates(Bentley.Structural.Ism.Api_4_0.IIsmCircularArc3D globalValue)
        {
            return this.ToLocalCoordinates(SC.Cast(globalValue));
        }

        /// <summary>
        /// Convert global coordinates to local coordinates.
        /// </summary>
        /// <param name="globalValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_4_0.IIsmLineSegment3D Bentley.Structural.Ism.Api_4_0.IIsmCoordinateSystem3D.ToLocalCoordinates(Bentley.Structural.Ism.Api_4_0.IIsmLineSegment3D globalValue)
        {
            return this.ToLocalCoordinates(SC.Cast(globalValue));
        }

        /// <summary>
        /// Convert global coordinates to local coordinates.
        /// </summary>
        /// <param name="globalValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_4_0.IIsmCurve3D Bentley.Structural.Ism.Api_4_0.IIsmCoordinateSystem3D.ToLocalCoordinates(Bentley.Structural.Ism.Api_4_0.IIsmCurve3D globalValue)
        {
            return this.ToLocalCoordinates(SC.Cast(globalValue));
        }

        /// <summary>
        /// Convert global coordinates to local coordinates.
        /// </summary>
        /// <param name="globalValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_4_0.IIsmPoint3D Bentley.Structural.Ism.Api_4_0.IIsmCoordinateSystem3D.ToLocalCoordinates(Bentley.Structural.Ism.Api_4_0.IIsmPoint3D globalValue)
        {
            return this.ToLocalCoordinates(SC.Cast(globalValue));
        }
        

        /// <summary>
        /// Convert global vector to local vector - vector direction is rotated to local coordinates.
        /// </summary>
        /// <param name="globalValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_4_0.IIsmPoint3D Bentley.Structural.Ism.Api_4_0.IIsmCoordinateSystem3D.ToLocalVector(Bentley.Structural.Ism.Api_4_0.IIsmPoint3D globalValue)
        {
            return this.ToLocalVector(SC.Cast(globalValue));
        }
        #endregion


        #region IIsmCoordinateSystem3D (5.0) **************************************************
        /// <summary>
        /// Same forwarding as the 3.0 members; the implementation type satisfies each versioned
        /// interface.
        /// </summary>
        Bentley.Structural.Ism.Api_5_0.IIsmAxesOrientation3D Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D.Axes
        {
            get { return this.Axes; }
        }
        
        
        /// <summary>
        /// Compute the representation of the coordinate system in the local space defined by the provided coordinate system.
        /// </summary>
        /// <param name="coordinateSystem">The local coordinate system.</param>
        /// <returns>The coordinate system in the local space defined by the provided coordinate system.</returns>
        Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D.InLocalCoordinates(Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InLocalCoordinates(SC.Cast(coordinateSystem));
        }

        
        /// <summary>
        /// Compute the representation of the coordinate system in the global space defined by the provided coordinate system.
        /// </summary>
        /// <param name="coordinateSystem">The global coordinate system.</param>
        /// <returns>The coordinate system in the global space defined by the provided coordinate system.</returns>
        Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D.InGlobalCoordinates(Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InGlobalCoordinates(SC.Cast(coordinateSystem));
        }

        /// <summary>
        /// Invert a coordinate system.
        /// </summary>
        Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D.Inverted()
        {
            // Returns the shared cached inverse instance, the same one the public method returns.
            return Inverted();
        }

        /// <summary>
        /// Coordinate system origin.
        /// </summary>
        /// <value></value>
        Bentley.Structural.Ism.Api_5_0.IIsmPoint3D Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D.Origin
        {
            get { return this.Origin; }
        }

        /// <summary>
        /// The axis (vector) that defines the 'R' direction.
        /// </summary>
        /// <value></value>
        Bentley.Structural.Ism.Api_5_0.IIsmPoint3D Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D.RAxis
        {
            get { return this.RAxis; }
        }

        /// <summary>
        /// The axis (vector) that defines the 'S' direction.
        /// </summary>
        /// <value></value>
        Bentley.Structural.Ism.Api_5_0.IIsmPoint3D Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D.SAxis
        {
            get { return this.SAxis; }
        }

        /// <summary>
        /// The axis (vector) that defines the 'T' direction.
        /// </summary>
        /// <value></value>
        Bentley.Structural.Ism.Api_5_0.IIsmPoint3D Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D.TAxis
        {
            get { return this.TAxis; }
        }

        /// <summary>
        /// Determine if two coordinate systems are equal.
        /// </summary>
        /// <param name="other">Other coordinate system being compared.</param>
        /// <param name="proportionalTolerance"></param>
        /// <param name="absoluteTolerance"></param>
        /// <returns></returns>
        bool Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D.Equals(Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D other, double proportionalTolerance, double absoluteTolerance)
        {
            return this.Equals(SC.Cast(other), proportionalTolerance, absoluteTolerance);
        }

        /// <summary>
        /// Convert local coordinates to global coordinates.
        /// </summary>
        /// <param name="localValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_5_0.IIsmCurveChain3D Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D.ToGlobalCoordinates(Bentley.Structural.Ism.Api_5_0.IIsmCurveChain3D localValue)
        {
            return this.ToGlobalCoordinates(SC.Cast(localValue));
        }

        /// <summary>
        /// Convert local coordinates to global coordinates.
        /// </summary>
        /// <param name="localValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D.ToGlobalCoordinates(Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D localValue)
        {
            return this.ToGlobalCoordinates(SC.Cast(localValue));
        }

        /// <summary>
        /// Convert local coordinates to global coordinates.
        /// </summary>
        /// <param name="localValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_5_0.IIsmCircularArc3D Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D.ToGlobalCoordinates(Bentley.Structural.Ism.Api_5_0.IIsmCircularArc3D localValue)
        {
            return this.ToGlobalCoordinates(SC.Cast(localValue));
        }

        /// <summary>
        /// Convert local coordinates to global coordinates.
        /// </summary>
        /// <param name="localValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_5_0.IIsmLineSegment3D Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D.ToGlobalCoordinates(Bentley.Structural.Ism.Api_5_0.IIsmLineSegment3D localValue)
        {
            return this.ToGlobalCoordinates(SC.Cast(localValue));
        }

        /// <summary>
        /// Convert local coordinates to global coordinates.
        /// </summary>
        /// <param name="localValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_5_0.IIsmCurve3D Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D.ToGlobalCoordinates(Bentley.Structural.Ism.Api_5_0.IIsmCurve3D localValue)
        {
            return this.ToGlobalCoordinates(SC.Cast(localValue));
        }

        /// <summary>
        /// Convert local coordinates to global coordinates.
        /// </summary>
        /// <param name="localValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_5_0.IIsmPoint3D Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D.ToGlobalCoordinates(Bentley.Structural.Ism.Api_5_0.IIsmPoint3D localValue)
        {
            return this.ToGlobalCoordinates(SC.Cast(localValue));
        }


        /// <summary>
        /// Convert local vector to global direction vector.
        /// </summary>
        /// <param name="localValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_5_0.IIsmPoint3D Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D.ToGlobalVector(Bentley.Structural.Ism.Api_5_0.IIsmPoint3D localValue)
        {
            return this.ToGlobalVector(SC.Cast(localValue));
        }

        /// <summary>
        /// Convert global coordinates to local coordinates.
        /// </summary>
        /// <param name="globalValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_5_0.IIsmCurveChain3D Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D.ToLocalCoordinates(Bentley.Structural.Ism.Api_5_0.IIsmCurveChain3D globalValue)
        {
            return this.ToLocalCoordinates(SC.Cast(globalValue));
        }

        /// <summary>
        /// Convert global coordinates to local coordinates.
        /// </summary>
        /// <param name="globalValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D.ToLocalCoordinates(Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D globalValue)
        {
            return this.ToLocalCoordinates(SC.Cast(globalValue));
        }

        /// <summary>
        /// Convert global coordinates to local coordinates.
        /// </summary>
        /// <param name="globalValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_5_0.IIsmCircularArc3D Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D.ToLocalCoordinates(Bentley.Structural.Ism.Api_5_0.IIsmCircularArc3D globalValue)
        {
            return this.ToLocalCoordinates(SC.Cast(globalValue));
        }

        /// <summary>
        /// Convert global coordinates to local coordinates.
        /// </summary>
        /// <param name="globalValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_5_0.IIsmLineSegment3D Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D.ToLocalCoordinates(Bentley.Structural.Ism.Api_5_0.IIsmLineSegment3D globalValue)
        {
            return this.ToLocalCoordinates(SC.Cast(globalValue));
        }

        /// <summary>
        /// Convert global coordinates to local coordinates.
        /// </summary>
        /// <param name="globalValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_5_0.IIsmCurve3D Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D.ToLocalCoordinates(Bentley.Structural.Ism.Api_5_0.IIsmCurve3D globalValue)
        {
            return this.ToLocalCoordinates(SC.Cast(globalValue));
        }

        /// <summary>
        /// Convert global coordinates to local coordinates.
        /// </summary>
        /// <param name="globalValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_5_0.IIsmPoint3D Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D.ToLocalCoordinates(Bentley.Structural.Ism.Api_5_0.IIsmPoint3D globalValue)
        {
            return this.ToLocalCoordinates(SC.Cast(globalValue));
        }
        

        /// <summary>
        /// Convert global vector to local vector - vector direction is rotated to local coordinates.
        /// </summary>
        /// <param name="globalValue"></param>
        /// <returns></returns>
        Bentley.Structural.Ism.Api_5_0.IIsmPoint3D Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D.ToLocalVector(Bentley.Structural.Ism.Api_5_0.IIsmPoint3D globalValue)
        {
            return this.ToLocalVector(SC.Cast(globalValue));
        }
        #endregion
    }
}
