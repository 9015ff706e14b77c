/*
 * Hooks into the DgnEC persistence service, prepares each change set before it is written, and
 * tidies up after the commit. A single static PersistenceManager is created by Initialize and torn
 * down by Cleanup, and it receives pre- and post-commit events through EventCallback. Before a
 * commit it fires the change-set start event, stamps new instances with creator, time and GUID,
 * and runs write, update and delete preprocessing in that order. The commitList field holds the
 * instances of the pass being processed. After the commit it strips extended data, fires the end
 * event and drops commitList. GraphicsEntry pairs an id with an element holder and sorts by that
 * id.
 */
extern alias ecom;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Extensibility;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Operations;
using Bentley.DgnECPlugin;
using DgnRepositoryConnection = Bentley.DgnECPlugin.DgnRepositoryConnection;
using Bentley.Collections;
using ecom::Bentley.DgnPlatformNET.DgnEC;
using Bentley.DgnPlatform;
using Bentley.ECSystem.Operations;
using Bentley.Building.Mechanical;
using Bentley.Building.Mechanical.Components;


namespace Bentley.OpenPlant.Modeler.Api
{
    public partial class PersistenceManager : IEventHookHandler
    {
        /// <summary>
        /// Single shared instance; it is null before Initialize and again after Cleanup.
        /// </summary>
        static private PersistenceManager  m_PersistenceMgr     = null;
        /// <summary>
        /// Static caches keyed only by class name and shared by every instance. The first answer
        /// computed for a name is reused for every later class with that name.
        /// </summary>
        private static Dictionary<string, bool> portClassCache = new Dictionary<string, bool>();
        private static Dictionary<string, bool> componentClassCache = new Dictionary<string, bool>();

        #region Types

        #endregion

        #region Structures

        #endregion

        #region Variables

        #endregion


        #region Private methods

        /// <summary>
        /// Picks a handler class id for a component. Nozzles read the NOZZLE_TYPE_INFO attribute
        /// from the nozzle type named by TYPE_FOR_DATUM, and other classes read CREATION_ATTRIBUTE
        /// from their own class. A HANDLER_TYPE of "topwork" becomes "CLASSID_topwork", which the
        /// case-insensitive parse maps to CLASSID_Topwork. A failed parse is caught, and the id
        /// stays Generic.
        /// </summary>
        unsafe private uint GetHandlerClassId(IECInstance componentInstance, EditElementHandle* eeh)
        {
            ClassTypes handlerClassId = ClassTypes.CLASSID_Generic;

            BMECApi bmec = BMECApi.Instance;
            String reasonProp = "CREATION_ATTRIBUTE";
            String exceptionMsg = "";

            BMECInstanceManager bMECInstanceManager = BMECInstanceManager.Instance;
            IECClass ecCls = bMECInstanceManager.Schema[componentInstance.ClassDefinition.Name];
            IECInstance bMECAttributesInst = null;
            // Is() also accepts classes derived from NOZZLE. For a nozzle with an empty or missing
            // TYPE_FOR_DATUM, no attribute is read and the result falls through to the
            // element-type test below.
            if (ecCls.Is(bMECInstanceManager.Schema["NOZZLE"]))
            {
                reasonProp = "NOZZLE_TYPE_INFO";
                IECPropertyValue funcType = componentInstance.GetPropertyValue("TYPE_FOR_DATUM");
                if (null != funcType && !funcType.IsNull && 0 != funcType.StringValue.Length)
                {
                    bMECAttributesInst = ((IECCustomAttributeContainer)bMECInstanceManager.NozzleTypes[funcType.StringValue]).GetCustomAttributes(reasonProp);
                }

            }
            else
            {
                bMECAttributesInst = ((IECCustomAttributeContainer)ecCls).GetCustomAttributes(reasonProp);
            }

            if (null != bMECAttributesInst)
            {
                try
                {
                    string handlerType = null;
                    if (bMECAttributesInst.GetPropertyValue("HANDLER_TYPE") != null)
                        handlerType = bMECAttributesInst["HANDLER_TYPE"].StringValue;
                    if (!string.IsNullOrEmpty(handlerType))
                    {
                        handlerType = "CLASSID_" + handlerType;
                        handlerClassId = (ClassTypes) Enum.Parse(typeof(ClassTypes), handlerType, true);
                    }
                }
                catch (System.Exception ex)
                {
                    exceptionMsg = ex.Message + " ";
                }
            }

            int classId = (int)handlerClassId;
            // Ids in these accepted ranges, or Topwork, are returned as they are. Any other id,
            // including an unparsed one, is replaced by the check on the element descriptor below.
            if ((classId >= 2 && classId <= 6) ||
                (classId >= 9 && classId <= 14) ||
                handlerClassId == ClassTypes.CLASSID_Topwork ||
                (classId >= 21 && classId <= 30) ||
                (classId >= 32 && classId <= 34) ||
                (classId >= 37 && classId <= 41) ||
                (classId >= 43 && classId <= 48))
            {
                return (uint)handlerClassId;
            }

            // Any element type other than NotHvac is reported as Equipment, and everything else is
            // reported as Generic.
            HvacTypeEnum hvacType = Module1.mdlHvacElmdscr_getElementType(Module1.aov(eeh));
            if (hvacType != HvacTypeEnum.NotHvac)
                return (uint)ClassTypes.CLASSID_Equipment;
            else
                return (uint)ClassTypes.CLASSID_Generic;
        }

