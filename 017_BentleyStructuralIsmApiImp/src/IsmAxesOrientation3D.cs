/*
 * Represents a right-handed orthonormal frame of R, S and T unit vectors, used to express
 * directions in local or global terms. Every way of building one goes through the two-vector
 * constructor. That constructor keeps R's direction, derives T as R × S and then resets S to T ×
 * R, so only R and S are ever read from groups or XML or written to XML. The Fixed,
 * parallel-transform and coordinate-system methods return new frames, or this when nothing
 * changes, and the vector conversions rely on the axes being orthonormal. Three versioned API
 * interfaces are implemented by forwarding to the same members.
 */
using System;
using System.Text;
using System.Xml;

using Bentley.Geometry.Common;
using Bentley.Geometry;


namespace Bentley.Structural.Ism.ApiImp
{
    public class IsmAxesOrientation3D :
        IsmGeometric3D,
        Api_3_0.IIsmAxesOrientation3D,
        Api_4_0.IIsmAxesOrientation3D,
        Api_5_0.IIsmAxesOrientation3D
    {
        #region Accessors
        /// <summary>
        /// Assigned only in the constructor. After it runs, the three axes are orthonormal with T =
        /// R × S.
        /// </summary>
        IsmPoint3D m_rAxis;
        IsmPoint3D m_sAxis;
        IsmPoint3D m_tAxis;
        public IsmPoint3D RAxis
        {
            get { return m_rAxis; }
        }
        public IsmPoint3D SAxis
        {
            get { return m_sAxis; }
        }
        public IsmPoint3D TAxis
        {
            get { return m_tAxis; }
        }

        #endregion Accessors

        #region Constructors
        /// <summary>
        /// Normalizes both inputs, sets T to the unit vector of R × S, then replaces S with T × R.
        /// S thus becomes exactly perpendicular while R keeps its direction. Example: R = (2,0,0)
        /// and S = (1,1,0) normalize to (1,0,0) and (0.707,0.707,0). T becomes (0,0,1) and S
        /// becomes (0,1,0). R and S must be non-zero and not parallel, or no T direction exists.
        /// </summary>
        public IsmAxesOrientation3D(IsmPoint3D rAxis, IsmPoint3D sAxis)
        {
            m_rAxis = rAxis.UnitVector();
            m_sAxis = sAxis.UnitVector();
            m_tAxis = m_rAxis.CrossProduct(m_sAxis);
            m_tAxis = m_tAxis.UnitVector();
            m_sAxis = m_tAxis.CrossProduct(m_rAxis);
        }
        public IsmAxesOrientation3D(double rx, double ry, double rz, double sx, double sy, double sz) : this(new IsmPoint3D(rx, ry, rz), new IsmPoint3D(sx, sy, sz)) { }

        /// <summary>
        /// Builds a frame whose R follows the path's start direction and whose T is the given axis.
        /// Null input, or a T that is not perpendicular to R within loose tolerance, gives null.
        /// With R = (1,0,0) and T = (0,0,1), S = T × R = (0,1,0), and the constructor's R × S
        /// reproduces T = (0,0,1).
        /// </summary>
        public static IsmAxesOrientation3D NewFromPathAndTAxis(IsmCurve3D rAxisPath, IsmPoint3D tAxis)
        {
            if (rAxisPath == null || tAxis == null)
                return null;

            // check for perpendicularity
            IsmPoint3D rAxis = rAxisPath.StartDirection;
            tAxis = tAxis.UnitVector();
            if (!rAxis.IsPerpendicular(tAxis, IsmTolerances.LooseVectorTolerance))
                return null;

            IsmPoint3D sAxis = tAxis.CrossProduct(rAxis).UnitVector();
            return new IsmAxesOrientation3D(rAxis, sAxis);
        }


        /// <summary>
        /// Returns a frame with R along trueRAxis and S as near the current S as possible. The
        /// vector stored in tAxis is (R' × S) × R', which for a unit R' equals S minus its
        /// component along R'. That is why it is passed as the new S, and the constructor then
        /// rebuilds T. trueRAxis must not be parallel to the current S.
        /// </summary>
        public IsmAxesOrientation3D FixedForRAxis(IsmPoint3D trueRAxis)
        {
            if (m_rAxis.Equals(trueRAxis))
                return this;

            IsmPoint3D sAxis = trueRAxis.CrossProduct(m_sAxis).UnitVector();
            IsmPoint3D tAxis = sAxis.CrossProduct(trueRAxis).UnitVector();
            return new IsmAxesOrientation3D(trueRAxis, tAxis);
        }
        /// <summary>
        /// Keeps T along trueTAxis. S becomes T' × R, and R becomes S × T', which is the current R
        /// with its component along T' removed. The constructor's R × S then points along T'.
        /// Example: current R = (1,0,0) and T' = (0,0,1) give S = (0,1,0) and R = (1,0,0).
        /// </summary>
        public IsmAxesOrientation3D FixedForTAxis(IsmPoint3D trueTAxis)
        {
            if (m_tAxis.Equals(trueTAxis))
                return this;

            IsmPoint3D sAxis = trueTAxis.CrossProduct(m_rAxis).UnitVector();
            IsmPoint3D rAxis = sAxis.CrossProduct(trueTAxis).UnitVector();
            return new IsmAxesOrientation3D(rAxis, sAxis);
        }
        #endregion Constructors

        #region Static constructors

        /// <summary>
        /// The first and second geometries of the group are read as R and S. A group of any other
        /// size is rejected through IsmExceptionHelper, and T comes from the constructor.
        /// </summary>
        public static IsmAxesOrientation3D New(IGroup group)
        {
            IGeometry[] geometries = IsmGeometryHelper.ParseGroup(group);
            if (geometries.Length != 2)
                IsmExceptionHelper.ThrowArgumentInvalid("group", "The group must contain 2 coordinates");

            ICoordinate coord = null;

            coord = geometries[0] as ICoordinate;
            DPoint3d v;
            // The same DPoint3d is reused for both reads, so each IsmPoint3D is built right after
            // its own read.
            coord.GetCoordinate(out v);
            IsmPoint3D rAxis = new IsmPoint3D(v.x, v.y, v.z);

            coord = geometries[1] as ICoordinate;
            coord.GetCoordinate(out v);
            IsmPoint3D sAxis = new IsmPoint3D(v.x, v.y, v.z);

            return new IsmAxesOrientation3D(rAxis, sAxis);
        }

        /// <summary>
        /// Reads the form that ToXml writes: an AxesOrientation3D element wrapping two point
        /// elements, R then S. The reader must be positioned on that start element and ends up past
        /// its end element.
        /// </summary>
        public static IsmAxesOrientation3D New(XmlReader reader)
        {
            if (reader.NodeType != XmlNodeType.Element)
                IsmExceptionHelper.Throw("Unexpected XmlNodeType \"" + reader.NodeType.ToString() + "\"");
            if (reader.Name != "AxesOrientation3D")
                IsmExceptionHelper.Throw("XmlReader is not at an AxesOrientation3D element (instead at \"" + reader.Name + "\" element)");

            reader.ReadStartElement();
            IsmPoint3D rAxis = IsmPoint3D.New(reader);
            IsmPoint3D sAxis = IsmPoint3D.New(reader);
            reader.ReadEndElement();

            return new IsmAxesOrientation3D(rAxis, sAxis);
        }

        /// <summary>
        /// Rotates R and S by the rotation that carries fromAxis onto toAxis about their cross
        /// product, then rebuilds T. Inputs that are exactly parallel or exactly opposite give a
        /// zero cross product, and the frame is returned unchanged.
        /// </summary>
        public IsmAxesOrientation3D ParallelAxesTransform(IsmPoint3D fromAxis, IsmPoint3D toAxis)
        {
            // Check for parallelness.
            IsmPoint3D fromUnit = fromAxis.UnitVector();
            IsmPoint3D toUnit = toAxis.UnitVector();
            IsmPoint3D crossProduct = fromUnit.CrossProduct(toUnit);
            double dotProduct = fromUnit.DotProduct(toUnit);
            double crossProductMagnitude = crossProduct.Magnitude();
            if (crossProductMagnitude == 0.0)
                return this;

            // Clamp the magnitude against round-off before the ArcTan2.
            crossProductMagnitude = Math.Min(crossProductMagnitude, 1.0);

            // Get the transform.
            double rotationAngle = Math.Atan2(crossProductMagnitude, dotProduct);
            DTransform3d parallelTransform = new DTransform3d();
            DVector3d crossCVector = crossProduct.ToDVector3d();
            parallelTransform.InitRotation(ref crossCVector, Angle.FromRadians(rotationAngle));

            // New the axes orientation.
            DVector3d rAxis = this.RAxis.ToDVector3d();
            DVector3d sAxis = this.SAxis.ToDVector3d();
            DVector3d tRotatedAxis = new DVector3d(); // the other two are overwritten by the transforms
            DVector3d sRotatedAxis = new DVector3d();
            // tRotatedAxis receives the rotated R axis and sRotatedAxis the rotated S axis. They
            // become R and S of the new frame.
            parallelTransform.Multiply(ref tRotatedAxis, ref rAxis);
            parallelTransform.Multiply(ref sRotatedAxis, ref sAxis);
            
            return new IsmAxesOrientation3D(new IsmPoint3D(tRotatedAxis), new IsmPoint3D(sRotatedAxis));
        }

        // Returns the local vector equal to the given global vector.
        public IsmPoint3D ToLocalVector(IsmPoint3D globalVector)
        {
            // Projecting onto each unit axis gives the local components, which inverts
            // ToGlobalVector only because the axes are orthonormal. Example: with R = (0,1,0), S =
            // (-1,0,0) and T = (0,0,1), global (1,0,0) becomes local (0,-1,0).
            double lx = this.RAxis.DotProduct(globalVector);
            double ly = this.SAxis.DotProduct(globalVector);
            double lz = this.TAxis.DotProduct(globalVector);
            return new IsmPoint3D(lx, ly, lz);
        }

        // Returns the global vector equal to the given local vector.
        public IsmPoint3D ToGlobalVector(IsmPoint3D localVector)
        {
            // Takes a weighted sum of the axes. With the frame above, local (0,-1,0) gives -1 × S
            // = (1,0,0) again.
            double gx = this.RAxis.X * localVector.X + this.SAxis.X * localVector.Y + this.TAxis.X * localVector.Z;
            double gy = this.RAxis.Y * localVector.X + this.SAxis.Y * localVector.Y + this.TAxis.Y * localVector.Z;
            double gz = this.RAxis.Z * localVector.X + this.SAxis.Z * localVector.Y + this.TAxis.Z * localVector.Z;
            return new IsmPoint3D(gx, gy, gz);
        }

        #endregion Static constructors

        #region Public methods

        /// <summary>
        /// A null other gives false. Otherwise all three axes must match within the same tolerance
        /// through UnitVectorEquals.
        /// </summary>
        public bool Equals(IsmAxesOrientation3D other, double tolerance)
        {
            if (other == null)
                return false;

            return this.RAxis.UnitVectorEquals(other.RAxis, tolerance) && this.SAxis.UnitVectorEquals(other.SAxis, tolerance) && this.TAxis.UnitVectorEquals(other.TAxis, tolerance);
        }

        /// <summary>
        /// Only R and S are converted to the target system, and T is rebuilt from them by the
        /// constructor. InGlobalCoordinates below works the same way in the other direction.
        /// </summary>
        public IsmAxesOrientation3D InLocalCoordinates(IsmCoordinateSystem3D coordinateSystem)
        {
            IsmPoint3D rAxis = coordinateSystem.ToLocalVector(this.RAxis);
            IsmPoint3D sAxis = coordinateSystem.ToLocalVector(this.SAxis);
            return new IsmAxesOrientation3D(rAxis, sAxis);
        }

        public IsmAxesOrientation3D InGlobalCoordinates(IsmCoordinateSystem3D coordinateSystem)
        {
            IsmPoint3D rAxis = coordinateSystem.ToGlobalVector(this.RAxis);
            IsmPoint3D sAxis = coordinateSystem.ToGlobalVector(this.SAxis);
            return new IsmAxesOrientation3D(rAxis, sAxis);
        }

        #endregion Public methods

        #region IsmGeometric methods

        public override IGeometry CommonGeometry()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override string UserString(int significantFigures)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// The axes are unit directions that don't change under scaling, so the same instance is
        /// returned.
        /// </summary>
        public override IsmGeometric Scaled_Geometric(double scaleFactor)
        {
            return this;
        }

        /// <summary>
        /// Any other geometry type compares as unequal, and proportionalTolerance is used as the
        /// unit-vector tolerance.
        /// </summary>
        public override bool Equals(IsmGeometric other, double proportionalTolerance, double absoluteTolerance)
        {
            IsmAxesOrientation3D that = other as IsmAxesOrientation3D;
            if (that == null)
                return false;

            return this.Equals(that, proportionalTolerance);
        }

        #endregion IsmGeometric methods

        #region IIsmXmlExportImportable methods

        /// <summary>
        /// Only R and S are written. New(XmlReader) reads them back in that order and recomputes T.
        /// </summary>
        public override string ToXml(int significantFigures)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("<AxesOrientation3D>");
            builder.Append(this.m_rAxis.ToXml(significantFigures));
            builder.Append(this.m_sAxis.ToXml(significantFigures));
            builder.Append("</AxesOrientation3D>");
            return builder.ToString();
        }

