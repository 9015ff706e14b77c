/*
 * Resolves a metadata method token to a callable function pointer through this module's handle,
 * and sets up the per-application-domain exit list.
 */
#pragma warning disable 1591

using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

internal partial class Module1
{
    [DebuggerStepThrough]
    internal unsafe static delegate*<void*> mr(delegate*<void*> methodToken)
    {
        System.ModuleHandle moduleHandle = Module1.mq();
        // The token arrives as a pointer value and is narrowed to int, since ResolveMethodHandle
        // resolves it against this module's metadata.
        RuntimeMethodHandle methodHandle = moduleHandle.ResolveMethodHandle((int)methodToken);
        System.IntPtr functionPointer = methodHandle.GetFunctionPointer();
        return (delegate*<void*>)functionPointer.ToPointer();
    }

    [DebuggerStepThrough]
    internal unsafe static int _initatexit_app_domain()
    {
        if (Module1.mo())
        {
            System.IntPtr intPtr1 = Marshal.AllocHGlobal(128);
            Module1.__onexitbegin_app_domain = (delegate*<void>*)Module1._encode_pointer(intPtr1.ToPointer());
            // Begin and end share one address, so the exit list starts empty.
            Module1.__onexitend_app_domain = Module1.__onexitbegin_app_domain;
            Module1.__exit_list_size_app_domain = (uint)32;
        }
        // Returns 1 whether or not the list was allocated.
        return 1;
    }

    [DebuggerStepThrough]
    internal static System.ModuleHandle mq()
    {
        return typeof(d.ThisModule).Module.ModuleHandle;
    }
}

#pragma warning restore 1591
