/*
 * Exposes the formatting flags and values of a native text run to managed code.
 * RunPropertiesBaseApiFuncs declares the MstnPlatformDotNetNative entry points, and
 * RunPropertiesBase turns each one into a property or method that hands m_native to its getter or
 * setter. Every value is therefore read from and written to the native object at call time, and no
 * property value is cached in managed fields. Bool results and arguments are marshalled as single
 * bytes, and fonts and points go through the Convert helpers. GetPatternResult is a separate plain
 * holder for pattern parameters, DWG hatch lines and an origin.
 */
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using System;

using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
{

#pragma warning disable 1591
#region PInvoke

/*=================================================================================**//**
* Functions for manipulating an RunPropertiesBase. The functions are subject to change.
+===============+===============+===============+===============+===============+======*/
internal unsafe class RunPropertiesBaseApiFuncs 
        {
        
    /// <summary>
    /// RPB_ctor and RPB_dtor both take the byte flag fTransientReferenceCreated; the destructor
    /// receives the instance as a plain IntPtr rather than a typed RunPropertiesBase pointer.
    /// </summary>
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern Bentley.DgnPlatform.RunPropertiesBase* RPB_ctor (Byte fTransientReferenceCreated);
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void RPB_dtor (IntPtr pThis, Byte fTransientReferenceCreated);
    /// <summary>
    /// U1 makes the marshaller read a single byte for the native bool; without it the default is a
    /// four-byte Win32 BOOL, and stray upper bytes could turn false into true.
    /// </summary>
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs (UnmanagedType.U1)]
    internal static extern bool RPB_hasColor (Bentley.DgnPlatform.RunPropertiesBase* rpb);
    /// <summary>
    /// Color travels as a raw 32-bit unsigned value; this layer neither interprets nor validates
    /// it.
    /// </summary>
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern UInt32 RPB_getColor (Bentley.DgnPlatform.RunPropertiesBase* rpb);
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void RPB_setColor (Bentley.DgnPlatform.RunPropertiesBase* rpb, UInt32 colorValue);
    /// <summary>
    /// Paired with RPB_hasColor: HasColor reports whether a color is set, and ClearColor calls this
    /// entry point to remove it.
    /// </summary>
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void RPB_clearColor (Bentley.DgnPlatform.RunPropertiesBase* rpb);
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs (UnmanagedType.U1)]
    internal static extern bool RPB_isBold (Bentley.DgnPlatform.RunPropertiesBase* rpb);
    /// <summary>
    /// Bool parameters carry U1 as well, so the setter sends the same one-byte form that the
    /// matching getter reads back.
    /// </summary>
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void RPB_setIsBold (Bentley.DgnPlatform.RunPropertiesBase* rpb, [MarshalAs (UnmanagedType.U1)] bool isbold);
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs (UnmanagedType.U1)]
    internal static extern bool RPB_isItalics (Bentley.DgnPlatform.RunPropertiesBase* rpb);
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void RPB_setIsItalics (Bentley.DgnPlatform.RunPropertiesBase* rpb, [MarshalAs (UnmanagedType.U1)] bool isItalics);
    /// <summary>
    /// Doubles are blittable and pass by value with no attribute; angles, offsets and spacing
    /// values go through unchanged, with no unit conversion here.
    /// </summary>
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern Double RPB_getCustomSlantAngle (Bentley.DgnPlatform.RunPropertiesBase* rpb);
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void RPB_setCustomSlantAngle (Bentley.DgnPlatform.RunPropertiesBase* rpb, Double customSlantAngle);
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs (UnmanagedType.U1)]
    internal static extern bool RPB_isUnderlined (Bentley.DgnPlatform.RunPropertiesBase* rpb);
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void RPB_setIsUnderlined (Bentley.DgnPlatform.RunPropertiesBase* rpb, [MarshalAs (UnmanagedType.U1)] bool isUnderlined);
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern Double RPB_getUnderlineOffset (Bentley.DgnPlatform.RunPropertiesBase* rpb);
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void RPB_setUnderlineOffset (Bentley.DgnPlatform.RunPropertiesBase* rpb, Double underlineOffset);
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs (UnmanagedType.U1)]
    internal static extern bool RPB_isOverlined (Bentley.DgnPlatform.RunPropertiesBase* rpb);
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void RPB_setIsOverlined (Bentley.DgnPlatform.RunPropertiesBase* rpb, [MarshalAs (UnmanagedType.U1)] bool isOverlined);
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern Double RPB_getOverlineOffset (Bentley.DgnPlatform.RunPropertiesBase* rpb);
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void RPB_setOverlineOffset (Bentley.DgnPlatform.RunPropertiesBase* rpb, Double overlineOffset);
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern Double RPB_getCharacterSpacingValue (Bentley.DgnPlatform.RunPropertiesBase* rpb);
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void RPB_setCharacterSpacingValue (Bentley.DgnPlatform.RunPropertiesBase* rpb, Double charSpacing);
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs (UnmanagedType.U1)]
    internal static extern bool RPB_isSubScript (Bentley.DgnPlatform.RunPropertiesBase* rpb);
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void RPB_setIsSubScript (Bentley.DgnPlatform.RunPropertiesBase* rpb, [MarshalAs (UnmanagedType.U1)] bool isSub);
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs (UnmanagedType.U1)]
    internal static extern bool RPB_isSuperScript (Bentley.DgnPlatform.RunPropertiesBase* rpb);
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void RPB_setIsSuperScript (Bentley.DgnPlatform.RunPropertiesBase* rpb, [MarshalAs (UnmanagedType.U1)] bool isSuper);
    /// <summary>
    /// Returns a pointer into native data rather than a value; RunOffset and FontSize hand it to
    /// Convert.DPoint2dToManaged, and no setter exists for either point.
    /// </summary>
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern DPoint2d* RPB_getRunOffset (Bentley.DgnPlatform.RunPropertiesBase* rpb);
    /// <summary>
    /// Font and big font share the DgnFont pointer type; the managed wrapper sets the flag it
    /// passes to GetNativeDgnFontP differently for each.
    /// </summary>
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern Bentley.DgnPlatform.DgnFont* RPB_getFont (Bentley.DgnPlatform.RunPropertiesBase* rpb);
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void RPB_setFont (Bentley.DgnPlatform.RunPropertiesBase* rpb, Bentley.DgnPlatform.DgnFont* font);
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern Bentley.DgnPlatform.DgnFont* RPB_getBigFont (Bentley.DgnPlatform.RunPropertiesBase* rpb);
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void RPB_setBigFont (Bentley.DgnPlatform.RunPropertiesBase* rpb, Bentley.DgnPlatform.DgnFont* bigFont);
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern DPoint2d* RPB_getFontSize (Bentley.DgnPlatform.RunPropertiesBase* rpb);
    /// <summary>
    /// ShouldUseItalicTypeface has a getter only, while the underline, overline and background
    /// style flags below each come with a setter.
    /// </summary>
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs (UnmanagedType.U1)]
    internal static extern bool RPB_shouldUseItalicTypeface (Bentley.DgnPlatform.RunPropertiesBase* rpb);
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs (UnmanagedType.U1)]
    internal static extern bool RPB_shouldUseUnderlineStyle (Bentley.DgnPlatform.RunPropertiesBase* rpb);
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void RPB_setShouldUseUnderlineStyle (Bentley.DgnPlatform.RunPropertiesBase* rpb, [MarshalAs (UnmanagedType.U1)] bool useUnderline);
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs (UnmanagedType.U1)]
    internal static extern bool RPB_shouldUseOverlineStyle (Bentley.DgnPlatform.RunPropertiesBase* rpb);
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void RPB_setShouldUseOverlineStyle (Bentley.DgnPlatform.RunPropertiesBase* rpb, [MarshalAs (UnmanagedType.U1)] bool useOverline);
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs (UnmanagedType.U1)]
    internal static extern bool RPB_shouldUseBackground (Bentley.DgnPlatform.RunPropertiesBase* rpb);
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void RPB_setShouldUseBackground (Bentley.DgnPlatform.RunPropertiesBase* rpb, [MarshalAs (UnmanagedType.U1)] bool useBackground);
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs (UnmanagedType.U1)]
    internal static extern bool RPB_shouldIgnoreLSB (Bentley.DgnPlatform.RunPropertiesBase* rpb);
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void RPB_setShouldIgnoreLSB (Bentley.DgnPlatform.RunPropertiesBase* rpb, [MarshalAs (UnmanagedType.U1)] bool ignoreFSS);
    /// <summary>
    /// The enum crosses by value as its underlying integer, so CharacterSpacingType must keep the
    /// native numbering for CharacterSpacing to round-trip.
    /// </summary>
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern CharacterSpacingType RPB_getCharacterSpacing (Bentley.DgnPlatform.RunPropertiesBase* rpb);
    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void RPB_setCharacterSpacing (Bentley.DgnPlatform.RunPropertiesBase* rpb, CharacterSpacingType charSpacing);
    }
    