        #endregion IIsmXmlExportImportable methods

        #region IIsmPropertyObjectTreeViewContentProvideable methods

        /// <summary>
        /// Labels rootNode itself, then appends two IsmPoint3D children labelled "R Axis" and "S
        /// Axis". T is not listed.
        /// </summary>
        public override void GetPropertyObjectTreeViewContent(XmlDocument xmlDoc, XmlElement rootNode, int significantFigures, string nameOverride, string userUnit)
        {
            // Add the xml display label to the root element.
            XmlElement dataElement = rootNode;
            XmlAttribute attribute = xmlDoc.CreateAttribute("displayLabel");
            attribute.Value = FormatTreeViewContentNodeDisplayLabel(nameOverride, "AxesOrientation3D");
            dataElement.Attributes.Append(attribute);

            XmlElement rAxisElement = xmlDoc.CreateElement("IsmPoint3D");
            XmlElement sAxisElement = xmlDoc.CreateElement("IsmPoint3D");
            this.m_rAxis.GetPropertyObjectTreeViewContent(xmlDoc, rAxisElement, significantFigures, "R Axis", null);
            this.m_sAxis.GetPropertyObjectTreeViewContent(xmlDoc, sAxisElement, significantFigures, "S Axis", null);

            dataElement.AppendChild(rAxisElement);
            dataElement.AppendChild(sAxisElement);
        }

