// Stands in for the CAD platform's native core: the module-level native functions that Bentley.DgnPlatformNET (088)
// calls through its Module1 and NativeMethods classes (both derive from this class). The functions on the
// design-file / model / element / XAttribute / EC path work over Bentley.DgnPlatform.Store; the rest, generated
// from 088's call sites into NativeFunctions.cs, give plain results.
using System;

public unsafe partial class DgnPlatformNativeModule
    {
    protected DgnPlatformNativeModule () { }

    /// <summary>The native libraries' entry points reach the implementations here once any of them is first used.</summary>
    static DgnPlatformNativeModule () { Bentley.DgnPlatform.Native.NativeLibraries.Register (); }
    }
