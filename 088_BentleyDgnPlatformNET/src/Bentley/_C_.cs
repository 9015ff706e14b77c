internal partial class Module1
{
    /// <summary>
    /// Converts the native material id and palette pointers into managed wrappers and passes both
    /// to MaterialManager.AnnounceRevertMaterial. The listener pointer does not take part in the
    /// call.
    /// </summary>
    internal static unsafe void AnnounceRevertMaterial(Bentley.DgnPlatformNET.MaterialListener* listener, Bentley.DgnPlatform.MaterialId* materialId, Bentley.DgnPlatform.PaletteInfo* palette)
    {
        Bentley.DgnPlatformNET.MaterialId materialId2 = new Bentley.DgnPlatformNET.MaterialId(materialId);
        Bentley.DgnPlatformNET.PaletteInfo palette2 = new Bentley.DgnPlatformNET.PaletteInfo(palette, (object)null);
        Bentley.DgnPlatformNET.MaterialManager.AnnounceRevertMaterial(materialId2, palette2);
    }

    /// <summary>
    /// Builds the managed id values by writing the raw numbers straight into their fields, then
    /// forwards them with the symbology flag and the converted model ref. The flag crosses the
    /// native boundary as a single byte because of the U1 marshalling.
    /// </summary>
    internal static unsafe void AnnounceLevelMaterialChange(Bentley.DgnPlatformNET.MaterialListener* listener, uint levelId, ulong materialId, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool isLevelSymbology, Bentley.DgnPlatform.DgnModelRef* modelRef)
    {
        // default(...) zeroes the struct first, so m_elementId, set on the next line, is the only
        // value that reaches the call.
        Bentley.DgnPlatformNET.ElementId materialId2 = default(Bentley.DgnPlatformNET.ElementId);
        materialId2.m_elementId = materialId;
        // LevelId is built the same way, so levelId 7 arrives as a LevelId whose m_levelId is 7.
        Bentley.DgnPlatformNET.LevelId levelId2 = default(Bentley.DgnPlatformNET.LevelId);
        levelId2.m_levelId = levelId;
        Bentley.DgnPlatformNET.MaterialManager.AnnounceLevelMaterialChange(levelId2, materialId2, isLevelSymbology, Bentley.DgnPlatformNET.Convert.DgnModelRefToManaged(modelRef));
    }

    /// <summary>
    /// Runs job on the object, then frees its 8 bytes only when bit 0 of flags is set, and returns
    /// the same pointer either way. With flags 0 the object is torn down in place and its memory
    /// stays with whoever owns it; with flags 1 it is torn down and released.
    /// </summary>
    internal static unsafe void* DeleteNativeObject(Bentley.NativeBlock074* self, uint flags)
    {
        job(self);
        // Only bit 0 is tested, so flags 1 and 3 both free the memory while 0 and 2 both leave it
        // allocated.
        if ((flags & 1u) != 0)
        {
            delete((void*)self, 8uL);
        }

        return (void*)self;
    }

    /// <summary>
    /// Forwards to ModelInfo.RaiseModelInfoChanged with true as the last argument;
    /// RaiseModelInfoChangedQuietly below is identical except that it passes false.
    /// </summary>
    internal static unsafe void RaiseModelInfoChanged(Bentley.DgnPlatformNET.Events.ModelEvents.Notification* notification, Bentley.DgnPlatform.DgnModel* model, Bentley.DgnPlatform.ModelInfo* oldInfo, Bentley.DgnPlatform.ModelInfo* newInfo)
    {
        Bentley.DgnPlatformNET.ModelInfo.RaiseModelInfoChanged(model, oldInfo, newInfo, true);
    }

    internal static unsafe void RaiseModelInfoChangedQuietly(Bentley.DgnPlatformNET.Events.ModelEvents.Notification* notification, Bentley.DgnPlatform.DgnModel* model, Bentley.DgnPlatform.ModelInfo* oldInfo, Bentley.DgnPlatform.ModelInfo* newInfo)
    {
        Bentley.DgnPlatformNET.ModelInfo.RaiseModelInfoChanged(model, oldInfo, newInfo, false);
    }

    internal static unsafe void NotifyModelInfoChanged(Bentley.DgnPlatformNET.Events.ModelEvents.Notification* notification)
    {
        // Passes the notification on to kiy after casting it to the native
        // IModelInfoChangeNotification type.
        kiy((Bentley.DgnPlatform.IModelInfoChangeNotification*)notification);
    }

    internal static unsafe void DestroyMultilineStyles(Bentley.DgnPlatform.MultilineStyleCollection* self)
    {
        dko((Bentley.NativeDtBase*)self);
    }

    internal static unsafe void RaiseNamedBoundaryAdded(Bentley.DgnPlatformNET.NamedBoundaryEvents* events, Bentley.DgnPlatform.NamedBoundary* boundary)
    {
        // The native boundary is converted with the flag true before the event is raised through
        // the instance returned by GetManager.
        Bentley.DgnPlatformNET.NamedBoundary boundary2 = Bentley.DgnPlatformNET.Convert.NamedBoundaryToManaged(boundary, true);
        Bentley.DgnPlatformNET.NamedBoundaryEventManager.GetManager().RaiseNamedBoundaryAddedEvent(boundary2);
    }

    internal static unsafe void RaiseNamedBoundaryModified(Bentley.DgnPlatformNET.NamedBoundaryEvents* events, Bentley.DgnPlatform.NamedBoundary* boundary, Bentley.DgnPlatform.NamedBoundary* oldBoundary)
    {
        // The new boundary is converted before the old one, and the event receives them in that
        // new-then-old order, matching the order of the native arguments.
        Bentley.DgnPlatformNET.NamedBoundary newBoundary = Bentley.DgnPlatformNET.Convert.NamedBoundaryToManaged(boundary, true);
        Bentley.DgnPlatformNET.NamedBoundary oldBoundary2 = Bentley.DgnPlatformNET.Convert.NamedBoundaryToManaged(oldBoundary, true);
        Bentley.DgnPlatformNET.NamedBoundaryEventManager.GetManager().RaiseNamedBoundaryModifiedEvent(newBoundary, oldBoundary2);
    }

    internal static unsafe void RaiseNamedBoundaryDeleted(Bentley.DgnPlatformNET.NamedBoundaryEvents* events, Bentley.DgnPlatform.NamedBoundary* boundary)
    {
        Bentley.DgnPlatformNET.NamedBoundary boundary2 = Bentley.DgnPlatformNET.Convert.NamedBoundaryToManaged(boundary, true);
        Bentley.DgnPlatformNET.NamedBoundaryEventManager.GetManager().RaiseNamedBoundaryDeletedEvent(boundary2);
    }

    internal static unsafe void DisposeNamedBoundaryListener(Bentley.DgnPlatform.NamedBoundaryListener* listener)
    {
    }

    internal static unsafe void RaiseNamedBoundaryGroupAdded(Bentley.DgnPlatformNET.NamedBoundaryGroupEvents* events, Bentley.DgnPlatform.NamedBoundaryGroup* group)
    {
        // Mirrors the boundary handlers above, using the group converter and the group event
        // manager.
        Bentley.DgnPlatformNET.NamedBoundaryGroup group2 = Bentley.DgnPlatformNET.Convert.NamedBoundaryGroupToManaged(group, true);
        Bentley.DgnPlatformNET.NamedBoundaryGroupEventManager.GetManager().RaiseNamedBoundaryGroupAddedEvent(group2);
    }

    internal static unsafe void RaiseNamedBoundaryGroupModified(Bentley.DgnPlatformNET.NamedBoundaryGroupEvents* events, Bentley.DgnPlatform.NamedBoundaryGroup* newGroup, Bentley.DgnPlatform.NamedBoundaryGroup* oldGroup)
    {
        // As with boundaries, the new group is passed first and the old group second.
        Bentley.DgnPlatformNET.NamedBoundaryGroup newGroup2 = Bentley.DgnPlatformNET.Convert.NamedBoundaryGroupToManaged(newGroup, true);
        Bentley.DgnPlatformNET.NamedBoundaryGroup oldGroup2 = Bentley.DgnPlatformNET.Convert.NamedBoundaryGroupToManaged(oldGroup, true);
        Bentley.DgnPlatformNET.NamedBoundaryGroupEventManager.GetManager().RaiseNamedBoundaryGroupModifiedEvent(newGroup2, oldGroup2);
    }

    internal static unsafe void RaiseNamedBoundaryGroupDeleted(Bentley.DgnPlatformNET.NamedBoundaryGroupEvents* events, Bentley.DgnPlatform.NamedBoundaryGroup* group)
    {
        Bentley.DgnPlatformNET.NamedBoundaryGroup group2 = Bentley.DgnPlatformNET.Convert.NamedBoundaryGroupToManaged(group, true);
        Bentley.DgnPlatformNET.NamedBoundaryGroupEventManager.GetManager().RaiseNamedBoundaryGroupDeletedEvent(group2);
    }

    internal static unsafe void DisposeNamedBoundaryGroupListener(Bentley.DgnPlatform.NamedBoundaryGroupListener* listener)
    {
    }

    /// <summary>
    /// The 64 bits at instance hold the IntPtr of a GCHandle; the handle is rebuilt from that value
    /// and its target is cast to NamedGroupVisitor. The cast throws if the target is some other
    /// type and yields null if the target is null.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Bentley.DgnPlatformNET.NamedGroupVisitor GetNamedGroupVisitor(NativeVisitorHandle* instance)
    {
        return (Bentley.DgnPlatformNET.NamedGroupVisitor)System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(long*)instance)).Target;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FreeNamedGroupVisitor(NativeVisitorHandle* instance)
    {
        System.Runtime.InteropServices.GCHandle gCHandle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(long*)instance));
        gCHandle.Free();
        *(long*)instance = 0L;
    }

    /// <summary>
    /// Hands the object to lbk under a different native type; DestroyNativeTv below does the same
    /// with lal.
    /// </summary>
    internal static unsafe void DestroyNativeTu(Bentley.NativeBlock8Part11* self)
    {
        lbk((Bentley.NativeBlock030*)self);
    }

    internal static unsafe void DestroyNativeTv(Bentley.NativeBlock8Part12* self)
    {
        lal((Bentley.NativeBlock034*)self);
    }

    /// <summary>
    /// Decides from the DgnCustomAttributes schema's DoesNotSupportPropertyDependency attribute
    /// whether the given property value may depend on conditions. The class-level attribute is
    /// checked first, then the property-level one and its Conditions list.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool DoesPropertyDependOnConditions(Bentley.ECObjects.Instance.IECPropertyValue pv)
    {
        // An attribute on the class overrides everything else: every property of such a class gets
        // false, whatever its own attributes say.
        if (null != pv.Instance.ClassDefinition.GetCustomAttributes("DgnCustomAttributes", "DoesNotSupportPropertyDependency"))
        {
            return false;
        }

        Bentley.ECObjects.Instance.IECInstance iECInstance = pv.Property.GetCustomAttributes("DgnCustomAttributes", "DoesNotSupportPropertyDependency");
        // A property with no attribute of its own may depend on conditions, so the answer is true.
        if (null == iECInstance)
        {
            return true;
        }

        // Once the property carries the attribute, the answer rests on its Conditions struct
        // array. A missing, null or empty array falls through to false at the end; a non-empty one
        // gives true only when cvl rejects every element. For example, with three conditions where
        // cvl returns false, false and then true, the loop returns false at the third element.
        if (iECInstance.GetPropertyValue("Conditions") is Bentley.ECObjects.Instance.IECStructArrayValue iECStructArrayValue && !iECStructArrayValue.IsNull && 0 != iECStructArrayValue.Count)
        {
            using System.Collections.Generic.IEnumerator<Bentley.ECObjects.Instance.IECPropertyValue> enumerator = iECStructArrayValue.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // The as-cast hands cvl a null whenever an element is not an IECStructValue, so
                // cvl sees every element, usable or not.
                if (cvl(enumerator.Current as Bentley.ECObjects.Instance.IECStructValue, pv))
                {
                    return false;
                }
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// This and the next two release methods each pass their object to ewt as a RefCountedBase.
    /// </summary>
    internal static unsafe void ReleaseExpressionContext(Bentley.DgnPlatformNET.ExpressionContext* self)
    {
        ewt((Bentley.RefCountedBase*)self);
    }

    internal static unsafe void ReleaseParseParameterContext(Bentley.DgnPlatform.IParseParameterExpressionContext* self)
    {
        ewt((Bentley.RefCountedBase*)self);
    }

    internal static unsafe void ReleaseParameterContext(Bentley.DgnPlatform.IParameterExpressionContext* self)
    {
        ewt((Bentley.RefCountedBase*)self);
    }

    internal static unsafe void DestroyParseParameterResult(Bentley.DgnPlatform.ParseParameterExpressionResult* self)
    {
        // Passes the result to lem under the NativeBlock031 type.
        lem((Bentley.NativeBlock031*)self);
    }

    /// <summary>
    /// ReleaseNativeAy and the three methods after it all route to ldq under the NativeBlock8Part27
    /// type.
    /// </summary>
    internal static unsafe void ReleaseNativeAy(Bentley.NativeBlock8Part16* self)
    {
        ldq((Bentley.NativeBlock8Part27*)self);
    }

    internal static unsafe void ReleaseNativeBb(Bentley.NativeBlock8Part35* self)
    {
        ldq((Bentley.NativeBlock8Part27*)self);
    }

    internal static unsafe void ReleaseNativeBa(Bentley.NativeBlock8Part43* self)
    {
        ldq((Bentley.NativeBlock8Part27*)self);
    }

    internal static unsafe void ReleaseNativeAz(Bentley.NativeBlock8Part19* self)
    {
        ldq((Bentley.NativeBlock8Part27*)self);
    }

    /// <summary>
    /// Uses the same slot layout as GetNamedGroupVisitor: the pointed-to 64 bits hold a GCHandle
    /// IntPtr whose target is returned as a PathProcessor.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Bentley.DgnPlatformNET.PathProcessor GetPathProcessor(NativePathHandle* instance)
    {
        return (Bentley.DgnPlatformNET.PathProcessor)System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(long*)instance)).Target;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe NativePathHandle* SetPathProcessor(NativePathHandle* instance, Bentley.DgnPlatformNET.PathProcessor value)
    {
        System.Runtime.InteropServices.GCHandle gCHandle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(long*)instance));
        gCHandle.Target = value;
        return instance;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FreePathProcessor(NativePathHandle* instance)
    {
        System.Runtime.InteropServices.GCHandle gCHandle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(long*)instance));
        gCHandle.Free();
        *(long*)instance = 0L;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal static unsafe NativePathHandle* AllocPathProcessor(NativePathHandle* pThis)
    {
        *(long*)pThis = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(null)).ToInt64();
        return pThis;
    }

    /// <summary>
    /// Same shape as DeleteNativeObject, with ljx as the teardown and 96 bytes freed when bit 0 of
    /// flags is set.
    /// </summary>
    internal static unsafe void* DeleteOrientedBox(Bentley.DgnPlatform.OrientedBox* self, uint flags)
    {
        ljx(self);
        if ((flags & 1u) != 0)
        {
            delete((void*)self, 96uL);
        }

        return (void*)self;
    }

    /// <summary>
    /// Same shape again, with flp as the teardown and 24 bytes freed when bit 0 of flags is set.
    /// </summary>
    internal static unsafe void* DeleteBstdcxxEi(Bentley.StandardCpp.StdBlock24Part13* self, uint flags)
    {
        flp(self);
        if ((flags & 1u) != 0)
        {
            delete((void*)self, 24uL);
        }

        return (void*)self;
    }

    /// <summary>
    /// DestroyNativeUn and the three methods after it all pass their object to llo under the
    /// NativeBlock8Part26 type.
    /// </summary>
    internal static unsafe void DestroyNativeUn(Bentley.NativeUnBase* self)
    {
        llo((Bentley.NativeBlock8Part26*)self);
    }

    internal static unsafe void DestroyNativeUo(Bentley.NativeBlock8Part18* self)
    {
        llo((Bentley.NativeBlock8Part26*)self);
    }

    internal static unsafe void DestroyNativeUp(Bentley.NativeBlock8Part42* self)
    {
        llo((Bentley.NativeBlock8Part26*)self);
    }

    internal static unsafe void DestroyNativeUq(Bentley.NativeBlock8Part34* self)
    {
        llo((Bentley.NativeBlock8Part26*)self);
    }

    /// <summary>
    /// Each of the four announce methods wraps the native profile in a new managed Printer3DProfile
    /// and passes it to the matching static method of Printer3DProfileManager; the handler pointer
    /// does not take part.
    /// </summary>
    internal static unsafe void AnnouncePrinter3DProfileAdded(Bentley.DgnPlatformNET.Printer3DProfileEventHandler* handler, Bentley.DgnPlatform.Printer3DProfile* profile)
    {
        Bentley.DgnPlatformNET.Printer3DProfileManager.AnnouncePrinter3DProfileAdded(new Bentley.DgnPlatformNET.Printer3DProfile(profile));
    }

    internal static unsafe void AnnouncePrinter3DProfileAddedToFile(Bentley.DgnPlatformNET.Printer3DProfileEventHandler* handler, Bentley.DgnPlatform.Printer3DProfile* profile)
    {
        Bentley.DgnPlatformNET.Printer3DProfileManager.AnnouncePrinter3DProfileAddedToFile(new Bentley.DgnPlatformNET.Printer3DProfile(profile));
    }

    internal static unsafe void AnnouncePrinter3DProfileRemoved(Bentley.DgnPlatformNET.Printer3DProfileEventHandler* handler, Bentley.DgnPlatform.Printer3DProfile* profile)
    {
        Bentley.DgnPlatformNET.Printer3DProfileManager.AnnouncePrinter3DProfileRemoved(new Bentley.DgnPlatformNET.Printer3DProfile(profile));
    }

    internal static unsafe void AnnouncePrinter3DProfileModified(Bentley.DgnPlatformNET.Printer3DProfileEventHandler* handler, Bentley.DgnPlatform.Printer3DProfile* profile)
    {
        Bentley.DgnPlatformNET.Printer3DProfileManager.AnnouncePrinter3DProfileModified(new Bentley.DgnPlatformNET.Printer3DProfile(profile));
    }

    /// <summary>
    /// Treats the definition pointer as a WString and passes it to dbo, the same call
    /// WString.Release makes.
    /// </summary>
    internal static unsafe void DestroyScaleDefinition(Bentley.DgnPlatform.ScaleDefinition* self)
    {
        dbo((Bentley.WString*)self);
    }

    /// <summary>
    /// Runs the same dbo teardown as DestroyScaleDefinition and frees 32 bytes when bit 0 of flags
    /// is set.
    /// </summary>
    internal static unsafe void* DeleteScaleDefinition(Bentley.DgnPlatform.ScaleDefinition* self, uint flags)
    {
        dbo((Bentley.WString*)self);
        if ((flags & 1u) != 0)
        {
            delete((void*)self, 32uL);
        }

        return (void*)self;
    }

    /// <summary>
    /// The same handle-slot read as above, with the target cast to DgnModelRef; FreeDgnModelRef
    /// releases the handle and zeroes the slot.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Bentley.DgnPlatformNET.DgnModelRef GetDgnModelRef(NativeModelRefHandle* instance)
    {
        return (Bentley.DgnPlatformNET.DgnModelRef)System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(long*)instance)).Target;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FreeDgnModelRef(NativeModelRefHandle* instance)
    {
        System.Runtime.InteropServices.GCHandle gCHandle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(long*)instance));
        gCHandle.Free();
        *(long*)instance = 0L;
    }

    /// <summary>
    /// The same handle-slot read, with the target cast to ScanDelegate; FreeScanDelegate releases
    /// it.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Bentley.DgnPlatformNET.ScanDelegate GetScanDelegate(NativeScanHandle* instance)
    {
        return (Bentley.DgnPlatformNET.ScanDelegate)System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(long*)instance)).Target;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FreeScanDelegate(NativeScanHandle* instance)
    {
        System.Runtime.InteropServices.GCHandle gCHandle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(long*)instance));
        gCHandle.Free();
        *(long*)instance = 0L;
    }

    internal static unsafe void DestroyTextTableCells(Bentley.DgnPlatform.TextTableCellCollection* self)
    {
        // Passes the collection to mhz; DestroyNativeVm below does the same with mhl.
        mhz((Bentley.NativeBlock110*)self);
    }

    internal static unsafe void DestroyNativeVm(Bentley.NativeBlock8Part14* self)
    {
        mhl((Bentley.NativeBlock111*)self);
    }

    /// <summary>
    /// Same deleting shape as DeleteNativeObject, with mig as the teardown and an 8-byte free.
    /// </summary>
    internal static unsafe void* DeleteNativeOw(Bentley.NativeBlock104* self, uint flags)
    {
        mig(self);
        if ((flags & 1u) != 0)
        {
            delete((void*)self, 8uL);
        }

        return (void*)self;
    }

    /// <summary>
    /// Returns the Predicate&lt;string&gt; stored behind the handle; once FreeStringPredicate has
    /// run, the slot is zero and no longer holds a handle.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe System.Predicate<string> GetStringPredicate(NativePredicateHandle* instance)
    {
        return (System.Predicate<string>)System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(long*)instance)).Target;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FreeStringPredicate(NativePredicateHandle* instance)
    {
        System.Runtime.InteropServices.GCHandle gCHandle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(long*)instance));
        gCHandle.Free();
        *(long*)instance = 0L;
    }

    internal static unsafe void DisposeLightListener(Bentley.DgnPlatformNET.LightListener* listener)
    {
        // Both listener disposers cast the listener to its native interface type, handing it to
        // ndq for lights and ndp for materials.
        ndq((Bentley.DgnPlatform.ILightListener*)listener);
    }

    internal static unsafe void DisposeMaterialListener(Bentley.DgnPlatformNET.MaterialListener* listener)
    {
        ndp((Bentley.DgnPlatform.IMaterialListener*)listener);
    }

    /// <summary>
    /// Always throws. nestedException is null when the second failure was not a System.Exception.
    /// </summary>
    internal static void ThrowNestedLoadException(System.Exception innerException, System.Exception nestedException)
    {
        throw new Startup.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    /// <summary>
    /// Always throws a ModuleLoadException; the overload below also keeps the exception that caused
    /// the failure as the inner exception.
    /// </summary>
    internal static void ThrowModuleLoadException(string errorMessage)
    {
        throw new Startup.ModuleLoadException(errorMessage);
    }

    internal static void ThrowModuleLoadExceptionWithInner(string errorMessage, System.Exception innerException)
    {
        throw new Startup.ModuleLoadException(errorMessage, innerException);
    }

    internal static void RegisterUninitializeHandler(System.EventHandler handler)
    {
        // Adds handler to the list that Startup.ModuleUninitializer keeps; FailUnloadRegistration
        // uses it to register OnUnloadEvent.
        Startup.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool __scrt_is_safe_for_managed_code()
    {
        // True only when __scrt_native_dllmain_reason is greater than 1: values 0 and 1 give
        // false, while 2 and above give true.
        return __scrt_native_dllmain_reason > 1u;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe int KeepModuleAlive(void* cookie)
    {
        // Returns 0 in every case after calling GC.KeepAlive on a boxed int.
        System.GC.KeepAlive(int.MaxValue);
        return 0;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    [System.Security.SecuritySafeCritical]
    internal static unsafe bool IsNativeStartupComplete()
    {
        // True in either of two cases: czn() holds while bzd is false, or czo() holds while bzj is
        // false and the native startup state is 0. RunExitCallbacks clears both bzd and bzj, so
        // after it only the czn and czo results and the startup state decide.
        return ((czn() && !bzd) || (czo() && !bzj && (int)__scrt_current_native_startup_state == 0)) ? true : false;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsModuleLoadFailed()
    {
        // Returns the bzb flag without changing it.
        return bzb;
    }

    internal static void ResetFlagF()
    {
        // This method and the six after it each put one static startup field back to 0, false or
        // Progress 0, without any locking.
        bzf = 0;
    }

    internal static void ResetFlagW()
    {
        byw = 0;
    }

    internal static void ResetFlagH()
    {
        bzh = false;
    }

    internal static void ResetProgressI()
    {
        bzi = (Startup.Progress)0;
    }

    internal static void ResetProgressY()
    {
        byy = (Startup.Progress)0;
    }

    internal static void ResetProgressK()
    {
        bzk = (Startup.Progress)0;
    }

    internal static void ResetProgressA()
    {
        bza = (Startup.Progress)0;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe void FailAppDomainInit(Startup.LanguageSupport* self)
    {
        // Stores a message naming the failed step before calling czr, so if the load later fails,
        // LoadNativeModule reports this text, because it reads the message slot only when it
        // throws.
        SetNativeErrorMessage((NativeErrorHandle*)self, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        czr();
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FailUnloadRegistration(Startup.LanguageSupport* self)
    {
        // The message is stored before OnUnloadEvent is registered, so a failure during
        // registration reports this step rather than a generic one.
        SetNativeErrorMessage((NativeErrorHandle*)self, "The C++ module failed to load during registration for the unload events.\n");
        RegisterUninitializeHandler(OnUnloadEvent);
    }

    [System.Security.SecurityCritical]
    internal static void RunAppExitCallback()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Runs _exit_callback and clears bzd. Only when bzg is set does it also call _cexit, reset the
    /// native startup state to 0 and clear bzg. It then clears bzj and returns 0.
    /// </summary>
    [System.Security.SecurityCritical]
    internal static unsafe int RunExitCallbacks(void* cookie)
    {
        _exit_callback();
        bzd = false;
        if (bzg)
        {
            _cexit();
            __scrt_current_native_startup_state = (__scrt_native_startup_state)0;
            bzg = false;
        }

        bzj = false;
        return 0;
    }

    [System.Runtime.ConstrainedExecution.PrePrepareMethod]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Security.SecurityCritical]
    internal static void OnUnloadEvent(object sender, System.EventArgs args)
    {
        // Runs at most once: it needs bzf to be nonzero and needs to be the caller that swaps byw
        // from 0 to 1. If two unload events arrive together, only the first to swap byw goes on,
        // and any later caller reads 1 and returns.
        if (bzf != 0 && System.Threading.Interlocked.Exchange(ref byw, 1) == 0)
        {
            // bze is raised by LoadNativeModule and lowered here and in HandleRegistrationFailure.
            // The result of the decrement is taken before the app exit callback runs, and dai runs
            // only for the call that brings bze to zero: from 2 to 1 it is skipped, from 1 to 0 it
            // runs.
            bool isInProcess = System.Threading.Interlocked.Decrement(ref bze) == 0;
            RunAppExitCallback();
            if (isInProcess)
            {
                dai();
            }
        }
    }

    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void HandleRegistrationFailure(Startup.LanguageSupport* self, System.Exception innerException)
    {
        try
        {
            // Undoes the bze increment made by LoadNativeModule and runs the same exit sequence as
            // OnUnloadEvent, calling dai when the count reaches zero.
            bool isInProcess = System.Threading.Interlocked.Decrement(ref bze) == 0;
            RunAppExitCallback();
            if (isInProcess)
            {
                dai();
            }
        }
        catch (System.Exception nestedException)
        {
            // A failure during this cleanup is thrown as a nested load exception that still
            // carries the original failure, so the cleanup error does not hide why loading failed.
            ThrowNestedLoadException(innerException, nestedException);
        }
        catch
        {
            // Catches thrown objects that are not System.Exception, which leaves no nested
            // exception to pass on.
            ThrowNestedLoadException(innerException, null);
        }
    }

    [System.Security.SecurityCritical]
    internal static unsafe Startup.LanguageSupport* AllocLanguageSupport(Startup.LanguageSupport* pThis)
    {
        // Puts the error-message handle into the first 8 bytes of LanguageSupport. This has to
        // happen before LoadNativeModule and the Fail methods, since SetNativeErrorMessage only
        // retargets a handle that already exists.
        AllocNativeErrorMessage((NativeErrorHandle*)pThis);
        return pThis;
    }

    [System.Security.SecurityCritical]
    internal static unsafe void FreeLanguageSupport(Startup.LanguageSupport* self)
    {
        // Releases the message handle; after this the message can no longer be read through the
        // slot.
        FreeNativeErrorMessage((NativeErrorHandle*)self);
    }

    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void LoadNativeModule(Startup.LanguageSupport* self)
    {
        // flag records whether bze has been incremented, so the catch blocks undo the increment
        // only when it actually happened.
        bool flag = false;
        System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            // Stores the generic failure text first; any step inside daf that needs more detail
            // replaces it before failing.
            SetNativeErrorMessage((NativeErrorHandle*)self, "The C++ module failed to load.\n");
            // The empty try with a finally, prepared as a constrained region, lets the increment
            // and flag = true run as one step that a thread abort will not split. The count and
            // the flag therefore always agree.
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                System.Threading.Interlocked.Increment(ref bze);
                flag = true;
            }

            // daf carries out the rest of the load; any exception it throws reaches the handlers
            // below with bze already raised.
            daf(self);
        }
        catch (System.Exception innerException2)
        {
            if (flag)
            {
                HandleRegistrationFailure(self, innerException2);
            }

            // Rethrows with whatever message the slot holds now, which may be the generic text or
            // one written by FailAppDomainInit or FailUnloadRegistration.
            ThrowModuleLoadExceptionWithInner(GetNativeErrorMessage((NativeErrorHandle*)self), innerException2);
        }
        catch
        {
            // For a thrown object that is not a System.Exception, the same cleanup runs and the
            // ModuleLoadException has no inner exception.
            if (flag)
            {
                HandleRegistrationFailure(self, null);
            }

            ThrowModuleLoadExceptionWithInner(GetNativeErrorMessage((NativeErrorHandle*)self), null);
        }
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe string GetNativeErrorMessage(NativeErrorHandle* instance)
    {
        // Reads the message stored as the target of the slot's GCHandle, or null if it has not
        // been set since AllocNativeErrorMessage.
        return (string)System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(long*)instance)).Target;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe NativeErrorHandle* SetNativeErrorMessage(NativeErrorHandle* instance, string value)
    {
        // Retargets the existing handle to the new message and returns the same slot;
        // AllocNativeErrorMessage must have filled the slot first.
        System.Runtime.InteropServices.GCHandle gCHandle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(long*)instance));
        gCHandle.Target = value;
        return instance;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FreeNativeErrorMessage(NativeErrorHandle* instance)
    {
        System.Runtime.InteropServices.GCHandle gCHandle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(long*)instance));
        gCHandle.Free();
        *(long*)instance = 0L;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal static unsafe NativeErrorHandle* AllocNativeErrorMessage(NativeErrorHandle* pThis)
    {
        *(long*)pThis = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(null)).ToInt64();
        return pThis;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe System.ValueType GetNativeValue()
    {
        // Rebuilds a GCHandle from bzx and returns it boxed as a ValueType, or returns null when
        // bzx is null.
        if (bzx != null)
        {
            return System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(bzx));
        }

        return null;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void SetNativeValue(object value)
    {
        // bzx is cleared before the value is handed to dav, so GetNativeValue returns null from
        // this point on.
        bzx = null;
        dav(value);
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool HasNativeValue()
    {
        // HasNativeValue asks daw(), not bzx, so the answer follows whatever daw returns.
        return (daw() != null) ? true : false;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void IncrementLockDepth()
    {
        // The first time the depth is raised while no value exists, a fresh object is stored as
        // the value and bzy starts over from 0, so depth counting always begins from a clean
        // count.
        if (!HasNativeValue())
        {
            SetNativeValue(new object());
            bzy = 0;
        }

        // Example: the first call sets bzy to 1, and a nested second call sets it to 2.
        bzy++;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void DecrementLockDepth()
    {
        // Each call must pair with IncrementLockDepth. dax runs only when bzy reaches exactly 0:
        // going from 2 to 1 does nothing, going from 1 to 0 calls dax.
        bzy--;
        if (bzy == 0)
        {
            dax();
        }
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void EnterNativeLock()
    {
        // Takes the monitor on the object daw() returns, so a value must exist; TryEnterNativeLock
        // checks for one first.
        System.Threading.Monitor.Enter(daw());
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void ExitNativeLock()
    {
        System.Threading.Monitor.Exit(daw());
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool TryEnterNativeLock()
    {
        // The result tells whether the lock was taken, so TryExitNativeLock should be paired only
        // with a true result.
        bool result = false;
        if (HasNativeValue())
        {
            EnterNativeLock();
            result = true;
        }

        return result;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool TryExitNativeLock()
    {
        // Exits the monitor only when a value exists, and reports whether it did.
        bool result = false;
        if (HasNativeValue())
        {
            ExitNativeLock();
            result = true;
        }

        return result;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool EnsureNativeValue()
    {
        // Raises the depth, creating the value if needed, then reports whether a value now exists;
        // each call is to be balanced by ReleaseLockDepth.
        IncrementLockDepth();
        return HasNativeValue();
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void ReleaseLockDepth()
    {
        DecrementLockDepth();
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe int _initatexit_m()
    {
        bool flag = true;
        int result = 0;
        if (EnsureNativeValue() == flag)
        {
            // 256 bytes hold 32 eight-byte function pointers, hence bzw = 32. bzv and bzz both
            // receive the same encoded start pointer, which marks the list as empty. The method
            // returns 1 only on this path and 0 when EnsureNativeValue is false.
            System.IntPtr value = System.Runtime.InteropServices.Marshal.AllocHGlobal(256);
            bzv = (delegate*<void>*)(void*)EncodePointer(value.ToPointer());
            bzz = bzv;
            bzw = 32uL;
            result = 1;
        }

        return result;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe int _initatexit_app_domain()
    {
        bool flag = true;
        if (EnsureNativeValue() == flag)
        {
            // Same setup for the app-domain exit list, but the method returns 1 even when
            // EnsureNativeValue is false and nothing was allocated.
            System.IntPtr value = System.Runtime.InteropServices.Marshal.AllocHGlobal(256);
            __onexitbegin_app_domain = (delegate*<void>*)(void*)EncodePointer(value.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32uL;
        }

        return 1;
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static System.ModuleHandle GetThisModuleHandle()
    {
        // typeof(Startup.ThisModule).Module picks out the module that holds this code, so tokens
        // are resolved against it.
        return typeof(Startup.ThisModule).Module.ModuleHandle;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
    {
        // Treats the numeric value of methodToken as a metadata method token. Casting to long and
        // then to int keeps only the low 32 bits, so 0x1_0000_0005 becomes 5. The token is
        // resolved within this module and its native entry point is returned as a function
        // pointer.
        return (delegate*<void*>)GetThisModuleHandle().ResolveMethodHandle((int)(long)methodToken).GetFunctionPointer().ToPointer();
    }
}
namespace Bentley
{
    /// <summary>
    /// Declares an 8-byte opaque block; CopyFrom hands target and source to dbp, and Release passes
    /// the target to dbo.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct WString
    {
        private long m_opaque;

        [System.Runtime.CompilerServices.SpecialName]
        public unsafe static void CopyFrom(Bentley.WString* target, Bentley.WString* source)
        {
            Module1.dbp(target, source);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public unsafe static void Release(Bentley.WString* target)
        {
            Module1.dbo(target);
        }
    }
}
namespace Bentley.DgnPlatform
{
    /// <summary>
    /// The layout reserves 48 bytes although only one 8-byte field is declared, so the rest of the
    /// native data stays opaque. Release treats the entry as an EditElementHandle when it passes it
    /// to dsu.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 48)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct ElemAgendaEntry
    {
        private long m_opaque;

        [System.Runtime.CompilerServices.SpecialName]
        public unsafe static void CopyFrom(Bentley.DgnPlatform.ElemAgendaEntry* target, Bentley.DgnPlatform.ElemAgendaEntry* source)
        {
            Module1.hfi(target, source);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public unsafe static void Release(Bentley.DgnPlatform.ElemAgendaEntry* target)
        {
            Module1.dsu((EditElementHandle*)target);
        }
    }
}
namespace Bentley
{
    /// <summary>
    /// An 8-byte opaque block, with copying done by pyv and release done by dop.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct SharedRef
    {
        private long m_opaque;

        [System.Runtime.CompilerServices.SpecialName]
        public unsafe static void CopyFrom(Bentley.SharedRef* target, Bentley.SharedRef* source)
        {
            Module1.pyv(target, source);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public unsafe static void Release(Bentley.SharedRef* target)
        {
            Module1.dop(target);
        }
    }
}
namespace Bentley.DgnPlatform
{
    /// <summary>
    /// A 4-byte opaque block with only a CopyFrom, done by lee; no Release is declared.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 4)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct ParameterCsvSectionPresenceFlags
    {
        private int m_opaque;

        [System.Runtime.CompilerServices.SpecialName]
        public unsafe static void CopyFrom(Bentley.DgnPlatform.ParameterCsvSectionPresenceFlags* target, Bentley.DgnPlatform.ParameterCsvSectionPresenceFlags* source)
        {
            Module1.lee(target, source);
        }
    }
}
