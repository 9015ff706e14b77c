// The native functions that the plant modeller API's C++/CLI module classes (Module1) call and that were not
// shipped: the modeller object's mdlBMECObject_* entry points (a cache key in BMECApi.ObjectCache stands for the
// native object, as createObjWithManagedKey reads it), the host's mdl* functions (NativeMethods.cs: the CAD host
// stand-in's design file), and the native lists handed back to native callers (a GCHandle to the managed list).
// The host's transient graphics and view state are plain stand-ins.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.Building.Mechanical.Components;
using Bentley.DgnPlatform;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.OpenPlant.Modeler.Api;
using GNS = Bentley.GeometryNET;

internal static unsafe class NativeLists
    {
    /// <summary>A native block holding a handle on the managed list.</summary>
    internal static T* Of<T> (object list) where T : unmanaged
        {
        T* block = (T*)Marshal.AllocHGlobal (Math.Max (sizeof (T), IntPtr.Size));
        *(IntPtr*)block = GCHandle.ToIntPtr (GCHandle.Alloc (list));
        return block;
        }

    /// <summary>The cache key of a new modeller object of the stored component on the element; null when it holds none.</summary>
    internal static void* CreateObject (ElementRefBase* elementRef, DgnModelRef* modelRef)
        {
        BMECApi api = BMECApi.Instance;
        IECInstance instance = null == elementRef ? null : api.FindInstance (elementRef, modelRef);
        return null == instance ? null : (void*)api.ObjectCache.Add (new BMECObject (instance));
        }
    }

internal partial class Module1
    {
    internal static unsafe double mdlVec_getComponent (Bentley.DPoint3d* v, int index) { return Mstn.mdlVec_getComponent (v, index); }
    internal static unsafe void mdlVec_setComponent (Bentley.DPoint3d* v, double value, int index) { Mstn.mdlVec_setComponent (v, value, index); }

    internal static unsafe ElementRefBase* GetElementRef (ElementHandle* eh) { return MdlInterop.GetElementRef ((EditElementHandle*)eh); }
    internal static unsafe DgnModelRef* GetModelRef (ElementHandle* eh) { return MdlInterop.GetModelRef ((EditElementHandle*)eh); }

    internal static unsafe void* mdlBMECObject_create (ElementRefBase* elementRef, DgnModelRef* modelRef) { return NativeLists.CreateObject (elementRef, modelRef); }

    internal static unsafe int mdlBMECObject_getPortCount (void* pKey)
        {
        BMECObject o = createObjWithManagedKey (pKey);
        return null == o ? 0 : o.Ports.Count;
        }

    internal static unsafe int mdlBMECObject_getNthPoint (void* pKey, Bentley.DPoint3d* pPoint, int nth)
        {
        BMECObject o = createObjWithManagedKey (pKey);
        Port port = null == o ? null : o.GetNthPort (nth);
        if (null == port || null == pPoint)
            return ERROR;
        pPoint->x = port.Location.X; pPoint->y = port.Location.Y; pPoint->z = port.Location.Z;
        return SUCCESS;
        }

    /// <summary>The far end of a uni-port component: its port mirrored through the component's origin.</summary>
    internal static unsafe int mdlBMECObject_getUniPortCompEnd (Bentley.DPoint3d* pStart, Bentley.DPoint3d* pEnd, void* pKey)
        {
        BMECObject o = createObjWithManagedKey (pKey);
        if (null == o || null == pStart || null == pEnd)
            return ERROR;
        GNS.DPoint3d origin = o.Transform3d.Translation;
        pEnd->x = 2 * origin.X - pStart->x; pEnd->y = 2 * origin.Y - pStart->y; pEnd->z = 2 * origin.Z - pStart->z;
        return SUCCESS;
        }

    /// <summary>The elements of the instances, as the host's native element list.</summary>
    internal static unsafe std.ElementList* CreateNativeElementList (ECInstanceList instances)
        {
        List<IntPtr> elements = new List<IntPtr> ();
        if (null != instances)
            foreach (IECInstance instance in instances)
                {
                ElementRefBase* e = BMECApi.Instance.GetElementRef (instance);
                if (null != e)
                    elements.Add ((IntPtr)e);
                }
        return NativeLists.Of<std.ElementList> (elements);
        }
    }

