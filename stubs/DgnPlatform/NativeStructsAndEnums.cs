// Stands in for the CAD platform's native core: the native type names Bentley.DgnPlatformNET (088) names, as opaque
// structs and enums (generated from their uses; members appear where 088 calls them).
#pragma warning disable 0649, 0169
namespace Bentley
    {
    public unsafe partial struct BeFileName {
    }
    public unsafe partial struct BitMask {
    }
    public unsafe partial struct ClipPlaneSet {
    }
    public enum PrecisionFormat {  }
    public unsafe partial struct GPArray {
    }
    public unsafe partial struct BeXmlNode {
    }
    public unsafe partial struct NativeBlock003 {
    }
    public unsafe partial struct NativeBlock028 {
    }
    public unsafe partial struct NativeCollectionBase {
    }
    public unsafe partial struct RefCountedBase {
    }
    public unsafe partial struct NativeBlock122 {
    }
    public unsafe partial struct NativeBlock8Part13 {
    }
    public unsafe partial struct NativeBlock096 {
    }
    public unsafe partial struct ConvexClipPlaneSet {
    }
    public unsafe partial struct NativeDtBase {
    }
    public unsafe partial struct NativeSetBase {
    }
    public unsafe partial struct NativeMapBase {
    }
    public unsafe partial struct NativeBlock088 {
    }
    public unsafe partial struct NativeBlock8Part25 {
    }
    public unsafe partial struct NativeBlock8Part33 {
    }
    public unsafe partial struct NativeBlock8Part41 {
    }
    public unsafe partial struct GeoPoint {
    }
    public unsafe partial struct GeoPoint2d {
    }
    public unsafe partial struct DoubleFormatterBase {
    }
    public unsafe partial struct DoubleFormatter {
    }
    public enum PrecisionType {
    }
    public unsafe partial struct DsigAnnotationData {
    }
    public unsafe partial struct NativeBlock034 {
    }
    public unsafe partial struct NativeBlock030 {
    }
    public unsafe partial struct NativeBlock8Part27 {
    }
    public unsafe partial struct NativeBlock031 {
    }
    public unsafe partial struct NativeBlock8Part26 {
    }
    public unsafe partial struct NativeBlock111 {
    }
    public unsafe partial struct NativeBlock110 {
    }
    public unsafe partial struct NativeBlock074 {
    }
    public unsafe partial struct NativeBlock8Part11 {
    }
    public unsafe partial struct NativeBlock8Part12 {
    }
    public unsafe partial struct NativeBlock8Part16 {
    }
    public unsafe partial struct NativeBlock8Part35 {
    }
    public unsafe partial struct NativeBlock8Part43 {
    }
    public unsafe partial struct NativeBlock8Part19 {
    }
    public unsafe partial struct NativeUnBase {
    }
    public unsafe partial struct NativeBlock8Part18 {
    }
    public unsafe partial struct NativeBlock8Part42 {
    }
    public unsafe partial struct NativeBlock8Part34 {
    }
    public unsafe partial struct NativeBlock8Part14 {
    }
    public unsafe partial struct NativeBlock104 {
    }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct TextBlockProperties {
    }
    public unsafe partial struct ParseParameterExpressionResult {
        public unsafe partial struct Detail {
        }
        public unsafe partial struct IncompatibleTypeDetail {
        }
        public unsafe partial struct MismatchedDelimitersDetail {
        }
        public unsafe partial struct UnknownSymbolDetail {
        }
    }
    public unsafe partial struct IParameterValues {
    }
    public unsafe partial struct IParameterSet {
    }
    public unsafe partial struct ParameterDefinition {
    }
    public unsafe partial struct IParameterExpression {
    }
    public unsafe partial struct IParameterDefinitions {
    }
    public unsafe partial struct IActiveParameters {
    }
    public unsafe partial struct IEditParameterDefinitions {
    }
    public unsafe partial struct IDgnComponentDefinitionHandler {
    }
    public unsafe partial struct IDgnComponentDefinitionModelHandler {
    }
    public unsafe partial struct ElementHandle {
    }
    public unsafe partial struct DgnECInstance {
    }
    public unsafe partial struct TextModifierOptions {
        public enum SearchLocation {  }
    }
    public enum DgnModelSections {  }
    public unsafe partial struct TextModifier {
    }
    public unsafe partial struct DgnModelRef {
    }
    public unsafe partial struct EachThicknessArg {
    }
    public unsafe partial struct LxoRGBColorCubeProcedure {
    }
    public unsafe partial struct DgnFolderMoniker {
    }
    public unsafe partial struct DgnBaseMoniker {
    }
    public unsafe partial struct DoubleParser {
    }
    public unsafe partial struct ColorOverrideAction {
    }
    public unsafe partial struct Caret {
    }
    public unsafe partial struct TextStylePropertyMask {
    }
    public enum TextStyleProperty {  }
    public unsafe partial struct DgnTextStyle {
    }
    public unsafe partial struct DgnFont {
    }
    public unsafe partial struct DgnFile {
        public enum DigitalRight { WRITABLE_ON_WRITABLE_PERMISSION = 0x20 }
        public unsafe partial struct LoadedModelsCollection {
        }
        public enum SignatureCountType {  }
    }
    public unsafe partial struct LxoFlameProcedure {
    }
    public unsafe partial struct LxoFloatEnvelopeComponent {
    }
    public unsafe partial struct MultilineBreak {
    }
    public enum DgnECHostType { Element, File, Model, View }
    public unsafe partial struct ScanCriteria {
    }
    public unsafe partial struct DisplayPath {
    }
    public unsafe partial struct HitPath {
    }
    public unsafe partial struct EachFontArg {
    }
    public unsafe partial struct LxoDotProcedure {
        public enum DotType {  }
    }
    public unsafe partial struct EachTextStyleArg {
    }
    public enum StyleParamsRemapping {  }
    public unsafe partial struct ModelSignatureCollection {
    }
    public unsafe partial struct LineStyleParams {
    }
    public unsafe partial struct LsResourceFileMap {
    }
    public unsafe partial struct Light {
        public enum ShadowQuality {  }
    }
    public unsafe partial struct LxoFogProcedure {
    }
    public unsafe partial struct CameraParams {
    }
    public unsafe partial struct RasterTransparentColorsCollection {
    }
    public unsafe partial struct _rgbTransparentColorDef {
    }
    public unsafe partial struct DgnWorkSet {
    }
    public unsafe partial struct LightMap {
        public enum MapStyle {  }
        public enum MapType {  }
        public enum WrapMode {  }
    }
    public enum MapMode {  }
    public enum MapUnits {  }
    public unsafe partial struct LxoProcedure {
        public enum ProcedureType {  }
    }
    public unsafe partial struct EachTransparencyArg {
    }
    public unsafe partial struct IPickListProvider {
    }
    public unsafe partial struct XmlFragmentList {
    }
    public unsafe partial struct LsSystemMap {
    }
    public unsafe partial struct LsMap {
    }
    public unsafe partial struct DisplayStyleHandlerManager {
    }
    public unsafe partial struct ModelDistantLight {
    }
    public unsafe partial struct Paragraph {
    }
    public unsafe partial struct ElemHeaderOverrides {
    }
    public unsafe partial struct PointFormatter {
    }
    public unsafe partial struct IndentationData {
    }
    public unsafe partial struct IDgnProjectInfo {
    }
    public unsafe partial struct DistanceParser {
    }
    public unsafe partial struct MaterialSettings {
        public enum BackFaceCulling {  }
    }
    public unsafe partial struct PaletteInfo {
        public enum PaletteType {  }
    }
    public unsafe partial struct MaterialPreview {
    }
    public unsafe partial struct Material {
    }
    public unsafe partial struct ElementId {
    }
    public unsafe partial struct MaterialColorMask {
    }
    public unsafe partial struct MaterialAssignment {
    }
    public unsafe partial struct IDgnWorkSetInfo {
    }
    public unsafe partial struct ISubEntity {
        public enum SubEntityType {  }
    }
    public unsafe partial struct AreaFormatter {
    }
    public unsafe partial struct DgnTextSnippet {
    }
    public unsafe partial struct TextBlock {
    }
    public unsafe partial struct DgnDocumentMoniker {
    }
    public unsafe partial struct MultilinePoint {
    }
    public unsafe partial struct LxoTurfProcedure {
    }
    public unsafe partial struct TextTableStyle {
        public unsafe partial struct NativeMethods {
        }
    }
    public unsafe partial struct SkyDomeLight {
    }
    public unsafe partial struct XmlFragment {
    }
    public unsafe partial struct DisplayRuleSet {
    }
    public unsafe partial struct LxoRipplesProcedure {
    }
    public unsafe partial struct PrinterSpecification {
        public enum PrintVolumeOrigin {  }
    }
    public unsafe partial struct PrinterMaterial {
    }
    public unsafe partial struct Printer3DProfile {
    }
    public unsafe partial struct RenderStore {
    }
    public unsafe partial struct LxoSetupNetLib {
    }
    public unsafe partial struct NamedGroup {
    }
    public enum NamedGroupStatus {
    }
    public enum MemberTraverseType {  }
    public unsafe partial struct ColorBook {
    }
    public unsafe partial struct VolumeFormatter {
    }
    public unsafe partial struct LsEntry {
    }
    public unsafe partial struct LsDefinition {
    }
    public unsafe partial struct LsStroke {
        public enum CapMode {  }
        public enum WidthMode {  }
    }
    public unsafe partial struct LsStrokePatternComponent {
    }
    public unsafe partial struct LsPointComponent {
    }
    public unsafe partial struct LsSymbolReference {
        public enum RotationMode {  }
        public enum StrokeJustification {  }
        public enum VertexMask {  }
    }
    public unsafe partial struct LsInternalComponent {
    }
    public enum LsUnits {  }
    public unsafe partial struct LsComponent {
    }
    public enum LineStyleStatus {
    }
    public unsafe partial struct NamedViewPropMask {
    }
    public enum NamedViewProp {  }
    public unsafe partial struct NamedViewDisplayableData {
    }
    public unsafe partial struct NamedViewDisplayable {
    }
    public unsafe partial struct ViewGeomInfo {
    }
    public unsafe partial struct ViewInfo {
        public enum LevelMaskCloneOpts {  }
    }
    public unsafe partial struct DgnModel {
    }
    public unsafe partial struct ViewPortInfo {
    }
    public unsafe partial struct NamedPresentation {
    }
    public unsafe partial struct DisplayStyle {
    }
    public enum MSRenderMode {  }
    public enum EnvironmentDisplay {  }
    public unsafe partial struct DisplayStyleFlags {
    }
    public unsafe partial struct ViewDisplayOverrides {
    }
    public unsafe partial struct Viewport {
    }
    public unsafe partial struct DisplayStyleGroundPlane {
    }
    public unsafe partial struct ProvenanceAttribute {
    }
    public unsafe partial struct OrientedBox {
    }
    public unsafe partial struct OvrMatSymb {
    }
    public unsafe partial struct PersistentSnapPath {
    }
    public unsafe partial struct SnapPath {
    }
    public unsafe partial struct LevelDefinitionHandle {
    }
    public enum ACSSaveOptions {  }
    public enum ACSEventType {  }
    public unsafe partial struct ViewInformation {
    }
    public unsafe partial struct DPoint3d {
    }
    public unsafe partial struct ViewFlags {
    }
    public unsafe partial struct DMatrix3d {
    }
    public unsafe partial struct MSCameraParams {
    }
    public unsafe partial struct DMap4d {
    }
    public unsafe partial struct PersistentLevelCache {
    }
    public unsafe partial struct LevelCache {
    }
    public unsafe partial struct FileLevelCache {
    }
    public unsafe partial struct LevelHandle {
    }
    public unsafe partial struct DgnAttachmentLevelCache {
    }
    public unsafe partial struct NamedGroupMember {
    }
    public unsafe partial struct LxoMarbleProcedure {
    }
    public unsafe partial struct WordHeadingLink {
    }
    public unsafe partial struct NativeLink {
    }
    public unsafe partial struct DgnLinkTreeBranch {
    }
    public unsafe partial struct WordBookmarkLink {
    }
    public unsafe partial struct DgnLinkTreeNode {
    }
    public unsafe partial struct NativeTreeNodeHandle {
    }
    public unsafe partial struct ITempObjectOwner {
    }
    public unsafe partial struct DgnLinkTreeLeafNative {
    }
    public unsafe partial struct DgnLinkTreeLeaf {
    }
    public unsafe partial struct DgnLinkTreeSpec {
    }
    public unsafe partial struct DgnLinkTree {
    }
    public unsafe partial struct DgnLinkValidationCenter {
    }
    public unsafe partial struct DgnLinkTreeChangeEvent {
    }
    public unsafe partial struct DgnLinkNodeChangeHandler {
    }
    public unsafe partial struct DgnLinkTreeChangeHandler {
    }
    public unsafe partial struct DgnLinkNodeChangeEvent {
    }
    public unsafe partial struct DgnLink {
    }
    public unsafe partial struct ProvenanceManager {
    }
    public unsafe partial struct ECReportNodeEventListener {
    }
    public unsafe partial struct ECReportNodeEvent {
    }
    public unsafe partial struct MaterialTable {
    }
    public unsafe partial struct EachMLineStyleArg {
    }
    public unsafe partial struct EachDisplayPriorityArg {
    }
    public unsafe partial struct MultilineSymbology {
    }
    public enum DgnElementClass {  }
    public unsafe partial struct MultilineProfile {
    }
    public unsafe partial struct MultilineStyle {
    }
    public unsafe partial struct ElementAgenda {
    }
    public enum ModifyElementSource {  }
    public unsafe partial struct EditElementHandle {
    }
    public unsafe partial struct IDrawElementAgenda {
    }
    public enum DgnDrawMode {  }
    public enum DrawPurpose {  }
    public unsafe partial struct PersistentElementRefList {
    }
    public unsafe partial struct PersistentElementRef {
    }
    public unsafe partial struct ModelThumbnail {
    }
    public unsafe partial struct ModelInfo {
    }
    public enum DgnModelStatus {
    }
    public unsafe partial struct LxoBoardsProcedure {
    }
    public unsafe partial struct LxoSetup {
    }
    public unsafe partial struct LineStyleSymb {
    }
    public unsafe partial struct ElemMatSymb {
    }
    public unsafe partial struct ElemDisplayParams {
    }
    public unsafe partial struct IDrawGeom {
    }
    public unsafe partial struct ISolidKernelEntity {
    }
    public unsafe partial struct IViewDraw {
    }
    public unsafe partial struct ViewContext {
    }
    public unsafe partial struct ConfigurationVariableListener {
    }
    public unsafe partial struct LxoEnvelopeTangentOut {
    }
    public enum LxoEnvelopeBreak {  }
    public enum LxoEnvelopeSlopeType {  }
    public enum LxoEnvelopeWeightType {  }
    public unsafe partial struct FenceParams {
    }
    public enum FenceClipMode {  }
    public unsafe partial struct LocateSurfacesPref {
    }
    public unsafe partial struct EachLevelArg {
    }
    public unsafe partial struct EachPropertyBaseArg {
    }
    public unsafe partial struct EachColorArg {
    }
    public unsafe partial struct EachWeightArg {
    }
    public unsafe partial struct LxoWavesProcedure {
    }
    public unsafe partial struct ParagraphRange {
    }
    public unsafe partial struct IAuxCoordSys {
    }
    public enum ACSType {  }
    public enum ACSFlags {  }
    public enum CellLibraryType {  }
    public enum DgnUnitFormat {  }
    public enum AngleMode {  }
    public enum AnglePrecision {  }
    public enum DgnModelType {  }
    public unsafe partial struct LxoGridProcedure {
        public enum GridType {  }
    }
    public unsafe partial struct TextTableStyleLibrary {
        public unsafe partial struct NativeMethods {
        }
    }
    public unsafe partial struct LxoFloatEnvelope {
        public enum EndBehavior {  }
    }
    public unsafe partial struct LxoWaterProcedure {
    }
    public unsafe partial struct LxoOcclusionProcedure {
        public enum OcclusionType {  }
    }
    public unsafe partial struct AreaParser {
    }
    public unsafe partial struct AreaOrVolumeParser {
    }
    public unsafe partial struct FileSignatureCollection {
    }
    public unsafe partial struct DimStylePropMask {
    }
    public enum DimStyleProp {  }
    public unsafe partial struct PickListValue {
        public unsafe partial struct NativeMethods {
        }
    }
    public unsafe partial struct PickList {
        public unsafe partial struct NativeMethods {
        }
    }
    public unsafe partial struct PickListLibrary {
        public unsafe partial struct NativeMethods {
        }
    }
    public unsafe partial struct IPickListLibTransactionListener {
    }
    public unsafe partial struct IPickListValueChangeListener {
    }
    public unsafe partial struct IPickListNameChangeListener {
    }
    public unsafe partial struct IFileMergedListener {
    }
    public unsafe partial struct RunRange {
    }
    public unsafe partial struct AssocPoint {
    }
    public unsafe partial struct XAttributeHandlerId {
    }
    public unsafe partial struct TextStringProperties {
    }
    public unsafe partial struct RunPropertiesBase {
    }
    public enum TextElementJustification { CenterBaseline }
    public unsafe partial struct DgnECUnit {
    }
    public unsafe partial struct DgnECUnitsPreferences {
    }
    public unsafe partial struct EachMaterialArg {
    }
    public unsafe partial struct EachElementClassArg {
    }
    public unsafe partial struct DgnECHostRelationshipSpecification {
    }
    public unsafe partial struct SearchClass {
    }
    public unsafe partial struct MSElementDescr {
    }
    public unsafe partial struct ChangeTrackInfo {
    }
    public unsafe partial struct XAttributeHandle {
    }
    public unsafe partial struct TxnMonitor {
    }
    public unsafe partial struct ModelIndexItem {
    }
    public unsafe partial struct WhereCriterion {
        public unsafe partial struct IExpressionBinder {
        }
    }
    public unsafe partial struct ECQuerySerializationContext {
    }
    public unsafe partial struct DgnECRelationshipIterable {
        public unsafe partial struct const_iterator {
        }
    }
    public unsafe partial struct SchemaUpdateOptions {
    }
    public unsafe partial struct InstanceCountIterable {
        public unsafe partial struct const_iterator {
        }
    }
    public unsafe partial struct FindInstancesScope {
    }
    public unsafe partial struct SchemaInfo {
    }
    public unsafe partial struct IDisplayRuleAction {
    }
    public enum DisplayRuleActionId { AreaHatch, AreaPattern, ColorOverride, DisplayStyleOverride, ElementDisplay, ElementPriority, FillColorOverride, StyleOverride, TransparencyOverride, WeightOverride }
    public unsafe partial struct ElementDisplayAction {
    }
    public unsafe partial struct FillColorOverrideAction {
    }
    public unsafe partial struct StyleOverrideAction {
    }
    public unsafe partial struct WeightOverrideAction {
    }
    public unsafe partial struct TransparencyOverrideAction {
    }
    public unsafe partial struct ElementPriorityAction {
    }
    public unsafe partial struct DisplayStyleOverrideAction {
    }
    public unsafe partial struct AreaHatchAction {
    }
    public unsafe partial struct AreaPatternAction {
    }
    public enum ElementProperties { Color }
    public unsafe partial struct IDgnECTypeAdapterContext {
    }
    public unsafe partial struct ReportColumnAccessor {
        public unsafe partial struct ArrayAccessor {
        }
    }
    public unsafe partial struct ItemTypeLibrary {
    }
    public unsafe partial struct StyleEventType {
    }
    public unsafe partial struct DetailingSymbolStyleCollection {
    }
    public unsafe partial struct DgnFontVisitor {
    }
    public unsafe partial struct DgnPlatformLib {
        public unsafe partial struct Host {
            public unsafe partial struct NotificationAdmin {
            }
        }
    }
    public unsafe partial struct DgnHost {
        public unsafe partial struct IHostObject {
        }
        public unsafe partial struct Key {
        }
    }
    public unsafe partial struct DgnTextSnippetCollection {
    }
    public unsafe partial struct TextStyleCollection {
    }
    public unsafe partial struct DimStyleCollection {
    }
    public unsafe partial struct LightSetup {
    }
    public unsafe partial struct LightElement {
    }
    public unsafe partial struct LxoEnvironment {
    }
    public unsafe partial struct MaterialId {
    }
    public unsafe partial struct IMaterialStore {
    }
    public unsafe partial struct LxoWeaveProcedure {
    }
    public unsafe partial struct EachDimStyleArg {
    }
    public unsafe partial struct ElementCopyContext {
        public enum SharedCellNameConflicts {  }
    }
    public enum CopyContextLevelOption {  }
    public unsafe partial struct DirectionParser {
    }
    public enum DirectionMode {  }
    public unsafe partial struct NamedBoundaryGroup {
    }
    public unsafe partial struct NamedGroupCollection {
    }
    public unsafe partial struct MacroConfigurationAdmin {
    }
    public unsafe partial struct MacroFileProcessor {
    }
    public unsafe partial struct RootModelAdmin {
    }
    public unsafe partial struct DgnDocument {
        public enum FetchMode {  }
        public enum FetchOptions {  }
    }
    public unsafe partial struct LxoNoiseProcedure {
        public enum NoiseType {  }
    }
    public unsafe partial struct LxoChecker3dProcedure {
    }
    public unsafe partial struct RibbonDataHost {
    }
    public unsafe partial struct LxoStoneProcedure {
    }
    public unsafe partial struct ElementPropertiesSetter {
    }
    public unsafe partial struct ParagraphProperties {
    }
    public enum DgnLineSpacingType {  }
    public enum PaletteUnloadOption {  }
    public unsafe partial struct DirFormat {
    }
    public unsafe partial struct VueSettings {
        public enum AntiAliasStrategy {  }
        public enum BlurMethod {  }
        public enum CameraProjection {  }
        public enum Denoiser {  }
        public enum GlobalShadowQuality {  }
        public enum JitterBucketSize {  }
        public enum JitterMode {  }
        public enum LightingModel {  }
    }
    public unsafe partial struct MaterialMapLayer {
        public enum LayerType {  }
        public enum TextureFilterType {  }
    }
    public unsafe partial struct RasterClipCollection {
    }
    public unsafe partial struct IDgnTextStyleApplyable {
    }
    public unsafe partial struct RunProperties {
    }
    public unsafe partial struct ITextPartId {
    }
    public unsafe partial struct DgnColorMap {
    }
    public unsafe partial struct ElementRefBase {
    }
    public unsafe partial struct DgnAttachment {
        public enum ScaleMode {  }
    }
    public unsafe partial struct EditLevelHandle {
    }
    public unsafe partial struct LsDgnFileMap {
    }
    public unsafe partial struct NamedViewCollection {
    }
    public unsafe partial struct TextString {
    }
    public unsafe partial struct UnitDefinition {
    }
    public unsafe partial struct ViewGroupCollection {
    }
    public unsafe partial struct RegionParams {
    }
    public unsafe partial struct JointDef {
    }
    public unsafe partial struct ScaleDefinition {
    }
    public unsafe partial struct DgnTextSnippetPropertyMask {
    }
    public unsafe partial struct DgnLinkTreeBranchNative {
    }
    public unsafe partial struct DgnLinkTargetSpec {
    }
    public unsafe partial struct DgnLinkSet {
    }
    public unsafe partial struct DgnFileLink {
    }
    public unsafe partial struct TextureReplicator {
    }
    public unsafe partial struct LxoGradientProcedure {
        public enum GradientInput {  }
    }
    public unsafe partial struct PointCloudClipProperties {
    }
    public unsafe partial struct PointCloudProperties {
    }
    public unsafe partial struct LxoFloatEnvelopeKey {
    }
    public unsafe partial struct LxoBWNoiseProcedure {
    }
    public enum DgnSaveReason {  }
    public enum DgnFileFormatType {  }
    public unsafe partial struct DgnFontNumberMap {
    }
    public unsafe partial struct ViewGroups {
    }
    public unsafe partial struct LxoCloudsProcedure {
    }
    public enum UnitSystem {  }
    public unsafe partial struct UnitSystemMask {
    }
    public unsafe partial struct LxoFloatEnvelopeComponentCollection {
    }
    public enum NamedViewStatus {  }
    public unsafe partial struct NamedView {
    }
    public unsafe partial struct IItemTypeLibraryTransactionListener {
    }
    public unsafe partial struct SurfaceParticleGenerator {
    }
    public unsafe partial struct SheetDef {
    }
    public unsafe partial struct LsCacheComponent {
    }
    public unsafe partial struct ManagedResourceMarshaller {
    }
    public unsafe partial struct LineStyleManager {
    }
    public unsafe partial struct LxoAdvancedWoodProcedure {
    }
    public unsafe partial struct LxoCheckerProcedure {
        public enum CheckerType {  }
    }
    public unsafe partial struct LightMapCollection {
    }
    public unsafe partial struct DgnTextSnippetCategory {
    }
    public enum BitMaskOperation {  }
    public unsafe partial struct TagReportTemplate {
    }
    public unsafe partial struct ElementPropertiesGetter {
    }
    public unsafe partial struct MultilineStylePropMask {
    }
    public unsafe partial struct DgnFontList {
    }
    public unsafe partial struct DgnFontNumMap {
    }
    public unsafe partial struct DisplayStylePtr {
    }
    public unsafe partial struct XmlFragmentPtr {
    }
    public unsafe partial struct XmlFragmentListPtr {
    }
    public unsafe partial struct BitMask {
    }
    public unsafe partial struct CameraInfo {
    }
    public unsafe partial struct ClipDescr {
    }
    public unsafe partial struct DisplayPathPtr {
    }
    public unsafe partial struct DgnFileIOLib {
        public unsafe partial struct Host {
        }
    }
    public unsafe partial struct IACSManager {
    }
    public unsafe partial struct IAuxCoordSysPtr {
    }
    public unsafe partial struct ICachedDraw {
    }
    public unsafe partial struct IElementState {
    }
    public unsafe partial struct INamedViewElementHandler {
    }
    public unsafe partial struct IPickGeom {
    }
    public unsafe partial struct ISprite {
    }
    public unsafe partial struct ITxnManager {
    }
    public unsafe partial struct IViewOutput {
    }
    public unsafe partial struct NamedViewPropMaskPtr {
    }
    public unsafe partial struct ISolidKernelEntityPtr {
    }
    public unsafe partial struct GradientSymb {
    }
    public unsafe partial struct DgnTextStylePtr {
    }
    public unsafe partial struct TextStylePropertyMaskPtr {
    }
    public unsafe partial struct DimStylePropMaskPtr {
    }
    public unsafe partial struct DimensionStylePtr {
    }
    public unsafe partial struct LsCompoundComponentPtr {
    }
    public unsafe partial struct LsInternalComponentPtr {
    }
    public unsafe partial struct LsPointComponentPtr {
    }
    public unsafe partial struct LsResourceFileMapPtr {
    }
    public unsafe partial struct LsStrokePatternComponentPtr {
    }
    public unsafe partial struct LsSymbolGraphicsCreatorPtr {
    }
    public unsafe partial struct NamedGroupCollectionPtr {
    }
    public unsafe partial struct NamedGroupPtr {
    }
    public unsafe partial struct IndentationDataPtr {
    }
    public unsafe partial struct TextStringPropertiesPtr {
    }
    public unsafe partial struct RunPropertiesPtr {
    }
    public unsafe partial struct DgnDocumentMonikerPtr {
    }
    public unsafe partial struct DgnFolderMonikerPtr {
    }
    public unsafe partial struct CaretPtr {
    }
    public unsafe partial struct CharStream {
    }
    public unsafe partial struct DgnColorMapPtr {
    }
    public unsafe partial struct DgnDocumentManager {
        public enum DeleteOptions {  }
    }
    public unsafe partial struct DgnDocumentPtr {
    }
    public unsafe partial struct DgnFontListPtr {
    }
    public unsafe partial struct DgnGlyph {
    }
    public unsafe partial struct LevelDefinitionEditHandle {
    }
    public unsafe partial struct LsCompoundComponent {
    }
    public unsafe partial struct LsSymbolComponent {
    }
    public enum LsResourceType { Compound, GeometricSymbol, Internal, LineStyle, PointSymbol, RasterImage }
    public unsafe partial struct LsSymbolComponentPtr {
    }
    public unsafe partial struct NamedViewPtr {
    }
    public unsafe partial struct ParagraphPropertiesPtr {
    }
    public unsafe partial struct TextBlockPropertiesPtr {
    }
    public unsafe partial struct TextBlockPtr {
    }
    public unsafe partial struct TextStringPtr {
    }
    public unsafe partial struct ViewGroupPtr {
    }
    public unsafe partial struct ViewGroup {
    }
    public unsafe partial struct ViewInfoPtr {
    }
    public unsafe partial struct ViewPortInfoPtr {
    }
    public unsafe partial struct MultilinePointPtr {
    }
    public unsafe partial struct MultilineProfilePtr {
    }
    public unsafe partial struct MultilineStylePtr {
    }
    public unsafe partial struct MultilineStylePropMaskPtr {
    }
    public unsafe partial struct NORLANIARect {
    }
    public unsafe partial struct MaterialMap {
        public enum MapType {  }
    }
    public unsafe partial struct MaterialMapLayerCollection {
    }
    public unsafe partial struct MaterialMapCollection {
    }
    public unsafe partial struct MaterialFur {
        public enum FurBillboard {  }
        public enum FurGuides {  }
        public enum FurType {  }
    }
    public unsafe partial struct MaterialShader {
        public enum BlendMode {  }
        public enum IlluminationType {  }
        public enum ShaderEffect {  }
        public enum ShaderType {  }
    }
    public unsafe partial struct MaterialShaderCollection {
    }
    public unsafe partial struct Run {
    }
    public unsafe partial struct EdfCharStream {
    }
    public unsafe partial struct Fraction {
    }
    public enum StackedFractionAlignment {  }
    public unsafe partial struct NoBarFraction {
    }
    public unsafe partial struct HorizontalBarFraction {
    }
    public unsafe partial struct DiagonalBarFraction {
    }
    public unsafe partial struct WhiteSpace {
    }
    public unsafe partial struct LineBreak {
    }
    public unsafe partial struct LxoEnvelopeTangentIn {
    }
    public unsafe partial struct DimensionStyle {
    }
    public enum DimensionType {  }
    public unsafe partial struct LxoSandProcedure {
    }
    public unsafe partial struct LsComponentsEnumerator {
    }
    public unsafe partial struct LsSymbolGraphicsCreator {
    }
    public enum LevelElementAccess {  }
    public unsafe partial struct AreaOrVolumeFormatterBase {
    }
    public unsafe partial struct EachLineStyleArg {
    }
    public unsafe partial struct SpriteLocation {
    }
    public unsafe partial struct Sprite {
    }
    public unsafe partial struct GPArray {
    }
    public unsafe partial struct Handler {
        public unsafe partial struct Extension {
            public unsafe partial struct Token {
            }
        }
    }
    public unsafe partial struct AngleFormatter {
    }
    public unsafe partial struct DgnWorkSpace {
    }
    public unsafe partial struct EachElementTemplateArg {
    }
    public unsafe partial struct PointParser {
    }
    public enum ParameterCsvSection {  }
    public unsafe partial struct DirectionFormatter {
    }
    public unsafe partial struct Source {
    }
    public unsafe partial struct LightSetupCollection {
    }
    public unsafe partial struct LxoConstantProcedure {
    }
    public unsafe partial struct NamedBoundaryCollection {
    }
    public unsafe partial struct VueSetup {
    }
    public unsafe partial struct IRefCounted {
    }
    public unsafe partial struct IModelInfoChangeNotification {
    }
    public unsafe partial struct IMaterialListener {
    }
    public unsafe partial struct ILightListener {
    }
    public unsafe partial struct DgnFolder {
    }
    public unsafe partial struct LxoCellularProcedure {
        public enum CellularType {  }
    }
    public unsafe partial struct CustomProperty {
        public enum Type {  }
    }
    public unsafe partial struct CustomPropertyType {
    }
    public unsafe partial struct CustomPropertyContainer {
    }
    public unsafe partial struct ItemType {
    }
    public unsafe partial struct RasterClip {
    }
    public unsafe partial struct RasterClipProperties {
    }
    public unsafe partial struct DetailingSymbolStyle {
    }
    public unsafe partial struct LxoBrickProcedure {
        public enum BrickBondType {  }
    }
    public unsafe partial struct NamedBoundary {
    }
    public unsafe partial struct LxoWoodProcedure {
    }
    public unsafe partial struct LxoColorNoiseProcedure {
    }
    public unsafe partial struct AngleParser {
    }
    public unsafe partial struct LsCacheComponents {
    }
    public unsafe partial struct LxoTurbulenceProcedure {
    }
    public unsafe partial struct DimensionTextPartId {
    }
    public unsafe partial struct AdvancedLight {
        public enum ShadowType {  }
    }
    public unsafe partial struct LightElementCollection {
    }
    public unsafe partial struct ModelingLightCollection {
    }
    public unsafe partial struct LightSetupEntry {
    }
    public unsafe partial struct LightSetupEntryCollection {
    }
    public enum ToneMappingMode {  }
    public unsafe partial struct DistanceFormatter {
    }
    public enum DwgUnitFormat {  }
    public unsafe partial struct DateTimeFormatter {
    }
    public unsafe partial struct DateTimeFormatPart {
    }
    public unsafe partial struct NamedBoundaryGroupCollection {
    }
    public unsafe partial struct DgnIndexIterator {
    }
    public unsafe partial struct DgnIndexItem {
    }
    public unsafe partial struct DgnAttachmentArray {
    }
    public unsafe partial struct MultilineStyleCollection {
    }
    public unsafe partial struct NamedBoundaryListener {
    }
    public unsafe partial struct NamedBoundaryGroupListener {
    }
    public unsafe partial struct IParseParameterExpressionContext {
    }
    public unsafe partial struct IParameterExpressionContext {
    }
    public unsafe partial struct TextTableCellCollection {
    }
    public unsafe partial struct IAreaFillPropertiesEdit {
    }
    public unsafe partial struct IMultilineEdit {
    }
    public enum MlineOffsetMode {  }
    public unsafe partial struct IConeQuery {
    }
    public unsafe partial struct ITorusQuery {
    }
    public unsafe partial struct IPyramidQuery {
    }
    public unsafe partial struct ISweptProfileQuery {
    }
    public unsafe partial struct IBRepQuery {
    }
    public unsafe partial struct IViewClipElement {
    }
    public enum ClipVolumePass {  }
    public unsafe partial struct IMultilineQuery {
    }
    public unsafe partial struct TextTable {
    }
    public enum TableCellAlignment {  }
    public enum TableCellOrientation {  }
    public enum TableBreakType {  }
    public enum TableBreakPosition {  }
    public enum TextTableRegion {  }
    public enum TableInsertDirection {  }
    public unsafe partial struct IPointCloudEdit {
    }
    public unsafe partial struct IRasterAttachmentEdit {
    }
    public unsafe partial struct TableCellIndex {
    }
    public unsafe partial struct TableSymbologyValues {
    }
    public unsafe partial struct ISolidPrimitiveEdit {
    }
    public unsafe partial struct ISolidPrimitive {
    }
    public enum ReferenceSynchOption {  }
    public enum StandardView {  }
    public unsafe partial struct ICurvePathEdit {
    }
    public unsafe partial struct CurveVector {
    }
    public unsafe partial struct ITextQuery {
    }
    public unsafe partial struct ITorusEdit {
    }
    public unsafe partial struct IMaterialPropertiesQuery {
    }
    public unsafe partial struct IPyramidEdit {
    }
    public unsafe partial struct ITextEdit {
    }
    public unsafe partial struct ISweptProfileEdit {
    }
    public unsafe partial struct IEllipsoidEdit {
    }
    public unsafe partial struct IRasterAttachmentQuery {
    }
    public unsafe partial struct IBsplineSurfaceEdit {
    }
    public unsafe partial struct MSBsplineSurface {
    }
    public unsafe partial struct ISharedCellQuery {
    }
    public unsafe partial struct TextTableCell {
    }
    public unsafe partial struct TextTableRow {
    }
    public enum TableHeaderFooterType {  }
    public unsafe partial struct TextTableColumn {
    }
    public unsafe partial struct IDimensionQuery {
    }
    public unsafe partial struct IBRepEdit {
    }
    public unsafe partial struct IDimensionEdit {
    }
    public enum DimStyleProp_Text_Justification {  }
    public unsafe partial struct IConeEdit {
    }
    public unsafe partial struct ICellQuery {
    }
    public unsafe partial struct IEllipsoidQuery {
    }
    public unsafe partial struct ReportResults {
    }
    public unsafe partial struct IDgnECTypeAdapter {
    }
    public unsafe partial struct XDataTreeOwner {
    }
    public unsafe partial struct IDgnECProvider {
    }
    public unsafe partial struct DgnECManager {
    }
    public unsafe partial struct DgnElementECInstance {
    }
    public enum TransactionType { Add, Delete, Dynamics, Modify, Redo, Undo }
    public unsafe partial struct DgnECInstanceIterable {
    }
    public unsafe partial struct DgnECRelationshipChangeRecords {
    }
    public unsafe partial struct InstanceIterationData {
    }
    public unsafe partial struct InstanceIterationState {
    }
    public unsafe partial struct DgnInstanceChangeRecord {
    }
    public unsafe partial struct DgnECRelationshipEnabler {
    }
    public unsafe partial struct DgnECInstanceEnabler {
    }
    public unsafe partial struct DgnECSchemaHolder {
    }
    public unsafe partial struct DgnRelationChangeRecord {
    }
    }
