using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Bentley.GeometryNET;
using Bentley.DgnPlatform;
using Bentley.ECSystem.Extensibility;
using DgnModel = Bentley.DgnPlatformNET.DgnModel;

namespace Bentley.Structural.Ism.DgnRepository.Support
	{
    using CurveVector = Bentley.GeometryNET.CurveVector;
    using DPoint3d = Bentley.GeometryNET.DPoint3d;
	/// <summary>
	/// Produces the "primary" graphics for a SurfaceForceMemberLoad
	/// </summary>
	[ECExtension]
	public partial class IsmSurfaceForceMemberLoadGraphics : IsmGraphicsProducer, IIsmComplexInstanceGraphicsProducer
		{
        public override string ECClassName
			{ get { return IsmSchemaConstants.SurfaceForceMemberLoad; } }
		public override IIsmInstanceGraphicsProducer InstanceGraphicsProducer
			{ get { return this; } }

		/// <summary>
		/// Creates new graphics in response to changes made.
		/// </summary>
        public virtual unsafe bool UpdateGraphicRepresentation (EditElementHandle* eeh, ElementHandle* existingEh, DgnModel dgnModel, IECInstance instance,
                                                                ChangeSet changeSet)
			{
			return CreateGraphicRepresentation (eeh, dgnModel, instance);
			}
		/// <summary>
		/// Finds those instances that are impacted by changes made to the ISM model
		/// </summary>
		public virtual IList<string> FindWhatNeedsUpdating (ChangeSet changeSet, DgnModel dgnModel, IECSchema ismSchema)
			{
			// Only new or modified surface loads whose location, force, moment or reference point
			// values changed are picked up; other property edits do not trigger a redraw.
			ChangeSetHelper.InstancesToFind what2find = new ChangeSetHelper.InstancesToFind (ChangeSetHelper.InstanceChangeState.NewOrModified);
			what2find.ClassNames.Add (ECClassName);
			what2find.AnyModifiedProperty = false;
			what2find.PropertyNames.Capacity = 10;
			what2find.PropertyNames.Add (IsmSchemaConstants.Location);
			what2find.PropertyNames.Add (IsmSchemaConstants.Force0);
			what2find.PropertyNames.Add (IsmSchemaConstants.Force1);
			what2find.PropertyNames.Add (IsmSchemaConstants.Force2);
			what2find.PropertyNames.Add (IsmSchemaConstants.Moment0);
			what2find.PropertyNames.Add (IsmSchemaConstants.Moment1);
			what2find.PropertyNames.Add (IsmSchemaConstants.Moment2);
			what2find.PropertyNames.Add (IsmSchemaConstants.ReferencePoint0);
			what2find.PropertyNames.Add (IsmSchemaConstants.ReferencePoint1);
			what2find.PropertyNames.Add (IsmSchemaConstants.ReferencePoint2);
			IList<string> result = ChangeSetHelper.FindInstances (changeSet, what2find);
			// A renamed load case changes how its loads are labelled, so loads tied to it are
			// redrawn even when the load itself is unchanged.
			IList<string> impactedByNameChange = IsmForceMemberLoadGraphics.FindLoadsImpactedByChangedLoadCaseName (changeSet, dgnModel, ismSchema, ECClassName);
			if ((null != impactedByNameChange) && (0 != impactedByNameChange.Count))
				{
				// Union removes duplicates when a load is both edited and tied to a renamed load
				// case.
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
			return IsmForceMemberLoadGraphics.GetRelatedLoadCaseCriteria (ismSchema);
			}

		/// <summary>
		/// One or many can be represented with symbols or arrows. These are based
		/// upon the Location, and the load Force or Moment values, on each side.
		/// </summary>
		private IList<ForceGraphicDetail> GetForceGraphicsDetails (DgnModel dgnModel, CurveVector location,
													IList<DVector3d> forces, bool isMoment,
													IList<DPoint3d> refPoints, bool isUniformLoad)
			{
			// Exactly three forces and three reference points are required, one for each corner of
			// the load triangle; any other count yields no graphics.
			if ((null != forces) && (3 == forces.Count) && (null != refPoints) && (3 == refPoints.Count))
				{
				IList<ForceGraphicDetail> result = new List<ForceGraphicDetail> ();
				if (!IsmForceMemberLoadGraphics.InitForceGraphicsDetails (result, dgnModel, location, isUniformLoad))
					return null;
				double scale = isMoment ? s_momentScale : s_forceScale;
				double multiplier = MSElementHelper.GetIsmToDgnScaleFactor (dgnModel) * scale;
				if (isUniformLoad)
					{
					// A uniform load is drawn with the mean of the three corner forces, each
					// weighted by one third, so every arrow has the same length and direction.
					DVector3d avgForceVector = DVector3d.Add (forces[0], 1.0 / 3.0, forces[1], 1.0 / 3.0, forces[2], 1.0 / 3.0);
					DVector3d directionVector = IsmForceMemberLoadGraphics.CalculateArrowVector (ref avgForceVector, multiplier);
					foreach (ForceGraphicDetail arrow in result)
						{
						// for uniform load, arrow length is a function of file unit size, and all parallel
						DPoint3d tailPoint = DPoint3d.Add (arrow.LoadPoint, directionVector, -1.0);
						arrow.TailPoint = tailPoint;
						}
					return result;
					}

				DVector3d yAxisDirection = new DVector3d ();
				DPoint3d pt = refPoints[1];
				// The reference points span the load plane: point 1 minus point 0 gives the "up"
				// axis and point 2 minus point 0 gives the "right" axis.
				DVector3d.TryNormalizeToTarget (refPoints[0], pt, out yAxisDirection);
				DVector3d xAxisDirection = new DVector3d ();
				pt = refPoints[2];
				DVector3d.TryNormalizeToTarget (refPoints[0], pt, out xAxisDirection);
				DVector3d zAxisDirection = new DVector3d ();
				// Collinear or coincident reference points give no normal, so no arrows can be
				// placed.
				if (!yAxisDirection.TryNormalizedCrossProduct (xAxisDirection, out zAxisDirection))
					return null;
				List<DPoint3d> pointsOnPlane = new List<DPoint3d> ();
				DVector3d initialDirection = new DVector3d ();
				bool foundInitialDirection = false;
				DPoint3d anotherPoint;
				for (int index = 0; index < 3; ++index)
					{
					DVector3d force = forces[index];
					DVector3d directionVector = IsmForceMemberLoadGraphics.CalculateArrowVector (ref force, multiplier);
					DVector3d normalizedDirectionVector = new DVector3d ();
					double m;
					// A zero force cannot be normalized; that corner stays on the load plane and
					// its arrow length is zero.
					if (directionVector.TryNormalize (out normalizedDirectionVector, out m))
						{
						if (!foundInitialDirection)
							{
							initialDirection = normalizedDirectionVector;
							foundInitialDirection = true;
							}
						else if (0.0 > normalizedDirectionVector.DotProduct (initialDirection))
							m = -m;
						anotherPoint = DPoint3d.Add (refPoints[index], zAxisDirection, m);
						pointsOnPlane.Add (anotherPoint);
						}
					else
						{
						anotherPoint = refPoints[index];
						pointsOnPlane.Add (anotherPoint);
						}
					}
				// If all three forces are zero there is no arrow direction to draw.
				if (!foundInitialDirection)
					return null;
				// now when we look at the plane, the Y axis (up) is valid, and the X axis (right) is valid, the
				// Z axis is out of the plane (not valid).  We will now project each LoadPoint in the result, onto
				// the plane and that determines the TailPoint of the arrow head.
				DPoint3d pt2 = pointsOnPlane[1];
				DVector3d.TryNormalizeToTarget (pointsOnPlane[0], pt2, out yAxisDirection);
				DPoint3d pt1 = pointsOnPlane[2];
				DVector3d.TryNormalizeToTarget (pointsOnPlane[0], pt1, out xAxisDirection);
				DVector3d planeNormal = new DVector3d ();
				yAxisDirection.TryNormalizedCrossProduct (xAxisDirection, out planeNormal);
				DPoint3d origin = pointsOnPlane[0];
				DPlane3d plane = new DPlane3d (origin, planeNormal);

				foreach (ForceGraphicDetail arrow in result)
					{
					DRay3d ray = new DRay3d (arrow.LoadPoint, zAxisDirection);
					double intersectParam;
					DPoint3d intersectPoint = new DPoint3d ();
					// The ray follows the load plane's normal, so it misses the tilted plane only
					// when that plane is parallel to the normal.
					if (!DPlane3d.Intersect (plane, ray, out intersectParam, out intersectPoint))
						{
						Debug.Assert (false);
						return null;
						}
					// Every arrow shares the first non-zero direction; the intersection parameter
					// gives its signed length.
					DPoint3d tailPoint = DPoint3d.Add (arrow.LoadPoint, initialDirection, -intersectParam);
					arrow.TailPoint = tailPoint;
					}

				return result;
				}
			return null;
			}
		/// <summary>
		/// Moments are drawn at twice the scale of forces, and both are multiplied by the model's
		/// unit scale factor.
		/// </summary>
		private static double s_forceScale = 0.03;
		private static double s_momentScale = 0.06;
        }
	}