        #endregion IIsmPropertyObjectTreeViewContentProvideable methods





        //*************************************************************************************************
        //* Implementation of various interfaces.
        //*************************************************************************************************

        #region Api_3_0.IIsmAxesOrientation3D

        bool Api_3_0.IIsmAxesOrientation3D.Equals(Api_3_0.IIsmAxesOrientation3D other, double vectorTolerance)
        {
            // Each explicit member in this block and in the Api_4_0 and Api_5_0 blocks returns the
            // result of the matching public member, so all three interface versions behave the
            // same.
            return this.Equals(SC.Cast(other), vectorTolerance);
        }

        Api_3_0.IIsmAxesOrientation3D Api_3_0.IIsmAxesOrientation3D.InLocalCoordinates(Api_3_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return this.InLocalCoordinates(SC.Cast(coordinateSystem));
        }

        Api_3_0.IIsmAxesOrientation3D Api_3_0.IIsmAxesOrientation3D.InGlobalCoordinates(Api_3_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return this.InGlobalCoordinates(SC.Cast(coordinateSystem));
        }

        Api_3_0.IIsmPoint3D Api_3_0.IIsmAxesOrientation3D.RAxis
        {
            get { return this.RAxis; }
        }

        Api_3_0.IIsmPoint3D Api_3_0.IIsmAxesOrientation3D.SAxis
        {
            get { return this.SAxis; }
        }