namespace Bentley.DgnPlatform.DgnHistory
    {
    public unsafe partial struct RevisionInfo {
    }
    public unsafe partial struct RevisionNumber {
    }
    public unsafe partial struct DgnHistory {
    }
    public unsafe partial struct DgnHistoryRestore {
    }
    }
namespace Bentley.DgnPlatform.Elements
    {
    public unsafe partial struct Element {
    }
    }
namespace Bentley.EC
    {
    public unsafe partial struct MemoryECInstanceBase {
    }
    public unsafe partial struct IECInstance {
    }
    public unsafe partial struct StandaloneECInstance {
    }
    public unsafe partial struct ECEnabler {
    }
    public unsafe partial struct ECValueAccessor {
        public unsafe partial struct Location {
        }
    }
    }
namespace Bentley.ECN
    {
    public unsafe partial struct IECInstance {
    }
    public unsafe partial struct SchemaNameClassNamePair {
    }
    public unsafe partial struct ECValue {
    }
    public unsafe partial struct ECSchema {
    }
    public unsafe partial struct NativeSchemaKeyComparer {
    }
    public unsafe partial struct SchemaKey {
    }
    public enum SchemaMatchType { Latest }
    public unsafe partial struct IECTypeAdapterContext {
    }
    public unsafe partial struct UnitSpec {
    }
    public unsafe partial struct ECProperty {
    }
    public unsafe partial struct ECClass {
    }
    public enum EvaluationOptions { EnforceGlobalRepresentation, EnforceUnits, SuppressTypeConversions }
    public unsafe partial struct IECTypeAdapter {
    }
    public unsafe partial struct ECRelationshipClass {
    }
    public unsafe partial struct StandaloneECInstance {
    }
    }
