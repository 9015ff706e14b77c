using System.Collections.Generic;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using DgnModel = Bentley.DgnPlatformNET.DgnModel;
using EditElementHandle = Bentley.DgnPlatform.EditElementHandle;
using ElementHandle = Bentley.DgnPlatform.ElementHandle;

namespace Bentley.Structural.Ism
    {
    /// <summary>
    /// A producer of design-file graphics for the instances of one ISM EC class. Producers are [ECExtension] classes,
    /// found as shared implementations of this class and looked up by <see cref="ECClassName"/>.
    /// </summary>
    public abstract class IsmGraphicsProducer
        {
        /// <summary>The EC class whose instances this producer draws; null registers nothing.</summary>
        public virtual string ECClassName { get { return null; } }

        /// <summary>The producer of an instance's element, or null when this producer draws none.</summary>
        public virtual IIsmInstanceGraphicsProducer InstanceGraphicsProducer { get { return null; } }

        /// <summary>True when only some properties of an instance decide whether it is redrawn.</summary>
        public virtual bool IsSinglePropertyGraphicsProducer { get { return false; } }

        /// <summary>The monitor told of inserts, updates and deletes of the class's instances, or null.</summary>
        public virtual IIsmInstanceOperationMonitor InstanceOperationMonitor { get { return null; } }
        }

    /// <summary>Builds the element of one instance.</summary>
    public unsafe interface IIsmInstanceGraphicsProducer
        {
        /// <summary>Fills eeh with the graphics of a new instance; false when it has none.</summary>
        bool CreateGraphicRepresentation (EditElementHandle* eeh, DgnModel dgnModel, IECInstance instance);

        /// <summary>Fills eeh with the instance's graphics; false when there is nothing to (re)draw.</summary>
        bool UpdateGraphicRepresentation (EditElementHandle* eeh, ElementHandle* existingEh, DgnModel dgnModel, IECInstance instance, ChangeSet changeSet);
        }

    /// <summary>A producer whose graphics depend on related instances, rebuilt after a change set is committed.</summary>
    public interface IIsmComplexInstanceGraphicsProducer : IIsmInstanceGraphicsProducer
        {
        /// <summary>The ids of the instances whose graphics the change set makes stale.</summary>
        IList<string> FindWhatNeedsUpdating (ChangeSet changeSet, DgnModel dgnModel, IECSchema ismSchema);

        /// <summary>The related instances to select with an instance, or null.</summary>
        SelectCriteria GetRelatedInstancesCriteria (IECSchema ismSchema);
        }

    /// <summary>A complex producer whose instances own dependent instances that are redrawn with them.</summary>
    public interface IIsmRootInstanceGraphicsProducer : IIsmComplexInstanceGraphicsProducer
        {
        List<IECInstance> GetDependentInstances (IECInstance instance);
        void NotifyProcessingDependentInstances ();
        void NotifyProcessedDependentInstances ();
        }

    /// <summary>A producer of instances that are redrawn with their root instance.</summary>
    public interface IIsmDependentInstanceGraphicsProducer : IIsmInstanceGraphicsProducer
        {
        }

    /// <summary>Told of the operations on the instances of a producer's class.</summary>
    public interface IIsmInstanceOperationMonitor
        {
        void OnInsertInstance (DgnModel dgnModel, IECInstance instance);
        void OnUpdateInstance (DgnModel dgnModel, IECInstance instance, ChangeSet changeSet);
        void OnDeleteInstance (DgnModel dgnModel, IECInstance instance);
        }

    /// <summary>The level filters, in the order IsmPresentationManager adds their definitions.</summary>
    public enum IsmLevelFilter
        {
        Unassigned = -1,
        FullModel = 0,
        AllRebar,
        AllLoads,
        Analysis,
        AllReactions,
        FeatureOutline,
        ProxyGraphics,
        }
    }
