// Generated from their uses: the managed names of Bentley.DgnPlatformNET that its files use and no part holds.
public unsafe partial struct NativeVisitorHandle { }
public unsafe partial struct NativePathHandle { }
public unsafe partial struct NativeModelRefHandle { }
public unsafe partial struct NativeScanHandle { }
public delegate void ECReportNodeEventHandler (Bentley.DgnPlatformNET.XDataTree.ECReportNodeEvent reportEvent);
public unsafe partial struct NativePredicateHandle { }
public unsafe partial struct NativeErrorHandle { }
public unsafe partial struct DgnECInstanceHandle { }
public unsafe partial struct ColorPropertyCollector { }
public unsafe partial struct ElementFactoryHandle { }
public unsafe partial struct ElementHandleRef { }
public unsafe partial struct EditPropertiesHandle { }
public unsafe partial struct QueryPropertiesHandle { }
public unsafe partial struct StandardTypeConverterHandle { }
public unsafe partial struct InteropReportEventListener { }
public unsafe partial struct ConfigVariableDelegateHandle { }
public unsafe partial struct NotificationAdminHandle { }
public unsafe partial struct HostHandle { }
public unsafe partial struct DimensionCreateDataHandle { }
public unsafe partial struct GraphicsProcessorHandle { }
public unsafe partial struct AcsTraversalHandle { }
public unsafe partial struct DgnAttachmentHandle { }
public unsafe partial struct DgnFileHandle { }
public unsafe partial struct DgnModelHandle { }
public unsafe partial struct WhereCriterionHandle { }
public unsafe partial struct ch { }
public unsafe partial struct DgnECEventMonitor { }
public unsafe partial struct InteropStringFormatter { }
public unsafe partial struct IECSchemaHandle { }
public unsafe partial struct NativeEventAdapterHandle { }
public unsafe partial struct NativeLiBase { }
public partial interface IDGNECPropertyValueFormatter { }
namespace Bentley.DgnPlatformNET
    {
    public enum StyleEventType { }
    public enum DgnSaveReason { ApplInitiated, CommitVersion, ExternalEdit, FileSave, SaveDialogToolOk }
    public enum StandardView { Back, Bottom, Front, Iso, Left, NotInitialized, Right, RightIso, Top, User }
    public partial class DgnLink { }
    public enum ACSSaveOptions {  }
    public enum ACSEventType {  }
    public enum ACSType {  }
    public enum ACSFlags {  }
    public enum AngleMode {  }
    public enum AnglePrecision {  }
    public enum DgnElementClass {  }
    public partial struct LevelCode { }
    public enum DgnModelSections { All, ControlElements, GraphicElements, Model }
    public partial class ActiveParameters { }
    public unsafe partial struct IModelInfoChangeNotification { }
    public partial class SolidKernelEntity { }
    public enum SeedCopyFlags {  }
    public enum CopyContextLevelOption {  }
    public enum WorkSetStatus {  }
    public enum ConfigurationVariableLevel { User }
    public unsafe partial struct AnonSharedCellDefCollectionImpl { }
    public unsafe partial struct LevelDefinitionHandleNative { }
    public partial class TextPartIdCollection { }
    public partial class SnapPath { }
    public partial class LightElement { }
    public delegate void PickListUndoRedoEventHandler (object sender, PickListUndoRedoEventArgs args);
    public delegate void PickListValueChangedEventHandler (object sender);
    public delegate void PickListNameChangedEventHandler (object sender);
    public delegate void FileMergedEventHandler (object sender);
    public partial class DgnTextStyleApplyable { }
    public enum LsResourceType {  }
    public enum LsElementType {  }
    public enum ModifyElementSource {  }
    public partial class SolarLight { }
    public enum TextElementJustification {  }
    public enum MapMode {  }
    public enum MapUnits {  }
    public enum AgendaOperation {  }
    public enum AgendaModify {  }
    public partial class RasterRgbTransparentColorDef { }
    public partial class DisplayRule : System.IDisposable { public void Dispose () { } }
    public partial interface IDisposableEnumerable<T> { }
    public enum ChangeTrackAction {  }
    public partial struct RgbColorDef { }
    public partial class BGNetToCommonGeometry { }
    public unsafe partial struct NamedPresentationEnumeratorImpl { }
    public enum LevelCacheErrorCode {  }
    public enum LxoEnvelopeSlopeTypes {  }
    public partial struct DMap4d { }
    public partial struct Point2d { }
    public enum BlurMethod {  }
    public enum GlobalShadowQuality {  }
    public enum CameraProjection {  }
    public enum AntiAliasStrategy {  }
    public enum LightingModel {  }
    public enum JitterMode {  }
    public enum JitterBucketSize {  }
    public enum Denoiser {  }
    public enum DgnFileFormatType { DWG, DWG_File, DXF, DXF_File, Dgn_File, Other_File, V7, V8 }
    public enum RestoreType { NotInProgress }
    public enum BitMaskOperation {  }
    public enum LangCodePage {  }
    public unsafe partial struct DgnTextStyleNative { }
    public unsafe partial struct DimensionStylePropertyMaskNative { }
    public unsafe partial struct DimensionStyleNative { }
    public unsafe partial struct DgnDocumentMonikerNative { }
    public unsafe partial struct DgnFolderMonikerNative { }
    public unsafe partial struct CaretNative { }
    public unsafe partial struct DgnColorMapNative { }
    public unsafe partial struct DgnFontCollectionNative { }
    public unsafe partial struct TextBlockNative { }
    public unsafe partial struct NamedBoundaryNative { }
    public partial class SectionClip { }
    public unsafe partial struct DgnLinkTargetSpec { }
    public unsafe partial struct DgnLinkSet { }
    public unsafe partial class DgnFileLink { }
    public partial class AmbientLight { }
    public partial class FlashLight { }
    public partial interface IElementState { }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    public partial interface IDgnECNetChangeListener { }
    public unsafe partial struct NativeECChangeListener { }
    public enum ReferencedModelScopeOption { All, DirectOnly, DoNotSearchReferencedModels, NestedBreadthFirst, None, RecurseAll }
    public enum DiscoverComponentTypesOption { All, Auto, Never, No, None, ScanAllSchemasInRegistryAndReferencedFiles, ScanForComponentsUsedInTheFile, Yes, ScanForSchemasStoredInTheFile }
    public enum ModelLoadOption { Always, Explicit }
    public enum DgnECHostType { All, AnyHostOption, Element, File, Unknown }
    [System.Flags] public enum ECQueryProcessFlags { None = 0, SearchAllIntrinsic = 1, SearchAllExtrinsic = 2, SearchAllClasses = 3 }
    public unsafe partial struct NativeFindScope { }
    public enum ExpressionToken {  }
    public partial struct UnitInfo { }
    public partial interface IConditionContext { }
    public unsafe partial struct Node { }
    public unsafe partial struct IDgnECRelationshipInstanceCollectionData { }
    public partial class Unit { }
    public unsafe partial struct IDgnECInstanceCollectionData { }
    public unsafe partial struct WhereCriterionConvertException { }
    public unsafe partial struct WrapUnsupportWhereClause { }
    public unsafe partial struct DgnRelationshipTxnIterableCollectionData { }
    }
