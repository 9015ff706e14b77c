using Bentley.Geometry.Common;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Xml = System.Xml;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// Trimmed surface in 3d.
    /// </summary>
    public class IsmTrimmedSurface3D : IsmGeometric3D, Api_4_0.IIsmTrimmedSurface3D, Api_5_0.IIsmTrimmedSurface3D
    {
        private IsmSurface3D m_surface;
        private IsmCurve3D[] m_boundaries;
        /// <summary>
        /// A trimmed surface with a single outer boundary.
        /// The surface is taken as the best-fit plane of the boundary.
        /// </summary>
        /// <param name="boundary">The outer boundary. Cannot be null</param>
        public IsmTrimmedSurface3D (IsmCurve3D boundary)
        {
            // Both 27 and 28 depend on FitToCurve returning null when no plane fits; that case is
            // rejected here, before the boundary is checked for closure or surface fit.
            IsmSurface3D surface = IsmPlane3D.FitToCurve(boundary);
            if (null == surface)
                IsmExceptionHelper.ThrowArgumentInvalid("boundary", "Failed to calculate boundary plane.");
            InitSingleBoundary(surface, boundary);
        }
        /// <summary>
        /// A trimmed surface with a single outer boundary.
        /// </summary>
        /// <param name="surface">The surface. Cannot be null</param>
        /// <param name="boundary">The outer boundary. Cannot be null</param>
        public IsmTrimmedSurface3D (IsmSurface3D surface, IsmCurve3D boundary)
        {
            InitSingleBoundary(surface, boundary);
        }
        /// <summary>
        /// A trimmed surface with two boundaries on a semi-cyclic surface (such as a cylinder).
        /// </summary>
        /// <param name="surface">The surface. Cannot be null</param>
        /// <param name="boundary1">The first outer boundary</param>
        /// <param name="boundary2">The second outer boundary</param>
        public IsmTrimmedSurface3D (IsmSurface3D surface, IsmCurve3D boundary1, IsmCurve3D boundary2)
        {
            InitTwoBoundaries(surface, boundary1, boundary2);
        }
        /// <summary>
        /// A trimmed surface with one or two boundaries on a semi-cyclic surface (such as a cylinder).
        /// </summary>
        /// <param name="surface">The surface. Cannot be null</param>
        /// <param name="boundaries">The boundaries. Either one or two boundaries</param>
        public IsmTrimmedSurface3D (IsmSurface3D surface, IList<IsmCurve3D> boundaries)
        {
            IsmExceptionHelper.CheckForNullArgument(boundaries, "boundaries");
            if (1 == boundaries.Count)
                InitSingleBoundary(surface, boundaries[0]);
            else if (2 == boundaries.Count)
                InitTwoBoundaries(surface, boundaries[0], boundaries[1]);
            else
                IsmExceptionHelper.ThrowArgumentInvalid("boundaries", "Invalid number of boundary curves.");
        }

        /// <summary>
        /// m_surface is assigned before ValidateBoundary runs, because the on-surface check reads
        /// m_surface.
        /// </summary>
        private void InitSingleBoundary (IsmSurface3D surface, IsmCurve3D boundary)
        {
            IsmExceptionHelper.CheckForNullArgument(surface, "surface");
            m_surface = surface;
            ValidateBoundary(boundary, "boundary");

            // On a plane, the boundary is reversed when its direction flag differs from the
            // normal's T-axis flag, so the stored outline always runs the same way relative to the
            // plane normal. Non-planar surfaces keep the caller's direction.
            if ((m_surface is IsmPlane3D) && (boundary.HasStandardBoundaryDirection() != ((m_surface as IsmPlane3D).Normal.HasStandardTAxisDirection())))
                boundary = boundary.Reversed();

            m_boundaries = new IsmCurve3D[1];
            m_boundaries[0] = boundary;
        }
        /// <summary>
        /// Two outer boundaries are allowed only on non-planar surfaces; a plane is rejected before
        /// any boundary is checked. Unlike the single-boundary case, no boundary is reversed here.
        /// </summary>
        private void InitTwoBoundaries (IsmSurface3D surface, IsmCurve3D boundary1, IsmCurve3D boundary2)
        {
            IsmExceptionHelper.CheckForNullArgument(surface, "surface");
            if (surface is IsmPlane3D)
                IsmExceptionHelper.ThrowArgumentInvalid("surface", "Surface is invalid. Only semi-cyclic surfaces (cylinders) can have multiple outer boundaries.");

            m_surface = surface;
            // The array is allocated before validation, so if boundary2 fails, the exception
            // leaves m_boundaries holding boundary1 and a null slot.
            m_boundaries = new IsmCurve3D[2];
            ValidateBoundary(boundary1, "boundary1");
            m_boundaries[0] = boundary1;
            ValidateBoundary(boundary2, "boundary2");
            m_boundaries[1] = boundary2;
        }
        /// <summary>
        /// Closure is checked before surface fit, so an open curve is reported as not closed even
        /// when it also lies off the surface.
        /// </summary>
        private void ValidateBoundary (IsmCurve3D boundary, string argumentName)
        {
            IsmExceptionHelper.CheckForNullArgument(boundary, argumentName);
            if (!boundary.IsClosed(0, IsmTolerances.ClosedCurveToleranceInApiUnits))
                IsmExceptionHelper.ThrowArgumentInvalid(argumentName, "Boundary of the trimmed surface must be closed curve.");
            if (!m_surface.IsCurveOnSurface(boundary, IsmTolerances.CurveOnSurfaceToleranceInApiUnits))
                IsmExceptionHelper.ThrowArgumentInvalid(argumentName, "Boundary does not lie on a surface.");
        }

        /// <summary>
        /// Gets the secific surface type.
        /// </summary>
        public IsmSurface3D Surface
        {
            get
            {
                return m_surface;
            }
        }
        /// <summary>
        /// Gets the list of boundaries.
        /// </summary>
        public IsmCurve3D[] Boundaries
        {
            get
            {
                return m_boundaries;
            }
        }

        /// <summary>
        /// The group layout is the one CommonGeometry writes: member 0 is the surface and members 1
        /// and 2 are boundaries. For example, 3 members give 2 boundaries. A member of the wrong
        /// type fails the cast with InvalidCastException.
        /// </summary>
        public static new IsmTrimmedSurface3D New (IGroup group)
        {
            IGeometry[] geometry = IsmGeometryHelper.ParseGroup(group);

            int count = geometry.Length;
            if (count < 2 || count > 3)
                IsmExceptionHelper.ThrowArgumentInvalid("group", "The group must contain 2 or 3 members");
            IsmSurface3D surface = (IsmSurface3D) IsmGeometryHelper.ToIsmGeometry(geometry[0]);

            List<IsmCurve3D> curves = new List<IsmCurve3D>();
            for (int i = 1; i < count; ++i)
            {
                IsmCurve3D curve = (IsmCurve3D) IsmGeometryHelper.ToIsmGeometry(geometry[i]);
                curves.Add(curve);
            }
            return new IsmTrimmedSurface3D(surface, curves);
        }
        /// <summary>
        /// The elements must match what ToXml writes: one surface element followed by one or two
        /// curve elements.
        /// </summary>
        public static new IsmTrimmedSurface3D New (XmlReader reader)
        {
            List<IsmCurve3D> curves = new List<IsmCurve3D>();
            IsmGeometric.CheckAtElementType(reader, "TrimmedSurface3D");
            reader.ReadStartElement();
            IsmSurface3D surface = (IsmSurface3D) IsmGeometryParser.ParseXml(reader);
            // Every remaining element is parsed as a curve until the closing tag. A boundary count
            // other than 1 or 2 is rejected by the list constructor.
            while (reader.IsStartElement())
            {
                IsmCurve3D curve = (IsmCurve3D) IsmGeometryParser.ParseXml(reader);
                curves.Add(curve);
            }
            reader.ReadEndElement();
            return new IsmTrimmedSurface3D(surface, curves);
        }
        /// <summary>
        /// Converts the representation to a new global coordinate system.
        /// </summary>
        /// <param name="coordinateSystem">A new global coordinate system</param>
        /// <returns>A representation of the same geometry with a new global coordinate system</returns>
        public IsmTrimmedSurface3D InGlobalCoordinates (IsmCoordinateSystem3D coordinateSystem)
        {
            IsmSurface3D surface = m_surface.InGlobalCoordinates(coordinateSystem);

            List<IsmCurve3D> boundaries = new List<IsmCurve3D>();
            foreach (IsmCurve3D curve in m_boundaries)
                boundaries.Add(curve.InGlobalCoordinates(coordinateSystem));

            // Validation is repeated here, so a conversion that moves a curve off the surface
            // beyond tolerance throws instead of returning.
            return new IsmTrimmedSurface3D(surface, boundaries);
        }
        /// <summary>
        /// Converts the representation to new local coordinates.
        /// </summary>
        /// <param name="coordinateSystem">A new coordinate system, which must be defined in local coordinates</param>
        /// <returns>A representation of the same geometry using new local coordinates</returns>
        public IsmTrimmedSurface3D InLocalCoordinates (IsmCoordinateSystem3D coordinateSystem)
        {
            IsmSurface3D surface = m_surface.InLocalCoordinates(coordinateSystem);

            List<IsmCurve3D> boundaries = new List<IsmCurve3D>();
            foreach (IsmCurve3D curve in m_boundaries)
                boundaries.Add(curve.InLocalCoordinates(coordinateSystem));

            return new IsmTrimmedSurface3D(surface, boundaries);
        }
        /// <summary>
        /// Converts the invariant representation to a Common library geometry group.
        /// </summary>
        /// <returns>Returns a Common libray geometry group.</returns>
        public override IGeometry CommonGeometry ()
        {
            Group group = new Group();
            group.AddMember(m_surface.CommonGeometry());
            foreach (IsmCurve3D boundary in m_boundaries)
                group.AddMember(boundary.CommonGeometry());
            IsmGeometryHelper.AddIsmGeometryTag(group, "IsmTrimmedSurface3D");

            return group;
        }
        /// <summary>
        /// Scale the geometric primitive by a factor.
        /// </summary>
        /// <param name="scaleFactor">A nonzero scale factor</param>
        /// <returns>A scaled surface</returns>
        public override IsmGeometric Scaled_Geometric (double scaleFactor)
        {
            IsmSurface3D scaledSurface = m_surface.Scaled_Surface(scaleFactor);

            List<IsmCurve3D> scaledBoundaries = new List<IsmCurve3D>();
            foreach (IsmCurve3D curve in m_boundaries)
                scaledBoundaries.Add(curve.Scaled(scaleFactor));

            return new IsmTrimmedSurface3D(scaledSurface, scaledBoundaries);
        }
        /// <summary>
        /// Expand or retract the trimmed surface by the given amount.
        /// </summary>
        /// <param name="expandValue">The amount to expand, if positive. Retract, if negative.</param>
        /// <returns>An expanded or retracted version of this. If not able to expand, returns null.</returns>
        public IsmTrimmedSurface3D GetExpanded (double expandValue)
        {
            // Zero is an allowable value for the expandValue.  Just return this trimmed surface.
            if (IsmMath.DoubleEquals(expandValue, 0.0, 0.0, IsmTolerances.LengthTolerance))
                return this;

            // Only one of these two casts can succeed, and the ternaries below rely on that.
            IsmCylinder3D cylinder = Surface as IsmCylinder3D;
            IsmEllipticalCylinder3D ellipCyl = Surface as IsmEllipticalCylinder3D;
            if ((null == cylinder) && (null == ellipCyl))
                return null;

            IsmCoordinateSystem3D coordSys = (null == cylinder ? ellipCyl.CoordinateSystem : cylinder.CoordinateSystem) as IsmCoordinateSystem3D;
            double newRadius1 = (null == cylinder ? ellipCyl.RAxisRadius : cylinder.Radius) + expandValue;
            // A circular cylinder uses its single radius for both values, so the zero and negative
            // checks apply to it equally.
            double newRadius2 = (null == cylinder ? ellipCyl.SAxisRadius : cylinder.Radius) + expandValue;
            if (IsmMath.DoubleEquals(newRadius1, 0.0, 0.0, IsmTolerances.LengthTolerance) ||
                IsmMath.DoubleEquals(newRadius2, 0.0, 0.0, IsmTolerances.LengthTolerance) ||
                newRadius1 < 0.0 ||
                newRadius2 < 0.0)
                return null;

            IsmSurface3D expandedSurface;
            if (null == cylinder)
                expandedSurface = new IsmEllipticalCylinder3D(coordSys, newRadius1, newRadius2);
            else
                expandedSurface = new IsmCylinder3D(coordSys, newRadius1);

            List<IsmCurve3D> expandedCurves = new List<IsmCurve3D>();
            foreach (IsmCurve3D boundary in Boundaries)
            {
                List<IsmCurve3D> primList = boundary.ToPrimitiveList();
                if ((null == primList) || (0 == primList.Count))
                    return null;

                List<IsmCurve3D> expandedPrims = new List<IsmCurve3D>();
                foreach (IsmCurve3D prim in primList)
                {
                    // Primitives of near-zero length are dropped instead of expanded; if every
                    // primitive is dropped, the whole result is null.
                    if (!IsmMath.DoubleEquals(prim.Length, 0.0, 0.0, IsmTolerances.LengthTolerance))
                    {
                        // Only the sign of expandValue is passed; the new size comes from
                        // expandedSurface.
                        IsmCurve3D expandedPrim = IsmMath3D.GetExpandedPrimitiveCurve(prim, expandedSurface, System.Math.Sign(expandValue));
                        if (null == expandedPrim)
                            return null;
                        expandedPrims.Add(expandedPrim);
                    }
                }
                if (0 == expandedPrims.Count)
                    return null;
                // A single surviving primitive is kept as is; two or more are chained in their
                // original order.
                expandedCurves.Add(1 == expandedPrims.Count ? expandedPrims[0] : new IsmCurveChain3D(expandedPrims.ToArray()));
            }
            if (0 == expandedCurves.Count)
                return null;

            // The two-boundary constructor is used whenever the count is not 1, and it would index
            // past a shorter list; Boundaries holds only 1 or 2 after construction.
            return (1 != expandedCurves.Count ? new IsmTrimmedSurface3D(expandedSurface, expandedCurves[0], expandedCurves[1]) : new IsmTrimmedSurface3D(expandedSurface, expandedCurves[0]));
        }
        /// <summary>
        /// Determines whether the given other geometry is equal to this, given a set of tolerances.
        /// </summary>
        /// <param name="other">The another geometry to compare with this object, which may be null</param>
        /// <param name="proportionalTolerance">The tolerance to be used for proportional comparisons.</param>
        /// <param name="absoluteTolerance">The tolerance to be used for absolute comparisons.</param>
        /// <returns>True if the current object is equal to the other geometry; otherwise, false.</returns>
        public override bool Equals (IsmGeometric other, double proportionalTolerance, double absoluteTolerance)
        {
            IsmTrimmedSurface3D otherTrimmedSurface = other as IsmTrimmedSurface3D;
            if (null == otherTrimmedSurface)
                return false;
            if (!m_surface.Equals(otherTrimmedSurface.Surface, proportionalTolerance, absoluteTolerance))
                return false;

            int boundariesLength = m_boundaries.Length;
            if (boundariesLength != otherTrimmedSurface.Boundaries.Length)
                return false;
            for (int i = 0; i < boundariesLength; i++)
            {
                if (!m_boundaries[i].Equals(otherTrimmedSurface.Boundaries[i], proportionalTolerance, absoluteTolerance))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <param name="significantFigures">The number of significant figures to include in the result</param>
        /// <returns>String that represents the current object.</returns>
        public override string ToXml (int significantFigures)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<TrimmedSurface3D>");
            sb.Append(m_surface.ToXml(significantFigures));
            foreach (IsmCurve3D curve in m_boundaries)
                sb.Append(curve.ToXml(significantFigures));
            sb.Append("</TrimmedSurface3D>");
            return sb.ToString();
        }

        /// <summary>
        /// Creates a content node for use by the property grid in the MultiStory, ie: the control grid.
        /// </summary>
        /// <param name="xmlDoc">The document that contains the xmlElement parameter value.</param>
        /// <param name="rootNode">The root node to add the content node to</param>
        /// <param name="significantFigures">The number of significant figures to include in the display of floating point values</param>
        /// <param name="nameOverride">An optional name to override the default object name</param>
        /// <param name="userUnit">Applies only to solids and distance geometry. Sets the user's view unit (e.g. mm, in, etc)</param>
        public override void GetPropertyObjectTreeViewContent (XmlDocument xmlDoc, XmlElement rootNode, int significantFigures, string nameOverride, string userUnit)
        {
            XmlElement root = rootNode;

            XmlAttribute attr = xmlDoc.CreateAttribute("displayLabel");
            attr.Value = IsmGeometric.FormatTreeViewContentNodeDisplayLabel(nameOverride, "TrimmedSurface3D");  // FormatTreeViewContentNodeDisplayLabel provides consistent label formatting.

            root.Attributes.Append(attr);

            XmlElement node = xmlDoc.CreateElement("IsmSurface3D");
            m_surface.GetPropertyObjectTreeViewContent(xmlDoc, node, significantFigures, "Surface", userUnit);
            root.AppendChild(node);
 
            for (int i = 0; i<m_boundaries.Length; i++)
            {
                IsmCurve3D curve3D = m_boundaries[i];
                // Boundary labels count from zero, for example "Boundary 0" and "Boundary 1".
                string curve3DName = string.Format("Boundary {0}", i);
                XmlElement curveNode = xmlDoc.CreateElement("IsmCurve3D");
                curve3D.GetPropertyObjectTreeViewContent(xmlDoc, curveNode, significantFigures, curve3DName, userUnit);
                root.AppendChild(curveNode);
            }
        }
        /// <summary>
        /// Create an opening shaped by an arbitrary opening boundary that is projected onto the surface.
        /// The boundary must be arbitrarily the shape of an opening and need not lie on the surface. 
        /// </summary>
        /// <param name="openingBoundary">The boundary of the projected opening.</param>
        /// <param name="projectionDirection">The direction that defines the axis of the projection.</param>
        /// <returns>The trimmed surface upon successful creation of an opening; otherwise, null</returns>
        public IsmTrimmedSurface3D CreateOpeningLocation (IsmCurve3D openingBoundary, IsmPoint3D projectionDirection)
        {
            // Openings are built entirely by the underlying surface; the existing boundaries of
            // this trimmed surface are not consulted.
            IsmTrimmedSurface3D openingSurface = m_surface.CreateOpeningLocation(openingBoundary, projectionDirection);
            return openingSurface;
        }
        /// <summary>
        /// Create an opening shaped by an arbitrary opening boundary that is projected perpendicular onto the surface.
        /// The boundary must be arbitrarily the shape of an opening and need not lie on the surface.
        /// If an opening cannot be created by perpendicular projection of the boundary onto the surface, null is returned.
        /// </summary>
        /// <param name="openingBoundary">The boundary of the projected opening.</param>
        /// <returns>The trimmed surface upon successful creation of an opening; otherwise, null</returns>
        public IsmTrimmedSurface3D CreateOpeningLocation (IsmCurve3D openingBoundary)
        {
            // Like the overload above, this uses only m_surface and ignores this surface's
            // boundaries.
            IsmTrimmedSurface3D openingSurface = m_surface.CreateOpeningLocation(openingBoundary);
            return openingSurface;
        }

        #region IIsmTrimmedSurface3D Members
        Api_4_0.IIsmSurface3D Api_4_0.IIsmTrimmedSurface3D.Surface
        {
            // The API 4 and API 5 members convert arguments and results with SC and forward to the
            // public members, so behavior is the same in every API version.
            get { return SC.Cast4(Surface); }
        }

        Api_4_0.IIsmCurve3D[] Api_4_0.IIsmTrimmedSurface3D.Boundaries
        {
            get { return SC.Cast4(Boundaries); }
        }

        Api_4_0.IIsmTrimmedSurface3D Api_4_0.IIsmTrimmedSurface3D.InGlobalCoordinates(Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InGlobalCoordinates(SC.Cast(coordinateSystem));
        }

        Api_4_0.IIsmTrimmedSurface3D Api_4_0.IIsmTrimmedSurface3D.InLocalCoordinates(Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InLocalCoordinates(SC.Cast(coordinateSystem));
        }

        Api_4_0.IIsmTrimmedSurface3D Api_4_0.IIsmTrimmedSurface3D.CreateOpeningLocation(Api_4_0.IIsmCurve3D openingBoundary, Api_4_0.IIsmPoint3D projectionDirection)
        {
            return CreateOpeningLocation(SC.Cast(openingBoundary), SC.Cast(projectionDirection));
        }

        Api_4_0.IIsmTrimmedSurface3D Api_4_0.IIsmTrimmedSurface3D.CreateOpeningLocation(Api_4_0.IIsmCurve3D openingBoundary)
        {
            return CreateOpeningLocation(SC.Cast(openingBoundary));
        }
        #endregion

        #region IIsmGeomtric Members
        bool Api_4_0.IIsmGeometric.Equals(Api_4_0.IIsmGeometric other, double proportionalTolerance, double absoluteTolerance)
        {
            return Equals(SC.Cast(other), proportionalTolerance, absoluteTolerance);
        }
        #endregion

        #region Geometric V5 Api conversions
        Api_5_0.IIsmSurface3D Api_5_0.IIsmTrimmedSurface3D.Surface
        {
            get { return SC.Cast5(Surface); }
        }

        Api_5_0.IIsmCurve3D[] Api_5_0.IIsmTrimmedSurface3D.Boundaries
        {
            get { return SC.Cast5(Boundaries); }
        }

        Api_5_0.IIsmTrimmedSurface3D Api_5_0.IIsmTrimmedSurface3D.InGlobalCoordinates(Api_5_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InGlobalCoordinates(SC.Cast(coordinateSystem));
        }

        Api_5_0.IIsmTrimmedSurface3D Api_5_0.IIsmTrimmedSurface3D.InLocalCoordinates(Api_5_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InLocalCoordinates(SC.Cast(coordinateSystem));
        }

        Api_5_0.IIsmTrimmedSurface3D Api_5_0.IIsmTrimmedSurface3D.CreateOpeningLocation(Api_5_0.IIsmCurve3D openingBoundary, Api_5_0.IIsmPoint3D projectionDirection)
        {
            return CreateOpeningLocation(SC.Cast(openingBoundary), SC.Cast(projectionDirection));
        }

        Api_5_0.IIsmTrimmedSurface3D Api_5_0.IIsmTrimmedSurface3D.CreateOpeningLocation(Api_5_0.IIsmCurve3D openingBoundary)
        {
            return CreateOpeningLocation(SC.Cast(openingBoundary));
        }
        #endregion
        #region IIsmGeomtric Members
        bool Api_5_0.IIsmGeometric.Equals(Api_5_0.IIsmGeometric other, double proportionalTolerance, double absoluteTolerance)
        {
            // Converts other before comparing; the base Equals returns false for anything that is
            // not a trimmed surface.
            return Equals(SC.Cast(other), proportionalTolerance, absoluteTolerance);
        }
        #endregion

    }
}
