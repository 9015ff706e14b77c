using System.Linq;

namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// Remaps geometry to a normalized form so that two geometries can be compared by their coordinates.
    /// Blocks are moved so that corner A is the placement origin, swept and ruled constructions have their
    /// parts simplified, single-curve chains and curve vectors are reduced to their curve, and
    /// single-loop surface patches are reduced to polygons and disks.
    /// </summary>
    internal class DDHandlers_RemapForCoordinateComparison : RemapCGType
        {
        /// <summary>
        /// Default constructor, accepting a AbstractFactory.
        /// </summary>
        /// <param name="factory">
        /// An AbstractFactory which will create the remapped object instances.
        /// </param>
        public DDHandlers_RemapForCoordinateComparison(AbstractFactory factory)
            : base(factory)
            {
            }

        /// <summary>
        /// Move the block placement origin to corner A, so that the local corners start at zero.
        /// </summary>
        public override void DDHandle(IBlock geometryA)
            {
            IPlacement placement, localPlacement;
            DPoint3d cornerA, cornerB, localCornerA, localCornerB;
            bool capped;
            geometryA.GetBlock(out placement, out cornerA, out cornerB, out capped);
            DTransform3d localToWorld;
            if (placement.GetNormalizedFrame(out localToWorld))
                {
                // World position of corner A, which becomes the new placement origin.
                DPoint3d origin = localToWorld * cornerA;
                localToWorld.Translation = origin;
                localCornerA = DPoint3d.Zero;
                // Keeps the diagonal: corners (1,1,0) and (4,3,2) become (0,0,0) and (3,2,2).
                localCornerB = localCornerA + (cornerB - cornerA);
                // Rebuilt from the normalised frame columns, so a non-unit original placement is
                // replaced by a unit one.
                localPlacement = new PlacementZX(origin, localToWorld.ColumnZ, localToWorld.ColumnX);
                AnnounceReplacement(geometryA, m_factory.NewBlock(localPlacement, localCornerA, localCornerB, capped));
                }
            }

        /// <summary>
        /// Dispatch the surface to this handler and return its replacement if it is an ISurface, else the surface itself.
        /// </summary>
        internal ISurface SimplifyISurface(ISurface surface0)
            {
            // The replacement is claimed immediately so it does not join the outer object's
            // pending replacement.
            surface0.DispatchToDDHandler(this);
            IGeometry replacement = ClaimReplacement(surface0);
            if (replacement is ISurface)
                return replacement as ISurface;
            return surface0;
            }

        /// <summary>
        /// Simplify the base surface and remap the rail curve.
        /// </summary>
        public override void DDHandle(ISolidBySweptSurface geometryA)
            {
            ISurface baseSurface = geometryA.GetBaseGeometry();
            ISurface simplifiedBase = SimplifyISurface(baseSurface);
            ICurve railCurve = geometryA.GetRailCurve();
            ICurve remappedRail = m_factory.RemapForRailCurveComparison(railCurve);
            // Announces only when something changed, so an already normalised solid keeps its
            // identity.
            if (remappedRail != railCurve || baseSurface != simplifiedBase)
                {
                ISolidBySweptSurfaceConstruction solid = m_factory.NewSolidBySweptSurface();
                solid.SetRailCurve(remappedRail);
                solid.SetBaseGeometry(simplifiedBase);
                if (solid.ValidateConstruction())
                    AnnounceReplacement(geometryA, solid);
                }
            }

        /// <summary>
        /// Rebuild the ruled sweep from the remapped sections.
        /// </summary>
        public override void DDHandle(ISurfaceByRuledSweep geometryA)
            {
            ISurfaceByRuledSweepConstruction surface = m_factory.NewSurfaceByRuledSweep();
            foreach (ISweepable section in geometryA.Sections())
                {
                section.DispatchToDDHandler(this);
                IGeometry replacement = ClaimReplacement(section);
                if (replacement is ISweepable)
                    surface.AddSection(replacement as ISweepable);
                else
                    surface.AddSection(section);
                }
            // Always announced, even if no section changed and even if the rebuilt surface was
            // never validated.
            AnnounceReplacement(geometryA, surface);
            }

        /// <summary>
        /// Rebuild the ruled sweep solid from the remapped sections.
        /// </summary>
        public override void DDHandle(ISolidByRuledSweep geometryA)
            {
            ISolidByRuledSweepConstruction solid = m_factory.NewSolidByRuledSweep();
            foreach (ISweepable section in geometryA.Sections())
                {
                section.DispatchToDDHandler(this);
                IGeometry replacement = ClaimReplacement(section);
                if (replacement is ISweepable)
                    solid.AddSection(replacement as ISweepable);
                else
                    solid.AddSection(section);
                }
            AnnounceReplacement(geometryA, solid);
            }

        /// <summary>
        /// Return the single curve of a curve chain holding one curve, else the source.
        /// </summary>
        internal ICurve SimplifyCurveChain(ICurve source)
            {
            if (source is ICurveChain)
                {
                ICurveChain chain = source as ICurveChain;
                if (chain.GetCurveCount() == 1)
                    {
                    // Returns the single curve on the first iteration.
                    foreach (IPrimitiveCurve curve in chain.Curves())
                        return curve;
                    }
                }
            return source;
            }

        /// <summary>
        /// Simplify the base curve and remap the rail curve.
        /// </summary>
        public override void DDHandle(ISurfaceBySweptCurve geometryA)
            {
            ICurve baseCurve = geometryA.GetBaseGeometry();
            ICurve simplifiedBase = SimplifyCurveChain(baseCurve);
            ICurve railCurve = geometryA.GetRailCurve();
            ICurve remappedRail = m_factory.RemapForRailCurveComparison(railCurve);
            if (remappedRail != railCurve || baseCurve != simplifiedBase)
                {
                ISurfaceBySweptCurveConstruction surface = m_factory.NewSurfaceBySweptCurve();
                surface.SetRailCurve(remappedRail);
                surface.SetBaseGeometry(simplifiedBase);
                if (surface.ValidateConstruction())
                    AnnounceReplacement(geometryA, surface);
                }
            }

        /// <summary>
        /// Map a surface patch without holes and with a single curve to a polygon, circular disk or elliptic disk.
        /// </summary>
        public override void DDHandle(ISurfacePatch patch)
            {
            // Unlike the strong type remap, a partial arc is here also filled as a complete disk,
            // because start and sweep are ignored.
            if (patch.GetHoleLoopCount() == 0)
                {
                ICurveChain chain = patch.GetExteriorLoop();
                if (chain.GetCurveCount() == 1)
                    {
                    foreach (IPrimitiveCurve curve in chain.Curves())
                        {
                        if (curve is ILineString)
                            {
                            IPolygonConstruction polygon = m_factory.NewPolygon();
                            ILineString lineString = curve as ILineString;
                            foreach (DPoint3d point in lineString.Points())
                                {
                                polygon.AddPoint(point);
                                }
                            if (polygon.ValidateConstruction())
                                AnnounceReplacement(patch, polygon);
                            }
                        else if (curve is ICircularArc)
                            {
                            IPlacement placement;
                            double radius;
                            Angle startAngle, sweepAngle;
                            (curve as ICircularArc).GetCircularArc(out placement, out radius, out startAngle, out sweepAngle);
                            ICircularDisk disk = m_factory.NewCircularDisk(placement, radius);
                            AnnounceReplacement(patch, disk);
                            }
                        else if (curve is IEllipticArc)
                            {
                            IPlacement placement;
                            double rVector0, rVector90;
                            Angle startAngle, sweepAngle;
                            (curve as IEllipticArc).GetEllipticArc(out placement, out rVector0, out rVector90, out startAngle, out sweepAngle);
                            // Equal radii give a circular disk so the same shape always compares
                            // by one form.
                            if (!Geometry.AlmostEqual(rVector0, rVector90))
                                {
                                IEllipticDisk ellipticDisk = m_factory.NewEllipticDisk(placement, rVector0, rVector90);
                                AnnounceReplacement(patch, ellipticDisk);
                                }
                            else
                                {
                                ICircularDisk circularDisk = m_factory.NewCircularDisk(placement, rVector0);
                                AnnounceReplacement(patch, circularDisk);
                                }
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Return the primitive curve of an open curve vector with a single member, else the source.
        /// </summary>
        internal ISweepable SimplifyCurveVectorToCurve(IDgnCurveVector source)
            {
            IDgnCurveVector cv = source;
            if (cv != null)
                {
                int boundaryType = cv.GetBoundaryType();
                // Only an open curve vector with exactly one primitive member is reduced to that
                // curve.
                if (cv.GetMemberCount() == 1 && boundaryType == BoundaryTypeOpen)
                    {
                    foreach (IDgnCurveVectorMember member in cv.Members())
                        {
                        if (member is IPrimitiveCurve)
                            return member as IPrimitiveCurve;
                        }
                    }
                else if (boundaryType == BoundaryTypeOpen)
                    {
                    // This chain is built but never returned; the source is returned instead.
                    ICurveChainConstruction chain = m_factory.NewCurveChain();
                    foreach (IDgnCurveVectorMember member in cv.Members())
                        {
                        if (member is IPrimitiveCurve)
                            chain.AddCurve(member as IPrimitiveCurve);
                        }
                    }
                }
            return source;
            }

        /// <summary>
        /// Replace a dgn curve vector by its simplified curve.
        /// </summary>
        public override void DDHandle(IDgnCurveVector geometryA)
            {
            IGeometry simplified = SimplifyCurveVectorToCurve(geometryA);
            // Announces only when a reduction happened.
            if (simplified != geometryA)
                AnnounceReplacement(geometryA, simplified);
            }

        /// <summary>
        /// Replace a curve chain by its single curve.
        /// </summary>
        public override void DDHandle(ICurveChain geometryA)
            {
            ICurve simplified = SimplifyCurveChain(geometryA);
            if (simplified != geometryA)
                AnnounceReplacement(geometryA, simplified);
            }
        }  // class DDHandlers_RemapForCoordinateComparison
    }  // namespace Bentley.GeometryNET.Common
