/*
 * Groups static helpers for reinforcing bars. The geometry path takes ISM geometry, checks that it
 * is a curve, transforms it into DGN coordinates and scales the diameter to UORs. It then builds a
 * solid cylinder, a swept rebar or plain curve graphics, depending on the presentation settings
 * and the curve's shape. The change-detection path collects rebar ids from direct rebar changes,
 * from changed rebar materials and from members whose Use changed. Retrieval criteria pull the
 * related material and the members' Use property, which the level-name helper reads to pick a
 * presentation level. The default criteria are built once and cached in a static field.
 */
using Bentley.DgnPlatform;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Geometry.Common;
using Bentley.GeometryNET;
using Bentley.Structural.Ism.DgnRepository.Support;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using DgnModel = Bentley.DgnPlatformNET.DgnModel;

namespace Bentley.Structural.Ism.DgnRepository.Support
    {
    using CurveVector = Bentley.GeometryNET.CurveVector;
    using DPoint3d = Bentley.GeometryNET.DPoint3d;
    /// <summary>
    /// Has only static members and no state other than the cached criteria.
    /// </summary>
    internal class IsmRebarGraphics
        {
        #region protected operations
        /// <summary>
        /// Creates a full 3D representation of reinforcing based upon an input curve vector
        /// </summary>
        public static unsafe bool ConstructFull3dRepresentation(EditElementHandle* eeh, DgnModel dgnModel, CurveVector barCurve, double barDiameterUORs)
            {
            // A null curve yields false without touching the element handle.
            if (null == barCurve)
                return false;
            // Solid graphics are built only when the presentation manager asks for full 3D rebar
            // and the diameter is at least 1 UOR. For example, a 0.5 UOR diameter falls through to
            // plain curve graphics.
            if (IsmPresentationManager.GetInstance().ShowFull3dRebar && !(barDiameterUORs < 1.0))
                {
                // A single straight line becomes a solid cylinder with a radius of half the
                // diameter. For example, a 20 UOR bar gives a cylinder of radius 10 between the
                // line's ends.
                if ((1 == barCurve.Count) && (CurvePrimitive.CurvePrimitiveType.Line == barCurve.GetPrimitive(0).GetCurvePrimitiveType()))
                    {
                    DPoint3d start = new DPoint3d();
                    DPoint3d end = new DPoint3d();
                    // If the ends cannot be read, this returns false rather than falling back to
                    // curve graphics.
                    if (!barCurve.GetStartEnd(out start, out end))
                        return false;
                    return MSElementHelper.ConstructSolidCylinder(eeh, dgnModel, 0.5 * barDiameterUORs, ref start, ref end);
                    }
                // Any other shape, such as an arc or a multi-segment bar, is passed to
                // XGraphicsCreator with the full diameter.
                return XGraphicsCreator.CreateRebar(eeh, dgnModel, barCurve, barDiameterUORs);
                }
            return MSElementHelper.ConstructFromCurveVector(eeh, dgnModel, barCurve);
            }
        /// <summary>
        /// Creates a full 3D representation of reinforcing based upon an ICurve
        /// </summary>
        public static unsafe bool ConstructFull3dRepresentation(EditElementHandle* eeh, DgnModel dgnModel, IGeometry barGeometry, double barDiameterM,
                                                                bool isTemplate)
            {
            // Only ICurve geometry is accepted; surfaces, solids and null all return false.
            if (null == (barGeometry as ICurve))
                return false;
            CurveVector curveVector = GeometryPropertyHelper.GetCurveVector(barGeometry);
            if (null == curveVector)
                return false;

            // The transform is requested with the negation of isTemplate, so template geometry
            // gets the transform built with false.
            DTransform3d trX = MSElementHelper.GetIsmToDgnTransform(dgnModel, !isTemplate);
            curveVector.Transform(ref trX);
            // Converts the diameter into UORs. For example, with a factor of 1000, a 0.02 diameter
            // becomes 20 UORs, which passes the 1 UOR threshold for solid graphics.
            double barDiameterUORs = MSElementHelper.GetIsmToDgnScaleFactor(dgnModel) * barDiameterM;
            return ConstructFull3dRepresentation(eeh, dgnModel, curveVector, barDiameterUORs);
            }
        #endregion
        #region Public static operations
        /// <summary>
        /// Gets presentation level name arg for rebar
        /// </summary>
		public static string GetPresentationLevelNameArg(IECInstance instance)
			{
            // if we have a reinforcing, find its SurfaceMembers or LineMembers, and get their area type
			// Note: the objects in the RelationshipInstanceCollection are the target and source
			// instances for the rebar.  We want the Target instance, but which one it is depends upon
			// which end the user selected the relationship between the BeginRebar and that new instance.
			IList<IECInstance> memberInstances = RelationshipHelper.FindRelatedInstances(instance, IsmSchemaConstants.Rebar_Members);
            // With no related members, an empty level argument is returned.
            if (null == memberInstances)
				return "";
            // Keeps 0 when the first member has no Use value.
            int areaType = 0; // kAreaType_General
            IECPropertyValue useProperty = memberInstances[0].GetPropertyValue(IsmSchemaConstants.Use);
            if (null != useProperty)
                useProperty.TryGetIntValue(out areaType);
            string baseName;
            // Only the first related member is consulted. A surface member and a curve member each
            // map their Use value through their own presentation lookup, and any other class gives
            // an empty string.
            if (memberInstances[0].ClassDefinition.Name.Equals(IsmSchemaConstants.SurfaceMember))
                baseName = IsmPresentationManager.GetInstance().GetSurfaceMemberUseLevelArg (areaType);
            else if (memberInstances[0].ClassDefinition.Name.Equals (IsmSchemaConstants.CurveMember))
                baseName = IsmPresentationManager.GetInstance().GetCurveMemberUseLevelArg (areaType);
            else
                baseName = "";
            return baseName;
			}
		/// <summary>
		/// Finds those instances that are impacted by changes made to the ISM model
		/// </summary>
		public static IList<string> FindWhatNeedsUpdating(ChangeSet changeSet, DgnModel dgnModel, IECSchema ismSchema)
			{
			// We are interested in any change other than to the object properties.
			ChangeSetHelper.InstancesToFind what2find = new ChangeSetHelper.InstancesToFind(ChangeSetHelper.InstanceChangeState.NewOrModified);
            // Sixteen concrete rebar classes are watched.
            what2find.ClassNames.Add (IsmSchemaConstants.AreaSurfaceRebar);
			what2find.ClassNames.Add (IsmSchemaConstants.ConcentratedSurfaceRebar);
			what2find.ClassNames.Add (IsmSchemaConstants.CircleParallelRebar);
			what2find.ClassNames.Add (IsmSchemaConstants.GridParallelRebar);
			what2find.ClassNames.Add (IsmSchemaConstants.LayerParallelRebar);
			what2find.ClassNames.Add (IsmSchemaConstants.RectangleParallelRebar);
			what2find.ClassNames.Add (IsmSchemaConstants.SingleRebar);
			what2find.ClassNames.Add (IsmSchemaConstants.CustomParallelRebar);
			what2find.ClassNames.Add (IsmSchemaConstants.CircleTieRebar);
			what2find.ClassNames.Add (IsmSchemaConstants.DiamondTieRebar);
			what2find.ClassNames.Add (IsmSchemaConstants.LappedTopRectangleTieRebar);
			what2find.ClassNames.Add (IsmSchemaConstants.OpenUTieRebar);
			what2find.ClassNames.Add (IsmSchemaConstants.RectangleTieRebar);
			what2find.ClassNames.Add (IsmSchemaConstants.SpiralTieRebar);
			what2find.ClassNames.Add (IsmSchemaConstants.StraightPerpendicularRebar);
			what2find.ClassNames.Add (IsmSchemaConstants.CustomPerpendicularRebar);
			// Any property change counts except those in ObjectProperties, and so does a change to
			// either the material or the members relationship.
			what2find.AnyModifiedProperty = false;
			what2find.PropertyNamesToIgnore.AddRange (IsmSchemaConstants.ObjectProperties);
			what2find.RelationshipNames.Add (IsmSchemaConstants.Rebar_Material);
			what2find.RelationshipNames.Add (IsmSchemaConstants.Rebar_Members);
			IList<string> result = ChangeSetHelper.FindInstances(changeSet, what2find);
            // Collects ids from both indirect searches. A bar hit by both a material change and a
            // member Use change appears twice here until the merge below.
            List<string> impactedInstances = new List<string>();
            IList<string> impactedByMaterialChange = FindRebarImpactedByChangedMaterial (changeSet, dgnModel, ismSchema);
            if ((null != impactedByMaterialChange) && (0 < impactedByMaterialChange.Count))
                impactedInstances.AddRange(impactedByMaterialChange);
			IList<string> imapactedByMemberUse = FindRebarImpactedByChangedMemberUse (changeSet, dgnModel, ismSchema);
			if ((null != imapactedByMemberUse) && (0 < imapactedByMemberUse.Count))
                impactedInstances.AddRange(imapactedByMemberUse);
			// Union removes duplicates when direct changes exist; otherwise Distinct does. For
			// example, material changes giving {A, B} and a Use change giving {B}, with no direct
			// changes, return {A, B}.
			if ((null != impactedInstances) && (0 != impactedInstances.Count))
				{
				if ((null != result) && (0 != result.Count))
					return result.Union(impactedInstances).ToList ();
				return impactedInstances.Distinct().ToList();
				}

			return result;
			}
		/// <summary>
		/// Finds those instances that are related to instances that are the subject of graphics production
		/// </summary>
		public static SelectCriteria GetRelatedMaterialAndMemberCriteria(IECSchema ismSchema)
			{
            // Built once without openings and shared by every caller, so the first schema passed
            // decides the cached criteria.
            if (null == IsmRebarGraphics.s_relatedInstancesCriteria)
                IsmRebarGraphics.s_relatedInstancesCriteria = CreateRelatedMaterialAndMemberCriteria(ismSchema, false);
            return IsmRebarGraphics.s_relatedInstancesCriteria;
			}
        /// <summary>
        /// Creates a selection criteria for the DgnModelManager.RetrieveInstances. Will include options of selecting openings
        /// </summary>
        public static SelectCriteria CreateRelatedMaterialAndMemberCriteria(IECSchema ismSchema, bool includeOpenings)
            {
            // Up to three related selections are added at the top level, one for the material and
            // one each for curve and surface members, each only if its setup returns an object.
            SelectCriteria result = new SelectCriteria(true);
            RelatedInstanceSelectCriteria rebarMat = DgnQueryHelper.SetupRelatedInstanceSelection(ismSchema, IsmSchemaConstants.Rebar_Material, 
                                                                                                true, IsmSchemaConstants.RebarMaterial, false, true);
            if (null != rebarMat)
                {
                result.SelectedRelatedInstances.Add(rebarMat);
                }
            // Only the members' Use property is requested, which is the value
            // GetPresentationLevelNameArg reads.
            List<string> memberSelectPropertyNames = new List<string>(1);
            memberSelectPropertyNames.Add (IsmSchemaConstants.Use);
            RelatedInstanceSelectCriteria curveMembers = DgnQueryHelper.SetupRelatedInstanceSelection (ismSchema, IsmSchemaConstants.Rebar_Members, 
                                                                                                        true, IsmSchemaConstants.CurveMember, false, false);
            DgnQueryHelper.SetupRelatedInstancePropertySelection (curveMembers, ismSchema, IsmSchemaConstants.CurveMember, memberSelectPropertyNames);
            if (null != curveMembers)
                result.SelectedRelatedInstances.Add (curveMembers);
            RelatedInstanceSelectCriteria rebarMembers = DgnQueryHelper.SetupRelatedInstanceSelection(ismSchema, IsmSchemaConstants.Rebar_Members, 
                                                                                                    true, IsmSchemaConstants.SurfaceMember, false, false);
            DgnQueryHelper.SetupRelatedInstancePropertySelection (rebarMembers, ismSchema, IsmSchemaConstants.SurfaceMember, memberSelectPropertyNames);
            if (null != rebarMembers)
                {
                result.SelectedRelatedInstances.Add(rebarMembers);
                // Openings are nested under the surface-member selection, so they are requested
                // only when that selection exists and the caller asks for them.
                if (includeOpenings)
                    {
                    // Traverses SurfaceMemberOpening_SurfaceMember with the direction flag false
                    // to reach SurfaceMemberOpening instances from the surface member.
                    RelatedInstanceSelectCriteria rebarOpenings = DgnQueryHelper.SetupRelatedInstanceSelection(ismSchema,
                                                                    IsmSchemaConstants.SurfaceMemberOpening_SurfaceMember,
                                                                    false, IsmSchemaConstants.SurfaceMemberOpening, false, true);
                    if (null != rebarOpenings)
                        rebarMembers.SelectedRelatedInstances.Add(rebarOpenings);
                    }
                }
            return result;
            }

        #endregion
        #region Private static operations
        /// <summary>
        /// Finds the reinforcing that is impacted by changed materials.
        /// </summary>
        private static IList<string> FindRebarImpactedByChangedMaterial (ChangeSet changeSet, DgnModel dgnModel, IECSchema ismSchema)
            {
            // Which rebar materials have changed?
            ChangeSetHelper.InstancesToFind watchedChanges = new ChangeSetHelper.InstancesToFind (ChangeSetHelper.InstanceChangeState.Modified);
            // Any modified rebar material property outside ObjectProperties counts.
            watchedChanges.ClassNames.Add (IsmSchemaConstants.RebarMaterial);
            watchedChanges.AnyModifiedProperty = false;
            watchedChanges.PropertyNamesToIgnore.AddRange (IsmSchemaConstants.ObjectProperties);
            IList<string> instances = ChangeSetHelper.FindInstances (changeSet, watchedChanges);
            // Returns null when no material changed, so no related-instance query is made.
            if ((null == instances) || (0 == instances.Count))
                {
                return null;
                }
            // Load up the rebar that is related to the changed materials
            return DgnQueryHelper.FindRelatedInstances (instances, dgnModel, ismSchema, IsmSchemaConstants.Rebar_Material,
                                            false, IsmSchemaConstants.Rebar, true, false);
            }
        /// <summary>
        /// Finds the Rebar impacted due to modified Members
        /// </summary>
        private static IList<string> FindRebarImpactedByChangedMemberUse (ChangeSet changeSet, DgnModel dgnModel, IECSchema ismSchema)
            {
            // Which members have had their use changed?
            ChangeSetHelper.InstancesToFind watchedChanges = new ChangeSetHelper.InstancesToFind (ChangeSetHelper.InstanceChangeState.Modified);
            // Only a change to Use counts, since Use decides the rebar's presentation level.
            watchedChanges.ClassNames.Add (IsmSchemaConstants.CurveMember);
            watchedChanges.ClassNames.Add (IsmSchemaConstants.SurfaceMember);
            watchedChanges.AnyModifiedProperty = false;
            watchedChanges.PropertyNames.Add (IsmSchemaConstants.Use);
            IList<string> instances = ChangeSetHelper.FindInstances (changeSet, watchedChanges);
            // Returns null when no member's Use changed, skipping the query through Rebar_Members.
            if ((null == instances) || (0 == instances.Count))
                {
                return null;
                }
			// Returns the rebar related to the changed members
            return DgnQueryHelper.FindRelatedInstances (instances, dgnModel, ismSchema, IsmSchemaConstants.Rebar_Members,
                                            false, IsmSchemaConstants.Rebar, true, true);
			}
        #endregion
        /// <summary>
        /// Holds the criteria from GetRelatedMaterialAndMemberCriteria and stays null until its
        /// first call.
        /// </summary>
        private static SelectCriteria s_relatedInstancesCriteria;
        }
    }
