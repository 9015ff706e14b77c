namespace Bentley.Structural.Ism.DgnRepository.Support
	{
	using System.Collections.Generic;
	using Bentley.DgnPlatformNET;
	using Bentley.DgnPlatformNET.Elements;
	using Bentley.ECObjects.Instance;
	using Bentley.Structural.Ism.DgnRepository;
	using Dgn = Bentley.DgnPlatformNET;

	/// <summary>
	/// Keeps every span-specific shared cell of a steel joist family in step with the instance.
	/// </summary>
	public class IsmSteelJoistMonitor : IsmGraphicsProducer, IIsmInstanceOperationMonitor
		{
		/// <summary>
		/// Specifies the properties to examine, ignoring the common object properties.
		/// </summary>
		private static readonly ChangeSetHelper.PropertiesToExamine s_graphicProperties = new ChangeSetHelper.PropertiesToExamine();

		/// <summary>
		/// Gets an object used to monitor ECInstances as they change.
		/// </summary>

		public override IIsmInstanceOperationMonitor InstanceOperationMonitor
			{
			get { return this; }
			}

		#region IIsmInstanceOperationMonitor implementation
		/// <summary>
		/// Responds to changes in an ECInstance after it has been inserted in the structural repository.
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
			// The shared filter is set up lazily on first update: any property change except the
			// common object properties counts as a graphic change.
			if (s_graphicProperties.AllProperties)
				{
				s_graphicProperties.AllProperties = false;
				//Ignore others as well.
				s_graphicProperties.PropertyNamesToIgnore.AddRange(IsmSchemaConstants.ObjectProperties);
				}

			// A change rebuilds the cells for every span of this family, not just one.
			if (ChangeSetHelper.IsModifiedInstance (changeSet, instance.InstanceId, s_graphicProperties))
				SteelJoistTemplate.UpdateAll (dgnModel.GetDgnFile(), instance);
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
			// Removes every cell whose name starts with this instance's SyncId followed by a
			// space.
			SteelJoistTemplate.DeleteAll (dgnModel.GetDgnFile(), instance);
			}
		#endregion
		}
	}
