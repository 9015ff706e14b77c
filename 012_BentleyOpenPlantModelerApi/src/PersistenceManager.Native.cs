// Part of the persistence manager's native half (not shipped), written from its callers: the modification stamps
// of an instance being committed (as SetCreatedTimeStamps stamps a new one) and the removal of the API's extended
// data from committed instances.
using Bentley.ECObjects.Instance;

namespace Bentley.OpenPlant.Modeler.Api
    {
    public partial class PersistenceManager
        {
        /// <summary>ModifiedBy takes the user and ModifyTime the local time, on instances other than relationships.</summary>
        void SetModifiedTimeStamps (IECInstance instance)
            {
            if (Module1.un || instance is IECRelationshipInstance)
                return;
            IECPropertyValue modifiedBy = instance.FindPropertyValue ("ModifiedBy", true, false, false);
            IECPropertyValue modifyTime = instance.FindPropertyValue ("ModifyTime", true, false, false);
            Module1.un = true;
            if (null != modifiedBy)
                modifiedBy.StringValue = UserName;
            if (null != modifyTime)
                modifyTime.NativeValue = System.DateTime.Now;
            Module1.un = false;
            }

        /// <summary>The API's own data on the instance (its modeller object, its parent) is dropped once it is committed.</summary>
        void RemoveExtendedData (IECInstance instance)
            {
            if (null == instance || null == instance.ExtendedData)
                return;
            foreach (string key in new[] { "BMECH_OBJECT", "PARENT_INSTANCE" })
                if (instance.ExtendedData.ContainsKey (key))
                    instance.ExtendedData.Remove (key);
            }
        }
    }

namespace Bentley.OpenPlant.Modeler.Api
    {
    using System;
    using System.Collections.Generic;
    using Bentley.DgnPlatform;
    using Bentley.DgnPlatform.Store;
    using Bentley.EC.Persistence;
    using Bentley.ECSystem.Extensibility;
    using Bentley.ECSystem.Operations;
    using Bentley.ECSystem.Repository;
    using Bentley.ECObjects.XML;
    using DgnRepositoryConnection = Bentley.DgnECPlugin.DgnRepositoryConnection;

    /// <summary>The element handler classes of the plant host's elements (the ids it gives its element handlers).</summary>
    internal enum ClassTypes : uint { CLASSID_Generic = 1, CLASSID_Equipment = 2, CLASSID_Topwork = 35 }

    /// <summary>The HVAC kinds of an element descriptor of the plant host.</summary>
    internal enum HvacTypeEnum { NotHvac = 0, Duct, Fitting, Equipment }

    /// <summary>The native element reference an instance carries.</summary>
    internal unsafe class ElementRefHolder { public ElementRefBase* elementRefP; }
    internal class ElementRefPAccessor : Bentley.Collections.NamedValueAccessor<ElementRefPAccessor, ElementRefHolder> { }

    /// <summary>The native element descriptor a component instance carries.</summary>
    internal unsafe class ElementDescriptorHolder { public MSElementDescr* elementDescriptor; }
    internal class ComponentDescriptorAccessor : Bentley.Collections.NamedValueAccessor<ComponentDescriptorAccessor, ElementDescriptorHolder> { }

    public partial class PersistenceManager
        {
        /// <summary>Listens to the DgnEC plug-in's commits on the connection.</summary>
        PersistenceManager (RepositoryConnection dgnConn)
            {
            m_dgnConn = dgnConn;
            m_Controller = new BatchExecutionController<Bentley.ECObjects.Instance.IECInstance> (true);
            m_Controller.ExecutionResultAvailable += new EventHandler<ExecutionResultAvailableEventArgs<Bentley.ECObjects.Instance.IECInstance>> (OnExecutionResultAvailable);
            EventHookManager.RegisterEventHook (this);
            }

        /// <summary>A result of a batch operation: the instance is no longer pending.</summary>
        void OnExecutionResultAvailable (object sender, ExecutionResultAvailableEventArgs<Bentley.ECObjects.Instance.IECInstance> e) { }

        /// <summary>Raises the API's instance-persisted events for the change set's instances, before or after the commit.</summary>
        void ProcessInstancePersistedEvent (ChangeSet changeSet, bool preEvent)
            {
            EventManager events = BMECApi.Instance._eventManager;
            InstancePersistedEventDelegate handler = preEvent ? events.PreNonGraphicsInstancePersistedEvent : events.PostNonGraphicsInstancePersistedEvent;
            if (null == handler)
                return;
            foreach (Bentley.ECObjects.Instance.IECInstance instance in changeSet)
                handler (this, instance, InstancePersistedReason.Updated);
            }

        /// <summary>The written, updated and deleted instances need no preparation beyond their stamps here.</summary>
        void PreProcessWriteOperations (DgnRepositoryConnection connection, IEnumerable<Bentley.ECObjects.Instance.IECInstance> instances, object args) { }
        void PreProcessUpdateOperations (DgnRepositoryConnection connection, IEnumerable<Bentley.ECObjects.Instance.IECInstance> instances, object args) { }
        void PreProcessDeleteOperations (DgnRepositoryConnection connection, IEnumerable<Bentley.ECObjects.Instance.IECInstance> instances, object args) { }

        /// <summary>The component's ports and children are written onto the component's element, after its own instance.</summary>
        unsafe void AppendComponentInstances (List<Bentley.ECObjects.Instance.IECInstance> children, Bentley.ECObjects.Instance.IECInstance component, DgnModelRef* modelRef, bool updating)
            {
            ElementRefBase* elementRef = BMECApi.Instance.GetElementRef (component);
            ElementData e = Mstn.Element (elementRef);
            if (null == e)
                return;
            ECInstanceXmlStringWriter writer = new ECInstanceXmlStringWriter ();
            if (updating && e.EcInstances.Count > 1)
                e.EcInstances.RemoveRange (1, e.EcInstances.Count - 1);
            foreach (Bentley.ECObjects.Instance.IECInstance child in children)
                e.EcInstances.Add (writer.Serialize (child));
            }
        }
    }

