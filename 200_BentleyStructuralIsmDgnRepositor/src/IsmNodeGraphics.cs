/*
 * Supplies the producer for Node instances, which acts as its own instance producer and reports
 * that it handles single properties. On update it builds a new element only when the change set
 * shows the node's examined properties as modified.
 */
using Bentley.DgnPlatform;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.EC.Persistence;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using System.Runtime.InteropServices;
using Bentley.ECSystem.Extensibility;
using DgnModel = Bentley.DgnPlatformNET.DgnModel;

namespace Bentley.Structural.Ism.DgnRepository.Support
	{
	/// <summary>
	/// Produces the graphics for a Node. These are not repository objects. The representation
	/// is a simple cube.
	/// </summary>
	[ECExtension]
	public partial class IsmNodeGraphics : IsmGraphicsProducer, IIsmInstanceGraphicsProducer
		{
        private readonly ChangeSetHelper.PropertiesToExamine m_graphicProperties;

        public override string ECClassName
			{ get { return IsmSchemaConstants.Node; } }
		public override IIsmInstanceGraphicsProducer InstanceGraphicsProducer
			{ get { return this; } }
		public override bool IsSinglePropertyGraphicsProducer
			{ [return: MarshalAs (UnmanagedType.U1)] get { return true; } }
		/// <summary>
		/// Creates new graphics in response to changes made.
		/// </summary>
        public virtual unsafe bool UpdateGraphicRepresentation (EditElementHandle* eeh, ElementHandle* existingEh, DgnModel dgnModel, IECInstance instance,
                                                                ChangeSet changeSet)
			{
			ChangeSetHelper.PropertiesToExamine what2look4 = this.m_graphicProperties;
			// When the examined set is flagged as covering all properties, the flag is cleared and
			// Location is added to the field's property names, so the check that follows looks for
			// a Location change.
			if (what2look4.AllProperties)
				{
				what2look4.AllProperties = false;
				this.m_graphicProperties.PropertyNames.Add (IsmSchemaConstants.Location);
				}
			// If the instance is not modified in the examined properties, this returns false and
			// builds no new element; otherwise the result of CreateGraphicRepresentation is
			// returned.
			bool needsUpdate = ChangeSetHelper.IsModifiedInstance (changeSet, instance.InstanceId, this.m_graphicProperties);
			if (needsUpdate)
				return CreateGraphicRepresentation (eeh, dgnModel, instance);
			return false;
			}
		private static double s_nodeSize = 0.05;
		}
	}
