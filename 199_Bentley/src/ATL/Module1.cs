/*
 * Drives load and unload of a module that mixes native and managed code. A pointer-sized slot,
 * filled by InitHandle, holds a GCHandle whose target is the error text for the current step.
 * LoadModuleSafely stores a message, counts the domain in AppDomainCount and runs
 * InitializeModule. On failure it undoes the count and rethrows with the stored text.
 * OnDomainUnload and OnProcessExit later run the exit callbacks and native teardown, and they
 * coordinate through the shared static counters and flags.
 */
#define DEBUG
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;
using System.Security.Principal;
using System.Threading;
using Bentley.RCM.UI;
using Bentley.RCM.UI.Common;
using Microsoft.CSharp;

namespace ATL
{
    /// <summary>
    /// Opaque eight-byte value that matches its single long field; its static members take raw
    /// pointers and hand all work to Module1, so the struct has no managed behaviour of its own.
    /// </summary>
    [NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 0x8)]
    public struct NativeValue
    {
        private long _value;

        [SpecialName]
        public static unsafe void Assign(NativeValue* ptr0, NativeValue* ptr1)
        {
            Module1.AppendString(ptr0, ptr1);
        }

        [SpecialName]
        public static unsafe void Release(NativeValue* ptr0)
        {
            Module1.FreeString(ptr0);
        }
    }
}

namespace Native
{
    [NativeCppClass]
    internal struct NativeRef
    {
        [SpecialName]
        public static unsafe void CopyFrom(NativeRef* ptr0, NativeRef* ptr1)
        {
        }
    }
}

internal partial class Module1
{
    /// <summary>
    /// The message goes into the slot before the step runs, so a failure inside
    /// InitializeDefaultDomain is reported with this text by a caller that reads the slot, as
    /// LoadModuleSafely does in its catch block.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static void OnDefaultAppDomainInit(b.LanguageSupport* pManagedState)
    {
        Module1.SetHandleMessage((HandleSlot*)pManagedState, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        Module1.InitializeDefaultDomain();
    }

    /// <summary>
    /// Same pattern as default-domain init: the slot message is set first, then OnDomainUnload is
    /// registered as the handler that later undoes the domain count.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void RegisterUnloadEvents(b.LanguageSupport* pManagedState)
    {
        Module1.SetHandleMessage((HandleSlot*)pManagedState, "The C++ module failed to load during registration for the unload events.\n");
        Module1.RegisterUninitializer(new EventHandler(Module1.OnDomainUnload));
    }

    [SecurityCritical]
    internal static void RunAppExitCallback()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// The exit callback runs and ProcessInitialized is cleared every time, but native teardown
    /// runs only while NativeInitialized is set, and it also resets the startup state so a later
    /// start sees it as uninitialized; NativeInitializedFromCctor is cleared unconditionally and
    /// the result is always 0.
    /// </summary>
    [SecurityCritical]
    internal unsafe static int OnProcessExit(void* cookie)
    {
        _exit_callback();
        Module1.ProcessInitialized = false;
        if (Module1.NativeInitialized)
        {
            Module1._cexit();
            Module1.__scrt_current_native_startup_state =
            __scrt_native_startup_state.uninitialized;
            Module1.NativeInitialized = false;
        }
        Module1.NativeInitializedFromCctor = false;
        return 0;
    }


    /// <summary>
    /// Returns at once while ErrorCount is 0, and the exchange on ThreadLocalIndex lets only a call
    /// that finds it still 0 go on. For example, with AppDomainCount at 2, a passing call drops it
    /// to 1 and runs the app exit callback, but skips UninitializeDefaultDomain, which runs only
    /// when the decrement reaches 0.
    /// </summary>
    [SecurityCritical]
    [PrePrepareMethod]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void OnDomainUnload(object oSender, EventArgs e)
    {
        if (Module1.ErrorCount == 0)
            return;
        if (Interlocked.Exchange(ref Module1.ThreadLocalIndex, 1) != 0)
            return;
        bool flag = Interlocked.Decrement(ref Module1.AppDomainCount) == 0;
        Module1.RunAppExitCallback();
        if (!flag)
            return;
        Module1.UninitializeDefaultDomain();
    }

    /// <summary>
    /// Undoes the AppDomainCount increment made by LoadModuleSafely, with the same zero test as
    /// OnDomainUnload. If the cleanup itself throws, both the original load error and the cleanup
    /// error go to ThrowNestedModuleLoadException.
    /// </summary>
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DebuggerStepThrough]
    internal static unsafe void ReleaseOnFailure(b.LanguageSupport* pManagedState, Exception innerException)
    {
        try
        {
            bool flag = Interlocked.Decrement(ref Module1.AppDomainCount) == 0;
            Module1.RunAppExitCallback();
            if (!flag)
                return;
            Module1.UninitializeDefaultDomain();
        }
        catch (Exception ex)
        {
            Module1.ThrowNestedModuleLoadException(innerException, ex);
        }
    }

