using Bentley.GeometryNET;
using Bentley.GeometryNET.Common;
using System;
#region DgnGlyph

namespace Bentley.DgnPlatformNET
{
/// <summary>
/// Defines a DgnGlyph.
/// </summary>
public class DgnGlyph
{
    /// <summary>
    /// Raw peer pointer; this wrapper neither allocates nor frees it, so the native glyph must
    /// outlive this object.
    /// </summary>
    private unsafe Bentley.DgnPlatform.DgnGlyph* m_native;

    internal unsafe DgnGlyph (Bentley.DgnPlatform.DgnGlyph* peer) { m_native = peer; }

    /// <summary> Retrieve the DgnGlyph information in GPA format </summary>
    /// <returns> The glyph information in GPA format </returns>
    public unsafe GPArray GetGPA()
    {
        // A fresh native array is created on every call, so each returned GPArray is independent
        // of the others.
        Bentley.GPArray* gpaNative = NativeMethods.GPArray_new();

        // A failing status is turned into an exception before the array is wrapped, so a partly
        // filled array is never returned on failure.
        StatusHandler.HandleStatus ((int)NativeMethods.DgnGlyph_GetGPA (m_native, gpaNative));
        // The true flag hands ownership of the native array to the managed GPArray.
        return Convert.GPArrayToManaged (gpaNative, true);
    }

}


}
#endregion DgnGlyph
