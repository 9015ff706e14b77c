/*
 * Supplies the producer for PointReaction instances. It rebuilds graphics on every update request,
 * and it decides which reactions need updating from two sources: new or modified reactions whose
 * Location, Moment or Force changed, and reactions related through Reaction_LoadCase to load cases
 * whose Name changed. The two id lists are merged. It also supplies cached criteria that pull in
 * the related LoadCase when reactions are retrieved. A minimal representation builds an element
 * from the Location curve alone, moved into DGN coordinates.
 */
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.GeometryNET;
using Bentley.DgnPlatform;
using Bentley.ECSystem.Extensibility;
using DgnModel = Bentley.DgnPlatformNET.DgnModel;

namespace Bentley.Structural.Ism.DgnRepository.Support
	{
    using CurveVector = Bentley.GeometryNET.CurveVector;
	/// <summary>
	/// Produces the "primary" graphics for a PointReaction
	/// </summary>
	[ECExtension]
	public partial class IsmPointReactionGraphics : IsmGraphicsProducer, IIsmComplexInstanceGraphicsProducer
		{
        /// <summary>
        /// Built lazily on the first GetRelatedInstancesCriteria call and reused for the life of
        /// this producer.
        /// </summary>
        private SelectCriteria m_relatedInstanceCriteria;

        public override string ECClassName
			{ get { return IsmSchemaConstants.PointReaction; } }
		public override IIsmInstanceGraphicsProducer InstanceGraphicsProducer
			{ get { return this; } }
		/// <summary>
		/// Creates new graphics in response to changes made.
		/// </summary>
        public virtual unsafe bool UpdateGraphicRepresentation (EditElementHandle* eeh, ElementHandle* existingEh, DgnModel dgnModel, IECInstance instance,
                                                                ChangeSet changeSet)
			{
			// No change-set check is made here, so any reaction handed to this method is rebuilt.
			return CreateGraphicRepresentation (eeh, dgnModel, instance);
			}

		/// <summary>
		/// Finds those instances that are impacted by changes made to the ISM model
		/// </summary>
		public virtual IList<string> FindWhatNeedsUpdating (ChangeSet changeSet, DgnModel dgnModel, IECSchema ismSchema)
			{
			// Only the three listed properties count, because AnyModifiedProperty is false, so
			// changes to other reaction properties do not trigger a rebuild.
			ChangeSetHelper.InstancesToFind what2find = new ChangeSetHelper.InstancesToFind (ChangeSetHelper.InstanceChangeState.NewOrModified);
			what2find.ClassNames.Add (ECClassName);
			what2find.AnyModifiedProperty = false;
			what2find.PropertyNames.Add (IsmSchemaConstants.Location);
			what2find.PropertyNames.Add (IsmSchemaConstants.Moment);
			what2find.PropertyNames.Add (IsmSchemaConstants.Force);
			IList<string> result = ChangeSetHelper.FindInstances (changeSet, what2find);
			IList<string> impactedByNameChange = FindReactionsImpactedByChangedLoadCaseName (changeSet, dgnModel, ismSchema);
			// The merge runs only when load-case renames hit something. Union drops duplicate ids,
			// and if the direct list is null or empty the rename list is returned as is.
			if ((null != impactedByNameChange) && (0 != impactedByNameChange.Count))
				{
				if ((null != result) && (0 != result.Count))
					return result.Union (impactedByNameChange).ToList ();
				return impactedByNameChange;
				}
			return result;
			}
		/// <summary>
		/// Finds those instances that are related to instances that are the subject of graphics production
		/// </summary>
		public virtual SelectCriteria GetRelatedInstancesCriteria (IECSchema ismSchema)
			{
			// The schema from the first call is the one used to build the cached criteria; later
			// calls return the same object whatever schema they pass.
			if (null == this.m_relatedInstanceCriteria)
				{
				this.m_relatedInstanceCriteria = new SelectCriteria (true);
				// Selects the LoadCase at the other end of Reaction_LoadCase. A null property list
				// is passed when the LoadCase property selection is set up.
				RelatedInstanceSelectCriteria ndx = DgnQueryHelper.SetupRelatedInstanceSelection (
																ismSchema, IsmSchemaConstants.Reaction_LoadCase, true,
																IsmSchemaConstants.LoadCase, false, false);
				DgnQueryHelper.SetupRelatedInstancePropertySelection (ndx, ismSchema, IsmSchemaConstants.LoadCase, null);
				// The related selection is added only when the setup returns an object, so the
				// criteria may have no related instances.
				if (null != ndx)
					this.m_relatedInstanceCriteria.SelectedRelatedInstances.Add (ndx);
				}
			return this.m_relatedInstanceCriteria;
			}
		/// <summary>
		/// A minimal representation is simply the geometry
		/// </summary>
		private unsafe bool CreateMinimalRepresentation (EditElementHandle* eeh, DgnModel dgnModel, IECInstance instance)
			{
			CurveVector curveVector = GeometryPropertyHelper.GetCurveVector (instance, IsmSchemaConstants.Location);
			// With no Location curve, this returns false and builds nothing.
			if (null == curveVector)
				return false;
			// The Location geometry is in ISM units and is transformed in place into the DGN
			// model's coordinates before the element is built.
			DTransform3d trX = MSElementHelper.GetIsmToDgnTransform (dgnModel, true);
			curveVector.Transform (ref trX);
			return MSElementHelper.ConstructFromCurveVector (eeh, dgnModel, curveVector);
			}
		/// <summary>
		/// Finds the reactions related to load cases whose names have changed.
		/// </summary>
		private IList<string> FindReactionsImpactedByChangedLoadCaseName (ChangeSet changeSet, DgnModel dgnModel, IECSchema ismSchema)
			{
			// Looks only at existing load cases that were modified, and only at their Name
			// property.
			ChangeSetHelper.InstancesToFind watchedChanges = new ChangeSetHelper.InstancesToFind (ChangeSetHelper.InstanceChangeState.Modified);
			watchedChanges.ClassNames.Add (IsmSchemaConstants.LoadCase);
			watchedChanges.AnyModifiedProperty = false;
			watchedChanges.PropertyNames.Add (IsmSchemaConstants.Name);
			IList<string> instances = ChangeSetHelper.FindInstances (changeSet, watchedChanges);
			// Returns null rather than an empty list when no load case was renamed; the caller
			// treats null and empty alike.
			if ((null == instances) || (0 == instances.Count))
				{
				return null;
				}
			return DgnQueryHelper.FindRelatedInstances (instances, dgnModel, ismSchema, IsmSchemaConstants.Reaction_LoadCase,
											false, ECClassName, false, false);
			}
		private static double s_forceScale = 0.03;
		private static double s_momentScale = 0.06;
		}
	}