#pragma warning restore 1591
    #endregion

/// <summary>
/// Result of a pattern query: the pattern parameters, the DWG hatch lines and the origin.
/// </summary>
public class GetPatternResult
    {
    /// <summary>
    /// Pattern parameters.
    /// </summary>
    public PatternParams Params;
    /// <summary>
    /// DWG hatch definition lines.
    /// </summary>
    public DwgHatchDefLine[] DwgHatchLines;
    /// <summary>
    /// Pattern origin.
    /// </summary>
    public Bentley.GeometryNET.DPoint3d Origin;

    /// <summary>
    /// Creates an instance of GetPatternResult.
    /// </summary>
    public GetPatternResult (PatternParams parameters, DwgHatchDefLine[] dwgHatchLines, Bentley.GeometryNET.DPoint3d origin)
        {
        // Stores the arguments exactly as given; nothing is checked or copied beyond plain
        // assignment.
        Params = parameters;
        // Arrays are reference types, so the caller's array is shared, and later changes to its
        // elements show up through DwgHatchLines.
        DwgHatchLines = dwgHatchLines;
        Origin = origin;
        }
    }

/// <summary>
/// Formatting properties of a text run.
/// </summary>
public partial class RunPropertiesBase : IDisposable
    {
    /// <summary>
    /// Native run properties.
    /// </summary>
    protected unsafe Bentley.DgnPlatform.RunPropertiesBase* m_native;
    /// <summary>
    /// private protected lets derived classes in this assembly reach the ReleaseMarshaller pointer;
    /// the other wrappers in this code obtain theirs from ReleaseMarshaller.Initialize() in their
    /// constructors.
    /// </summary>
    private protected unsafe ReleaseMarshaller* m_marshaller;
    /// <summary>
    /// Typed as object so any owner can be stored; once assigned, this reference keeps that owner
    /// reachable for as long as the wrapper itself is.
    /// </summary>
    private object m_container;

    /// <summary>
    /// </summary>
    /// <returns></returns>
    public unsafe Bentley.DgnPlatform.RunPropertiesBase* GetNativeP() { return m_native; }

    /// <summary>
    /// Wraps an existing native peer instead of creating one; pointer and container both go to
    /// Init, so setup shared with other construction paths stays in one place.
    /// </summary>
    internal unsafe RunPropertiesBase (Bentley.DgnPlatform.RunPropertiesBase* peer, object container)
        {
        Init (peer, container);
        }

    /// <summary>
    /// Leaves m_native at its default null. Whoever uses this constructor must supply the native
    /// peer before touching any property, because every accessor passes m_native straight to native
    /// code.
    /// </summary>
    internal RunPropertiesBase()
        {
        }

    /// <summary>
    /// Gets whether a color is set.
    /// </summary>
    public unsafe bool HasColor
        {
        // Read-only here; ClearColor is the managed call paired with it. The Color getter does not
        // consult this flag, so check it before trusting Color.
        [return: MarshalAs (UnmanagedType.U1)]
        get {return RunPropertiesBaseApiFuncs.RPB_hasColor (m_native);}
        }

    /// <summary>
    /// Gets or sets the color.
    /// </summary>
    public unsafe uint Color
        {
        // Returns whatever RPB_getColor yields even when HasColor is false; the value is a raw
        // uint with no palette or RGB decoding in managed code.
        get {return RunPropertiesBaseApiFuncs.RPB_getColor (m_native);}
        set {RunPropertiesBaseApiFuncs.RPB_setColor (m_native, value);}
        }

    /// <summary>
    /// Gets or sets whether the run is bold.
    /// </summary>
    public unsafe bool IsBold
        {
        // The getter's return and the setter's value both carry U1, matching the one-byte bool of
        // RPB_isBold and RPB_setIsBold.
        [return: MarshalAs (UnmanagedType.U1)]
        get {return RunPropertiesBaseApiFuncs.RPB_isBold (m_native);}
        [param: MarshalAs (UnmanagedType.U1)]
        set {RunPropertiesBaseApiFuncs.RPB_setIsBold (m_native, value);}
        }

    /// <summary>
    /// Gets or sets whether the run is italic.
    /// </summary>
    public unsafe bool IsItalic
        {
        // IsItalic is the stored flag and ShouldUseItalicTypeface is a separate native query;
        // setting IsItalic does not call that query or change CustomSlantAngle from managed code.
        [return: MarshalAs (UnmanagedType.U1)]
        get {return RunPropertiesBaseApiFuncs.RPB_isItalics (m_native);}
        [param: MarshalAs (UnmanagedType.U1)]
        set {RunPropertiesBaseApiFuncs.RPB_setIsItalics (m_native, value);}
        }

    /// <summary>
    /// Gets or sets the custom slant angle.
    /// </summary>
    public unsafe double CustomSlantAngle
        {
        // Independent of IsItalic in this wrapper: setting one never writes the other, and the
        // double is passed through without range or unit checks.
        get {return RunPropertiesBaseApiFuncs.RPB_getCustomSlantAngle (m_native);}
        set {RunPropertiesBaseApiFuncs.RPB_setCustomSlantAngle (m_native, value);}
        }

    /// <summary>
    /// Gets or sets whether the run is underlined.
    /// </summary>
    public unsafe bool IsUnderlined
        {
        // IsUnderlined and ShouldUseUnderlineStyle go to different native entry points, so
        // changing one from here never writes the other.
        [return: MarshalAs (UnmanagedType.U1)]
        get {return RunPropertiesBaseApiFuncs.RPB_isUnderlined (m_native);}
        [param: MarshalAs (UnmanagedType.U1)]
        set {RunPropertiesBaseApiFuncs.RPB_setIsUnderlined (m_native, value);}
        }

    /// <summary>
    /// Gets or sets the underline offset.
    /// </summary>
    public unsafe double UnderlineOffset
        {
        // The offset can be read or written whether or not IsUnderlined is set, because this
        // wrapper applies no condition of its own.
        get {return RunPropertiesBaseApiFuncs.RPB_getUnderlineOffset (m_native);}
        set {RunPropertiesBaseApiFuncs.RPB_setUnderlineOffset (m_native, value);}
        }

    /// <summary>
    /// Gets or sets whether the run is overlined.
    /// </summary>
    public unsafe bool IsOverlined
        {
        // Mirrors the underline pair: IsOverlined and ShouldUseOverlineStyle are separate native
        // flags, each with its own getter and setter.
        [return: MarshalAs (UnmanagedType.U1)]
        get {return RunPropertiesBaseApiFuncs.RPB_isOverlined (m_native);}
        [param: MarshalAs (UnmanagedType.U1)]
        set {RunPropertiesBaseApiFuncs.RPB_setIsOverlined (m_native, value);}
        }

    /// <summary>
    /// Gets or sets the overline offset.
    /// </summary>
    public unsafe double OverlineOffset
        {
        // Like UnderlineOffset, stored regardless of IsOverlined and passed to native code exactly
        // as given.
        get {return RunPropertiesBaseApiFuncs.RPB_getOverlineOffset (m_native);}
        set {RunPropertiesBaseApiFuncs.RPB_setOverlineOffset (m_native, value);}
        }

    /// <summary>
    /// Gets or sets the character spacing value.
    /// </summary>
    public unsafe double CharacterSpacingValue
        {
        // This is the numeric amount; CharacterSpacing holds the spacing type, and the two are
        // read and written through separate native calls.
        get {return RunPropertiesBaseApiFuncs.RPB_getCharacterSpacingValue (m_native);}
        set {RunPropertiesBaseApiFuncs.RPB_setCharacterSpacingValue (m_native, value);}
        }

    /// <summary>
    /// Gets or sets whether the run is subscript.
    /// </summary>
    public unsafe bool IsSubScript
        {
        // IsSubScript and IsSuperScript are separate flags; this wrapper does not clear one when
        // the other is set, so any rule between them is left to native code.
        [return: MarshalAs (UnmanagedType.U1)]
        get {return RunPropertiesBaseApiFuncs.RPB_isSubScript (m_native);}
        [param: MarshalAs (UnmanagedType.U1)]
        set {RunPropertiesBaseApiFuncs.RPB_setIsSubScript (m_native, value);}
        }

    /// <summary>
    /// Gets or sets whether the run is superscript.
    /// </summary>
    public unsafe bool IsSuperScript
        {
        // Same pattern as IsSubScript, reading and writing only the superscript flag through
        // RPB_isSuperScript and RPB_setIsSuperScript.
        [return: MarshalAs (UnmanagedType.U1)]
        get {return RunPropertiesBaseApiFuncs.RPB_isSuperScript (m_native);}
        [param: MarshalAs (UnmanagedType.U1)]
        set {RunPropertiesBaseApiFuncs.RPB_setIsSuperScript (m_native, value);}
        }

    /// <summary>
    /// Gets the run offset.
    /// </summary>
    public unsafe Bentley.GeometryNET.DPoint2d RunOffset
        {
        // Read-only; each access fetches the native DPoint2d pointer anew and converts it, so the
        // result reflects the native run at that moment.
        get {return Convert.DPoint2dToManaged (RunPropertiesBaseApiFuncs.RPB_getRunOffset (m_native));}
        }

    /// <summary>
    /// Gets the font size.
    /// </summary>
    public unsafe Bentley.GeometryNET.DPoint2d FontSize
        {
        // Read-only like RunOffset; the native side returns a pointer, which
        // Convert.DPoint2dToManaged turns into a managed DPoint2d on every read.
        get {return Convert.DPoint2dToManaged (RunPropertiesBaseApiFuncs.RPB_getFontSize (m_native));}
        }

    /// <summary>
    /// Gets or sets whether the left side bearing is ignored.
    /// </summary>
    public unsafe bool ShouldIgnoreLSB
        {
        [return: MarshalAs (UnmanagedType.U1)]
        get {return RunPropertiesBaseApiFuncs.RPB_shouldIgnoreLSB (m_native);}
        [param: MarshalAs (UnmanagedType.U1)]
        set {RunPropertiesBaseApiFuncs.RPB_setShouldIgnoreLSB (m_native, value);}
        }

    /// <summary>
    /// Gets or sets the font.
    /// </summary>
    public unsafe DgnFont Font
        {
        // Each read builds a managed DgnFont through Convert.DgnFontToManaged, passing this
        // wrapper alongside the native pointer. The non-nullable converter is used here, and the
        // nullable one for BigFont.
        get {return Convert.DgnFontToManaged (RunPropertiesBaseApiFuncs.RPB_getFont (m_native), this);}
        set
            {
            // The false flag here, against true in the BigFont setter, matches the getters: Font
            // is read with the non-nullable converter and BigFont with the nullable one.
            var pFont = DgnFont.GetNativeDgnFontP (value, false);
            RunPropertiesBaseApiFuncs.RPB_setFont (m_native, pFont);
            // Keeps the managed font reachable until RPB_setFont has returned, so its native font
            // cannot be released by finalization while the native call still uses pFont.
            GC.KeepAlive (value);
            }
        }

    /// <summary>
    /// Gets or sets the big font.
    /// </summary>
    public unsafe DgnFont BigFont
        {
        // Uses NullableDgnFontToManaged, so this getter is the one of the two font properties
        // built to cope with an absent native big font.
        get {return Convert.NullableDgnFontToManaged (RunPropertiesBaseApiFuncs.RPB_getBigFont (m_native), this);}
        set
            {
            var pFont = DgnFont.GetNativeDgnFontP (value, true);
            RunPropertiesBaseApiFuncs.RPB_setBigFont (m_native, pFont);
            // As in the Font setter, value stays reachable until the native call completes;
            // GC.KeepAlive also accepts null without error.
            GC.KeepAlive (value);
            }
        }

    /// <summary>
    /// Gets whether an italic typeface should be used.
    /// </summary>
    public unsafe bool ShouldUseItalicTypeface
        {
        // Read-only: RunPropertiesBaseApiFuncs declares no setter for this query, so it can only
        // be observed from managed code.
        [return: MarshalAs (UnmanagedType.U1)]
        get {return RunPropertiesBaseApiFuncs.RPB_shouldUseItalicTypeface (m_native);}
        }

    /// <summary>
    /// Gets or sets whether the underline style should be used.
    /// </summary>
    public unsafe bool ShouldUseUnderlineStyle
        {
        [return: MarshalAs (UnmanagedType.U1)]
        get {return RunPropertiesBaseApiFuncs.RPB_shouldUseUnderlineStyle (m_native);}
        [param: MarshalAs (UnmanagedType.U1)]
        set {RunPropertiesBaseApiFuncs.RPB_setShouldUseUnderlineStyle (m_native, value);}
        }

    /// <summary>
    /// Gets or sets whether the overline style should be used.
    /// </summary>
    public unsafe bool ShouldUseOverlineStyle
        {
        [return: MarshalAs (UnmanagedType.U1)]
        get {return RunPropertiesBaseApiFuncs.RPB_shouldUseOverlineStyle (m_native);}
        [param: MarshalAs (UnmanagedType.U1)]
        set {RunPropertiesBaseApiFuncs.RPB_setShouldUseOverlineStyle (m_native, value);}
        }

    /// <summary>
    /// Gets or sets whether the background should be used.
    /// </summary>
    public unsafe bool ShouldUseBackground
        {
        // Background use is a single flag here; this class exposes no background color or other
        // background settings.
        [return: MarshalAs (UnmanagedType.U1)]
        get {return RunPropertiesBaseApiFuncs.RPB_shouldUseBackground (m_native);}
        [param: MarshalAs (UnmanagedType.U1)]
        set {RunPropertiesBaseApiFuncs.RPB_setShouldUseBackground (m_native, value);}
        }

    /// <summary>
    /// Gets or sets the character spacing type.
    /// </summary>
    public unsafe CharacterSpacingType CharacterSpacing
        {
        // Enum value passed as is; CharacterSpacingValue is the separate numeric amount that goes
        // with it.
        get {return RunPropertiesBaseApiFuncs.RPB_getCharacterSpacing (m_native);}
        set {RunPropertiesBaseApiFuncs.RPB_setCharacterSpacing (m_native, value);}
        }

    /// <summary>
    /// Clears the color.
    /// </summary>
    public unsafe void ClearColor()
        {
        // The wrapper keeps no copy of the color, so after this call HasColor and Color read
        // whatever native state RPB_clearColor leaves.
        RunPropertiesBaseApiFuncs.RPB_clearColor (m_native);
        }

    /// <summary>
    /// Dispose the instance value
    /// </summary>
    /// <param name="isDisposing"></param>
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)] bool isDisposing)
        {
        // isDisposing is true from Dispose(); by the standard dispose pattern, false comes from
        // finalization, and the two cases go to DisposeInternals and FinalizeInternals
        // respectively.
        if (isDisposing)
            DisposeInternals();
        else
            FinalizeInternals();
        }

    /// <summary>
    /// Dispose by Object by releasing unmanaged resources
    /// </summary>
    public void Dispose()
        {
        // Runs the dispose path first, then calls SuppressFinalize so the runtime does not also
        // finalize this object afterwards.
        Dispose (true);
        GC.SuppressFinalize (this);
        }
    }

}
