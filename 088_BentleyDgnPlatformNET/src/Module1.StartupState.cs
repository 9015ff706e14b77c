// The C++/CLI module start-up state that the decompiled module functions (Bentley/_C_.cs) read and write. Under this
// build no native module is loaded; the fields only hold what those functions set.
internal enum __scrt_native_startup_state { uninitialized, initializing, initialized }

internal unsafe partial class Module1
    {
    internal static uint __scrt_native_dllmain_reason;
    internal static __scrt_native_startup_state __scrt_current_native_startup_state;
    internal static bool bzb, bzd, bzg, bzh, bzj;
    internal static int bze, bzf, byw, bzy;
    internal static Startup.Progress bza, bzi, bzk, byy;
    internal static void* bzx;
    internal static delegate*<void>* bzv, bzz, __onexitbegin_app_domain, __onexitend_app_domain;
    internal static ulong bzw, __exit_list_size_app_domain;
    }

/// <summary>The native core's level element access values, which the managed LevelElementAccess mirrors.</summary>
internal enum LevelElementAccess { }
