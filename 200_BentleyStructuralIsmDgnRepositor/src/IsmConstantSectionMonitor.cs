namespace Bentley.Structural.Ism.DgnRepository.Support
	{
		using System.Linq;
		using System.Runtime.CompilerServices;
		using Bentley.DgnPlatformNET.Elements;
		using Bentley.ECObjects.Instance;
		using Bentley.Geometry.Common;
		using Api = Bentley.Structural.Ism.Api_5_0;
		using Geom = Bentley.Geometry;
		using Dgn = Bentley.DgnPlatformNET;

		/// <summary>
		/// Monitors a constant-section ECInstance and keeps its shared cell in step, updating it
		/// when the shape changes and deleting it with the instance.
		/// </summary>
		public class IsmConstantSectionMonitor : IsmGraphicsProducer, IIsmInstanceOperationMonitor
			{
			/// <summary>
			/// Specifies the properties that affect the section graphics.
			/// </summary>

			private static readonly ChangeSetHelper.PropertiesToExamine s_graphicProperties = new ChangeSetHelper.PropertiesToExamine();

			/// <summary>
			/// Gets a value indicating if this instance produces graphics based on a single property value.
			/// </summary>

			public override bool IsSinglePropertyGraphicsProducer
				{
				get { return true; }
				}

			/// <summary>
			/// Gets an object used to monitor ECInstances as they change.
			/// </summary>

			public override IIsmInstanceOperationMonitor InstanceOperationMonitor
				{
				get { return this; }
				}

			#region IIsmInstanceOperationMonitor implementation
			/// <summary>
			/// Respond to changes in an ECInstance after it has been inserted in the structural repository.
			/// </summary>

			public virtual void OnInsertInstance
				(
				Dgn.DgnModel dgnModel,
				IECInstance instance
				)
				{
				}

			/// <summary>
			/// Respond to changes in an ECInstance after it has been updated in the structural repository.
			/// </summary>

			public virtual void OnUpdateInstance
				(
				Dgn.DgnModel dgnModel,
				IECInstance instance,
				EC.Persistence.ChangeSet changeSet
				)
				{
				// The filter is shared by every instance of this class and set up lazily on first
				// update, so after that only a Shape change counts as a graphic change.
				if (s_graphicProperties.AllProperties)
					{
					s_graphicProperties.AllProperties = false;
					s_graphicProperties.PropertyNames.Add (IsmSchemaConstants.Shape);
					}

				// Other property edits leave the shared cell as it is; only a Shape change
				// rebuilds it.
				if (ChangeSetHelper.IsModifiedInstance (changeSet, instance.InstanceId, s_graphicProperties))
					ConstantSectionTemplate.Update (dgnModel.GetDgnFile(), instance);
				}

			/// <summary>
			/// Respond to changes in an ECInstance before it has been deleted from the structural repository.
			/// </summary>

			public virtual void OnDeleteInstance
				(
				Dgn.DgnModel dgnModel,
				IECInstance instance
				)
				{
				// Runs before the instance is removed, so its properties can still be read to find
				// the cell.
				ConstantSectionTemplate.Delete (dgnModel.GetDgnFile(), instance);
				}
			#endregion
			}
	}
