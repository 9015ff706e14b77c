using System;
using System.Diagnostics.CodeAnalysis;
using Bentley.DgnPlatform;

namespace Bentley.DgnPlatformNET
{
/// <summary>
///  Flags associated with a NamedGroup.
/// </summary>
/// <product>v8.11 SS3 (4.13.1.377)</product>
public partial class NamedGroupFlags
    {
    /// <summary>
    /// Fixed four-byte buffer copied to and from the native flags.
    /// </summary>
    byte[] m_native;   // these API flags are fixed length, managed code puts it on the stack

    /// <summary>
    /// Ctor for NamedGroupFlags
    /// </summary>
    /// <param name="other"></param>
    /// <product>v8.11 SS3 (4.13.1.377)</product>
    public NamedGroupFlags (NamedGroupFlags other)
        {
        // A null source gives zeroed flags; otherwise the bytes are cloned, so later changes to
        // either object never affect the other.
        if (other == null)
            m_native = new Byte[4];
        else
            m_native = (Byte[]) other.m_native.Clone ();
        }

    /// <summary>
    /// Ctor for NamedGroupFlags
    /// </summary>
    /// <product>v8.11 SS3 (4.13.1.377)</product>
    public NamedGroupFlags()
        {
        m_native = new Byte[4];
        }
    }
} // end of Bentley.DgnPlatformNET namespace
