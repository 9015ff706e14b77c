/*
 * Declares opaque sequential structs with fixed sizes; WindowCleanup uses HWND__ pointers as
 * window handles, and each private field only fills the declared Size.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct HWND__ {
  private int unused;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ICLRRuntimeHost {
  private long unused;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ICorRuntimeHost {
  private long unused;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct IUnknown {
  private long unused;
}
