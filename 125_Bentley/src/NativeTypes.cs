// The native types of the add-in's own C++ half that its module functions name (the decompiler gave most of them
// letters): standard library trees and wide strings in their 32-bit layouts, the export extensions, the adapters
// whose byte at offset 4 marks their extension set registered, and the holders of resbuf chains.
using System.Runtime.InteropServices;

namespace std
{
    /// <summary>A wide string: characters inline at 4 (a heap pointer there once capacity is 8 or more), length at 20, capacity at 24.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    internal partial struct WStringBuffer { }
    /// <summary>A red-black tree: head node at 4, size at 8.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    internal partial struct StdTree
    {
        internal partial struct iterator { internal int node; }
        internal partial struct const_iterator { internal int node; }
    }
    /// <summary>The extension table: a map from runtime class to extension, a tree.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    internal partial struct ExtensionTable { }
    internal partial struct af
    {
        /// <summary>A tree node: links at 0, 4 and 8, value at 12, colour at 20, nil flag at 21.</summary>
        [StructLayout(LayoutKind.Sequential, Size = 24)]
        internal partial struct _Node { }
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal partial struct TreeComparer { }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal partial struct TreeAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal partial struct RxClassValue { }
    /// <summary>A narrow string: characters inline at 4 (a heap pointer there once capacity is 16 or more), length at 20, capacity at 24.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    internal partial struct d { }
    /// <summary>A logic error: its message string at 12.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 40)]
    internal partial struct logic_error { }
}

// The adapters of the export: each registers its extension set once.
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal partial struct m { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal partial struct n { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal partial struct o { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal partial struct q { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal partial struct r { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal partial struct u { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal partial struct w { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal partial struct x { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal partial struct y { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal partial struct z { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal partial struct aa { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal partial struct ab { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal partial struct ac { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal partial struct ad { }

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal partial struct ResBufPtr { }
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal partial struct RealDwgResBufAutoPtr { }
[StructLayout(LayoutKind.Sequential, Size = 12)]
internal partial struct AbstractDataInternalizer { }

namespace Bentley
{
    /// <summary>A wide string (the layout of std.WStringBuffer).</summary>
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    internal partial struct WString { }
}

namespace Bentley.Civil
{
    /// <summary>The display information of a civil element: its text (a WString) at 20.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 48)]
    internal partial struct DisplayInfo { }
}

namespace Bentley.Civil.Export
{
    /// <summary>The base of the export extensions (vtable at 0).</summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal partial struct CivilExtensionBase { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal partial struct CivilExtensionHolder { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal partial struct ah { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal partial struct ai { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal partial struct aj { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal partial struct ak { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal partial struct al { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal partial struct am { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal partial struct an { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal partial struct ao { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal partial struct ap { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal partial struct aq { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal partial struct ar { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal partial struct at { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal partial struct au { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal partial struct av { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal partial struct aw { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal partial struct ax { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal partial struct ay { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal partial struct az { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal partial struct ba { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal partial struct bb { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal partial struct bc { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal partial struct bd { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal partial struct be { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal partial struct bf { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal partial struct bg { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal partial struct bh { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal partial struct bi { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal partial struct bj { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal partial struct bk { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal partial struct bl { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal partial struct bm { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal partial struct bn { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal partial struct bo { }
}
