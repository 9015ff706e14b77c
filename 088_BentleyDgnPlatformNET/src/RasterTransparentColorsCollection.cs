/*
 * Wraps a native raster transparent-colors collection in a disposable managed class whose only
 * field here is the native pointer. Most members hand m_native to a single
 * MstnPlatformDotNetNative entry point and return its answer unchanged, so the color type, count
 * and entries all live on the native side. Callers pick a color type through ColorType or Init,
 * add palette-indexed colors, read RGB entries by index and compare two collections. Explicit
 * disposal and finalization both release the native side the same way.
 */
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;

using Bentley.GeometryNET;
using Bentley;
using System;

namespace Bentley.DgnPlatformNET
{

/// <summary>
/// Collection of the transparent colors of a raster.
/// </summary>
public partial class RasterTransparentColorsCollection : IDisposable
    {

#pragma warning disable 1591
    #region Unmanaged methods

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern TransparentColorType Raa_getTransparencyType(Bentley.DgnPlatform.RasterTransparentColorsCollection* collection);

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void Raa_setTransparencyType(Bentley.DgnPlatform.RasterTransparentColorsCollection* collection, TransparentColorType type);

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern int Raa_getNumberTransparentColors(Bentley.DgnPlatform.RasterTransparentColorsCollection* collection);

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void Raa_setNumberTransparentColors(Bentley.DgnPlatform.RasterTransparentColorsCollection* collection, int value);

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void Raa_initTransparentColorsCollection(Bentley.DgnPlatform.RasterTransparentColorsCollection* collection, TransparentColorType type);

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern int Raa_getMaxRgbTransparentColor(Bentley.DgnPlatform.RasterTransparentColorsCollection* collection);

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern Bentley.DgnPlatform._rgbTransparentColorDef* Raa_getRgbTransparentColor32(Bentley.DgnPlatform.RasterTransparentColorsCollection* collection, uint index);

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern int Raa_getMaxTransparentColor(Bentley.DgnPlatform.RasterTransparentColorsCollection* collection);

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void Raa_addTransparentColor(Bentley.DgnPlatform.RasterTransparentColorsCollection* collection, byte index, byte transparency);

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern bool Raa_equals(Bentley.DgnPlatform.RasterTransparentColorsCollection* collection1, Bentley.DgnPlatform.RasterTransparentColorsCollection* collection2);

    #endregion
#pragma warning restore 1591



    /// <summary>
    /// Native collection that every member below passes to its entry point; GetNativeP is public,
    /// so code outside this class can also reach and change the same native object.
    /// </summary>
    private unsafe Bentley.DgnPlatform.RasterTransparentColorsCollection* m_native;
    /// <summary>
    /// </summary>
    /// <returns></returns>
    public unsafe Bentley.DgnPlatform.RasterTransparentColorsCollection* GetNativeP() { return m_native; }

    /// <summary>
    /// Dispose the instance value
    /// </summary>
    /// <param name="isDisposing"></param>
    [HandleProcessCorruptedStateExceptions]
    unsafe protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool isDisposing)
        {
        // True when reached from Dispose(); under the standard dispose pattern, false signals a
        // finalizer call, which is why the two cases go to different helpers.
        if (isDisposing)
            DisposeInternals();
        else
            FinalizeInternals();
        }

    /// <summary>
    /// Does the same work as DisposeInternals: both paths end in FreeNativeResources.
    /// </summary>
    void FinalizeInternals()
        {
        FreeNativeResources();
        }

    void DisposeInternals()
        {
        FreeNativeResources();
        }
        

    /// <summary>
    /// Dispose by Object by releasing unmanaged resources
    /// </summary>
    public void Dispose()
        {
        // Dispose(true) releases the native side first; SuppressFinalize then stops the runtime
        // from running the finalizer path again for this object.
        Dispose(true);
        System.GC.SuppressFinalize(this);
        }

    /// <summary>
    /// Gets/sets color type of raster colors
    /// </summary>
    public unsafe TransparentColorType ColorType
        {
        // Setting this only changes the stored type through Raa_setTransparencyType; Init is the
        // separate call that takes a type and initializes the collection.
        get {return Raa_getTransparencyType (m_native);}
        set {Raa_setTransparencyType (m_native, value);}
        }

    /// <summary>
    /// Gets/sets number of transparent colors of raster
    /// </summary>
    public unsafe int Count
        {
        // The setter writes the number straight to the native side with no range check here, and
        // the getter reads back whatever the native side holds.
        get {return Raa_getNumberTransparentColors (m_native);}
        set {Raa_setNumberTransparentColors (m_native, value);}
        }

    /// <summary>
    /// Initializes raster colors
    /// </summary>
    public unsafe void Init (TransparentColorType colorType)
        {
        Raa_initTransparentColorsCollection (m_native, colorType);
        }

    /// <summary>
    /// Gets the maximum array index of the RGB transparent colors
    /// </summary>
    public unsafe int GetMaxRgbTransparentColor()
        {
        return Raa_getMaxRgbTransparentColor (m_native);
        }

    /// <summary>
    /// Gets the rgb transparent color of raster
    /// </summary>
    public unsafe RasterRgbTransparentColorDef GetRgbTransparentColor (int index)
        {
        // A new RasterRgbTransparentColorDef is built on every call, so two calls for the same
        // index return distinct managed objects.
        RasterRgbTransparentColorDef retVal = new RasterRgbTransparentColorDef();
        // The int index is cast to uint, so a negative value such as -1 reaches native code as
        // 4294967295.
        var nativePtr = Raa_getRgbTransparentColor32 (m_native, (uint) index);

        retVal.Initialize (nativePtr);

        return retVal;
        }

    /// <summary>
    /// Gets the maximum array index of the transparent colors
    /// </summary>
    public unsafe int GetMaxTransparentColor()
        {
        return Raa_getMaxTransparentColor (m_native);
        }
    
    /// <summary>
    /// Adds a transparent colors to the collection
    /// </summary>
    public unsafe void AddTransparentColor (byte index, byte transparency)
        {
        // Both parameters are bytes, so index and transparency each range from 0 to 255 by type;
        // an int variable needs an explicit cast before it can be passed.
        Raa_addTransparentColor (m_native, index, transparency);
        }

    /// <summary>
    /// compare the values of two collections
    /// </summary>
    [return: MarshalAs (UnmanagedType.U1)]
    public unsafe bool Equals (RasterTransparentColorsCollection colors)
        {
        // A null argument returns false without any native call; calling Equals on a null
        // reference still throws before this method runs.
        if (colors == null)
            return false;

        bool retVal = Raa_equals (m_native, colors.m_native);

        // Keeping both wrappers reachable until Raa_equals has returned prevents either one from
        // being finalized, and its native collection freed, while the comparison still reads it.
        GC.KeepAlive (colors);
        GC.KeepAlive (this);
        return retVal;
        }
    }
}
