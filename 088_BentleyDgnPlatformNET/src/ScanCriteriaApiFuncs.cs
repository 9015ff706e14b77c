/*
 * Declares the MstnPlatformDotNetNative entry points used by the ScanCriteria wrapper. Scr_ctor
 * creates the native criteria, and each setter then takes that pointer as scTarget and adds one
 * filter: model reference, model sections, properties, element types, class, drawn-elements flag
 * or priority range.
 */
using System;

using System.Runtime.InteropServices;
using System.Security;
using Microsoft.Win32.SafeHandles;


using Bentley.Exceptions;

using Bentley.GeometryNET;
using Bentley.GeometryNET.Common;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET
{
#pragma warning disable 1591

    #region

/*=================================================================================**//**
* Native functions used by ScanCriteria.
+===============+===============+===============+===============+===============+======*/
internal unsafe class ScanCriteriaApiFuncs
    {
    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern Bentley.DgnPlatform.ScanCriteria* Scr_ctor();     

    /// <summary>
    /// Only this setter reports a StatusInt; ScanCriteria.SetModelRef builds the pointer with
    /// GetNativeDgnModelRefP(modelRef, true) and returns this status unchanged.
    /// </summary>
    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern StatusInt Scr_SetModelRef (Bentley.DgnPlatform.ScanCriteria* scTarget, Bentley.DgnPlatform.DgnModelRef* modelRef); 

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void Scr_SetModelSections (Bentley.DgnPlatform.ScanCriteria* scTarget, DgnModelSections sections);

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void Scr_SetPropertiesTest (Bentley.DgnPlatform.ScanCriteria* scTarget, UInt16 propertiesValue, UInt16 propertiesMask);

    /// <summary>
    /// ScanCriteria.SetElementTypeTest passes the BitMask bits and (capacity + 15) &gt;&gt; 4 as
    /// noctets, so a capacity of 20 gives 35 &gt;&gt; 4 = 2, and a null mask gives null and 0.
    /// </summary>
    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void Scr_SetElementTypeTest (Bentley.DgnPlatform.ScanCriteria* scTarget, void* elementTypeMask, int noctets);

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void Scr_SetClassTest (Bentley.DgnPlatform.ScanCriteria* scTarget, int classMask);

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void Scr_SetDrawnElements (Bentley.DgnPlatform.ScanCriteria* scTarget);

    /// <summary>
    /// Both limits are unsigned 32-bit values, matching the UInt32 arguments of
    /// ScanCriteria.SetPriorityTest.
    /// </summary>
    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void Scr_SetPriorityTest (Bentley.DgnPlatform.ScanCriteria* scTarget, UInt32 minPriority, UInt32 maxPriority);
    }

#pragma warning restore 1591
    #endregion

}
