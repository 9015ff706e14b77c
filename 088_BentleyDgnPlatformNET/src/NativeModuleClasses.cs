/// <summary>
/// Module-level functions of the assembly: the native ones come from the CAD platform's native core stand-in.
/// </summary>
internal partial class Module1 : DgnPlatformNativeModule
    {
    }

namespace Bentley.DgnPlatformNET
    {
    /// <summary>The module functions as the files of this namespace name them (Bentley.DgnPlatformNET.Module1.xyz).</summary>
    internal class Module1 : global::Module1
        {
        }

    /// <summary>The native entry points that the wrappers call as NativeMethods.xyz.</summary>
    internal partial class NativeMethods : global::DgnPlatformNativeModule
        {
        internal partial class Methods : global::DgnPlatformNativeModule
            {
            }
        }
    }

namespace Bentley.DgnPlatformNET
    {
    /// <summary>The native entry points that the material, palette and light wrappers call as PInvoke.xyz.</summary>
    internal partial class PInvoke : global::DgnPlatformNativeModule { }
    /// <summary>The native entry points that the handle wrappers call as NativeInterop.xyz.</summary>
    internal partial class NativeInterop : global::DgnPlatformNativeModule { }
    /// <summary>The native entry points of the text block wrapper.</summary>
    internal partial class TextBlockInterop : global::DgnPlatformNativeModule { }
    /// <summary>The native entry points of the text block properties wrapper.</summary>
    internal partial class TextBlockPropertiesInterop : global::DgnPlatformNativeModule { }
    /// <summary>The native entry points that the formatters and parsers call as Methods.xyz.</summary>
    internal partial class Methods : global::DgnPlatformNativeModule { }
    }
