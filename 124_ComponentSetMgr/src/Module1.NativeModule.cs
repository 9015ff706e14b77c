/// <summary>
/// Module-level functions of the assembly: the native ones (its native half's main and dialog, the component-set
/// commands it imports, the host's MDL functions) are the CAD host stand-in's (stubs/Bentley.MicroStation/ComponentSetNativeModule.cs).
/// </summary>
internal partial class Module1 : Bentley.MicroStation.ComponentSetNativeModule
    {
    }