        /// <summary>
        /// Stops DgnEC event forwarding, unregisters the hook, detaches the execution-result
        /// handler and removes the element accessor from the connection. It then nulls the
        /// connection and controller, so the instance cannot commit afterwards.
        /// </summary>
        private void InternalCleanup()
        {
            //stop the event forwarding from dgnec.
            ecom::Bentley.DgnPlatformNET.DgnEC.DgnECManager.Manager.DeactivateDgnECEvents();

            //unregister the event registered with dgnec persistnce service
            EventHookManager.UnregisterEventHook(this);

            m_Controller.ExecutionResultAvailable -= new EventHandler<ExecutionResultAvailableEventArgs<IECInstance>>(OnExecutionResultAvailable);

            NamedValueAccessor<ElementForInstanceAccessor, GetElementForInstance>.RemoveFrom(m_dgnConn);

            m_dgnConn   = null;
            m_Controller = null;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Only the first call creates the manager. Later calls are ignored, even with a different
        /// connection, until Cleanup resets the singleton.
        /// </summary>
        static public void Initialize(RepositoryConnection dgnConn)
        {
            if (null == m_PersistenceMgr)
            {
                 m_PersistenceMgr   = new PersistenceManager( dgnConn);
            }
        }

        /// <summary>
        /// Runs InternalCleanup before disposal and before nulling the singleton. After that,
        /// IsInitialized returns false and Initialize can create a new manager.
        /// </summary>
        static public void Cleanup()
        {
            if (null != m_PersistenceMgr)
            {
                m_PersistenceMgr.InternalCleanup();
                (m_PersistenceMgr as IDisposable)?.Dispose();
                m_PersistenceMgr    = null;
            }
        }

        static public PersistenceManager GetInstance()
        {
            return m_PersistenceMgr;
        }

        static public bool IsInitialized()
        {
            return (null != m_PersistenceMgr);
        }

        public void CommitChangeSet(ChangeSet cs)
        {
            // An empty change set is skipped without contacting the persistence service.
            if (cs.GetEnumerator(ChangeSetEnumeratorFlags.None).MoveNext() == true)
            {
                IExtendedParameters extendedParams = ExtendedParameters.Create();
                List<string> applicationShemas  = new List<string>();

                applicationShemas.Add("Bentley.DgnECPlugin3");
                // Restricts the commit to the provider for the Bentley.DgnECPlugin3 schema through
                // the extended parameters.
                NamedValueAccessor<ProviderFilter, ProviderFilter>.SetIn(extendedParams, new ProviderFilter(true, applicationShemas)); 
                PersistenceService Service = PersistenceServiceFactory.GetService();
                Service.CommitChangeSet(m_dgnConn, cs, null, WriteModifiers.None, null, null, null, extendedParams);
            }
        }

        #endregion
        #region Local methods

        #endregion

        #region IEventHookHandler implementation

        string[] m_SupportedEvents   = null;
        /// <summary>
        /// Built on first access and reused afterwards. It lists the same two application keys that
        /// EventCallback tests.
        /// </summary>
        public string[] ApplicationTypes
        {
            [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.LinkDemand)]
            get 
            {
                if (null == m_SupportedEvents)
                {
                    m_SupportedEvents   = new string[] { InstanceChangedEvent.ApplicationKey, "Bentley.DgnECPlugin"};
                }

                return m_SupportedEvents;
            }
        }

        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.LinkDemand)]
        public bool EventCallback(String application, int hookCode, object args, ref int returnCode)
        {
            if (application != InstanceChangedEvent.ApplicationKey || hookCode != Bentley.EC.Persistence.InstanceChangedEvent.EventCodeKey)
            {
                if (application == "Bentley.DgnECPlugin")
                {
                    if (hookCode == PreCommitDgnChangeSetEvent.EVENTCODE)
                    {
                        PreCommitDgnChangeSetEvent e = (PreCommitDgnChangeSetEvent)args;
                        // Pre-commit order: the start event, then persisted-event processing with
                        // true, then preprocessing. The post-commit branch runs the mirror order,
                        // ending with the end event.
                        OnStartCommitChangeSet(e.DgnChangeSet);
                        ProcessInstancePersistedEvent(e.DgnChangeSet, true);
                        // pre-process the instances before its persited
                        PreProcessOperations(e.DgnChangeSet);
                        
                        return true;
                    }
                    else if (hookCode == PostCommitDgnChangeSetEvent.EVENTCODE)
                    {
                        PostCommitDgnChangeSetEvent e = (PostCommitDgnChangeSetEvent)args;
                        PostProcessOperations(e.DgnChangeSet);
                        ProcessInstancePersistedEvent(e.DgnChangeSet, false);
                        OnEndCommitChangeSet(e.DgnChangeSet);
                        return true;
                    }
                }
            }         
            return false;
        }
        #endregion

        #region commit helper methods
        /// <summary>
        /// Caches the USERNAME environment variable on this instance. If the variable is missing,
        /// the property returns null and reads the variable again on the next access.
        /// </summary>
        public string UserName
        {
            get
            {
                if (string.IsNullOrEmpty(s_userName))
                {
                    s_userName = Environment.GetEnvironmentVariable("USERNAME");
                }
                return s_userName;
            }
        }

        
        /// <summary>
        /// Resolves the element from the element-ref pointer attached to the instance. It returns
        /// null when no holder is attached or the holder is null.
        /// </summary>
        private static DgnPlatformNET.Elements.Element FindMappedElementForInstance(IECInstance ecInst, ECOperation op)
        {
            unsafe
            {
                ElementRefHolder elemRef = null;
                if (NamedValueAccessor<ElementRefPAccessor, ElementRefHolder>.TryGetFrom(ecInst, out elemRef) && elemRef != null)
                {
                    IntPtr ptr = new IntPtr(elemRef.elementRefP);
                    return DgnPlatformNET.Elements.Element.GetFromElementRef(ptr);
                }
            }
            return null;
        }

        string s_userName   = null;

        /// <summary>
        /// Instances of the current preprocessing pass, keyed by ToString(). It is created in
        /// PreProcessOperations and set to null in PostProcessOperations, so CommitListContains
        /// works only between those calls.
        /// </summary>
        Dictionary<string, IECInstance>         commitList          = null;
        BatchExecutionController<IECInstance>   m_Controller        = null;
        RepositoryConnection                    m_dgnConn           = null;


        /// <summary>
        /// Runs three passes over the change set: new instances, then modified ones, then deleted
        /// ones. Each pass refills commitList with only its own instances before calling its
        /// preprocessing method, and instances whose ToString() matches are kept once.
        /// </summary>
        private void PreProcessOperations(ChangeSet cs)
        {
            DgnRepositoryConnection dgnRepoConn = null;

            commitList = new Dictionary<string, IECInstance>();

            //=================== pre-processing for all created instances  ==========
            dgnRepoConn = null;
            // If the accessor finds no DgnRepositoryConnection, dgnRepoConn stays null and is
            // passed on as null.
            NamedValueAccessor<Bentley.DgnECPlugin.DgnRepositoryConnectionAccessor, DgnRepositoryConnection>.TryGetFrom(m_dgnConn, out dgnRepoConn);

            foreach (IECInstance ecInst in cs.GetEnumerable(ChangeSetEnumeratorFlags.ExcludeModifiedElements | ChangeSetEnumeratorFlags.ExcludeExistingElements | ChangeSetEnumeratorFlags.ExcludeDeletedElements))
            {
                // build actions list to update wait condition
                String ecInstanceKey = ecInst.ToString();
                if (false == commitList.ContainsKey(ecInstanceKey))
                    commitList.Add(ecInstanceKey, ecInst);

                // Creation stamps are set before PreProcessWriteOperations runs, so that step sees
                // the stamped values.
                SetCreatedTimeStamps(ecInst);
            }

            PreProcessWriteOperations(dgnRepoConn, cs.GetEnumerable(ChangeSetEnumeratorFlags.ExcludeModifiedElements | ChangeSetEnumeratorFlags.ExcludeExistingElements | ChangeSetEnumeratorFlags.ExcludeDeletedElements), null);

            //=================== pre-processing for all modified instances  ============

            commitList.Clear();

            foreach (IECInstance ecInst in cs.GetEnumerable(ChangeSetEnumeratorFlags.ExcludeNewElements | ChangeSetEnumeratorFlags.ExcludeExistingElements | ChangeSetEnumeratorFlags.ExcludeDeletedElements))
            {
                // build actions list to update wait condition
                String ecInstanceKey = ecInst.ToString();
                if (false == commitList.ContainsKey(ecInstanceKey))
                    commitList.Add(ecInstanceKey, ecInst);

                SetModifiedTimeStamps(ecInst);
            }

            PreProcessUpdateOperations(dgnRepoConn, cs.GetEnumerable(ChangeSetEnumeratorFlags.ExcludeNewElements | ChangeSetEnumeratorFlags.ExcludeExistingElements | ChangeSetEnumeratorFlags.ExcludeDeletedElements), null);

            //=================== pre-processing for all deleted instances  ==========

            commitList.Clear();

            // Deleted instances get no time stamps. They are only listed for
            // PreProcessDeleteOperations.
            foreach (IECInstance ecInst in cs.GetEnumerable(ChangeSetEnumeratorFlags.ExcludeNonDeletedElements))
            {
                // build actions list to update wait condition
                String ecInstanceKey = ecInst.ToString();
                if (false == commitList.ContainsKey(ecInstanceKey))
                    commitList.Add(ecInstanceKey, ecInst);
            }

            PreProcessDeleteOperations(dgnRepoConn, cs.GetEnumerable(ChangeSetEnumeratorFlags.ExcludeNonDeletedElements), null);

            commitList.Clear();
        }

        /// <summary>
        /// Writes a component's child component and port instances. Relationship instances and
        /// other classes are filtered out. Nothing is written when the component has no element
        /// descriptor holder attached.
        /// </summary>
        private unsafe void SaveToFile(DgnRepositoryConnection connection, IECInstance componentInstance, IEnumerable<IECInstance> instances, bool updating)
        {
            List<IECInstance> childenInstances = new List<IECInstance>();
            foreach (IECInstance instance in instances)
            {
                IECRelationshipInstance rel = instance as IECRelationshipInstance;
                if (null == rel)
                {
                    if (IsComponentClass(instance.ClassDefinition) || IsPortClass(instance.ClassDefinition))
                    {
                        childenInstances.Add(instance);
                    }
                }
            }

            ElementDescriptorHolder holder = null;
            if (NamedValueAccessor<ComponentDescriptorAccessor, ElementDescriptorHolder>.TryGetFrom(componentInstance, out holder))
            {
                MSElementDescr* parentDescriptor = holder.elementDescriptor;
                Module1.ahy(parentDescriptor);

                // The descriptor is synced to the model level before the children are appended to
                // the native model of the connection.
                Module1.mdlBMechElmdscr_syncToModelLevel(parentDescriptor);
                IntPtr m_vptr1 = connection.DgnModel.GetNative();
                DgnModelRef* modelRef = (DgnModelRef*)m_vptr1.ToPointer();
                AppendComponentInstances(childenInstances, componentInstance, modelRef, updating);
            }

            childenInstances.Clear();
            (childenInstances as IDisposable)?.Dispose();
        }

        /// <summary>
        /// Returns true for FLUID_PORT, ROUND_GAS_PORT, NON_ROUND_GAS_PORT and TRAY_PORT, and for
        /// any other class derived from the schema's PORT class. TAP_PORT is always false, even if
        /// it derives from PORT. A schema without PORT makes every unnamed class false.
        /// </summary>
        bool IsPortClass(IECClass ecClass)
        {
            if (portClassCache.ContainsKey(ecClass.Name))
            {
                return portClassCache[ecClass.Name];
            }

            if (ecClass.Name.Equals("FLUID_PORT") ||
                ecClass.Name.Equals("ROUND_GAS_PORT") ||
                ecClass.Name.Equals("NON_ROUND_GAS_PORT") ||
                ecClass.Name.Equals("TRAY_PORT"))
            {
                portClassCache.Add(ecClass.Name, true);
                return true;

            }
            else if (ecClass.Name.Equals("TAP_PORT"))
            {
                if (!portClassCache.ContainsKey(ecClass.Name))
                {
                    portClassCache.Add(ecClass.Name, false);
                }
                return false;
            }
            
            

            IECClass portClass = ecClass.Schema["PORT"];
            if (null == portClass)
            {
                if (!portClassCache.ContainsKey(ecClass.Name))
                {
                    portClassCache.Add(ecClass.Name, false);
                }
                return false;
            }
            
            //check if ecClass Is port class
            if(ecClass.Is(portClass))
            {
                if (!portClassCache.ContainsKey(ecClass.Name))
                {
                    portClassCache.Add(ecClass.Name, true);
                }
                return true;
            }
            else
            {
                if (!portClassCache.ContainsKey(ecClass.Name))
                {
                    portClassCache.Add(ecClass.Name, false);
                }
                return false;
            }
        }

        /// <summary>
        /// Caches BMECApi.IsGraphical per class name, so that call runs at most once for each name.
        /// </summary>
        bool IsComponentClass(IECClass ecClass)
        {
            if (componentClassCache.ContainsKey(ecClass.Name))
            {
                return componentClassCache[ecClass.Name];
            }

            bool isComponent = BMECApi.Instance.IsGraphical(ecClass);
            
            if (!componentClassCache.ContainsKey(ecClass.Name))
            {
                componentClassCache.Add(ecClass.Name, isComponent);
            }
            return isComponent;
        }
        /// <summary>
        /// Looks up the instance by its ToString() key. A different object with the same string
        /// therefore counts as contained.
        /// </summary>
        bool CommitListContains(IECInstance instToCheck)
        {
            String ecInstanceKey = instToCheck.ToString();

            if (commitList.ContainsKey(ecInstanceKey))
                return true;

            return false;
        }

        /// <summary>
        /// This local commitList hides the field. It collects each distinct class name in the
        /// change set, with a placeholder value of 1, and passes it to the start event only if a
        /// handler is subscribed.
        /// </summary>
        void OnStartCommitChangeSet(ChangeSet changeSet)
        {
            Dictionary<string,int> commitList = new Dictionary<string,int>();
            BMECApi bmec = BMECApi.Instance;
            foreach (IECInstance ecInst in changeSet)
            {
                if(commitList.ContainsKey(ecInst.ClassDefinition.Name))
                    continue;
                commitList.Add(ecInst.ClassDefinition.Name, 1);
            }

            if(null != bmec._eventManager.ChangesetStartEvent)
                bmec._eventManager.ChangesetStartEvent(commitList, changeSet);

            commitList.Clear();
            (commitList as IDisposable)?.Dispose();
        }

        /// <summary>
        /// Builds the same set of distinct class names for the end event. It also clears
        /// BMECApi.ExtendedParameters after the event has run.
        /// </summary>
        void OnEndCommitChangeSet(ChangeSet changeSet)
        {
            Dictionary<string, int> commitList = new Dictionary<string, int>();
            BMECApi bmec = BMECApi.Instance;
            foreach (IECInstance ecInst in changeSet)
            {
                if (commitList.ContainsKey(ecInst.ClassDefinition.Name))
                    continue;
                commitList.Add(ecInst.ClassDefinition.Name, 1);
            }


            if (null != bmec._eventManager.ChangesetEndEvent)
                bmec._eventManager.ChangesetEndEvent(commitList, changeSet);

            commitList.Clear();
            (commitList as IDisposable)?.Dispose();
            bmec.ExtendedParameters = null;
        }

        
        /// <summary>
        /// Removes extended data from every instance and from both ends of every relationship. It
        /// then discards commitList until the next PreProcessOperations.
        /// </summary>
        void PostProcessOperations(IEnumerable<IECInstance> instances)
        {
            foreach (IECInstance instance in instances)
            {
                RemoveExtendedData(instance);
                IECRelationshipInstance rel2 = instance as IECRelationshipInstance;
                if (rel2 != null)
                {
                    RemoveExtendedData(rel2.Source);
                    RemoveExtendedData(rel2.Target);
                }
            }

            if (null != commitList)
            {
                commitList.Clear();
                (commitList as IDisposable)?.Dispose();
            }
            commitList = null;
        }        

        /// <summary>
        /// Does nothing while Module1.un is already true, and skips relationship instances. Each
        /// write below sets Module1.un to true for its duration and back to false afterwards.
        /// </summary>
        void SetCreatedTimeStamps(IECInstance instance)
        {
			if (!Module1.un)
			{
				if (null == instance as IECRelationshipInstance) // don't stamp for ecrelationships
				{
					// Any existing CreatedBy value is nulled and removed before the property is
					// looked up again and set to UserName.
					IECPropertyValue createdBy = instance.GetPropertyValue("CreatedBy");
					if (null != createdBy)
					{
						Module1.un = true;
						createdBy.SetToNull();
						instance.RemoveValue(createdBy);
						Module1.un = false;
					}

					IECPropertyValue createdByProperty = instance.FindPropertyValue("CreatedBy", true, false, false);
					if (null != createdByProperty)
					{
						Module1.un = true;
						createdByProperty.StringValue = UserName;
						Module1.un = false;
					}

					IECPropertyValue createTime = instance.GetPropertyValue("CreateTime");
					if (null != createTime)
					{
						Module1.un = true;
						createTime.SetToNull();
						instance.RemoveValue(createTime);
						Module1.un = false;
					}
					IECPropertyValue createTimeProperty = instance.FindPropertyValue("CreateTime", true, false, false);
					if (null != createTimeProperty)
					{
						Module1.un = true;
						// Uses local time, not UTC.
						System.DateTime createDateTime = System.DateTime.Now;
						createTimeProperty.NativeValue = createDateTime;
						Module1.un = false;
					}

					IECPropertyValue guid = instance.FindPropertyValue("GUID", true, false, false);
					if (null != guid)
					{
						// A GUID is generated only when the property is null, so an existing GUID
						// survives repeated stamping.
						if (guid.IsNull)
						{
							Module1.un = true;
							Guid createGUID = Guid.NewGuid();
							guid.StringValue = createGUID.ToString();
							Module1.un = false;
						}
					}
				}
			}          
        }
        #endregion

        #region Private helper methods

        #endregion

        private string LISTENER_ID = "PersistenceManager/1.0.0.0";
    }

    public class GraphicsEntry : IComparable<GraphicsEntry>
    {
        uint _id;
        ElementHolder _elementHolder;

        public GraphicsEntry(uint id, ElementHolder elementHolder)
        {
            _id = id;
            _elementHolder = elementHolder;
        }

        #region IComparable<GraphicsEntry> Members

        /// <summary>
        /// Sorts by id in ascending order. For example, id 3 against id 7 gives -1. Any entry
        /// compares greater than null, so nulls sort first.
        /// </summary>
        public virtual int CompareTo(GraphicsEntry other)
        {
            if (null == other)
                return 1;

            uint otherId = other._id;
            if (_id < otherId)
                return -1;

            return _id > otherId ? 1 : 0;
        }

        public uint ID { get { return _id; } }
        public ElementHolder Element { get { return _elementHolder; } }
        #endregion
    }
}