namespace Bentley.OpenPlant.Modeler.Api
    {
    internal partial class Module1
        {
        /// <summary>The cache of instances read by the native side (see InitializeCache).</summary>
        static Dictionary<string, IECInstance> s_cache;
        static Dictionary<string, IECInstance> CreateCache () { return new Dictionary<string, IECInstance> (); }

        /// <summary>Set when the older implementation of FindAllInformationOnInstance is configured.</summary>
        internal static bool jr;

        /// <summary>The host's transient element (markers); none is kept in the stand-in.</summary>
        internal static IntPtr __imp_msTransientElmP = IntPtr.Zero;
        internal static void mdlTransient_free (IntPtr transient, bool redraw) { }

        internal static unsafe bool mdlModelRef_isReference (DgnModelRef* modelRef) { return Mstn.mdlModelRef_isReference (modelRef); }
        internal static unsafe bool mdlModelRef_isActiveModel (DgnModelRef* modelRef) { return Mstn.mdlModelRef_isActiveModel (modelRef); }
        internal static unsafe bool mdlModelRef_isReadOnly (DgnModelRef* modelRef) { return Mstn.mdlModelRef_isReadOnly (modelRef); }
        internal static unsafe DgnModel* mdlModelRef_getDgnModel (DgnModelRef* modelRef) { return Mstn.mdlModelRef_getDgnModel (modelRef); }
        internal static unsafe ElementRefBase* dgnModel_findElemByID (DgnModel* model, ulong id) { return Mstn.dgnModel_findElemByID (model, id); }
        internal static unsafe bool mdlElementRef_isEffectivelyLocked (DgnModelRef* modelRef, ElementRefBase* elementRef, bool checkModel) { return Mstn.mdlElementRef_isEffectivelyLocked (modelRef, elementRef, checkModel); }
        internal static void mdlUndo_setActive (bool active) { Mstn.mdlUndo_setActive (active); }
        internal static void mdlUndo_startGroup () { Mstn.mdlUndo_startGroup (); }
        internal static void mdlUndo_endGroup () { Mstn.mdlUndo_endGroup (); }
        internal static unsafe char* mdlVersion_getProductVersionString () { return Mstn.mdlVersion_getProductVersionString (); }

        /// <summary>An element is referenced out when it lies in a model of another file than the active one.</summary>
        internal static unsafe bool native_IsReferencedOut (ElementRefBase* elementRef, DgnModelRef* modelRef) { return Mstn.mdlModelRef_isReference (modelRef); }

        // ---- dynamic views and datum highlighting drive the host's views
        internal static unsafe int agm (DynamicViewSettings* dvs) { return 0; }
        internal static unsafe int agn (DynamicViewSettings* dvs) { return 0; }
        internal static unsafe int ago (DynamicViewSettings* dvs, bool* showCenterlines) { if (null != showCenterlines) *showCenterlines = false; return 0; }
        internal static void afx (List<GNS.DPoint3d> datumPoints) { }

        /// <summary>
        /// True when the local instance already holds a relationship of that class to the related instance in that
        /// direction (Backward: the related instance is its source), so no new one is needed.
        /// </summary>
        internal static bool ael (IECInstance local, IECInstance related, IECClass relationshipClass, RelatedInstanceDirection direction)
            {
            if (null == local || null == related)
                return false;
            foreach (IECRelationshipInstance rel in local.GetRelationshipInstances ())
                {
                if (rel.ClassDefinition.Name != relationshipClass.Name)
                    continue;
                IECInstance other = RelatedInstanceDirection.Backward == direction ? rel.Source : rel.Target;
                if (null != other && other.InstanceId == related.InstanceId)
                    return true;
                }
            return false;
            }

        /// <summary>The native side's view of a list of instances.</summary>
        internal static unsafe std.ae* getRelatedInstances (ECInstanceList instances) { return NativeLists.Of<std.ae> (instances ?? new ECInstanceList ()); }

        internal static unsafe void* mdlBMECObject_create (ElementRefBase* elementRef, DgnModelRef* modelRef) { return NativeLists.CreateObject (elementRef, modelRef); }

        internal static unsafe ElementRefBase* mdlBMECObject_getElementRef (void* pKey)
            {
            BMECObject o = null == pKey ? null : BMECApi.Instance.ObjectCache.Find (new IntPtr (pKey).ToInt32 ());
            return null == o ? null : o.Element;
            }

        internal static unsafe void* mdlBMECApi_locateObjectAtPoint (DPoint3d* pPoint, int view)
            {
            return mdlBMECApi_locateObjectAtPoint (null, pPoint, view);
            }

        /// <summary>The cache key of the first object found at the point other than the known one; null when none.</summary>
        internal static unsafe void* mdlBMECApi_locateObjectAtPoint (void* knownComponent, DPoint3d* pPoint, int view)
            {
            BMECApi api = BMECApi.Instance;
            BMECObject known = null == knownComponent ? null : api.ObjectCache.Find (new IntPtr (knownComponent).ToInt32 ());
            foreach (BMECObject o in api.ScanObjectsAtPoint (known, (Bentley.DPoint3d*)pPoint))
                return (void*)api.ObjectCache.Add (o);
            return null;
            }
        }
    }

namespace Bentley.OpenPlant.Modeler.Api
    {
    internal partial class Module1
        {
        /// <summary>The element descriptor of the handle: the stand-in's handles carry none.</summary>
        internal static unsafe MSElementDescr* aov (EditElementHandle* eeh) { return null; }
        /// <summary>The plant host's HVAC kind of a descriptor: the stand-in has no HVAC descriptors.</summary>
        internal static unsafe HvacTypeEnum mdlHvacElmdscr_getElementType (MSElementDescr* descriptor) { return HvacTypeEnum.NotHvac; }
        /// <summary>The descriptor's graphics and levels are the host's: nothing to do here.</summary>
        internal static unsafe void ahy (MSElementDescr* descriptor) { }
        internal static unsafe void mdlBMechElmdscr_syncToModelLevel (MSElementDescr* descriptor) { }
        }
    }
