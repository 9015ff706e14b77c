/*
 * Static entry points that native code calls to reach managed objects and the managed event layer.
 * One group keeps the 64-bit value of a GCHandle in a native slot: Allocate writes it, Replace
 * swaps the target, Resolve reads it back as a typed managed object, and Free releases it and
 * zeroes the slot. A second group tears down native blocks: each runs a cleanup routine on the
 * block and, when bit 0 of a flags argument is set, releases a fixed number of bytes. The rest are
 * listener callbacks. They wrap raw native pointers in new managed wrapper objects and pass them
 * to static manager classes that raise the managed events.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;

    internal partial class Module1
        {
        /// <summary>
        /// Forwards a native rule-set notification to DisplayRulesManager. The state is fixed at
        /// Modified, so every change arriving here is reported as a modification. The rule-set
        /// pointer is passed on raw, without a managed wrapper.
        /// </summary>
        internal unsafe static void OnDisplayRuleSetChanged (Bentley.DgnPlatformNET.DisplayRuleSetEventHandler*  pThis, Bentley.DgnPlatform.DisplayRuleSet* ruleSet)  
            { Bentley.DgnPlatformNET.DisplayRulesManager.NotifyDisplayRuleSetChanged(Bentley.DgnPlatformNET.DisplayRuleSetChangedState.Modified, ruleSet); }
        /// <summary>
        /// Tears a native block down in two steps: emd runs on it, then its 8 bytes are released
        /// only when bit 0 of __flags is set. For example, __flags 1 gives cleanup plus release,
        /// while __flags 0 or 2 gives cleanup only and the memory stays with the caller. The
        /// incoming address is returned in both cases.
        /// </summary>
        internal static unsafe void*
        DestroyRefHolder (Bentley.NativeBlock003* ptr, uint __flags)
            {
            // Cleanup runs before the release test so the block's contents are handled while its
            // memory is still valid.
            emd (ptr);
            // Only the lowest bit is tested. Any other bits set in __flags have no effect here.
            if (0 != (__flags & 1))
                delete ((void*)ptr, 8ul);
            return ptr;
            }
        /// <summary>
        /// Same two-step teardown as DestroyRefHolder, with emy as the cleanup routine and an
        /// 8-byte release under bit 0 of __flags.
        /// </summary>
        internal static unsafe void*
        DestroyValueHolder (Bentley.NativeBlock028* ptr, uint __flags)
            {
            emy (ptr);
            if (0 != (__flags & 1))
                delete ((void*)ptr, 8ul);
            return ptr;
            }
        /// <summary>
        /// Turns the 64-bit value stored in the slot back into the IDgnECInstance its GCHandle
        /// refers to. The slot must hold a live handle value. A zeroed slot, as left by a Free
        /// method, makes the conversion to GCHandle throw InvalidOperationException, and a target
        /// of another type makes the cast throw InvalidCastException.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        internal static unsafe Bentley.DgnPlatformNET.DgnEC.IDgnECInstance
        ResolveEcInstance (DgnECInstanceHandle* nativeVal)
            {
            // Reading through Int64 treats the slot as 8 bytes wide, the width of the handle value
            // written into it.
            IntPtr hptrInstance = new System.IntPtr (*(System.Int64*)nativeVal);
            System.Runtime.InteropServices.GCHandle hInstance = (System.Runtime.InteropServices.GCHandle)hptrInstance;
            // Reading Target leaves the handle allocated, so the object stays reachable until the
            // matching Free call on this slot.
            return ((Bentley.DgnPlatformNET.DgnEC.IDgnECInstance)(hInstance.Target));
            }
        /// <summary>
        /// Same body as ResolveEcInstance: for the same slot, both return the same object under the
        /// same preconditions.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        internal static unsafe Bentley.DgnPlatformNET.DgnEC.IDgnECInstance
        ResolveEcInstanceHandle (DgnECInstanceHandle* nativeVal)
            {
            IntPtr hptrInstance = new System.IntPtr (*(System.Int64*)nativeVal);
            System.Runtime.InteropServices.GCHandle hInstance = (System.Runtime.InteropServices.GCHandle)hptrInstance;
            return ((Bentley.DgnPlatformNET.DgnEC.IDgnECInstance)(hInstance.Target));
            }
        /// <summary>
        /// Ignores the collector pointer and returns ElementProperties.Color, so the answer never
        /// depends on the instance.
        /// </summary>
        internal static unsafe Bentley.DgnPlatform.ElementProperties GetElementPropertiesDefault (ColorPropertyCollector* ptr)
            { return Bentley.DgnPlatform.ElementProperties.Color; }
        /// <summary>
        /// MarshalAs U1 makes the bool cross to native code as a single byte: 1 for true, 0 for
        /// false.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        internal static bool TryGetStringValue (ref string outValue, Bentley.ECObjects.Instance.IECStructValue colorStruct, string accessString)
            {
            // Looks the struct member up by its access string. The result can be null, which the
            // next test handles.
            Bentley.ECObjects.Instance.IECPropertyValue pVal = colorStruct[accessString];
            // A null result and a value flagged IsNull both count as absent. The method then
            // returns false and leaves outValue holding what the caller put in, so a preset
            // default survives.
            if (null != pVal && !pVal.IsNull)
                { outValue = pVal.StringValue; return true; }
            return false;
            }
        /// <summary>
        /// Integer twin of TryGetStringValue with the same absent rules. Only on success does
        /// outValue receive IntValue.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        internal static bool TryGetIntValue (ref int outValue, Bentley.ECObjects.Instance.IECStructValue colorStruct, string accessString)
            {
            Bentley.ECObjects.Instance.IECPropertyValue pVal = colorStruct[accessString];
            if (null != pVal && !pVal.IsNull)
                { outValue = pVal.IntValue; return true; }
            return false;
            }
        /// <summary>
        /// Resolves the ElementFactoryDelegate held by the slot. A zeroed slot or a target of
        /// another type throws, as in ResolveEcInstance.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        internal static unsafe Bentley.DgnPlatformNET.Elements.ElementFactoryDelegate
        ResolveElementFactory (ElementFactoryHandle* nativeVal)
            {
            IntPtr hptrInstance = new System.IntPtr (*(System.Int64*)nativeVal);
            System.Runtime.InteropServices.GCHandle hInstance = (System.Runtime.InteropServices.GCHandle)hptrInstance;
            return ((Bentley.DgnPlatformNET.Elements.ElementFactoryDelegate)(hInstance.Target));
            }
        /// <summary>
        /// Frees the GCHandle behind the slot, then writes 0 into the slot. Afterwards the handle
        /// no longer keeps the delegate alive, and a Resolve on this slot throws instead of
        /// returning a stale object. DebuggerStepThrough makes the debugger step over the method.
        /// </summary>
        [System.Security.SecurityCritical]
        [System.Diagnostics.DebuggerStepThrough]
        internal static unsafe void
        FreeElementFactoryHandle (ElementFactoryHandle* nativeVal)
            {
            IntPtr hptrInstance = new System.IntPtr (*(System.Int64*)nativeVal);
            System.Runtime.InteropServices.GCHandle hInstance = (System.Runtime.InteropServices.GCHandle)hptrInstance;
            // The free must come before zeroing, because the handle value read from the slot is
            // what gets freed. A second Free on the zeroed slot throws at the conversion above
            // instead of freeing twice.
            hInstance.Free();
            (*(System.Int64*)nativeVal) = 0;
            }
        /// <summary>
        /// Resolves the managed Element whose handle value the ElementHandleRef slot holds. Same
        /// preconditions as the other Resolve methods.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        internal static unsafe Bentley.DgnPlatformNET.Elements.Element
        ResolveElement (ElementHandleRef* nativeVal)
            {
            IntPtr hptrInstance = new System.IntPtr (*(System.Int64*)nativeVal);
            System.Runtime.InteropServices.GCHandle hInstance = (System.Runtime.InteropServices.GCHandle)hptrInstance;
            return ((Bentley.DgnPlatformNET.Elements.Element)(hInstance.Target));
            }
        /// <summary>
        /// Releases the Element handle and zeroes the slot, in the same free-then-zero order as
        /// FreeElementFactoryHandle.
        /// </summary>
        [System.Security.SecurityCritical]
        [System.Diagnostics.DebuggerStepThrough]
        internal static unsafe void
        FreeElementHandle (ElementHandleRef* nativeVal)
            {
            IntPtr hptrInstance = new System.IntPtr (*(System.Int64*)nativeVal);
            System.Runtime.InteropServices.GCHandle hInstance = (System.Runtime.InteropServices.GCHandle)hptrInstance;
            hInstance.Free();
            (*(System.Int64*)nativeVal) = 0;
            }
        /// <summary>
        /// Returns a null model reference whatever EditPropertiesImpl instance is passed.
        /// </summary>
        internal static unsafe Bentley.DgnPlatform.DgnModelRef*
        GetNullDgnModelRef (Bentley.DgnPlatformNET.EditPropertiesImpl* ptr)
            { return null; }
        /// <summary>
        /// Resolves the EditProperties object behind the slot. A zeroed slot throws
        /// InvalidOperationException at the conversion.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        internal static unsafe  Bentley.DgnPlatformNET.EditProperties
        ResolveEditProperties (EditPropertiesHandle* nativeVal)
            {
            IntPtr hptrInstance = new System.IntPtr (*(System.Int64*)nativeVal);
            System.Runtime.InteropServices.GCHandle hInstance = (System.Runtime.InteropServices.GCHandle)hptrInstance;
            return ((Bentley.DgnPlatformNET.EditProperties)(hInstance.Target));
            }
        /// <summary>
        /// Frees the EditProperties handle, then zeroes the slot so later resolves fail instead of
        /// reading a freed handle.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        [System.Security.SecurityCritical]
        internal static unsafe void
        FreeEditPropertiesHandle (EditPropertiesHandle* nativeVal)
            {
            IntPtr hptrInstance = new System.IntPtr (*(System.Int64*)nativeVal);
            System.Runtime.InteropServices.GCHandle hInstance = (System.Runtime.InteropServices.GCHandle)hptrInstance;
            hInstance.Free();
            (*(System.Int64*)nativeVal) = 0;
            }
        /// <summary>
        /// Resolves the QueryProperties object behind the slot. The cast fails if the handle
        /// targets any other type.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        internal static unsafe  Bentley.DgnPlatformNET.QueryProperties
        ResolveQueryProperties (QueryPropertiesHandle* nativeVal)
            {
            IntPtr hptrInstance = new System.IntPtr (*(System.Int64*)nativeVal);
            System.Runtime.InteropServices.GCHandle hInstance = (System.Runtime.InteropServices.GCHandle)hptrInstance;
            return ((Bentley.DgnPlatformNET.QueryProperties)(hInstance.Target));
            }
        /// <summary>
        /// Frees the QueryProperties handle and zeroes its slot. Call it once per allocated handle.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        [System.Security.SecurityCritical]
        internal static unsafe void
        FreeQueryPropertiesHandle (QueryPropertiesHandle* nativeVal)
            {
            IntPtr hptrInstance = new System.IntPtr (*(System.Int64*)nativeVal);
            System.Runtime.InteropServices.GCHandle hInstance = (System.Runtime.InteropServices.GCHandle)hptrInstance;
            hInstance.Free();
            (*(System.Int64*)nativeVal) = 0;
            }
        /// <summary>
        /// Same body as ResolveQueryProperties, so both return the same object for one slot.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        internal static unsafe  Bentley.DgnPlatformNET.QueryProperties
        ResolveQueryPropertiesAlt (QueryPropertiesHandle* nativeVal)
            {
            IntPtr hptrInstance = new System.IntPtr (*(System.Int64*)nativeVal);
            System.Runtime.InteropServices.GCHandle hInstance = (System.Runtime.InteropServices.GCHandle)hptrInstance;
            return ((Bentley.DgnPlatformNET.QueryProperties)(hInstance.Target));
            }
        /// <summary>
        /// Teardown for a collection block: dqu runs first, and 8 bytes are released only under bit
        /// 0 of __flags.
        /// </summary>
        internal static unsafe void*
        DestroyCollectionBase (Bentley.NativeCollectionBase* ptr, uint __flags)
            {
            dqu (ptr);
            if (0 != (__flags & 1))
                delete ((void*)ptr, 8ul);
            return ptr;
            }
        /// <summary>
        /// Passes the context, viewed as RefCountedBase, to ewt. ReleaseECTypeAdapterContext below
        /// does the same for the other context type, so both contexts share one release path.
        /// </summary>
        internal static unsafe void
        ReleaseDgnECTypeAdapterContext (Bentley.DgnPlatform.IDgnECTypeAdapterContext* ptr) { ewt ((Bentley.RefCountedBase*)ptr); }
        internal static unsafe void
        ReleaseECTypeAdapterContext (Bentley.ECN.IECTypeAdapterContext* ptr) { ewt ((Bentley.RefCountedBase*)ptr); }
        /// <summary>
        /// Resolves the ECStandardTypeConverter behind the slot, with the same zero-slot and cast
        /// rules as the other Resolve methods.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        internal static unsafe ECStandardTypeConverter
        ResolveStandardTypeConverter (StandardTypeConverterHandle* nativeVal)
            {
            IntPtr hptrInstance = new System.IntPtr (*(System.Int64*)nativeVal);
            System.Runtime.InteropServices.GCHandle hInstance = (System.Runtime.InteropServices.GCHandle)hptrInstance;
            return ((ECStandardTypeConverter)(hInstance.Target));
            }
        /// <summary>
        /// Frees the converter's handle and zeroes the slot. The converter is no longer kept alive
        /// through this slot.
        /// </summary>
        [System.Security.SecurityCritical]
        [System.Diagnostics.DebuggerStepThrough]
        internal static unsafe void
        FreeConverterHandle (StandardTypeConverterHandle* nativeVal)
            {
            IntPtr hptrInstance = new System.IntPtr (*(System.Int64*)nativeVal);
            System.Runtime.InteropServices.GCHandle hInstance = (System.Runtime.InteropServices.GCHandle)hptrInstance;
            hInstance.Free();
            (*(System.Int64*)nativeVal) = 0;
            }
        /// <summary>
        /// Passes the UnitSpec to dbo viewed as a WString pointer, so dbo works on the start of the
        /// spec's memory. No memory is released here.
        /// </summary>
        internal static unsafe void
        DisposeUnitSpec (Bentley.ECN.UnitSpec* ptr) { dbo ((Bentley.WString*)ptr); }
        /// <summary>
        /// Teardown with fdw as the cleanup routine and an 8-byte release under bit 0 of __flags.
        /// </summary>
        internal static unsafe void*
        DestroyRevisionBase (Bentley.NativeBlock122* ptr, uint __flags)
            {
            fdw (ptr);
            if (0 != (__flags & 1))
                delete ((void*)ptr, 8ul);
            return ptr;
            }
        /// <summary>
        /// Hands the block to fff under another pointer type. There is no flags argument and no
        /// release.
        /// </summary>
        internal static unsafe void
        DisposeWStringBase (Bentley.NativeBlock8Part13* ptr) { fff ((Bentley.NativeBlock096*)ptr); }
        /// <summary>
        /// Routes a native report-node event to the shared ECReportNodeEventRouter.Instance,
        /// passing the event pointer through unchanged.
        /// </summary>
        internal unsafe static void OnEcReportNodeEvent (InteropReportEventListener* pThis, Bentley.DgnPlatform.ECReportNodeEvent * @event) { ECReportNodeEventRouter.Instance.OnECReportNodeEvent(@event); }
        /// <summary>
        /// Teardown for a 24-byte block: fge runs, and the release happens only when bit 0 of
        /// __flags is set.
        /// </summary>
        internal static unsafe void*
        DestroyStdVectorBase (Bentley.StandardCpp.StdBlock24Part38* ptr, uint __flags)
            {
            fge (ptr);
            if (0 != (__flags & 1))
                delete ((void*)ptr, 24ul);
            return ptr;
            }
        /// <summary>
        /// Cleanup runs through dbo on the accessor viewed as a WString. The accessor's 16 bytes
        /// are released only under bit 0 of __flags.
        /// </summary>
        internal static unsafe void*
        DisposeArrayAccessor (Bentley.DgnPlatform.ReportColumnAccessor.ArrayAccessor* ptr, uint __flags)
            {
            dbo ((Bentley.WString*)ptr);
            if (0 != (__flags & 1))
                delete ((void*)ptr, 16ul);
            return ptr;
            }
        /// <summary>
        /// Returns ptr and never reads other, so the result is the first argument whatever the
        /// second holds.
        /// </summary>
        internal static unsafe Bentley.IRefCounted*
        PassThroughRefCounted (Bentley.IRefCounted* ptr, Bentley.IRefCounted* other) { return ptr; }
        /// <summary>
        /// fpt runs on the plane set viewed as a 24-byte std block. The same 24-byte size is
        /// released under bit 0.
        /// </summary>
        internal static unsafe void*
        DestroyClipPlaneSet (Bentley.ConvexClipPlaneSet* ptr, uint __flags)
            {
            fpt ((Bentley.StandardCpp.StdBlock24Part10*)ptr);
            if (0 != (__flags & 1))
                delete ((void*)ptr, 24ul);
            return ptr;
            }
        /// <summary>
        /// Resolves the ConfigurationVariableChangedDelegate kept in the slot. The slot must not
        /// have been freed.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        internal static unsafe Bentley.DgnPlatformNET.ConfigurationVariableChangedDelegate
        ResolveConfigVariableChangedDelegate (ConfigVariableDelegateHandle* nativeVal)
            {
            IntPtr hptrInstance = new System.IntPtr (*(System.Int64*)nativeVal);
            System.Runtime.InteropServices.GCHandle hInstance = (System.Runtime.InteropServices.GCHandle)hptrInstance;
            return ((Bentley.DgnPlatformNET.ConfigurationVariableChangedDelegate)(hInstance.Target));
            }
        /// <summary>
        /// Frees the delegate's handle and zeroes the slot, following the same order as the other
        /// Free methods.
        /// </summary>
        [System.Security.SecurityCritical]
        [System.Diagnostics.DebuggerStepThrough]
        internal static unsafe void
        FreeConfigVariableHandle (ConfigVariableDelegateHandle* nativeVal)
            {
            IntPtr hptrInstance = new System.IntPtr (*(System.Int64*)nativeVal);
            System.Runtime.InteropServices.GCHandle hInstance = (System.Runtime.InteropServices.GCHandle)hptrInstance;
            hInstance.Free();
            (*(System.Int64*)nativeVal) = 0;
            }
        /// <summary>
        /// Reads the 8-byte value stored at ptr and hands that value to dcd, not the address
        /// itself.
        /// </summary>
        internal static unsafe void
        DisposeManagedString (msclr.interop.details.ManagedStringHandle* ptr) { dcd (*(System.Int64*)ptr); }
        /// <summary>
        /// Disposes a DgnECUnit through dbo on its WString view, like DisposeUnitSpec, with no
        /// release.
        /// </summary>
        internal static unsafe void
        DisposeDgnECUnit (Bentley.DgnPlatform.DgnECUnit* ptr) { dbo ((Bentley.WString*)ptr); }
        /// <summary>
        /// Passes the before and after library pointers, the event type and the undo/redo flag
        /// straight to ItemTypeLibrary.RaiseItemTypeLibraryChanged. No wrapping happens here.
        /// </summary>
        internal unsafe static void
        OnItemTypeLibraryChanged (Bentley.DgnPlatformNET.InteropItemTypeLibraryTransactionListener* pThis, Bentley.DgnPlatform.ItemTypeLibrary* before, Bentley.DgnPlatform.ItemTypeLibrary* after, Bentley.DgnPlatform.StyleEventType type, [MarshalAs (UnmanagedType.U1)] bool isUndoRedo)
            { Bentley.DgnPlatformNET.ItemTypeLibrary.RaiseItemTypeLibraryChanged (before, after, type, isUndoRedo); }
        /// <summary>
        /// Teardown with fxb as the cleanup routine and a 64-byte release under bit 0 of __flags.
        /// </summary>
        internal static unsafe void*
        DestroyRevisionInfo (Bentley.DgnPlatform.DgnHistory.RevisionInfo* ptr, uint __flags)
            {
            fxb (ptr);
            if (0 != (__flags & 1))
                delete ((void*)ptr, 64ul);
            return ptr;
            }
        /// <summary>
        /// Teardown with fya as the cleanup routine and a 16-byte release under bit 0 of __flags.
        /// </summary>
        internal static unsafe void*
        DestroyRevisionNumber (Bentley.DgnPlatform.DgnHistory.RevisionNumber* ptr, uint __flags)
            {
            fya (ptr);
            if (0 != (__flags & 1))
                delete ((void*)ptr, 16ul);
            return ptr;
            }
        /// <summary>
        /// Disposes the collection through dko on a NativeDtBase view. The text snippet, text style
        /// and dimension style collections below use the same call.
        /// </summary>
        internal static unsafe void
        DisposeDetailingSymbolStyles (Bentley.DgnPlatform.DetailingSymbolStyleCollection* ptr) { dko ((Bentley.NativeDtBase*)ptr); }
        /// <summary>
        /// Passes the visitor to gjm viewed as a DgnFontVisitor.
        /// </summary>
        internal static unsafe void
        VisitFontVisitor (Bentley.DgnPlatformNET.FontVisitorImpl* ptr) { gjm ((Bentley.DgnPlatform.DgnFontVisitor*)ptr); }
        /// <summary>
        /// Calls DgnPlatformLib.Initialize with no arguments.
        /// </summary>
        internal static void
        InitializeDgnPlatform () { Bentley.DgnPlatformNET.DgnPlatformLib.Initialize (); }
        /// <summary>
        /// Passes the notification admin to gob viewed as an IHostObject.
        /// </summary>
        internal static unsafe void
        NotifyNotificationAdminHost (Bentley.DgnPlatform.DgnPlatformLib.Host.NotificationAdmin* ptr) { gob ((Bentley.DgnPlatform.DgnHost.IHostObject*)ptr); }
        /// <summary>
        /// Resolves the NotificationAdministrator behind the slot. A zeroed slot throws instead of
        /// returning null.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        internal static unsafe Bentley.DgnPlatformNET.NotificationAdministrator
        ResolveNotificationAdministrator (NotificationAdminHandle* nativeVal)
            {
            IntPtr hptrInstance = new System.IntPtr (*(System.Int64*)nativeVal);
            System.Runtime.InteropServices.GCHandle hInstance = (System.Runtime.InteropServices.GCHandle)hptrInstance;
            return ((Bentley.DgnPlatformNET.NotificationAdministrator)(hInstance.Target));
            }
        /// <summary>
        /// Frees the NotificationAdministrator handle, then zeroes the slot.
        /// </summary>
        [System.Security.SecurityCritical]
        [System.Diagnostics.DebuggerStepThrough]
        internal static unsafe void
        FreeNotificationAdminHandle (NotificationAdminHandle* nativeVal)
            {
            IntPtr hptrInstance = new System.IntPtr (*(System.Int64*)nativeVal);
            System.Runtime.InteropServices.GCHandle hInstance = (System.Runtime.InteropServices.GCHandle)hptrInstance;
            hInstance.Free();
            (*(System.Int64*)nativeVal) = 0;
            }
        /// <summary>
        /// Resolves the managed Host behind the slot, with the same preconditions as the other
        /// Resolve methods.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        internal static unsafe Bentley.DgnPlatformNET.Host
        ResolveHost (HostHandle* nativeVal)
            {
            IntPtr hptrInstance = new System.IntPtr (*(System.Int64*)nativeVal);
            System.Runtime.InteropServices.GCHandle hInstance = (System.Runtime.InteropServices.GCHandle)hptrInstance;
            return ((Bentley.DgnPlatformNET.Host)(hInstance.Target));
            }
        /// <summary>
        /// Frees the Host handle and zeroes the slot. After this call the slot must not be resolved
        /// again.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        [System.Security.SecurityCritical]
        internal static unsafe void
        FreeHostHandle (HostHandle* nativeVal)
            {
            IntPtr hptrInstance = new System.IntPtr (*(System.Int64*)nativeVal);
            System.Runtime.InteropServices.GCHandle hInstance = (System.Runtime.InteropServices.GCHandle)hptrInstance;
            hInstance.Free();
            (*(System.Int64*)nativeVal) = 0;
            }
        /// <summary>
        /// Teardown with gol as the cleanup routine and an 8-byte release under bit 0 of __flags.
        /// </summary>
        internal static unsafe void*
        DestroySetBase (Bentley.NativeSetBase* ptr, uint __flags)
            {
            gol (ptr);
            if (0 != (__flags & 1))
                delete ((void*)ptr, 8ul);
            return ptr;
            }
        /// <summary>
        /// Teardown with goo as the cleanup routine and an 8-byte release under bit 0 of __flags.
        /// </summary>
        internal static unsafe void*
        DestroyMapBase (Bentley.NativeMapBase* ptr, uint __flags)
            {
            goo (ptr);
            if (0 != (__flags & 1))
                delete ((void*)ptr, 8ul);
            return ptr;
            }
        /// <summary>
        /// Disposes text snippets through the same dko path as detailing symbol styles.
        /// </summary>
        internal static unsafe void
        DisposeTextSnippets (Bentley.DgnPlatform.DgnTextSnippetCollection* ptr) { dko ((Bentley.NativeDtBase*)ptr); }
        /// <summary>
        /// Disposes text styles through the same dko path, with no release of memory.
        /// </summary>
        internal static unsafe void
        DisposeTextStyles (Bentley.DgnPlatform.TextStyleCollection* ptr) { dko ((Bentley.NativeDtBase*)ptr); }
        /// <summary>
        /// Resolves the DimensionCreateData behind the slot. Between
        /// AllocateDimensionCreateDataHandle and the first Replace, the target is null, so this
        /// returns null instead of throwing.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        internal static unsafe Bentley.DgnPlatformNET.Elements.DimensionCreateData
        ResolveDimensionCreateData (DimensionCreateDataHandle* nativeVal)
            {
            IntPtr hptrInstance = new System.IntPtr (*(System.Int64*)nativeVal);
            System.Runtime.InteropServices.GCHandle hInstance = (System.Runtime.InteropServices.GCHandle)hptrInstance;
            return ((Bentley.DgnPlatformNET.Elements.DimensionCreateData)(hInstance.Target));
            }
        /// <summary>
        /// Sets a new target on the handle already in the slot and returns the same slot pointer.
        /// The slot value itself does not change. A typical order is Allocate, then Replace with a
        /// value, then Resolve, and finally Free.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        [System.Security.SecurityCritical]
        internal static unsafe DimensionCreateDataHandle*
        ReplaceDimensionCreateData (DimensionCreateDataHandle* nativeVal, Bentley.DgnPlatformNET.Elements.DimensionCreateData value)
            {
            IntPtr hptrInstance = new System.IntPtr (*(System.Int64*)nativeVal);
            System.Runtime.InteropServices.GCHandle hInstance = (System.Runtime.InteropServices.GCHandle)hptrInstance;
            // GCHandle is a struct, but setting Target updates the runtime's handle entry, so
            // later Resolve calls on this slot see the new value even though hInstance is a local
            // copy.
            hInstance.Target = value;
            return nativeVal;
            }
        /// <summary>
        /// Frees the DimensionCreateData handle and zeroes the slot, ending the order started by
        /// AllocateDimensionCreateDataHandle.
        /// </summary>
        [System.Security.SecurityCritical]
        [System.Diagnostics.DebuggerStepThrough]
        internal static unsafe void
        FreeDimensionCreateDataHandle (DimensionCreateDataHandle* nativeVal)
            {
            IntPtr hptrInstance = new System.IntPtr (*(System.Int64*)nativeVal);
            System.Runtime.InteropServices.GCHandle hInstance = (System.Runtime.InteropServices.GCHandle)hptrInstance;
            hInstance.Free();
            (*(System.Int64*)nativeVal) = 0;
            }
        /// <summary>
        /// Creates a handle with no target and stores its value in the slot, overwriting whatever
        /// the slot held. The slot pointer is returned for chaining.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        [System.Diagnostics.DebuggerStepThrough]
        internal static unsafe DimensionCreateDataHandle*
        AllocateDimensionCreateDataHandle (DimensionCreateDataHandle* nativeVal)
            {
            // GCHandle.Alloc with one argument makes a Normal handle, so any target later set
            // through Replace is kept alive until Free.
            IntPtr hptrInstance = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc (null);
            (*(System.Int64*)nativeVal) = hptrInstance.ToInt64 ();
            return nativeVal;
            }
        /// <summary>
        /// Disposes dimension styles through the shared dko path.
        /// </summary>
        internal static unsafe void
        DisposeDimStyles (Bentley.DgnPlatform.DimStyleCollection* ptr) { dko ((Bentley.NativeDtBase*)ptr); }
        /// <summary>
        /// Returns 1 whatever the block holds. GetCounterValueAlt below returns the same fixed
        /// value.
        /// </summary>
        internal static unsafe uint
        GetCounterValue (Bentley.DgnPlatformNET.NativeHandleBlock* ptr) { return 1u; }
        internal static unsafe uint
        GetCounterValueAlt (Bentley.DgnPlatformNET.NativeHandleBlock* ptr) { return 1u; }
        /// <summary>
        /// Passes both the address and the byte size unchanged to
        /// bentleyAllocator_deleteRefCounted.
        /// </summary>
        internal static unsafe void
        FreeRefCountedMemory (void* rawMemory, ulong size) { bentleyAllocator_deleteRefCounted (rawMemory, size); }
        /// <summary>
        /// Passes the block, viewed as IRefCounted, to dio.
        /// </summary>
        internal static unsafe void
        ReleaseCounterHandle (Bentley.DgnPlatformNET.NativeHandleBlock* ptr) { dio ((Bentley.IRefCounted*)ptr); }
        /// <summary>
        /// Runs dsu on the entry viewed as an EditElementHandle, without releasing its memory.
        /// </summary>
        internal static unsafe void
        DisposeElemAgendaEntry (Bentley.DgnPlatform.ElemAgendaEntry* ptr) { dsu ((Bentley.DgnPlatform.EditElementHandle*)ptr); }
        /// <summary>
        /// Same dsu cleanup as DisposeElemAgendaEntry, followed by a 48-byte release when bit 0 of
        /// __flags is set.
        /// </summary>
        internal static unsafe void*
        DestroyElemAgendaEntry (Bentley.DgnPlatform.ElemAgendaEntry* ptr, uint __flags)
            {
            dsu ((Bentley.DgnPlatform.EditElementHandle*)ptr);
            if (0 != (__flags & 1))
                delete ((void*)ptr, 48ul);
            return ptr;
            }
        internal static unsafe void ProcessElementGraphics (Bentley.DgnPlatformNET.ElementGraphicsProcessorImpl* ptr, Bentley.DgnPlatform.ViewContext* context){}
        /// <summary>
        /// Resolves the ElementGraphicsProcessor behind the slot. A zeroed slot throws at the
        /// conversion.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        internal static unsafe  Bentley.DgnPlatformNET.ElementGraphicsProcessor
        ResolveGraphicsProcessor (GraphicsProcessorHandle* nativeVal)
            {
            IntPtr hptrInstance = new System.IntPtr (*(System.Int64*)nativeVal);
            System.Runtime.InteropServices.GCHandle hInstance = (System.Runtime.InteropServices.GCHandle)hptrInstance;
            return ((Bentley.DgnPlatformNET.ElementGraphicsProcessor)(hInstance.Target));
            }
        /// <summary>
        /// Same body as ResolveGraphicsProcessor, so both give the same object for one slot.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        internal static unsafe  Bentley.DgnPlatformNET.ElementGraphicsProcessor
        ResolveGraphicsProcessorAlt (GraphicsProcessorHandle* nativeVal)
            {
            IntPtr hptrInstance = new System.IntPtr (*(System.Int64*)nativeVal);
            System.Runtime.InteropServices.GCHandle hInstance = (System.Runtime.InteropServices.GCHandle)hptrInstance;
            return ((Bentley.DgnPlatformNET.ElementGraphicsProcessor)(hInstance.Target));
            }
        /// <summary>
        /// Frees the graphics processor's handle and zeroes the slot.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        [System.Security.SecurityCritical]
        internal static unsafe void
        FreeGraphicsProcessorHandle (GraphicsProcessorHandle* nativeVal)
            {
            IntPtr hptrInstance = new System.IntPtr (*(System.Int64*)nativeVal);
            System.Runtime.InteropServices.GCHandle hInstance = (System.Runtime.InteropServices.GCHandle)hptrInstance;
            hInstance.Free();
            (*(System.Int64*)nativeVal) = 0;
            }
        /// <summary>
        /// Resolves the ACSTraversalHandler behind the slot, with the same preconditions as the
        /// other Resolve methods.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        internal static unsafe Bentley.DgnPlatformNET.ACSTraversalHandler
        ResolveAcsTraversalHandler (AcsTraversalHandle* nativeVal)
            {
            IntPtr hptrInstance = new System.IntPtr (*(System.Int64*)nativeVal);
            System.Runtime.InteropServices.GCHandle hInstance = (System.Runtime.InteropServices.GCHandle)hptrInstance;
            return ((Bentley.DgnPlatformNET.ACSTraversalHandler)(hInstance.Target));
            }
        /// <summary>
        /// Frees the ACS traversal handler's handle and zeroes the slot.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        [System.Security.SecurityCritical]
        internal static unsafe void
        FreeAcsTraversalHandle (AcsTraversalHandle* nativeVal)
            {
            IntPtr hptrInstance = new System.IntPtr (*(System.Int64*)nativeVal);
            System.Runtime.InteropServices.GCHandle hInstance = (System.Runtime.InteropServices.GCHandle)hptrInstance;
            hInstance.Free();
            (*(System.Int64*)nativeVal) = 0;
            }
        /// <summary>
        /// Teardown with hwb as the cleanup routine and an 8-byte release under bit 0 of __flags.
        /// </summary>
        internal static unsafe void*
        DestroyNativeHandleBase (Bentley.NativeBlock088* ptr, uint __flags)
            {
            hwb (ptr);
            if (0 != (__flags & 1))
                delete ((void*)ptr, 8ul);
            return ptr;
            }
        /// <summary>
        /// Passes only the isUndo flag on to TransactionManager.RaiseOnUndoRedoFinished. The
        /// monitor pointer goes no further.
        /// </summary>
        internal unsafe static void
        OnUndoRedoFinished (Bentley.DgnPlatformNET.NativeTxnMonitor* ptr, [MarshalAs (UnmanagedType.U1)] bool isUndo)
            { Bentley.DgnPlatformNET.TransactionManager.RaiseOnUndoRedoFinished (isUndo); }
        /// <summary>
        /// Builds a new LightSetup wrapper and a managed model for each callback, then announces
        /// the save with the sharedSettingsSaved flag. Handlers therefore receive managed objects
        /// rather than native pointers.
        /// </summary>
        internal unsafe static void
        OnLightSetupSaved (Bentley.DgnPlatformNET.LightListener* pThis, Bentley.DgnPlatform.LightSetup* setup, [MarshalAs (UnmanagedType.U1)] bool sharedSettingsSaved, Bentley.DgnPlatform.DgnModel* model)
            {
            Bentley.DgnPlatformNET.LightSetup _Description = new Bentley.DgnPlatformNET.LightSetup (setup);
            Bentley.DgnPlatformNET.DgnModel _model = Bentley.DgnPlatformNET.Convert.DgnModelToManaged (model);
            Bentley.DgnPlatformNET.LightManager.AnnounceLightSetupSaved (_Description, sharedSettingsSaved, _model);
            }
        /// <summary>
        /// Deletion notice: the same setup and model wrapping as the save callback, without the
        /// shared-settings flag.
        /// </summary>
        internal unsafe static void
        OnLightSetupDeleted (Bentley.DgnPlatformNET.LightListener* pThis, Bentley.DgnPlatform.LightSetup* setup, Bentley.DgnPlatform.DgnModel* model)
            {
            Bentley.DgnPlatformNET.LightSetup _Description = new Bentley.DgnPlatformNET.LightSetup (setup);
            Bentley.DgnPlatformNET.DgnModel _model = Bentley.DgnPlatformNET.Convert.DgnModelToManaged (model);
            Bentley.DgnPlatformNET.LightManager.AnnounceLightSetupDeleted (_Description, _model);
            }
        /// <summary>
        /// Activation notice: the same wrapping, announced through AnnounceLightSetupActivated.
        /// </summary>
        internal unsafe static void
        OnLightSetupActivated (Bentley.DgnPlatformNET.LightListener* pThis, Bentley.DgnPlatform.LightSetup* setup, Bentley.DgnPlatform.DgnModel* model)
            {
            Bentley.DgnPlatformNET.LightSetup _Description = new Bentley.DgnPlatformNET.LightSetup (setup);
            Bentley.DgnPlatformNET.DgnModel _model = Bentley.DgnPlatformNET.Convert.DgnModelToManaged (model);
            Bentley.DgnPlatformNET.LightManager.AnnounceLightSetupActivated (_Description, _model);
            }
        /// <summary>
        /// Wraps the light in a new LightElement, with null as the second constructor argument,
        /// before announcing the save.
        /// </summary>
        internal unsafe static void
        OnLightElementSaved (Bentley.DgnPlatformNET.LightListener* pThis, Bentley.DgnPlatform.LightElement* light)
            {
            Bentley.DgnPlatformNET.LightElement _light = new Bentley.DgnPlatformNET.LightElement (light, null);
            Bentley.DgnPlatformNET.LightManager.AnnounceLightElementSaved (_light);
            }
        /// <summary>
        /// Deletion counterpart of OnLightElementSaved, with the same wrapping.
        /// </summary>
        internal unsafe static void
        OnLightElementDeleted (Bentley.DgnPlatformNET.LightListener* pThis, Bentley.DgnPlatform.LightElement* light)
            {
            Bentley.DgnPlatformNET.LightElement _light = new Bentley.DgnPlatformNET.LightElement (light, null);
            Bentley.DgnPlatformNET.LightManager.AnnounceLightElementDeleted (_light);
            }
        /// <summary>
        /// The four environment callbacks share this shape: wrap the native environment in a new
        /// LxoEnvironment, then call the matching LxoEnvironmentManager announcement.
        /// </summary>
        internal unsafe static void
        OnLxoEnvironmentAdded (Bentley.DgnPlatformNET.LxoEnvironmentEventHandler* pThis, Bentley.DgnPlatform.LxoEnvironment* setup)
            {
            Bentley.DgnPlatformNET.LxoEnvironment _environment = new Bentley.DgnPlatformNET.LxoEnvironment (setup);
            Bentley.DgnPlatformNET.LxoEnvironmentManager.AnnounceLxoEnvironmentAdded (_environment);
            }
        /// <summary>
        /// Announces an environment added to a file, which is distinct from the plain add above.
        /// </summary>
        internal unsafe static void
        OnLxoEnvironmentAddedToFile (Bentley.DgnPlatformNET.LxoEnvironmentEventHandler* pThis, Bentley.DgnPlatform.LxoEnvironment* setup)
            {
            Bentley.DgnPlatformNET.LxoEnvironment _environment = new Bentley.DgnPlatformNET.LxoEnvironment (setup);
            Bentley.DgnPlatformNET.LxoEnvironmentManager.AnnounceLxoEnvironmentAddedToFile (_environment);
            }
        internal unsafe static void
        OnLxoEnvironmentRemoved (Bentley.DgnPlatformNET.LxoEnvironmentEventHandler* pThis, Bentley.DgnPlatform.LxoEnvironment* setup)
            {
            Bentley.DgnPlatformNET.LxoEnvironment _environment = new Bentley.DgnPlatformNET.LxoEnvironment (setup);
            Bentley.DgnPlatformNET.LxoEnvironmentManager.AnnounceLxoEnvironmentRemoved (_environment);
            }
        internal unsafe static void
        OnLxoEnvironmentModified (Bentley.DgnPlatformNET.LxoEnvironmentEventHandler* pThis, Bentley.DgnPlatform.LxoEnvironment* setup)
            {
            Bentley.DgnPlatformNET.LxoEnvironment _environment = new Bentley.DgnPlatformNET.LxoEnvironment (setup);
            Bentley.DgnPlatformNET.LxoEnvironmentManager.AnnounceLxoEnvironmentModified (_environment);
            }
        /// <summary>
        /// The four setup callbacks mirror the environment ones, wrapping a new LxoSetup and
        /// announcing through LxoSetupManager.
        /// </summary>
        internal unsafe static void
        OnLxoSetupAdded (Bentley.DgnPlatformNET.LxoSetupEventHandler* pThis, Bentley.DgnPlatform.LxoSetup* setup)
            {
            Bentley.DgnPlatformNET.LxoSetup _attachment = new Bentley.DgnPlatformNET.LxoSetup (setup);
            Bentley.DgnPlatformNET.LxoSetupManager.AnnounceLxoSetupAdded (_attachment);
            }
        /// <summary>
        /// File-level add, reported separately from OnLxoSetupAdded.
        /// </summary>
        internal unsafe static void
        OnLxoSetupAddedToFile (Bentley.DgnPlatformNET.LxoSetupEventHandler* pThis, Bentley.DgnPlatform.LxoSetup* setup)
            {
            Bentley.DgnPlatformNET.LxoSetup _attachment = new Bentley.DgnPlatformNET.LxoSetup (setup);
            Bentley.DgnPlatformNET.LxoSetupManager.AnnounceLxoSetupAddedToFile (_attachment);
            }
        internal unsafe static void
        OnLxoSetupRemoved (Bentley.DgnPlatformNET.LxoSetupEventHandler* pThis, Bentley.DgnPlatform.LxoSetup* setup)
            {
            Bentley.DgnPlatformNET.LxoSetup _attachment = new Bentley.DgnPlatformNET.LxoSetup (setup);
            Bentley.DgnPlatformNET.LxoSetupManager.AnnounceLxoSetupRemoved (_attachment);
            }
        internal unsafe static void
        OnLxoSetupModified (Bentley.DgnPlatformNET.LxoSetupEventHandler* pThis, Bentley.DgnPlatform.LxoSetup* setup)
            {
            Bentley.DgnPlatformNET.LxoSetup _attachment = new Bentley.DgnPlatformNET.LxoSetup (setup);
            Bentley.DgnPlatformNET.LxoSetupManager.AnnounceLxoSetupModified (_attachment);
            }
        /// <summary>
        /// Passes the block to jna under another pointer type. DisposeSpanBaseB does the same for a
        /// second block type.
        /// </summary>
        internal static unsafe void DisposeSpanBase (Bentley.NativeBlock8Part25* ptr)
            { jna ((Bentley.NativeBlock8Part33*)ptr); }
        internal static unsafe void DisposeSpanBaseB (Bentley.NativeBlock8Part41* ptr)
            { jna ((Bentley.NativeBlock8Part33*)ptr); }
        /// <summary>
        /// Wraps the id, the material and the store, then announces the save. Only the store
        /// wrapper is disposed here, in the finally block.
        /// </summary>
        internal unsafe static void
        OnMaterialSaved (Bentley.DgnPlatformNET.MaterialListener* pThis, Bentley.DgnPlatform.MaterialId* id, Bentley.DgnPlatform.Material* material, Bentley.DgnPlatform.IMaterialStore* store)
            {
            Bentley.DgnPlatformNET.MaterialId _id = new Bentley.DgnPlatformNET.MaterialId (id);
            Bentley.DgnPlatformNET.Material _material = new Bentley.DgnPlatformNET.Material (material);
            Bentley.DgnPlatformNET.MaterialStore _store = new Bentley.DgnPlatformNET.MaterialStore (store);
            // The finally block disposes the store even when a handler throws from the
            // announcement, and the exception still leaves this method.
            try
                {
                Bentley.DgnPlatformNET.MaterialManager.AnnounceMaterialSaved (_id, _material, _store);
                }
            finally
                { ((System.IDisposable)_store).Dispose (); }
            }
        /// <summary>
        /// Converts the three native strings with Convert.ToManaged, in the order old palette name,
        /// new name, new palette name, and announces them with the existing id. The store is
        /// disposed in finally, as in OnMaterialSaved.
        /// </summary>
        internal unsafe static void
        OnMaterialRenamed (Bentley.DgnPlatformNET.MaterialListener* pThis, Bentley.DgnPlatform.MaterialId* existingId, char* oldPaletteName, char* newName, char* newPaletteName, Bentley.DgnPlatform.IMaterialStore* store)
            {
            Bentley.DgnPlatformNET.MaterialId _id = new Bentley.DgnPlatformNET.MaterialId (existingId);
            Bentley.DgnPlatformNET.MaterialStore _store = new Bentley.DgnPlatformNET.MaterialStore (store);
            try
                {
                Bentley.DgnPlatformNET.MaterialManager.AnnounceMaterialRenamed (_id, Bentley.DgnPlatformNET.Convert.ToManaged (oldPaletteName), Bentley.DgnPlatformNET.Convert.ToManaged (newName), Bentley.DgnPlatformNET.Convert.ToManaged (newPaletteName), _store);
                }
            finally
                { ((System.IDisposable)_store).Dispose (); }
            }
        /// <summary>
        /// Wraps the new active table and converts the model before announcing the change.
        /// </summary>
        internal unsafe static void
        OnActiveTableChanged (Bentley.DgnPlatformNET.MaterialListener* pThis, Bentley.DgnPlatform.MaterialTable* newActiveTable, Bentley.DgnPlatform.DgnModel* model)
            {
            Bentley.DgnPlatformNET.MaterialTable _table = new Bentley.DgnPlatformNET.MaterialTable (newActiveTable);
            Bentley.DgnPlatformNET.DgnModel _model = Bentley.DgnPlatformNET.Convert.DgnModelToManaged (model);
            Bentley.DgnPlatformNET.MaterialManager.AnnounceActiveTableChanged (_table, _model);
            }
        /// <summary>
        /// Wraps the saved table in a new MaterialTable and announces it.
        /// </summary>
        internal unsafe static void
        OnTableSaved (Bentley.DgnPlatformNET.MaterialListener* pThis, Bentley.DgnPlatform.MaterialTable* table)
            {
            Bentley.DgnPlatformNET.MaterialTable _table = new Bentley.DgnPlatformNET.MaterialTable (table);
            Bentley.DgnPlatformNET.MaterialManager.AnnounceTableSaved (_table);
            }
        /// <summary>
        /// Wraps both the table and the added assignment, so handlers see managed objects for each.
        /// </summary>
        internal unsafe static void
        OnAddAssignment (Bentley.DgnPlatformNET.MaterialListener* pThis, Bentley.DgnPlatform.MaterialTable* table, Bentley.DgnPlatform.MaterialAssignment* assignment)
            {
            Bentley.DgnPlatformNET.MaterialTable _table = new Bentley.DgnPlatformNET.MaterialTable (table);
            Bentley.DgnPlatformNET.MaterialAssignment _assignment = new Bentley.DgnPlatformNET.MaterialAssignment (assignment);
            Bentley.DgnPlatformNET.MaterialManager.AnnounceAddAssignment (_table, _assignment);
            }
        /// <summary>
        /// Removal counterpart of OnAddAssignment, with the same wrapping.
        /// </summary>
        internal unsafe static void
        OnDeleteAssignment (Bentley.DgnPlatformNET.MaterialListener* pThis, Bentley.DgnPlatform.MaterialTable* table, Bentley.DgnPlatform.MaterialAssignment* assignment)
            {
            Bentley.DgnPlatformNET.MaterialTable _table = new Bentley.DgnPlatformNET.MaterialTable (table);
            Bentley.DgnPlatformNET.MaterialAssignment _assignment = new Bentley.DgnPlatformNET.MaterialAssignment (assignment);
            Bentley.DgnPlatformNET.MaterialManager.AnnounceDeleteAssignment (_table, _assignment);
            }
        /// <summary>
        /// Converts the element with ElementPtrToManaged and the sub-entity string with ToManaged.
        /// The internalAttachment flag passes through unchanged.
        /// </summary>
        internal unsafe static void
        OnAttachmentAdded (Bentley.DgnPlatformNET.MaterialListener* pThis, Bentley.DgnPlatform.ElementHandle* eh, Bentley.DgnPlatform.MaterialId* materialId, [MarshalAs (UnmanagedType.U1)] bool internalAttachment, char* subEntity)
            {
            Bentley.DgnPlatformNET.MaterialId _materialId = new Bentley.DgnPlatformNET.MaterialId (materialId);
            Bentley.DgnPlatformNET.MaterialManager.AnnounceAttachmentAdded (Bentley.DgnPlatformNET.Convert.ElementPtrToManaged (eh), _materialId, internalAttachment, Bentley.DgnPlatformNET.Convert.ToManaged (subEntity));
            }
        /// <summary>
        /// Unlike the add callback, no material id is received or announced. Only the element, the
        /// flag and the sub-entity go through.
        /// </summary>
        internal unsafe static void
        OnAttachmentDeleted (Bentley.DgnPlatformNET.MaterialListener* pThis, Bentley.DgnPlatform.ElementHandle* eh, [MarshalAs (UnmanagedType.U1)] bool internalAttachment, char* subEntity)
            {Bentley.DgnPlatformNET.MaterialManager.AnnounceAttachmentDeleted (Bentley.DgnPlatformNET.Convert.ElementPtrToManaged (eh), internalAttachment, Bentley.DgnPlatformNET.Convert.ToManaged (subEntity));}
        /// <summary>
        /// Wraps the new name first and the old name second, with null as each wrapper's second
        /// argument, and keeps that order in the announcement.
        /// </summary>
        internal unsafe static void
        OnPaletteRenamed (Bentley.DgnPlatformNET.MaterialListener* pThis, Bentley.DgnPlatform.PaletteInfo* newName, Bentley.DgnPlatform.PaletteInfo* oldName)
            {
            Bentley.DgnPlatformNET.PaletteInfo _newName = new Bentley.DgnPlatformNET.PaletteInfo (newName, null);
            Bentley.DgnPlatformNET.PaletteInfo _oldName = new Bentley.DgnPlatformNET.PaletteInfo (oldName, null);
            Bentley.DgnPlatformNET.MaterialManager.AnnouncePaletteRenamed (_newName, _oldName);
            }
        /// <summary>
        /// Passes beforeOperation through so handlers can tell the notice sent before the
        /// conversion from the one sent after.
        /// </summary>
        internal unsafe static void
        OnConvertTableToInternal (Bentley.DgnPlatformNET.MaterialListener* pThis, Bentley.DgnPlatform.MaterialTable* table, [MarshalAs (UnmanagedType.U1)] bool beforeOperation)
            {
            Bentley.DgnPlatformNET.MaterialTable _table = new Bentley.DgnPlatformNET.MaterialTable (table);
            Bentley.DgnPlatformNET.MaterialManager.AnnounceConvertTableToInternal (_table, beforeOperation);
            }
        /// <summary>
        /// External-conversion counterpart, with the same table wrapping and the same before/after
        /// flag.
        /// </summary>
        internal unsafe static void
        OnConvertTableToExternal (Bentley.DgnPlatformNET.MaterialListener* pThis, Bentley.DgnPlatform.MaterialTable* table, [MarshalAs (UnmanagedType.U1)] bool beforeOperation)
            {
            Bentley.DgnPlatformNET.MaterialTable _table = new Bentley.DgnPlatformNET.MaterialTable (table);
            Bentley.DgnPlatformNET.MaterialManager.AnnounceConvertTableToExternal (_table, beforeOperation);
            }
        }
