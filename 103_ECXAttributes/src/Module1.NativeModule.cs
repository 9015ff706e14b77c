/// <summary>
/// Module-level functions of the assembly: the native ones are the CAD host's (stubs/Bentley.Ustn's UstnNativeModule).
/// </summary>
internal partial class Module1 : Bentley.Ustn.UstnNativeModule
    {
    }
