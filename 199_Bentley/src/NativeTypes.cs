// Opaque placeholders for the native RCM application's own types that the decompiled bridge names
// (trees, grids, managers, std containers): the native side owns their memory; managed code only passes pointers.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Native
{
    [NativeCppClass] public struct ax { private long _d; public struct _Copy_tag { } }
    [NativeCppClass] public struct az { private long _d; public struct _Copy_tag { } }
    [NativeCppClass] public struct bb { private long _d; public struct _Copy_tag { } }
    [NativeCppClass] public struct bk { private long _d; }
    [NativeCppClass] public struct bl { private long _d; }
    [NativeCppClass] public struct bm { private long _d; }
    [NativeCppClass] public struct br { private long _d; }
    [NativeCppClass] public struct bu { private long _d; }
    [NativeCppClass] public struct bw { private long _d; }
    [NativeCppClass] public struct bx { private long _d; }
    [NativeCppClass] public struct bz { private long _d; }
    [NativeCppClass] public struct ca { private long _d; }
    [NativeCppClass] public struct cb { private long _d; }
    [NativeCppClass] public struct cc { private long _d; }
    [NativeCppClass] public struct cd { private long _d; }
    [NativeCppClass] public struct ce { private long _d; }
    [NativeCppClass] public struct cf { private long _d; }
    [NativeCppClass] public struct cg { private long _d; }
    [NativeCppClass] public struct ci { private long _d; }
    [NativeCppClass] public struct ck { private long _d; }
    [NativeCppClass] public struct cn { private long _d; }
    [NativeCppClass] public struct co { private long _d; }
    [NativeCppClass] public struct cp { private long _d; }
    [NativeCppClass] public struct gr { private long _d; }
    [NativeCppClass] public struct gs { private long _d; }
    [NativeCppClass] public struct gt { private long _d; }
    [NativeCppClass] public struct gu { private long _d; }
    [NativeCppClass] public struct gw { private long _d; }
    [NativeCppClass] public struct hz { private long _d; }
    [NativeCppClass] public struct CableMap { private long _d; }
    [NativeCppClass] public struct NativeBuffer { private long _d; }
    [NativeCppClass] public struct NativeRecord { private long _d; }
    [NativeCppClass] public struct OutputBuffer { private long _d; }
    [NativeCppClass] public struct bv { public struct _Bxty { private long _d; } }
}
namespace b { [NativeCppClass] public struct LanguageSupport { private long _d; } public static class ThisModule { } }
[NativeCppClass] public struct besTheDarkSide { private long _d; }
[NativeCppClass] public struct HandleSlot { private long _d; }
[NativeCppClass] public struct TdsHandleSlot { private long _d; }
[NativeCppClass] public struct ecCableFillCalc { private long _d; }
[NativeCppClass] public struct ecObjectRef { private long _d; }
[NativeCppClass] public struct ecR5CPDataManager { private long _d; }
[NativeCppClass] public partial struct ecR5NavigationToolManager { private long _d; }
[NativeCppClass] public struct ecR5RWRouterPartManager { private long _d; }
[NativeCppClass] public struct ecR5RoutingBaseDataManager { private long _d; }
[NativeCppClass] public struct ecRWPreferencesManager { private long _d; }
[NativeCppClass] public struct ecFilter { private long _d; }
[NativeCppClass] public struct ecTree { private long _d; public struct ecNodeInstance { private long _d; } public enum ecTreeCallbackStatus { ecTree_CallbackStatus_NotHandled } }
[NativeCppClass] public unsafe struct ecR5InteropGridControl { private long _d; public struct Operation_t { public int Row; public int Column; public char* Value; } }
public partial struct ecR5NavigationToolManager { public enum NavigationStatus_e { NAVIGATION_UNINITIALIZED, NAVIGATION_RESET } }