namespace Bentley.Geometry
    {
    public unsafe partial struct PolyfaceHeader {
    }
    public unsafe partial struct ICurvePrimitive {
    }
    public unsafe partial struct ISolidPrimitive {
    }
    public unsafe partial struct CurveVector {
    }
    public unsafe partial struct msinterpolationcurve {
    }
    public unsafe partial struct MSBsplineCurve {
    }
    public unsafe partial struct MSBsplineSurface {
    }
    }
namespace Bentley.Interop.MarshalingNative
    {
    public unsafe partial struct ReleaseMarshaller {
    }
    }
namespace Bentley.StandardCpp
    {
    public unsafe partial struct StdBlock8Part01 {
    }
    public unsafe partial struct StdBlock24Part24 {
    }
    public unsafe partial struct StdBlock24Part38 {
    }
    public unsafe partial struct StdBlock24Part10 {
    }
    public unsafe partial struct IntVectorNative {
    }
    public unsafe partial struct SizeVectorNative {
    }
    public unsafe partial struct BoolVectorNative {
    }
    public unsafe partial struct ByteVectorNative {
    }
    public unsafe partial struct StdBlock24Part29 {
    }
    public unsafe partial struct StdBlock24Part45 {
    }
    public unsafe partial struct StdBlock24Part12 {
    }
    public unsafe partial struct StdBlock24Part13 {
    }
    public unsafe partial struct StdBlock24Part41 {
    }
    public unsafe partial struct NativeChildList {
    }
    }