    /// <summary>
    /// Allocates the GCHandle behind the slot and returns the same pointer, so the call can be
    /// chained; SetHandleMessage needs this to have run first.
    /// </summary>
    [SecurityCritical]
    internal unsafe static b.LanguageSupport*
    InitHandle(b.LanguageSupport* pManagedState)
    {
        Module1.AllocateHandle((HandleSlot*)pManagedState);
        return pManagedState;
    }

    [SecurityCritical]
    internal unsafe static void FreeNativeHandle(b.LanguageSupport* pManagedState)
    {
        // Frees the handle stored in the slot; the slot must have come from AllocateHandle.
        Module1.FreeStringHandle((HandleSlot*)pManagedState);
    }

    /// <summary>
    /// Any exception from InitializeModule is rethrown as a module load exception carrying whatever
    /// message was last stored in the slot, which may come from a nested step rather than the
    /// generic text set here.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal unsafe static void LoadModuleSafely(
    b.LanguageSupport* pManagedState)
    {
        bool bAttachedDomain = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            Module1.SetHandleMessage((HandleSlot*)pManagedState, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                // The increment sits in the finally of an empty try inside a constrained region,
                // so it cannot be cut off between the increment and setting bAttachedDomain; that
                // flag keeps ReleaseOnFailure from decrementing a count that was never raised.
                Interlocked.Increment(ref Module1.AppDomainCount);
                bAttachedDomain = true;
            }
            Module1.InitializeModule(pManagedState);
        }
        catch (Exception ex)
        {
            if (bAttachedDomain)
            {
                Module1.ReleaseOnFailure(pManagedState, ex);
            }
            Module1.ThrowModuleLoadExceptionWithInner(Module1.ReadHandleString((HandleSlot*)pManagedState), ex);
        }
    }

    /// <summary>
    /// Reads the long stored in the slot as a GCHandle value and replaces its target with the
    /// string; if the slot still holds zero, the cast to GCHandle throws InvalidOperationException.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static HandleSlot*
    SetHandleMessage(HandleSlot* ptr0, string s)
    {
        IntPtr target = new IntPtr(*(long*)ptr0);
        GCHandle handle = (GCHandle)target;
        handle.Target = (object)s;
        return ptr0;
    }

    /// <summary>
    /// Allocates a normal GCHandle with a null target and writes its raw value into the slot; each
    /// call makes a new handle and overwrites the old value without freeing it.
    /// </summary>
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal unsafe static HandleSlot*
    AllocateHandle(HandleSlot* ptr0)
    {
        IntPtr intPtr = (IntPtr)GCHandle.Alloc((object)null);
        *(long*)ptr0 = (long)intPtr.ToPointer();
        return ptr0;
    }

    [DebuggerStepThrough]
    internal static System.ModuleHandle GetThisModuleHandle()
    {
        return typeof(b.ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// The pointer value is taken as a metadata token, narrowed to int, resolved against this
    /// module's handle, and the method's native entry point is returned as a function pointer.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static delegate*<void*> ResolveFunctionPointer(
    delegate*<void*> methodToken)
    {
        System.ModuleHandle moduleHandle = Module1.GetThisModuleHandle();
        RuntimeMethodHandle methodHandle =
        moduleHandle.ResolveMethodHandle((int)(IntPtr)(void*)methodToken);
        IntPtr functionPointer = methodHandle.GetFunctionPointer();
        return (delegate*<void*>)functionPointer.ToPointer();
    }
}
