// Members that Bentley.DgnPlatformNET's own classes call, with the signatures their call sites
// give (generated): plain results (default value, no effect) unless a body says otherwise; the settings of formatters, parsers and materials'
// procedures are kept in the native object's property bag (Bentley.DgnPlatform.Store.NativeBag), so what is set is read back.
// Rendering, textures, printing, solids and views stay plain.
#pragma warning disable 0108, 0114
namespace Bentley.DgnPlatformNET.Provenance
    {
    unsafe partial class DgnProvenanceFile
        {
        internal DgnProvenanceFile (int a0) {  }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class AmbientLight
        {
        internal AmbientLight (int a0, global::Bentley.DgnPlatformNET.LightSetup a1) {  }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class AngleFormatter
        {
        internal AngleFormatter (global::Bentley.DgnPlatform.AngleFormatter* a0) { m_native = a0; }
        internal AngleFormatter (global::Bentley.DgnPlatformNET.AngleFormatter a0) { if (null != a0) { m_native = (global::Bentley.DgnPlatform.AngleFormatter*)global::Bentley.DgnPlatform.Store.NativeBag.NewBlock (); global::Bentley.DgnPlatform.Store.NativeBag.Copy (m_native, a0.m_native); } }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class AngleParser
        {
        internal AngleParser (global::Bentley.DgnPlatform.AngleParser* a0) { m_native = a0; }
        internal AngleParser (global::Bentley.DgnPlatformNET.AngleParser a0) { if (null != a0) { m_native = (global::Bentley.DgnPlatform.AngleParser*)global::Bentley.DgnPlatform.Store.NativeBag.NewBlock (); global::Bentley.DgnPlatform.Store.NativeBag.Copy (m_native, a0.m_native); } }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class AreaFormatter
        {
        internal AreaFormatter (global::Bentley.DgnPlatformNET.AreaFormatter a0) { if (null != a0) { m_native = (global::Bentley.DgnPlatform.AreaFormatter*)global::Bentley.DgnPlatform.Store.NativeBag.NewBlock (); global::Bentley.DgnPlatform.Store.NativeBag.Copy (m_native, a0.m_native); } }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class AreaParser
        {
        internal AreaParser (global::Bentley.DgnPlatformNET.AreaParser a0) { if (null != a0) { m_native = (global::Bentley.DgnPlatform.AreaParser*)global::Bentley.DgnPlatform.Store.NativeBag.NewBlock (); global::Bentley.DgnPlatform.Store.NativeBag.Copy (m_native, a0.m_native); } }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class AuxiliaryCoordinateSystem
        {
        internal AuxiliaryCoordinateSystem (global::Bentley.DgnPlatform.IAuxCoordSys* a0, object a1) { m_native = a0; m_container = a1; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class BeFileName
        {
        internal BeFileName (global::Bentley.DgnPlatformNET.BeFileName.FileNamePart a0, string a1) {  }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class Caret
        {
        internal Caret (global::Bentley.DgnPlatform.Caret* a0) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DateTimeFormatter
        {
        internal DateTimeFormatter (global::Bentley.DgnPlatformNET.DateTimeFormatter a0) { if (null != a0) { m_native = (global::Bentley.DgnPlatform.DateTimeFormatter*)global::Bentley.DgnPlatform.Store.NativeBag.NewBlock (); global::Bentley.DgnPlatform.Store.NativeBag.Copy (m_native, a0.m_native); } }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnColorMap
        {
        internal DgnColorMap (global::Bentley.DgnPlatform.DgnColorMap* a0, object a1) { m_native = a0; m_container = a1; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnDocumentMoniker
        {
        internal DgnDocumentMoniker (global::Bentley.DgnPlatform.DgnDocumentMoniker* a0, object a1) { m_native = a0; m_container = a1; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnFolderMoniker
        {
        internal DgnFolderMoniker (global::Bentley.DgnPlatform.DgnFolderMoniker* a0) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnFontCollection
        {
        internal DgnFontCollection (global::Bentley.DgnPlatform.DgnFontList* a0, object a1) { m_fontList = a0; m_container = a1; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnFontEnumerator
        {
        internal DgnFontEnumerator (global::Bentley.DgnPlatform.DgnFontList* a0, object a1) { m_fontList = a0; m_container = a1; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnLinkTree
        {
        internal DgnLinkTree (global::Bentley.DgnPlatform.DgnLinkTree* a0) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnLinkTreeBranch
        {
        internal DgnLinkTreeBranch (global::Bentley.DgnPlatform.DgnLinkTreeBranch* a0) {  }
        internal DgnLinkTreeBranch (global::Bentley.DgnPlatform.DgnLinkTreeBranchNative* a0) {  }
        internal DgnLinkTreeBranch (int a0) {  }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnLinkTreeLeaf
        {
        internal DgnLinkTreeLeaf (global::Bentley.DgnPlatform.DgnLinkTreeLeafNative* a0) {  }
        internal DgnLinkTreeLeaf (int a0) {  }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnLinkTreeSpec
        {
        internal DgnLinkTreeSpec (global::Bentley.DgnPlatform.DgnLinkTreeSpec* a0) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnTextSnippet
        {
        internal DgnTextSnippet (global::Bentley.DgnPlatform.DgnTextSnippet* a0) { m_nativeTextSnippet = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnTextSnippetPropertyMask
        {
        internal DgnTextSnippetPropertyMask (global::Bentley.DgnPlatform.DgnTextSnippetPropertyMask* a0) { m_nativePropMask = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnTextStyle
        {
        internal DgnTextStyle (global::Bentley.DgnPlatform.DgnTextStyle* a0) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnTextStyleApplyable
        {
        internal DgnTextStyleApplyable (global::Bentley.DgnPlatform.IDgnTextStyleApplyable* a0, object a1) {  }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnWorkSet
        {
        internal DgnWorkSet (global::Bentley.DgnPlatform.DgnWorkSet* a0) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnWorkSpace
        {
        internal DgnWorkSpace (global::Bentley.DgnPlatform.DgnWorkSpace* a0) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DimensionStyle
        {
        internal DimensionStyle (global::Bentley.DgnPlatform.DimensionStyle* a0) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DimensionStylePropertyMask
        {
        internal DimensionStylePropertyMask (global::Bentley.DgnPlatform.DimStylePropMask* a0) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DirectionFormatter
        {
        internal DirectionFormatter (global::Bentley.DgnPlatformNET.DirectionFormatter a0) { if (null != a0) { m_native = (global::Bentley.DgnPlatform.DirectionFormatter*)global::Bentley.DgnPlatform.Store.NativeBag.NewBlock (); global::Bentley.DgnPlatform.Store.NativeBag.Copy (m_native, a0.m_native); } }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DirectionParser
        {
        internal DirectionParser (global::Bentley.DgnPlatformNET.DirectionParser a0) { if (null != a0) { m_native = (global::Bentley.DgnPlatform.DirectionParser*)global::Bentley.DgnPlatform.Store.NativeBag.NewBlock (); global::Bentley.DgnPlatform.Store.NativeBag.Copy (m_native, a0.m_native); } }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DisplayPath
        {
        internal DisplayPath (global::Bentley.DgnPlatform.DisplayPath* a0, object a1) { m_native = a0; m_container = a1; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DistanceFormatter
        {
        internal DistanceFormatter (global::Bentley.DgnPlatformNET.DistanceFormatter a0) { if (null != a0) { m_native = (global::Bentley.DgnPlatform.DistanceFormatter*)global::Bentley.DgnPlatform.Store.NativeBag.NewBlock (); global::Bentley.DgnPlatform.Store.NativeBag.Copy (m_native, a0.m_native); } }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DistanceParser
        {
        internal DistanceParser (global::Bentley.DgnPlatformNET.DistanceParser a0) { if (null != a0) { m_native = (global::Bentley.DgnPlatform.DistanceParser*)global::Bentley.DgnPlatform.Store.NativeBag.NewBlock (); global::Bentley.DgnPlatform.Store.NativeBag.Copy (m_native, a0.m_native); } }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DoubleFormatter
        {
        internal DoubleFormatter (global::Bentley.DgnPlatformNET.DoubleFormatter a0) { if (null != a0) { m_native = (global::Bentley.DoubleFormatter*)global::Bentley.DgnPlatform.Store.NativeBag.NewBlock (); global::Bentley.DgnPlatform.Store.NativeBag.Copy (m_native, a0.m_native); } }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DoubleParser
        {
        internal DoubleParser (global::Bentley.DgnPlatformNET.DoubleParser a0) { if (null != a0) { m_native = (global::Bentley.DgnPlatform.DoubleParser*)global::Bentley.DgnPlatform.Store.NativeBag.NewBlock (); global::Bentley.DgnPlatform.Store.NativeBag.Copy (m_native, a0.m_native); } }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class FlashLight
        {
        internal FlashLight (int a0, global::Bentley.DgnPlatformNET.LightSetup a1) {  }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class GradientSymbology
        {
        internal GradientSymbology (int a0) {  }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class ItemTypeLibrary
        {
        internal ItemTypeLibrary (global::Bentley.DgnPlatform.ItemTypeLibrary* a0) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LightSetup
        {
        internal LightSetup (global::Bentley.DgnPlatform.LightSetup* a0) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LineStyleParameters
        {
        internal LineStyleParameters (int a0) {  }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LsCacheComponentsEnumerator
        {
        internal LsCacheComponentsEnumerator (global::Bentley.DgnPlatform.LsCacheComponents* a0, object a1) { m_components = a0; m_container = a1; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LsComponentsEnumerator
        {
        internal LsComponentsEnumerator (global::Bentley.DgnPlatform.LsComponentsEnumerator* a0, object a1) { m_components = a0; m_container = a1; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LsDgnFileMap
        {
        internal LsDgnFileMap (global::Bentley.DgnPlatform.LsDgnFileMap* a0, global::Bentley.DgnPlatformNET.DgnFile a1) : base ((global::Bentley.DgnPlatform.LsMap*)a0, a1) {  }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LsResourceFileMap
        {
        internal LsResourceFileMap (global::Bentley.DgnPlatform.LsResourceFileMap* a0) : base ((global::Bentley.DgnPlatform.LsMap*)a0, null) { m_peer = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class Material
        {
        internal Material (global::Bentley.DgnPlatform.Material* a0) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class MaterialTable
        {
        internal MaterialTable (global::Bentley.DgnPlatform.MaterialTable* a0) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class MultilineBreak
        {
        internal MultilineBreak (global::Bentley.DgnPlatform.MultilineBreak* a0) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class MultilinePoint
        {
        internal MultilinePoint (global::Bentley.DgnPlatform.MultilinePoint* a0) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class MultilineStyle
        {
        internal MultilineStyle (global::Bentley.DgnPlatform.MultilineStyle* a0) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class MultilineStylePropertyMask
        {
        internal MultilineStylePropertyMask (global::Bentley.DgnPlatform.MultilineStylePropMask* a0) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class NamedBoundary
        {
        internal NamedBoundary (global::Bentley.DgnPlatform.NamedBoundary* a0, bool a1) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class NamedBoundaryGroup
        {
        internal NamedBoundaryGroup (global::Bentley.DgnPlatform.NamedBoundaryGroup* a0, bool a1) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class NamedGroup
        {
        internal NamedGroup (global::Bentley.DgnPlatform.NamedGroup* a0, bool a1) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class NamedGroupCollection
        {
        internal NamedGroupCollection (global::Bentley.DgnPlatform.NamedGroupCollection* a0) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class NamedView
        {
        internal NamedView (global::Bentley.DgnPlatform.NamedView* a0) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class OrientedBox
        {
        internal OrientedBox (global::Bentley.DgnPlatform.OrientedBox* a0) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class ParagraphProperties
        {
        internal ParagraphProperties (global::Bentley.DgnPlatform.ParagraphProperties* a0) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class PointCloudClipProperties
        {
        internal PointCloudClipProperties (global::Bentley.DgnPlatform.PointCloudClipProperties* a0) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class PointCloudProperties
        {
        internal PointCloudProperties (global::Bentley.DgnPlatform.PointCloudProperties* a0) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class PrinterSpecification
        {
        internal PrinterSpecification (global::Bentley.DgnPlatform.PrinterSpecification* a0) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class RasterClip
        {
        internal RasterClip (global::Bentley.DgnPlatform.RasterClip* a0) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class RasterClipProperties
        {
        internal RasterClipProperties (global::Bentley.DgnPlatform.RasterClipProperties* a0) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class RasterTransparentColorsCollection
        {
        internal RasterTransparentColorsCollection (global::Bentley.DgnPlatform.RasterTransparentColorsCollection* a0) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class RegionParams
        {
        internal RegionParams (global::Bentley.DgnPlatform.RegionParams* a0) {  }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class ScaleDefinition
        {
        internal ScaleDefinition (string a0) { m_name = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class SectionClip
        {
        internal SectionClip (int a0, bool a1) {  }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class SkyDomeLight
        {
        internal SkyDomeLight (int a0, global::Bentley.DgnPlatformNET.LightSetup a1) {  }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class SolarLight
        {
        internal SolarLight (int a0, global::Bentley.DgnPlatformNET.LightSetup a1) {  }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class SolidKernelEntity
        {
        internal SolidKernelEntity (global::Bentley.DgnPlatform.ISolidKernelEntity* a0) {  }
        internal SolidKernelEntity (int a0) {  }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class TextBlock
        {
        internal TextBlock (global::Bentley.DgnPlatform.TextBlock* a0) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class TextBlockProperties
        {
        internal TextBlockProperties (global::Bentley.DgnPlatform.TextBlockProperties* a0) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class TextString
        {
        internal TextString (global::Bentley.DgnPlatform.TextString* a0, object a1) { m_native = a0; m_container = a1; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class TextStylePropertyMask
        {
        internal TextStylePropertyMask (global::Bentley.DgnPlatform.TextStylePropertyMask* a0) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class ViewInformation
        {
        internal ViewInformation (global::Bentley.DgnPlatform.ViewInfo* a0, object a1) { m_native = a0; m_container = a1; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class ViewportInformation
        {
        internal ViewportInformation (global::Bentley.DgnPlatform.ViewPortInfo* a0, object a1) { m_native = a0; m_container = a1; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial struct DgnLinkSet
        {
        internal DgnLinkSet (global::Bentley.DgnPlatform.DgnLinkSet* a0, bool a1) {  }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial struct DgnLinkTargetSpec
        {
        internal DgnLinkTargetSpec (global::Bentley.DgnPlatform.DgnLinkTargetSpec* a0, bool a1) {  }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial struct JointDefinition
        {
        internal JointDefinition (global::Bentley.DgnPlatform.JointDef* a0) {  }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class bentleyManagedWrappers
        {
        internal unsafe partial class DgnPlatform_Utilities : global::DgnPlatformNativeModule
            {
            internal static void ClipDescr_Copy (global::Bentley.DgnPlatform.ClipDescr* a0) { }
            internal static void ClipDescr_GetClipPlanes (global::Bentley.DgnPlatform.ClipDescr* a0) { }
            internal static global::Bentley.DgnPlatform.GPArray* ClipDescr_GetGPA (global::Bentley.DgnPlatform.ClipDescr* a0, bool a1) { return default; }
            internal static int ClipDescr_GetMask (global::Bentley.DgnPlatform.ClipDescr* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<int>(a0, "Mask"); }
            internal static void ClipDescr_GetNext (global::Bentley.DgnPlatform.ClipDescr* a0) { }
            internal static int ClipDescr_GetOutside (global::Bentley.DgnPlatform.ClipDescr* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<int>(a0, "Outside"); }
            internal static int ClipDescr_GetType (global::Bentley.DgnPlatform.ClipDescr* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<int>(a0, "Type"); }
            internal static void SpriteLocation_DecorateViewport (global::Bentley.DgnPlatform.SpriteLocation* a0, global::Bentley.DgnPlatform.Viewport* a1) { }
            internal static global::Bentley.DPoint3d* SpriteLocation_GetLocation (global::Bentley.DgnPlatform.SpriteLocation* a0) { return default; }
            internal static global::Bentley.DgnPlatform.Sprite* SpriteLocation_GetSprite (global::Bentley.DgnPlatform.SpriteLocation* a0) { return default; }
            }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class Materials
        {
        internal unsafe partial class Material : global::DgnPlatformNativeModule
            {
            internal static ulong GetElementIdFromAtomicId (int a0) { return default; }
            }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class Methods
        {
        internal unsafe partial class AngleFormatterInterop : global::DgnPlatformNativeModule
            {
            internal static bool GetAllowNegative (global::Bentley.DgnPlatform.AngleFormatter* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<bool>(a0, "AllowNegative"); }
            internal static int GetAngleMode (global::Bentley.DgnPlatform.AngleFormatter* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<int>(a0, "AngleMode"); }
            internal static int GetAnglePrecision (global::Bentley.DgnPlatform.AngleFormatter* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<int>(a0, "AnglePrecision"); }
            internal static char GetDecimalSeparator (global::Bentley.DgnPlatform.AngleFormatter* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<char>(a0, "DecimalSeparator"); }
            internal static bool GetLeadingZero (global::Bentley.DgnPlatform.AngleFormatter* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<bool>(a0, "LeadingZero"); }
            internal static bool GetTrailingZeros (global::Bentley.DgnPlatform.AngleFormatter* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<bool>(a0, "TrailingZeros"); }
            internal static void SetAllowNegative (global::Bentley.DgnPlatform.AngleFormatter* a0, bool a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "AllowNegative", a1); }
            internal static void SetAngleMode (global::Bentley.DgnPlatform.AngleFormatter* a0, global::Bentley.DgnPlatform.AngleMode a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "AngleMode", a1); }
            internal static void SetAnglePrecision (global::Bentley.DgnPlatform.AngleFormatter* a0, global::Bentley.DgnPlatform.AnglePrecision a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "AnglePrecision", a1); }
            internal static void SetDecimalSeparator (global::Bentley.DgnPlatform.AngleFormatter* a0, char a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "DecimalSeparator", a1); }
            internal static void SetLeadingZero (global::Bentley.DgnPlatform.AngleFormatter* a0, bool a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "LeadingZero", a1); }
            internal static void SetTrailingZeros (global::Bentley.DgnPlatform.AngleFormatter* a0, bool a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "TrailingZeros", a1); }
            }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class Methods
        {
        internal unsafe partial class AngleParserInterop : global::DgnPlatformNativeModule
            {
            internal static int GetAngleMode (global::Bentley.DgnPlatform.AngleParser* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<int>(a0, "AngleMode"); }
            internal static void SetAngleMode (global::Bentley.DgnPlatform.AngleParser* a0, global::Bentley.DgnPlatform.AngleMode a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "AngleMode", a1); }
            }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class Methods
        {
        internal unsafe partial class AreaOrVolumeFormatterBaseInterop : global::DgnPlatformNativeModule
            {
            internal static bool GetLabelDecoratorAsSuffix (global::Bentley.DgnPlatform.AreaOrVolumeFormatterBase* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<bool>(a0, "LabelDecoratorAsSuffix"); }
            internal static global::Bentley.DgnPlatform.UnitDefinition* GetMasterUnit (global::Bentley.DgnPlatform.AreaOrVolumeFormatterBase* a0) { return default; }
            internal static double GetScaleFactor (global::Bentley.DgnPlatform.AreaOrVolumeFormatterBase* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "ScaleFactor"); }
            internal static bool GetShowUnitLabel (global::Bentley.DgnPlatform.AreaOrVolumeFormatterBase* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<bool>(a0, "ShowUnitLabel"); }
            internal static global::Bentley.DgnPlatform.UnitDefinition* GetStorageUnit (global::Bentley.DgnPlatform.AreaOrVolumeFormatterBase* a0) { return default; }
            internal static double GetUorPerStorageUnit (global::Bentley.DgnPlatform.AreaOrVolumeFormatterBase* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "UorPerStorageUnit"); }
            internal static void SetLabelDecoratorAsSuffix (global::Bentley.DgnPlatform.AreaOrVolumeFormatterBase* a0, bool a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "LabelDecoratorAsSuffix", a1); }
            internal static void SetScaleFactor (global::Bentley.DgnPlatform.AreaOrVolumeFormatterBase* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "ScaleFactor", a1); }
            internal static void SetShowUnitLabel (global::Bentley.DgnPlatform.AreaOrVolumeFormatterBase* a0, bool a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "ShowUnitLabel", a1); }
            internal static void SetUorPerStorageUnit (global::Bentley.DgnPlatform.AreaOrVolumeFormatterBase* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "UorPerStorageUnit", a1); }
            }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class Methods
        {
        internal unsafe partial class AreaParserInterop : global::DgnPlatformNativeModule
            {
            internal static double GetMasterUnitScale (global::Bentley.DgnPlatform.AreaOrVolumeParser* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "MasterUnitScale"); }
            internal static double GetScale (global::Bentley.DgnPlatform.AreaOrVolumeParser* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "Scale"); }
            internal static void SetMasterUnitScale (global::Bentley.DgnPlatform.AreaOrVolumeParser* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "MasterUnitScale", a1); }
            internal static void SetScale (global::Bentley.DgnPlatform.AreaOrVolumeParser* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Scale", a1); }
            }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class Methods
        {
        internal unsafe partial class DateTimeFormatterInterop : global::DgnPlatformNativeModule
            {
            internal static void AppendFormatPart (global::Bentley.DgnPlatform.DateTimeFormatter* a0, global::Bentley.DgnPlatform.DateTimeFormatPart a1) { }
            internal static void ClearFormatParts (global::Bentley.DgnPlatform.DateTimeFormatter* a0) { }
            internal static char GetDateSeparator (global::Bentley.DgnPlatform.DateTimeFormatter* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<char>(a0, "DateSeparator"); }
            internal static char GetDecimalSeparator (global::Bentley.DgnPlatform.DateTimeFormatter* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<char>(a0, "DecimalSeparator"); }
            internal static int GetFractionalSecondPrecision (global::Bentley.DgnPlatform.DateTimeFormatter* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<int>(a0, "FractionalSecondPrecision"); }
            internal static char GetTimeSeparator (global::Bentley.DgnPlatform.DateTimeFormatter* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<char>(a0, "TimeSeparator"); }
            internal static bool GetTrailingZeros (global::Bentley.DgnPlatform.DateTimeFormatter* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<bool>(a0, "TrailingZeros"); }
            internal static void Reset (global::Bentley.DgnPlatform.DateTimeFormatter* a0) { }
            internal static void SetDateSeparator (global::Bentley.DgnPlatform.DateTimeFormatter* a0, char a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "DateSeparator", a1); }
            internal static void SetDecimalSeparator (global::Bentley.DgnPlatform.DateTimeFormatter* a0, char a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "DecimalSeparator", a1); }
            internal static void SetFractionalSecondPrecision (global::Bentley.DgnPlatform.DateTimeFormatter* a0, byte a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "FractionalSecondPrecision", a1); }
            internal static void SetTimeSeparator (global::Bentley.DgnPlatform.DateTimeFormatter* a0, char a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "TimeSeparator", a1); }
            internal static void SetTrailingZeros (global::Bentley.DgnPlatform.DateTimeFormatter* a0, bool a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "TrailingZeros", a1); }
            }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class Methods
        {
        internal unsafe partial class DirectionFormatterInterop : global::DgnPlatformNativeModule
            {
            internal static bool GetAddTrueNorth (global::Bentley.DgnPlatform.DirectionFormatter* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<bool>(a0, "AddTrueNorth"); }
            internal static global::Bentley.DgnPlatform.AngleFormatter* GetAngleFormatter (global::Bentley.DgnPlatform.DirectionFormatter* a0) { return default; }
            internal static double GetBaseAngle (global::Bentley.DgnPlatform.DirectionFormatter* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "BaseAngle"); }
            internal static bool GetBearingSpaces (global::Bentley.DgnPlatform.DirectionFormatter* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<bool>(a0, "BearingSpaces"); }
            internal static bool GetClockwise (global::Bentley.DgnPlatform.DirectionFormatter* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<bool>(a0, "Clockwise"); }
            internal static int GetFormat (global::Bentley.DgnPlatform.DirectionFormatter* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<int>(a0, "Format"); }
            internal static double GetTrueNorthValue (global::Bentley.DgnPlatform.DirectionFormatter* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "TrueNorthValue"); }
            internal static void SetAddTrueNorth (global::Bentley.DgnPlatform.DirectionFormatter* a0, bool a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "AddTrueNorth", a1); }
            internal static void SetAngleFormatter (global::Bentley.DgnPlatform.DirectionFormatter* a0, global::Bentley.DgnPlatform.AngleFormatter* a1) { }
            internal static void SetBaseAngle (global::Bentley.DgnPlatform.DirectionFormatter* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "BaseAngle", a1); }
            internal static void SetBearingSpaces (global::Bentley.DgnPlatform.DirectionFormatter* a0, bool a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "BearingSpaces", a1); }
            internal static void SetClockwise (global::Bentley.DgnPlatform.DirectionFormatter* a0, bool a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Clockwise", a1); }
            internal static void SetFormat (global::Bentley.DgnPlatform.DirectionFormatter* a0, global::Bentley.DgnPlatform.DirectionMode a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Format", a1); }
            internal static void SetTrueNorthValue (global::Bentley.DgnPlatform.DirectionFormatter* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "TrueNorthValue", a1); }
            }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class Methods
        {
        internal unsafe partial class DirectionParserInterop : global::DgnPlatformNativeModule
            {
            internal static global::Bentley.DgnPlatform.AngleParser* GetAngleParser (global::Bentley.DgnPlatform.DirectionParser* a0) { return default; }
            internal static double GetBaseDirection (global::Bentley.DgnPlatform.DirectionParser* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "BaseDirection"); }
            internal static bool GetClockwise (global::Bentley.DgnPlatform.DirectionParser* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<bool>(a0, "Clockwise"); }
            internal static int GetDirectionMode (global::Bentley.DgnPlatform.DirectionParser* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<int>(a0, "DirectionMode"); }
            internal static double GetTrueNorthValue (global::Bentley.DgnPlatform.DirectionParser* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "TrueNorthValue"); }
            internal static void SetBaseDirection (global::Bentley.DgnPlatform.DirectionParser* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "BaseDirection", a1); }
            internal static void SetClockwise (global::Bentley.DgnPlatform.DirectionParser* a0, bool a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Clockwise", a1); }
            internal static void SetDirectionMode (global::Bentley.DgnPlatform.DirectionParser* a0, global::Bentley.DgnPlatform.DirectionMode a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "DirectionMode", a1); }
            internal static void SetTrueNorthValue (global::Bentley.DgnPlatform.DirectionParser* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "TrueNorthValue", a1); }
            }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class Methods
        {
        internal unsafe partial class DistanceFormatterInterop : global::DgnPlatformNativeModule
            {
            internal static bool GetDgnCoordReadOutCapable (global::Bentley.DgnPlatform.DistanceFormatter* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<bool>(a0, "DgnCoordReadOutCapable"); }
            internal static int GetDwgUnitFormat (global::Bentley.DgnPlatform.DistanceFormatter* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<int>(a0, "DwgUnitFormat"); }
            internal static global::Bentley.DgnPlatform.UnitDefinition* GetMasterUnit (global::Bentley.DgnPlatform.DistanceFormatter* a0) { return default; }
            internal static double GetMinimumRes (global::Bentley.DgnPlatform.DistanceFormatter* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "MinimumRes"); }
            internal static double GetScaleFactor (global::Bentley.DgnPlatform.DistanceFormatter* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "ScaleFactor"); }
            internal static global::Bentley.DgnPlatform.UnitDefinition* GetStorageUnit (global::Bentley.DgnPlatform.DistanceFormatter* a0) { return default; }
            internal static global::Bentley.DgnPlatform.UnitDefinition* GetSubUnit (global::Bentley.DgnPlatform.DistanceFormatter* a0) { return default; }
            internal static bool GetSuppressZeroMasterUnits (global::Bentley.DgnPlatform.DistanceFormatter* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<bool>(a0, "SuppressZeroMasterUnits"); }
            internal static bool GetSuppressZeroSubUnits (global::Bentley.DgnPlatform.DistanceFormatter* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<bool>(a0, "SuppressZeroSubUnits"); }
            internal static int GetUnitFormat (global::Bentley.DgnPlatform.DistanceFormatter* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<int>(a0, "UnitFormat"); }
            internal static bool GetUnitLabelFlag (global::Bentley.DgnPlatform.DistanceFormatter* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<bool>(a0, "UnitLabelFlag"); }
            internal static double GetUorPerStorageUnit (global::Bentley.DgnPlatform.DistanceFormatter* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "UorPerStorageUnit"); }
            internal static void InitializeForDwg (global::Bentley.DgnPlatform.DistanceFormatter* a0, global::Bentley.DgnPlatform.ModelInfo* a1) { }
            internal static void SetDgnCoordReadOutCapable (global::Bentley.DgnPlatform.DistanceFormatter* a0, bool a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "DgnCoordReadOutCapable", a1); }
            internal static void SetDwgUnitFormat (global::Bentley.DgnPlatform.DistanceFormatter* a0, global::Bentley.DgnPlatform.DwgUnitFormat a1, int a2) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "DwgUnitFormat", a1); }
            internal static void SetScaleFactor (global::Bentley.DgnPlatform.DistanceFormatter* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "ScaleFactor", a1); }
            internal static void SetSuppressZeroMasterUnits (global::Bentley.DgnPlatform.DistanceFormatter* a0, bool a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "SuppressZeroMasterUnits", a1); }
            internal static void SetSuppressZeroSubUnits (global::Bentley.DgnPlatform.DistanceFormatter* a0, bool a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "SuppressZeroSubUnits", a1); }
            internal static void SetUnitFormat (global::Bentley.DgnPlatform.DistanceFormatter* a0, global::Bentley.DgnPlatform.DgnUnitFormat a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "UnitFormat", a1); }
            internal static void SetUnitLabelFlag (global::Bentley.DgnPlatform.DistanceFormatter* a0, bool a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "UnitLabelFlag", a1); }
            internal static void SetUorPerStorageUnit (global::Bentley.DgnPlatform.DistanceFormatter* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "UorPerStorageUnit", a1); }
            }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class Methods
        {
        internal unsafe partial class DistanceParserInterop : global::DgnPlatformNativeModule
            {
            internal static char* GetMasterUnitLabel (global::Bentley.DgnPlatform.DistanceParser* a0) { return default; }
            internal static double GetMasterUnitScale (global::Bentley.DgnPlatform.DistanceParser* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "MasterUnitScale"); }
            internal static double GetScale (global::Bentley.DgnPlatform.DistanceParser* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "Scale"); }
            internal static char* GetSubUnitLabel (global::Bentley.DgnPlatform.DistanceParser* a0) { return default; }
            internal static double GetSubUnitScale (global::Bentley.DgnPlatform.DistanceParser* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "SubUnitScale"); }
            internal static void SetMasterUnitScale (global::Bentley.DgnPlatform.DistanceParser* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "MasterUnitScale", a1); }
            internal static void SetScale (global::Bentley.DgnPlatform.DistanceParser* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Scale", a1); }
            internal static void SetSubUnitScale (global::Bentley.DgnPlatform.DistanceParser* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "SubUnitScale", a1); }
            }
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial class DgnECManager
        {
        internal global::Bentley.ECObjects.Schema.IECClass LocateManagedClass (int a0, global::Bentley.DgnPlatformNET.DgnFile a1) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    partial interface IDgnECNetChangeListener
        {
        int GetPriority ();
        }
    }
namespace Bentley.DgnPlatformNET.Provenance
    {
    unsafe partial class DgnProvenanceAttribute
        {
        internal void OnDispose () { }
        internal void OnFinalize () { }
        }
    }
namespace Bentley.DgnPlatformNET.Provenance
    {
    unsafe partial class DgnProvenanceManager
        {
        internal void OnDispose () { }
        internal void OnFinalize () { }
        }
    }
namespace Bentley.DgnPlatformNET.Provenance
    {
    unsafe partial class DgnSource
        {
        internal void OnDispose () { }
        internal void OnFinalize () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class ACSManager
        {
        internal static int GetNativeP () { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class AngleFormatter
        {
        internal void FreeMarshaller () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class AngleParser
        {
        internal void FreeMarshaller () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class AreaFormatter
        {
        internal void FreeMarshaller () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class AreaParser
        {
        internal void FreeMarshaller () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class AuxiliaryCoordinateSystem
        {
        internal void DoDispose () { }
        internal void DoUnmanagedDispose () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class BeFileName
        {
        internal global::Bentley.DgnPlatformNET.ParseFileNameResult ParseName () { return default; }
        internal void SetNative (global::Bentley.BeFileName* a0) { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class BGNetToCommonGeometry
        {
        internal global::Bentley.GeometryNET.Common.IGeometry CurvePrimitiveToPrimitiveCurveOrCoordinate (global::Bentley.GeometryNET.CurvePrimitive a0) { return default; }
        internal global::Bentley.GeometryNET.Common.IGeometry CurveVectorToIGeometry (global::Bentley.GeometryNET.CurveVector a0) { return default; }
        internal global::Bentley.GeometryNET.Common.IGeometry MSBsplineSurfaceToIGeometry (global::Bentley.GeometryNET.MSBsplineSurface a0) { return default; }
        internal global::Bentley.GeometryNET.Common.IGeometry PolyfaceToIGeometry (global::Bentley.GeometryNET.PolyfaceHeader a0) { return default; }
        internal global::Bentley.GeometryNET.Common.IGeometry SolidPrimitiveToIGeometry (global::Bentley.GeometryNET.SolidPrimitive a0) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class BitMask
        {
        internal void DisposeInternals () { }
        internal void FinalizeInternals () { }
        internal static void* GetBits (global::Bentley.BitMask* a0) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class ClipPlaneSet
        {
        internal void DisposeNative () { }
        internal void FinalizeNative () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class ColorBook
        {
        internal void FinalizeNative () { }
        internal global::Bentley.DgnPlatformNET.ColorBookEntry GetEntry (int a0) { return default; }
        internal void ReleaseNative () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class Convert
        {
        internal static double[] DoubleVectorToManaged (int a0) { return default; }
        internal static global::Bentley.DgnPlatformNET.GradientSymbology GradientSymbToManaged (int a0) { return default; }
        internal static global::Bentley.DgnPlatformNET.LineStyleParameters LineStyleParamsToManaged (int a0) { return default; }
        internal static global::Bentley.DgnPlatformNET.DgnFont pzg (int a0, global::Bentley.DgnPlatformNET.DgnFontNumberMap a1) { return default; }
        internal static global::Bentley.DgnPlatformNET.DgnFont pzg (int a0, object a1) { return default; }
        internal static global::Bentley.DgnPlatformNET.UnitListItem UnitListItemToManaged (int a0) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class CustomItemHost
        {
        internal global::Bentley.DgnPlatformNET.DgnEC.IDgnECInstance ApplyCustomItem (global::Bentley.DgnPlatformNET.ItemType a0, bool a1) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class CustomProperty
        {
        internal global::Bentley.DgnPlatform.CustomProperty* GetNative () { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class CustomPropertyContainer
        {
        internal global::Bentley.DgnPlatformNET.CustomProperty AddProperty (string a0, bool a1) { return default; }
        internal int GetPropertyByName (string a0) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DateTimeFormatter
        {
        internal void FreeMarshaller () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DesignHistory
        {
        internal global::Bentley.DgnPlatformNET.RevisionNumber ParseRevisionNumber (string a0, string a1) { return new global::Bentley.DgnPlatformNET.RevisionNumber (a0); }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DesignHistoryRestore
        {
        internal static global::Bentley.DgnPlatformNET.StatusInt Restore (global::Bentley.DgnPlatformNET.DgnFile a0, global::Bentley.DgnPlatformNET.RevisionNumber a1, bool a2, bool a3) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnCommonGeometry
        {
        internal static int EncodeJustifcation (global::Bentley.DgnPlatformNET.TextElementJustification a0) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnDocument
        {
        internal global::Bentley.DgnPlatformNET.DgnDocumentMoniker GetMoniker () { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnDocumentMoniker
        {
        internal static global::Bentley.DgnPlatformNET.DgnDocumentMoniker CreateFromFileName (string a0, string a1) { return default; }
        internal string ResolveFileName (out global::Bentley.DgnPlatformNET.StatusInt a0, bool a1) { a0 = default; return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnFile
        {
        internal static global::Bentley.DgnPlatformNET.DgnFile GetDgnFile (global::System.IntPtr a0) { return default; }
        internal global::Bentley.DgnPlatformNET.DgnDocument GetDocument () { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnFolder
        {
        internal void OnDispose () { }
        internal void OnFinalize () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnFolderMoniker
        {
        internal void OnDispose () { }
        internal void OnFinalize () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnFontCollection
        {
        internal void ReleaseOnDispose () { }
        internal void ReleaseOnFinalize () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnFontEnumerator
        {
        internal void ReleaseOnDispose () { }
        internal void ReleaseOnFinalize () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnLinkManager
        {
        internal static global::Bentley.DgnPlatformNET.DgnLinkTreeLeaf CreateLink (out global::Bentley.DgnPlatformNET.StatusInt a0, string a1) { a0 = default; return default; }
        internal static global::Bentley.DgnPlatformNET.DgnLinkTreeSpec CreateTreeSpec (string a0, global::Bentley.DgnPlatformNET.DgnDocumentMoniker a1, global::Bentley.DgnPlatformNET.DgnLinkTreeKey a2) { return default; }
        internal static global::Bentley.DgnPlatformNET.DgnLinkTreeSpec FindProjectTree (string a0, global::Bentley.DgnPlatformNET.DgnDocument a1) { return default; }
        internal static global::Bentley.DgnPlatformNET.DgnLinkTree ReadLinkTree (global::Bentley.DgnPlatformNET.DgnLinkTreeSpec a0, bool a1) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnLinkTree
        {
        internal global::Bentley.DgnPlatformNET.DgnLinkTreeNode FindNode (string a0, bool a1) { return default; }
        internal void PostDispose () { }
        internal void PreDispose () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnLinkTreeBranch
        {
        internal global::Bentley.DgnPlatformNET.StatusInt FindChildIndex (string a0, ref int a1) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnLinkTreeLeaf
        {
        internal global::Bentley.DgnPlatformNET.StatusInt SetName (string a0, bool a1) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnLinkTreeSpec
        {
        internal void PostDispose () { }
        internal void PreDispose () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnProjectInfo
        {
        internal void DisposeManaged () { }
        internal void ReleaseNative () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnTextSnippetPropertyMask
        {
        internal void Disposing (bool a0) { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnWorkSet
        {
        internal void OnDispose () { }
        internal void OnFinalize () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnWorkSetInfo
        {
        internal void OnDispose () { }
        internal void OnFinalize () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnWorkSpace
        {
        internal void OnDispose () { }
        internal void OnFinalize () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DimensionStyle
        {
        internal void OnDispose () { }
        internal void OnFinalize () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DimensionStylePropertyMask
        {
        internal void OnDispose () { }
        internal void OnFinalize () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DimStylePropMask
        {
        internal bool Cs_anyBitSet (global::Bentley.DgnPlatform.DimStylePropMask* a0) { return default; }
        internal void Cs_clearAllBits (global::Bentley.DgnPlatform.DimStylePropMask* a0) { }
        internal void Cs_freeMarshaller (global::Bentley.ReleaseMarshaller* a0, global::Bentley.IRefCounted* a1) { }
        internal bool Cs_getPropertyBit (global::Bentley.DgnPlatform.DimStylePropMask* a0, global::Bentley.DgnPlatform.DimStyleProp a1) { return default; }
        internal bool Cs_getTemplateBit (global::Bentley.DgnPlatform.DimStylePropMask* a0, global::Bentley.DgnPlatform.DimStyleProp a1, int a2) { return default; }
        internal void Cs_setAllFromMask (global::Bentley.DgnPlatform.DimStylePropMask* a0, global::Bentley.DgnPlatform.DimStylePropMask* a1) { }
        internal int Cs_setPropertyBit (global::Bentley.DgnPlatform.DimStylePropMask* a0, global::Bentley.DgnPlatform.DimStyleProp a1, bool a2) { return default; }
        internal int Cs_setTemplateBit (global::Bentley.DgnPlatform.DimStylePropMask* a0, global::Bentley.DgnPlatform.DimStyleProp a1, bool a2, int a3) { return default; }
        internal void DestroyNative () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DirectionFormatter
        {
        internal void FreeMarshaller () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DirectionParser
        {
        internal void FreeMarshaller () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DisplayPath
        {
        internal void Unmanaged_Dispose () { }
        internal void Unmanaged_Finalize () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DisplayRuleSet
        {
        internal void Disposing (bool a0) { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DisplayStyle
        {
        internal void Destruct () { }
        internal void FreeNative () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DisplayStyleGroundPlane
        {
        internal void FreeNative () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DistanceFormatter
        {
        internal void FreeMarshaller () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DistanceParser
        {
        internal void FreeMarshaller () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DoubleFormatter
        {
        internal void ReleaseNativeHandle () { }
        internal void ReleaseNativeHandleNoMngCleanup () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DoubleParser
        {
        internal void FreeMarshaller () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class ElementHeaderOverrides
        {
        internal int Cs_adjustLevel (global::Bentley.DgnPlatform.ElemHeaderOverrides* a0, int a1, global::Bentley.DgnPlatform.DgnModelRef* a2) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class ElementPropertiesGetter
        {
        internal void DisposeNative () { }
        internal void FinalizeNative () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class ElementPropertiesSetter
        {
        internal void DisposeNative () { }
        internal void FinalizeNative () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class IDisplayRuleAction
        {
        internal void OnDispose () { }
        internal void OnFinalize () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class IndentationData
        {
        internal void DisposeNative () { }
        internal void FinalizeNative () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class IPickListNetProvider
        {
        internal void Dispose__OfIPickListNetProvider () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class ItemTypeLibrary
        {
        internal global::Bentley.DgnPlatformNET.CustomPropertyType AddCustomType (string a0, bool a1) { return default; }
        internal global::Bentley.DgnPlatformNET.ItemType AddItemType (string a0, bool a1) { return default; }
        internal global::Bentley.DgnPlatformNET.ItemTypeLibrary CloneForFile (global::Bentley.DgnPlatformNET.DgnFile a0, bool a1) { return default; }
        internal static global::Bentley.DgnPlatformNET.ItemTypeLibrary Create (string a0, global::Bentley.DgnPlatformNET.DgnFile a1, bool a2) { return default; }
        internal global::Bentley.DgnPlatformNET.ItemTypeLibraryComponent GetPropertyContainerById (uint a0) { return default; }
        internal global::Bentley.DgnPlatformNET.ItemTypeLibraryComponent LookupPropertyByGuid (uint a0) { return default; }
        internal static void RegisterNativeTransactionListener () { }
        internal void ReleaseManagedResources () { }
        internal void ReleaseUnmanagedResources () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class Light
        {
        internal void InitializePeer (global::Bentley.DgnPlatform.Light* a0, object a1) { }
        internal void ona () { }
        internal void onb () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LightElement
        {
        internal global::Bentley.DgnPlatformNET.Elements.Element GetElement () { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LightElementCollection
        {
        internal void DisposeManaged () { }
        internal void DisposeUnmanaged () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LightElementEnumerator
        {
        internal void FreeImpl () { }
        internal global::Bentley.DgnPlatformNET.LightElement GetMember () { return default; }
        internal bool MoveNextInternal () { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LightManager
        {
        internal static global::Bentley.DgnPlatformNET.LightElementCollection FindLightsInModelRef (global::Bentley.DgnPlatformNET.DgnModelRef a0) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LightMapEnumerator
        {
        internal void FreeImpl () { }
        internal global::Bentley.DgnPlatformNET.LightMap GetMember () { return default; }
        internal bool MoveNextInternal () { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LightSetup
        {
        internal void DisposeManaged () { }
        internal void DisposeUnmanaged () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LightSetupCollection
        {
        internal void FreeImpl () { }
        internal void InitDefaults () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LightSetupEntryEnumerator
        {
        internal void FreeImpl () { }
        internal global::Bentley.DgnPlatformNET.LightSetupEntry GetMember () { return default; }
        internal bool MoveNextInternal () { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LightSetupEnumerator
        {
        internal void FreeImpl () { }
        internal global::Bentley.DgnPlatformNET.LightSetup GetMember () { return default; }
        internal bool MoveNextInternal () { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LineStyleParameters
        {
        internal global::Bentley.DgnPlatform.LineStyleParams* GetNativeP () { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LsCacheComponent
        {
        internal void DisposeManaged () { }
        internal void ReleaseNative () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LsCacheComponentsCollection
        {
        internal void DisposeManaged () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LsCacheComponentsEnumerator
        {
        internal void DisposeManaged () { }
        internal global::Bentley.DgnPlatformNET.LsCacheComponent GetMember () { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LsComponent
        {
        internal void InstanceDispose () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LsComponentsCollection
        {
        internal void Dispose (bool a0) { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LsComponentsEnumerator
        {
        internal void Dispose (bool a0) { }
        internal global::Bentley.DgnPlatformNET.LsComponent GetMember () { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LsMap
        {
        internal void Destruct () { }
        internal void FreeNative () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LsSymbolGraphicsCreator
        {
        internal void InstanceDispose () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LxoCellularProcedure
        {
        internal double LxoCellularProcedure_get_AmplitudeRatio (global::Bentley.DgnPlatform.LxoCellularProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "AmplitudeRatio"); }
        internal double LxoCellularProcedure_get_Bias (global::Bentley.DgnPlatform.LxoCellularProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "Bias"); }
        internal double LxoCellularProcedure_get_CellAlpha (global::Bentley.DgnPlatform.LxoCellularProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "CellAlpha"); }
        internal global::Bentley.RgbFactor LxoCellularProcedure_get_CellColor (global::Bentley.DgnPlatform.LxoCellularProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<global::Bentley.RgbFactor>(a0, "CellColor"); }
        internal int LxoCellularProcedure_get_CellularType (global::Bentley.DgnPlatform.LxoCellularProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<int>(a0, "CellularType"); }
        internal double LxoCellularProcedure_get_CellValue (global::Bentley.DgnPlatform.LxoCellularProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "CellValue"); }
        internal double LxoCellularProcedure_get_CellWidth (global::Bentley.DgnPlatform.LxoCellularProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "CellWidth"); }
        internal double LxoCellularProcedure_get_FillerAlpha (global::Bentley.DgnPlatform.LxoCellularProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "FillerAlpha"); }
        internal global::Bentley.RgbFactor LxoCellularProcedure_get_FillerColor (global::Bentley.DgnPlatform.LxoCellularProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<global::Bentley.RgbFactor>(a0, "FillerColor"); }
        internal double LxoCellularProcedure_get_FillerValue (global::Bentley.DgnPlatform.LxoCellularProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "FillerValue"); }
        internal int LxoCellularProcedure_get_Frequencies (global::Bentley.DgnPlatform.LxoCellularProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<int>(a0, "Frequencies"); }
        internal double LxoCellularProcedure_get_FrequencyRatio (global::Bentley.DgnPlatform.LxoCellularProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "FrequencyRatio"); }
        internal double LxoCellularProcedure_get_Gain (global::Bentley.DgnPlatform.LxoCellularProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "Gain"); }
        internal double LxoCellularProcedure_get_HueVariation (global::Bentley.DgnPlatform.LxoCellularProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "HueVariation"); }
        internal double LxoCellularProcedure_get_SaturationVariation (global::Bentley.DgnPlatform.LxoCellularProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "SaturationVariation"); }
        internal double LxoCellularProcedure_get_TransitionWidth (global::Bentley.DgnPlatform.LxoCellularProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "TransitionWidth"); }
        internal double LxoCellularProcedure_get_ValueVariation (global::Bentley.DgnPlatform.LxoCellularProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "ValueVariation"); }
        internal void LxoCellularProcedure_set_AmplitudeRatio (global::Bentley.DgnPlatform.LxoCellularProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "AmplitudeRatio", a1); }
        internal void LxoCellularProcedure_set_Bias (global::Bentley.DgnPlatform.LxoCellularProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Bias", a1); }
        internal void LxoCellularProcedure_set_CellAlpha (global::Bentley.DgnPlatform.LxoCellularProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "CellAlpha", a1); }
        internal void LxoCellularProcedure_set_CellColor (global::Bentley.DgnPlatform.LxoCellularProcedure* a0, double a1, double a2, double a3) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "CellColor", new global::Bentley.RgbFactor { red = a1, green = a2, blue = a3 }); }
        internal void LxoCellularProcedure_set_CellularType (global::Bentley.DgnPlatform.LxoCellularProcedure* a0, global::Bentley.DgnPlatform.LxoCellularProcedure.CellularType a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "CellularType", a1); }
        internal void LxoCellularProcedure_set_CellValue (global::Bentley.DgnPlatform.LxoCellularProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "CellValue", a1); }
        internal void LxoCellularProcedure_set_CellWidth (global::Bentley.DgnPlatform.LxoCellularProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "CellWidth", a1); }
        internal void LxoCellularProcedure_set_FillerAlpha (global::Bentley.DgnPlatform.LxoCellularProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "FillerAlpha", a1); }
        internal void LxoCellularProcedure_set_FillerColor (global::Bentley.DgnPlatform.LxoCellularProcedure* a0, double a1, double a2, double a3) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "FillerColor", new global::Bentley.RgbFactor { red = a1, green = a2, blue = a3 }); }
        internal void LxoCellularProcedure_set_FillerValue (global::Bentley.DgnPlatform.LxoCellularProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "FillerValue", a1); }
        internal void LxoCellularProcedure_set_Frequencies (global::Bentley.DgnPlatform.LxoCellularProcedure* a0, int a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Frequencies", a1); }
        internal void LxoCellularProcedure_set_FrequencyRatio (global::Bentley.DgnPlatform.LxoCellularProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "FrequencyRatio", a1); }
        internal void LxoCellularProcedure_set_Gain (global::Bentley.DgnPlatform.LxoCellularProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Gain", a1); }
        internal void LxoCellularProcedure_set_HueVariation (global::Bentley.DgnPlatform.LxoCellularProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "HueVariation", a1); }
        internal void LxoCellularProcedure_set_SaturationVariation (global::Bentley.DgnPlatform.LxoCellularProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "SaturationVariation", a1); }
        internal void LxoCellularProcedure_set_TransitionWidth (global::Bentley.DgnPlatform.LxoCellularProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "TransitionWidth", a1); }
        internal void LxoCellularProcedure_set_ValueVariation (global::Bentley.DgnPlatform.LxoCellularProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "ValueVariation", a1); }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LxoCheckerProcedure
        {
        internal double LxoCheckerProcedure_get_Alpha1 (global::Bentley.DgnPlatform.LxoCheckerProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "Alpha1"); }
        internal double LxoCheckerProcedure_get_Alpha2 (global::Bentley.DgnPlatform.LxoCheckerProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "Alpha2"); }
        internal double LxoCheckerProcedure_get_Bias (global::Bentley.DgnPlatform.LxoCheckerProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "Bias"); }
        internal int LxoCheckerProcedure_get_CheckerType (global::Bentley.DgnPlatform.LxoCheckerProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<int>(a0, "CheckerType"); }
        internal global::Bentley.RgbFactor LxoCheckerProcedure_get_Color1 (global::Bentley.DgnPlatform.LxoCheckerProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<global::Bentley.RgbFactor>(a0, "Color1"); }
        internal global::Bentley.RgbFactor LxoCheckerProcedure_get_Color2 (global::Bentley.DgnPlatform.LxoCheckerProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<global::Bentley.RgbFactor>(a0, "Color2"); }
        internal double LxoCheckerProcedure_get_Gain (global::Bentley.DgnPlatform.LxoCheckerProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "Gain"); }
        internal double LxoCheckerProcedure_get_TransitionWidth (global::Bentley.DgnPlatform.LxoCheckerProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "TransitionWidth"); }
        internal double LxoCheckerProcedure_get_Value1 (global::Bentley.DgnPlatform.LxoCheckerProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "Value1"); }
        internal double LxoCheckerProcedure_get_Value2 (global::Bentley.DgnPlatform.LxoCheckerProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "Value2"); }
        internal void LxoCheckerProcedure_set_Alpha1 (global::Bentley.DgnPlatform.LxoCheckerProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Alpha1", a1); }
        internal void LxoCheckerProcedure_set_Alpha2 (global::Bentley.DgnPlatform.LxoCheckerProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Alpha2", a1); }
        internal void LxoCheckerProcedure_set_Bias (global::Bentley.DgnPlatform.LxoCheckerProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Bias", a1); }
        internal void LxoCheckerProcedure_set_CheckerType (global::Bentley.DgnPlatform.LxoCheckerProcedure* a0, global::Bentley.DgnPlatform.LxoCheckerProcedure.CheckerType a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "CheckerType", a1); }
        internal void LxoCheckerProcedure_set_Color1 (global::Bentley.DgnPlatform.LxoCheckerProcedure* a0, double a1, double a2, double a3) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Color1", new global::Bentley.RgbFactor { red = a1, green = a2, blue = a3 }); }
        internal void LxoCheckerProcedure_set_Color2 (global::Bentley.DgnPlatform.LxoCheckerProcedure* a0, double a1, double a2, double a3) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Color2", new global::Bentley.RgbFactor { red = a1, green = a2, blue = a3 }); }
        internal void LxoCheckerProcedure_set_Gain (global::Bentley.DgnPlatform.LxoCheckerProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Gain", a1); }
        internal void LxoCheckerProcedure_set_TransitionWidth (global::Bentley.DgnPlatform.LxoCheckerProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "TransitionWidth", a1); }
        internal void LxoCheckerProcedure_set_Value1 (global::Bentley.DgnPlatform.LxoCheckerProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Value1", a1); }
        internal void LxoCheckerProcedure_set_Value2 (global::Bentley.DgnPlatform.LxoCheckerProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Value2", a1); }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LxoConstantProcedure
        {
        internal global::Bentley.RgbFactor LxoConstantProcedure_get_Color (global::Bentley.DgnPlatform.LxoConstantProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<global::Bentley.RgbFactor>(a0, "Color"); }
        internal double LxoConstantProcedure_get_Value (global::Bentley.DgnPlatform.LxoConstantProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "Value"); }
        internal void LxoConstantProcedure_set_Color (global::Bentley.DgnPlatform.LxoConstantProcedure* a0, double a1, double a2, double a3) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Color", new global::Bentley.RgbFactor { red = a1, green = a2, blue = a3 }); }
        internal void LxoConstantProcedure_set_Value (global::Bentley.DgnPlatform.LxoConstantProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Value", a1); }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LxoDotProcedure
        {
        internal double LxoDotProcedure_get_Bias (global::Bentley.DgnPlatform.LxoDotProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "Bias"); }
        internal double LxoDotProcedure_get_DotAlpha (global::Bentley.DgnPlatform.LxoDotProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "DotAlpha"); }
        internal global::Bentley.RgbFactor LxoDotProcedure_get_DotColor (global::Bentley.DgnPlatform.LxoDotProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<global::Bentley.RgbFactor>(a0, "DotColor"); }
        internal int LxoDotProcedure_get_DotType (global::Bentley.DgnPlatform.LxoDotProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<int>(a0, "DotType"); }
        internal double LxoDotProcedure_get_DotValue (global::Bentley.DgnPlatform.LxoDotProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "DotValue"); }
        internal double LxoDotProcedure_get_DotWidth (global::Bentley.DgnPlatform.LxoDotProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "DotWidth"); }
        internal double LxoDotProcedure_get_FillerAlpha (global::Bentley.DgnPlatform.LxoDotProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "FillerAlpha"); }
        internal global::Bentley.RgbFactor LxoDotProcedure_get_FillerColor (global::Bentley.DgnPlatform.LxoDotProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<global::Bentley.RgbFactor>(a0, "FillerColor"); }
        internal double LxoDotProcedure_get_FillerValue (global::Bentley.DgnPlatform.LxoDotProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "FillerValue"); }
        internal double LxoDotProcedure_get_Gain (global::Bentley.DgnPlatform.LxoDotProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "Gain"); }
        internal double LxoDotProcedure_get_TransitionWidth (global::Bentley.DgnPlatform.LxoDotProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "TransitionWidth"); }
        internal void LxoDotProcedure_set_Bias (global::Bentley.DgnPlatform.LxoDotProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Bias", a1); }
        internal void LxoDotProcedure_set_DotAlpha (global::Bentley.DgnPlatform.LxoDotProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "DotAlpha", a1); }
        internal void LxoDotProcedure_set_DotColor (global::Bentley.DgnPlatform.LxoDotProcedure* a0, double a1, double a2, double a3) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "DotColor", new global::Bentley.RgbFactor { red = a1, green = a2, blue = a3 }); }
        internal void LxoDotProcedure_set_DotType (global::Bentley.DgnPlatform.LxoDotProcedure* a0, global::Bentley.DgnPlatform.LxoDotProcedure.DotType a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "DotType", a1); }
        internal void LxoDotProcedure_set_DotValue (global::Bentley.DgnPlatform.LxoDotProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "DotValue", a1); }
        internal void LxoDotProcedure_set_DotWidth (global::Bentley.DgnPlatform.LxoDotProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "DotWidth", a1); }
        internal void LxoDotProcedure_set_FillerAlpha (global::Bentley.DgnPlatform.LxoDotProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "FillerAlpha", a1); }
        internal void LxoDotProcedure_set_FillerColor (global::Bentley.DgnPlatform.LxoDotProcedure* a0, double a1, double a2, double a3) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "FillerColor", new global::Bentley.RgbFactor { red = a1, green = a2, blue = a3 }); }
        internal void LxoDotProcedure_set_FillerValue (global::Bentley.DgnPlatform.LxoDotProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "FillerValue", a1); }
        internal void LxoDotProcedure_set_Gain (global::Bentley.DgnPlatform.LxoDotProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Gain", a1); }
        internal void LxoDotProcedure_set_TransitionWidth (global::Bentley.DgnPlatform.LxoDotProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "TransitionWidth", a1); }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LxoEnvironment
        {
        internal void _DisposeManaged () { }
        internal void _DisposeUnmanaged () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LxoEnvironmentNetLib
        {
        internal static sbyte* GetCurrentName (int a0) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LxoFloatEnvelopeComponentEnumerator
        {
        internal void FreeImpl () { }
        internal global::Bentley.DgnPlatformNET.LxoFloatEnvelopeComponent GetMember () { return default; }
        internal bool MoveNextInternal () { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LxoGridProcedure
        {
        internal double LxoGridProcedure_get_Bias (global::Bentley.DgnPlatform.LxoGridProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "Bias"); }
        internal double LxoGridProcedure_get_FillerAlpha (global::Bentley.DgnPlatform.LxoGridProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "FillerAlpha"); }
        internal global::Bentley.RgbFactor LxoGridProcedure_get_FillerColor (global::Bentley.DgnPlatform.LxoGridProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<global::Bentley.RgbFactor>(a0, "FillerColor"); }
        internal double LxoGridProcedure_get_FillerValue (global::Bentley.DgnPlatform.LxoGridProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "FillerValue"); }
        internal double LxoGridProcedure_get_Gain (global::Bentley.DgnPlatform.LxoGridProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "Gain"); }
        internal int LxoGridProcedure_get_GridType (global::Bentley.DgnPlatform.LxoGridProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<int>(a0, "GridType"); }
        internal double LxoGridProcedure_get_LineAlpha (global::Bentley.DgnPlatform.LxoGridProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "LineAlpha"); }
        internal global::Bentley.RgbFactor LxoGridProcedure_get_LineColor (global::Bentley.DgnPlatform.LxoGridProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<global::Bentley.RgbFactor>(a0, "LineColor"); }
        internal double LxoGridProcedure_get_LineValue (global::Bentley.DgnPlatform.LxoGridProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "LineValue"); }
        internal double LxoGridProcedure_get_LineWidth (global::Bentley.DgnPlatform.LxoGridProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "LineWidth"); }
        internal double LxoGridProcedure_get_TransitionWidth (global::Bentley.DgnPlatform.LxoGridProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "TransitionWidth"); }
        internal void LxoGridProcedure_set_Bias (global::Bentley.DgnPlatform.LxoGridProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Bias", a1); }
        internal void LxoGridProcedure_set_FillerAlpha (global::Bentley.DgnPlatform.LxoGridProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "FillerAlpha", a1); }
        internal void LxoGridProcedure_set_FillerColor (global::Bentley.DgnPlatform.LxoGridProcedure* a0, double a1, double a2, double a3) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "FillerColor", new global::Bentley.RgbFactor { red = a1, green = a2, blue = a3 }); }
        internal void LxoGridProcedure_set_FillerValue (global::Bentley.DgnPlatform.LxoGridProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "FillerValue", a1); }
        internal void LxoGridProcedure_set_Gain (global::Bentley.DgnPlatform.LxoGridProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Gain", a1); }
        internal void LxoGridProcedure_set_GridType (global::Bentley.DgnPlatform.LxoGridProcedure* a0, global::Bentley.DgnPlatform.LxoGridProcedure.GridType a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "GridType", a1); }
        internal void LxoGridProcedure_set_LineAlpha (global::Bentley.DgnPlatform.LxoGridProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "LineAlpha", a1); }
        internal void LxoGridProcedure_set_LineColor (global::Bentley.DgnPlatform.LxoGridProcedure* a0, double a1, double a2, double a3) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "LineColor", new global::Bentley.RgbFactor { red = a1, green = a2, blue = a3 }); }
        internal void LxoGridProcedure_set_LineValue (global::Bentley.DgnPlatform.LxoGridProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "LineValue", a1); }
        internal void LxoGridProcedure_set_LineWidth (global::Bentley.DgnPlatform.LxoGridProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "LineWidth", a1); }
        internal void LxoGridProcedure_set_TransitionWidth (global::Bentley.DgnPlatform.LxoGridProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "TransitionWidth", a1); }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LxoNoiseProcedure
        {
        internal double LxoNoiseProcedure_get_Alpha1 (global::Bentley.DgnPlatform.LxoNoiseProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "Alpha1"); }
        internal double LxoNoiseProcedure_get_Alpha2 (global::Bentley.DgnPlatform.LxoNoiseProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "Alpha2"); }
        internal double LxoNoiseProcedure_get_AmplitudeRatio (global::Bentley.DgnPlatform.LxoNoiseProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "AmplitudeRatio"); }
        internal double LxoNoiseProcedure_get_Bias (global::Bentley.DgnPlatform.LxoNoiseProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "Bias"); }
        internal global::Bentley.RgbFactor LxoNoiseProcedure_get_Color1 (global::Bentley.DgnPlatform.LxoNoiseProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<global::Bentley.RgbFactor>(a0, "Color1"); }
        internal global::Bentley.RgbFactor LxoNoiseProcedure_get_Color2 (global::Bentley.DgnPlatform.LxoNoiseProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<global::Bentley.RgbFactor>(a0, "Color2"); }
        internal uint LxoNoiseProcedure_get_Frequencies (global::Bentley.DgnPlatform.LxoNoiseProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<uint>(a0, "Frequencies"); }
        internal double LxoNoiseProcedure_get_FrequencyRatio (global::Bentley.DgnPlatform.LxoNoiseProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "FrequencyRatio"); }
        internal double LxoNoiseProcedure_get_Gain (global::Bentley.DgnPlatform.LxoNoiseProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "Gain"); }
        internal int LxoNoiseProcedure_get_NoiseType (global::Bentley.DgnPlatform.LxoNoiseProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<int>(a0, "NoiseType"); }
        internal double LxoNoiseProcedure_get_Value1 (global::Bentley.DgnPlatform.LxoNoiseProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "Value1"); }
        internal double LxoNoiseProcedure_get_Value2 (global::Bentley.DgnPlatform.LxoNoiseProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "Value2"); }
        internal void LxoNoiseProcedure_set_Alpha1 (global::Bentley.DgnPlatform.LxoNoiseProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Alpha1", a1); }
        internal void LxoNoiseProcedure_set_Alpha2 (global::Bentley.DgnPlatform.LxoNoiseProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Alpha2", a1); }
        internal void LxoNoiseProcedure_set_AmplitudeRatio (global::Bentley.DgnPlatform.LxoNoiseProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "AmplitudeRatio", a1); }
        internal void LxoNoiseProcedure_set_Bias (global::Bentley.DgnPlatform.LxoNoiseProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Bias", a1); }
        internal void LxoNoiseProcedure_set_Color1 (global::Bentley.DgnPlatform.LxoNoiseProcedure* a0, double a1, double a2, double a3) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Color1", new global::Bentley.RgbFactor { red = a1, green = a2, blue = a3 }); }
        internal void LxoNoiseProcedure_set_Color2 (global::Bentley.DgnPlatform.LxoNoiseProcedure* a0, double a1, double a2, double a3) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Color2", new global::Bentley.RgbFactor { red = a1, green = a2, blue = a3 }); }
        internal void LxoNoiseProcedure_set_Frequencies (global::Bentley.DgnPlatform.LxoNoiseProcedure* a0, uint a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Frequencies", a1); }
        internal void LxoNoiseProcedure_set_FrequencyRatio (global::Bentley.DgnPlatform.LxoNoiseProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "FrequencyRatio", a1); }
        internal void LxoNoiseProcedure_set_Gain (global::Bentley.DgnPlatform.LxoNoiseProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Gain", a1); }
        internal void LxoNoiseProcedure_set_NoiseType (global::Bentley.DgnPlatform.LxoNoiseProcedure* a0, global::Bentley.DgnPlatform.LxoNoiseProcedure.NoiseType a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "NoiseType", a1); }
        internal void LxoNoiseProcedure_set_Value1 (global::Bentley.DgnPlatform.LxoNoiseProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Value1", a1); }
        internal void LxoNoiseProcedure_set_Value2 (global::Bentley.DgnPlatform.LxoNoiseProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Value2", a1); }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LxoProcedure
        {
        internal static global::Bentley.DgnPlatformNET.LxoProcedure Create (int a0, global::Bentley.DgnPlatformNET.LightMap a1) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LxoRipplesProcedure
        {
        internal double LxoRipplesProcedure_get_Bias (global::Bentley.DgnPlatform.LxoRipplesProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "Bias"); }
        internal double LxoRipplesProcedure_get_CrestAlpha (global::Bentley.DgnPlatform.LxoRipplesProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "CrestAlpha"); }
        internal global::Bentley.RgbFactor LxoRipplesProcedure_get_CrestColor (global::Bentley.DgnPlatform.LxoRipplesProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<global::Bentley.RgbFactor>(a0, "CrestColor"); }
        internal double LxoRipplesProcedure_get_CrestValue (global::Bentley.DgnPlatform.LxoRipplesProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "CrestValue"); }
        internal double LxoRipplesProcedure_get_Gain (global::Bentley.DgnPlatform.LxoRipplesProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "Gain"); }
        internal double LxoRipplesProcedure_get_Phase (global::Bentley.DgnPlatform.LxoRipplesProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "Phase"); }
        internal uint LxoRipplesProcedure_get_Sources (global::Bentley.DgnPlatform.LxoRipplesProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<uint>(a0, "Sources"); }
        internal double LxoRipplesProcedure_get_TroughAlpha (global::Bentley.DgnPlatform.LxoRipplesProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "TroughAlpha"); }
        internal global::Bentley.RgbFactor LxoRipplesProcedure_get_TroughColor (global::Bentley.DgnPlatform.LxoRipplesProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<global::Bentley.RgbFactor>(a0, "TroughColor"); }
        internal double LxoRipplesProcedure_get_TroughValue (global::Bentley.DgnPlatform.LxoRipplesProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "TroughValue"); }
        internal double LxoRipplesProcedure_get_Wavelength (global::Bentley.DgnPlatform.LxoRipplesProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "Wavelength"); }
        internal void LxoRipplesProcedure_set_Bias (global::Bentley.DgnPlatform.LxoRipplesProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Bias", a1); }
        internal void LxoRipplesProcedure_set_CrestAlpha (global::Bentley.DgnPlatform.LxoRipplesProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "CrestAlpha", a1); }
        internal void LxoRipplesProcedure_set_CrestColor (global::Bentley.DgnPlatform.LxoRipplesProcedure* a0, double a1, double a2, double a3) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "CrestColor", new global::Bentley.RgbFactor { red = a1, green = a2, blue = a3 }); }
        internal void LxoRipplesProcedure_set_CrestValue (global::Bentley.DgnPlatform.LxoRipplesProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "CrestValue", a1); }
        internal void LxoRipplesProcedure_set_Gain (global::Bentley.DgnPlatform.LxoRipplesProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Gain", a1); }
        internal void LxoRipplesProcedure_set_Phase (global::Bentley.DgnPlatform.LxoRipplesProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Phase", a1); }
        internal void LxoRipplesProcedure_set_Sources (global::Bentley.DgnPlatform.LxoRipplesProcedure* a0, uint a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Sources", a1); }
        internal void LxoRipplesProcedure_set_TroughAlpha (global::Bentley.DgnPlatform.LxoRipplesProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "TroughAlpha", a1); }
        internal void LxoRipplesProcedure_set_TroughColor (global::Bentley.DgnPlatform.LxoRipplesProcedure* a0, double a1, double a2, double a3) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "TroughColor", new global::Bentley.RgbFactor { red = a1, green = a2, blue = a3 }); }
        internal void LxoRipplesProcedure_set_TroughValue (global::Bentley.DgnPlatform.LxoRipplesProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "TroughValue", a1); }
        internal void LxoRipplesProcedure_set_Wavelength (global::Bentley.DgnPlatform.LxoRipplesProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Wavelength", a1); }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LxoSetup
        {
        internal void _DisposeManaged () { }
        internal void _DisposeUnmanaged () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LxoWeaveProcedure
        {
        internal double LxoWeaveProcedure_get_Bias (global::Bentley.DgnPlatform.LxoWeaveProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "Bias"); }
        internal double LxoWeaveProcedure_get_Gain (global::Bentley.DgnPlatform.LxoWeaveProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "Gain"); }
        internal double LxoWeaveProcedure_get_GapAlpha (global::Bentley.DgnPlatform.LxoWeaveProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "GapAlpha"); }
        internal global::Bentley.RgbFactor LxoWeaveProcedure_get_GapColor (global::Bentley.DgnPlatform.LxoWeaveProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<global::Bentley.RgbFactor>(a0, "GapColor"); }
        internal double LxoWeaveProcedure_get_GapValue (global::Bentley.DgnPlatform.LxoWeaveProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "GapValue"); }
        internal double LxoWeaveProcedure_get_Roundness (global::Bentley.DgnPlatform.LxoWeaveProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "Roundness"); }
        internal double LxoWeaveProcedure_get_YarnAlpha (global::Bentley.DgnPlatform.LxoWeaveProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "YarnAlpha"); }
        internal global::Bentley.RgbFactor LxoWeaveProcedure_get_YarnColor (global::Bentley.DgnPlatform.LxoWeaveProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<global::Bentley.RgbFactor>(a0, "YarnColor"); }
        internal double LxoWeaveProcedure_get_YarnValue (global::Bentley.DgnPlatform.LxoWeaveProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "YarnValue"); }
        internal double LxoWeaveProcedure_get_YarnWidth (global::Bentley.DgnPlatform.LxoWeaveProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "YarnWidth"); }
        internal void LxoWeaveProcedure_set_Bias (global::Bentley.DgnPlatform.LxoWeaveProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Bias", a1); }
        internal void LxoWeaveProcedure_set_Gain (global::Bentley.DgnPlatform.LxoWeaveProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Gain", a1); }
        internal void LxoWeaveProcedure_set_GapAlpha (global::Bentley.DgnPlatform.LxoWeaveProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "GapAlpha", a1); }
        internal void LxoWeaveProcedure_set_GapColor (global::Bentley.DgnPlatform.LxoWeaveProcedure* a0, double a1, double a2, double a3) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "GapColor", new global::Bentley.RgbFactor { red = a1, green = a2, blue = a3 }); }
        internal void LxoWeaveProcedure_set_GapValue (global::Bentley.DgnPlatform.LxoWeaveProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "GapValue", a1); }
        internal void LxoWeaveProcedure_set_Roundness (global::Bentley.DgnPlatform.LxoWeaveProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Roundness", a1); }
        internal void LxoWeaveProcedure_set_YarnAlpha (global::Bentley.DgnPlatform.LxoWeaveProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "YarnAlpha", a1); }
        internal void LxoWeaveProcedure_set_YarnColor (global::Bentley.DgnPlatform.LxoWeaveProcedure* a0, double a1, double a2, double a3) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "YarnColor", new global::Bentley.RgbFactor { red = a1, green = a2, blue = a3 }); }
        internal void LxoWeaveProcedure_set_YarnValue (global::Bentley.DgnPlatform.LxoWeaveProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "YarnValue", a1); }
        internal void LxoWeaveProcedure_set_YarnWidth (global::Bentley.DgnPlatform.LxoWeaveProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "YarnWidth", a1); }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LxoWoodProcedure
        {
        internal double LxoWoodProcedure_get_Bias (global::Bentley.DgnPlatform.LxoWoodProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "Bias"); }
        internal double LxoWoodProcedure_get_FillerAlpha (global::Bentley.DgnPlatform.LxoWoodProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "FillerAlpha"); }
        internal global::Bentley.RgbFactor LxoWoodProcedure_get_FillerColor (global::Bentley.DgnPlatform.LxoWoodProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<global::Bentley.RgbFactor>(a0, "FillerColor"); }
        internal double LxoWoodProcedure_get_FillerValue (global::Bentley.DgnPlatform.LxoWoodProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "FillerValue"); }
        internal double LxoWoodProcedure_get_Gain (global::Bentley.DgnPlatform.LxoWoodProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "Gain"); }
        internal double LxoWoodProcedure_get_Graininess (global::Bentley.DgnPlatform.LxoWoodProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "Graininess"); }
        internal double LxoWoodProcedure_get_GrainScale (global::Bentley.DgnPlatform.LxoWoodProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "GrainScale"); }
        internal double LxoWoodProcedure_get_RingAlpha (global::Bentley.DgnPlatform.LxoWoodProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "RingAlpha"); }
        internal global::Bentley.RgbFactor LxoWoodProcedure_get_RingColor (global::Bentley.DgnPlatform.LxoWoodProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<global::Bentley.RgbFactor>(a0, "RingColor"); }
        internal double LxoWoodProcedure_get_RingScale (global::Bentley.DgnPlatform.LxoWoodProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "RingScale"); }
        internal double LxoWoodProcedure_get_RingValue (global::Bentley.DgnPlatform.LxoWoodProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "RingValue"); }
        internal double LxoWoodProcedure_get_WaveScale (global::Bentley.DgnPlatform.LxoWoodProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "WaveScale"); }
        internal double LxoWoodProcedure_get_Waviness (global::Bentley.DgnPlatform.LxoWoodProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "Waviness"); }
        internal void LxoWoodProcedure_set_Bias (global::Bentley.DgnPlatform.LxoWoodProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Bias", a1); }
        internal void LxoWoodProcedure_set_FillerAlpha (global::Bentley.DgnPlatform.LxoWoodProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "FillerAlpha", a1); }
        internal void LxoWoodProcedure_set_FillerColor (global::Bentley.DgnPlatform.LxoWoodProcedure* a0, double a1, double a2, double a3) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "FillerColor", new global::Bentley.RgbFactor { red = a1, green = a2, blue = a3 }); }
        internal void LxoWoodProcedure_set_FillerValue (global::Bentley.DgnPlatform.LxoWoodProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "FillerValue", a1); }
        internal void LxoWoodProcedure_set_Gain (global::Bentley.DgnPlatform.LxoWoodProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Gain", a1); }
        internal void LxoWoodProcedure_set_Graininess (global::Bentley.DgnPlatform.LxoWoodProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Graininess", a1); }
        internal void LxoWoodProcedure_set_GrainScale (global::Bentley.DgnPlatform.LxoWoodProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "GrainScale", a1); }
        internal void LxoWoodProcedure_set_RingAlpha (global::Bentley.DgnPlatform.LxoWoodProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "RingAlpha", a1); }
        internal void LxoWoodProcedure_set_RingColor (global::Bentley.DgnPlatform.LxoWoodProcedure* a0, double a1, double a2, double a3) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "RingColor", new global::Bentley.RgbFactor { red = a1, green = a2, blue = a3 }); }
        internal void LxoWoodProcedure_set_RingScale (global::Bentley.DgnPlatform.LxoWoodProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "RingScale", a1); }
        internal void LxoWoodProcedure_set_RingValue (global::Bentley.DgnPlatform.LxoWoodProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "RingValue", a1); }
        internal void LxoWoodProcedure_set_WaveScale (global::Bentley.DgnPlatform.LxoWoodProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "WaveScale", a1); }
        internal void LxoWoodProcedure_set_Waviness (global::Bentley.DgnPlatform.LxoWoodProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Waviness", a1); }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class Printer3DProfile
        {
        internal void _DisposeManaged () { }
        internal void _DisposeUnmanaged () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class PrinterMaterial
        {
        internal void _DisposeManaged () { }
        internal void _DisposeUnmanaged () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class PrinterSpecification
        {
        internal void _DisposeManaged () { }
        internal void _DisposeUnmanaged () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class ScaleDefinition
        {
        internal void InitFromPeer (global::Bentley.DgnPlatform.ScaleDefinition* a0) { }
        internal void SetInvalid () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class ScaleIteratorOptions
        {
        internal bool IsAnySystemAllowed (global::Bentley.DgnPlatformNET.UnitSystemMask a0) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class ScanCriteria
        {
        internal void DisposeInternals () { }
        internal void FinalizeInternals () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class SnapPath
        {
        internal global::Bentley.DgnPlatform.SnapPath* GetNativeSnapPathP () { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class SolidKernelEntity
        {
        internal static global::Bentley.DgnPlatform.ISolidKernelEntity* GetNativeISolidKernelEntityP (global::Bentley.DgnPlatformNET.SolidKernelEntity a0, bool a1) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class WrapperHelper
        {
        internal static global::Bentley.DgnPlatformNET.DgnFile ConvertLstDgnFileToManaged (int a0) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial struct CaretNative
        {
        internal global::Bentley.DgnPlatform.Caret* GetP () { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial struct DgnColorMapNative
        {
        internal global::Bentley.DgnPlatform.DgnColorMap* GetP () { return default; }
        internal bool IsValid () { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial struct DgnDocumentMonikerNative
        {
        internal global::Bentley.DgnPlatform.DgnDocumentMoniker* GetP () { return default; }
        internal bool IsValid () { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial struct DgnFolderMonikerNative
        {
        internal global::Bentley.DgnPlatform.DgnFolderMoniker* GetP () { return default; }
        internal bool IsValid () { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial struct DgnFontCollectionNative
        {
        internal global::Bentley.DgnPlatform.DgnFontList* GetP () { return default; }
        internal bool IsValid () { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial struct DgnTextStyleNative
        {
        internal global::Bentley.DgnPlatform.DgnTextStyle* GetP () { return default; }
        internal bool IsValid () { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial struct DimensionStyleNative
        {
        internal global::Bentley.DgnPlatform.DimensionStyle* GetP () { return default; }
        internal bool IsValid () { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial struct DimensionStylePropertyMaskNative
        {
        internal global::Bentley.DgnPlatform.DimStylePropMask* GetP () { return default; }
        internal bool IsValid () { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial struct NamedBoundaryNative
        {
        internal global::Bentley.DgnPlatform.NamedBoundary* GetP () { return default; }
        internal bool IsValid () { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial struct TextBlockNative
        {
        internal global::Bentley.DgnPlatform.TextBlock* GetP () { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial struct UnitSystemMask
        {
        internal void Clear () { }
        internal void SetAll () { }
        internal void SetBit (global::Bentley.DgnPlatformNET.UnitSystem a0, bool a1) { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial struct ViewFlags
        {
        internal void SetNativeViewFlags (global::Bentley.DgnPlatform.ViewFlags* a0) { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    public enum DgnECColorType { ColorBook, Index, RGB, Unset }
    }
namespace Bentley.DgnPlatformNET
    {
    public enum DgnECSource { ExplicitECRelationship, None }
    }
namespace Bentley.DgnPlatformNET
    {
    /// <summary>Native entry points of ACSManagerInterop (plain: no effect, default results).</summary>
    internal unsafe partial class ACSManagerInterop : global::DgnPlatformNativeModule
        {
        internal static int ImportMethod1 (int a0, global::Bentley.DgnPlatform.IAuxCoordSys* a1, global::Bentley.DgnPlatform.Viewport* a2) { return default; }
        internal static int ImportMethod2 (int a0, global::Bentley.DgnPlatform.IAuxCoordSys* a1, global::Bentley.DgnPlatform.DgnModelRef* a2, global::Bentley.DgnPlatform.ACSSaveOptions a3, global::Bentley.DgnPlatform.ACSEventType a4) { return default; }
        internal static global::Bentley.DgnPlatform.IAuxCoordSys* ImportMethod3 (int a0, global::Bentley.DgnPlatform.Viewport* a1) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    /// <summary>Native entry points of AuxiliaryCoordinateSystemInterop (plain: no effect, default results).</summary>
    internal unsafe partial class AuxiliaryCoordinateSystemInterop : global::DgnPlatformNativeModule
        {
        internal static int ImportMethod23 (global::Bentley.DgnPlatform.IAuxCoordSys* a0, global::Bentley.DgnPlatform.ACSFlags a1) { return default; }
        internal static int ImportMethod28 (global::Bentley.DgnPlatform.IAuxCoordSys* a0, global::Bentley.DgnPlatform.DgnModelRef* a1, global::Bentley.DgnPlatform.ACSSaveOptions a2) { return default; }
        internal static int ImportMethod29 (global::Bentley.DgnPlatform.IAuxCoordSys* a0, global::Bentley.DgnPlatform.DgnModelRef* a1) { return default; }
        internal static bool ImportMethod31 (global::Bentley.DgnPlatform.IAuxCoordSys* a0, global::Bentley.DgnPlatform.IAuxCoordSys* a1) { return default; }
        internal static int ImportMethod33 (global::Bentley.DgnPlatform.IAuxCoordSys* a0) { return default; }
        internal static int ImportMethod35 (global::Bentley.DgnPlatform.IAuxCoordSys* a0) { return default; }
        internal static double ImportMethod38 (global::Bentley.DgnPlatform.IAuxCoordSys* a0) { return default; }
        internal static void ImportMethod39 (global::Bentley.DgnPlatform.IAuxCoordSys* a0, double a1) { }
        internal static bool ImportMethod40 (global::Bentley.DgnPlatform.IAuxCoordSys* a0) { return default; }
        internal static void ImportMethod6 (global::Bentley.DgnPlatform.IAuxCoordSys* a0, global::Bentley.DgnPlatform.ACSType a1) { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    /// <summary>Native entry points of LxoEnvironmentNetLib (plain: no effect, default results).</summary>
    internal unsafe partial class LxoEnvironmentNetLib : global::DgnPlatformNativeModule
        {
        internal static bool Equals (global::Bentley.DgnPlatform.RenderStore* a0, global::Bentley.DgnPlatform.RenderStore* a1, bool a2) { return default; }
        internal static int GetCurrent () { return default; }
        internal static global::Bentley.DgnPlatform.DgnFile* GetFile (global::Bentley.DgnPlatform.RenderStore* a0) { return default; }
        internal static char* GetName (global::Bentley.DgnPlatform.RenderStore* a0) { return default; }
        internal static bool IsEnabled (global::Bentley.DgnPlatform.LxoEnvironment* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<bool>(a0, "IsEnabled"); }
        internal static bool IsInFile (global::Bentley.DgnPlatform.RenderStore* a0, global::Bentley.DgnPlatform.DgnFile* a1) { return default; }
        internal static bool IsValid (global::Bentley.DgnPlatform.LxoEnvironment* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<bool>(a0, "IsValid"); }
        internal static void SetEnabled (global::Bentley.DgnPlatform.LxoEnvironment* a0, bool a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Enabled", a1); }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    /// <summary>Native entry points of NativeDgnDisplayRuleSet (plain: no effect, default results).</summary>
    internal unsafe partial class NativeDgnDisplayRuleSet : global::DgnPlatformNativeModule
        {
        internal static bool Equals (global::Bentley.DgnPlatform.DisplayRuleSet* a0, global::Bentley.DgnPlatform.DisplayRuleSet* a1) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    /// <summary>Native entry points of NativeDgnECManagedDisplayRulesManager (plain: no effect, default results).</summary>
    internal unsafe partial class NativeDgnECManagedDisplayRulesManager : global::DgnPlatformNativeModule
        {
        internal static void WriteDisplayRuleSetToFile (global::Bentley.DgnPlatform.DisplayRuleSet* a0, global::Bentley.DgnPlatform.DgnFile* a1, bool a2) { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    /// <summary>Native entry points of PersistentSnapPathNetLib (plain: no effect, default results).</summary>
    internal unsafe partial class PersistentSnapPathNetLib : global::DgnPlatformNativeModule
        {
        internal static void Clear (global::Bentley.DgnPlatform.PersistentSnapPath* a0) { }
        internal static bool DoDeepCopy (global::Bentley.DgnPlatform.PersistentSnapPath* a0) { return default; }
        internal static int FromSnapPath (global::Bentley.DgnPlatform.PersistentSnapPath* a0, global::Bentley.DgnPlatform.SnapPath* a1) { return default; }
        internal static bool get_IsStaticDPoint3d (global::Bentley.DgnPlatform.PersistentSnapPath* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<bool>(a0, "IsStaticDPoint3d"); }
        internal static global::Bentley.DgnPlatform.DgnModelRef* GetHomeDgnModelRef (global::Bentley.DgnPlatform.PersistentSnapPath* a0) { return default; }
        internal static bool HasTwoPaths (global::Bentley.DgnPlatform.PersistentSnapPath* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<bool>(a0, "HasTwoPaths"); }
        internal static bool IsTargetAvailable (global::Bentley.DgnPlatform.PersistentSnapPath* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<bool>(a0, "IsTargetAvailable"); }
        internal static bool IsValid (global::Bentley.DgnPlatform.PersistentSnapPath* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<bool>(a0, "IsValid"); }
        internal static void SetDeepCopy (global::Bentley.DgnPlatform.PersistentSnapPath* a0, bool a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "DeepCopy", a1); }
        internal static void SetHomeModelRef (global::Bentley.DgnPlatform.PersistentSnapPath* a0, global::Bentley.DgnPlatform.DgnModelRef* a1) { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    /// <summary>Native entry points of Printer3DProfileNetLib (plain: no effect, default results).</summary>
    internal unsafe partial class Printer3DProfileNetLib : global::DgnPlatformNativeModule
        {
        internal static bool Equals (global::Bentley.DgnPlatform.Printer3DProfile* a0, global::Bentley.DgnPlatform.RenderStore* a1, bool a2) { return default; }
        internal static global::Bentley.DgnPlatform.DgnFile* GetFile (global::Bentley.DgnPlatform.RenderStore* a0) { return default; }
        internal static int GetIndex (global::Bentley.DgnPlatform.RenderStore* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<int>(a0, "Index"); }
        internal static char* GetName (global::Bentley.DgnPlatform.RenderStore* a0) { return default; }
        internal static global::Bentley.DgnPlatform.PrinterSpecification* GetPrinter (global::Bentley.DgnPlatform.Printer3DProfile* a0) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    /// <summary>Native entry points of PrinterMaterialNetLib (plain: no effect, default results).</summary>
    internal unsafe partial class PrinterMaterialNetLib : global::DgnPlatformNativeModule
        {
        internal static void Clone (global::Bentley.DgnPlatform.PrinterMaterial* a0, global::Bentley.DgnPlatform.PrinterMaterial* a1) { }
        internal static bool Equals (global::Bentley.DgnPlatform.PrinterMaterial* a0, global::Bentley.DgnPlatform.PrinterMaterial* a1) { return default; }
        internal static global::Bentley.RgbFactor GetDiffuseColor (global::Bentley.DgnPlatform.PrinterMaterial* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<global::Bentley.RgbFactor>(a0, "DiffuseColor"); }
        internal static double GetFilamentDiameter (global::Bentley.DgnPlatform.PrinterMaterial* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "FilamentDiameter"); }
        internal static double GetMinimumWallThickness (global::Bentley.DgnPlatform.PrinterMaterial* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double>(a0, "MinimumWallThickness"); }
        internal static void SetFilamentDiameter (global::Bentley.DgnPlatform.PrinterMaterial* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "FilamentDiameter", a1); }
        internal static void SetMinimumWallThickness (global::Bentley.DgnPlatform.PrinterMaterial* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "MinimumWallThickness", a1); }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    /// <summary>Native entry points of PrinterSpecificationNetLib (plain: no effect, default results).</summary>
    internal unsafe partial class PrinterSpecificationNetLib : global::DgnPlatformNativeModule
        {
        internal static void Clone (global::Bentley.DgnPlatform.PrinterSpecification* a0, global::Bentley.DgnPlatform.PrinterSpecification* a1) { }
        internal static bool Equals (global::Bentley.DgnPlatform.PrinterSpecification* a0, global::Bentley.DgnPlatform.PrinterSpecification* a1) { return default; }
        internal static int GetPrintVolumeOrigin (global::Bentley.DgnPlatform.PrinterSpecification* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<int>(a0, "PrintVolumeOrigin"); }
        internal static void SetPrintVolumeOrigin (global::Bentley.DgnPlatform.PrinterSpecification* a0, global::Bentley.DgnPlatform.PrinterSpecification.PrintVolumeOrigin a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "PrintVolumeOrigin", a1); }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    /// <summary>Native entry points of UnmanagedResourceHelper (plain: no effect, default results).</summary>
    internal unsafe partial class UnmanagedResourceHelper : global::DgnPlatformNativeModule
        {
        internal static global::Bentley.DgnPlatform.MacroConfigurationAdmin* _MacroConfigurationAdminConstructor (global::Bentley.DgnPlatform.MacroConfigurationAdmin* a0) { return default; }
        internal static global::Bentley.DgnPlatform.MacroFileProcessor* _MacroFileProcessorConstructor (global::Bentley.DgnPlatform.MacroFileProcessor* a0, global::Bentley.DgnPlatform.MacroConfigurationAdmin* a1, global::Bentley.DgnPlatform.RootModelAdmin* a2, global::Bentley.DgnPlatform.DgnDocument* a3) { return default; }
        internal static void free (global::Bentley.DgnPlatform.MacroConfigurationAdmin* a0) { }
        internal static void free (global::Bentley.DgnPlatform.MacroFileProcessor* a0) { }
        internal static global::Bentley.DgnPlatform.MacroConfigurationAdmin* malloc (int a0) { return default; }
        }
    }
