using System;
using System.Diagnostics.CodeAnalysis;


namespace Bentley.DgnPlatformNET
{
/// <summary>
/// Visitor Arguments for NamedGroup Enumeration
/// </summary>
/// <product>v8.11 SS3 (4.13.1.377)</product>
public class NamedGroupVisitorArgs : EventArgs
    {
    /// <summary>
    /// Public fields let visitors read the member, its group and its index directly.
    /// </summary>
    public NamedGroupMember Member;
    public NamedGroup       NamedGroup;
    public uint             Index;

    public NamedGroupVisitorArgs (NamedGroupMember member, NamedGroup namedGroup, uint  index)
        {
        Member = member;
        NamedGroup = namedGroup;
        Index = index;
        }
    }
} // end of Bentley.DgnPlatformNET namespace
