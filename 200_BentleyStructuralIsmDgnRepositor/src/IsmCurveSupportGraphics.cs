namespace Bentley.Structural.Ism.DgnRepository.Support
	{
	using System;
	using System.Collections.Generic;
	using Apis = Bentley.Structural.Ism;
	using Api = Bentley.Structural.Ism.Api_5_0;
	using Bentley.DgnPlatform;
	using Bentley.DgnPlatformNET;
	using Bentley.DgnPlatformNET.Elements;
	using Bentley.ECObjects.Instance;
	using Bentley.ECObjects.Schema;
	using Bentley.ECSystem.Extensibility;
	using Bentley.Geometry.Common;
	using Bentley.GeometryNET;
	using Bentley.Structural.Ism.Api_5_0;
	using Bentley.Structural.Ism.GeometryUtils;
	using Ism = Bentley.Structural.Ism.DgnRepository.Support.IsmSchemaConstants;
	using Dgn = Bentley.DgnPlatformNET;
	using Geom = Bentley.GeometryNET;
	using CurveVector = Bentley.GeometryNET.CurveVector;


	[ECExtension]
	public partial class IsmCurveSupportGraphics : IsmGraphicsProducer, IIsmComplexInstanceGraphicsProducer 
		{
        /// <summary>
		/// We will save off some important information in several methods below for use in others.
		/// </summary>

		private CurveVector		 m_location;
		/// <summary>
		/// This field is kept for use by other methods of the class; its type is not specific.
		/// </summary>
		private ValueType		 m_tAxis;

		/// <summary>
		/// The symbol size.
		/// </summary>

		private static double s_symbolSize = .1;

		/// <summary>
		/// Gets the name of the ECClass this type of graphics producer represents.
		/// </summary>

		public override string ECClassName
			{
			get { return IsmSchemaConstants.CurveSupport; }
			}

		/// <summary>
		/// Gets an object used to produce graphics from ECInstances.
		/// </summary>

		public override IIsmInstanceGraphicsProducer InstanceGraphicsProducer
			{
			get	{ return this; }
			}

		/// <summary>
		/// Update the given ECInstance's graphical representation.
		/// </summary>

		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
		public virtual unsafe bool UpdateGraphicRepresentation
			(
			EditElementHandle*			eeh,
			ElementHandle *				existingEh,
			Dgn.DgnModel			dgnModel,
			IECInstance						instance,
			EC.Persistence.ChangeSet	changeSet
			)
			{
			// The existing element and the change set are ignored, and the symbol is fully
			// rebuilt.
			return CreateGraphicRepresentation (eeh, dgnModel, instance);
			}

		/// <summary>
		/// Gets a list of instances in the changeset that need to be graphically updated.
		/// </summary>

		public virtual IList<string> FindWhatNeedsUpdating (EC.Persistence.ChangeSet changeSet, Dgn.DgnModel dgnModel, IECSchema ismSchema)
			{
			ChangeSetHelper.InstancesToFind			findInstances = new ChangeSetHelper.InstancesToFind (ChangeSetHelper.InstanceChangeState.NewOrModified);

			findInstances.ClassNames.Add (this.ECClassName);
			findInstances.AnyModifiedProperty = false;
			// The capacity matches the six properties added below.
			findInstances.PropertyNames.Capacity = 6;
			// These are the location, the T axis, the three translation stiffnesses and the R
			// rotation, which are exactly the inputs EvaluateCurveSupport reads.
			findInstances.PropertyNames.Add (IsmSchemaConstants.Location);
			findInstances.PropertyNames.Add (IsmSchemaConstants.TAxis);
			findInstances.PropertyNames.Add (IsmSchemaConstants.RAxisTranslationStiffness);
			findInstances.PropertyNames.Add (IsmSchemaConstants.SAxisTranslationStiffness);
			findInstances.PropertyNames.Add (IsmSchemaConstants.TAxisTranslationStiffness);
			findInstances.PropertyNames.Add (IsmSchemaConstants.RAxisRotationStiffness);

			return ChangeSetHelper.FindInstances (changeSet, findInstances);
			}

		/// <summary>
		/// Gets a query that returns instances of classes referenced by ECInstances on the input element.
		/// </summary>

		public virtual EC.Persistence.Query.SelectCriteria GetRelatedInstancesCriteria (IECSchema ismSchema)
			{
			// Null means the symbol depends on no other instances.
			return null;
			}
		}
	}
