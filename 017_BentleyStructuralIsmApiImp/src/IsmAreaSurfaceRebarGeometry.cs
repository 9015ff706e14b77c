/*
 * Turns an area surface-rebar instance into individual bar geometry. The constructor reads the
 * detailing parameters, layout boundary, bar direction, spacing, cover and opening flag, and
 * checks them. When a check fails it logs a warning and returns with IsUseable false. When all
 * checks pass it derives hook shapes from a trial bar and sets IsUseable.
 * UndetailedGlobalBarGeometries flattens the closed planar boundary into its fitted plane, cuts
 * out member openings, shrinks the shape by the cover and hatches straight bars along the bar
 * direction. DetailedGlobalBarGeometries passes each of those bars through
 * IsmRebarGeometryBuilder.DetailBar with the shared detailing parameters, and the mass methods
 * weigh the results.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Bentley.ECObjects.Instance;
using Bentley.Geometry.Common;


namespace Bentley.Structural.Ism.ApiImp
{
    public class IsmAreaSurfaceRebarGeometry
    {
        #region Data members

        /// <summary>
        /// Set to true only as the constructor's last step. While it is false, fields past the
        /// failed check stay null or zero, so the geometry members should only be used when
        /// IsUseable is true.
        /// </summary>
        private bool m_useable;
        /// <summary>
        /// Read before any validation and shared by CalculateHookData and
        /// DetailedGlobalBarGeometries. The latter writes hook axes into it, and that change
        /// carries into later calls.
        /// </summary>
        private IsmRebarDetailingParameters m_detailingParameters;
        /// <summary>
        /// Normalized to unit length in the constructor, after its magnitude is known to be
        /// non-zero.
        /// </summary>
        private IsmPoint3D m_barDirection;
        /// <summary>
        /// Checked to be closed and planar in the constructor, then flattened into a plane-local
        /// shape again on every UndetailedGlobalBarGeometries call.
        /// </summary>
        private IsmCurve3D m_layoutBoundary;
        private double m_barSpacing;
        private double m_endAndSideCover;
        private bool m_considerMemberOpenings;
        /// <summary>
        /// Instances related through the Rebar "Members" relationship, searched for openings only
        /// when ConsiderMemberOpenings is set.
        /// </summary>
        private List<IECInstance> m_members;
        /// <summary>
        /// Hook curve placed relative to where it meets the straight part of a detailed bar. It
        /// stays null when the trial bar in CalculateHookData shows no hook and no length change.
        /// </summary>
        private IsmCurve3D m_startHook;
        private IsmCurve3D m_endHook;
        /// <summary>
        /// Set by CalculateHookData from the X position where the trial bar's straight part starts,
        /// with one formula for the hooked case and another for the unhooked case.
        /// </summary>
        private double m_startHookInset;
        private double m_endHookInset;

        #endregion Data members

        #region Public properties

        public bool IsUseable
        {
            get
            {
                return m_useable;
            }
        }
        public double BarArea
        {
            get
            {
                // A missing bar area reads as 0, which makes GetIndividualBarMass return 0.
                return m_detailingParameters.BarArea ?? 0;
            }
        }
        public double BarDiameter
        {
            get
            {
                return m_detailingParameters.BarDiameter ?? 0;
            }
        }
        public IGeometry BarDirection
        {
            get
            {
                return m_barDirection.CommonGeometry();
            }
        }
        public IGeometry LayoutBoundary
        {
            get
            {
                return m_layoutBoundary.CommonGeometry();
            }
        }
        public double BarSpacing
        {
            get
            {
                return m_barSpacing;
            }
        }
        public double EndAndSideCover
        {
            get
            {
                return m_endAndSideCover;
            }
        }
        public bool ConsiderMemberOpenings
        {
            get
            {
                return m_considerMemberOpenings;
            }
        }
        public IGeometry StartHook
        {
            get
            {
                // Null when CalculateHookData found nothing added at the start, or when it did not
                // run because validation failed.
                if (m_startHook == null)
                    return null;

                return m_startHook.CommonGeometry();
            }
        }
        public IGeometry EndHook
        {
            get
            {
                if (m_endHook == null)
                    return null;

                return m_endHook.CommonGeometry();
            }
        }
        public double StartHookInset
        {
            get
            {
                return m_startHookInset;
            }
        }
        public double EndHookInset
        {
            get
            {
                return m_endHookInset;
            }
        }
        #endregion Public properties

        #region Constructors

        /// <summary>
        /// The checks run in order, so the null tests come before the Magnitude, IsClosed and
        /// plane-fitting calls that use those values. Each failure logs the rebar's short Id and
        /// leaves the hook data and members unset.
        /// </summary>
        public IsmAreaSurfaceRebarGeometry(IECInstance surfaceRebar)
        {
            m_useable = false;

            // Get properties.
            // Read detailing data first since we won't be able to generate bar detailing parameters until done
            // and we will want to report predefined shape info for errors.
            m_detailingParameters = IsmRebarDetailingParameters.NewForSurfaceRebar(surfaceRebar);
            m_layoutBoundary = IsmEcPropertyHelper.ReadCurve3DProperty(surfaceRebar, "LayoutBoundary");
            m_barDirection = IsmEcPropertyHelper.ReadPoint3DProperty(surfaceRebar, "BarDirection");
            m_barSpacing = IsmEcPropertyHelper.ReadDoubleProperty(surfaceRebar, "BarSpacing") ?? 0;
            m_endAndSideCover = IsmEcPropertyHelper.ReadDoubleProperty(surfaceRebar, "EndAndSideCover") ?? 0;
            m_considerMemberOpenings = IsmEcPropertyHelper.ReadBoolProperty(surfaceRebar, "ConsiderMemberOpenings") ?? false;

            // Validate required data.
            string barID = IsmObject.GenerateShortId(IsmEcPropertyHelper.ReadStringProperty(surfaceRebar, "Id"));
            if (m_layoutBoundary == null)
            {
                IsmLogger.warning(String.Format("Cannot draw area surface rebar ({0}) because LayoutBoundary is null", barID));
                m_useable = false; 
                return;
            }
            if (m_barDirection == null)
            {
                IsmLogger.warning(String.Format("Cannot draw area surface rebar ({0}) because BarDirection is null", barID));
                m_useable = false;
                return;
            }
            if (m_barSpacing == 0)
            {
                IsmLogger.warning(String.Format("Cannot draw area surface rebar ({0}) because BarSpacing is zero.", barID));
                m_useable = false;
                return;
            }
            // Checked before UnitVector so that normalization never works on a zero-length vector.
            if (m_barDirection.Magnitude() == 0)
            {
                IsmLogger.warning(String.Format("Cannot draw area surface rebar ({0}) because BarDirection is (0,0,0).", barID));
                m_useable = false;
                return;
            }
            m_barDirection = m_barDirection.UnitVector();

            // Make sure boundary is valid.
            if (!m_layoutBoundary.IsClosed(0, IsmTolerances.LooseClosedCurveTolerance))
            {
                IsmLogger.warning(String.Format("Cannot draw area surface rebar ({0}) because LayoutBoundary is not closed.", barID));
                m_useable = false;
                return;
            }
            if (!m_layoutBoundary.IsPlanar(IsmTolerances.LoosePlanarTolerance))
            {
                IsmLogger.warning(String.Format("Cannot draw area surface rebar ({0}) because LayoutBoundary is not planar.", barID));
                m_useable = false;
                return;
            }

            // Make sure direction is in uniquely determined plane.
            IsmPlane3D fittedPlane = IsmPlane3D.FitToCurve(m_layoutBoundary);
            // UndetailedGlobalBarGeometries fits this plane again and returns an empty list if the
            // fit fails there.
            if (fittedPlane == null)
            {
                IsmLogger.warning(String.Format("Cannot draw area surface rebar ({0}) - failed to calculate LayoutBoundary plane.", barID));
                m_useable = false;
                return;
            }
            // The direction must lie in the boundary plane, within loose tolerance, so that
            // flattening it later keeps its heading.
            if (!fittedPlane.Normal.IsPerpendicular(m_barDirection, IsmTolerances.LooseVectorTolerance))
            {
                IsmLogger.warning(String.Format("Cannot draw area surface rebar ({0}) because BarDirection in not in LayoutBoundary plane.", barID));
                m_useable = false;
                return;
            }

            // Read relationships.
            string relationshipClassName = "Rebar";
            string relationshipInstanceClassName = IsmRelationshipHelper.CreateRelationshipClassName(relationshipClassName, "Members");
            // Members are stored only on the success path, so they are null whenever IsUseable is
            // false.
            m_members = IsmRelationshipHelper.GetRelationships(relationshipInstanceClassName, RelatedInstanceDirection.Forward, surfaceRebar, null);

            // Calculate other stuff.
            CalculateHookData();

            // Finally, we're useable!
            m_useable = true;
        }

        /// <summary>
        /// Details a trial bar running along X from -100 to 100 and compares it with the undetailed
        /// bar to learn what detailing does at each end. The first line primitive that passes
        /// within 0.001 of the origin (the trial bar's midpoint) is taken as the transverse
        /// segment. The primitives before it form the start hook and those after it form the end
        /// hook. If no line primitive passes the origin, both hooks stay null and both insets stay
        /// 0.
        /// </summary>
        void CalculateHookData()
        {
            m_startHook = null;
            m_startHookInset = 0;
            m_endHook = null;
            m_endHookInset = 0;
            IsmCurve3D preDetailedBar = new IsmLineSegment3D(-100, 0, 0, 100, 0, 0);
            IsmCurve3D detailedBar = IsmRebarGeometryBuilder.DetailBar(preDetailedBar, m_detailingParameters);
            List<IsmCurve3D> detailedPrimitives = detailedBar.ToPrimitiveList();
            int numDetailedPrimitive = detailedPrimitives.Count;
            IsmPoint3D preDetailedMidPoint = new IsmPoint3D(0, 0, 0);
            int transverseIndex = -1;
            IsmLineSegment3D transverseSegment = null;
            for (int i = 0; i < numDetailedPrimitive; i++)
            {
                IsmLineSegment3D detailedPrimitive = detailedPrimitives[i] as IsmLineSegment3D;
                if (detailedPrimitive != null)
                {
                    // Primitives that are not line segments can't be the transverse piece, so the
                    // cast filters them out.
                    if (detailedPrimitive.DistanceFromSegment(preDetailedMidPoint) < 0.001)
                    {
                        transverseIndex = i;
                        transverseSegment = detailedPrimitive;
                        break;
                    }
                }
            }
            if (transverseIndex < 0)
                return;

            // Start hook.
            if (transverseIndex != 0)
            {
                // Example: a transverse segment starting at X = -97 gives a start inset of -97 +
                // 100 = 3. Primitives 0 through transverseIndex - 1 then form the start hook.
                m_startHookInset = transverseSegment.StartPoint.X + 100;
                IsmCurve3D rightSide = null;
                int numRightSide = transverseIndex;
                if (numRightSide == 1)
                    rightSide = detailedPrimitives[0];
                else
                {
                    IsmCurve3D[] rightSides = new IsmCurve3D[numRightSide];
                    for (int i = 0; i < numRightSide; i++)
                        rightSides[i] = detailedPrimitives[i];
                    rightSide = new IsmCurveChain3D(rightSides);
                }
                // Offset receives the negated end point, so the hook is expressed relative to its
                // junction with the transverse segment.
                m_startHook = rightSide.Offset(rightSide.EndPoint.Times(-1));
            }
            else
            {
                // There is no start hook primitive, but detailing may still move the start. A
                // start at X = -110 gives a delta of 10 and a hook segment from 0 to -10 along X.
                // A start at exactly -100 leaves the inset and the hook at their defaults.
                double delta = -100 - transverseSegment.StartPoint.X;
                if (delta != 0)
                {
                    m_startHookInset = delta;
                    m_startHook = new IsmLineSegment3D(0, 0, 0, -delta, 0, 0);
                }
            }

            // End hook.
            if (transverseIndex != numDetailedPrimitive - 1)
            {
                // Mirrors the start case using the primitives after transverseIndex. An end at X =
                // 97 gives an inset of 3.
                m_endHookInset = 100 - transverseSegment.EndPoint.X;
                IsmCurve3D leftSide = null;
                int numLeftSide = numDetailedPrimitive - transverseIndex - 1;
                if (numLeftSide == 1)
                    leftSide = detailedPrimitives[numDetailedPrimitive - 1];
                else
                {
                    IsmCurve3D[] leftSides = new IsmCurve3D[numLeftSide];
                    for (int i = 0; i < numLeftSide; i++)
                    {
                        int sourceIndex = i + transverseIndex + 1;
                        leftSides[i] = detailedPrimitives[sourceIndex];
                    }
                    leftSide = new IsmCurveChain3D(leftSides);
                }
                // Shifting by the negated start point expresses the end hook relative to where it
                // leaves the transverse segment.
                m_endHook = leftSide.Offset(leftSide.StartPoint.Times(-1));
            }
            else
            {
                // An end at X = 110 gives a delta of 10 and a hook segment from 0 to 10 along X.
                double delta = transverseSegment.EndPoint.X - 100;
                if (delta != 0)
                {
                    m_endHookInset = delta;
                    m_endHook = new IsmLineSegment3D(0, 0, 0, delta, 0, 0);
                }
            }
        }

        #endregion Constructors

        #region Public methods

        /// <summary>
        /// Returns straight 3D bars with no hooks, recomputed on every call. An empty list means
        /// that the plane fit, an opening subtraction or the cover offset produced nothing.
        /// </summary>
        public List<IsmLineSegment3D> UndetailedGlobalBarGeometries()
        {
            // We can cross-hatch the layout boundary parallel to the layout direction, in the fitted plane.
            // Then we just transform back to 3d and we're done.
            IsmCurve3D boundary = m_layoutBoundary;
            IsmPlane3D localPlane = IsmPlane3D.FitToCurve(boundary);
            if (localPlane == null)
                return new List<IsmLineSegment3D>();
            IsmPlaneTransform localTransform = localPlane.Transform;
            IsmCurve2D flatBoundary = boundary.FlattenedToPlaneNoThrow(localPlane);
            IsmShape2D localShape = new IsmPerimeterSurface2D(flatBoundary);

            // Now we have to punch cutouts out of the shape for member openings, if we should do that.
            if (m_considerMemberOpenings)
            {
                List<IECInstance> members = m_members;
                foreach (IECInstance member in members)
                {
                    // The relationship name is the same on every iteration. Openings are found by
                    // searching backward from each member.
                    string relationshipClassFullName = IsmRelationshipHelper.CreateRelationshipClassName("SurfaceMemberOpening", "SurfaceMember");
                    List<IECInstance> relatedOpenings = IsmRelationshipHelper.GetRelationships(relationshipClassFullName, RelatedInstanceDirection.Backward, member, null);
                    if (relatedOpenings != null)
                    {
                        foreach (IECInstance openingPiece in relatedOpenings)
                        {
                            IsmTrimmedSurface3D opening = IsmEcPropertyHelper.ReadSurface3DProperty(openingPiece, "Location");
                            // Only planar opening surfaces are cut out, and the first boundary
                            // curve of each is used as its outline.
                            if (opening != null && opening.Surface.IsPlanar)
                            {
                                IsmCurve3D openingBoundary = opening.Boundaries[0];
                                IsmCurve2D flatOpening = openingBoundary.FlattenedToPlaneNoThrow(localPlane);
                                IsmShape2D openingShape = new IsmPerimeterSurface2D(flatOpening);
                                // Cutouts build up one opening at a time. A null result from any
                                // subtraction ends the method with no bars.
                                localShape = localShape.Subtract(openingShape);
                                if (localShape == null)
                                    return new List<IsmLineSegment3D>();
                            }
                        }
                    }
                }
            }

            // Now offset for end and side cover.
            if (m_endAndSideCover > 0) // but only if this is positive
            {
                // A negative offset shrinks the shape inward by the cover, so hatch lines stop
                // that far from the outer edge and from the cut-out outlines.
                localShape = localShape.Offset(-m_endAndSideCover);
                if (localShape == null)
                    return new List<IsmLineSegment3D>();
            }

            // Flatten the bar direction into the local plane.
            IsmPoint3D globalOrigin = localTransform.ToGlobalCoordinates(new IsmPoint3D(0, 0, 0));
            // The direction is turned into a segment that starts at the plane's origin, so it can
            // be flattened with the same plane as the boundary. The angle of its 2D unit vector,
            // in radians, sets the hatch angle, and the spacing sets the distance between lines.
            IsmLineSegment3D globalBarDirectionVector = new IsmLineSegment3D(globalOrigin, globalOrigin.Plus(m_barDirection));
            IsmLineSegment2D localBarDirectionVector = (IsmLineSegment2D)globalBarDirectionVector.FlattenedToPlane(localPlane);
            IsmPoint2D localBarIncrement = localBarDirectionVector.UnitVector();
            double angle = localBarIncrement.Angle();//in radians

            // Now plop in the rebar!
            List<IsmLineSegment2D> flattened2dBars = localShape.CrossHatchLines(angle, m_barSpacing);
            List<IsmLineSegment3D> barGeometries = new List<IsmLineSegment3D>(flattened2dBars.Count);
            foreach (IsmLineSegment2D flattened2dBar in flattened2dBars)
            {
                // Each 2D hatch line goes back to 3D through the transform of the same plane used
                // for flattening, so the bars lie on the original boundary plane.
                IsmLineSegment3D barGeometry = localTransform.ToGlobalCoordinates(flattened2dBar);
                barGeometries.Add(barGeometry);
            }
            return barGeometries;
        }

        /// <summary>
        /// Details each bar from UndetailedGlobalBarGeometries and keeps the same order. Non-null
        /// hook axes are written into the shared parameters for both ends and stay there for later
        /// calls, including calls that pass null.
        /// </summary>
        public List<IsmCurve3D> DetailedGlobalBarGeometries(IsmRebarHookAxes globalHookAxes)
        {
            List<IsmLineSegment3D> preloadedStuff = UndetailedGlobalBarGeometries();
            List<IsmCurve3D> geometries = new List<IsmCurve3D>(preloadedStuff.Count);
            if (globalHookAxes != null)
            {
                m_detailingParameters.StartHookAxes = globalHookAxes;
                m_detailingParameters.EndHookAxes = globalHookAxes;
            }
            foreach (IsmLineSegment3D preLoadedGeometry in preloadedStuff)
            {
                IsmCurve3D postLoadedGeometry = IsmRebarGeometryBuilder.DetailBar(preLoadedGeometry, m_detailingParameters);

                geometries.Add(postLoadedGeometry);
            }
            return geometries;
        }

        public double GetIndividualBarMass(IsmCurve3D detailedBarGeometry)
        {
            // Mass is length × BarArea × IsmRebarMaterial.DefaultUnitMass, so its units follow
            // those three values. For example, length 2 and area 0.5 give 1 × DefaultUnitMass.
            return detailedBarGeometry.Length * this.BarArea * IsmRebarMaterial.DefaultUnitMass;
        }

        public double GetGroupBarMass(List<IsmCurve3D> detailedBarGeometries)
        {
            // Sums GetIndividualBarMass over the list, so an empty list gives 0.
            var barMasses = detailedBarGeometries.Select(detailedBarGeometry => GetIndividualBarMass(detailedBarGeometry));
            double totalMass = barMasses.Sum();
            return totalMass;
        }

        #endregion Public methods
    }
}