        Api_3_0.IIsmPoint3D Api_3_0.IIsmAxesOrientation3D.TAxis
        {
            get { return this.TAxis; }
        }

        Api_3_0.IIsmPoint3D Api_3_0.IIsmAxesOrientation3D.ToGlobalVector(Api_3_0.IIsmPoint3D localVector)
        {
            return this.ToGlobalVector(SC.Cast(localVector));
        }

        Api_3_0.IIsmPoint3D Api_3_0.IIsmAxesOrientation3D.ToLocalVector(Api_3_0.IIsmPoint3D globalVector)
        {
            return this.ToLocalVector(SC.Cast(globalVector));
        }

        #endregion Api_3_0.IIsmAxesOrientation3D

        #region Api_4_0.IIsmAxesOrientation3D

        bool Api_4_0.IIsmAxesOrientation3D.Equals(Api_4_0.IIsmAxesOrientation3D other, double vectorTolerance)
        {
            return this.Equals(SC.Cast(other), vectorTolerance);
        }

        Api_4_0.IIsmAxesOrientation3D Api_4_0.IIsmAxesOrientation3D.InLocalCoordinates(Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return this.InLocalCoordinates(SC.Cast(coordinateSystem));
        }

        Api_4_0.IIsmAxesOrientation3D Api_4_0.IIsmAxesOrientation3D.InGlobalCoordinates(Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return this.InGlobalCoordinates(SC.Cast(coordinateSystem));
        }

