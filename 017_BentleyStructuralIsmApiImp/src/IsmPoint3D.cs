#region Using directives

using System;
using System.Globalization;
using System.Xml;
using Bentley.Geometry;
using B = Bentley.Geometry.Common;

#endregion

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// Structural analysis model three dimensional unitless point, also used as a vector.
    /// </summary>
    public partial class IsmPoint3D : IsmGeometric3D, Api_3_0.IIsmPoint3D, Api_4_0.IIsmPoint3D, Api_5_0.IIsmPoint3D
    {
        double m_x;
        double m_y;
        double m_z;

        public IsmPoint3D(double x, double y, double z)
        {
            m_x = x;
            m_y = y;
            m_z = z;
        }

        public IsmPoint3D(DPoint3d point) : this(point.x, point.y, point.z)
        {
        }

        public IsmPoint3D(DVector3d vector) : this(vector.x, vector.y, vector.z)
        {
        }

        public static IsmPoint3D New(B.ICoordinate coordinate)
        {
            DPoint3d dPoint3d;
            coordinate.GetCoordinate(out dPoint3d);
            return new IsmPoint3D(dPoint3d);
        }

        public static IsmPoint3D New(XmlReader reader)
        {
            CheckAtElementType(reader, "Point3D");
            double x = Double.Parse(reader["x"], CultureInfo.InvariantCulture);
            double y = Double.Parse(reader["y"], CultureInfo.InvariantCulture);
            double z = Double.Parse(reader["z"], CultureInfo.InvariantCulture);
            reader.Skip();
            return new IsmPoint3D(x, y, z);
        }

        public override bool Equals(object other)
        {
            return Equals(other as IsmPoint3D);
        }

        public override int GetHashCode()
        {
            return (X + Y + Z).GetHashCode();
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", X, Y, Z);
        }

        #region Overrides of IsmGeometric

        public override B.IGeometry CommonGeometry()
        {
            B.IGeometry retVal = new B.Coordinate(ToDPoint3d());
            IsmGeometryHelper.AddIsmGeometryTag(retVal, "IsmPoint3D");
            return retVal;
        }

        public override bool Equals(IsmGeometric other, double proportionalTolerance, double absoluteTolerance)
        {
            return Equals(other as IsmPoint3D, proportionalTolerance, absoluteTolerance);
        }

        public override IsmGeometric Scaled_Geometric(double scaleFactor)
        {
            return Scaled(scaleFactor);
        }

        public override string ToXml(int significantFigures)
        {
            string f = "G" + Math.Max(1, Math.Min(16, significantFigures)).ToString(CultureInfo.InvariantCulture);
            return string.Format(@"<Point3D x=""{0}"" y=""{1}"" z=""{2}""/>", X.ToString(f, CultureInfo.InvariantCulture),
                Y.ToString(f, CultureInfo.InvariantCulture), Z.ToString(f, CultureInfo.InvariantCulture));
        }

        public override void GetPropertyObjectTreeViewContent(XmlDocument xmlDoc, XmlElement rootNode, int significantFigures, string nameOverride, string userUnit)
        {
            string f = "G" + Math.Max(1, Math.Min(16, significantFigures)).ToString(CultureInfo.InvariantCulture);
            var displayLabelAttr = xmlDoc.CreateAttribute("displayLabel");
            displayLabelAttr.Value = IsmGeometric.FormatTreeViewContentNodeDisplayLabel(nameOverride, "Point3D");
            rootNode.Attributes.Append(displayLabelAttr);

            string[] labels = new[] { "X", "Y", "Z" };
            double[] values = new[] { X, Y, Z };
            for (int i = 0; i < 3; i++)
            {
                string valText = values[i].ToString(f, CultureInfo.InvariantCulture);
                if (!string.IsNullOrEmpty(userUnit))
                    valText += " " + userUnit;
                var valNode = xmlDoc.CreateElement("double");
                var label = xmlDoc.CreateAttribute("displayLabel");
                label.Value = labels[i];
                valNode.Attributes.Append(label);
                valNode.AppendChild(xmlDoc.CreateTextNode(valText));
                rootNode.AppendChild(valNode);
            }
        }

        #endregion

        #region Point and vector operations

        public double X { get { return m_x; } }
        public double Y { get { return m_y; } }
        public double Z { get { return m_z; } }

        public DPoint3d ToDPoint3d()
        {
            return new DPoint3d(X, Y, Z);
        }

        public DVector3d ToDVector3d()
        {
            return new DVector3d(X, Y, Z);
        }

        public double DotProduct(IsmPoint3D other)
        {
            return X * other.X + Y * other.Y + Z * other.Z;
        }

        public IsmPoint3D CrossProduct(IsmPoint3D other)
        {
            return new IsmPoint3D(Y * other.Z - Z * other.Y, Z * other.X - X * other.Z, X * other.Y - Y * other.X);
        }

        public double Distance(IsmPoint3D other)
        {
            return Minus(other).Magnitude();
        }

        public IsmPoint3D Plus(IsmPoint3D other)
        {
            return new IsmPoint3D(X + other.X, Y + other.Y, Z + other.Z);
        }

        public IsmPoint3D Minus(IsmPoint3D other)
        {
            return new IsmPoint3D(X - other.X, Y - other.Y, Z - other.Z);
        }

        public IsmPoint3D Offset(IsmPoint3D offset)
        {
            return Plus(offset);
        }

        public IsmPoint3D Times(double scaleFactor)
        {
            return new IsmPoint3D(X * scaleFactor, Y * scaleFactor, Z * scaleFactor);
        }

        public IsmPoint3D Scaled(double scaleFactor)
        {
            return Times(scaleFactor);
        }

        public double Magnitude()
        {
            return Math.Sqrt(X * X + Y * Y + Z * Z);
        }

        public IsmPoint3D UnitVector()
        {
            double magnitude = Magnitude();
            if (magnitude == 0)
            {
                IsmExceptionHelper.ThrowInvalidOperation("Cannot take unit vector of point 0,0,0.");
            }
            return new IsmPoint3D(X / magnitude, Y / magnitude, Z / magnitude);
        }

        public bool IsUnitVector(double tolerance)
        {
            return Math.Abs(Magnitude() - 1.0) <= tolerance;
        }

        public bool Equals(IsmPoint3D other, double proportionalTolerance, double absoluteTolerance)
        {
            if (other == null)
                return false;
            return IsmMath.DoubleEquals(X, other.X, proportionalTolerance, absoluteTolerance) &&
                IsmMath.DoubleEquals(Y, other.Y, proportionalTolerance, absoluteTolerance) &&
                IsmMath.DoubleEquals(Z, other.Z, proportionalTolerance, absoluteTolerance);
        }

        public bool Equals(IsmPoint3D other)
        {
            if (other == null)
                return false;
            return X == other.X && Y == other.Y && Z == other.Z;
        }

        /// <summary>
        /// Two unit vectors are equal when the sine of the angle between them is within the
        /// tolerance and they point the same way.
        /// </summary>
        public bool UnitVectorEquals(IsmPoint3D otherVector, double vectorTolerance)
        {
            if (Equals(otherVector))
                return true;
            double dotProduct = DotProduct(otherVector);
            if (dotProduct < 0)
                return false;
            return CrossProduct(otherVector).Magnitude() <= vectorTolerance;
        }

        /// <summary>Parallel in either direction, compared on unit vectors.</summary>
        public bool IsParallel(IsmPoint3D otherVector, double vectorTolerance)
        {
            return UnitVector().CrossProduct(otherVector.UnitVector()).Magnitude() <= vectorTolerance;
        }

        /// <summary>Parallel and pointing the same way.</summary>
        public bool IsAligned(IsmPoint3D otherVector, double vectorTolerance)
        {
            return UnitVector().UnitVectorEquals(otherVector.UnitVector(), vectorTolerance);
        }

        public bool IsPerpendicular(IsmPoint3D otherVector, double vectorTolerance)
        {
            return Math.Abs(UnitVector().DotProduct(otherVector.UnitVector())) <= vectorTolerance;
        }

        /// <summary>Angle between the two vectors, 0 to pi.</summary>
        public double AngleBetween(IsmPoint3D otherVector)
        {
            return Math.Atan2(CrossProduct(otherVector).Magnitude(), DotProduct(otherVector));
        }

        /// <summary>
        /// Compares two points in the local axes, each axis with its own tolerance.
        /// </summary>
        public bool AxesToleranceEquals(IsmPoint3D other, IsmAxesOrientation3D axes, double rAxisTolerance, double sAxisTolerance, double tAxisTolerance)
        {
            if (other == null)
                return false;
            IsmPoint3D delta = Minus(other);
            return Math.Abs(axes.RAxis.DotProduct(delta)) <= rAxisTolerance &&
                Math.Abs(axes.SAxis.DotProduct(delta)) <= sAxisTolerance &&
                Math.Abs(axes.TAxis.DotProduct(delta)) <= tAxisTolerance;
        }

        /// <summary>
        /// An R axis is in standard direction when its first non-zero component, in X, Y, Z
        /// order, is positive.
        /// </summary>
        public bool HasStandardRAxisDirection()
        {
            double tol = IsmTolerances.VectorTolerance;
            if (Math.Abs(X) > tol) return X > 0;
            if (Math.Abs(Y) > tol) return Y > 0;
            return Z >= 0;
        }

        /// <summary>
        /// A T axis (a normal) is in standard direction when it points up: its first non-zero
        /// component, in Z, Y, X order, is positive.
        /// </summary>
        public bool HasStandardTAxisDirection()
        {
            double tol = IsmTolerances.VectorTolerance;
            if (Math.Abs(Z) > tol) return Z > 0;
            if (Math.Abs(Y) > tol) return Y > 0;
            return X >= 0;
        }

        /// <summary>The point's coordinates in the XY plane: (X, Y).</summary>
        public IsmPoint2D FlattenedToXYPlane() { return new IsmPoint2D(X, Y); }
        /// <summary>The point's coordinates in the YZ plane, whose normal is +X: (Y, Z).</summary>
        public IsmPoint2D FlattenedToYZPlane() { return new IsmPoint2D(Y, Z); }
        /// <summary>The point's coordinates in the ZX plane, whose normal is +Y: (Z, X).</summary>
        public IsmPoint2D FlattenedToZXPlane() { return new IsmPoint2D(Z, X); }
        public IsmPoint3D MirroredAboutXYPlane() { return new IsmPoint3D(X, Y, -Z); }
        public IsmPoint3D MirroredAboutYZPlane() { return new IsmPoint3D(-X, Y, Z); }
        public IsmPoint3D MirroredAboutZXPlane() { return new IsmPoint3D(X, -Y, Z); }

        /// <summary>The point projected onto the plane, in the coordinates of the plane's coordinate system (R, S).</summary>
        public IsmPoint2D FlattenedToPlane(IsmPlane3D plane)
        {
            IsmPoint3D local = plane.CoordinateSystem.ToLocalCoordinates(this);
            return new IsmPoint2D(local.X, local.Y);
        }

        /// <summary>The vector's components along the plane's R and S axes (its normal component dropped).</summary>
        public IsmPoint2D FlattenedToPlaneVector(IsmPlane3D plane)
        {
            IsmCoordinateSystem3D cs = plane.CoordinateSystem;
            return new IsmPoint2D(DotProduct(cs.RAxis), DotProduct(cs.SAxis));
        }

        public IsmPoint3D InLocalCoordinates(IsmCoordinateSystem3D coordinateSystem)
        {
            return coordinateSystem.ToLocalCoordinates(this);
        }

        public IsmPoint3D InGlobalCoordinates(IsmCoordinateSystem3D coordinateSystem)
        {
            return coordinateSystem.ToGlobalCoordinates(this);
        }

        public IsmPoint3D InLocalVectorCoordinates(IsmCoordinateSystem3D coordinateSystem)
        {
            return coordinateSystem.ToLocalVector(this);
        }

        public IsmPoint3D InGlobalVectorCoordinates(IsmCoordinateSystem3D coordinateSystem)
        {
            return coordinateSystem.ToGlobalVector(this);
        }

        #endregion

        #region Api_3_0.IIsmPoint3D Members

        double Api_3_0.IIsmPoint3D.X { get { return X; } }
        double Api_3_0.IIsmPoint3D.Y { get { return Y; } }
        double Api_3_0.IIsmPoint3D.Z { get { return Z; } }
        bool Api_3_0.IIsmPoint3D.Equals(Api_3_0.IIsmPoint3D other) { return Equals(SC.Cast(other)); }
        bool Api_3_0.IIsmPoint3D.Equals(Api_3_0.IIsmPoint3D other, double proportionalTolerance, double absoluteTolerance) { return Equals(SC.Cast(other), proportionalTolerance, absoluteTolerance); }
        double Api_3_0.IIsmPoint3D.Magnitude() { return Magnitude(); }
        Api_3_0.IIsmPoint3D Api_3_0.IIsmPoint3D.CrossProduct(Api_3_0.IIsmPoint3D other) { return CrossProduct(SC.Cast(other)); }
        double Api_3_0.IIsmPoint3D.DotProduct(Api_3_0.IIsmPoint3D other) { return DotProduct(SC.Cast(other)); }
        double Api_3_0.IIsmPoint3D.Distance(Api_3_0.IIsmPoint3D other) { return Distance(SC.Cast(other)); }
        Api_3_0.IIsmPoint3D Api_3_0.IIsmPoint3D.Offset(Api_3_0.IIsmPoint3D distance) { return Offset(SC.Cast(distance)); }
        Api_3_0.IIsmPoint3D Api_3_0.IIsmPoint3D.Plus(Api_3_0.IIsmPoint3D other) { return Plus(SC.Cast(other)); }
        Api_3_0.IIsmPoint3D Api_3_0.IIsmPoint3D.Minus(Api_3_0.IIsmPoint3D other) { return Minus(SC.Cast(other)); }
        Api_3_0.IIsmPoint3D Api_3_0.IIsmPoint3D.Times(double scaleFactor) { return Times(scaleFactor); }
        Api_3_0.IIsmPoint3D Api_3_0.IIsmPoint3D.UnitVector() { return UnitVector(); }
        bool Api_3_0.IIsmPoint3D.HasStandardRAxisDirection() { return HasStandardRAxisDirection(); }
        bool Api_3_0.IIsmPoint3D.HasStandardTAxisDirection() { return HasStandardTAxisDirection(); }
        Api_3_0.IIsmPoint3D Api_3_0.IIsmPoint3D.InLocalCoordinates(Api_3_0.IIsmCoordinateSystem3D coordinateSystem) { return InLocalCoordinates(SC.Cast(coordinateSystem)); }
        Api_3_0.IIsmPoint3D Api_3_0.IIsmPoint3D.InGlobalCoordinates(Api_3_0.IIsmCoordinateSystem3D coordinateSystem) { return InGlobalCoordinates(SC.Cast(coordinateSystem)); }
        Api_3_0.IIsmPoint3D Api_3_0.IIsmPoint3D.InLocalVectorCoordinates(Api_3_0.IIsmCoordinateSystem3D coordinateSystem) { return InLocalVectorCoordinates(SC.Cast(coordinateSystem)); }
        Api_3_0.IIsmPoint3D Api_3_0.IIsmPoint3D.InGlobalVectorCoordinates(Api_3_0.IIsmCoordinateSystem3D coordinateSystem) { return InGlobalVectorCoordinates(SC.Cast(coordinateSystem)); }

        #endregion

        #region Api_4_0.IIsmPoint3D Members

        double Api_4_0.IIsmPoint3D.X { get { return X; } }
        double Api_4_0.IIsmPoint3D.Y { get { return Y; } }
        double Api_4_0.IIsmPoint3D.Z { get { return Z; } }
        bool Api_4_0.IIsmPoint3D.Equals(Api_4_0.IIsmPoint3D other) { return Equals(SC.Cast(other)); }
        bool Api_4_0.IIsmPoint3D.Equals(Api_4_0.IIsmPoint3D other, double proportionalTolerance, double absoluteTolerance) { return Equals(SC.Cast(other), proportionalTolerance, absoluteTolerance); }
        double Api_4_0.IIsmPoint3D.Magnitude() { return Magnitude(); }
        Api_4_0.IIsmPoint3D Api_4_0.IIsmPoint3D.CrossProduct(Api_4_0.IIsmPoint3D other) { return CrossProduct(SC.Cast(other)); }
        double Api_4_0.IIsmPoint3D.DotProduct(Api_4_0.IIsmPoint3D other) { return DotProduct(SC.Cast(other)); }
        double Api_4_0.IIsmPoint3D.Distance(Api_4_0.IIsmPoint3D other) { return Distance(SC.Cast(other)); }
        Api_4_0.IIsmPoint3D Api_4_0.IIsmPoint3D.Offset(Api_4_0.IIsmPoint3D distance) { return Offset(SC.Cast(distance)); }
        Api_4_0.IIsmPoint3D Api_4_0.IIsmPoint3D.Plus(Api_4_0.IIsmPoint3D other) { return Plus(SC.Cast(other)); }
        Api_4_0.IIsmPoint3D Api_4_0.IIsmPoint3D.Minus(Api_4_0.IIsmPoint3D other) { return Minus(SC.Cast(other)); }
        Api_4_0.IIsmPoint3D Api_4_0.IIsmPoint3D.Times(double scaleFactor) { return Times(scaleFactor); }
        Api_4_0.IIsmPoint3D Api_4_0.IIsmPoint3D.UnitVector() { return UnitVector(); }
        bool Api_4_0.IIsmPoint3D.HasStandardRAxisDirection() { return HasStandardRAxisDirection(); }
        bool Api_4_0.IIsmPoint3D.HasStandardTAxisDirection() { return HasStandardTAxisDirection(); }
        Api_4_0.IIsmPoint3D Api_4_0.IIsmPoint3D.InLocalCoordinates(Api_4_0.IIsmCoordinateSystem3D coordinateSystem) { return InLocalCoordinates(SC.Cast(coordinateSystem)); }
        Api_4_0.IIsmPoint3D Api_4_0.IIsmPoint3D.InGlobalCoordinates(Api_4_0.IIsmCoordinateSystem3D coordinateSystem) { return InGlobalCoordinates(SC.Cast(coordinateSystem)); }
        Api_4_0.IIsmPoint3D Api_4_0.IIsmPoint3D.InLocalVectorCoordinates(Api_4_0.IIsmCoordinateSystem3D coordinateSystem) { return InLocalVectorCoordinates(SC.Cast(coordinateSystem)); }
        Api_4_0.IIsmPoint3D Api_4_0.IIsmPoint3D.InGlobalVectorCoordinates(Api_4_0.IIsmCoordinateSystem3D coordinateSystem) { return InGlobalVectorCoordinates(SC.Cast(coordinateSystem)); }

        #endregion

        #region Api_5_0.IIsmPoint3D Members

        double Api_5_0.IIsmPoint3D.X { get { return X; } }
        double Api_5_0.IIsmPoint3D.Y { get { return Y; } }
        double Api_5_0.IIsmPoint3D.Z { get { return Z; } }
        bool Api_5_0.IIsmPoint3D.Equals(Api_5_0.IIsmPoint3D other) { return Equals(SC.Cast(other)); }
        bool Api_5_0.IIsmPoint3D.Equals(Api_5_0.IIsmPoint3D other, double proportionalTolerance, double absoluteTolerance) { return Equals(SC.Cast(other), proportionalTolerance, absoluteTolerance); }
        double Api_5_0.IIsmPoint3D.Magnitude() { return Magnitude(); }
        Api_5_0.IIsmPoint3D Api_5_0.IIsmPoint3D.CrossProduct(Api_5_0.IIsmPoint3D other) { return CrossProduct(SC.Cast(other)); }
        double Api_5_0.IIsmPoint3D.DotProduct(Api_5_0.IIsmPoint3D other) { return DotProduct(SC.Cast(other)); }
        double Api_5_0.IIsmPoint3D.Distance(Api_5_0.IIsmPoint3D other) { return Distance(SC.Cast(other)); }
        Api_5_0.IIsmPoint3D Api_5_0.IIsmPoint3D.Offset(Api_5_0.IIsmPoint3D distance) { return Offset(SC.Cast(distance)); }
        Api_5_0.IIsmPoint3D Api_5_0.IIsmPoint3D.Plus(Api_5_0.IIsmPoint3D other) { return Plus(SC.Cast(other)); }
        Api_5_0.IIsmPoint3D Api_5_0.IIsmPoint3D.Minus(Api_5_0.IIsmPoint3D other) { return Minus(SC.Cast(other)); }
        Api_5_0.IIsmPoint3D Api_5_0.IIsmPoint3D.Times(double scaleFactor) { return Times(scaleFactor); }
        Api_5_0.IIsmPoint3D Api_5_0.IIsmPoint3D.UnitVector() { return UnitVector(); }
        bool Api_5_0.IIsmPoint3D.HasStandardRAxisDirection() { return HasStandardRAxisDirection(); }
        bool Api_5_0.IIsmPoint3D.HasStandardTAxisDirection() { return HasStandardTAxisDirection(); }
        Api_5_0.IIsmPoint3D Api_5_0.IIsmPoint3D.InLocalCoordinates(Api_5_0.IIsmCoordinateSystem3D coordinateSystem) { return InLocalCoordinates(SC.Cast(coordinateSystem)); }
        Api_5_0.IIsmPoint3D Api_5_0.IIsmPoint3D.InGlobalCoordinates(Api_5_0.IIsmCoordinateSystem3D coordinateSystem) { return InGlobalCoordinates(SC.Cast(coordinateSystem)); }
        Api_5_0.IIsmPoint3D Api_5_0.IIsmPoint3D.InLocalVectorCoordinates(Api_5_0.IIsmCoordinateSystem3D coordinateSystem) { return InLocalVectorCoordinates(SC.Cast(coordinateSystem)); }
        Api_5_0.IIsmPoint3D Api_5_0.IIsmPoint3D.InGlobalVectorCoordinates(Api_5_0.IIsmCoordinateSystem3D coordinateSystem) { return InGlobalVectorCoordinates(SC.Cast(coordinateSystem)); }

        #endregion
    }
}
