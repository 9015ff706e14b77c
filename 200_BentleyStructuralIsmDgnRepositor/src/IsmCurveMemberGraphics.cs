/*
 * Builds MicroStation element graphics for ISM curve members and works out which members need
 * rebuilding after a change set. FindWhatNeedsUpdating merges three sources of ids: members whose
 * own placement, fixity, kind or relationships changed; members tied to changed sections or
 * joists, found through FindMembersImpactedByChangedSection and FindModifiedVaryingSections; and
 * members affected by feature changes. GetRelatedInstancesCriteria builds the query tree that
 * loads each member's material, sections and features once, then caches it. Geometry flows from a
 * line string through per-segment orientation transitions into shared-cell section symbols. Each
 * symbol's offset from the member axis comes from the section shape's range and a placement point
 * code, and the shape can be mirrored about the Y axis.
 */
#define This_Is_A_Generated_File__Do_Not_Modify_This_File_

using System;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

using Bentley.DgnPlatform;
using Bentley.DgnPlatformNET;

using Bentley.EC.Persistence.Query;

using Bentley.Geometry;
using Bentley.GeometryNET;
using Bentley.ECSystem.Extensibility;

using Bentley.Structural.Ism.DgnRepository.Support;
using System.Collections.Generic;
using System.Linq;

using DgnModel = Bentley.DgnPlatformNET.DgnModel;
using ChangeSet = Bentley.EC.Persistence.ChangeSet;
using DVector3d = Bentley.GeometryNET.DVector3d;
using DTransform3d = Bentley.GeometryNET.DTransform3d;
using DMatrix3d = Bentley.GeometryNET.DMatrix3d;
using ElementAgenda = Bentley.DgnPlatform.ElementAgenda;

