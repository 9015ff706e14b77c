/*
 * Exposes plant-modeler operations as static entry points that native callers reach with opaque
 * pointers and plain flags. Most entry points turn the pointer's address into an integer key, look
 * the component up in the BMECApi singleton's ObjectCache, and pass it to the matching BMECApi
 * method. When the lookup fails they return false or do nothing. Other entry points set or read
 * flags on that singleton (agenda operation, deferred commits, misaligned fittings, auto-fitting,
 * fastener placement), and these flags carry over between calls. The rest are managed helpers on
 * EC instances: building and deleting relationships, copying property data, building
 * "schema::class::id" strings, mapping port names and ids, and loading joint scripts by
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;


using std;
using System.Collections;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Windows;
using System.Diagnostics;
using System.Globalization;

using System.Resources;
using System.Reflection;


using Bentley.DgnPlatform;
using Bentley.Building.Mechanical.Components;
using Bentley.MstnPlatformNET;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using OPMCommon;

using Bentley.Plant.Utilities;
using Bentley.ECObjects;
using System.Linq.Expressions;

namespace Bentley.OpenPlant.Modeler.Api
{
    internal partial class Module1
    {
        internal static void mdlBMECApi_ClearActivePlacementTool()
        {
            BMECApi api = BMECApi.Instance;
            api.ClearActivePlacementTool();
        }
        unsafe internal static void mdlBMECApi_showPropertyPane(void* pKey)
        {
        }

        /// <summary>
        /// Asks the singleton to switch discipline, then reads CurrentDiscipline back, so the
        /// result tells whether the switch actually took effect rather than just that the call
        /// returned.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool mdlBMECApi_setCurrentDiscipline(ushort disipline)
        {
            BMECApi api = BMECApi.Instance;
            api.ChangeDiscipline(disipline);
            return (api.CurrentDiscipline == disipline) ? true : false;
        }
        /// <summary>
        /// Both components are found by key, and both port indexes are checked against their port
        /// lists before validation. Indexes are zero-based here, but GetPortBySequence is given
        /// index + 1, so index 0 selects sequence 1. Any missing component or out-of-range index
        /// returns false without calling ValidatePlacementCriteria.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe internal static bool mdlBMECApi_validatePlacementCriteria(void* existingCompKey, int existingCompPortIndex, void* newCompKey, int newCompPortIndex, int showWarningDialog)
        {
            List<Bentley.Building.Mechanical.Components.Port> ports;

            BMECApi api = BMECApi.Instance;
            BMECObject existingComp;
            // The pointer is never dereferenced: its address value is the cache key, so it must
            // fit in 32 bits, or IntPtr.ToInt32 throws OverflowException in a 64-bit process.
            IntPtr ptr1 = new IntPtr(existingCompKey);
            int key = ptr1.ToInt32();
            existingComp = api.ObjectCache.Find(key);
            if (existingComp == null)
            {
                return false;
            }
            ports = existingComp.Ports;
            if (existingCompPortIndex >= ports.Count)
            {
                return false;
            }
            // The first component's port is resolved before the second component is looked up, and
            // ports is then reused for the second component's list.
            Bentley.Building.Mechanical.Components.Port existingPort = Bentley.Building.Mechanical.Components.PortHelper.GetPortBySequence(ports, existingCompPortIndex + 1);

            BMECObject newComp;
            IntPtr ptr = new IntPtr(newCompKey);
            key = ptr.ToInt32();
            newComp = api.ObjectCache.Find(key);
            if (newComp == null)
            {
                return false;
            }
            ports = newComp.Ports;
            if (newCompPortIndex >= ports.Count)
            {
                return false;
            }
            Bentley.Building.Mechanical.Components.Port newPort = Bentley.Building.Mechanical.Components.PortHelper.GetPortBySequence(ports, newCompPortIndex + 1);

            return api.ValidatePlacementCriteria(existingComp, existingPort, newComp, newPort, showWarningDialog);
        }
        /// <summary>
        /// Works like placement validation, but for a single component and port. The managed bool
        /// is turned into 1 or 0 because ValidateJointAtPort takes the warning-dialog switch as an
        /// int.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe internal static bool mdlBMECApi_validateJointAtPort(void* existingCompKey, int existingCompPortIndex, int viewNum, [MarshalAs(UnmanagedType.U1)] bool showWarningDialog)
        {
            List<Bentley.Building.Mechanical.Components.Port> ports;

            int param = showWarningDialog ? 1 : 0;
            BMECApi api = BMECApi.Instance;
            BMECObject existingComp;
            Bentley.Building.Mechanical.Components.Port existingPort;
            IntPtr ptr1 = new IntPtr(existingCompKey);
            int key = ptr1.ToInt32();
            existingComp = api.ObjectCache.Find(key);
            if (existingComp == null)
            {
                return false;
            }

            ports = existingComp.Ports;
            if (existingCompPortIndex >= ports.Count)
            {
                return false;
            }

            existingPort = Bentley.Building.Mechanical.Components.PortHelper.GetPortBySequence(ports, existingCompPortIndex + 1);
            return api.ValidateJointAtPort(existingComp, existingPort, viewNum, param);
        }

        /// <summary>
        /// Runs connectivity validation only when the key resolves to a cached object; an unknown
        /// key is ignored silently.
        /// </summary>
        unsafe internal static void mdlBMECApi_validateConnectivity(void* pKey)
        {
            BMECApi api = BMECApi.Instance;
            BMECObject mecObject;
            int key;
            IntPtr ptr = new IntPtr(pKey);
            key = ptr.ToInt32();
            mecObject = api.ObjectCache.Find(key);

            if (null != mecObject)
            {
                api.ValidateConnectivity(mecObject);
            }
        }

        /// <summary>
        /// Same lookup-and-forward pattern as validateConnectivity, calling ConnectPorts for a
        /// cached object and doing nothing for an unknown key.
        /// </summary>
        unsafe internal static void mdlBMECApi_connectPorts(void* pKey)
        {
            BMECApi api = BMECApi.Instance;
            BMECObject mecObject;
            int key;
            IntPtr ptr = new IntPtr(pKey);
            key = ptr.ToInt32();
            mecObject = api.ObjectCache.Find(key);

            if (null != mecObject)
            {
                api.ConnectPorts(mecObject);
            }
        }

        /// <summary>
        /// Removes the joints of the cached object through DeleteJoints; an unknown key has no
        /// effect.
        /// </summary>
        unsafe internal static void mdlBMECApi_deleteJoints(void* pKey)
        {
            BMECApi api = BMECApi.Instance;
            BMECObject mecObject;
            int key;
            IntPtr ptr = new IntPtr(pKey);
            key = ptr.ToInt32();
            mecObject = api.ObjectCache.Find(key);

            if (null != mecObject)
            {
                api.DeleteJoints(mecObject);
            }
        }

        /// <summary>
        /// Works on the object's EC instance, not the wrapper. forwardOnly is passed through
        /// unchanged to choose which relationships DeleteAllRelationships removes.
        /// </summary>
        unsafe internal static void mdlBMECApi_deleteAllRelationships(void* pKey, [MarshalAs(UnmanagedType.U1)] bool forwardOnly)
        {
            BMECApi api = BMECApi.Instance;
            BMECObject mecObject;
            int key;
            IntPtr ptr = new IntPtr(pKey);
            key = ptr.ToInt32();
            mecObject = api.ObjectCache.Find(key);

            if (null != mecObject)
            {
                api.DeleteAllRelationships(mecObject.Instance, forwardOnly);
            }
        }

        /// <summary>
        /// Reads the singleton's agenda-operation flag; setInAgendaOperation below is its only
        /// writer in this file.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool mdlBMECApi_getInAgendaOperation()
        {
            BMECApi api = BMECApi.Instance;
            return api.InAgendaOperation;
        }
        internal static void mdlBMECApi_setInAgendaOperation([MarshalAs(UnmanagedType.U1)] bool inAgendaOperation)
        {
            BMECApi api = BMECApi.Instance;
            api.InAgendaOperation = inAgendaOperation;
        }

        /// <summary>
        /// Returns DeleteFromModel's integer status as is. Unlike the neighbouring entry points,
        /// the looked-up object is passed on without a null check.
        /// </summary>
        unsafe internal static int mdlBMECApi_deleteObjectFromModel(void* pKey)
        {
            BMECApi api = BMECApi.Instance;
            BMECObject mecObject;
            int key;
            IntPtr ptr = new IntPtr(pKey);
            key = ptr.ToInt32();
            mecObject = api.ObjectCache.Find(key);

            return api.DeleteFromModel(mecObject);
        }
        /// <summary>
        /// Stores the deferral flag on the singleton; commitsDefered reads it back, and
        /// commitDeferedChangeSet is the separate call that acts on the deferred change set.
        /// </summary>
        internal static void mdlBMECApi_deferCommits([MarshalAs(UnmanagedType.U1)] bool deferCommits)
        {
            BMECApi api = BMECApi.Instance;
            api.DeferCommits = deferCommits;
        }
        internal static void mdlBMECApi_allowPlacedMisalignedFittings([MarshalAs(UnmanagedType.U1)] bool allowPlacedMisalignedFittings)
        {
            BMECApi api = BMECApi.Instance;
            api.AllowPlacedMisalignedFittings = allowPlacedMisalignedFittings;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool mdlBMECApi_commitsDefered()
        {
            BMECApi api = BMECApi.Instance;
            return api.DeferCommits;
        }
        internal static void mdlBMECApi_commitDeferedChangeSet()
        {
            BMECApi api = BMECApi.Instance;
            api.CommitDeferedChangeSet();
        }

        /// <summary>
        /// Forwards straight to DeferHiliteDatum; it takes no key and changes only singleton state.
        /// </summary>
        internal static void mdlBMECApi_deferHiliteDatum()
        {
            BMECApi api = BMECApi.Instance;
            api.DeferHiliteDatum();
        }

        /// <summary>
        /// Convenience overload that fills in the view argument with the index of the currently
        /// selected window view.
        /// </summary>
        unsafe internal static void* mdlBMECApi_locateObjectAtPoint(DPoint3d* pPoint)
        {
            return mdlBMECApi_locateObjectAtPoint(pPoint, mdlWindow_getSelectedViewIndex());
        }
        /// <summary>
        /// Same as the overload above, but also passes a known component on to the view-index
        /// overload.
        /// </summary>
        unsafe internal static void* mdlBMECApi_locateObjectAtPoint(void* knownComponent, DPoint3d* pPoint)
        {
            return mdlBMECApi_locateObjectAtPoint(knownComponent, pPoint, mdlWindow_getSelectedViewIndex());
        }

        /// <summary>
        /// Resolves the known component to its element reference and scans at the point in the
        /// active model. The hit is wrapped in a new native object for that same active model.
        /// </summary>
        unsafe internal static void* mdlBMECApi_scanAtPoint(void* knownComponent, DPoint3d* pPoint)
        {
            BMECApi api = BMECApi.Instance;
            ElementRefBase* elemRef = mdlBMECObject_getElementRef(knownComponent);
            return mdlBMECObject_create(api.ScanAtPoint(elemRef, mdlModelRef_getActive(), pPoint), mdlModelRef_getActive());
        }

        /// <summary>
        /// Both keys are resolved first, and ReplaceComponentEx runs only when both target and
        /// source are in the cache; otherwise the call does nothing.
        /// </summary>
        unsafe internal static void mdlBMECApi_ReplaceComponent(void* targetKey, void* sourceKey)
        {
            BMECApi api = BMECApi.Instance;
            BMECObject sourceObject;
            BMECObject targetObject;
            int tempTargetKey;
            int tempSourceKey;
            IntPtr ptr = new IntPtr(targetKey);
            tempTargetKey = ptr.ToInt32();
            IntPtr ptr1 = new IntPtr(sourceKey);
            tempSourceKey = ptr1.ToInt32();
            targetObject = api.ObjectCache.Find(tempTargetKey);
            sourceObject = api.ObjectCache.Find(tempSourceKey);

            if ((null != targetObject) && (null != sourceObject))
            {
                api.ReplaceComponentEx(targetObject, sourceObject, 0);
            }
        }

     
        /// <summary>
        /// Passes the native element and model references straight to SyncInstance with no cache
        /// lookup.
        /// </summary>
        unsafe internal static void mdlBMECApi_syncInstance(ElementRefBase* elementRef, DgnModelRef* modelRef)
        {
            BMECApi api = BMECApi.Instance;
            api.SyncInstance(elementRef, modelRef);
        }

        /// <summary>
        /// The relationship name arrives as a null-terminated UTF-16 string and is read with
        /// PtrToStringUni. The managed result list is handed to getRelatedInstances, which produces
        /// the native collection pointer that is returned.
        /// </summary>
        unsafe internal static std.ae* mdlBMECApi_getRelatedInstances(void* pKey, char* pRelName, [MarshalAs(UnmanagedType.U1)] bool forward)
        {
            BMECApi api = BMECApi.Instance;
            BMECObject mecObject;
            string strName;
            IntPtr ptrName;
            int key;
            IntPtr ptr = new IntPtr(pKey);
            key = ptr.ToInt32();
            mecObject = api.ObjectCache.Find(key);
            ptrName = new IntPtr(pRelName);
            strName = (string)Marshal.PtrToStringUni(ptrName);

            return getRelatedInstances(api.GetRelatedInstances(mecObject.Instance, strName, forward, true));
        }

        /// <summary>
        /// The integer strength is cast straight to StrengthType, so the caller's values must match
        /// that enum's members.
        /// </summary>
        unsafe internal static std.ae* mdlBMECApi_getRelatedInstancesByStrengthAndDirection(void* pKey, int relationshipStrength, [MarshalAs(UnmanagedType.U1)] bool forward)
        {
            BMECApi api = BMECApi.Instance;
            BMECObject mecObject;
            int key;
            IntPtr ptr = new IntPtr(pKey);
            key = ptr.ToInt32();
            mecObject = api.ObjectCache.Find(key);

            return getRelatedInstances(api.GetRelatedInstancesByStrengthAndDirection(mecObject.Instance, (StrengthType)relationshipStrength, forward));
        }

        /// <summary>
        /// Same as the variant above but without a direction filter, using
        /// GetRelatedInstancesByStrength.
        /// </summary>
        unsafe internal static std.ae* mdlBMECApi_getRelatedInstancesByStrength(void* pKey, int relationshipStrength)
        {
            BMECApi api = BMECApi.Instance;
            BMECObject mecObject;
            int key;
            IntPtr ptr = new IntPtr(pKey);
            key = ptr.ToInt32();
            mecObject = api.ObjectCache.Find(key);

            return getRelatedInstances(api.GetRelatedInstancesByStrength(mecObject.Instance, (StrengthType)relationshipStrength));
        }
                
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe internal static bool mdlBMECApi_isPromotedView(DynamicViewSettings* dvs)
        {
            return (BMECApi.Instance).IsPromotedView(dvs);
        }

        /// <summary>
        /// Returns PromoteView's integer status unchanged; demoteView below is the inverse call.
        /// </summary>
        unsafe internal static int mdlBMECApi_promoteView(DynamicViewSettings* dvs)
        {
            BMECApi api = BMECApi.Instance;
            return api.PromoteView(dvs);
        }

        unsafe internal static int mdlBMECApi_demoteView(DynamicViewSettings* dvs)
        {
            BMECApi api = BMECApi.Instance;
            return api.DemoteView(dvs);
        }

        /// <summary>
        /// The flag is written through the caller's showCenterlines pointer, and the return value
        /// is the status from GetShowCenterlines.
        /// </summary>
        unsafe internal static int mdlBMECApi_getShowCenterlines(DynamicViewSettings* dvs, bool* showCenterlines)
        {
            BMECApi api = BMECApi.Instance;
            return api.GetShowCenterlines(dvs, showCenterlines);
        }
        unsafe internal static int mdlBMECApi_setShowCenterlines(DynamicViewSettings* dvs, [MarshalAs(UnmanagedType.U1)] bool showCenterlines)
        {
            BMECApi api = BMECApi.Instance;
            return api.SetShowCenterlines(dvs, showCenterlines);
        }
        /// <summary>
        /// Adds the cached object as a reference component for fastener placement. References build
        /// up across calls until clearFastenerPlacementRefComponent runs.
        /// </summary>
        unsafe internal static void mdlBMECApi_addFastenerPlacementRefComponent(void* pKey)
        {
            BMECObject obj;
            int key;
            IntPtr ptr = new IntPtr(pKey);
            key = ptr.ToInt32();
            BMECApi api = BMECApi.Instance;
            obj = api.ObjectCache.Find(key);
            api.FastenerPlacementUtil.AddRefComponent(obj);
        }
        /// <summary>
        /// Clears both the reference components and the fastener utility's cache, so the next
        /// placement starts with no leftover state.
        /// </summary>
        internal static void mdlBMECApi_clearFastenerPlacementRefComponent()
        {
            BMECApi api = BMECApi.Instance;
            api.FastenerPlacementUtil.ClearRefComponents();
            api.FastenerPlacementUtil.Cache.Clear();
        }
        internal static void mdlBMECApi_setFastenerPlacementAdjustmentToWafer([MarshalAs(UnmanagedType.U1)] bool waferedAdjustment)
        {
            BMECApi api = BMECApi.Instance;
            api.FastenerPlacementUtil.WaferedAdjustment = waferedAdjustment;
        }
        /// <summary>
        /// Setting true turns off automatic fitting in FittingManager until a later call passes
        /// false.
        /// </summary>
        internal static void mdlBMECApi_disableAutoFitting([MarshalAs(UnmanagedType.U1)] bool disable)
        {
            BMECApi api = BMECApi.Instance;
            api.FittingManager.Disabled = disable;
        }

        /// <summary>
        /// Native imports using cdecl. SuppressUnmanagedCodeSecurity skips the runtime's stack walk
        /// for the unmanaged-code permission on each call.
        /// </summary>
        [DllImport("microstationdgnnet.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        unsafe internal static extern DgnModelRef* mdlModelRef_getActive();

        [DllImport("microstation.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern int mdlWindow_getSelectedViewIndex();

        /// <summary>
        /// Each relationship returned for the instance is checked again, so that only those whose
        /// class name equals name exactly are deleted. Each one is committed in its own ChangeSet,
        /// one commit per match. The result is true if at least one was deleted, and false for a
        /// null collection or no match. The collection is cleared and disposed afterwards when it
        /// supports IDisposable.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool DeleteRelationshipAndDisposePas(IECInstance instance, string name, RelatedInstanceDirection direction)
        {
            bool deleted = false;
            BMECApi api = BMECApi.Instance;
            IECRelationshipInstanceCollection collection = api.FindRelationshipInstancesFor(instance, name, direction);
            if (collection != null)
            {
                foreach (IECRelationshipInstance relInst in collection)
                {
                    if (name == relInst.ClassDefinition.Name)
                    {
                        using (ChangeSet changeSet = new ChangeSet())
                        {
                            changeSet.Add(relInst, ChangeSetElementState.Deleted);
                            api.Persistence.CommitChangeSet(changeSet);
                        }
                        deleted = true;
                    }
                }
                collection.Clear();
                if (collection is IDisposable) ((IDisposable)collection).Dispose();
            }
            return deleted;
        }

        /// <summary>
        /// Searches the schema's relationship classes for the exact name "PORT_HAS_JOINT" and
        /// creates an instance with the port as source and the joint as target. The instance is
        /// added and marked new in the caller's change set but not committed, so the caller must
        /// commit it. A null argument, a missing schema or a missing class returns false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool CreatePortHasJointRelationship(ChangeSet changeSet, IECInstance port, IECInstance joint)
        {
            if (changeSet != null && port != null && joint != null)
            {
                BMECApi bmApi = BMECApi.Instance;
                IECSchema schema = BMECInstanceManager.Instance.Schema;
                if (schema == null)
                    return false;

                IECRelationshipInstance relationshipInstance = null;
                IECRelationshipClass portHasJointClass = null;
                foreach (IECRelationshipClass relClass in schema.GetRelationshipClasses())
                {
                    if (relClass.Name.Equals("PORT_HAS_JOINT"))
                    {
                        portHasJointClass = relClass as IECRelationshipClass;
                        break;
                    }
                }

                if (null != portHasJointClass)
                {
                    relationshipInstance = portHasJointClass.CreateInstance() as IECRelationshipInstance;
                }
                if (null != relationshipInstance)
                {
                    relationshipInstance.Target = joint;
                    relationshipInstance.Source = port;
                    changeSet.Add(relationshipInstance);
                    changeSet.MarkNew(relationshipInstance);
                    return true;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// The target comes first despite the method name. Its InstanceId and GUID are saved before
        /// the bulk copy and restored after it, so the target keeps its identity and takes only the
        /// source's other data. The target must have a "GUID" property.
        /// </summary>
        internal static void CopyDataFromInst1ToInst2(IECInstance targetInst, IECInstance srcInst)
        {
            IEnumerable<string> accessStrings = ECInstanceHelper.GetAsPropertyAccessors(targetInst.ClassDefinition);
            string id = targetInst.InstanceId;
            string guid = targetInst["GUID"].StringValue;
            ECInstanceHelper.CopyInstanceData(srcInst, targetInst, accessStrings);
            targetInst.InstanceId = id;
            targetInst["GUID"].StringValue = guid;
        }

        /// <summary>
        /// Builds "fullSchemaName::className::instanceId". For example, schema "S", class "PIPE"
        /// and id "42" give "S::PIPE::42", the same string the string overload below produces.
        /// </summary>
        internal static string GetInstanceUniqueID(IECInstance inst)
        {
            string schemaName = inst.ClassDefinition.Schema.FullName + "::";
            string className = inst.ClassDefinition.Name + "::";

            return schemaName + className + inst.InstanceId;
        }

        internal static string GetInstanceUniqueID(string schemaName, string className, string instanceId)
        {
            return schemaName + "::" + className + "::" + instanceId;
        }

        /// <summary>
        /// Class-level key with no instance part: schema "S" and class "PIPE" give "S::PIPE".
        /// </summary>
        internal static string GetInstanceUniqueID(IECClass ecClass)
        {
            return ecClass.Schema.FullName + "::" + ecClass.Name;
        }

        /// <summary>
        /// Comparison for sorting ports by ID, with nulls ordered first. ~0 is -1, so null against
        /// non-null gives -1. For non-null ports with IDs 3 and 5 the result is -1; with 5 and 3,
        /// the &gt;= branch returns -(-1) = 1.
        /// </summary>
        internal static int CompareByID(Port port1, Port port2)
        {
            // If port1 is null, return -1 when port2 is not null, 0 when both are null.
            if (port1 == null)
            {
                int retVal = 0;
                if (port2 != null)
                {
                    return ~retVal;
                }
                return retVal;
            }

            // If port2 is empty, return 1:
            if (port2 == null)
            {
                return 1;
            }

            if (port1.ID == port2.ID)
            {
                return 0;
            }

            int retVal2 = -1;
            if (port1.ID >= port2.ID)
            {
                return -retVal2;
            }

            return retVal2;
        }

        /// <summary>
        /// Only Piping, Electrical, Instrumentation and Gas are checked against the network
        /// system's component class. Any other discipline returns false without looking at the
        /// instance.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool InstanceDefinedAsNetworkSystem(IECInstance instance, NetworkSystemInfo networkSystemInfo)
        {
            bool isNetworkSystem = false;
            BMECApi api = BMECApi.Instance;
            if ((BMdDiscipline.Piping == networkSystemInfo.DisciplineEnum) ||
                (BMdDiscipline.Electrical == networkSystemInfo.DisciplineEnum) ||
                (BMdDiscipline.Instrumentation == networkSystemInfo.DisciplineEnum) ||
                (BMdDiscipline.Gas == networkSystemInfo.DisciplineEnum)
                )
            {
                isNetworkSystem = api.InstanceDefinedAsClass(instance, networkSystemInfo.Component, true);
                return isNetworkSystem;
            }

            return isNetworkSystem;
        }

        /// <summary>
        /// Maps six exact, case-sensitive class names to new port objects. Null, empty or unknown
        /// names return null.
        /// </summary>
        internal static Port CreatePortFromClassName(string className)
        {
            if (null == className || 0 == className.Length)
            {
                return null;
            }

            Port port = null;
            switch (className)
            {
                case "FLUID_PORT":
                    port = new FluidPort();
                    break;
                case "TRAY_PORT":
                    port = new TrayPort();
                    break;
                case "TAP_PORT":
                    port = new TapPort();
                    break;
                case "ROUND_GAS_PORT":
                    port = new RoundGasPort();
                    break;
                case "RECTANGULAR_GAS_PORT":
                    port = new RectangularGasPort();
                    break;
                case "OVAL_GAS_PORT":
                    port = new OvalGasPort();
                    break;
                default:
                    break;
            }

            return port;
        }

        /// <summary>
        /// Ids 1, 2 and 3 map to the main, run and branch port names; any other id gives an empty
        /// string.
        /// </summary>
        internal static string GetPortName(int id)
        {
            string portName = "";
            switch (id)
            {
                case 1:
                    portName = "MAIN_PORT";
                    break;
                case 2:
                    portName = "RUN_PORT";
                    break;
                case 3:
                    portName = "BRANCH_PORT";
                    break;
                default:
                    break;
            }
            return portName;
        }

        /// <summary>
        /// Replaces s_cache with a new result from CreateCache each time it is called.
        /// </summary>
        internal static void InitializeCache()
        {
            s_cache = CreateCache();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool IsPromotedView(DynamicViewXAttributeHandler* d, XAttributeHandlerId handlerId, uint xAttrId)
        {
            return true;
        }

        /// <summary>
        /// Scans every instance related to the port's EC instance and returns the first whose class
        /// name is exactly "JOINT", or null if none is.
        /// </summary>
        internal static IECInstance GetConnectedJoint(Port toConnectPort)
        {
            ECInstanceList relatedObjs = BMECApi.Instance.GetAllRelatedInstance(toConnectPort.Instance);

            IECInstance joint = null;
            foreach (IECInstance inst in relatedObjs)
            {
                if (inst.ClassDefinition.Name.Equals("JOINT"))
                {
                    joint = inst;
                    break;
                }
            }
            return joint;
        }

        /// <summary>
        /// Follows PIPING_COMPONENT_HAS_PIPING_COMPONENT backward from the instance with
        /// LAP_JOINT_FLANGE given as the related class. It returns the first result that
        /// InstanceDefinedAsClass accepts as PIPE_FLANGE, or null when there are no results or no
        /// match.
        /// </summary>
        internal static IECInstance GetConnectedPipe(IECInstance instance)
        {
            BMECApi api = BMECApi.Instance;
            RelatedInstanceArgs args = new RelatedInstanceArgs(instance, "LAP_JOINT_FLANGE", "PIPING_COMPONENT_HAS_PIPING_COMPONENT", RelatedInstanceDirection.Backward);
            List<IECInstance> pipes = api.FindRelatedInstances(args);

            IECInstance instOfLapPipeFlNd = null;
            if (null != pipes)
            {
                foreach (IECInstance inst in pipes)
                {
                    if (api.InstanceDefinedAsClass(inst, "PIPE_FLANGE", true))
                    {
                        instOfLapPipeFlNd = inst;
                        break;
                    }
                }
            }

            return instOfLapPipeFlNd;
        }

        internal static void CreateSheetHasDeviceRelations(BMECObject parentObject, BMECObject fastenerObject)
        {
            BMECApi api = BMECApi.Instance;
            BMECInstanceManager instanceManager = BMECInstanceManager.Instance;

            // Config check: unset or empty proceeds, "1" or any case of "true" skips, and any
            // other value (for example "yes") proceeds.
            String configValue = BMECInstanceManager.FindConfigVariableName("DISABLE_AUTO_FIX_FOR_ISO");

            //Do it only when it is not disabled:
            bool doForShop = (string.IsNullOrEmpty(configValue) || (!configValue.Equals("1") && String.Compare(configValue, "true", true) != 0)) ? true : false;

            if (!doForShop)
                return;

            try
            {
                IECInstance parentInstanceRoot = null;
                IECRelationshipInstance insertedRel = null;
                IECClass relClass = null;
                IECRelationshipInstanceCollection parentRelColl = parentObject.Instance.GetRelationshipInstances();
                // Only the first ISO_SHEET_HAS_DEVICE relationship of the parent is used; its
                // source is taken as the sheet to link to.
                foreach (IECRelationshipInstance relInstance in parentRelColl)
                {
                    if (api.InstanceDefinedAsClass(relInstance, "ISO_SHEET_HAS_DEVICE", true))
                    {
                        parentInstanceRoot = relInstance.Source;
                        relClass = relInstance.ClassDefinition;
                        break;
                    }
                }

                // A parent without such a relationship leaves the fastener untouched.
                if (null == parentInstanceRoot)
                    return;

                // The new relationship reuses the found relationship's class, links the same
                // source to the fastener, and goes into the fastener's relationship collection.
                // AddRelationships is set on the fastener object.
                IECInstance newInst = relClass.CreateInstance();
                insertedRel = (IECRelationshipInstance)newInst;

                insertedRel.Source = parentInstanceRoot;
                insertedRel.Target=fastenerObject.Instance;
                fastenerObject.Instance.GetRelationshipInstances().Add(insertedRel);
                fastenerObject.AddRelationships = true;
            }
            catch (Exception ex)
            {
                api.SendToMessageCenter(OutputMessagePriority.Error, ex.Message);
                api.SendToMessageCenter(OutputMessagePriority.Error, ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// Looks up joint info for the two end preparations and loads the script only when the
        /// assembly, class and namespace names are all non-empty. CreateInstance returns null for
        /// an unknown type name, the cast throws if the type does not implement IJointScript, and
        /// Assembly.Load throws if the assembly cannot be found. Missing joint info returns null.
        /// </summary>
        internal static IJointScript GetJointScript(string endPrepA, string endPrepB)
        {
            IJointScript jntImpl = null;

            Bentley.Plant.Utilities.JointInfo jointInfo = Bentley.Plant.Utilities.JointValidation.GetJointInfo(endPrepA, endPrepB);
            if (null != jointInfo)
            {
                bool doLookup = (!jointInfo.ScriptAssemblyName.Equals("") && !jointInfo.ScriptClassName.Equals("") && !jointInfo.ScriptNamespace.Equals(""));

                if (doLookup)
                {
                    Assembly scriptAssembly = Assembly.Load(jointInfo.ScriptAssemblyName);
                    if (null != scriptAssembly)
                    {
                        jntImpl = (IJointScript)scriptAssembly.CreateInstance(jointInfo.ScriptNamespace + "." + jointInfo.ScriptClassName);
                    }
                }
            }

            return jntImpl;
        }

        /// <summary>
        /// A null source value nulls the clone's property. Otherwise the source's string form is
        /// copied, after the normalisation below for double-typed primitives.
        /// </summary>
        internal static void CopyCuttingOverridePropertiesToClone(IECInstance newInstance, IECInstance oldInstance, string propertyName)
        {
            IECPropertyValue oldValueProp = oldInstance.FindPropertyValue(propertyName, true, false, false);

            if (oldValueProp.IsNull)
            {
                newInstance[propertyName].SetToNull();
            }
            else
            {
                string oldString = oldValueProp.StringValue;
                if (oldValueProp.IsPrimitive)
                {
                    System.Type CLRType = (oldValueProp.Type as IECPrimitiveType).NativeCLRType;
                    // if double, force to use a dot as a decimal separator,
                    // reformat the string using InvariantCulture (parse/format)
                    double denDBL = 0.0;
                    // Parsed with invariant rules and written back with the invariant culture, so
                    // "2.50" becomes "2.5" and "1.5E3" becomes "1500". A string that fails to
                    // parse is copied unchanged.
                    if ((typeof(Double) == CLRType) && (true == Double.TryParse(oldValueProp.StringValue, System.Globalization.NumberStyles.Number | System.Globalization.NumberStyles.AllowExponent,
                                                                                    System.Globalization.NumberFormatInfo.InvariantInfo, out denDBL)))
                    {
                        double temp = denDBL;
                        oldString = temp.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                newInstance[propertyName].StringValue = oldString;
            }
        }
    }
}