namespace Bentley.DgnPlatformNET.Elements
    {
    public partial class AreaFillPropertiesQuery { }
    public enum BSplineStatus {  }
    public partial class BsplineSurfaceQuery { }
    public partial class CurvePathQuery { }
    public partial class AnnotationHandler { }
    public partial class AssocRegionQuery { }
    public partial class XAttributeHandle { }
    public partial class PointCloudQuery { }
    public partial struct SharedCellOverrideFlags { }
    public partial class SolidPrimitiveQuery { }
    public enum TableHeaderFooterType {  }
    public enum TableCellAlignment {  }
    public enum TextReplaceStatus {  }
    public enum TableCellOrientation {  }
    public enum TextTableRegion {  }
    public enum TableBreakType {  }
    public enum TableBreakPosition {  }
    public enum TableInsertDirection {  }
    public delegate Element ElementFactoryDelegate (System.IntPtr elementHandle);
    public partial class ModelElementsCollection { }
    }
namespace Bentley.DgnPlatformNET.FileIO
    {
    // { Back, Bottom, Front, Iso, Left, NotInitialized, Right, RightIso, Top, User }
    // { ApplInitiated, CommitVersion, ExternalEdit, FileSave, SaveDialogToolOk }
    }
namespace Bentley.DgnPlatformNET.XDataTree
    {
    public enum ECReportNodeEventType {  }
    public enum ReportNodeType {  }
    }
namespace Bentley.DgnPlatformNET.Provenance
    {
    public enum DgnEventType {  }
    public enum DgnProcessType {  }
    public enum DgnReferenceType {  }
    public enum DgnSourceType {  }
    }
namespace Bentley.DgnPlatformNET.Events
    {
    /// <summary>The native model-event listener that the module functions raise managed model events from.</summary>
    internal static class ModelEvents
        {
        internal struct Notification { private long m_opaque; }
        }
    }
