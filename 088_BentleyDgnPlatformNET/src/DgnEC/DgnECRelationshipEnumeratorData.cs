using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Bentley.ECObjects.Instance;

namespace Bentley.DgnPlatformNET.DgnEC
{
    /// <summary>
    /// Opaque 24-byte holder for native relationship enumerator state.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal partial struct DgnECRelationshipEnumeratorData
    {
    }
}
