/*
 * Holds gradient symbology content as a fixed-size byte buffer that internal callers pass to
 * native code in place of the structure itself.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Bentley.Geometry;
using Bentley.DgnPlatformNET;

namespace Bentley.DgnPlatformNET  
{   /// <summary>
/// Managed wrapper for the native GradientSymbStruct structure content.
/// </summary>
public partial class GradientSymbology
    {
    private byte [] m_native;
    /// <summary> Constructor </summary>
    public GradientSymbology()  
        {
        m_native  = new byte [136];
        }
    internal byte [] GetNative()
        {

            // Returns the live array rather than a copy, so writes by callers change this object.
            return  m_native;
        }
    internal static byte [] GetNativeGradientSymb (GradientSymbology managed,[MarshalAs (UnmanagedType.U1)] bool allowNull)
        {
        // Null is returned only when the caller allows it.
        if (null == managed && allowNull) {return null;}
        return managed.m_native;
        }

    }
}
