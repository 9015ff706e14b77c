/*
 * Declares a 56-byte opaque enumerator block and the NamedGroupVisitor delegate, whose
 * MemberTraverseStatus result tells the walk to continue, skip or abort.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET
{
    [NativeCppClass][StructLayout(LayoutKind.Sequential, Size = 56)]
    internal struct NamedGroupEnumeratorImpl
    {
        private IntPtr m_data;
    }

    public delegate MemberTraverseStatus NamedGroupVisitor(NamedGroupVisitorArgs args);
}