namespace Bentley.bentley_containers
    {
    public unsafe partial struct IntVector {
    }
    public unsafe partial struct SizeVector {
    }
    public unsafe partial struct BoolVector {
    }
    public unsafe partial struct ByteVector {
    }
    public unsafe partial struct ElementRefVector {
    }
    }
namespace Bentley
    {
    public unsafe partial struct NativeBlock002 { }
    public unsafe partial struct NativeBlock005 { }
    public unsafe partial struct NativeBlock025 { }
    public unsafe partial struct NativeBlock035 { }
    public unsafe partial struct NativeBlock037 { }
    public unsafe partial struct NativeBlock040 { }
    public unsafe partial struct NativeBlock049 { }
    public unsafe partial struct NativeBlock057 { }
    public unsafe partial struct NativeBlock061 { }
    public unsafe partial struct NativeBlock062 { }
    public unsafe partial struct NativeBlock063 { }
    public unsafe partial struct NativeBlock064 { }
    public unsafe partial struct NativeBlock065 { }
    public unsafe partial struct NativeBlock068 { }
    public unsafe partial struct NativeBlock070 { }
    public unsafe partial struct NativeBlock071 { }
    public unsafe partial struct NativeBlock072 { }
    public unsafe partial struct NativeBlock075 { }
    public unsafe partial struct NativeBlock079 { }
    public unsafe partial struct NativeBlock080 { }
    public unsafe partial struct NativeBlock090 { }
    public unsafe partial struct NativeBlock091 { }
    public unsafe partial struct NativeBlock097 { }
    public unsafe partial struct NativeBlock106 { }
    public unsafe partial struct NativeBlock107 { }
    public unsafe partial struct NativeBlock108 { }
    public unsafe partial struct NativeBlock109 { }
    public unsafe partial struct NativeBlock116 { }
    public unsafe partial struct NativeBlock117 { }
    public unsafe partial struct NativeBlock132 { }
    public unsafe partial struct NativeBlock8Part15 { }
    public unsafe partial struct NativeBlock8Part21 { }
    public unsafe partial struct NativeBlock8Part22 { }
    public unsafe partial struct NativeBlock8Part23 { }
    public unsafe partial struct NativeBlock8Part24 { }
    public unsafe partial struct NativeBlock8Part37 { }
    public unsafe partial struct NativeBlock8Part38 { }
    public unsafe partial struct NativeBlock8Part39 { }
    public unsafe partial struct NativeBlock8Part40 { }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct LsCacheCompoundComponent { }
    public unsafe partial struct LsCacheInternalComponent { }
    public unsafe partial struct LsCachePointComponent { }
    public unsafe partial struct LsCacheStroke { }
    public unsafe partial struct LsCacheStrokePatternComponent { }
    public unsafe partial struct LsCacheSymbolComponent { }
    public unsafe partial struct LsCacheSymbolReference { }
    }
namespace msclr.interop.details
    {
    public unsafe partial struct ManagedStringHandle { }
    }
