using System;
using System.Linq;
using Bentley.GeometryNET;
namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// Base class for handlers that replace dispatched geometry by remapped geometry.
    /// Replacements announced during a dispatch are collected and handed out by ClaimReplacement;
    /// more than one replacement is gathered into a group.
    /// </summary>
    internal class RemapCGType : NullDDHandler
        {
        /// <summary>Boundary type value of an open curve vector.</summary>
        protected const int BoundaryTypeOpen = 1;
        /// <summary>Boundary type value of a closed curve vector.</summary>
        protected const int BoundaryTypeClosed = 2;
        /// <summary>Boundary type value of a union region.</summary>
        protected const int BoundaryTypeUnion = 3;
        /// <summary>Boundary type value of a parity region.</summary>
        protected const int BoundaryTypeParityRegion = 4;

        /// <summary>
        /// Holds the single replacement announced so far; it is moved into m_group as soon as a
        /// second replacement arrives, so at most one of m_geometry and m_group is non-null.
        /// </summary>
        private IGeometry m_geometry;
        private IGroupConstruction m_group;
        /// <summary>
        /// Never reset by ClaimReplacement, so once any error is reported every later claim on this
        /// handler instance returns its default.
        /// </summary>
        private int m_numErrors;
        private int m_numChanged;
        /// <summary>
        /// Factory which creates the remapped object instances.
        /// </summary>
        protected AbstractFactory m_factory;

        /// <summary>
        /// Constructor, accepting a AbstractFactory.
        /// </summary>
        /// <param name="factory">
        /// An AbstractFactory which will create the remapped object instances.
        /// </param>
        protected RemapCGType(AbstractFactory factory)
            {
            m_factory = factory;
            }

        /// <summary>
        /// Count an error; once an error is counted, ClaimReplacement returns its default.
        /// </summary>
        protected void ReportError()
            {
            m_numErrors++;
            }

        /// <summary>
        /// Record a replacement for the dispatched geometry.
        /// </summary>
        protected void AnnounceReplacement(IGeometry source, IGeometry replacement)
            {
            // Once a group exists, every further replacement joins it.
            if (m_group != null)
                {
                m_group.AddMember(replacement);
                }
            else if (m_geometry == null)
                {
                m_geometry = replacement;
                }
            else
                {
                // Second replacement: the held single geometry becomes the first group member, so
                // announcement order is kept, e.g. A then B gives a group [A, B].
                m_group = m_factory.NewGroup();
                m_group.AddMember(m_geometry);
                m_geometry = null;
                m_group.AddMember(replacement);
                }
            // Counts every announcement, including those that went into a group; nothing shown
            // reads it.
            m_numChanged++;
            }

        /// <summary>
        /// Return the recorded replacement (a single geometry or a group) and clear it.
        /// Returns defaultResult if nothing was recorded or an error was reported.
        /// </summary>
        internal IGeometry ClaimReplacement(IGeometry defaultResult)
            {
            IGeometry result = defaultResult;
            // An error discards any recorded replacement without clearing it, so the stale state
            // stays for the next dispatch.
            if (m_numErrors != 0)
                return defaultResult;

            if (m_group != null)
                {
                // The group is validated only when claimed, after all members have been added; the
                // result of validation is not checked.
                m_group.ValidateConstruction();
                result = m_group;
                }
            else if (m_geometry != null)
                {
                result = m_geometry;
                }
            // Clearing here lets the same handler be dispatched again for the next object, as the
            // nested dispatches in MapToISurface and the ruled sweeps rely on.
            m_group = null;
            m_geometry = null;
            return result;
            }
        }  // class RemapCGType

    /// <summary>
    /// A DDHandlers_RemapToStrongCGType remaps dgn types and some general types to strongly typed
    /// curve, surface and solid types according to the following rules:
    /// * IDgnCurveVector: open boundary types are mapped to ICurveChain; closed and union types are mapped
    ///           to ICircularDisk, IEllipticDisk, IPolygon or ISurfacePatch; parity regions are mapped to an
    ///           ISurfacePatch whose first member is the exterior loop and whose other members are holes.
    /// * IDgnExtrusion and IDgnRotationalSweep are mapped to ISolidBySweptSurface or ISurfaceBySweptCurve,
    ///                     depending on the capped flag of the dgn object.
    /// * IDgnRuledSweep is mapped to ISolidByRuledSweep or ISurfaceByRuledSweep,
    ///                     depending on the capped flag of the dgn object.
    /// * IDgnCone is mapped to ICircularCylinder, ICircularCone or a skewed cone, depending on its geometry.
    /// * IDgnTorusPipe is mapped to a torus pipe.
    /// * IDgnSphere is mapped to ISphere if its radii are equal and its latitude sweep is full.
    /// * IDgnBox is mapped to IBlock if it is a right rectangular prism.
    /// * ICircularCone, IEllipticDisk and IEllipticArc with equal radii are mapped to ICircularCylinder,
    ///                     ICircularDisk and ICircularArc.
    /// * ISurfacePatch without holes is mapped to a simple surface where possible.
    /// </summary>
    internal class DDHandlers_RemapToStrongCGType : RemapCGType
        {
        /// <summary>
        /// Default constructor, accepting a AbstractFactory.
        /// </summary>
        /// <param name="factory">
        /// An AbstractFactory which will create the remapped object instances.
        /// </param>
        public DDHandlers_RemapToStrongCGType(AbstractFactory factory)
            : base(factory)
            {
            }

        //! BEGIN WORKAROUND: TFS#195785
        /// <summary>
        /// Maps the given ISweepable to an ICurve.
        /// <para>
        /// If passed ISweepable is an ICurve, returns it as-is; if demoteSurfacePatch is set, the boundary
        ///     of a circular disk, elliptic disk or polygon is extracted; the boundary of a dgn curve vector
        ///     is always extracted.
        /// </para>
        /// </summary>
        /// 
        /// <param name="sweepable">
        /// Curve or surface to map.
        /// </param>
        /// 
        /// <param name="demoteSurfacePatch">
        /// If true, ISurfacePatch types will be mapped to ICurve.
        /// </param>
        /// 
        /// <returns>
        /// Returns a ICurve instance, or null if no mapping applies.
        /// </returns>
        internal ICurve MapToICurve(ISweepable sweepable, bool demoteSurfacePatch)
            {
            var curve = sweepable as ICurve;
            if(curve != null)
                return curve;

            // A dgn curve vector gets its boundary extracted whether or not demoteSurfacePatch is
            // set, so its test below repeats this branch's test.
            if (demoteSurfacePatch)
                {
                if (sweepable is ICircularDisk)
                    return m_factory.ExtractBoundary(sweepable as ICircularDisk);

                if (sweepable is IEllipticDisk)
                    return m_factory.ExtractBoundary(sweepable as IEllipticDisk);

                if (sweepable is IPolygon)
                    return m_factory.ExtractBoundary(sweepable as IPolygon);

                if (sweepable is IDgnCurveVector)
                    return m_factory.ExtractBoundary(sweepable as IDgnCurveVector);
                }

            // Reached only when demoteSurfacePatch is false, or when it is true and the sweepable
            // is none of the types above.
            if (sweepable is IDgnCurveVector)
                return m_factory.ExtractBoundary(sweepable as IDgnCurveVector);

            return null;
            }

        /// <summary>
        /// Maps the given ISweepable to instance of ISurface.
        /// If passed ISweepable is ISurface returns it as-is; a dgn curve vector is dispatched to this handler
        /// and its replacement is returned if it is an ISurface.
        /// </summary>
        /// 
        /// <param name="sweepable">
        /// Curve or surface to map.
        /// </param>
        /// 
        /// <returns>
        /// Returns a ISurface instance, or null if no mapping applies.
        /// </returns>
        internal ISurface MapToISurface(ISweepable sweepable)
            {
            var surface = sweepable as ISurface;
            if(surface != null)
                {
                return surface;
                }

            if (sweepable is IDgnCurveVector)
                {
                // Dispatching to this handler runs the curve vector rules of
                // DDHandle(IDgnCurveVector); the replacement is then claimed at once so it cannot
                // mix with any outer pending replacement.
                sweepable.DispatchToDDHandler(this);
                var geometryNET = ClaimReplacement(sweepable);
                // A replacement that is not an ISurface, such as the curve chain of an open
                // boundary, gives null rather than the curve vector.
                if(geometryNET != sweepable && geometryNET is ISurface)
                    return geometryNET as ISurface;
                }

            return null;
            }
        //! END WORKAROUND: TFS#195785
        
        bool CollectPrimitiveCurves(IDgnCurveVector cv, out ICurveChain chain)
            {
            // The chain is handed out even when members are skipped, so callers always get a
            // non-null chain; the return value tells whether every member was a primitive curve.
            ICurveChainConstruction carrier = m_factory.NewCurveChain();
            chain = carrier;        // always an array ... but unsatisfactory if there are empty faces.
            int numComplicated = 0;
            foreach (IDgnCurveVectorMember memberi in cv.Members())
                {
                IPrimitiveCurve primitiveCurve = memberi as IPrimitiveCurve;
                if (primitiveCurve != null)
                    {
                    carrier.AddCurve (primitiveCurve);
                    }
                else
                    {
                    // do not expect this to happen ...
                    numComplicated++;
                    }
                }
            carrier.ValidateConstruction ();
            // False when any member was not a primitive curve; the chain then holds only the
            // primitive members.
            return numComplicated == 0;
            }
        /// <summary>
        /// Dgn Dispatch 
        /// Open curve vectors are mapped to a curve chain.
        /// Closed and union curve vectors are mapped to a simple surface if possible, else to a surface patch.
        /// Parity regions are mapped to a surface patch whose first member curve vector is the exterior loop
        /// and whose other member curve vectors are hole loops.
        /// </summary>
        public override void DDHandle(IDgnCurveVector cv)
            {
            int cvBoundaryType = cv.GetBoundaryType ();
            switch (cvBoundaryType)
                {
                case BoundaryTypeOpen:
                case BoundaryTypeClosed:
                case BoundaryTypeUnion:
                    {
                    ICurveChain carrier = null;
                    // The complete-members result is ignored here, so a partial chain can still be
                    // announced.
                    CollectPrimitiveCurves (cv, out carrier);
                    // Only open boundaries become a plain curve chain; closed and union boundaries
                    // are treated as filled areas.
                    if (cvBoundaryType == BoundaryTypeOpen)
                        this.AnnounceReplacement (cv, carrier);
                    else
                        {
                        // See if the curve chain can be simplified to a "strongly typed curve geometry object"
                        var antecedentMappedToFacet = SimplifyCurveChainToSimpleSurface (carrier);
                        // Null means the chain was not a single arc or a valid polygon, so a
                        // general surface patch with no holes is used instead.
                        if (antecedentMappedToFacet != null)
                            this.AnnounceReplacement (cv, antecedentMappedToFacet);
                        else
                            {
                            ISurfacePatchConstruction patch = m_factory.NewSurfacePatch ();
                            patch.SetExteriorLoop (carrier);
                            this.AnnounceReplacement (cv, patch);
                            }
                        }
                    break;
                    }
                // Other boundary type values announce nothing, so ClaimReplacement returns its
                // default.
                case BoundaryTypeParityRegion:
                    {
                    // We expect the curve vector to be a ParityRegion with each member being a non-parity region curve vector.
                    ISurfacePatchConstruction patch = m_factory.NewSurfacePatch ();
                    int numMemberCurveVector = 0;
                    foreach(IDgnCurveVectorMember memberi in cv.Members())
                        {
                        IDgnCurveVector memberCurveVector = memberi as IDgnCurveVector;
                        if (memberCurveVector != null)
                            {
                            ICurveChain chain;
                            // A member with non-primitive parts is left out of the patch but still
                            // counted, so a later member cannot become the exterior loop in its
                            // place.
                            if (CollectPrimitiveCurves (memberCurveVector, out chain))
                                {
                                // The first curve vector member is taken as the exterior loop;
                                // every following one is a hole.
                                if (numMemberCurveVector == 0)
                                    patch.SetExteriorLoop (chain);
                                else
                                    patch.AddHoleLoop (chain);
                                }
                            ++numMemberCurveVector;
                            }
                        }
                    // A parity region with no curve vector members announces nothing.
                    if (numMemberCurveVector > 0)
                        this.AnnounceReplacement (cv, patch);
                    }
                    break;
                }
            }
        /// <summary>
        /// Handle dispatches to IDgnExtrusion.
        /// Remaps the object by extracting its data and passing the serializable data to a factory method.
        /// </summary>
        public override void DDHandle(IDgnExtrusion dgnExtrusion)
            {
            bool capped = dgnExtrusion.GetCapped();
            DVector3d extrusionVector = dgnExtrusion.GetExtrusionVector();
            ISweepable baseGeometry = dgnExtrusion.GetBaseGeometry();

            // The rail runs from the origin by the extrusion vector; only its direction and length
            // matter to the sweep.
            ILineSegment lineSegment = m_factory.NewLineSegment(DPoint3d.Zero, DPoint3d.Zero + extrusionVector);

            // A capped extrusion whose base cannot be mapped to an ISurface, or whose solid fails
            // validation, gets no replacement.
            if(capped)
                {
                //WorkAround: Since solid sweeps along non ISurface is not yet fully implemented, we will only create a solid if we have an ISurface.
                var surface = MapToISurface(baseGeometry);
                if(surface != null)
                    {
                    var solid = m_factory.NewSolidBySweptSurface();
                    solid.SetBaseGeometry(surface);
                    solid.SetRailCurve(lineSegment);
                    if(solid.ValidateConstruction())
                        AnnounceReplacement(dgnExtrusion, solid);
                    }
                }
            else
                {
                // Do not need to remap surface_type or solid_type 
                // We expect the isurface or Icurve at this point to be simple enough to determine a dgn creation except in the case of IBSplineCurve.
                ICurve baseCurve = MapToICurve(baseGeometry, true);
                if(baseCurve != null)
                    {
                    var surface = m_factory.NewSurfaceBySweptCurve();
                    if(surface != null)
                        {
                        surface.SetBaseGeometry(baseCurve);
                        surface.SetRailCurve(lineSegment);
                        if(surface.ValidateConstruction())
                            AnnounceReplacement(dgnExtrusion, surface);
                        }
                    }
                }

            }

        /// <summary>
        /// Handle dispatches to IDgnRuledSweep.
        /// Remaps the object by extracting its data and passing the serializable data to a factory method.
        /// </summary>
        public override void DDHandle(IDgnRuledSweep dgnRuledSweep)
            {
            bool capped = dgnRuledSweep.GetCapped();
            Int32 numContour = dgnRuledSweep.GetContourCount();

            if (capped)
                {
                ISolidByRuledSweepConstruction solid = m_factory.NewSolidByRuledSweep();
                if(solid!= null)
                    {
                    // Each contour is dispatched and claimed before the next so replacements of
                    // separate contours are never gathered into one group.
                    foreach(ISweepable boundarySweepable in dgnRuledSweep.Contours())
                        {
                        boundarySweepable.DispatchToDDHandler(this);
                        // A contour that gets no replacement is added as itself; a claimed
                        // replacement that is not an ISweepable is added as null.
                        solid.AddSection(ClaimReplacement(boundarySweepable) as ISweepable);
                        }
                    if(solid.ValidateConstruction())
                        AnnounceReplacement(dgnRuledSweep, solid);
                    }
                }
            else
                {
                var surface = m_factory.NewSurfaceByRuledSweep();
                foreach(ISweepable boundarySweepable in dgnRuledSweep.Contours())
                    {
                    boundarySweepable.DispatchToDDHandler(this);
                    surface.AddSection(ClaimReplacement(boundarySweepable) as ISweepable);
                    }
                if(surface.ValidateConstruction())
                    AnnounceReplacement(dgnRuledSweep, surface);
                }
            }

        /// <summary>
        /// Handle dispatches to IDgnRotationalSweep.
        /// Remaps the object by extracting its data and passing the serializable data to a factory method.
        /// </summary>
        public override void DDHandle(IDgnRotationalSweep dgnRotationalSweep)
            {
            bool capped = dgnRotationalSweep.GetCapped();
            DVector3d axis = dgnRotationalSweep.GetAxis();
            DPoint3d center = dgnRotationalSweep.GetCenter();
            Angle sweep = dgnRotationalSweep.GetSweepAngle();
            ISweepable baseSweepable = dgnRotationalSweep.GetBaseGeometry();

            DMatrix3d matrix;
            // Builds a frame whose z column is the axis; a degenerate axis makes this fail and the
            // sweep gets no replacement.
            if(!DMatrix3d.TryOneVector(axis, 2, true, out matrix))
                return;

            PlacementZX placement = new PlacementZX (center, matrix.ColumnZ, matrix.ColumnX);
            // Unit radius arc about the axis starting at angle zero, so the rail supplies only the
            // rotation angle.
            ICircularArc arc = m_factory.NewCircularArc (placement, 1.0, Angle.Zero, sweep);

            // TFS 195661
            if (capped)
                {
                //WorkAround: Since solid sweeps along non ISurface is not yet fully implemented, we will only create a solid if we have an ISurface.
                var surface = MapToISurface(baseSweepable);
                if(surface != null)
                    {
                    ISolidBySweptSurfaceConstruction solid = m_factory.NewSolidBySweptSurface();
                    solid.SetBaseGeometry(surface);
                    solid.SetRailCurve(arc);
                    if(solid.ValidateConstruction())
                        AnnounceReplacement(dgnRotationalSweep, solid);
                    }
                }
            else
                {
                // Do not need to remap surface_type or solid_type 
                // We expect the isurface or Icurve at this point to be simple enough to determine a dgn creation except in the case of IBSplineCurve.
                ICurve baseCurve = MapToICurve(baseSweepable, true);
                if(baseCurve != null)
                    {
                    ISurfaceBySweptCurveConstruction surface = m_factory.NewSurfaceBySweptCurve();
                    surface.SetBaseGeometry(baseCurve);
                    surface.SetRailCurve(arc);
                    if(surface.ValidateConstruction())
                        AnnounceReplacement(dgnRotationalSweep, surface);
                    }
                }
            }

        /// <summary>
        /// A placement is built from the base center and the two base vectors of the dgn cone,
        /// and its normalized frame is used to transform the top center into local coordinates.
        /// If the top center lies on the local z axis, the cone is mapped to a CircularCylinder
        /// (equal radii) or a CircularCone; otherwise it is mapped to a skewed cone.
        /// </summary>
        public override void DDHandle(IDgnCone dgnCone)
            {
            DPoint3d center, centerB;
            DVector3d rVector0, rVector90;
            Double radius, radiusB;
            Boolean capped;
            dgnCone.GetDgnCone(out center, out centerB, out rVector0, out rVector90, out radius, out radiusB, out capped);

            // The frame is normalised from the base vectors, so the cone radii are passed
            // separately rather than taken from the vector lengths.
            var placement = PlacementZX.FromOriginXY(center, rVector0, rVector90);
            DTransform3d frame, frameInverse;
            if(!placement.GetNormalizedFrame(out frame, out frameInverse))
                return;

            // tgtCenter.z is the height of the top center along the base normal.
            var tgtCenter = frameInverse * centerB;
            // The point on the local z axis at that height; if it matches centerB the cone axis is
            // perpendicular to the base and not skewed.
            var checkCenter = frame.MultiplyPoint(0.0, 0.0, tgtCenter.z);
            if(Geometry.AlmostEqual(centerB, checkCenter))
                {
                if(Geometry.AlmostEqual(radius, radiusB))
                    AnnounceReplacement(dgnCone, m_factory.NewCircularCylinder(placement, tgtCenter.z, radius, capped));
                else
                    AnnounceReplacement(dgnCone, m_factory.NewCircularCone(placement, tgtCenter.z, radius, radiusB, capped));
                }
            else
                {
                AnnounceReplacement(dgnCone, m_factory.NewSkewedCone(placement, centerB, radius, radiusB, capped));
                }
            }

        /// <summary>
        /// Handler for dgn torus pipe dispatch to map to csharp torus pipe.
        /// </summary>
        /// <param name="dgnTorusPipe">Dgn torus to dispatch to</param>
        public override void DDHandle (IDgnTorusPipe dgnTorusPipe)
            {
            IPlacement origin;
            double majorRadius, minorRadius;
            Angle sweepAngle, startAngle;
            bool capped;
            // Announces nothing if the torus data cannot be read.
            if (AbstractFactory.GetTorusPipe (dgnTorusPipe, out origin, out majorRadius, out minorRadius, out sweepAngle, out startAngle, out capped))
                {
                AnnounceReplacement (dgnTorusPipe, m_factory.NewTorusPipe (origin, majorRadius, minorRadius, sweepAngle, startAngle, capped));
                }
            }

        /// <summary>
        /// True only for a start of -90 degrees with a 180 degree sweep, i.e. pole to pole; angles
        /// are compared without shifting by a full turn.
        /// </summary>
        private bool IsFullLatitudeSweep(Bentley.GeometryNET.Angle startLatitude, Bentley.GeometryNET.Angle SweepLatitude)
            {
            if (Bentley.GeometryNET.Angle.AlmostEqualNoPeriodShift (startLatitude, Bentley.GeometryNET.Angle.FromRadians (-Math.PI / 2.0)) &&
                Bentley.GeometryNET.Angle.AlmostEqualNoPeriodShift(SweepLatitude , Bentley.GeometryNET.Angle.FromRadians (Math.PI)))
                return true;

            return false;
            }
        
        /// <summary>
        /// Handler for dgn sphere dispatch to map to csharp sphere.
        /// </summary>
        /// <param name="dgnSphere">Dgn sphere to dispatch to</param>
        public override void DDHandle(IDgnSphere dgnSphere)
            {
            DPoint3d center;
            DVector3d xvector, yvector, zvector;
            double radiusx, radiusy;
            Angle startLatitude, sweepLatitude;
            Boolean capped;
            dgnSphere.GetDgnSphere(out center, out xvector, out yvector, out radiusx, out radiusy, out startLatitude, out sweepLatitude, out capped);
            PlacementZX localPlacement = PlacementZX.FromOriginXY(center, xvector, yvector);

            // Overwrites center and the axis vectors with normalised values; only the success
            // result is used afterwards.
            if (!localPlacement.GetNormalizedFrame(out center, out xvector, out yvector, out zvector))
                return;

            // A sphere with unequal radii or a partial latitude band stays unmapped.
            if(Geometry.AlmostEqual(radiusx, radiusy)
                    && IsFullLatitudeSweep(startLatitude, sweepLatitude)
                        )
                AnnounceReplacement(dgnSphere, m_factory.NewSphere (localPlacement, radiusx));
            }
        /// <summary>
        /// Try to convert a curve chain holding a single elliptic arc, circular arc or line string to an ISurface.
        /// </summary>
        /// <param name="chain">Curve chain to convert.</param>
        /// <returns>The surface, or null if the chain cannot be converted.</returns>
        internal ISurface SimplifyCurveChainToSimpleSurface(ICurveChain chain)
            {
            // Chains with zero or several curves are never simplified.
            if (chain != null
                && chain.GetCurveCount() == 1)
                {
                foreach(var curvePrimitive in chain.Curves ())
                    {
                    if (curvePrimitive is IEllipticArc)
                        {
                        var arc = curvePrimitive as IEllipticArc;
                        IPlacement center;
                        Double rVector0, rVector90;
                        Angle start, sweep;
                        arc.GetEllipticArc(out center, out rVector0, out rVector90, out start, out sweep);
                        // The arc start and sweep are ignored, so a partial elliptic or circular
                        // arc becomes a full disk.
                        return m_factory.NewEllipticDisk(center, rVector0, rVector90);
                        }
                    else if(curvePrimitive is ICircularArc)
                        {
                        ICircularArc primitive = curvePrimitive as ICircularArc;
                        IPlacement placement;
                        Double radius;
                        Angle start, sweep;
                        primitive.GetCircularArc(out placement, out radius, out start, out sweep);
                        return m_factory.NewCircularDisk (placement, radius);

                        }
                    else if (curvePrimitive is ILineString)
                        {
                        ILineString line = curvePrimitive as ILineString;
                        IPolygonConstruction polygon = m_factory.NewPolygon();
                        foreach(var index in line.Points())
                            {
                            polygon.AddPoint(index);
                            }
                        // A line string that does not validate as a polygon falls through and null
                        // is returned.
                        if (polygon.ValidateConstruction())
                            return polygon as ISurface;
                        }
                    }
                }
            return null;
            }

        /// <summary>
        /// If found, changes a face patch (with a single outer loop) to a facet.
        /// </summary>
        public override void DDHandle(Bentley.GeometryNET.Common.ISurfacePatch patch)
            {
            ICurveChain chain = patch.GetExteriorLoop ();
            // Patches with holes keep their form, since a single simple surface cannot represent
            // holes.
            if (patch.GetHoleLoopCount () == 0)
                {
                // See if the curve chain can be simplified to a "strongly typed curve geometry object"
                var remappedSurface = SimplifyCurveChainToSimpleSurface (chain);
                if (remappedSurface != null)
                    this.AnnounceReplacement (patch, remappedSurface);
                }
            }

        /// <summary>
        /// Handler for dgn box dispatch to map to csharp box.
        /// 
        /// Check if the box is a right rectangular prism.
        /// 
        /// Map the pair of radii to the block size and issue csharp box config.
        /// 
        /// </summary>
        /// <param name="dgnBox">Dgn box to dispatch to</param>
        public override void DDHandle(IDgnBox dgnBox)
            {
            DPoint3d baseOrigin, topOrigin;
            Double rVector0Length, rVector90Length, rVectorTpX, rVectorTpY;
            DVector3d rVector0, rVector90;
            Boolean capped;
            dgnBox.GetDgnBox(out baseOrigin, out topOrigin, out rVector0, out rVector90, out rVector0Length, out rVector90Length, out rVectorTpX, out rVectorTpY, out capped);
            PlacementZX localPlacement = PlacementZX.FromOriginXY(baseOrigin, rVector0, rVector90);

            DTransform3d frame, frameInverse;
            if (!localPlacement.GetNormalizedFrame(out frame, out frameInverse))
                return;
            
            // Requires the top rectangle to have the same side lengths as the base, otherwise it
            // is not a prism.
            if(Geometry.AlmostEqual(rVector0Length, rVectorTpX)
                    && Geometry.AlmostEqual(rVector90Length, rVectorTpY))
                {
                DPoint3d baseOriginA = frameInverse * baseOrigin;
                DPoint3d topOriginA = frameInverse * topOrigin;
                // The top origin must lie straight above the base origin along the local z axis
                // for a right prism.
                DPoint3d checkTopOrigin = frame.MultiplyPoint(0, 0, topOriginA.Z);

                if (Geometry.AlmostEqual(topOrigin, checkTopOrigin))
                    {
                    DPoint3d cornerA = new DPoint3d(0, 0, 0);
                    // Corner B holds the base side lengths and the height; e.g. sides 2 and 3 with
                    // top 5 above base give (2, 3, 5).
                    DPoint3d cornerB = new DPoint3d(rVector0Length, rVector90Length, topOriginA.Z - baseOriginA.Z);
                    AnnounceReplacement(dgnBox, m_factory.NewBlock(localPlacement, cornerA, cornerB, capped));
                    }
                }
            }

        /// <summary>
        /// Maps csharp circular cone with equal radii to circular cylinder.
        /// Reports radius0 as the cylinder radius.
        /// </summary>
        public override void DDHandle(Bentley.GeometryNET.Common.ICircularCone cgCircularCone)
            {
            IPlacement placement;
            Double height;
            Double radius0, radius1;
            Boolean capped;
            cgCircularCone.GetCircularCone(out placement, out height, out radius0, out radius1, out capped);
            if (Geometry.AlmostEqual(radius0,radius1))
                {
                AnnounceReplacement(cgCircularCone, m_factory.NewCircularCylinder(placement, height, radius0, capped));
                }
            }

        /// <summary>
        /// Maps csharp elliptic disk with equal rVectorLengths to circular disk.
        /// Reports rVector0Length as weighted radius.
        /// </summary>
        public override void DDHandle(Bentley.GeometryNET.Common.IEllipticDisk cgEllipticDisk)
            {
            IPlacement placement;
            Double rVector0, rVector90;
            cgEllipticDisk.GetEllipticDisk(out placement, out rVector0, out rVector90);
            if(Geometry.AlmostEqual(rVector0, rVector90))
                {
                AnnounceReplacement(cgEllipticDisk, m_factory.NewCircularDisk(placement, rVector0));
                }
            }

        /// <summary>
        /// Maps csharp elliptic arc with equal rVectorLengths to circular arc.
        /// Reports rVector0Length as weighted radius.
        /// </summary>
        public override void DDHandle(Bentley.GeometryNET.Common.IEllipticArc cgEllipticArc)
            {
            IPlacement placement;
            Double rVector0, rVector90;
            Angle startAngle, sweepAngle;
            cgEllipticArc.GetEllipticArc(out placement, out rVector0, out rVector90, out startAngle, out sweepAngle);
            if(Geometry.AlmostEqual(rVector0, rVector90))
                {
                AnnounceReplacement(cgEllipticArc, m_factory.NewCircularArc(placement, rVector0, startAngle, sweepAngle));
                }
            }

        }  // class DDHandlers_RemapToStrongCGType
    }  // namespace Bentley.GeometryNET.Common
