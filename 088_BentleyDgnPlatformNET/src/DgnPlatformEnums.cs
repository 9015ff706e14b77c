/*
 * Defines the integer-valued enumerations and fixed-size opaque structs used by the platform's
 * managed types. Most enumerations are single choices; those marked FlagsAttribute are bit sets to
 * combine with OR. The status enumerations keep Success at 0 and number their failure codes upward
 * from a per-enum base. Each NativeCppClass struct declares one IntPtr field, while its
 * StructLayout Size fixes the struct's total byte count. Two partial classes each declare a field
 * holding a native value or a raw native pointer.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Not marked FlagsAttribute, yet All is 0x7fffffff, which sets every non-sign bit; so a test
    /// such as (mask &amp; FileCompareMask.FileStatus) != 0 is true for All, since it covers bit 1
    /// and bit 2.
    /// </summary>
    public enum FileCompareMask
    {
        None                = 0,
        BaseNameAndExtension= 1,
        FileStatus          = 2,
        All                 = 0x7fffffff,
    };

    /// <summary>
    /// All is -1, outside the 0-based File and Model values; as an int every bit is set.
    /// </summary>
    public enum FileSignatureCountType
    {
        File    = 0,
        Model   = 1,
        All     = -1
    }

    /// <summary>
    /// A single choice from four consecutive values; Blanking is the separate value 3.
    /// </summary>
    public enum FillDisplay
    {
        Never       = 0,
        ByView      = 1,
        Always      = 2,
        Blanking    = 3
    };

    /// <summary>
    /// Bits combine: AlwaysFilled | ParityRule is 3, and None (0) means neither is set.
    /// </summary>
    [System.FlagsAttribute]
    public enum FillOptions
    {
        None            = 0,
        AlwaysFilled    = 1,
        ParityRule      = 2
    }

    /// <summary>
    /// Values run from 0 to 20 with no gaps, so any int in that range names exactly one input and
    /// Enum.IsDefined is false outside it.
    /// </summary>
    public enum GradientInput
    {
        TextureU                = 0,
        TextureV                = 1,
        BumpHeight              = 2,
        DisplacementHeight      = 3,
        FurParametricLength     = 4,
        Slope                   = 5,
        TextureValue            = 6,
        DistanceToCamera        = 7,
        Incidence               = 8,
        DistanceToLocator       = 9,
        XDistanceToLocator      = 10,
        YDistanceToLocator      = 11,
        ZDistanceToLocator      = 12,
        LocatorIncidence        = 13,
        DriverA                 = 14,
        DriverB                 = 15,
        DriverC                 = 16,
        DriverD                 = 17,
        ParticleID              = 18,
        LayerMask               = 19,
        GroupMask               = 20,
    }

    /// <summary>
    /// StructLayout Size reserves 24 bytes, while the IntPtr field covers only the first 8 in a
    /// 64-bit process or the first 4 in a 32-bit one; the remaining bytes have no managed field.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct FontVisitorImpl
    {
        /// <summary>
        /// The pointer-sized field gives the struct pointer alignment.
        /// </summary>
        private IntPtr m_data;
    }

    /// <summary>
    /// Invalid is 0, so a default-initialized value reads as Invalid.
    /// </summary>
    public enum GPCurveType
    {
        Invalid     = 0,
        LineString  = 1,
        Ellipse     = 2,
        Bezier      = 3,
        BSpline     = 4
    }

    public enum GeoCodingType
    {
        None    = 0,
        Type66  = 1
    }

    /// <summary>
    /// Default is 0, so default(GeoreferencePriority) is Default.
    /// </summary>
    public enum GeoreferencePriority
    {
        Default     = 0,
        Attachment  = 1,
        RasterFile  = 2,
        SisterFile  = 3
    }

    /// <summary>
    /// Unknown is the last value, 2, not 0; a default-initialized value is PCS_Default.
    /// </summary>
    public enum GeotiffUnitPriority
    {
        PCS_Default     = 0,
        PCS_Linear      = 1,
        Unknown         = 2,
    }

    /// <summary>
    /// Same names and values as GradientOptions, so a cast through int between the two keeps the
    /// same member; for example, Invert | AlwaysFilled is 5 in both.
    /// </summary>
    [System.FlagsAttribute]
    public enum GradientFlags
    {
        None                = 0,
        Invert              = 1,
        Outline             = 2,
        AlwaysFilled        = 4
    }

    [System.FlagsAttribute]
    public enum GradientOptions
    {
        None                = 0,
        Invert              = 1,
        Outline             = 2,
        AlwaysFilled        = 4
    }

    public enum GridType
    {
        Line        = 0,
        Triangle    = 1,
        Square      = 2,
        Hexagon     = 3,
        Cube        = 4
    }

    /// <summary>
    /// All is its own value 3; Left | Right also gives 3, and Top is 0, so a bit test cannot detect
    /// Top.
    /// </summary>
    public enum IsoPlaneValue
    {
        Top     = 0,
        Left    = 1,
        Right   = 2,
        All     = 3
    }

    /// <summary>
    /// Size 8 equals one IntPtr in a 64-bit process, so there the field fills the whole struct.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct InteropItemTypeLibraryTransactionListener
    {
        private IntPtr m_data;
    }

    /// <summary>
    /// All is 0, the default value.
    /// </summary>
    public enum LevelElementAccess
    {
        All         = 0,
        Locked      = 1,
        ReadOnly    = 2,
        ViewOnly    = 3
    }

    /// <summary>
    /// 64 bytes reserved, of which the IntPtr covers only the start.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 64)]
    internal struct LevelHandleNative
    {
        private IntPtr m_data;
    }

    /// <summary>
    /// 16 bytes reserved.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct LightElementEnumeratorImpl
    {
        private IntPtr m_data;
    }

    /// <summary>
    /// 24 bytes reserved.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct LightMapEnumeratorImpl
    {
        private IntPtr m_data;
    }
    /// <summary>
    /// 24 bytes reserved.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct LightSetupEntryEnumeratorImpl
    {
        private IntPtr m_data;
    }

    /// <summary>
    /// 24 bytes reserved.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct LightSetupEnumeratorImpl
    {
        private IntPtr m_data;
    }

    /// <summary>
    /// Uses bits 0 through 9, 11, 13, 30 and 31; no member has bit 10 or 12. There is no zero
    /// member, so an empty set prints as "0".
    /// </summary>
    [System.FlagsAttribute]
    public enum LineStyleModifierFlags
    {
        Scale               = (1 << 0),
        DashScale           = (1 << 1),
        GapScale            = (1 << 2),
        StartWidth          = (1 << 3),
        EndWidth            = (1 << 4),
        DistancePhase       = (1 << 5),
        FractionPhase       = (1 << 6),
        CenterPhase         = (1 << 7),
        Normal              = (1 << 8),
        Rotation            = (1 << 9),
        LineMask            = (1 << 11),
        TrueWidth           = (1 << 13),
        /// <summary>
        /// SegmentMode and NoSegmentMode are separate bits, so one value can carry both.
        /// </summary>
        SegmentMode         = (1 << 30),
        /// <summary>
        /// 1 &lt;&lt; 31 in int is int.MinValue (-2147483648), so any value with this bit set is
        /// negative.
        /// </summary>
        NoSegmentMode       = (1 << 31)
    }

    public partial class LineStyleParameters
    {
        /// <summary>
        /// Holds the native line style parameters; with no access modifier, it is private to this
        /// partial class.
        /// </summary>
        DgnPlatform.LineStyleParams m_native;
    }

    /// <summary>
    /// Only Success is 0. Error is 0x8000, and the remaining codes run consecutively from 0x1f001
    /// to 0x1f00a.
    /// </summary>
    public enum LineStyleStatus
    {
        Success                     = 0,
        Error                       = 0x8000,
        BadArgument                 = 0x1f001,
        UnknownResourceError        = 0x1f002,
        FileNotFound                = 0x1f003,
        NotSameFile                 = 0x1f004,
        InvalidForV7Symbol          = 0x1f005,
        InvalidForV8Symbol          = 0x1f006,
        FileReadOnly                = 0x1f007,
        AlreadyExists               = 0x1f008,
        BadFormat                   = 0x1f009,
        StyleNotFound               = 0x1f00a,
    }

    /// <summary>
    /// Several numbering groups share this one enum: String, DoubleArray, ByteArray, Bitmask,
    /// MultiStateMask, Symbology, ElementId and ModelId names each restart from 0 or 1. Many names
    /// therefore share a value; StringGeneric, DoubleArrayGeneric, ByteArrayFontNameCP,
    /// BitmaskGeneric, SymbologyRefBound, ElementIdGeneric and ModelIdReferenceAttachment are all
    /// 0. A switch cannot list two names with the same value, and ToString on a shared value may
    /// return any of its names, so the group has to come from context.
    /// </summary>
    public enum LinkageKeyType
    {
        StringGeneric                   = 0,
        StringName                      = 1,
        StringDescription               = 2,
        StringFileName                  = 3,
        StringLogicalName               = 4,
        StringPatternCell               = 5,
        StringDimensionStyle            = 6,
        StringDimStyleDescription       = 7,
        StringLibrary                   = 8,
        StringProfileName               = 9,
        StringLevelNameExpression       = 10,
        StringLevelDescriptionExpression= 11,
        StringLevelColorExpression      = 12,
        StringLevelStyleExpression      = 13,
        StringLevelWeightExpression     = 14,
        StringElementColorExpression    = 15,
        StringElementStyleExpression    = 16,
        StringElementWeightExpression   = 17,
        StringFileExpression            = 18,
        StringMastUnitLabel             = 19,
        StringSubUnitLabel              = 20,
        StringModelName                 = 21,
        StringSecondaryMastUnitLabel    = 22,
        StringSecondarySubUnitLabel     = 23,
        StringDimArrowCellName          = 24,
        StringDimStrokeCellName         = 25,
        StringDimDotCellName            = 26,
        StringDimOriginCellName         = 27,
        StringDimPrefixCellName         = 28,
        StringDimSuffixCellName         = 29,
        StringNameSpace                 = 30,
        StringFullReferencePath         = 31,
        StringFilterMember              = 32,
        StringXData                     = 33,
        StringReportName                = 34,
        StringRefAlternateFile          = 35,
        StringRefAlternateModel         = 36,
        StringRefAlternateFullPath      = 37,
        StringDwgPatternName            = 38,
        StringDwgMTextFile              = 39,
        StringDwgDieselTextFile         = 40,
        StringAlternateFontName         = 41,
        StringDwgBlockName              = 42,
        StringNamedGroupName            = 43,
        StringNamedGroupDescription     = 44,
        StringNamedGroupType            = 45,
        StringReferenceNamedGroup       = 46,
        StringDefaultRefLogical         = 47,
        StringReferenceRevision         = 48,
        StringDimNoteCellName           = 49,
        StringClipName                  = 50,
        StringGeoFeature                = 51,
        StringGeoPbaName                = 52,
        StringSheetFormName             = 53,
        StringPaperFormName             = 54,
        StringWindowsPrinterName        = 55,
        StringPltFileName               = 56,
        StringColorBook                 = 57,
        StringAnimationParameter        = 58,
        StringAnimationActionType       = 59,
        StringAnimationOriginalActorName= 60,
        StringSchemaName                = 61,
        StringEndField                  = 62,
        StringPstFileName               = 63,
        StringReferenceProviderId       = 64,
        /// <summary>
        /// No member has the value 65, 74 or 85, so those ints print as bare numbers.
        /// </summary>
        StringIlluminatedMesh           = 66,

        StringLevelColor                = 67,
        StringLevelElementColor         = 68,
        StringLevelStyle                = 69,
        StringLevelElementStyle         = 70,
        StringLevelMaterial             = 71,
        StringLevelElementMaterial      = 72,
        StringSheetName                 = 73,
        StringECInstance                = 75,
        StringECOMConnectionLinkage     = 76,
        StringComponentSetExpressionSummary=77,
        StringECOMConnectionNamedGroupLinkage=78,
        StringComponentSetExpression    = 79,
        StringSchemaVersion             = 80,
        StringCommonGeometryType        = 81,
        StringCommonGeometryOperation   = 82,
        StringPrintStyleName            = 83,
        StringSchemaProviderName        = 84,
        StringEmbeddedReference         = 86,
        StringReferenceSymbologyTemplate= 87,
        /// <summary>
        /// The DoubleArray names run from 0 to 19 without gaps and reuse the String values, so
        /// DoubleArrayFence == StringName == 1.
        /// </summary>
        DoubleArrayGeneric              = 0,
        DoubleArrayFence                = 1,
        DoubleArrayClippingRectangle    = 2,
        DoubleArrayClippingMask         = 3,
        DoubleArrayClippingRotation     = 4,
        DoubleArrayWorldToViewXForm     = 5,
        DoubleArrayViewToWorldXForm     = 6,
        DoubleArrayFlattenTransform     = 7,
        DoubleArrayDwgTransform         = 8,
        DoubleArrayRefColorAdjustment   = 9,
        DoubleArrayHLinePathInfo        = 10,
        DoubleArrayRefColorAdvancedAdjustment = 11,
        DoubleArrayRegionTextMarginFactor = 12,
        DoubleArrayAuxiliaryCoordinateScale = 13,
        DoubleArrayRefTransparency      = 14,
        DoubleArrayTransform            = 15,
        DoubleArrayPlacemarkMonument    = 16,
        DoubleArrayAnnotationScale      = 17,
        DoubleArrayClippingDepth        = 18,
        DoubleArrayRefAdditionalFlags  = 19,

        /// <summary>
        /// The ByteArray names run from 0 to 4.
        /// </summary>
        ByteArrayFontNameCP             = 0,
        ByteArrayAlternateFontNameCP    = 1,
        ByteArrayHLineTiling            = 2,
        ByteArraySectionEdgeId          = 3,
        ByteArrayVectorIconModel        = 4,

        /// <summary>
        /// No Bitmask name has the value 1 or 3.
        /// </summary>
        BitmaskGeneric                  = 0,
        BitmaskLevel                    = 2,
        BitmaskHiddenLineFlags          = 4,
        BitmaskLibraryRefs              = 5,
        BitmaskTextWhiteSpace           = 6,
        BitmaskRasterOverrideFlags      = 7,
        BitmaskMlineOverrideFlags       = 8,
        BitmaskLevelAttributes          = 9,

        // These are next to each other for iteration...
        BitmaskDimShieldsBase           = 100,
        /// <summary>
        /// Equal to BitmaskDimShieldsBase (100); each shield kind is the base plus an offset, so
        /// BitmaskDimToleranceShields is 100 + 8 = 108.
        /// </summary>
        BitmaskDimBallAndChainShields   = 100,
        BitmaskDimExtensionLineShields  = 101,
        BitmaskDimGeneralShields        = 102,
        BitmaskDimMuliLineShields       = 103,
        BitmaskDimPlacementShields      = 104,
        BitmaskDimSymbolShields         = 105,
        BitmaskDimTerminatorShields     = 106,
        BitmaskDimTextShields           = 107,
        BitmaskDimToleranceShields      = 108,
        BitmaskDimValueShields          = 109,
        /// <summary>
        /// Template N is 110 + N; for example, Template0 is 110 and Template23 is 133, the highest
        /// Bitmask value.
        /// </summary>
        BitmaskDimTemplate0Shields      = 110,
        BitmaskDimTemplate1Shields      = 111,
        BitmaskDimTemplate2Shields      = 112,
        BitmaskDimTemplate3Shields      = 113,
        BitmaskDimTemplate4Shields      = 114,
        BitmaskDimTemplate5Shields      = 115,
        BitmaskDimTemplate6Shields      = 116,
        BitmaskDimTemplate7Shields      = 117,
        BitmaskDimTemplate8Shields      = 118,
        BitmaskDimTemplate9Shields      = 119,
        BitmaskDimTemplate10Shields     = 120,
        BitmaskDimTemplate11Shields     = 121,
        BitmaskDimTemplate12Shields     = 122,
        BitmaskDimTemplate13Shields     = 123,
        BitmaskDimTemplate14Shields     = 124,
        BitmaskDimTemplate15Shields     = 125,
        BitmaskDimTemplate16Shields     = 126,
        BitmaskDimTemplate17Shields     = 127,
        BitmaskDimTemplate18Shields     = 128,
        BitmaskDimTemplate19Shields     = 129,
        BitmaskDimTemplate20Shields     = 130,
        BitmaskDimTemplate21Shields     = 131,
        BitmaskDimTemplate22Shields     = 132,
        BitmaskDimTemplate23Shields     = 133,

        /// <summary>
        /// The value 1 is shared with StringName, DoubleArrayFence and
        /// ByteArrayAlternateFontNameCP, among others.
        /// </summary>
        MultiStateMaskNamedLevelMask    = 1,

        /// <summary>
        /// The Symbology names run from 0 to 3.
        /// </summary>
        SymbologyRefBound               = 0,
        SymbologyHLineVisible           = 1,
        SymbologyHLineHidden            = 2,
        SymbologyHLineSmooth            = 3,

        /// <summary>
        /// The ElementId names run from 0 to 3.
        /// </summary>
        ElementIdGeneric                = 0,
        ElementIdNestedAttachmentLevelTable = 1,
        ElementIdGlyphId                = 2,
        ElementIdLevelMaskAttachmentId  = 3,

        /// <summary>
        /// The only ModelId name; it is 0.
        /// </summary>
        ModelIdReferenceAttachment      = 0,
    }

    //  Known, or predefined, linestyle numbers.
    public enum LsKnownStyleNumber
    {
        /// <summary>
        /// A number n with MinLineCode &lt;= n &lt;= MaxLineCode is one of eight values, 0 through
        /// 7.
        /// </summary>
        MinLineCode = 0,
        MaxLineCode = 7,
        /// <summary>
        /// int.MaxValue, the largest int.
        /// </summary>
        ByLevel     = 0x7fffffff,
        ByCell      = 0x7ffffffe,       // == (0x7fffffff-1)
        /// <summary>
        /// Lies between MaxLineCode and ByCell; it is 255 (0xff) less than ByLevel.
        /// </summary>
        Invalid     = 0x7fffff00
    };

    /// <summary>
    /// Unknown is 0, the default value.
    /// </summary>
    public enum LsLocationType
    {
        Unknown         = 0,
        ResourceFile    = 1,
        DgnFile         = 2,
        System          = 3,
        LinFile         = 4
    }

    public partial class LsResourceFileMap : LsMap
    {
        /// <summary>
        /// A raw native pointer, which the garbage collector neither tracks nor frees; using it
        /// requires an unsafe context.
        /// </summary>
        unsafe DgnPlatform.LsResourceFileMap* m_peer;
    }

    public enum LsUnit
    {
        Master  = 0,
        Uor     = 1,
        Device  = 2
    }

    /// <summary>
    /// 16 bytes reserved.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct LxoFECEnumeratorImpl
    {
        private IntPtr m_data;
    }

    /// <summary>
    /// Bits combine: all four together give 15, and None (0) means no break.
    /// </summary>
    [System.FlagsAttribute]
    public enum LxoEnvelopeBreak
    {
        None        = 0,
        Value       = 1,
        Slope       = 2,
        Weight      = 4,
        ActiveValue = 8,

    }

    public enum LxoEnvelopeWeightType
    {
        Auto    = 0,
        Manual  = 1
    }

    /// <summary>
    /// Public but CLSCompliant(false), so the compiler raises no CLS warning for it; 8 bytes equals
    /// one IntPtr in a 64-bit process.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [CLSCompliant(false)]
    public struct LxoEnvironmentEventHandler
    {
        private IntPtr m_data;
    }

    /// <summary>
    /// BothCC is its own value 6, not a bit combination, since the enum has no FlagsAttribute.
    /// </summary>
    public enum LxoOcclusionType
    {
        Uniform     = 0,
        Up          = 1,
        DownSlope   = 2,
        Reflection  = 3,
        Concavity   = 4,
        Convexity   = 5,
        BothCC      = 6,
    }

    /// <summary>
    /// 8 bytes: one IntPtr in a 64-bit process.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [CLSCompliant(false)]
    public struct LxoSetupEventHandler
    {
        private IntPtr m_data;
    }

    /// <summary>
    /// 32 bytes reserved.
    /// </summary>
    [NativeCppClass]
    [StructLayout (LayoutKind.Sequential, Size = 32)]
    [CLSCompliant(false)]
    public struct LxoSetupEventHandlerList
    {
        private IntPtr m_data;
    }

    /// <summary>
    /// 344 bytes reserved, the largest of these opaque structs.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 344)]
    internal struct ManagedHostImpl
    {
        private IntPtr m_data;
    }

    /// <summary>
    /// Numbering has gaps; no member has 1, 13, 20, 29–32, 40–43, 45–65, 67–86, 89 or 101–104, and
    /// Enum.IsDefined is false for those values. MaxElements (113) exceeds every other member, so
    /// an array of MaxElements entries has an index for each, up to MeshHeader at 105.
    /// </summary>
    public enum MSElementType
    {
        None = 0,
        CellHeader = 2,
        Line = 3,
        LineString = 4,
        GroupData = 5,
        Shape = 6,
        TextNode = 7,
        DigSetData = 8,
        DgnFileHeader = 9,
        LevSym = 10,
        Curve = 11,
        ComplexString = 12,
        ComplexShape = 14,
        Ellipse = 15,
        Arc = 16,
        Text = 17,
        Surfce = 18,
        Solid = 19,
        BsplinePole = 21,
        PointString = 22,
        Cone = 23,
        BsplineSurface = 24,
        BsurfBoundary = 25,
        BsplineKnot = 26,
        BsplineCurve = 27,
        BsplineWeight = 28,
        Dimension = 33,
        SharedCellDefinition = 34,
        SharedCellInstance = 35,
        Multiline = 36,
        Tag = 37,
        DgnStoreComponent = 38,
        DgnStoreHeader = 39,
        Type44 = 44,
        MicroStation = 66,
        RasterHeader = 87,
        RasterComponent = 88,
        RasterReference = 90,
        RasterReferenceComponent = 91,
        RasterHierarchy = 92,
        RasterHierarchyComponent = 93,
        RasterFrame = 94,
        TableEntry = 95,
        Table = 96,
        ViewGroup = 97,
        View = 98,
        LevelMask = 99,
        ReferenceAttachment = 100,
        MeshHeader = 105,
        MaxElements = 113,
    }

    /// <summary>
    /// Values run from 0 to 12 without gaps.
    /// </summary>
    public enum MSRenderMode
    {
        Wireframe = 0,
        CrossSection = 1,
        WireMesh = 2,
        HiddenLine = 3,
        SolidFill = 4,
        ConstantShade = 5,
        SmoothShade = 6,
        Phong = 7,
        Raytrace = 8,
        RenderWireframe = 9,
        Radiosity = 10,
        ParticleTrace = 11,
        RenderLuxology = 12,
    }

    /// <summary>
    /// 24 bytes reserved.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct MatMapEnumeratorImpl
    {
        private IntPtr m_data;
    }

    /// <summary>
    /// 16 bytes reserved.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct MatMapLayerEnumeratorImpl
    {
        private IntPtr m_data;
    }

    /// <summary>
    /// 16 bytes reserved.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct MatShaderEnumeratorImpl
    {
        private IntPtr m_data;
    }

    /// <summary>
    /// Values run from 0 to 4; Simple is the default.
    /// </summary>
    public enum MemberTraverseType
    {
        Simple          = 0,
        Manipulate      = 1,
        Copy            = 2,
        Enumerate       = 3,
        DirectMembers   = 4
    };

    /// <summary>
    /// Continue is 0, so a default-initialized status reads as Continue.
    /// </summary>
    public enum MemberTraverseStatus
    {
        Continue    = 0,
        SkipElement = 1,
        SkipGroup   = 2,
        Abort       = 3,
    }

    /// <summary>
    /// Values run from 0 to 4; ByWork is the default.
    /// </summary>
    public enum MlineOffsetMode
    {
        ByWork   = 0,
        ByCenter = 1,
        ByMax    = 2,
        ByMin    = 3,
        Custom   = 4,
    }

    /// <summary>
    /// The only member is 1; default(MultilineStyleOptions) is 0, which has no name.
    /// </summary>
    public enum MultilineStyleOptions
    {
        MlineMatchEndcaps   = 1,
    }

    /// <summary>
    /// 88 bytes reserved.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 88)]
    internal struct MultilineStyleEnumeratorImpl
    {
        private IntPtr m_data;
    }

    /// <summary>
    /// GroupLock is 0, so a bitwise test against it is true for every value; it is detected only by
    /// equality.
    /// </summary>
    [System.FlagsAttribute]
    public enum NamedGroupPropagationFlags
    {
        GroupLock   = (0),
        Never       = (1),
        Always      = (2),
    }

    /// <summary>
    /// Only Success is 0; the failure codes run consecutively from 0x20001 to 0x20013, nineteen in
    /// all.
    /// </summary>
    public enum NamedGroupStatus
    {
        Success                     = 0,
        ClosedGroup                 = 0x20001,
        FarReferenceDisallowed      = 0x20002,
        DuplicateMember             = 0x20003,
        BadMember                   = 0x20004,
        NameTooLong                 = 0x20005,
        NameTooShort                = 0x20006,
        DescriptionTooLong          = 0x20007,
        TypeTooLong                 = 0x20008,
        CircularDependency          = 0x20009,
        CannotCreateSubgroup        = 0x2000A,
        BadArg                      = 0x2000B,
        NotNamedGroupElement        = 0x2000C,
        FileReadOnly                = 0x2000D,
        ExistsNotOverwriting        = 0x2000E,
        NameNotUnique               = 0x2000F,
        NotFound                    = 0x20010,
        NotPersistent               = 0x20011,
        OperationInProgress         = 0x20012,
        IsFarReference              = 0x20013,
    }

    /// <summary>
    /// 48 bytes reserved.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 48)]
    internal struct NamedSharedCellDefCollectionImpl
    {
        private IntPtr m_data;
    }

    /// <summary>
    /// 8 bytes: one IntPtr in a 64-bit process.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct NamedViewEnumeratorData
    {
        private IntPtr m_data;
    }

    /// <summary>
    /// Properties are numbered from 0 to 15 without gaps.
    /// </summary>
    public enum NamedViewProperty
    {
        Type                    = 0,
        Name                    = 1,
        Description             = 2,
        LevelMasks              = 3,
        GeomInfoOrigin          = 4,
        GeomInfoDelta           = 5,
        GeomInfoRotMatrix       = 6,
        GeomInfoActivez         = 7,
        GeomInfoCameraAngle     = 8,
        GeomInfoCameraFocalLen  = 9,
        GeomInfoCameraPosition  = 10,
        GeomInfoViewFlags       = 11,
        PortInfoRelativeRect    = 12,
        PortInfoAspectRatio     = 13,
        PortInfoViewPixelRect   = 14,
        TypeSpecificData        = 15,
        /// <summary>
        /// Equal to the count of properties before it (16), so an array of this length has one slot
        /// for each.
        /// </summary>
        NumberProperties        = 16,
    }

    /// <summary>
    /// Only Success is 0; the failure codes run consecutively from 0x1D001 to 0x1D011, seventeen in
    /// all.
    /// </summary>
    public enum NamedViewStatus
    {
        Success                     = 0,
        NameTooShort                = 0x1D001,
        NameTooLong                 = 0x1D002,
        NameNotUnique               = 0x1D003,
        NameIllegalCharacter        = 0x1D004,
        ViewNotFound                = 0x1D005,
        NameOwningDgnFileUnknown    = 0x1D006,
        BadFile                     = 0x1D007,
        CannotWriteToFile           = 0x1D008,
        WrongHandler                = 0x1D009,
        CannotSetHandler            = 0x1D00A,
        ViewNotPersistent           = 0x1D00B,
        CouldNotDelete              = 0x1D00C,
        CannotReplaceInFile         = 0x1D00D,
        BadNamedView                = 0x1D00E,
        BadTargetViewport           = 0x1D00F,
        ModelNotFound               = 0x1D010,
        CannottSaveXAttributes      = 0x1D011
    };

    /// <summary>
    /// Simple is 0, the default.
    /// </summary>
    public enum NoiseType
    {
        Simple      = 0,
        Fractal     = 1,
        Turbulence  = 2
    }
}