namespace Bentley.Structural.Ism.DgnRepository.Support
    {
    using CurveVector = Bentley.GeometryNET.CurveVector;
    using DPoint2d = Bentley.GeometryNET.DPoint2d;
    using DPoint3d = Bentley.GeometryNET.DPoint3d;
    using DSegment3d = Bentley.GeometryNET.DSegment3d;
    using DRange3d = Bentley.GeometryNET.DRange3d;
    /// <summary>
    /// The CurveMemberGraphics class contains all of the code that is necessary
    /// to create MicroStation element graphics for curve member instances.
    /// </summary>
    [ECExtension]
    public partial class IsmCurveMemberGraphics : IsmGraphicsProducer, IIsmRootInstanceGraphicsProducer
        {
        /// <summary>
        /// Kind of end-fixity marker that CreateFixitySymbol draws. Free, Pinned, Fixed and Other
        /// each map to a named shared cell, while Undefined or any other value makes it return
        /// false without drawing.
        /// </summary>
        private enum FixitySymbol : int
            {
            Undefined = 0,
            Free = 1,
            Pinned = 2,
            Fixed = 3,
            Other = 4,
            }
        /// <summary>
        /// Base uniform scale for fixity cells in CreateFixitySymbol; Free symbols use a third of
        /// it, so 0.090 becomes 0.030.
        /// </summary>
        private static double s_fixitySize = 0.090;
        /// <summary>
        /// Built lazily by GetRelatedInstancesCriteria and reused afterwards; it stays null until
        /// the first call.
        /// </summary>
        private SelectCriteria m_relatedInstanceCriteria;

        #region IsmElementGraphicsHandler implementation

        /// <summary>
        /// Class name this producer handles; FindWhatNeedsUpdating and
        /// FindMembersImpactedByChangedSection use it to filter change sets and relationship
        /// lookups.
        /// </summary>
        public override string ECClassName
            {
            get
                {
                return IsmSchemaConstants.CurveMember;
                }
            }
        public override IIsmInstanceGraphicsProducer InstanceGraphicsProducer
            {
            get
                {
                return this;
                }
            }
        /// <summary>
        /// Ignores the existing element and the change set and rebuilds the whole representation
        /// from the current instance, so every update is a full regeneration.
        /// </summary>
        public virtual unsafe bool
        UpdateGraphicRepresentation
        (
        EditElementHandle*          eeh,
        ElementHandle*              existingEh,
        DgnModel                    dgnModel,
        IECInstance                 instance,
        ChangeSet                   changeSet
        )
            {
            return CreateGraphicRepresentation (eeh, dgnModel, instance);
            }

        /// <summary>
        /// Collects the ids of curve members whose graphics must be rebuilt. Because
        /// AnyModifiedProperty is false, a member's own changes count only through the listed
        /// properties or the section, material and feature relationships. If the section and
        /// feature searches find nothing, the direct result is returned as is, possibly null.
        /// Otherwise the lists are merged without duplicates, direct hits first: direct {A,B},
        /// section {B,C} and features {C} give A,B,C.
        /// </summary>
        public virtual IList<string>
        FindWhatNeedsUpdating (ChangeSet changeSet, DgnModel dgnModel, IECSchema ismSchema)
            {
            var changedInstances = new ChangeSetHelper.InstancesToFind (ChangeSetHelper.InstanceChangeState.NewOrModified);
            changedInstances.ClassNames.Add (ECClassName);
            changedInstances.AnyModifiedProperty = false;
            // Matches the 18 property names added below.
            changedInstances.PropertyNames.Capacity = 18;
            changedInstances.PropertyNames.Add (IsmSchemaConstants.Location);
            changedInstances.PropertyNames.Add (IsmSchemaConstants.Orientation);
            changedInstances.PropertyNames.Add (IsmSchemaConstants.MirrorShapeAboutYAxis);
            changedInstances.PropertyNames.Add (IsmSchemaConstants.PlacementPoint);
            changedInstances.PropertyNames.Add (IsmSchemaConstants.RAxisTranslationFixity1);
            changedInstances.PropertyNames.Add (IsmSchemaConstants.RAxisTranslationFixity2);
            changedInstances.PropertyNames.Add (IsmSchemaConstants.SAxisTranslationFixity1);
            changedInstances.PropertyNames.Add (IsmSchemaConstants.SAxisTranslationFixity2);
            changedInstances.PropertyNames.Add (IsmSchemaConstants.TAxisTranslationFixity1);
            changedInstances.PropertyNames.Add (IsmSchemaConstants.TAxisTranslationFixity2);
            changedInstances.PropertyNames.Add (IsmSchemaConstants.RAxisRotationFixity1);
            changedInstances.PropertyNames.Add (IsmSchemaConstants.RAxisRotationFixity2);
            changedInstances.PropertyNames.Add (IsmSchemaConstants.SAxisRotationFixity1);
            changedInstances.PropertyNames.Add (IsmSchemaConstants.SAxisRotationFixity2);
            changedInstances.PropertyNames.Add (IsmSchemaConstants.TAxisRotationFixity1);
            changedInstances.PropertyNames.Add (IsmSchemaConstants.TAxisRotationFixity2);
            changedInstances.PropertyNames.Add (IsmSchemaConstants.SystemKind);
            changedInstances.PropertyNames.Add (IsmSchemaConstants.Use);
            changedInstances.RelationshipNames.Add (IsmSchemaConstants.CurveMember_Section);
            changedInstances.RelationshipNames.Add (IsmSchemaConstants.CurveMember_Material); // This works b/c of the Composite tag on the relationship ECClass. Allows the Material to get included in the Member part of the graphics.
            changedInstances.RelationshipNames.Add (IsmSchemaConstants.Feature_Member);

            List<string> allImpactedInstances;

                IList<string> affectedMembers =  ChangeSetHelper.FindInstances (changeSet, changedInstances);

            allImpactedInstances = new List<string>();

            IList<string> queryResult  = FindMembersImpactedByChangedSection (changeSet, dgnModel, ismSchema);
            if (null != queryResult && 0 < queryResult.Count)
                {
                allImpactedInstances.AddRange (queryResult);
                }

            queryResult  = FeaturesHelper.FindMembersImpactedByChangedFeatures (changeSet, dgnModel, ismSchema, ECClassName);
            if (null != queryResult && 0 < queryResult.Count)
                {
                allImpactedInstances.AddRange (queryResult);
                }

            // allImpactedInstances is never null here; an empty list means only the direct changes
            // matter.
            if (null != allImpactedInstances && 0 != allImpactedInstances.Count)
                {
                if (null != affectedMembers && 0 != affectedMembers.Count)
                    {
                    // Union keeps first-seen order and drops repeats, both within and across the
                    // two lists.
                    allImpactedInstances = affectedMembers.Union (allImpactedInstances).ToList();
                    }
                else
                    {
                    // Section and feature results can overlap, so Distinct removes ids that both
                    // searches reported.
                    allImpactedInstances = allImpactedInstances.Distinct().ToList();
                    }
                }
            else
                {
                return affectedMembers;
                }

            return allImpactedInstances;
            }

        /// <summary>
        /// Builds the related-instance query once: the material through CurveMember_Material, then
        /// the section tree from SetupRelatedSectionSelection, then the feature criteria. Later
        /// calls return the cached object and ignore ismSchema, so the first schema passed decides
        /// the criteria. A null material criterion is simply left out.
        /// </summary>
        public virtual SelectCriteria GetRelatedInstancesCriteria (IECSchema ismSchema)
            {
            if (null == m_relatedInstanceCriteria)
                {
                m_relatedInstanceCriteria = new SelectCriteria (true);
                RelatedInstanceSelectCriteria relatedCrit = DgnQueryHelper.SetupRelatedInstanceSelection (ismSchema,
                    IsmSchemaConstants.CurveMember_Material, true, IsmSchemaConstants.Material, true, false);
                if (null != relatedCrit)
                    m_relatedInstanceCriteria.SelectedRelatedInstances.Add (relatedCrit);

                var sectionInstanceCriteria = SetupRelatedSectionSelection (ismSchema);
                m_relatedInstanceCriteria.SelectedRelatedInstances.AddRange (sectionInstanceCriteria);

                var featureRelatedInstancesCriteria = FeaturesHelper.SetupRelatedInstancesSelection (ismSchema);
                m_relatedInstanceCriteria.SelectedRelatedInstances.AddRange (featureRelatedInstancesCriteria);
	            }
            return m_relatedInstanceCriteria;
            }

        /// <summary>
        /// Returns the member feature list from FeaturesHelper whichever instance is passed;
        /// NotifyProcessedDependentInstances unloads those features afterwards.
        /// </summary>
        public virtual List<IECInstance> GetDependentInstances (IECInstance instance)
            {
            return FeaturesHelper.GetMemberFeatures();
            }

        public virtual void NotifyProcessingDependentInstances()
            {}

        /// <summary>
        /// Releases the features that FeaturesHelper loaded for GetDependentInstances once the
        /// dependents have been processed.
        /// </summary>
        public virtual void NotifyProcessedDependentInstances()
            {
            FeaturesHelper.UnloadMemberFeatures();
            }

        #endregion // IsmElementGraphicsHandler implementation

        /// <summary>
        /// Walks a line string segment by segment and passes each straight segment to
        /// CreateSectionAlongLineSegment with the shared memberParams. From the second segment on,
        /// TransitionOV turns the current orientation vector from the previous tangent to the new
        /// one, so the section follows bends. The starting orientation is restored at the end,
        /// leaving the caller's memberParams.CurrentOV unchanged. A curve that is not a line
        /// string, or one with fewer than two points, adds nothing.
        /// </summary>
        private unsafe void CreateSectionAlongLineString (ElementAgenda* components, Bentley.bentley_containers.dq* sectionSolids, DgnModel dgnModel, CurvePrimitive lineString, ref CurveMemberParameters memberParams)
            {
            int               vertexIndex;
            List<DPoint3d>    linePoints = new List<DPoint3d>();

            if(lineString.TryGetLineString(linePoints))
                {
                DVector3d       prevSegmentT; //Previous segment tangent
                DVector3d       initialOrientation = memberParams.CurrentOV;
                int             vertexCount = linePoints.Count;

                prevSegmentT = new DVector3d ();
                for (  vertexIndex =1;vertexIndex < vertexCount; vertexIndex ++)
                    {
                    DPoint3d    startPoint, endPoint;
                    DVector3d   currentSegmentT; // Current segment tangent

                    endPoint = linePoints [vertexIndex];
                    startPoint = linePoints [vertexIndex-1];

                    var currentLine = new DSegment3d (startPoint, endPoint);

                    // The first segment keeps the incoming orientation, because prevSegmentT only
                    // holds a real tangent after one segment has been processed.
                    if (1 < vertexIndex)
                        {
                        DVector3d    outNewOrientation = new DVector3d ();
                        DVector3d    curOV = memberParams.CurrentOV;
                        CurveGeometryHelper.TransitionOV (ref outNewOrientation, ref currentLine, ref curOV, ref prevSegmentT);
                        memberParams.CurrentOV = outNewOrientation;
                        }

                    CreateSectionAlongLineSegment (components, sectionSolids, dgnModel, ref currentLine, ref memberParams);

                    // Saved so the next iteration can transition the orientation from this
                    // direction.
                    currentSegmentT = currentLine.UnitTangent;
                    prevSegmentT = currentSegmentT;
                    }
                memberParams.CurrentOV = initialOrientation;
                }
            }


        /// <summary>
        /// Places one shared-cell copy of a constant section's template along a segment. The local
        /// frame has X as the normalized cross product of orientVec and the tangent, Y as orientVec
        /// and Z as the tangent; if orientVec is parallel to the segment, the cross product fails
        /// and nothing is placed. The cell is stretched only along Z, to the segment length in ISM
        /// units. Returns false when the section is null, its template or Shape cannot be obtained,
        /// or the cell cannot be built.
        /// </summary>
        private unsafe bool
        CreateSectionSymbol
        (
        EditElementHandle*          eeh,
        DgnModel                    dgnModel,
        ref DSegment3d              lineSegment,
        IECInstance                 constantSection,
        ref DVector3d               orientVec,
        System.Int32                placementPoint,
        bool                        isMirrored
        )
            {
            string              intersectedMemberName = null;

            if (null == constantSection)
                return false;

            // Fills intersectedMemberName with the template cell name that ConstructSharedCell
            // uses at the end.
            if (!IsmSectionTemplate.Create (ref intersectedMemberName, dgnModel.GetDgnFile(), constantSection))
                return false;

            DVector3d   tangent = lineSegment.UnitTangent;

            DVector3d   noShy = new DVector3d ();
            if(!orientVec.TryNormalizedCrossProduct(tangent, out noShy))
                return false;

            DMatrix3d   matrixOrientation = new DMatrix3d ();
            matrixOrientation.SetColumns(noShy, orientVec, tangent);

			var argShape            = GeometryPropertyHelper.GetCurveVector (constantSection, IsmSchemaConstants.Shape);

            if (null == argShape)
                return false;

            // Fill out placementToRef using a combination of placementPoint and the shape dimensions.
            DVector3d   placementToRef = new DVector3d ();

            // Mirroring the shape first makes the placement offset come from the flipped profile,
            // which matches the mirrored cell orientation applied further down.
            if (isMirrored)
                {
                DTransform3d    mirrorTransform = MirrorAboutYAxisTransform;
                argShape.Transform (ref mirrorTransform);
                }

            DPoint2d centroid = new DPoint2d(0.0,0.0);
            // The shear center only matters for placement codes 15 to 19; other codes skip the
            // section lookup.
            DPoint2d shearCenter = (IsShearCenterBasedPlacementPoint(placementPoint)) ? CalculateSectionShearCenterMeters(constantSection, isMirrored) : DPoint2d.Zero;
            placementToRef = CalculatePlacementPointOffset (argShape, placementPoint, ref centroid, ref shearCenter);

            DTransform3d    relToMaster = MSElementHelper.GetIsmToDgnTransform (dgnModel, false);



            // The offset is computed in section (ISM) units and must be converted to DGN before it
            // is rotated into the member frame.
            relToMaster.MultiplyInPlace(ref placementToRef);

            DVector3d finalPlacementToRef =  matrixOrientation.Multiply( placementToRef);
            // Origin is the segment start moved by the rotated negated reference point, so the
            // chosen placement point of the profile lands exactly on the member line.
            DPoint3d translation = DPoint3d.Add(lineSegment.StartPoint , finalPlacementToRef) ;

            DMatrix3d scaleOrient;
            // The mirror is multiplied on the right, so it flips the section's local X before the
            // member rotation is applied.
            if (isMirrored)
                {
                DMatrix3d mirrorMatrix = MirrorAboutYAxis;
                scaleOrient = DMatrix3d.Multiply ( matrixOrientation, mirrorMatrix );
                }
            else
                scaleOrient = matrixOrientation;
            // Dividing out the ISM-to-DGN factor gives the Z stretch in ISM units; with a factor
            // of 1000, a segment 4500 long yields a Z scale of 4.5 while X and Y stay at 1.
            double    myLength  = lineSegment.Length / MSElementHelper.GetIsmToDgnScaleFactor(dgnModel);
            DPoint3d  scale = new DPoint3d (1.0, 1.0, myLength);
             return MSElementHelper.ConstructSharedCell (eeh, dgnModel, intersectedMemberName, ref translation, ref scaleOrient, ref scale);
            }

        /// <summary>
        /// Returns a section's Shape profile, mirrored if requested, shifted so its placement point
        /// sits at the origin and converted from ISM to DGN units. No orientation or position along
        /// a member is applied. Returns null when the section or its Shape is missing.
        /// </summary>
        private CurveVector
        CreateEndCap
        (
        DgnModel                    dgnModel,
        IECInstance                 constantSection,
        System.Int32                placementPoint,
        bool                        isMirrored
        )
            {
            if (null == constantSection)
                return null;

            var argShape            = GeometryPropertyHelper.GetCurveVector (constantSection, IsmSchemaConstants.Shape);

            if (null == argShape)
                return null;

            if (isMirrored)
                {
                DTransform3d    mirrorTransform = MirrorAboutYAxisTransform;
                argShape.Transform (ref mirrorTransform);
                }

            DPoint2d centroid = new DPoint2d(0.0,0.0);
            DPoint2d shearCenter = (IsShearCenterBasedPlacementPoint(placementPoint)) ? DPoint2d.Zero : DPoint2d.Zero;
            // Fill out placementToRef using a combination of placementPoint and the shape dimensions.
            DVector3d placementToRef = CalculatePlacementPointOffset (argShape, placementPoint, ref centroid, ref shearCenter);

            // Translating by the negated reference point puts that point at the origin; for
            // example, code 5 on a range centred at (0.1, 0.2) shifts the profile by (-0.1, -0.2).
            var shapeTransform  = DTransform3d.Identity;
            shapeTransform.TranslationAsDVector3d = placementToRef;
            argShape.Transform (ref shapeTransform);

            DTransform3d    transform = MSElementHelper.GetIsmToDgnTransform (dgnModel, false);

            // The ISM-to-DGN transform comes after the offset because the offset is in the shape's
            // own units.
            argShape.Transform (ref transform);
            return argShape;
            }

        /// <summary>
        /// Returns the vector that moves the chosen reference point of the shape's XY bounding
        /// range to the origin, that is, the negated point. Codes 1 to 9 pick corners, edge
        /// midpoints and the middle of the range; 10 picks the given centroid and 15 the given
        /// shear center; 11 to 14 and 16 to 19 mix a range edge with centroid or shear center
        /// values. Example: range (-0.1,-0.2) to (0.1,0.2) with code 3 picks (0.1,-0.2) and returns
        /// (-0.1, 0.2, 0). A shape without a range, or an unknown code, yields zero.
        /// </summary>
        private DVector3d 
        CalculatePlacementPointOffset
        (
        CurveVector                 shape,
        int                         placementPoint,
        ref DPoint2d                centroid,
        ref DPoint2d                shearCenter
        )
            {
            DVector3d   placementToRef;
                
            DRange3d   aabb = new DRange3d ();
            if ( ! shape.GetRange(out aabb) )
                return DVector3d.Zero;

            // Z is dropped so the offset stays in the section plane.
            DPoint3d lowPt = new DPoint3d (aabb.Low.X, aabb.Low.Y, 0.0);
            DPoint3d highPt = new DPoint3d (aabb.High.X, aabb.High.Y, 0.0);

            // Find the center of the range.
            var  mid = new DPoint3d ( (highPt.X + lowPt.X) / 2.0, (highPt.Y + lowPt.Y) / 2.0, 0.0);

            DPoint2d output = new DPoint2d();
                    // Now, fill out the offset based on the placement point.
            switch (placementPoint)
                {
                case 10: // Centroid
                    output.X = centroid.X;
                    output.Y = centroid.Y;
                    break;
                case 1: // Bottom left
                    output.X = lowPt.X;
                    output.Y = lowPt.Y;
                    break;
                case 2: // Bottom Middle
                    output.X = mid.X;
                    output.Y = lowPt.Y;
                    break;
                case 3: // Bottom Right
                    output.X = highPt.X;
                    output.Y = lowPt.Y;
                    break;
                case 4: // Center Left
                    output.X = lowPt.X;
                    output.Y = mid.Y;
                    break;
                case 5: // Center
                    output.X = mid.X;
                    output.Y = mid.Y;
                    break;
                case 6: // Center Right
                    output.X = highPt.X;
                    output.Y = mid.Y;
                    break;
                case 7: // Top Left
                    output.X = lowPt.X;
                    output.Y = highPt.Y;
                    break;
                case 8: // Top Middle
                    output.X = mid.X;
                    output.Y = highPt.Y;
                    break;
                case 9: // Top Right
                    output.X = highPt.X;
                    output.Y = highPt.Y;
                    break;
                case 11: // Top Flange Centroid
                    output.X = centroid.X;
                    output.Y = lowPt.Y;
                    break;
                case 12: // Left Flange Centroid
                    output.X = lowPt.X;
                    output.Y = centroid.Y;
                    break;
                case 13: // Right Flange Centroid
                    output.X = highPt.X;
                    output.Y = centroid.X;
                    break;
                case 14: // Bottom Flange Centroid
                    output.X = centroid.X;
                    output.Y = highPt.Y;
                    break;
                case 15: // Shear Center
                    output.X = shearCenter.X;
                    output.Y = shearCenter.Y;
                    break;
                case 16: // Top Flange Shear Center
                    output.X = shearCenter.X;
                    output.Y = lowPt.Y;
                    break;
                case 17: // Left Flange Shear Center
                    output.X = lowPt.X;
                    output.Y = shearCenter.Y;
                    break;
                case 18: // Right Flange Shear Center
                    output.X = highPt.X;
                    output.Y = shearCenter.Y;
                    break;
                case 19: // Bottom Flange Shear Center
                    output.X = shearCenter.X;
                    output.Y = highPt.Y;
                    break;
                default:
                    output.X = 0.0;
                    output.Y = 0.0;
                    break;
                }
            // Negated so that adding the result to shape coordinates moves the reference point to
            // the origin.
            placementToRef = new DVector3d(-output.X, -output.Y, 0.0);
            return placementToRef;
            }

        private DPoint2d CalculateSectionShearCenterMeters (IECInstance constantSection, bool doMirror)
            {
            DPoint2d    outShearCenter = DPoint2d.Zero;
            return outShearCenter;
            }

        /// <summary>
        /// Codes 15 to 19 are the placement points that read the shear center.
        /// </summary>
        bool IsShearCenterBasedPlacementPoint (int placementPoint)
            {
            return (15 == placementPoint || 16 == placementPoint || 17 == placementPoint || 18 == placementPoint || 19 == placementPoint);
            }

        /// <summary>
        /// Used in CreateSectionSymbol as the right-hand factor of the orientation, so the flip
        /// acts on the section's local X before the member rotation.
        /// </summary>
        private DMatrix3d MirrorAboutYAxis
            {
            get
                {
                // matrix to mirror a shape about the YZ plane.
                return DMatrix3d.Scale(-1.0, 1.0, 1.0);
                }
            }

        /// <summary>
        /// Transform form of the same flip, applied directly to Shape curve vectors before their
        /// placement offset is computed.
        /// </summary>
        private DTransform3d MirrorAboutYAxisTransform
            {
            get
                {
                // transform to mirror a shape about the YZ plane.
                return DTransform3d.Scale(-1.0, 1.0, 1.0);
                }
            }

        /// <summary>
        /// Chooses the display presentation and level argument for a member. Steel joists always
        /// get the SteelJoist presentation and a null level argument. Otherwise the name is the
        /// material type name derived from the related material and SystemKind, with Member
        /// appended, and the level argument comes from Use. When SystemKind or Use has no property
        /// value, 0 is passed.
        /// </summary>
        private void GetSectionPresentation(ref string presentationName, ref string levelNameArg, IECInstance instance, ref CurveMemberParameters memberParams)
            {
            if (memberParams.IsSteelJoist)
                {
                presentationName = "SteelJoist";
                levelNameArg= null;
                return;
                }

            int     materialType = MaterialHelper.GetType (RelationshipHelper.FindRelatedInstance (instance, IsmSchemaConstants.CurveMember_Material));
            int     systemKind = 0;
            IECPropertyValue sysKindPropertyValue = instance.GetPropertyValue (IsmSchemaConstants.SystemKind);
            if ( null != sysKindPropertyValue )
                sysKindPropertyValue.TryGetIntValue(out systemKind);

            presentationName = IsmPresentationManager.GetInstance().GetCurveMemberMaterialTypeName (materialType, systemKind) + "Member";

            int         useValue = 0;
            IECPropertyValue useProperty     = instance.GetPropertyValue(IsmSchemaConstants.Use);
            if ( null != useProperty )
                useProperty.TryGetIntValue(out useValue);
            levelNameArg = IsmPresentationManager.GetInstance().GetCurveMemberUseLevelArg (useValue);
            }

        /// <summary>
        /// Places a fixity marker shared cell using toWorld's rotation and translation, with a
        /// uniform scale of s_fixitySize or a third of it. Each kind has its own cell name backed
        /// by a sphere, cube or tetrahedron provider, and its definition is requested through
        /// CreateIfNecessary before placement. Returns false for Undefined or unknown kinds, or
        /// when the definition cannot be obtained.
        /// </summary>
        private unsafe bool CreateFixitySymbol (EditElementHandle* eeh, DgnModel dgnModel, FixitySymbol symbolType, ref DTransform3d toWorld)
            {
            string              fixityCellName = "CurveMemberEndFixity";
            SharedCellDefinition.ComponentsProvider provider;
            double sphereRadius = s_fixitySize;
            switch (symbolType)
                {
                case FixitySymbol.Free:
                    // Free ends draw a sphere one third the size of a pinned one.
                    sphereRadius *= 0.3333333333333333;
                    fixityCellName += " Free";
                    provider = new SharedCellDefinition.ComponentsProvider (SymbolProvider.CreateSphere);
                    break;
                case FixitySymbol.Pinned:
                    fixityCellName += " Pinned";
                    provider = new SharedCellDefinition.ComponentsProvider (SymbolProvider.CreateSphere);
                    break;
                case FixitySymbol.Fixed:
                    fixityCellName += " Fixed";
                    provider = new SharedCellDefinition.ComponentsProvider (SymbolProvider.CreateCube);
                    break;
                case FixitySymbol.Other:
                    fixityCellName += " Other";
                    provider = new SharedCellDefinition.ComponentsProvider (SymbolProvider.CreateTetrahedron);
                    break;
                default:
                    return false;
                }

            if (!SharedCellDefinition.CreateIfNecessary (fixityCellName, dgnModel.GetDgnFile(), provider, null))
                return false;

            DPoint3d    scale = new DPoint3d (sphereRadius, sphereRadius, sphereRadius);
            DMatrix3d   matrix = toWorld.Matrix;
            DPoint3d    translation = toWorld.Translation;

            return MSElementHelper.ConstructSharedCell (eeh, dgnModel, fixityCellName, ref translation, ref matrix, ref scale);
            }

        /// <summary>
        /// Finds curve members whose section graphics are stale. It gathers ids of constant
        /// sections whose Shape changed, of varying sections affected by those or by their own
        /// segment changes, and of joists with any change outside ObjectProperties. It then returns
        /// the members linked to any of them through CurveMember_Section, or null when none of
        /// these changed.
        /// </summary>
        private IList<string>
        FindMembersImpactedByChangedSection (ChangeSet changeSet, DgnModel dgnModel, IECSchema ismSchema )
            {
            List<string>    impactedMemberIds = new List<string> ();

            // Find the instances that have been modified that are probably Constant Sections, find any VaryingSections that are dependent on those Constant Sections, and add those modified VaryingSections, and other modified Sections, to the list of modified sections
            var modifiedConstantSections = new ChangeSetHelper.InstancesToFind (ChangeSetHelper.InstanceChangeState.Modified);
            modifiedConstantSections.ClassNames.Add (IsmSchemaConstants.ParametricSection);
            modifiedConstantSections.ClassNames.Add (IsmSchemaConstants.CustomSection);
            modifiedConstantSections.ClassNames.Add (IsmSchemaConstants.BuiltUpSection);
            modifiedConstantSections.AnyModifiedProperty = false;
            modifiedConstantSections.PropertyNames.Add (IsmSchemaConstants.Shape);

            // These are the ids of modified sections, not members; they feed both the final lookup
            // and the varying section search.
            IList<string>   dependentMemberIds =  ChangeSetHelper.FindInstances (changeSet, modifiedConstantSections);
            if (null != dependentMemberIds && 0 < dependentMemberIds.Count)
                impactedMemberIds.AddRange (dependentMemberIds);

            IList<string>   sectionsModifiedByChangingDependentVaryingSections = FindModifiedVaryingSections (changeSet, dgnModel, ismSchema, dependentMemberIds);
            if (null != sectionsModifiedByChangingDependentVaryingSections && 0 < sectionsModifiedByChangingDependentVaryingSections.Count)
                impactedMemberIds.AddRange (sectionsModifiedByChangingDependentVaryingSections);

            var modifiedJoistInstances = new ChangeSetHelper.InstancesToFind (ChangeSetHelper.InstanceChangeState.Modified);
            modifiedJoistInstances.ClassNames.Add (IsmSchemaConstants.ParallelChordSteelJoist);
            modifiedJoistInstances.ClassNames.Add (IsmSchemaConstants.SjiParallelChordJoistGirder);
            modifiedJoistInstances.AnyModifiedProperty = false;
            // Any joist property change counts except the ones listed in ObjectProperties.
            modifiedJoistInstances.PropertyNamesToIgnore.AddRange (IsmSchemaConstants.ObjectProperties);

            IList<string> modifiedJoistInstanceIds = ChangeSetHelper.FindInstances (changeSet, modifiedJoistInstances);
            if (null != modifiedJoistInstanceIds && 0 < modifiedJoistInstanceIds.Count)
                impactedMemberIds.AddRange (modifiedJoistInstanceIds);

            if (0 == impactedMemberIds.Count)
                return null;

            // Walks CurveMember_Section from the collected section and joist ids back to the curve
            // members that use them.
            return DgnQueryHelper.FindRelatedInstances (impactedMemberIds, dgnModel, ismSchema, IsmSchemaConstants.CurveMember_Section, false, ECClassName, false, false);
            }

        /// <summary>
        /// Returns ids of varying sections that depend on changed data. These are varying sections
        /// modified in their segment relationship, and those owning a segment that was modified in
        /// its start or end section or that starts or ends at one of modifiedConstantSections. The
        /// result is never null but may be empty, and Union removes repeats.
        /// </summary>
        private IList<string>
        FindModifiedVaryingSections (ChangeSet changeSet, DgnModel dgnModel, IECSchema ismSchema, IList<string> modifiedConstantSections)
            {
            var modifiedSegments = new List<string> ();
            ChangeSetHelper.InstancesToFind modifiedSegmentsCrit = new ChangeSetHelper.InstancesToFind (ChangeSetHelper.InstanceChangeState.Modified);
            modifiedSegmentsCrit.ClassNames.Add (IsmSchemaConstants.VaryingSectionSegment);
            modifiedSegmentsCrit.AnyModifiedProperty = false;

            modifiedSegmentsCrit.RelationshipNames.Add (IsmSchemaConstants.VaryingSectionSegment_StartSection);
            modifiedSegmentsCrit.RelationshipNames.Add (IsmSchemaConstants.VaryingSectionSegment_EndSection);

            IList<string> modifiedSegmentIds =  ChangeSetHelper.FindInstances (changeSet, modifiedSegmentsCrit);
            if (null != modifiedSegmentIds && 0 < modifiedSegmentIds.Count)
                modifiedSegments.AddRange (modifiedSegmentIds);

            if (null != modifiedConstantSections && 0 < modifiedConstantSections.Count)
                {
                // Segments whose start section is one of the changed constant sections; the next
                // query does the same for end sections.
                var segmentIdsFromConstantSection = DgnQueryHelper.FindRelatedInstances (modifiedConstantSections, dgnModel, ismSchema, IsmSchemaConstants.VaryingSectionSegment_StartSection, false, IsmSchemaConstants.VaryingSectionSegment, false, false);
                    // ConstantSection is the ToClass
                if (null != segmentIdsFromConstantSection && 0 < segmentIdsFromConstantSection.Count)
                    modifiedSegments = modifiedSegments.Union (segmentIdsFromConstantSection).ToList();

                var segmentIdsRelatedViaEndSection = DgnQueryHelper.FindRelatedInstances (modifiedConstantSections, dgnModel, ismSchema, IsmSchemaConstants.VaryingSectionSegment_EndSection, false, IsmSchemaConstants.VaryingSectionSegment, false, false);
                    // ConstantSection is the ToClass
                if (null != segmentIdsRelatedViaEndSection && 0 < segmentIdsRelatedViaEndSection.Count)
                    modifiedSegments = modifiedSegments.Union (segmentIdsRelatedViaEndSection).ToList();

                }

            var modifiedVaryingSectionsCrit = new List<string> ();
            ChangeSetHelper.InstancesToFind directlyModifiedVaryingSectionsCrit = new ChangeSetHelper.InstancesToFind (ChangeSetHelper.InstanceChangeState.Modified);
            directlyModifiedVaryingSectionsCrit.ClassNames.Add (IsmSchemaConstants.VaryingSection);
            directlyModifiedVaryingSectionsCrit.AnyModifiedProperty = false;
            directlyModifiedVaryingSectionsCrit.RelationshipNames.Add (IsmSchemaConstants.VaryingSectionSegment_VaryingSection);

            IList<string> vsInstanceIds = ChangeSetHelper.FindInstances (changeSet, directlyModifiedVaryingSectionsCrit);
            if (null != vsInstanceIds && 0 < vsInstanceIds.Count)
                modifiedVaryingSectionsCrit.AddRange (vsInstanceIds);

            if (null != modifiedSegments && 0 < modifiedSegments.Count)
                {
                // Goes from each affected segment up to the varying section that owns it.
                var queryResult = DgnQueryHelper.FindRelatedInstances (modifiedSegments, dgnModel, ismSchema, IsmSchemaConstants.VaryingSectionSegment_VaryingSection, true, IsmSchemaConstants.VaryingSection, false, true);
                if (null != queryResult && 0 < queryResult.Count)
                    modifiedVaryingSectionsCrit = modifiedVaryingSectionsCrit.Union (queryResult).ToList();
                }

            return modifiedVaryingSectionsCrit;
            }

        /// <summary>
        /// Builds the related-instance tree that loads a member's section: a constant section
        /// directly, a varying section with its segments and each segment's start and end constant
        /// sections, and a steel joist. Any criterion the helper returns as null is left out,
        /// together with everything that would have been nested under it.
        /// </summary>
        private List<RelatedInstanceSelectCriteria>
        SetupRelatedSectionSelection (IECSchema ismSchema)
            {
            var relatedInstanceCriteria = new List<RelatedInstanceSelectCriteria> (2);

            // Grab Constant Sections, Varying Sections etc
            RelatedInstanceSelectCriteria relatedCrit;
            RelatedInstanceSelectCriteria tmpCriteria;

            relatedCrit = DgnQueryHelper.SetupRelatedInstanceSelection (ismSchema, IsmSchemaConstants.CurveMember_Section, true, IsmSchemaConstants.ConstantSection, true, true);
            if (null != relatedCrit)
                relatedInstanceCriteria.Add (relatedCrit);

            RelatedInstanceSelectCriteria varyingSectionCrit = DgnQueryHelper.SetupRelatedInstanceSelection (ismSchema, IsmSchemaConstants.CurveMember_Section, true, IsmSchemaConstants.VaryingSection, false, true);
            if (null != varyingSectionCrit)
                {
                relatedInstanceCriteria.Add (varyingSectionCrit);

                tmpCriteria = DgnQueryHelper.SetupRelatedInstanceSelection (ismSchema, IsmSchemaConstants.VaryingSectionSegment_VaryingSection, false, IsmSchemaConstants.VaryingSectionSegment, false, true);
                if (null != tmpCriteria)
                    {
                    varyingSectionCrit.SelectedRelatedInstances.Add (tmpCriteria);
                    RelatedInstanceSelectCriteria tmpCriteria1 = DgnQueryHelper.SetupRelatedInstanceSelection (ismSchema, IsmSchemaConstants.VaryingSectionSegment_StartSection, true, IsmSchemaConstants.ConstantSection, true, true);
                    if (null != tmpCriteria1)
                        tmpCriteria.SelectedRelatedInstances.Add (tmpCriteria1);

                    tmpCriteria1 = DgnQueryHelper.SetupRelatedInstanceSelection (ismSchema, IsmSchemaConstants.VaryingSectionSegment_EndSection, true, IsmSchemaConstants.ConstantSection, true, true);
                    if (null != tmpCriteria1)
                        tmpCriteria.SelectedRelatedInstances.Add (tmpCriteria1);
                    }
                }

            tmpCriteria = DgnQueryHelper.SetupRelatedInstanceSelection (ismSchema, IsmSchemaConstants.CurveMember_Section, true, IsmSchemaConstants.SteelJoist, true, true);
            if (null != tmpCriteria)
                relatedInstanceCriteria.Add (tmpCriteria);

            return relatedInstanceCriteria;
            }

    }}//Bentley.Structural.Ism.DgnRepository.Support
