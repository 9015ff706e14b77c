/// <summary>
/// Module-level functions of the assembly: the native ones (its native half's component-set commands and the host's
/// MDL functions) are the CAD host stand-in's (stubs/Bentley.MicroStation/ComponentSetNativeModule.cs).
/// </summary>
internal partial class Module1 : Bentley.MicroStation.ComponentSetNativeModule
    {
    }
