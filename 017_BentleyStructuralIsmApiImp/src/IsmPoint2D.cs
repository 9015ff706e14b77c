/*
 * Holds an immutable two-dimensional point or vector made of two doubles, built from raw values,
 * Bentley geometry structs (any z is dropped), a common-geometry coordinate, an angle, or a
 * "Point2D" XML element. The vector operations (sums, products, rotation, normalisation, angles)
 * never change the instance and always return new points or plain numbers. Equality comes in two
 * forms: exact component comparison and a per-component tolerance check through
 * IsmMath.DoubleEquals. ToXml writes the same element shape that New(XmlReader) reads back. The
 * three versioned IIsmPoint2D interfaces are implemented explicitly and all forward to the same
 * public members.
 */
#region Using directives

using System;
using System.Globalization;
using System.Xml;
using System.Linq;
using Bentley.Geometry;
using B = Bentley.Geometry.Common;

#endregion

#pragma warning disable 1591

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// Structural analysis model two dimensional unitless point.
    /// </summary>
    public class IsmPoint2D : IsmGeometric2D, Api_3_0.IIsmPoint2D, Api_4_0.IIsmPoint2D, Api_5_0.IIsmPoint2D
    {
        /// <summary>
        /// The coordinates are assigned only in the constructors, so a point never changes after it
        /// is built; every method that moves or scales it returns a new IsmPoint2D instead.
        /// </summary>
        double m_x;
        double m_y;

        public IsmPoint2D(double x, double y)
        {
            // Set up the data members.
            // 
            m_x = x;
            m_y = y;
        }

        public IsmPoint2D(DPoint2d point)
        {
            // Set up the data members.
            // 
            m_x = point.x;
            m_y = point.y;
        }

        public IsmPoint2D(DVector2d point)
        {
            // Set up the data members.
            // 
            m_x = point.x;
            m_y = point.y;
        }

        /// <summary>
        /// Only x and y are copied, so any z value in the 3D point (and likewise in the DVector3d
        /// overload below) is discarded.
        /// </summary>
        public IsmPoint2D(DPoint3d point)
        {
            // Set up the data members.
            // 
            m_x = point.x;
            m_y = point.y;
        }

        public IsmPoint2D(DVector3d point)
        {
            // Set up the data members.
            // 
            m_x = point.x;
            m_y = point.y;
        }

        public static IsmPoint2D New(B.ICoordinate coordinate)
        {
            DPoint3d dPoint3d;
            // The coordinate is read as a full 3D point, and the z component is dropped when the
            // 2D point is built.
            coordinate.GetCoordinate(out dPoint3d);

            return new IsmPoint2D(dPoint3d.x, dPoint3d.y);
        }

        public static IsmPoint2D NewUnitVectorFromAngle(Angle angle)
        {
            // The result always has magnitude 1 up to rounding, because cos² + sin² = 1; for
            // example an angle of 90 degrees gives roughly (0, 1).
            return new IsmPoint2D(angle.Cos, angle.Sin);
        }

        public static IsmPoint2D New(XmlReader reader)
        {
            // The reader must be positioned on the "Point2D" element that ToXml writes.
            CheckAtElementType(reader, "Point2D");
            // The attributes are parsed with the invariant culture, so "1.5" reads the same on any
            // machine; a missing attribute comes back from the reader as null, and Double.Parse
            // then throws.
            double x = Double.Parse(reader["x"], CultureInfo.InvariantCulture);
            double y = Double.Parse(reader["y"], CultureInfo.InvariantCulture);
            // Skipping moves the reader past the whole element, so the caller continues at the
            // next sibling node.
            reader.Skip();
            return new IsmPoint2D(x, y);
        }

        public override bool Equals(object other)
        {
            // Any object that is not an IsmPoint2D becomes null here, and the typed Equals below
            // then returns false.
            IsmPoint2D otherPoint = other as IsmPoint2D;
            if (other == null)
            {
                return false;
            }
            return Equals(otherPoint);
        }

        public override int GetHashCode()
        {
            // Points that are exactly Equal have the same sum and so the same hash, which keeps
            // the hash contract; distinct points such as (1, 2) and (2, 1) share a hash as well.
            return (X + Y).GetHashCode();
        }

        #region Overrides of IsmCommon

        public override B.IGeometry CommonGeometry()
        {
            // The 2D point becomes a common-geometry coordinate with z = 0, tagged so it can be
            // recognised as an IsmPoint2D later.
            B.IGeometry retVal = new B.Coordinate(new DPoint3d(X, Y, 0));
            IsmGeometryHelper.AddIsmGeometryTag(retVal, "IsmPoint2D");
            return retVal;
        }
        public override bool Equals(IsmGeometric other, double proportionalTolerance, double absoluteTolerance)
        {
            // Comparing against any other kind of geometry returns false rather than throwing.
            IsmPoint2D point = other as IsmPoint2D;
            if (point == null)
            {
                return false;
            } 
            return Equals(point, proportionalTolerance, absoluteTolerance);
        }

        public override IsmGeometric Scaled_Geometric(double scaleFactor)
        {
            return Scaled(scaleFactor);
        }

        public override string ToXml(int significantFigures)
        {
            // The precision is clamped to 1..16 significant figures, so a request for 20 gives
            // "G16" and a request for 0 gives "G1"; with 3, an X of 1.23456 is written as "1.23".
            int minSigFigs = Math.Max(1, Math.Min(16, significantFigures));
            string sigFigsFormat = "G" + minSigFigs.ToString(CultureInfo.InvariantCulture);
            // The element and attribute names here must stay in step with New(XmlReader), which
            // parses this exact shape back into a point.
            string format = @"<Point2D x=""{0}"" y=""{1}""/>";
            string s = string.Format(format, X.ToString(sigFigsFormat, CultureInfo.InvariantCulture),
                Y.ToString(sigFigsFormat, CultureInfo.InvariantCulture));
            return s;
        }

        public override void GetPropertyObjectTreeViewContent(XmlDocument xmlDoc, XmlElement rootNode, int significantFigures, string nameOverride, string userUnit)
        {
            int minSigFigs = Math.Max(1, Math.Min(16, significantFigures));
            string sigFigsFormat = "G" + minSigFigs.ToString(CultureInfo.InvariantCulture);
            var rootElem = rootNode as XmlElement;
            // The display label is placed on the supplied root element itself, and one "double"
            // child is then added for each of X and Y.
            var displayLabelAttr = xmlDoc.CreateAttribute("displayLabel");
            displayLabelAttr.Value = IsmGeometric.FormatTreeViewContentNodeDisplayLabel(nameOverride, "Point2D");
            rootElem.Attributes.Append(displayLabelAttr);

            string[] xyLabels = new[] { "X", "Y" };
            double[] xyVals = new[] { X, Y };

            for (int i = 0; i < 2; i++)
            {
                string valText = xyVals[i].ToString(sigFigsFormat, CultureInfo.InvariantCulture);
                // A unit is appended only when one is given, so a null or empty userUnit leaves
                // just the bare number.
                if (!string.IsNullOrEmpty(userUnit))
                    valText += " " + userUnit;
                var valNode = xmlDoc.CreateElement("double");
                var valDisplayLabelAttr = xmlDoc.CreateAttribute("displayLabel");
                valDisplayLabelAttr.Value = xyLabels[i];
                valNode.Attributes.Append(valDisplayLabelAttr);
                var valTextNode = xmlDoc.CreateTextNode(valText);
                valNode.AppendChild(valTextNode);

                rootNode.AppendChild(valNode);
            }
        }

        public override string UserString(int significantFigures)
        {
            return IsmGeometryParser.ToUserString(this, significantFigures);
        }

        public override IsmBoundingBox2D BoundingBox
        {
            // A point's box is degenerate, with the same point as both corners.
            get { return new IsmBoundingBox2D(this, this); }
        }
        #endregion

        #region IIsmPoint2D Members

        public double X
        {
            get { return m_x; }
        }

        public double Y
        {
            get { return m_y; }
        }

        public DPoint2d ToDPoint2d()
        {
            return new DPoint2d(X, Y);
        }

        public DPoint3d ToDPoint3d()
        {
            return new DPoint3d(X, Y, 0);
        }

        public DVector3d ToDVector3d()
        {
            return new DVector3d(X, Y, 0);
        }

        public Angle ToCommonGeometryAngle()
        {
            // Atan2(Y, X) measures from the positive X axis with counter-clockwise taken as
            // positive, and it handles X = 0 without a division.
            return Bentley.Geometry.Angle.Atan2(Y, X);
        }

        public double DotProduct(IsmPoint2D other)
        {
            return X * other.X + Y * other.Y;
        }

        public double CrossProduct(IsmPoint2D other)
        {
            // This is the z component of the 3D cross product of the two vectors: positive when
            // other lies counter-clockwise of this, negative when clockwise, and zero when they
            // are parallel.
            double dotProduct = X * other.Y - Y * other.X;
            return dotProduct;
        }

        public double Distance(IsmPoint2D other)
        {
            // The distance is the magnitude of the difference vector, so it is never negative and
            // is the same in both directions.
            return Minus(other).Magnitude();
        }

        public IsmPoint2D Plus(IsmPoint2D other)
        {
            return new IsmPoint2D(X + other.X, Y + other.Y);
        }

        public IsmPoint2D Minus(IsmPoint2D other)
        {
            return new IsmPoint2D(X - other.X, Y - other.Y);
        }

        public IsmPoint2D Times(double scaleFactor)
        {
            return new IsmPoint2D(X * scaleFactor, Y * scaleFactor);
        }

        public IsmPoint2D Scaled(double scaleFactor)
        {
            return Times(scaleFactor);
        }

        public double Magnitude()
        {
            // When either component is zero, the length is simply the absolute value of the other
            // one, found without a square root; for example (0, -3) gives 3, while (3, 4) takes
            // the full path and gives 5.
            if (X == 0 || Y == 0)
                return Math.Abs(X + Y);

            return Math.Sqrt(X * X + Y * Y);
        }

        public IsmPoint2D UnitVector()
        {
            double magnitude = Magnitude();
            // A zero vector has no direction, so it goes to
            // IsmExceptionHelper.ThrowInvalidOperation before any division takes place.
            if (magnitude == 0)
            {
                IsmExceptionHelper.ThrowInvalidOperation("Cannot take unit vector of point 0,0.");
            }
            double unitX = X / magnitude;
            double unitY = Y / magnitude;
            return new IsmPoint2D(unitX, unitY);
        }

        public IsmPoint2D NormalVector()
        {
            // (Y, -X) is the vector turned 90 degrees clockwise, so (1, 0) gives (0, -1); its
            // length equals this vector's length.
            return new IsmPoint2D(Y, -X);
        }

        public bool Equals(IsmPoint2D other, double proportionalTolerance, double absoluteTolerance)
        {
            if (other == null)
                return false;

            // Each component is compared on its own with the same tolerances, so there is no
            // combined distance test.
            return
                IsmMath.DoubleEquals(X, other.X, proportionalTolerance, absoluteTolerance) &&
                IsmMath.DoubleEquals(Y, other.Y, proportionalTolerance, absoluteTolerance);
        }

        public bool Equals(IsmPoint2D other)
        {
            if (other == null)
                return false;

            // Exact floating-point comparison: results that differ only by rounding, such as 0.1 +
            // 0.2 and 0.3, are not equal here.
            return X == other.X && Y == other.Y;
        }

        /// <summary>
        /// Both vectors are expected to be unit vectors, because the test below treats the dot
        /// product as the cosine of the angle between them.
        /// </summary>
        public bool UnitVectorEquals(IsmPoint2D otherVector, double vectorTolerance)
        {
            if (Equals(otherVector))
                return true;

            double dotProduct = DotProduct(otherVector);

            // If the dot product is negative then the vectors are pointing away from each other,
            // and there is no point in considering the ortho-distance.
            if (dotProduct < 0)
                return false;

            // Ensure that our dot product is between -1 and 1.
            dotProduct = Math.Min(dotProduct * dotProduct, 1);

            // For unit vectors, sqrt(1 - cos²) is the sine of the angle between them; for example
            // a dot of 0.99 squares to 0.9801 and gives a delta of about 0.141, which passes only
            // if vectorTolerance is at least that.
            double delta = Math.Sqrt(1 - dotProduct);
            return delta <= vectorTolerance;
        }

        public IsmPoint2D MirroredAboutYAxis()
        {
            return new IsmPoint2D(-X, Y);
        }

        public IsmPoint2D Offset(IsmPoint2D offset)
        {
            return Plus(offset);
        }

        public IsmPoint2D Rotated(double angle)
        {
            double cos = Math.Cos(angle);
            double sin = Math.Sin(angle);

            // This is the standard counter-clockwise rotation by angle radians, so rotating (1, 0)
            // by π/2 gives roughly (0, 1).
            double newX = cos * X + -sin * Y;
            double newY = sin * X + cos * Y;

            return new IsmPoint2D(newX, newY);
        }

        public IsmPoint2D RotatedAbout(IsmPoint2D center, double angle)
        {
            // The point is moved so the center sits at the origin, rotated, and then moved back;
            // for example (2, 1) rotated about (1, 1) by π/2 gives roughly (1, 2).
            IsmPoint2D thisMinusCenter = Minus(center);
            IsmPoint2D rotated = thisMinusCenter.Rotated(angle);
            IsmPoint2D retVal = rotated.Plus(center);
            return retVal;
        }

        public double Angle()
        {
            // The result is in radians, in the range -π to π, measured counter-clockwise from the
            // positive X axis.
            return Math.Atan2(Y, X);
        }

        public double AngleBetween(IsmPoint2D otherVector)
        {
            double cross = CrossProduct(otherVector);
            double dot = DotProduct(otherVector);
            // Dividing both cross and dot products by the product of the lengths turns them into
            // the sine and cosine of the angle, so the inputs do not need to be unit vectors.
            double divisor = Magnitude() * otherVector.Magnitude();

            double crossScaled = cross / divisor;
            double dotScaled = dot / divisor;

            // We need to correct these to ensure that they are between -1 and 1.
            dotScaled = Math.Min(dotScaled, 1);
            dotScaled = Math.Max(dotScaled, -1);
            crossScaled = Math.Min(crossScaled, 1);
            crossScaled = Math.Max(crossScaled, -1);
            // The result is the signed angle from this vector to the other one, in radians from -π
            // to π; for example (1, 0) to (0, 1) gives cross 1 and dot 0, so the result is π/2.
            return Math.Atan2(crossScaled, dotScaled);
        }

        public bool IsUnitVector(double tolerance)
        {
            double magnitude = Magnitude();
            double magnitudeMinusUnitMagnitude = magnitude - 1.0;
            // For example, a magnitude of 1.0005 passes with a tolerance of 0.001 but fails with
            // 0.0001.
            return Math.Abs(magnitudeMinusUnitMagnitude) <= tolerance;
        }

        public IsmPoint3D MappedToXYPlane()
        {
            return new IsmPoint3D(X, Y, 0);
        }

        public IsmPoint3D MappedToZXPlane()
        {
            // X goes to global Z and Y goes to global X, so the point lies in the plane y = 0.
            return new IsmPoint3D(Y, 0, X);
        }

        public IsmPoint3D MappedToYZPlane()
        {
            // X goes to global Y and Y goes to global Z, so the point lies in the plane x = 0.
            return new IsmPoint3D(0, X, Y);
        }

        #endregion

        #region IIsmPoint2D Members
        /// <summary>
        /// Every member in this region forwards to the public member of the same name, passing
        /// interface arguments through SC.Cast first.
        /// </summary>
        double Api_3_0.IIsmPoint2D.CrossProduct(Api_3_0.IIsmPoint2D other)
        {
            return this.CrossProduct(SC.Cast(other));
        }

        double Api_3_0.IIsmPoint2D.Distance(Api_3_0.IIsmPoint2D other)
        {
            return this.Distance(SC.Cast(other));
        }

        double Api_3_0.IIsmPoint2D.DotProduct(Api_3_0.IIsmPoint2D other)
        {
            return this.DotProduct(SC.Cast(other));
        }

        bool Api_3_0.IIsmPoint2D.Equals(Api_3_0.IIsmPoint2D other, double proportionalTolerance, double absoluteTolerance)
        {
            return this.Equals(SC.Cast(other), proportionalTolerance, absoluteTolerance);
        }

        bool Api_3_0.IIsmPoint2D.Equals(Api_3_0.IIsmPoint2D other)
        {
            return this.Equals(SC.Cast(other));
        }

        double Api_3_0.IIsmPoint2D.Magnitude()
        {
            return this.Magnitude();
        }

        Api_3_0.IIsmPoint2D Api_3_0.IIsmPoint2D.Minus(Api_3_0.IIsmPoint2D other)
        {
            return this.Minus(SC.Cast(other));
        }

        Api_3_0.IIsmPoint2D Api_3_0.IIsmPoint2D.MirroredAboutYAxis()
        {
            return this.MirroredAboutYAxis();
        }

        Api_3_0.IIsmPoint2D Api_3_0.IIsmPoint2D.Offset(Api_3_0.IIsmPoint2D distance)
        {
            return this.Offset(SC.Cast(distance));
        }

        Api_3_0.IIsmPoint2D Api_3_0.IIsmPoint2D.Plus(Api_3_0.IIsmPoint2D other)
        {
            return this.Plus(SC.Cast(other));
        }

        Api_3_0.IIsmPoint2D Api_3_0.IIsmPoint2D.Rotated(double angle)
        {
            return Rotated(angle);
        }

        Api_3_0.IIsmPoint2D Api_3_0.IIsmPoint2D.RotatedAbout(Api_3_0.IIsmPoint2D center, double angle)
        {
            return RotatedAbout(SC.Cast(center), angle);
        }

        Api_3_0.IIsmPoint2D Api_3_0.IIsmPoint2D.Times(double scaleFactor)
        {
            return Times(scaleFactor);
        }

        Api_3_0.IIsmPoint2D Api_3_0.IIsmPoint2D.UnitVector()
        {
            return UnitVector();
        }

        double Api_3_0.IIsmPoint2D.X
        {
            get { return X; }
        }

        double Api_3_0.IIsmPoint2D.Y
        {
            get { return Y; }
        }
        #endregion

        #region Api.IIsmPoint2D
        /// <summary>
        /// These members forward in the same way as the Api_3_0 ones, so any change in behaviour
        /// belongs in the public members rather than here.
        /// </summary>
        double Api_4_0.IIsmPoint2D.CrossProduct(Api_4_0.IIsmPoint2D other)
        {
            return this.CrossProduct(SC.Cast(other));
        }

        double Api_4_0.IIsmPoint2D.Distance(Api_4_0.IIsmPoint2D other)
        {
            return this.Distance(SC.Cast(other));
        }

        double Api_4_0.IIsmPoint2D.DotProduct(Api_4_0.IIsmPoint2D other)
        {
            return this.DotProduct(SC.Cast(other));
        }

        bool Api_4_0.IIsmPoint2D.Equals(Api_4_0.IIsmPoint2D other, double proportionalTolerance, double absoluteTolerance)
        {
            return this.Equals(SC.Cast(other), proportionalTolerance, absoluteTolerance);
        }

        bool Api_4_0.IIsmPoint2D.Equals(Api_4_0.IIsmPoint2D other)
        {
            return this.Equals(SC.Cast(other));
        }

        double Api_4_0.IIsmPoint2D.Magnitude()
        {
            return this.Magnitude();
        }

        Api_4_0.IIsmPoint2D Api_4_0.IIsmPoint2D.Minus(Api_4_0.IIsmPoint2D other)
        {
            return this.Minus(SC.Cast(other));
        }

        Api_4_0.IIsmPoint2D Api_4_0.IIsmPoint2D.MirroredAboutYAxis()
        {
            return this.MirroredAboutYAxis();
        }

        Api_4_0.IIsmPoint2D Api_4_0.IIsmPoint2D.Offset(Api_4_0.IIsmPoint2D distance)
        {
            return this.Offset(SC.Cast(distance));
        }

        Api_4_0.IIsmPoint2D Api_4_0.IIsmPoint2D.Plus(Api_4_0.IIsmPoint2D other)
        {
            return this.Plus(SC.Cast(other));
        }

        Api_4_0.IIsmPoint2D Api_4_0.IIsmPoint2D.Rotated(double angle)
        {
            return Rotated(angle);
        }

        Api_4_0.IIsmPoint2D Api_4_0.IIsmPoint2D.RotatedAbout(Api_4_0.IIsmPoint2D center, double angle)
        {
            return RotatedAbout(SC.Cast(center), angle);
        }

        Api_4_0.IIsmPoint2D Api_4_0.IIsmPoint2D.Times(double scaleFactor)
        {
            return Times(scaleFactor);
        }

        Api_4_0.IIsmPoint2D Api_4_0.IIsmPoint2D.UnitVector()
        {
            return UnitVector();
        }

        double Api_4_0.IIsmPoint2D.X
        {
            get { return X; }
        }

        double Api_4_0.IIsmPoint2D.Y
        {
            get { return Y; }
        }

        #endregion

        #region Api_5_0.IIsmPoint2D Members

        /// <summary>
        /// These members also forward to the public members, so all three interface versions behave
        /// the same.
        /// </summary>
        double Api_5_0.IIsmPoint2D.CrossProduct(Api_5_0.IIsmPoint2D other)
        {
            return this.CrossProduct(SC.Cast(other));
        }

        double Api_5_0.IIsmPoint2D.Distance(Api_5_0.IIsmPoint2D other)
        {
            return this.Distance(SC.Cast(other));
        }

        double Api_5_0.IIsmPoint2D.DotProduct(Api_5_0.IIsmPoint2D other)
        {
            return this.DotProduct(SC.Cast(other));
        }

        bool Api_5_0.IIsmPoint2D.Equals(Api_5_0.IIsmPoint2D other, double proportionalTolerance, double absoluteTolerance)
        {
            return this.Equals(SC.Cast(other), proportionalTolerance, absoluteTolerance);
        }

        bool Api_5_0.IIsmPoint2D.Equals(Api_5_0.IIsmPoint2D other)
        {
            return this.Equals(SC.Cast(other));
        }

        double Api_5_0.IIsmPoint2D.Magnitude()
        {
            return this.Magnitude();
        }

        Api_5_0.IIsmPoint2D Api_5_0.IIsmPoint2D.Minus(Api_5_0.IIsmPoint2D other)
        {
            return this.Minus(SC.Cast(other));
        }

        Api_5_0.IIsmPoint2D Api_5_0.IIsmPoint2D.MirroredAboutYAxis()
        {
            return this.MirroredAboutYAxis();
        }

        Api_5_0.IIsmPoint2D Api_5_0.IIsmPoint2D.Offset(Api_5_0.IIsmPoint2D distance)
        {
            return this.Offset(SC.Cast(distance));
        }

        Api_5_0.IIsmPoint2D Api_5_0.IIsmPoint2D.Plus(Api_5_0.IIsmPoint2D other)
        {
            return this.Plus(SC.Cast(other));
        }

        Api_5_0.IIsmPoint2D Api_5_0.IIsmPoint2D.Rotated(double angle)
        {
            return Rotated(angle);
        }

        Api_5_0.IIsmPoint2D Api_5_0.IIsmPoint2D.RotatedAbout(Api_5_0.IIsmPoint2D center, double angle)
        {
            return RotatedAbout(SC.Cast(center), angle);
        }

        Api_5_0.IIsmPoint2D Api_5_0.IIsmPoint2D.Times(double scaleFactor)
        {
            return Times(scaleFactor);
        }

        Api_5_0.IIsmPoint2D Api_5_0.IIsmPoint2D.UnitVector()
        {
            return UnitVector();
        }

        double Api_5_0.IIsmPoint2D.X
        {
            get { return X; }
        }

        double Api_5_0.IIsmPoint2D.Y
        {
            get { return Y; }
        }

        #endregion
    }

}
