using System;
using System.Diagnostics.CodeAnalysis;
using Bentley.DgnPlatform;

namespace Bentley.DgnPlatformNET
{
/// <summary>
/// Flags associated with a NamedGroupMember.
/// </summary>
/// <product>v8.11 SS3 (4.13.1.377)</product>
public partial class NamedGroupMemberFlags
    {
    /// <summary>
    /// Always four bytes, filled by the converter from native member flags.
    /// </summary>
    byte[] m_native;   // these flags have fixed length, managed code puts it on the stack

    /// <summary>
    /// Default Ctor for NamedGroupMemberFlags.
    /// </summary>
    /// <product>v8.11 SS3 (4.13.1.377)</product>
    public NamedGroupMemberFlags()
        {
        // A new instance has all four flag bytes zeroed.
        m_native = new Byte[4];
        }
    }
} // end of Bentley.DgnPlatformNET namespace
