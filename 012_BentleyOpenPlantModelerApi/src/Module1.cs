/*
 * Static helpers that let the managed modeler API work with native platform code and with EC
 * instance data. Native entry points and pointer wrappers run destructors, free native memory and
 * keep the managed agenda manager behind a GCHandle stored in a native 64-bit slot; that slot must
 * be written by AllocateAgendaManagerHandle before GetAgendaManagerFromHandle or
 * FreeAgendaManagerHandle reads it. EC helpers read, write and copy property values, create
 * relationship instances inside a ChangeSet, compare ports and choose auto-fitting results.
 * GetNozzleFromSpec parses a nozzle's values, runs a spec query and calls CopyNozzleProperties to
 * copy the nozzle's values onto the first match. ReadFindAllInfoSetting sets the shared field jr
 * from a configuration variable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Building.Mechanical;
using Bentley.Building.Mechanical.Components;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;

using Bentley.GeometryNET.Structs;
using Bentley.Plant.CommonTools;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.ServiceModel;

using Bentley.EC.Persistence;
using Bentley.DgnPlatform;
using RelationshipInstances = Bentley.ECObjects.Instance;
using IECRelationshipInstance = Bentley.ECObjects.Instance.IECRelationshipInstance;


namespace Bentley.OpenPlant.Modeler.Api
{
    #region global

    internal partial class Module1
    {
        /// <summary>
        /// Status code returned by SetStringValue, CopyStringValue and SetIntValue when the write
        /// happened.
        /// </summary>
        private const int StatusSuccess = 0;
        /// <summary>
        /// Status code returned by the same setters when the name is null or empty, the property
        /// does not resolve, or the property is read-only; callers cannot tell these cases apart.
        /// </summary>
        private const int StatusPropertyNotFound = 32768;

        /// <summary>
        /// Native destructor, bound through MethodImpl Unmanaged with PreserveSig so the native
        /// signature is used unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.Unmanaged |
                    MethodImplOptions.PreserveSig)]
        [SuppressUnmanagedCodeSecurity]
        extern internal unsafe static void DestructAm(std.am* p0);
        /// <summary>
        /// Reinterprets d as the pointer type DestructAm takes and forwards to it; no other cleanup
        /// is done.
        /// </summary>
        unsafe internal static void DestructAd(std.ad* d)
        {
            Module1.DestructAm(((std.am*)d));
        }


        /// <summary>
        /// Native release routine taking a pointer and a 64-bit second argument;
        /// DeleteEditElementHandle is the caller that passes a value for it.
        /// </summary>
        [MethodImpl(MethodImplOptions.Unmanaged |
                    MethodImplOptions.PreserveSig)]
        [SuppressUnmanagedCodeSecurity]
        extern internal unsafe static void delete(void* p0, UInt64 p1);

        [MethodImpl(MethodImplOptions.Unmanaged |
                    MethodImplOptions.PreserveSig)]
        [SuppressUnmanagedCodeSecurity]
        extern internal unsafe static void DestructWString(Bentley.WString* p0);
        /// <summary>
        /// Reinterprets the RelationshipInfo pointer as a WString pointer and runs only the WString
        /// destructor on it.
        /// </summary>
        unsafe internal static void DestructRelationshipInfo(RelationshipInfo* d)
        {
            Module1.DestructWString(((Bentley.WString*)d));
        }

        /// <summary>
        /// Native power function taking an integer exponent; GetSaddleDepth uses it to square both
        /// radii.
        /// </summary>
        [MethodImpl(MethodImplOptions.Unmanaged |
                    MethodImplOptions.PreserveSig)]
        [SuppressUnmanagedCodeSecurity]
        extern internal static double pow(double p0, int p1);

        /// <summary>
        /// Imported from ustation.dll with the Cdecl convention; SetLastError lets the last native
        /// error be read after the call.
        /// </summary>
        [DllImport("ustation.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        [SuppressUnmanagedCodeSecurity]
        extern internal unsafe static void dlmSystem_mdlFree(void* p0);
        /// <summary>
        /// Thin wrapper so callers free native buffers through one place instead of calling the
        /// import directly.
        /// </summary>
        unsafe internal static void FreeNativeMemory(void* pData)
        {
            Module1.dlmSystem_mdlFree(pData);
        }
        [MethodImpl(MethodImplOptions.Unmanaged |
                    MethodImplOptions.PreserveSig)]
        [SuppressUnmanagedCodeSecurity]
        extern internal unsafe static void DestructEditElementHandle(Bentley.DgnPlatform.EditElementHandle* p0);
        unsafe internal static void OnAgendaModified(Bentley.Building.Mechanical.BMAgendaListener* d, Bentley.DgnPlatform.ElementAgenda* agenda, Bentley.DgnPlatform.AgendaOperation opType, Bentley.DgnPlatform.AgendaModify modify, IDataObject* pObject)
        {
        }
        /// <summary>
        /// Pins the managed agenda manager behind a normal GCHandle so native code can hold a
        /// reference to it as a plain 64-bit value. The handle's pointer value is written into the
        /// first 8 bytes of d, and d is returned so the caller can chain it. The handle keeps the
        /// manager from being collected until FreeAgendaManagerHandle releases it, so every
        /// allocation must be paired with exactly one free.
        /// </summary>
        unsafe internal static msclr.aj* AllocateAgendaManagerHandle(msclr.aj* d, Bentley.OpenPlant.Modeler.Api.BMAgendaManager _ptr)
        {
            // The IntPtr conversion of a GCHandle is its opaque handle value, not the object's
            // address, so the object can still be moved by the garbage collector.
            IntPtr handle = (IntPtr)GCHandle.Alloc(_ptr);
            *((Int64*)d) = (Int64)handle.ToPointer();
            return d;
        }
        /// <summary>
        /// Reads back the 64-bit value stored by AllocateAgendaManagerHandle and turns it into a
        /// GCHandle again to reach the manager. The slot must still hold a live handle; a slot
        /// already zeroed by FreeAgendaManagerHandle does not convert to a GCHandle.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        unsafe internal static Bentley.OpenPlant.Modeler.Api.BMAgendaManager GetAgendaManagerFromHandle(ap* d)
        {
            IntPtr handle = new IntPtr(*((Int64*)d));
            GCHandle cliHandle = (GCHandle)handle;
            return (Bentley.OpenPlant.Modeler.Api.BMAgendaManager)cliHandle.Target;
        }
        /// <summary>
        /// Releases the GCHandle whose value sits in the first 8 bytes of d, and then zeros that
        /// slot.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        [System.Security.SecurityCritical]
        unsafe internal static void FreeAgendaManagerHandle(ap* d)
        {
            IntPtr handle = new IntPtr(*((Int64*)d));
            GCHandle cliHandle = (GCHandle)handle;
            // After Free the manager may be collected once no other reference holds it, so the
            // handle value must not be reused.
            cliHandle.Free();
            *((Int64*)d) = 0;
        }
        /// <summary>
        /// Ignores d and forwards the notification to the selection manager singleton, which
        /// refreshes its selection.
        /// </summary>
        unsafe internal static void OnSelectionChanged(Bentley.OpenPlant.Modeler.Api.OPMSelectionHandler* d)
        {
            OPMSelectionManager.GetInstance().UpdateSelection();
        }
        /// <summary>
        /// Returns true only for a non-null, non-empty spec name that contains a fixed substring,
        /// compared in lower case so any letter case matches. For example, a name holding that
        /// substring in upper case gives true, and both null and "" give false.
        /// </summary>
        internal static bool isLindabSpec(string specName)
        {
            bool result = false;
            if ((null != specName) && ("" != specName))
            {
                if (specName.ToLower().Contains("lindab"))
                {
                    result = true;
                }
            }

            return result;
        }
        /// <summary>
        /// Writes value into the property named propName as a string and returns StatusSuccess;
        /// null or empty names, unresolved properties and read-only properties all return
        /// StatusPropertyNotFound without writing. The property is looked up with
        /// FindPropertyValue, and instance itself is not null-checked.
        /// </summary>
        internal static int SetStringValue(Bentley.ECObjects.Instance.IECInstance instance, string propName, string value)
        {
            if ((null == propName) || ("" == propName))
            {
                return StatusPropertyNotFound;
            }
            Bentley.ECObjects.Instance.IECPropertyValue propValue = instance.FindPropertyValue(propName, true, false, false);
            if ((null != propValue) && (!propValue.IsReadOnly))
            {
                propValue.StringValue = value;
                return StatusSuccess;
            }
            return StatusPropertyNotFound;
        }

        /// <summary>
        /// Returns 0.0 for a null or empty name; otherwise it returns whatever UnitUtility leaves
        /// in the local passed by ref, which starts at 0.0.
        /// </summary>
        internal static double GetDoubleValueInDegrees(Bentley.ECObjects.Instance.IECInstance instance, string propName)
        {
            if ((null == propName) || ("" == propName))
            {
                return 0.0;
            }
            double value = 0.0;
            Plant.CommonTools.UnitUtility.GetDoubleValueInDegrees(instance, propName, ref value);
            return value;
        }
        /// <summary>
        /// Uses the same pattern as GetDoubleValueInDegrees: 0.0 for an empty name, otherwise the
        /// by-ref result from UnitUtility in spec units.
        /// </summary>
        internal static double GetDoubleValueInSpecUnits(Bentley.ECObjects.Instance.IECInstance instance, string propName)
        {
            if ((null == propName) || ("" == propName))
            {
                return 0.0;
            }
            double value = 0.0;
            Plant.CommonTools.UnitUtility.GetDoubleValueInSpecUnits(instance, propName, ref value);
            return value;
        }
        /// <summary>
        /// Uses the same pattern, with the value produced in millimetres.
        /// </summary>
        internal static double GetDoubleValueInMM(Bentley.ECObjects.Instance.IECInstance instance, string propName)
        {
            if ((null == propName) || ("" == propName))
            {
                return 0.0;
            }
            double value = 0.0;
            Plant.CommonTools.UnitUtility.GetDoubleValueInMM(instance, propName, ref value);
            return value;
        }
        /// <summary>
        /// Uses the same pattern, with the value produced in UORs.
        /// </summary>
        internal static double GetDoubleValueInUors(Bentley.ECObjects.Instance.IECInstance instance, string propName)
        {
            if ((null == propName) || ("" == propName))
            {
                return 0.0;
            }
            double value = 0.0;
            Plant.CommonTools.UnitUtility.GetDoubleValueInUors(instance, propName, ref value);
            return value;
        }
        /// <summary>
        /// Maps a discipline name to BMdDiscipline by lower-casing it and comparing it with fixed
        /// names, so "Piping" and "PIPING" both give Piping. Any name that matches none, including
        /// "", falls back to HVAC. The input is lower-cased with no null check.
        /// </summary>
        internal static Bentley.Building.Mechanical.Components.BMdDiscipline GetDiscipline(string discipline)
        {
            Bentley.Building.Mechanical.Components.BMdDiscipline discType;
            string lowerCaseDiscipline = discipline.ToLower();

            // This default is what unknown names return, so the explicit "hvac" branch below gives
            // the same result.
            discType = Bentley.Building.Mechanical.Components.BMdDiscipline.HVAC;
            if ("hvac" == lowerCaseDiscipline)
                discType = Bentley.Building.Mechanical.Components.BMdDiscipline.HVAC;
            else if ("plumbing" == lowerCaseDiscipline)
                discType = Bentley.Building.Mechanical.Components.BMdDiscipline.Plumbing;
            else if ("electrical" == lowerCaseDiscipline)
                discType = Bentley.Building.Mechanical.Components.BMdDiscipline.Electrical;
            else if ("piping" == lowerCaseDiscipline)
                discType = Bentley.Building.Mechanical.Components.BMdDiscipline.Piping;
            else if ("support" == lowerCaseDiscipline)
                discType = Bentley.Building.Mechanical.Components.BMdDiscipline.Support;
            else if ("equipment" == lowerCaseDiscipline)
                discType = Bentley.Building.Mechanical.Components.BMdDiscipline.Equipment;
            else if ("cabletray" == lowerCaseDiscipline)
                discType = Bentley.Building.Mechanical.Components.BMdDiscipline.CableTray;
            else if ("instrument" == lowerCaseDiscipline)
                discType = Bentley.Building.Mechanical.Components.BMdDiscipline.Instrument;

            return discType;
        }

        /// <summary>
        /// Computes the depth as mainRadius minus sqrt(|mainRadius² − branchRadius²|). Example:
        /// main 5 and branch 3 give 5 − sqrt(25 − 9) = 5 − 4 = 1. With equal radii the result is
        /// the full main radius. Because of the Abs, a branch larger than the main still yields a
        /// real root: main 3 and branch 5 give 3 − 4 = −1.
        /// </summary>
        internal static double GetSaddleDepth(double mainRadius, double branchRadius)
        {
            return mainRadius - Math.Sqrt(Math.Abs(pow(mainRadius, 2) - pow(branchRadius, 2)));
        }
        /// <summary>
        /// Copies one property from source to dest as a string and returns StatusSuccess. It
        /// returns StatusPropertyNotFound when the name is empty, either side does not resolve,
        /// dest is read-only, or the source value is null, so a null source value never overwrites
        /// dest.
        /// </summary>
        internal static int CopyStringValue(Bentley.ECObjects.Instance.IECInstance dest, Bentley.ECObjects.Instance.IECInstance source, string propName)
        {
            if ((null == propName) || ("" == propName))
            {
                return StatusPropertyNotFound;
            }
            Bentley.ECObjects.Instance.IECPropertyValue sourcePropValue = source.FindPropertyValue(propName, true, false, false);
            Bentley.ECObjects.Instance.IECPropertyValue destPropValue = dest.FindPropertyValue(propName, true, false, false);
            if ((null != sourcePropValue) && (null != destPropValue) && (!destPropValue.IsReadOnly) && (!sourcePropValue.IsNull))
            {
                destPropValue.StringValue = sourcePropValue.StringValue;
                return StatusSuccess;
            }
            return StatusPropertyNotFound;
        }

        /// <summary>
        /// Returns the property's string form, or "" when the property does not resolve or holds
        /// null, so callers cannot tell a missing property from an empty one. Unlike the setters,
        /// it has no empty-name guard before GetPropertyValue.
        /// </summary>
        internal static string GetStringValue(Bentley.ECObjects.Instance.IECInstance instance, string propName)
        {
            Bentley.ECObjects.Instance.IECPropertyValue propValue = instance.GetPropertyValue(propName);
            
            if ((null != propValue) && (!propValue.IsNull))
            {
                return propValue.StringValue;
            }
            return "";
        }
        /// <summary>
        /// Same contract as SetStringValue, but it writes IntValue and looks the property up with
        /// GetPropertyValue rather than FindPropertyValue.
        /// </summary>
        internal static int SetIntValue(Bentley.ECObjects.Instance.IECInstance instance, string propName, int value)
        {
            if ((null == propName) || ("" == propName))
            {
                return StatusPropertyNotFound;
            }
            Bentley.ECObjects.Instance.IECPropertyValue propValue = instance.GetPropertyValue(propName);
            if ((null != propValue) && (!propValue.IsReadOnly))
            {
                propValue.IntValue = value;
                return StatusSuccess;
            }
            return StatusPropertyNotFound;
        }
        /// <summary>
        /// Puts the saved original point back on the object when OriginalPointSaved is set, and
        /// then clears the flag so a second call does nothing. Closest selects the end: 0 passes
        /// the point as the first argument of SetLinearPoints and 1 as the second. Any other value
        /// passes null for both.
        /// </summary>
        unsafe internal static void RestoreOriginalPoint(Bentley.OpenPlant.Modeler.Api.AutoFittingInfo info)
        {
            if (info.OriginalPointSaved)
            {
                Bentley.DPoint3d* pt1 = info.Closest == 0 ? info.OriginalPt : null;
                Bentley.DPoint3d* pt2 = info.Closest == 1 ? info.OriginalPt : null;
                info.Object.SetLinearPoints(pt1, pt2);
                info.OriginalPointSaved = false;
            }
        }
        /// <summary>
        /// True only for a FluidPort whose end preparation BMECApi reports as flanged or wafered;
        /// null ports and ports of any other type give false.
        /// </summary>
        internal static bool IsFlangedOrWafered(Bentley.Building.Mechanical.Components.Port port)
        {
            if (null == port)
                return false;

            FluidPort fluidPort = port as FluidPort;
            if (null == fluidPort)
                return false;

            BMECApi pECApi = BMECApi.Instance;
            if (!pECApi.IsEndFlanged(fluidPort.EndPreparation) && !pECApi.IsEndWafered(fluidPort.EndPreparation))
                return false;
            return true;
        }
        /// <summary>
        /// Finds the port of info.Object closest to info.Point and applies the port overload to it,
        /// so a missing port yields false.
        /// </summary>
        unsafe internal static bool IsFlangedOrWafered(Bentley.OpenPlant.Modeler.Api.AutoFittingInfo info)
        {
            Bentley.Building.Mechanical.Components.Port port = info.Object.FindClosestPort(info.Point);
            return IsFlangedOrWafered(port);
        }
        /// <summary>
        /// Returns the first result in list order that is an auto-fitting and of Flange type, or
        /// null when none is. The list itself must not be null.
        /// </summary>
        internal static Bentley.OpenPlant.Modeler.Api.AutoFittingResult FindFlangeResult(List<Bentley.OpenPlant.Modeler.Api.AutoFittingResult> resultList)
        {
            foreach (var item in resultList)
            {
                if ((true == item.IsAutoFitting) && (BMdAutoFittingResult.Flange == item.AutoFittingResultType))
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Builds a new list with the first result kept in place and the next three reversed: input
        /// [A, B, C, D] gives [A, D, C, B]. The input must hold at least four items, and items
        /// after the fourth are dropped.
        /// </summary>
        internal static List<Bentley.OpenPlant.Modeler.Api.AutoFittingResult> ReorderResults(List<Bentley.OpenPlant.Modeler.Api.AutoFittingResult> resultList)
        {
            List<Bentley.OpenPlant.Modeler.Api.AutoFittingResult> copyList = new List<AutoFittingResult>();
            copyList.Add(resultList[0]);
            copyList.Add(resultList[3]);
            copyList.Add(resultList[2]);
            copyList.Add(resultList[1]);
            return copyList;
        }

        /// <summary>
        /// Scans every relationship instance on inst1 whose class name equals relClass's name.
        /// Forward compares inst2's InstanceId with the relationship's Target; any other direction
        /// compares it with the Source. Classes are matched by name only, and the loop continues
        /// after a match, so the result is true if any relationship matches.
        /// </summary>
        internal static bool IsRelated(Bentley.ECObjects.Instance.IECInstance inst1, Bentley.ECObjects.Instance.IECInstance inst2, Bentley.ECObjects.Schema.IECClass relClass, Bentley.ECObjects.Instance.RelatedInstanceDirection dir)
        {
            bool result = false;

            foreach(Bentley.ECObjects.Instance.IECRelationshipInstance relInst in inst1.GetRelationshipInstances())
            {
                if (relInst.ClassDefinition.Name == relClass.Name)
                {
                    if (dir == Bentley.ECObjects.Instance.RelatedInstanceDirection.Forward)
                    {
                        if (inst2.InstanceId == relInst.Target.InstanceId)
                        {
                            result = true;
                        }
                    }
                    else
                    {
                        if (inst2.InstanceId == relInst.Source.InstanceId)
                        {
                            result = true;
                        }
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// Creates a relationship instance of the named class from source to target, adds it to
        /// changeSet and marks it new. It returns false when any argument is null, the schema is
        /// unavailable, the name is not a relationship class, or the created instance is not a
        /// relationship instance.
        /// </summary>
        internal static bool CreateRelationship(
            Bentley.EC.Persistence.ChangeSet changeSet,
            Bentley.ECObjects.Instance.IECInstance source,
            Bentley.ECObjects.Instance.IECInstance target,
            string relationshipName)
        {
            if ((null != changeSet) && (null != source) && (null != target))
            {
                BMECApi pECApi = BMECApi.Instance;
                Bentley.ECObjects.Schema.IECSchema schema = BMECInstanceManager.Instance.Schema;
                if (null == schema)
                    return false;

                Bentley.ECObjects.Schema.IECRelationshipClass ecRelClass = schema.GetClass(relationshipName) as Bentley.ECObjects.Schema.IECRelationshipClass;
                if (null == ecRelClass)
                    return false;

                IECRelationshipInstance relInst = ecRelClass.CreateInstance() as IECRelationshipInstance;
                if (null == relInst)
                    return false;

                relInst.Target = target;
                relInst.Source = source;

                changeSet.Add(relInst);
                changeSet.MarkNew(relInst);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Links a joint to a target with a new relationship instance of the named class. Both
        /// instances are first replaced by their fully loaded forms, the joint's loaded with the
        /// extra argument 2, and the relationship is added to both relationship collections.
        /// Calculated properties on the target are reset, the relationship is marked new, and both
        /// loaded instances are marked modified in changeSet. The instances added to changeSet are
        /// the loaded copies, not the references the caller passed in.
        /// </summary>
        internal static bool CreateJointRelationship(
            Bentley.EC.Persistence.ChangeSet changeSet,
            Bentley.ECObjects.Instance.IECInstance jointInstance,
            Bentley.ECObjects.Instance.IECInstance targetInstance,
            string relationshipName
            )
        {
            if ((null != changeSet) && (null != targetInstance) && (null != jointInstance))
            {
                BMECApi pECApi = BMECApi.Instance;
                Bentley.ECObjects.Schema.IECSchema schema = BMECInstanceManager.Instance.Schema;
                if (null == schema)
                    return false;

                Bentley.ECObjects.Schema.IECRelationshipClass ecRelClass = schema.GetClass(relationshipName) as Bentley.ECObjects.Schema.IECRelationshipClass;
                Bentley.ECObjects.Instance.IECRelationshipInstance relInst = ecRelClass.CreateInstance() as IECRelationshipInstance;
                if (null == relInst)
                    return false;

                // Reassigning the parameters matters: every later step, including the ChangeSet
                // entries, works on the returned instances.
                targetInstance = pECApi.FindAllInformationOnInstance(targetInstance);
                jointInstance = pECApi.FindAllInformationOnInstance(jointInstance, 2);
                relInst.Target = targetInstance;
                relInst.Source = jointInstance;
                targetInstance.GetRelationshipInstances().Add(relInst);
                jointInstance.GetRelationshipInstances().Add(relInst);

                // Every calculated property on the target is set to NotCalculatedYet and its
                // stored value is cleared, so no value computed before the new relationship
                // existed is kept.
                foreach (Bentley.ECObjects.Instance.IECPropertyValue val in targetInstance)
                {
                    Bentley.ECObjects.Instance.IECCalculatedPropertyValue cpv = null;
                    if (null != val)
                    {
                        cpv = val as Bentley.ECObjects.Instance.IECCalculatedPropertyValue;
                        if (null != cpv)
                        {
                            cpv.State = Bentley.ECObjects.Schema.CalculatedPropertyState.NotCalculatedYet;
                            val.SetToNull();
                            if (!val.IsNull)
                            {
                                string s = val.StringValue;
                            }
                        }
                    }
                }

                changeSet.Add(relInst);
                changeSet.MarkNew(relInst);

                // The target and joint are both marked modified because their relationship
                // collections changed above.
                changeSet.Add(targetInstance);
                changeSet.MarkModified(targetInstance);

                changeSet.Add(jointInstance);
                changeSet.MarkModified(jointInstance);

                return true;
            }
            return false;
        }
        /// <summary>
        /// Creates a relationship instance with the valve as Source and the operator as Target,
        /// adds it to changeSet and marks it new. It returns false for any null argument, a missing
        /// schema, or a created instance that is not a relationship instance.
        /// </summary>
        internal static bool CreateOperatorRelationship(
            Bentley.EC.Persistence.ChangeSet changeSet,
            Bentley.ECObjects.Instance.IECInstance valveInstance,
            Bentley.ECObjects.Instance.IECInstance operatorInstance,
            string relationshipName
            )
        {
            if ((null != changeSet) && (null != operatorInstance) && (null != valveInstance))
            {
                BMECApi pECApi = BMECApi.Instance;
                Bentley.ECObjects.Schema.IECSchema schema = BMECInstanceManager.Instance.Schema;
                if (null == schema)
                    return false;

                Bentley.ECObjects.Schema.IECRelationshipClass ecRelClass = schema.GetClass(relationshipName) as Bentley.ECObjects.Schema.IECRelationshipClass;
                Bentley.ECObjects.Instance.IECRelationshipInstance relInst = ecRelClass.CreateInstance() as IECRelationshipInstance;

                if (null != relInst)
                {
                    relInst.Target = operatorInstance;
                    relInst.Source = valveInstance;
                    changeSet.Add(relInst);
                    changeSet.MarkNew(relInst);
                    return true;
                }
                return false;
            }
            return false;
        }
        /// <summary>
        /// Ports match only when both are of the same port kind and their sizes are exactly equal
        /// in millimetres. Kinds are tried in a fixed order: fluid and round gas compare the
        /// diameter; tray and non-round gas compare both width and height. A fluid port against a
        /// tray port gives false, and port types other than these four give false. Doubles are
        /// compared with ==, so 50.0 against 50.0000001 does not match.
        /// </summary>
        internal static bool PortsMatch(Bentley.Building.Mechanical.Components.Port port1, Bentley.Building.Mechanical.Components.Port port2)
        {
            if ((null != port1) && (null != port2))
            {
                FluidPort fluid1 = port1 as FluidPort;
                if (null != fluid1)
                {
                    FluidPort fluid2 = port2 as FluidPort;
                    if (null != fluid2)
                    {
                        if (fluid1.DiameterInMM == fluid2.DiameterInMM)
                        {
                            return true;
                        }
                    }
                    return false;
                }

                RoundGasPort gas1 = port1 as RoundGasPort;
                if (null != gas1)
                {
                    RoundGasPort gas2 = port2 as RoundGasPort;
                    if (null != gas2)
                    {
                        if (gas1.DiameterInMM == gas2.DiameterInMM)
                        {
                            return true;
                        }
                    }
                    return false;
                }

                TrayPort tray1 = port1 as TrayPort;
                if (null != tray1)
                {
                    TrayPort tray2 = port2 as TrayPort;
                    if (null != tray2)
                    {
                        if ((tray1.WidthInMM == tray2.WidthInMM) && (tray1.HeightInMM == tray2.HeightInMM))
                        {
                            return true;
                        }
                    }
                    return false;
                }

                NonRoundGasPort ductPort1 = port1 as NonRoundGasPort;
                if (null != ductPort1)
                {
                    NonRoundGasPort ductPort2 = port2 as NonRoundGasPort;
                    if (null != ductPort2)
                    {
                        if ((ductPort1.WidthInMM == ductPort2.WidthInMM) && (ductPort1.HeightInMM == ductPort2.HeightInMM))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Runs the native destructor on d, then calls delete on it only when bit 0 of A_0 is set.
        /// It returns d in both cases, so a caller that passes the bit must not touch the memory
        /// afterwards.
        /// </summary>
        unsafe internal static void* DeleteEditElementHandle(Bentley.DgnPlatform.EditElementHandle* d, uint A_0)
        {
            Module1.DestructEditElementHandle(((EditElementHandle*)d));
            if ((A_0 & 1) != 0)
                Module1.delete(((EditElementHandle*)d), 48);
            return ((void*)d);
        }
        /// <summary>
        /// Copies a fixed list of nozzle properties from srcNozzle to nozzle as strings.
        /// GetPropertyValue results are used with no null check, so every listed name must resolve
        /// on both instances. Values are copied by string form, so each property takes the source
        /// text as is.
        /// </summary>
        internal static void CopyNozzleProperties(Bentley.ECObjects.Instance.IECInstance nozzle, Bentley.ECObjects.Instance.IECInstance srcNozzle)
        {
            string[] propNames = new string[]
            {
                "NUMBER",
                "TYPE_FOR_DATUM",
                "DATUM",
                "PARAM_A",
                "PARAM_B",
                "PARAM_C",
                "PARAM_D",
                "PARAM_E",
                "PARAM_R",
                "PARAM_T",
                "LENGTH",
                "SERVICE",
                "LINENUMBER",
                "SPECIFICATION",
                "NOMINAL_DIAMETER",
                "INSULATION_THICKNESS"
            };

            foreach (string propName in propNames)
            {
                Bentley.ECObjects.Instance.IECPropertyValue sourcePropValue = srcNozzle.GetPropertyValue(propName);
                nozzle.GetPropertyValue(propName).StringValue = sourcePropValue.StringValue;
            }
        }
        /// <summary>
        /// Looks up a catalogue nozzle that matches the given nozzle's spec and size, copies the
        /// given nozzle's own values onto it, and returns it. It returns null when a needed
        /// property is missing, when both length and projection are under 0.01, or when the query
        /// returns null or nothing. Values that cannot be parsed are reported to the message center
        /// and the exception is rethrown.
        /// </summary>
        internal static IECInstance GetNozzleFromSpec(IECInstance nozzle)
        {
            BMECApi pECApi = BMECApi.Instance;
            BMECInstanceManager pECInstanceMgr = BMECInstanceManager.Instance;
            IECSchema schema = BMECInstanceManager.GetApplicationSchema();
            ECInstanceList instList = new ECInstanceList();
            if (null != nozzle)
            {
                nozzle.GetPropertyValue("LENGTH");
                Bentley.ECObjects.Instance.IECPropertyValue specProp = nozzle.GetPropertyValue("SPECIFICATION");
                Bentley.ECObjects.Instance.IECPropertyValue sizeProp = nozzle.GetPropertyValue("NOMINAL_DIAMETER");
                Bentley.ECObjects.Instance.IECPropertyValue numberProp = nozzle.GetPropertyValue("NUMBER");
                Bentley.ECObjects.Instance.IECPropertyValue lengthProp = nozzle.GetPropertyValue("LENGTH");
                Bentley.ECObjects.Instance.IECPropertyValue projectionProp = nozzle.GetPropertyValue("PROJECTION");
                double length = 0.0;
                double projection = 0.0;

                if ((null != lengthProp) && (lengthProp.StringValue != ""))
                {
                    string lengthValue = lengthProp.StringValue;
                    try
                    {
                        length = Math.Abs(Convert.ToDouble(lengthValue));
                    }
                    catch (Exception exc)
                    {
                        pECApi.SendToMessageCenter(OutputMessagePriority.Error, exc.Message);
                        pECApi.SendToMessageCenter(OutputMessagePriority.Error, exc.StackTrace);
                        throw;
                    }
                }

                if ((null != projectionProp) && (projectionProp.StringValue != ""))
                {
                    string projectionValue = projectionProp.StringValue;
                    try
                    {
                        projection = Math.Abs(Convert.ToDouble(projectionValue));
                    }
                    catch (Exception exc)
                    {
                        pECApi.SendToMessageCenter(OutputMessagePriority.Error, exc.Message);
                        pECApi.SendToMessageCenter(OutputMessagePriority.Error, exc.StackTrace);
                        throw;
                    }
                }

                // A nozzle needs a usable extent: length "0.005" with an empty projection gives
                // null, and length 0 with projection 150 passes.
                if ((null == specProp) || (null == sizeProp) || (null == numberProp) || ((length < 0.01) && (projection < 0.01)))
                    return null;

                double size;
                string specName;
                Bentley.ECObjects.Instance.IECPropertyValue datumTypeProp = nozzle.GetPropertyValue("TYPE_FOR_DATUM");
                // For datum type "Lugs", the nominal size and spec name are replaced with fixed
                // values; otherwise NOMINAL_DIAMETER is parsed outside any try block, so a bad
                // size text throws straight to the caller.
                if ((null != datumTypeProp) && (datumTypeProp.StringValue == "Lugs"))
                {
                    size = 10.0;
                    specName = "Ductile";
                }
                else
                {
                    size = Convert.ToDouble(sizeProp.StringValue);
                    specName = specProp.StringValue;
                }

                Bentley.ECObjects.Instance.IECPropertyValue nozzleNumberProp = nozzle.GetPropertyValue("NUMBER");
                // The query description is the NOZZLE class's display label followed by a space
                // and the nozzle number.
                string description = schema["NOZZLE"].DisplayLabel + " " + nozzleNumberProp.StringValue;
                instList = pECApi.RunSpecQuery(schema["NOZZLE"], size, specName, true, false, description, null);
            }

            // When nozzle is null, no query runs and instList stays the empty list created above,
            // so the method ends in the no-item warning below.
            if (null == instList)
                return null;

            if (0 == instList.Count)
            {
                pECApi.SendToMessageCenter(OutputMessagePriority.Warning, pECApi.GetLocalizedString("No_item_found_with_the_current_values"));
                return null;
            }

            // The copy goes from the caller's nozzle onto the spec result, so the returned
            // instance keeps the caller's number, datum and parameter values.
            CopyNozzleProperties(instList[0], nozzle);
            return instList[0];
        }
        /// <summary>
        /// Sets jr to true when looking up the config variable OPM_FIND_ALL_INFO_OLD_IMPL returns a
        /// non-null, non-empty string, and to false otherwise. It must be called again to pick up a
        /// later change to the variable.
        /// </summary>
        internal static void ReadFindAllInfoSetting()
        {
            BMECApi pECApi = BMECApi.Instance;
            BMECInstanceManager pECInstanceMgr = BMECInstanceManager.Instance;
            jr = !string.IsNullOrEmpty(BMECInstanceManager.FindConfigVariableName("OPM_FIND_ALL_INFO_OLD_IMPL"));
        }
        /// <summary>
        /// Wraps the element descriptor pointed to by pEDP in an ElementHolder and applies the
        /// model symbology that SymbologyTypeLookup gives for type, using bmECObject. It then
        /// writes the holder's descriptor back through pEDP. The caller's descriptor pointer can
        /// therefore be replaced, so the caller must reread *pEDP rather than keep an earlier copy.
        /// </summary>
        unsafe internal static void ApplyModelSymbology(Bentley.DgnPlatform.MSElementDescr** pEDP, BMECObject bmECObject, BMSymbolBasisType type)
        {
            ElementHolder holder = new ElementHolder(*((Int64*)pEDP));
            BMECApi pECApi = BMECApi.Instance;
            BMECApi.SetElementSymbology(holder, SymbologyTypeLookup.GetModelSymbology(type), bmECObject);
            *((Int64*)pEDP) = holder.GetElementDescr(true);
        }
    }
    #endregion
}
