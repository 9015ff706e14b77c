/*
 * Pattern parameters kept as a raw byte array, plus a hole-style choice between normal and parity.
 */
using System.Runtime.CompilerServices;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET
{
    public class PatternParams
    {
        byte[] m_native;

    }

    public enum PatternParamsHoleStyleType
    {
        Normal = 0x0,
        Parity = 0x1

    }
}
