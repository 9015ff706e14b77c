using System;
#region DgnFontManager

namespace Bentley.DgnPlatformNET
{
/// <summary>
/// Defines a DgnFontManager.
/// </summary>
public static class DgnFontManager
{
    /// <summary> Get the default RSC font at the file level </summary>
    /// <returns> The default RSC font </returns>
    public static unsafe DgnFont GetDefaultRscFont() { return (Convert.DgnFontToManaged (NativeMethods.DgnFontManager_GetDefaultRscFont(), null)); }

    /// <summary> Get the default SHX font at the file level </summary>
    /// <returns> The default SHX font </returns>
    public static unsafe DgnFont GetDefaultShxFont() { return (Convert.DgnFontToManaged (NativeMethods.DgnFontManager_GetDefaultShxFont(), null)); }

    /// <summary> Get the default SHX big font at the file level </summary>
    /// <returns> The default SHX big font </returns>
    public static unsafe DgnFont GetDefaultShxBigFont() { return (Convert.DgnFontPtrToManaged (NativeMethods.DgnFontManager_GetDefaultShxBigFont(), null)); }

    /// <summary> Get the default TrueType font at the file level </summary>
    /// <returns> The default TrueType font </returns>
    public static unsafe DgnFont GetDefaultTrueTypeFont() { return (Convert.DgnFontToManaged (NativeMethods.DgnFontManager_GetDefaultTrueTypeFont(), null)); }

    /// <summary> Get the font used for decorator elements at the file level </summary>
    /// <returns> The decorator font </returns>
    public static unsafe DgnFont GetDecoratorFont() { return (Convert.DgnFontToManaged (NativeMethods.DgnFontManager_GetDecoratorFont(), null)); }

    /// <summary> Get a DgnFont by its font number at the file level </summary>
    /// <param name="fontNumber"> The font number of the DgnFont </param>
    /// <param name="dgnFile"> The file to access for the DgnFont </param>
    /// <returns> The DgnFont mapped to the provided number </returns>
    public static unsafe DgnFont GetFontByNumber(uint fontNumber, DgnFile dgnFile)
    {
        // The true flag lets a null dgnFile through as a null native pointer instead of failing on
        // the dereference.
        Bentley.DgnPlatform.DgnFile* dgnFilePInternal = DgnFile.GetNativeDgnFileP (dgnFile, true);

        // The native call reads through the raw pointer, so dgnFile must stay reachable until it
        // returns.
        Bentley.DgnPlatform.DgnFont* retval = NativeMethods.DgnFontManager_GetFontByNumber (fontNumber, dgnFilePInternal);
        // Without this the collector could finalize dgnFile while the native call still uses its
        // pointer.
        System.GC.KeepAlive(dgnFile);
        // The returned font is tied to dgnFile so the managed wrapper can refer back to the file
        // it came from.
        return (Convert.DgnFontPtrToManaged (retval, dgnFile));

    }

    /// <summary> Resolve a DgnFont by its number to substitute </summary>
    /// <param name="fontNumber"> The font number of the DgnFont </param>
    /// <param name="dgnFile"> The file to access for the DgnFont </param>
    /// <returns> The DgnFont mapped to the provided number </returns>
    public static unsafe DgnFont ResolveFontNumber(uint fontNumber, DgnFile dgnFile)
    {
        // A null dgnFile is passed on as a null pointer here too; the native side decides how to
        // resolve without a file.
        Bentley.DgnPlatform.DgnFile* dgnFilePInternal = DgnFile.GetNativeDgnFileP (dgnFile, true);

        Bentley.DgnPlatform.DgnFont* retval = NativeMethods.DgnFontManager_ResolveFontNumber (fontNumber, dgnFilePInternal);
        // Keeps dgnFile alive across the native resolve call that uses its raw pointer.
        System.GC.KeepAlive(dgnFile);
        return Convert.DgnFontToManaged (retval, dgnFile);

    }

    /// <summary> Get the matching DgnFont for the specified font given its code page </summary>
    /// <param name="fontNumber"> The TrueType font number </param>
    /// <param name="bigFontNumber"> The font number of the companion big font </param>
    /// <param name="dgnFile"> The dgn file, if NULL, normal/bigfont substitution is not performed </param>
    /// <returns> T_DgnFontPtr of the proper font, or NULL </returns>
    public static unsafe DgnFont GetFontForCodePage(uint fontNumber, uint bigFontNumber, DgnFile dgnFile)
    {
        // A null dgnFile is passed on as a null pointer, so the native lookup runs without
        // substitution as the summary describes.
        Bentley.DgnPlatform.DgnFile* dgnFilePInternal = DgnFile.GetNativeDgnFileP (dgnFile, true);

        Bentley.DgnPlatform.DgnFont* retval = NativeMethods.DgnFontManager_GetFontForCodePage (fontNumber, bigFontNumber, dgnFilePInternal);
        // Keeps dgnFile reachable until the native lookup has finished with its pointer.
        System.GC.KeepAlive(dgnFile);
        return Convert.DgnFontToManaged (retval, dgnFile);

    }

}


}
#endregion DgnFontManager