        Api_4_0.IIsmPoint3D Api_4_0.IIsmAxesOrientation3D.RAxis
        {
            get { return this.RAxis; }
        }

        Api_4_0.IIsmPoint3D Api_4_0.IIsmAxesOrientation3D.SAxis
        {
            get { return this.SAxis; }
        }

        Api_4_0.IIsmPoint3D Api_4_0.IIsmAxesOrientation3D.TAxis
        {
            get { return this.TAxis; }
        }

        Api_4_0.IIsmPoint3D Api_4_0.IIsmAxesOrientation3D.ToGlobalVector(Api_4_0.IIsmPoint3D localVector)
        {
            return this.ToGlobalVector(SC.Cast(localVector));
        }

        Api_4_0.IIsmPoint3D Api_4_0.IIsmAxesOrientation3D.ToLocalVector(Api_4_0.IIsmPoint3D globalVector)
        {
            return this.ToLocalVector(SC.Cast(globalVector));
        }

        #endregion Api_4_0.IIsmAxesOrientation3D

        #region Api_5_0.IIsmAxesOrientation3D

        bool Api_5_0.IIsmAxesOrientation3D.Equals(Api_5_0.IIsmAxesOrientation3D other, double vectorTolerance)
        {
            return this.Equals(SC.Cast(other), vectorTolerance);
        }

        Api_5_0.IIsmAxesOrientation3D Api_5_0.IIsmAxesOrientation3D.InLocalCoordinates(Api_5_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return this.InLocalCoordinates(SC.Cast(coordinateSystem));
        }

        Api_5_0.IIsmAxesOrientation3D Api_5_0.IIsmAxesOrientation3D.InGlobalCoordinates(Api_5_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return this.InGlobalCoordinates(SC.Cast(coordinateSystem));
        }

        Api_5_0.IIsmPoint3D Api_5_0.IIsmAxesOrientation3D.RAxis
        {
            get { return this.RAxis; }
        }

        Api_5_0.IIsmPoint3D Api_5_0.IIsmAxesOrientation3D.SAxis
        {
            get { return this.SAxis; }
        }

        Api_5_0.IIsmPoint3D Api_5_0.IIsmAxesOrientation3D.TAxis
        {
            get { return this.TAxis; }
        }

        Api_5_0.IIsmPoint3D Api_5_0.IIsmAxesOrientation3D.ToGlobalVector(Api_5_0.IIsmPoint3D localVector)
        {
            return this.ToGlobalVector(SC.Cast(localVector));
        }

        Api_5_0.IIsmPoint3D Api_5_0.IIsmAxesOrientation3D.ToLocalVector(Api_5_0.IIsmPoint3D globalVector)
        {
            return this.ToLocalVector(SC.Cast(globalVector));
        }

        #endregion Api_5_0.IIsmAxesOrientation3D
    }
}
