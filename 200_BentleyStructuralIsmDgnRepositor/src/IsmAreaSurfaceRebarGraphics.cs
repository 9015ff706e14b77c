using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Extensibility;
using Bentley.DgnPlatform;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.Geometry.Common;
using Bentley.GeometryNET;
using Bentley.Structural.Ism.ApiImp;
using DgnModel = Bentley.DgnPlatformNET.DgnModel;

namespace Bentley.Structural.Ism.DgnRepository.Support
    {
    using CurveVector = Bentley.GeometryNET.CurveVector;
    using DPoint3d = Bentley.GeometryNET.DPoint3d;
    /// <summary>
    /// Produces DgnV8 graphical representation of an ISM AreaSurfaceRebar
    /// </summary>
    [ECExtension (Name = "IsmAreaSurfaceRebarGraphics", VersionMajor = 01, VersionMinor = 00, Description = "Graphic representation producer for ISM AreaSurfaceRebar")]
    public partial class IsmAreaSurfaceRebarGraphics : IsmGraphicsProducer, IIsmComplexInstanceGraphicsProducer
        {
        /// <summary>
        /// Criteria for querying 
        /// </summary>
        private static SelectCriteria m_relatedInstancesCriteria;

        /// <summary>
        /// The ECClass that this IECInstanceGraphicsProducer implements support for
        /// </summary>
        public override string ECClassName { get { return IsmSchemaConstants.AreaSurfaceRebar; } }

        /// <summary>
        /// Use this to handle complex data
        /// </summary>
        public override IIsmInstanceGraphicsProducer InstanceGraphicsProducer { get { return this as IIsmInstanceGraphicsProducer; } }

        #region IIsmComplexInstanceGraphicsProducer Members

        /// <summary>
        /// Updates the IECInstance graphical representation with new EditElementHandle
        /// </summary>
        /// <param name="eeh">The new EditElementHandle that should represent the IECInstance</param>
        /// <param name="existingEh">The existing ElementHandle that currently represents the IECInstance</param>
        /// <param name="dgnModel">The DgnModel in which to place the new continuation element</param>
        /// <param name="instance">The IECInstance to create graphics for</param>
        /// <param name="changeSet">The ChangeSet data set that is persisted as each iteration.</param>
        /// <returns>True if able to produce graphical representation for the IECInstance. False otherwise.</returns>
        public virtual unsafe bool UpdateGraphicRepresentation (EditElementHandle* eeh, ElementHandle* existingEh, DgnModel dgnModel, IECInstance instance, ChangeSet changeSet)
            {
            return CreateGraphicRepresentation (eeh, dgnModel, instance);
            }

        /// <summary>
        /// Determines if the specified ChangeSet contains something that prevents producing graphical representation from the context of the ChangeSet. 
        /// </summary>
        /// <param name="changeSet">The ChangeSet to investigate.</param>
        /// <param name="dgnModel">The DgnModel that holds the element graphics are being generated for.</param>
        /// <param name="ismSchema">The Ism ECSchema that provides the ECClass definitions for this ECInstance.</param>
        /// <returns>A list of Ism.Application.Repository.Instance_Id strings to find in the repository that need graphics updated that are not represented in the ChangeSet.</returns>
        public virtual IList<string> FindWhatNeedsUpdating (ChangeSet changeSet, DgnModel dgnModel, IECSchema ismSchema)
            {
            IList<string> rebarRebarArea = IsmRebarGraphics.FindWhatNeedsUpdating (changeSet, dgnModel, ismSchema);
            // Both sources are gathered before deciding, so a change set that only touches
            // openings still yields area rebar ids even when the shared rebar search finds
            // nothing.
            IList<string> rebarAreaOpenings   = FindAreaSurfaceRebarImpactedByModifiedOpenings (changeSet, dgnModel, ismSchema);

            // Null and empty lists count the same; the union is taken only when both sides have
            // entries, and it also drops duplicate ids present in both lists.
            if (null != rebarAreaOpenings && 0 != rebarAreaOpenings.Count)
                {
                if (null != rebarRebarArea && 0 != rebarRebarArea.Count)
                    return rebarRebarArea.Union (rebarAreaOpenings).ToList ();
                else
                    return rebarAreaOpenings;
                }
            else
                return rebarRebarArea;  // might be null
            }

        /// <summary>
        /// Returns a SelectCriteria for a Bentley.ECObjects.IECInstance that will find the related IECInstances needed to generate the graphics. 
        /// </summary>
        /// <param name="ismSchema">IECSchema to use for resolving IsmSchemaConstants</param>
        /// <returns>The criteria to use to find related instances</returns>
        public virtual SelectCriteria GetRelatedInstancesCriteria (IECSchema ismSchema)
            {
            // The criteria are built once and then shared by every instance of this class; the
            // schema passed on later calls is ignored once the field is set.
            if (null == m_relatedInstancesCriteria)
                {
                m_relatedInstancesCriteria = IsmRebarGraphics.CreateRelatedMaterialAndMemberCriteria (ismSchema, true);
                }

            return m_relatedInstancesCriteria;
            }

        #endregion

        #region Private Methods

        /// <summary>
        /// Get boundaries minus rebar cover and openings to use as layout area
        /// </summary>
        /// <param name="areaOrigin">Rebar area coordinate-system origin planar to but not on boundary</param>
        /// <param name="areaNormal">Rebar area boundary set plane normal</param>
        /// <param name="dgnModel">The model in which the graphic will live</param>
        /// <param name="instance">The IECInstance to build the graphics for</param>
        /// <returns>CurveVector from area w/ IsmSchemaConstants.LayoutBoundary</returns>
        private CurveVector GetAreaBoundaries (ref DPoint3d areaOrigin, ref DVector3d areaNormal, DgnModel dgnModel, IECInstance instance)
            {
            // Get all rebar has to be kept off from...
            // NOTE: This information is Ism units, i.e., meters
            CurveVector layoutBoundary = GeometryPropertyHelper.GetClosedCurveVector (instance, IsmSchemaConstants.LayoutBoundary);

            // A missing or open layout boundary means there is no area to lay bars in, so no
            // layout is produced.
            if (null == layoutBoundary)
                return null;

            // Convert the model boundaries to DgnModel.
            DTransform3d ismToDgn = MSElementHelper.GetIsmToDgnTransform (dgnModel, true);
            // From here on the boundary is in DgnModel units, so cover must be scaled the same way
            // before it is applied.
            layoutBoundary.Transform (ref ismToDgn);

            IECPropertyValue covering = instance.GetPropertyValue (IsmSchemaConstants.EndAndSideCover);
            bool coveringIsUseful = false;
            double totalCover = 0.0;
            // Cover at or below 0.001 Ism units (one millimetre if the units are meters) is
            // treated as none, which skips the offset work entirely.
            if (null != covering && covering.TryGetDoubleValue (out totalCover) && totalCover > 0.001)
                {
                coveringIsUseful = true;
                // Cover is read in Ism units and scaled here; for example 0.05 of cover at a scale
                // factor of 1000 becomes an offset of 50 model units.
                totalCover = MSElementHelper.GetIsmToDgnScaleFactor (dgnModel) * totalCover;
                }

            // Get the origin inside the shape (needed for computing the interior normal)
            DPoint3d centroid;
            DVector3d normal, xVec, yVec;
            // The start point becomes the plane origin and the start tangent, which GetStartEnd
            // returns in yVec, becomes the local x direction; the centroid from this call is
            // overwritten by the next one.
            if (!layoutBoundary.GetStartEnd (out areaOrigin, out centroid, out yVec, out xVec)
            ||  !layoutBoundary.CentroidNormalArea (out centroid, out areaNormal, out double area))
                {
                // A boundary with no tangent or no area normal cannot define a plane, so the
                // layout is abandoned rather than drawn in a wrong frame.
                return null;
                }

            yVec.TryNormalize (out xVec);
            areaNormal.TryNormalize (out normal);
            // Rebuilding y as normal cross x gives an orthonormal right-handed frame even when the
            // start tangent is not exactly perpendicular to the area normal.
            normal.TryNormalizedCrossProduct (xVec, out yVec);

            DTransform3d matrix = DTransform3d.FromOriginAndColumnPoints (areaOrigin, xVec, yVec, normal);
            // The pseudo inverse maps model points into the local frame, where the boundary lies
            // in the XY plane.
            DTransform3d invmat = DTransform3d.FromPseudoInverse (matrix);

            // Scaling z to zero removes small out-of-plane drift so the planar offset and boolean
            // operations see a truly 2D region.
            DTransform3d squeezeMatrix = DTransform3d.Scale (1.0, 1.0, 0.0);

            // Transform the layout boundary into the 2D plane
            layoutBoundary.Transform (ref invmat);              // Get in plane coordinates
            layoutBoundary.Transform (ref squeezeMatrix);       // flatten

            if (coveringIsUseful)
                {
                // The boundary is shrunk inward by the cover; if the offset fails the uncovered
                // boundary is kept rather than giving up.
                CurveVector offsetLayoutBoundary = AdjustBoundaryForCover (dgnModel, layoutBoundary, totalCover, true);
                if (null != offsetLayoutBoundary)
                    layoutBoundary = offsetLayoutBoundary;
                }

            // Transformed boundaty to compare to openings
            DRange3d layoutBoundaryRange;
            // The range is taken after the cover offset, so the opening filter below compares
            // against the reduced area.
            if ( !layoutBoundary.GetRange (out layoutBoundaryRange) )
                {
                return null;
                }

            // The opening boundayies
            IECPropertyValue avoidOpenings = instance.GetPropertyValue (IsmSchemaConstants.ConsiderMemberOpenings);
            int considerOpenings;
            // A missing, unreadable or zero flag all mean openings are ignored, and the boundary
            // is moved back to model space before returning.
            if (null == avoidOpenings || !avoidOpenings.TryGetIntValue (out considerOpenings) || 0 == considerOpenings)
                {
                // Not avoiding openings, e.g., zone covering an opening.
                layoutBoundary.Transform ( ref matrix );
                return layoutBoundary;
                }

            CurveVector openingBoundaries = GetOpeningsBoundaries (instance);
            // Openings stay in a primitive list of child curve vectors, so Count here is the
            // number of usable openings.
            if (null == openingBoundaries || 0 == openingBoundaries.Count)
                {
                // No openings.
                layoutBoundary.Transform ( ref matrix );
                return layoutBoundary;
                }

            // Transform the opening boundaries to the same space as the layout boundary
            DTransform3d ismToDgn2d = MSElementHelper.GetIsmToDgnTransform (dgnModel, true);
            // Openings go through exactly the same steps as the layout boundary (to DgnModel
            // units, into the plane, then flattened) so the boolean difference compares like with
            // like.
            openingBoundaries.Transform ( ref ismToDgn2d );
            openingBoundaries.Transform ( ref invmat );         // Get in plane coordinates
            openingBoundaries.Transform ( ref squeezeMatrix );  // flatten

            // Subtract cover from opening boundaries.
            if (coveringIsUseful)
                openingBoundaries = AdjustBoundariesForCover (dgnModel, openingBoundaries, totalCover, false);
            
            // Cutters must intersect the "layout area boundary." Unioning these separately is faster.
            CurveVector finalBoundaryCutter = null;
            foreach (CurvePrimitive prim in openingBoundaries)
                {
                DRange3d primRange;
                if ( !prim.GetRange (out primRange) )
                    continue;

                DPoint3d primHigh = primRange.High;
                DPoint3d boundaryLow = layoutBoundaryRange.Low;
                // These four tests are a bounding-box overlap check with a tolerance of one model
                // unit on each side; an opening whose box lies wholly outside the layout box is
                // skipped.
                if (primHigh.X < (boundaryLow.X - 1.0))
                    continue;

                DPoint3d primLow = primRange.Low;
                DPoint3d boundaryHigh = layoutBoundaryRange.High;
                if (primLow.X > (boundaryHigh.X + 1.0))
                    continue;

                DPoint3d primHigh2 = primRange.High;
                DPoint3d boundaryLow2 = layoutBoundaryRange.Low;
                if (primHigh2.Y < (boundaryLow2.Y - 1.0))
                    continue;

                DPoint3d primLow2 = primRange.Low;
                DPoint3d boundaryHigh2 = layoutBoundaryRange.High;
                if (primLow2.Y > (boundaryHigh2.Y + 1.0))
                    continue;

                // The first opening seeds the cutter; each later one is unioned in, so overlapping
                // openings are removed only once.
                if (null == finalBoundaryCutter)
                    {
                    finalBoundaryCutter = CurveVector.Create (CurveVector.BoundaryType.Outer);
                    finalBoundaryCutter.Add (prim.Clone ());
                    }
                else
                    {
                    CurveVector boundaryVector = CurveVector.Create (CurveVector.BoundaryType.Outer);
                    boundaryVector.Add (prim.Clone ());

                    // Build Composited Cutter
                    finalBoundaryCutter = CurveVector.AreaUnion (finalBoundaryCutter, boundaryVector);
                    }
                }

            // NOTE: LayoutAreaBoundary is w/o cover to account for rebar. Apply cover for masks.
            if (null != finalBoundaryCutter && 0 != finalBoundaryCutter.Count)
                {
                // There will be a boundary only if there are openings. 
                CurveVector boundary = CurveVector.AreaDifference (layoutBoundary, finalBoundaryCutter);
                // A failed boolean difference gives no layout at all rather than one that ignores
                // the openings.
                if (null == boundary)
                    return null;

                // The result is moved back from plane coordinates to model space, as in every
                // other return path.
                boundary.Transform ( ref matrix );

                return boundary;
                }
            else
                {
                // No actual openings, use adjusted boundary.
                layoutBoundary.Transform ( ref matrix );
                return layoutBoundary;
                }
            }

        /// <summary>
        /// Gets the boundaries for openings that intersect or are outside the member's boundaries. 
        /// The list will not be null, but may be empty.
        /// </summary>
        /// <param name="instance">The being queried -- typically surface member</param>
        /// <returns>A non-null list of BCurveVector bounadries for openings</returns>
        private CurveVector GetOpeningsBoundaries (IECInstance instance)
            {
            // Get the member openings.
            IList<IECInstance> areas = RelationshipHelper.FindRelatedInstances (instance, IsmSchemaConstants.Rebar_Members);
            // Openings are found through the related members, so with no members there is nothing
            // to measure them from.
            if (null == areas)  // Need something to measure openings from
                return null;

            // A BoundaryType.None vector is used only as a list; each entry wraps one opening
            // boundary as a child curve vector.
            CurveVector openingBoundaries = CurveVector.Create (CurveVector.BoundaryType.None);
            foreach (IECInstance area in areas)
                {
                IList<IECInstance> openings = RelationshipHelper.FindRelatedInstances (area, IsmSchemaConstants.SurfaceMemberOpening_SurfaceMember);
                if (null == openings)
                    continue;

                foreach (IECInstance opening in openings)
                    {
                    // There can be a lot of complexity here, so we'll punt for now and make the limitation that openings are coincident with the surface.
                    if (GeometryPropertyHelper.GeometryType.PlaneSurface != GeometryPropertyHelper.GetTrimmedSurfaceType (opening, IsmSchemaConstants.Location))
                        continue;

                    CurveVector boundaries = GeometryPropertyHelper.GetTrimmedSurfaceBoundary (opening, IsmSchemaConstants.Location, true);
                    // Open boundaries are skipped because they enclose no area to subtract.
                    if (null != boundaries && boundaries.IsClosedPath)
                        openingBoundaries.Add (CurvePrimitive.CreateChildCurveVectorSwapFromSource (boundaries));
                    }
                }

            return openingBoundaries;
            }

        /// <summary>
        /// Convert Ism 3d curve vector to a CurveVector from outlines for a BCurveVector.
        /// </summary>
        /// <param name="dgnModel">The dgn model these units apply to.</param>
        /// <param name="boundaries">The CurveVector to adjust.</param>
        /// <param name="cover">The distance from side, should be from EndAndSideCover</param>
        /// <param name="inward">Cover requires inset, openings require expansion</param>
        /// <returns>A valid CurveVector to use, or null</returns>
        private CurveVector AdjustBoundariesForCover (DgnModel dgnModel, CurveVector boundaries, double cover, bool inward)
            {
            // Contract reseults.
            CurveVector adjustedBoundaries = CurveVector.Create (CurveVector.BoundaryType.None);
            foreach (CurvePrimitive boundary in boundaries)
                {
                // Only child curve vector entries are adjusted; any other primitive in the list is
                // dropped.
                CurveVector childCurve = boundary.GetChildCurveVector ();
                if (null ==  childCurve)
                    continue;

                // Openings that fail to offset, or collapse to nothing, are left out of the result
                // rather than kept at their original size.
                CurveVector newBoundary = AdjustBoundaryForCover (dgnModel, childCurve, cover, inward);
                if (null != newBoundary && 0 < newBoundary.Count)
                    adjustedBoundaries.Add (CurvePrimitive.CreateChildCurveVectorSwapFromSource (newBoundary));
                }

            return adjustedBoundaries;
            }

        #endregion

        #region Change Set Impact Matrix Methods

        /// <summary>
        /// Examines the changeSet and looks for AreaSurfaceRebar based on Member changes.
        /// </summary>
        /// <param name="changeSet">The changeSet to look through.</param>
        /// <param name="dgnModel">The model the instances will live in.</param>
        /// <param name="ismSchema">The Ism schema in use.</param>
        /// <returns>A list of Ids for instances to update</returns>
        IList<string> FindAreaSurfaceRebarImpactedByModifiedOpenings (ChangeSet changeSet, DgnModel dgnModel, IECSchema ismSchema)
            {
            IList<string> roots;
            List<string> instancesFoundSoFar = new List<string> ();

            // See if any Openings
            ChangeSetHelper.InstancesToFind instancesToFindFromSurfaceMember = new ChangeSetHelper.InstancesToFind (ChangeSetHelper.InstanceChangeState.Modified);
            // Surface members whose opening relationship changed are their own roots, since the
            // rebar hangs off the member.
            instancesToFindFromSurfaceMember.ClassNames.Add (IsmSchemaConstants.SurfaceMember);
            // Only the listed opening relationship should count as a change, not any property edit
            // on the member.
            instancesToFindFromSurfaceMember.AnyModifiedProperty = false;
            instancesToFindFromSurfaceMember.RelationshipNames.Add (IsmSchemaConstants.SurfaceMemberOpening_SurfaceMember);

            // Add new InstancesToFind to the list
            roots = ChangeSetHelper.FindInstances (changeSet, instancesToFindFromSurfaceMember);

            if (null != roots && 0 < roots.Count)
                instancesFoundSoFar.AddRange (roots);

            // Any opening that has new geometry?
            ChangeSetHelper.InstancesToFind instancesToFindFromOpening = new ChangeSetHelper.InstancesToFind (ChangeSetHelper.InstanceChangeState.Modified);
            instancesToFindFromOpening.ClassNames.Add (IsmSchemaConstants.SurfaceMemberOpening);
            instancesToFindFromOpening.AnyModifiedProperty = false;
            // For openings only a change of Location matters, since that is the geometry that is
            // cut from the layout.
            instancesToFindFromOpening.PropertyNames.Add (IsmSchemaConstants.Location);

            // Add new InstancesToFind to the list
            roots = ChangeSetHelper.FindInstances (changeSet, instancesToFindFromOpening);

            if (null != roots && 0 < roots.Count)
                {
                // Changed openings are mapped to their owning surface members, keeping the
                // openings themselves in the list.
                roots = DgnQueryHelper.FindRelatedInstances (roots, dgnModel, ismSchema, IsmSchemaConstants.SurfaceMemberOpening_SurfaceMember, true /*assemblyToPart*/,
                                                               IsmSchemaConstants.SurfaceMember, false /*useZoneClasses*/, true /*includeRoots*/);

                if (null != roots && 0 < roots.Count)
                    instancesFoundSoFar = instancesFoundSoFar.Union (roots).ToList ();
                }

            // Null rather than an empty list signals that nothing here needs updating.
            if (0 == instancesFoundSoFar.Count)
                return null;

            // The affected members are finally mapped to the area surface rebar that references
            // them, which is what gets redrawn.
            return DgnQueryHelper.FindRelatedInstances (instancesFoundSoFar, dgnModel, ismSchema, IsmSchemaConstants.Rebar_Members, false /*assemblyToPart*/,
                                                             IsmSchemaConstants.AreaSurfaceRebar, false /*useZoneClasses*/, true /*includeRoots*/);
            }

        #endregion
        }
    }
