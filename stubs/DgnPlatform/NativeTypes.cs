// Stands in for the CAD platform's native core: native type names that Bentley.DgnPlatformNET (088) casts to in its
// module functions (opaque blocks; nothing reads their contents).
namespace Bentley
    {
    public unsafe partial struct NativeBlock8Part02 { }
    public unsafe partial struct NativeBlock8Part29 { }
    public unsafe partial struct NativeBlock8Part30 { }
    public unsafe partial struct NativeBlock8Part31 { }
    public unsafe partial struct NativeBlock8Part32 { }
    public unsafe partial struct NativeBlock042 { }
    public unsafe partial struct NativeBlock131 { }
    public unsafe partial struct NativeBlock134 { }
    }
namespace std
    {
    public unsafe partial struct exception { }
    }
namespace Bentley.GeometryNET.Structs
    {
    public unsafe partial struct RotMatrix { }
    }
public unsafe partial struct StdWString { }
public unsafe partial struct NativeAtHandle { }
public unsafe partial struct NativeTxnMonitorBase { }
public unsafe partial struct ManagedSingletonsImpl { }
