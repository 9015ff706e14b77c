using System;
using System.ComponentModel.DataAnnotations;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Tag value types: none, char, 16- or 32-bit integer, double, or binary, numbered 0 to 5.
    /// </summary>
    public enum TagType : int
    {
        None = 0,
        Char = 1,
        Int16 = 2,
        Int32 = 3,
        Double = 4,
        Binary = 5
    }
}
