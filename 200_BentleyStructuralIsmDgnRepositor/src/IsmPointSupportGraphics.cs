namespace Bentley.Structural.Ism.DgnRepository.Support
	{
	using System.Collections.Generic;
	using System.Linq;
	using Bentley.DgnPlatform;
	using Bentley.DgnPlatformNET;
	using Bentley.DgnPlatformNET.Elements;
	using Bentley.ECObjects.Instance;
	using Bentley.ECObjects.Schema;
	using Bentley.ECSystem.Extensibility;
	using Bentley.Geometry.Common;
	using Bentley.GeometryNET;
	using Bentley.Structural.Ism.GeometryUtils;
	using Ism = Bentley.Structural.Ism.DgnRepository.Support.IsmSchemaConstants;
	using Dgn = Bentley.DgnPlatformNET;
	using Geom = Bentley.GeometryNET;

	[ECExtension]
	public partial class IsmPointSupportGraphics : IsmGraphicsProducer, IIsmComplexInstanceGraphicsProducer
		{
		/// <summary>
		/// The symbol size.
		/// </summary>
		
		private static double		s_symbolSize = .2;

		/// <summary>
		/// Gets the name of the ECClass this type of graphics producer represents.
		/// </summary>

		public override string ECClassName
			{
			get { return IsmSchemaConstants.PointSupport; }
			}

		/// <summary>
		/// Gets an object used to produce graphics from ECInstances.
		/// </summary>

		public override IIsmInstanceGraphicsProducer InstanceGraphicsProducer
			{
			get { return this; }
			}

		/// <summary>
		/// Create the graphic representation of the given ECInstance.
		/// </summary>

		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
		public virtual unsafe bool CreateGraphicRepresentation
			(
			Bentley.DgnPlatform.EditElementHandle*	eeh,
			Dgn.DgnModel			dgnModel,
			IECInstance						instance
			)
			{
			// When the symbol fails, the presentation and handler are not applied and false is
			// returned.
			if (!CreateSymbol (eeh, dgnModel, instance))
				return false;

			// The presentation must be set after the symbol exists, because the symbol creation
			// fills the element handle that it applies to.
			MSElementHelper.SetPresentation (eeh, dgnModel, "PointSupport");
			MSElementHelper.AddElementHandler (eeh);

			return true;
			}

		/// <summary>
		/// Update the given ECInstance's graphical representation.  In this case, since it's a very simple shape and
		/// doesn't reference anything else, the graphics is simply created again.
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
			// The existing element and the change set are ignored, because the whole symbol is
			// rebuilt from the instance.
			return CreateGraphicRepresentation (eeh, dgnModel, instance);
			}

		/// <summary>
		/// Gets a list of instances in the changeset that need to be graphically updated.
		/// </summary>

		public virtual IList<string> FindWhatNeedsUpdating (EC.Persistence.ChangeSet changeSet, Dgn.DgnModel dgnModel, IECSchema ismSchema)
			{
			ChangeSetHelper.InstancesToFind  findInstances = new ChangeSetHelper.InstancesToFind (ChangeSetHelper.InstanceChangeState.NewOrModified);

			findInstances.ClassNames.Add (this.ECClassName);
			findInstances.AnyModifiedProperty = false;
			// The capacity matches the nine properties added below.
			findInstances.PropertyNames.Capacity = 9;
			// These are the location, the axes and all six stiffnesses, because each of them can
			// change the drawn symbol or where it sits.
			findInstances.PropertyNames.Add (IsmSchemaConstants.Location);
			findInstances.PropertyNames.Add (IsmSchemaConstants.RAxis);
			findInstances.PropertyNames.Add (IsmSchemaConstants.SAxis);
			findInstances.PropertyNames.Add (IsmSchemaConstants.RAxisTranslationStiffness);
			findInstances.PropertyNames.Add (IsmSchemaConstants.SAxisTranslationStiffness);
			findInstances.PropertyNames.Add (IsmSchemaConstants.TAxisTranslationStiffness);
			findInstances.PropertyNames.Add (IsmSchemaConstants.RAxisRotationStiffness);
			findInstances.PropertyNames.Add (IsmSchemaConstants.SAxisRotationStiffness);
			findInstances.PropertyNames.Add (IsmSchemaConstants.TAxisRotationStiffness);

			// Only new or modified PointSupport instances with at least one of these properties
			// changed are returned.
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
