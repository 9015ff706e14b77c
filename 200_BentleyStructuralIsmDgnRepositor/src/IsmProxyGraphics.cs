using Bentley.DgnPlatform;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using System.Collections.Generic;
using Bentley.ECSystem.Extensibility;
using DgnModel = Bentley.DgnPlatformNET.DgnModel;

namespace Bentley.Structural.Ism.DgnRepository.Support
	{
	/// <summary>
	/// Produces the "primary" graphics for a Proxy
	/// </summary>
	[ECExtension]
	public partial class IsmProxyGraphics : IsmGraphicsProducer, IIsmComplexInstanceGraphicsProducer
		{
        public override string ECClassName
			{ get { return IsmSchemaConstants.Proxy; } }
		public override IIsmInstanceGraphicsProducer InstanceGraphicsProducer
			{ get { return this; } }

		/// <summary>
		/// Creates new graphics in response to changes made.
		/// </summary>
        public virtual unsafe bool UpdateGraphicRepresentation (EditElementHandle* eeh, ElementHandle* existingEh, DgnModel dgnModel, IECInstance instance,
                                                                ChangeSet changeSet)
			{
			// When no graphics can be built, an empty proxy element is made so the instance still
			// has an element in the model.
			bool didIt = CreateGraphicRepresentation (eeh, dgnModel, instance);
			if (!didIt)
				{
				bool canBuild = MSElementHelper.ConstructEmptyIsmType2 (eeh, dgnModel, ECClassName);
				if (!canBuild)
					return false;
				// The handler is attached only to the empty element; a successful build keeps
				// whatever the normal build produced.
				MSElementHelper.AddElementHandler (eeh);
				didIt = true;
				}
			return didIt;
			}
		/// <summary>
		/// Finds those instances that are impacted by changes made to the ISM model
		/// </summary>
		public virtual IList<string> FindWhatNeedsUpdating (ChangeSet changeSet, DgnModel dgnModel, IECSchema ismSchema)
			{
			ChangeSetHelper.InstancesToFind what2find = new ChangeSetHelper.InstancesToFind (ChangeSetHelper.InstanceChangeState.NewOrModified);
			what2find.ClassNames.Add (ECClassName);
			what2find.AnyModifiedProperty = false;
			// Only geometry and proxy-type edits affect how a proxy is drawn.
			what2find.PropertyNames.Add (IsmSchemaConstants.Geometry);
			what2find.PropertyNames.Add (IsmSchemaConstants.ProxyType);
			return ChangeSetHelper.FindInstances (changeSet, what2find);
			}
		/// <summary>
		/// Finds those instances that are related to instances that are the subject of graphics production
		/// </summary>
		public virtual SelectCriteria GetRelatedInstancesCriteria (IECSchema ismSchema)
			{
			// Proxies are drawn without any related instances.
			return null;
			}
		}
	}
