using System;

/// <summary>
/// The native layouts that the enabler reads: a reality-mesh element's EC record, with its source (a file name or a
/// web address) at offset 12 and its name at offset 40, and the two string types they are held in.
/// </summary>
namespace std
{
    internal unsafe struct wstring
    {
        /// <summary>The characters, ending with a 0.</summary>
        public char* _Ptr;
    }
}

internal struct BeFileName
{
    public std.wstring m_name;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit, Size = 48)]
internal struct MrMeshECData
{
    [System.Runtime.InteropServices.FieldOffset(12)] public BeFileName m_source;
    [System.Runtime.InteropServices.FieldOffset(40)] public std.wstring m_name;
}

/// <summary>The module's native helper functions.</summary>
internal class Module1
{
    internal static unsafe char* WStringCStr(std.wstring* value)
    {
        return value->_Ptr;
    }

    /// <summary>Whether the file name is a web address (scheme://…) rather than a file's path.</summary>
    internal static unsafe bool IsUrl(BeFileName* fileName)
    {
        char* name = fileName->m_name._Ptr;
        return null != name && new string(name).IndexOf("://", StringComparison.Ordinal) > 1;
    }
}
