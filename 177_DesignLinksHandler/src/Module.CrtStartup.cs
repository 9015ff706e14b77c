// The C runtime start and stop of the mixed assembly that MixedDllInitializer calls (Module.cs, its native plumbing,
// is left out): the managed stand-in has no native runtime to start.
internal static class Module
{
    internal static int __crt_dll_initialize() { return 1; }
    internal static int __crt_dll_terminate() { return 1; }
}
