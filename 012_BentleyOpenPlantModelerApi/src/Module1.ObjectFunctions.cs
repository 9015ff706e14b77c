/*
 * Bridges native MicroStation-style callers to the managed OpenPlant Modeler API. Native callers
 * pass components as opaque pointers whose integer value is the key into
 * BMECApi.Instance.ObjectCache, or as element and model references that are resolved to EC
 * instances. Most entry points resolve the key through createObjWithManagedKey or
 * ObjectCache.Find, forward the call to the matching BMECObject or BMECApi member, and do nothing
 * or return a default when the lookup fails. Status results use the SUCCESS and ERROR codes below.
 * The last helpers compare ports and choose element symbology from the component's class and the
 * current discipline.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley;
using DPoint3d = Bentley.DPoint3d;
using Bentley.DgnPlatform;
using Bentley.Building.Mechanical.Components;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.OpenPlant.Modeler.Api;

internal partial class Module1 {
    /// <summary>
    /// Status code returned to native callers when a call completes; getLinearCenterline compares
    /// against it to decide whether to continue.
    /// </summary>
    private const int SUCCESS = 0;
    /// <summary>
    /// Status code returned when the component key cannot be resolved or the element cannot be
    /// wrapped; the Nth-point and linear-point wrappers start from this value and replace it only
    /// when an object is found.
    /// </summary>
    private const int ERROR = 32768;

    internal static int mdlBMECApi_getElbowRadiusTypesCount()
    {
        BMECApi api = BMECApi.Instance;
        return api.FittingManager.GetElbowRadiusTypesCount();
    }

    /// <summary>
    /// Despite the "AtIndex" name, this takes a null-terminated UTF-16 string from the caller and
    /// returns the index the fitting manager reports for that radius type name.
    /// </summary>
    internal static unsafe int mdlBMECApi_getElbowRadiusTypeAtIndex(char* radType)
    {
        BMECApi api = BMECApi.Instance;
        IntPtr ptr = new IntPtr(radType);   
        return api.FittingManager.GetElbowRadiusTypeIndex(Marshal.PtrToStringUni(ptr));
    }

    /// <summary>
    /// Both pointers are component keys. The objects found in the cache go to
    /// UpdateVariousAssociations as they are, without a null check here. bDeleteOrphans is
    /// marshalled as a one-byte bool to match the native signature.
    /// </summary>
    internal static unsafe void mdlBMECApi_UpdateVariousAssociations(void* pipe1, void* pipe2, [MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool bDeleteOrphans)
    {
        BMECApi api = BMECApi.Instance;
        IntPtr ptr = new IntPtr(pipe1);
        // The pointer's numeric value is the cache key, not an address to dereference; the same
        // pointer-to-int conversion is used in every key-based wrapper in this file.
        int key1 = (int)ptr.ToInt32();
        ptr = new IntPtr(pipe2);
        int key2 = (int)ptr.ToInt32();
        BMECObject object1 = api.ObjectCache.Find(key1);
        BMECObject object2 = api.ObjectCache.Find(key2);
        api.UpdateVariousAssociations(object1, object2, bDeleteOrphans);
    }

    internal static unsafe void mdlBMECApi_CopyISOSheetAssociation(void* compSrc, void* compNew)
    {
        BMECApi api = BMECApi.Instance;
        IntPtr ptr = new IntPtr(compSrc);
        int key1 = (int)ptr.ToInt32();
        ptr = new IntPtr(compNew);
        int key2 = (int)ptr.ToInt32();
        BMECObject object1 = api.ObjectCache.Find(key1);
        BMECObject object2 = api.ObjectCache.Find(key2);

        // The ISO sheet association is copied only when the source component already has a related
        // ISO sheet instance; otherwise the new component is left unchanged.
        IECInstance isoInstance = api.GetRelatedISOSheetForComponent(object1.Instance);
        if (isoInstance != null) {
            api.AssociateComponentWithISOSheet(object2.Instance, isoInstance);
        }
    }

    internal static unsafe void mdlBMECApi_UpdateNoteLocation(ElementRefBase* elementRef, DgnModelRef* modelRef)
    {
        BMECApi api = BMECApi.Instance;
        // The note is resolved from its element and model reference rather than from a cache key.
        // A null result, meaning no EC instance is attached, makes the call a no-op.
        IECInstance instanceNote = api.FindInstance(elementRef, modelRef);

        if (instanceNote != null) {
            api.UpdateNoteLocation(instanceNote);
        }
    }

    internal static void mdlBMECApi_BulkUpdateTagsForSelectedComponents()
    {
        BMECApi api = BMECApi.Instance;
        api.BulkUpdateTagsForSelectedComponents();
    }

    /// <summary>
    /// Returns a native element list built by CreateNativeElementList from the embedded related
    /// objects of the cached component; the caller receives a pointer to native memory.
    /// </summary>
    internal static unsafe std.ElementList* mdlBMECApi_getEmbeddedRelatedObjects(void* pKey)
    {
        BMECApi api = BMECApi.Instance;
        IntPtr ptr = new IntPtr(pKey);
        int key = (int)ptr.ToInt32();
        BMECObject pObject = api.ObjectCache.Find(key);

        return CreateNativeElementList(api.GetEmbeddedRelatedObjects(pObject.Instance));
    }

    // Helper method to call managed api to compare two ports if they are compatible
    internal static PortCompare mdlBMECObject_comparePorts_Helper(Port port1, Port port2)
    {
        PortCompare compareResult = PortCompare.PortCompareError;

        // compare for common piping port type:nomDiameter
        if (port1 is FluidPort && port2 is FluidPort)
        {
            // Fluid ports match only on an exact floating-point equality of their NOMINAL_DIAMETER
            // values, so 100.0 against 100.0001 reports PortCompareMismatched.
            if (port1.Instance["NOMINAL_DIAMETER"].DoubleValue == port2.Instance["NOMINAL_DIAMETER"].DoubleValue)
                compareResult = PortCompare.PortCompareOK;
            else
                compareResult = PortCompare.PortCompareMismatched;

            return compareResult;
        }

        // compare for common HVAC type:RoundGasPort
        RoundGasPort rndGasPort1 = port1 as RoundGasPort;
        RoundGasPort rndGasPort2 = port2 as RoundGasPort;

        if ((rndGasPort1 != null) && (rndGasPort2 != null))
        {
            if (rndGasPort1.DiameterInMM == rndGasPort2.DiameterInMM)
                compareResult = PortCompare.PortCompareOK;
            else
                compareResult = PortCompare.PortCompareMismatched;

            return compareResult;
        }

        // compare for common HVAC type:TrayPort
        TrayPort trayPort1 = port1 as TrayPort;
        TrayPort trayPort2 = port2 as TrayPort;
        if ((trayPort1 != null) && (trayPort2 != null)) {
            // Tray ports need both width and height equal in millimetres; equal width with a
            // different height is a mismatch.
            if ((trayPort1.WidthInMM == trayPort2.WidthInMM) &&
                (trayPort1.HeightInMM == trayPort2.HeightInMM)) {
                compareResult = PortCompare.PortCompareOK;
            } else {
                compareResult = PortCompare.PortCompareMismatched;
            }

            return compareResult;
        }

        // compare for common HVAC type:NonRoundGasPort
        NonRoundGasPort nonrndGasPort1 = port1 as NonRoundGasPort;
        NonRoundGasPort nonrndGasPort2 = port2 as NonRoundGasPort;

        // Unlike the earlier branches, this one does not return inside the block. It falls through
        // to the shared return, which carries either its result or the initial PortCompareError.
        if (nonrndGasPort1 != null && nonrndGasPort2 != null) {
            if ((nonrndGasPort1.WidthInMM == nonrndGasPort2.WidthInMM) &&
                (nonrndGasPort1.HeightInMM == nonrndGasPort2.HeightInMM)) {
                compareResult = PortCompare.PortCompareOK;
            } else {
                compareResult = PortCompare.PortCompareMismatched;
            }
        }

        return compareResult;
    }

    /// <summary>
    /// Rounds each of the three vector components to numOfDecimals places by scaling, adding 0.5,
    /// truncating to int, and dividing back. For example, with 2 decimals, 1.2345 becomes 123.45 +
    /// 0.5 = 123.95, then 123, then 1.23. The scaled value must fit in an int.
    /// </summary>
    internal static unsafe void mdlBMECObject_SetDecimalsForPoint(DVec3d* vec, int numOfDecimals)
    {
        {
            double dPower;
            double dV = mdlVec_getComponent((DPoint3d*)vec, 0);
            dPower = Math.Pow(10, numOfDecimals);
            // Dividing the int by the double dPower yields a double, so the stored component keeps
            // its fractional digits.
            mdlVec_setComponent((DPoint3d*)vec, (int)(dPower * dV + 0.5) / dPower, 0);

            dV = mdlVec_getComponent((DPoint3d*)vec, 1);
            dPower = Math.Pow(10, numOfDecimals);
            mdlVec_setComponent((DPoint3d*)vec, (int)(dPower * dV + 0.5) / dPower, 1);

            dV = mdlVec_getComponent((DPoint3d*)vec, 2);
            dPower = Math.Pow(10, numOfDecimals);
            mdlVec_setComponent((DPoint3d*)vec, (int)(dPower * dV + 0.5) / dPower, 2);
        }
    }

    internal static unsafe int mdlBMECObject_getConnectedComponents(ElementHandle* eh, ElementAgenda* agenda)
    {
        // Here a fresh native object is created from the handle's element and model reference
        // instead of being taken from the caller. A failure at either step, native creation or
        // managed wrapping, returns ERROR before any agenda is touched.
        void* obj = mdlBMECObject_create(GetElementRef(eh), GetModelRef(eh));
        if (obj == null) {
            return ERROR;
        }
        
        BMECObject pkObject = createObjWithManagedKey(obj);
        if (null == pkObject) {
            return ERROR;
        }

        // On success the status comes straight from GetConnectedComponents, which fills the
        // caller-supplied agenda.
        return pkObject.GetConnectedComponents(agenda);
    }

    /// <summary>
    /// Transform setters and getters write through the caller's Transform pointer and silently do
    /// nothing when the key does not resolve, so the caller cannot tell a missing object from a
    /// completed call.
    /// </summary>
    internal static unsafe void mdlBMECObject_setTransform(void* pKey, Transform* pTMatrix)
    {
        BMECObject pObject = createObjWithManagedKey(pKey);
        if (null != pObject) {
            pObject.SetTransform(pTMatrix);

        }
    }

    internal static unsafe void mdlBMECObject_componentScriptSetup(void* pKey)
    {
        BMECObject pObject = createObjWithManagedKey(pKey);
        if (null != pObject) {
            // Runs the component's Setup on its Component object; this wrapper returns no status.
            pObject.Component.Setup();
        }
    }

    internal static unsafe void mdlBMECObject_getTransform(void* pKey, Transform* pTMatrix)
    {
        BMECObject pObject = createObjWithManagedKey(pKey);
        if (null != pObject) {
            pObject.GetTransform(pTMatrix);

        }
    }

    [return: MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool mdlBMECObject_isParametric(void* pKey)
    {
        // Defaults to true: a missing object, missing instance, missing UPDATE_GRAPHICS property
        // or a null value all report the component as parametric. Only an explicit false value
        // turns it off.
        bool isParametric = true;
        BMECObject pObject = createObjWithManagedKey(pKey);

        if (null != pObject && null != pObject.Instance) {
            IECPropertyValue ecProp = pObject.Instance.GetPropertyValue("UPDATE_GRAPHICS");
            if (null != ecProp && !ecProp.IsNull) {
                // The cast assumes UPDATE_GRAPHICS holds a boolean native value; any other type
                // throws here.
                bool value = (bool)ecProp.NativeValue;
                isParametric = (true == value) ? true : false;
            }
        }

        return isParametric;
    }

    /// <summary>
    /// Returns 0.0 when the object, its instance or the NOMINAL_DIAMETER property definition is
    /// missing.
    /// </summary>
    internal static unsafe double mdlBMECObject_getNominalDiameterValueInSpecUnits(void* pKey)
    {
        BMECObject pObject = createObjWithManagedKey(pKey);
        double NominalDiameterValue = 0.0;

        if (null != pObject && null != pObject.Instance) {
            IECProperty ndProp = pObject.Instance.ClassDefinition["NOMINAL_DIAMETER"];
            if (null == ndProp) {
                return NominalDiameterValue;
            }

            // A double-typed property is converted to spec units through
            // GetDoubleValueInSpecUnits. Any other type, such as a string, is read with
            // TryGetDoubleValue and returned without unit conversion.
            if (ECTypeHelper.IsDouble(ndProp.Type)) {
                return pObject.GetDoubleValueInSpecUnits("NOMINAL_DIAMETER");
            } else {
                IECPropertyValue ndVal = pObject.Instance.GetPropertyValue("NOMINAL_DIAMETER");

                if (null != ndVal) {
                    ndVal.TryGetDoubleValue(out NominalDiameterValue);
                    return NominalDiameterValue;
                } else {
                    return 0.0;
                }
            }
        }

        return NominalDiameterValue;
    }

    internal static unsafe void mdlBMECObject_clearPersistentData(void* pKey)
    {
        BMECObject pObject = createObjWithManagedKey(pKey);
        if (null != pObject) {
            pObject.ClearPersistentData();
        }
    }

    /// <summary>
    /// Despite the name, saving calls Create on the managed object; nothing happens if the key is
    /// not found.
    /// </summary>
    internal static unsafe void mdlBMECObject_save(void* pKey)
    {
        BMECObject pObject = createObjWithManagedKey(pKey);
        if (null != pObject) {
            pObject.Create();
        }
    }

    /// <summary>
    /// The key is first confirmed to resolve to an object; only then is its cache entry removed,
    /// and the object itself is not disposed.
    /// </summary>
    internal static unsafe void mdlBMECObject_removeFromCache(void* pKey)
    {
        BMECObject pObject = createObjWithManagedKey(pKey);
        if (null != pObject) {
            IntPtr ptr = new IntPtr(pKey);
            BMECApi.Instance.ObjectCache.Remove(ptr.ToInt32());
        }
    }
        
    /// <summary>
    /// Same as removeFromCache but also disposes the object. The cache entry is removed first so no
    /// later lookup returns the disposed object.
    /// </summary>
    internal static unsafe void mdlBMECObject_free(void* pKey)
    {
        BMECObject pObject = createObjWithManagedKey(pKey);
        if (null != pObject) {
            IntPtr ptr = new IntPtr(pKey);
            BMECApi.Instance.ObjectCache.Remove(ptr.ToInt32());
            pObject.Dispose();
        }
    }

    /// <summary>
    /// The Nth-point accessors pass nth and the caller's output pointer straight to the managed
    /// object and return its status, or ERROR when the key is unknown. The DVec3d pointers are
    /// reinterpreted as DPoint3d, which the underlying methods take.
    /// </summary>
    internal static unsafe int mdlBMECObject_getNthPointDiameter(void* pKey, Double* pDiameter, int nth)
    {
        BMECObject pObject = createObjWithManagedKey(pKey);
        int status = ERROR;

        if (null != pObject) {
            status = pObject.GetNthPointDiameter(pDiameter, nth);
        }

        return status;
    }

    internal static unsafe int mdlBMECObject_getNthPointDirection(void* pKey, DVec3d* pVector, int nth)
    {
        BMECObject pObject = createObjWithManagedKey(pKey);
        int status = ERROR;

        if (null != pObject) {
            status = pObject.GetNthPointDirection((DPoint3d*)pVector, nth);
        }

        return status;
    }

    internal static unsafe int mdlBMECObject_getNthPointOrientation(void* pKey, DVec3d* pVector, int nth)
    {
        BMECObject pObject = createObjWithManagedKey(pKey);
        int status = ERROR;

        if (null != pObject) {
            status = pObject.GetNthPointOrientation((DPoint3d*)pVector, nth);
        }

        return status;
    }

    internal static unsafe int mdlBMECObject_setNthPoint(void* pKey, DPoint3d* pPoint, int nth)
    {
        BMECObject pObject = createObjWithManagedKey(pKey);
        int status = ERROR;

        if (null != pObject) {
            // SetNthPoint returns a non-int status type, which is cast so the native caller gets a
            // plain integer code.
            status = (int)pObject.SetNthPoint(pPoint, nth);
        }

        return status;
    }

    /// <summary>
    /// Unresolved keys report false, so a missing object is indistinguishable from an end that is
    /// not flanged or has no seal.
    /// </summary>
    [return: MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool mdlBMECObject_isEndFlanged(void* pKey, int nth)
    {
        BMECObject pObject = createObjWithManagedKey(pKey);
        if (null != pObject) {
            return pObject.IsEndFlanged(nth);
        }

        return false;
    }

    [return: MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool mdlBMECObject_doesObjectHaveSeal(void* pKey, int nth)
    {
        BMECObject pObject = createObjWithManagedKey(pKey);
        if (null != pObject) {
            return pObject.DoesObjectHaveSeal(nth);
        }

        return false;
    }

    /// <summary>
    /// Components with exactly one port, such as uni-port items, have no linear points of their
    /// own. Their centerline is built from port point 0 as the start and the end computed by
    /// getUniPortCompEnd from that start. All other port counts, including zero, use
    /// GetLinearPoints.
    /// </summary>
    internal static unsafe int mdlBMECObject_getLinearCenterline(DPoint3d* pPnt1, DPoint3d* pPnt2, void* pKey)
    {
        int status = SUCCESS;

        if (1 != mdlBMECObject_getPortCount(pKey))
        {
            BMECObject pObject = createObjWithManagedKey(pKey);

            if (null != pObject) {
                status = pObject.GetLinearPoints(pPnt1, pPnt2);
            } else {
                status = ERROR;
            }
        }
        else // we have uni-port component which has two points, start and end
        {
            status = mdlBMECObject_getNthPoint(pKey, pPnt1, 0);

            // The end point is computed only when the start point was read, because
            // getUniPortCompEnd takes pPnt1 as its input.
            if (status == SUCCESS)
                status = mdlBMECObject_getUniPortCompEnd(pPnt1, pPnt2, pKey);
        }

        return status;
    }

    internal static unsafe int mdlBMECObject_setLinearCenterline(void* pKey, DPoint3d* pPnt1, DPoint3d* pPnt2)
    {
        BMECObject pObject = createObjWithManagedKey(pKey);
        int status = ERROR;

        if (null != pObject) {
            status = (int)pObject.SetLinearPoints(pPnt1, pPnt2);
        }

        return status;
    }

    /// <summary>
    /// Returns 0 for an unknown key; callers must not read 0 as a real element type without
    /// checking the key first.
    /// </summary>
    internal static unsafe int mdlBMECObject_getElementType(void* pKey)
    {
        BMECObject pObject = createObjWithManagedKey(pKey);
        if (null != pObject) {
            return (int)pObject.ElementType;
        }

        return 0;
    }

    [return: MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool mdlBMECObject_isLinear(void* pKey)
    {
        BMECObject pObject = createObjWithManagedKey(pKey);
        if (null != pObject) {
            // Each type predicate resolves the key itself and tests for one BMdElementType value,
            // returning false when the key is unknown.
            return pObject.ElementType == BMdElementType.Linear ? true : false;
        }
        return false;
    }

    [return: MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool mdlBMECObject_isValve(void* pKey)
    {
        BMECObject pObject = createObjWithManagedKey (pKey);
        if (null != pObject) {
            return pObject.ElementType == BMdElementType.Valve ? true : false;
        }

        return false;
    }


    [return: MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool mdlBMECObject_isEquipment(void* pKey)
    {
        BMECObject pObject = createObjWithManagedKey (pKey);
        if (null != pObject) {
            return pObject.ElementType == BMdElementType.Equipment ? true : false;
        }

        return false;
    }

    [return: MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool mdlBMECObject_isFitting(void* pKey)
    {
        BMECObject pObject = createObjWithManagedKey (pKey);
        if (null != pObject){
            return pObject.ElementType == BMdElementType.Fitting ? true : false;
        }

        return false;
    }

    [return: MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool mdlBMECObject_isFlexible(void* pKey)
    {
        BMECObject pObject = createObjWithManagedKey (pKey);
        if (null != pObject) {
            return pObject.ElementType == BMdElementType.Flexible ? true : false;
        }

        return false;
    }

    [return: MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool mdlBMECObject_isFixedLength(void* pKey)
    {
        // Fixed length means fitting or valve; each predicate resolves the key again, so this
        // performs up to two lookups.
        return (mdlBMECObject_isFitting(pKey) || mdlBMECObject_isValve(pKey));
    }

    [return: MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool mdlBMECObject_isVariableLength(void* pKey)
    {
        // Variable length means linear or flexible, resolved the same way as isFixedLength.
        return (mdlBMECObject_isLinear(pKey) || mdlBMECObject_isFlexible(pKey));
    }

    internal static unsafe void mdlBMECObject_disconnectPort(void* pKey, DPoint3d* pPoint)
    {
        BMECObject pObject = createObjWithManagedKey (pKey);
        if (null != pObject) {
            // The joint removed is at the port nearest the given point; if the object has no port
            // there, the call does nothing.
            Port port = pObject.FindClosestPort(pPoint);
            if (null != port) {
                BMECApi.Instance.DeleteJoint(port);
            }
        }
    }
    
    internal static unsafe void mdlBMECObject_autoFitOrConnectPorts(void* pKey1, void* pKey2,
        DPoint3d* pPoint)
    {
        BMECObject pObject1 = createObjWithManagedKey (pKey1);
        BMECObject pObject2 = createObjWithManagedKey (pKey2);

        if (null != pObject1 && null != pObject2) {
            BMECApi api = BMECApi.Instance;
            List<BMECObject> componentsToFit = new List<BMECObject>();
            componentsToFit.Add(pObject1);
            componentsToFit.Add(pObject2);

            // Auto-fitting is tried first with both components and the pick point. Only when it
            // reports failure is the manual connection below attempted.
            bool fit = api.AutoFit (componentsToFit, (Bentley.GeometryNET.DPoint3d*)pPoint);
            if (!fit) {
                //Try Manual Fit
                api.FastenerPlacementUtil.WaferedAdjustment = true;
                api.FastenerPlacementUtil.ClearRefComponents();
                api.FastenerPlacementUtil.Cache.Clear();
                api.FastenerPlacementUtil.AddRefComponent(pObject1);

                // For each object, the port closest to the same pick point is the one joined; a
                // null port from either lookup goes to ConnectObjectsAtPorts unchecked.
                Bentley.Building.Mechanical.Components.Port port1 = pObject1.FindClosestPort(pPoint);
                Bentley.Building.Mechanical.Components.Port port2 = pObject2.FindClosestPort(pPoint);
                api.ConnectObjectsAtPorts(port1, pObject1, port2, pObject2);
            }
        }
    }

    /// <summary>
    /// Connection discovery and updates are forwarded to the managed object; a null result from an
    /// unknown key makes each call a no-op.
    /// </summary>
    internal static unsafe void mdlBMECObject_discoverConnections(void* thisComponent)
    {
        BMECObject pBmEcObject = createObjWithManagedKey(thisComponent);
        if (null != pBmEcObject) {
            pBmEcObject.DiscoverConnections();
        }
    }

    internal static unsafe void mdlBMECObject_updateConnections(void* thisComponent)
    {
        BMECObject pBmEcObject = createObjWithManagedKey(thisComponent);
        if (null != pBmEcObject) {
            pBmEcObject.UpdateConnections();
        }
    }

    internal static unsafe void mdlBMECObject_updateConnectionAtPort(void* thisComponent, int portIndex)
    {
        BMECObject pBmEcObject = createObjWithManagedKey(thisComponent);
        if (null != pBmEcObject) {
            pBmEcObject.UpdateConnectionAtPort(portIndex);
        }
    }

    /// <summary>
    /// Both keys are looked up directly in ObjectCache, not through createObjWithManagedKey.
    /// Backward relationships are copied from the old component to the new one only when both are
    /// cached.
    /// </summary>
    internal static unsafe void mdlBMECObject_inheritBackwardRelationships(void* newKey, void* oldKey)
    {
        BMECApi api = BMECApi.Instance;

        IntPtr ptr = new IntPtr(newKey);
        int newKeyInt = (int)ptr.ToInt32();
        BMECObject pNewEcObject = api.ObjectCache.Find(newKeyInt);

        ptr = new IntPtr(oldKey);
        int oldKeyInt = (int)ptr.ToInt32();
        BMECObject pOldEcObject = api.ObjectCache.Find(oldKeyInt);

        if (null != pNewEcObject && null != pOldEcObject) {
            pNewEcObject.InheritBackwardRelationships(pOldEcObject);
        }
    }

    /// <summary>
    /// This overload identifies equipment by EC class, not by cached element type. It resolves the
    /// instance from the element and model reference and returns false when none is attached.
    /// </summary>
    [return: MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool mdlBMECObject_isEquipment(ElementRefBase* equipElmRef, DgnModelRef* modelRef)
    {
        BMECApi api = BMECApi.Instance;
        IECInstance instanceEqpm = api.FindInstance(equipElmRef, modelRef);

        if (null == instanceEqpm) {
            return false;
        }

        return api.InstanceDefinedAsClass(instanceEqpm, "EQUIPMENT", true);
    }

    /// <summary>
    /// Sets a flag on the shared ComponentHelper; it stays in effect until a later call resets it.
    /// </summary>
    internal static void mdlBMECObject_deferLevelTableRewrites([MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool defer)
    {
        ComponentHelper.Instance.DeferLevelRewrite = defer;
    }

    /// <summary>
    /// Returns 0 when the key is unknown; otherwise it returns the network system's discipline enum
    /// narrowed to ushort for the native caller.
    /// </summary>
    internal static unsafe ushort mdlBMECObject_getDiscipline(void* pKey)
    {
        BMECObject pObject = createObjWithManagedKey(pKey);
        if (null == pObject) {
            return 0;
        }

        return (ushort)pObject.NetworkSysInfo.DisciplineEnum;
    }

    /// <summary>
    /// Support and note moves differ only in the relationship name passed to MoveRelationships;
    /// both require both keys to resolve.
    /// </summary>
    internal static unsafe void mdlBMECObject_MoveSupportRelationships(void* pCompFrom, void* pCompTo)
    {
        BMECObject pFromObject = createObjWithManagedKey(pCompFrom);
        BMECObject pToObject = createObjWithManagedKey(pCompTo);

        if (null != pFromObject && null != pToObject) {
            BMECApi api = BMECApi.Instance;
            api.MoveRelationships("DEVICE_HAS_SUPPORT", pFromObject, pToObject);
        }
    }

    internal static unsafe void mdlBMECObject_MoveNoteRelationships(void* pCompFrom, void* pCompTo)
    {
        BMECObject pFromObject = createObjWithManagedKey(pCompFrom);
        BMECObject pToObject = createObjWithManagedKey(pCompTo);

        if (null != pFromObject && null != pToObject) {
            BMECApi api = BMECApi.Instance;
            api.MoveRelationships("PIPING_COMPONENT_HAS_NOTE", pFromObject, pToObject);
        }
    }

    internal static unsafe void mdlBMECObject_MoveTapConnections(void* pCompFrom, void* pCompTo)
    {
        BMECObject pComponentFrom = createObjWithManagedKey(pCompFrom);
        BMECObject pComponentTo = createObjWithManagedKey(pCompTo);

        if (null!= pComponentFrom && null!= pComponentTo) {
            BMECApi api = BMECApi.Instance;
            // Tap connections are moved only when both components are defined as PIPE. Any other
            // pair, such as a pipe and a fitting, leaves the taps in place.
            if (api.InstanceDefinedAsClass(pComponentFrom.Instance, "PIPE", true)
                && api.InstanceDefinedAsClass(pComponentTo.Instance, "PIPE", true)) {
                foreach (IECInstance instance in api.TapConnUtil.GetTapConnections (pComponentFrom))
                {
                    // transfer tap-fastener and connection to new pipe
                    BMECObject pObjectTap = api.CreateBMECObjectForInstance(instance);
                    api.TapConnUtil.TransferTapConnection(pComponentFrom, pComponentTo, pObjectTap);

                }
            }
        }
    }

    /// <summary>
    /// Filter callback that reads only the first 16-bit word of the element and ignores every other
    /// argument; it returns 2 when that word equals 22 and 0 for any other value.
    /// </summary>
    internal static unsafe int filterElementByTypeCallback(MSElement* pElement, void* pArgs, DgnModelRef* modelRef, MSElementDescr* pEd, MSElementDescr** ppNewEd, ModifyElementSource meSrc)
    {
        int status;
        if (22 != *(ushort*)pElement) {
            status = 0;
        } else {
            status = 2;
        }

        return status;
    }

    /// <summary>
    /// The managed object is stored in the instance's ExtendedData under BMECH_OBJECT. A null
    /// instance or a missing entry returns null, and a value of another type throws on the cast.
    /// </summary>
    internal static BMECObject GetBMECObjectFromInstance(IECInstance instance)
    {
        BMECObject pObject = null;
        if (null != instance && instance.ExtendedData.ContainsKey("BMECH_OBJECT")) {
            pObject = (BMECObject)instance.ExtendedData["BMECH_OBJECT"];
        }

        return pObject;
    }

    /// <summary>
    /// Piping symbology is the starting value, so it is what gets applied when the discipline
    /// switch matches none of its cases. A null holder returns null before anything is computed.
    /// </summary>
    internal static ElementHolder SetSymbologyForElementHolder(ElementHolder elementHolder, BMECObject @object)
    {
        if (null == elementHolder) {
            return null;
        }

        BMECApi api = BMECApi.Instance;
        short discipline = (short)api.CurrentDiscipline;
        string symbology = BMECApi.GetElementSymbologyString(SymbologyTypeLookup.GetModelSymbology(BMSymbolBasisType.PipingSymbology), @object);

        // Nozzles ignore the discipline. An empty OPM_FREEFORM_NOZZLE_SYMBOLOGY picks piping when
        // a pipeline is active and equipment otherwise. A PIPING setting, compared
        // case-insensitively, gives piping only with an active pipeline. Any other value always
        // gives equipment.
        if (api.InstanceDefinedAsClass(@object.Instance, "NOZZLE", true)) {
            bool hasActivePipeline = api.GetActivePipeline() != null;
            // Reading Instance only obtains the singleton before the static lookup below; the
            // value itself is discarded.
            _ = BMECInstanceManager.Instance;
            string nozzleSymbology = BMECInstanceManager.FindConfigVariableName("OPM_FREEFORM_NOZZLE_SYMBOLOGY");

            if (string.IsNullOrEmpty(nozzleSymbology)) {
                if (hasActivePipeline) {
                    symbology = BMECApi.GetElementSymbologyString(SymbologyTypeLookup.GetModelSymbology(BMSymbolBasisType.PipingSymbology), @object);
                } else {
                    symbology = BMECApi.GetElementSymbologyString(SymbologyTypeLookup.GetModelSymbology(BMSymbolBasisType.EquipmentSymbology), @object);
                }
            } else if (string.Compare(nozzleSymbology, "PIPING", true) == 0 && hasActivePipeline) {
                symbology = BMECApi.GetElementSymbologyString(SymbologyTypeLookup.GetModelSymbology(BMSymbolBasisType.PipingSymbology), @object);
            } else {
                symbology = BMECApi.GetElementSymbologyString(SymbologyTypeLookup.GetModelSymbology(BMSymbolBasisType.EquipmentSymbology), @object);
            }
        } else {
            // Discipline values map as: 0 to HVAC; 1, 3 and 7 to piping; 5 to equipment; 6 to
            // tray. Any other value keeps the piping default set above.
            switch (discipline) {
                case 0:
                    symbology = BMECApi.GetElementSymbologyString(SymbologyTypeLookup.GetModelSymbology(BMSymbolBasisType.HvacSymbology), @object);
                    break;
                case 1:
                case 3:
                case 7:
                    symbology = BMECApi.GetElementSymbologyString(SymbologyTypeLookup.GetModelSymbology(BMSymbolBasisType.PipingSymbology), @object);
                    break;
                case 5:
                    symbology = BMECApi.GetElementSymbologyString(SymbologyTypeLookup.GetModelSymbology(BMSymbolBasisType.EquipmentSymbology), @object);
                    break;
                case 6:
                    symbology = BMECApi.GetElementSymbologyString(SymbologyTypeLookup.GetModelSymbology(BMSymbolBasisType.TraySymbology), @object);
                    break;
            }
        }

        // The chosen symbology string is applied with an empty second argument, and the same
        // holder is returned so calls can be chained.
        elementHolder.SetElementSymbology(symbology, "");
        return elementHolder;
    }
}
