// Members that Bentley.DgnPlatformNET's core classes (DgnEC, XDataTree, Elements, files, models, levels, Module1) call,
// with the signatures their call sites give (generated): plain results (default value, no effect). The
// design file, model, element and EC-on-element work that jobs run through is written by hand in ElementECInstances.cs,
// ElementsFromGeometry.cs, InterfaceImplementations.cs and stubs/DgnPlatform/StoreNatives.cs, CoreNatives.cs.
#pragma warning disable 0108, 0114
unsafe partial class ReachableAttachmentsScope
    {
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial class AddArrayElementsTransformation
        {
        internal AddArrayElementsTransformation (string a0, uint a1) : base (a0) { m_count = a1; }
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial class DgnECInstanceCollection
        {
        internal DgnECInstanceCollection (global::Bentley.DgnPlatform.DgnECInstanceIterable* a0, bool a1) { m_data = (global::Bentley.DgnPlatformNET.DgnEC.IDgnECInstanceCollectionData*)a0; m_selectRelatedInstances = a1; }
        internal DgnECInstanceCollection (global::Bentley.DgnPlatform.FindInstancesScope* a0, global::Bentley.EC.Persistence.Query.ECQuery a1, bool a2) { m_data = (global::Bentley.DgnPlatformNET.DgnEC.IDgnECInstanceCollectionData*)a0; m_query = a1; m_selectRelatedInstances = a2; }
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial class DgnECInstanceEnumerator
        {
        internal DgnECInstanceEnumerator (global::Bentley.DgnPlatformNET.DgnModel a0, global::Bentley.EC.Persistence.Query.ECQuery a1) { m_query = a1; }
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial class ImportSchemaOptions
        {
        internal ImportSchemaOptions () {  }
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial class InsertArrayElementTransformation
        {
        internal InsertArrayElementTransformation (string a0, uint a1) : base (a0) { m_arrayIndex = a1; }
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial class RemoveArrayElementTransformation
        {
        internal RemoveArrayElementTransformation (string a0, uint a1) : base (a0) { m_arrayIndex = a1; }
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial class UpdateSchemaOptions
        {
        internal UpdateSchemaOptions () {  }
        }
    }
namespace Bentley.DgnPlatformNET.Elements
    {
    unsafe partial class DigitalSignatureCellHeaderElement
        {
        }
    }
namespace Bentley.DgnPlatformNET.Elements
    {
    unsafe partial class MstnCellHeaderElement
        {
        }
    }
namespace Bentley.DgnPlatformNET.FileIO
    {
    unsafe partial class DgnAttachmentLoadOptions
        {
        internal DgnAttachmentLoadOptions (bool a0, bool a1, bool a2) {  }
        }
    }
namespace Bentley.DgnPlatformNET.XDataTree
    {
    unsafe partial class DisposableXDataTreeNodesCollection
        {
        internal DisposableXDataTreeNodesCollection (global::Bentley.DgnPlatformNET.XDataTree.ECIXDataTreeOwner a0, ulong a1, uint a2) {  }
        internal DisposableXDataTreeNodesCollection (global::Bentley.DgnPlatformNET.XDataTree.XDataTreeNode a0) {  }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class ColorOverrideAction
        {
        internal ColorOverrideAction (global::Bentley.DgnPlatform.ColorOverrideAction* a0) { m_action = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnAttachment
        {
        internal DgnAttachment (global::Bentley.DgnPlatform.DgnAttachment* a0, bool a1) { m_native = a0; m_objectIsValid = a1; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DisplayStyleOverrideAction
        {
        internal DisplayStyleOverrideAction (global::Bentley.DgnPlatform.DisplayStyleOverrideAction* a0) { m_action = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class ElementDisplayAction
        {
        internal ElementDisplayAction (global::Bentley.DgnPlatform.ElementDisplayAction* a0) { m_action = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class ElementPriorityAction
        {
        internal ElementPriorityAction (global::Bentley.DgnPlatform.ElementPriorityAction* a0) { m_action = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class FillColorOverrideAction
        {
        internal FillColorOverrideAction (global::Bentley.DgnPlatform.FillColorOverrideAction* a0) { m_action = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LevelDefinitionHandleEnumerator
        {
        internal LevelDefinitionHandleEnumerator (global::Bentley.DgnPlatformNET.LevelCache a0) { m_levelCache = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LevelHandleEnumerator
        {
        internal LevelHandleEnumerator (global::Bentley.DgnPlatformNET.LevelCache a0) { m_levelCache = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LightElement
        {
        internal LightElement (global::Bentley.DgnPlatform.LightElement* a0, object a1) {  }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LxoEnvironment
        {
        internal LxoEnvironment (global::Bentley.DgnPlatform.LxoEnvironment* a0) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LxoSetup
        {
        internal LxoSetup (global::Bentley.DgnPlatform.LxoSetup* a0) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class MaterialAssignment
        {
        internal MaterialAssignment (global::Bentley.DgnPlatform.MaterialAssignment* a0) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class MaterialId
        {
        internal MaterialId (global::Bentley.DgnPlatform.MaterialId* a0) {  }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class MaterialStore
        {
        internal MaterialStore (global::Bentley.DgnPlatform.IMaterialStore* a0) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class PaletteInfo
        {
        internal PaletteInfo (global::Bentley.DgnPlatform.PaletteInfo* a0, object a1) { m_native = a0; m_container = a1; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class Printer3DProfile
        {
        internal Printer3DProfile (global::Bentley.DgnPlatform.Printer3DProfile* a0) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class StyleOverrideAction
        {
        internal StyleOverrideAction (global::Bentley.DgnPlatform.StyleOverrideAction* a0) { m_action = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class TextPartIdCollection
        {
        internal TextPartIdCollection (global::Bentley.DgnPlatformNET.Elements.DimensionElement a0, global::Bentley.DgnPlatformNET.TextQueryOptions a1) {  }
        internal TextPartIdCollection (global::Bentley.DgnPlatformNET.Elements.NoteCellHeaderElement a0, global::Bentley.DgnPlatformNET.TextQueryOptions a1) {  }
        internal TextPartIdCollection (global::Bentley.DgnPlatformNET.Elements.TagElement a0, global::Bentley.DgnPlatformNET.TextQueryOptions a1) {  }
        internal TextPartIdCollection (global::Bentley.DgnPlatformNET.Elements.TextQuery a0, global::Bentley.DgnPlatformNET.TextQueryOptions a1) {  }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class TransparencyOverrideAction
        {
        internal TransparencyOverrideAction (global::Bentley.DgnPlatform.TransparencyOverrideAction* a0) { m_action = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class WeightOverrideAction
        {
        internal WeightOverrideAction (global::Bentley.DgnPlatform.WeightOverrideAction* a0) { m_action = a0; }
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial class ECObjectsNativeManaged
        {
        internal unsafe partial class ECInteropHelper : global::DgnPlatformNativeModule
            {
            }
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial class NativeECChangeListenerNative
        {
        internal unsafe partial class VirtualMethods : global::DgnPlatformNativeModule
            {
            internal static void Dispose (int a0) { }
            }
        }
    }
namespace Bentley.DgnPlatformNET.Elements
    {
    unsafe partial class DimensionQuery
        {
        internal unsafe partial class EntryPointAccessors : global::DgnPlatformNativeModule
            {
            internal static bool DimensionQuery_AngularDimensionClockWiseSweep (global::Bentley.DgnPlatform.IDimensionQuery* a0, global::Bentley.DgnPlatform.ElementHandle* a1) { return default; }
            internal static int DimensionQuery_GetDimensionType (global::Bentley.DgnPlatform.IDimensionQuery* a0, global::Bentley.DgnPlatform.ElementHandle* a1) { return default; }
            internal static int DimensionQuery_GetNumPoints (global::Bentley.DgnPlatform.IDimensionQuery* a0, global::Bentley.DgnPlatform.ElementHandle* a1) { return default; }
            internal static int DimensionQuery_GetNumSegments (global::Bentley.DgnPlatform.IDimensionQuery* a0, global::Bentley.DgnPlatform.ElementHandle* a1) { return default; }
            }
        }
    }
unsafe partial class ECReportNodeEventRouter
    {
    internal void Add (global::ECReportNodeEventHandler a0) { }
    internal void Drop (global::ECReportNodeEventHandler a0) { }
    }
unsafe partial class ECStandardTypeConverter
    {
    internal bool InitFromContext (global::Bentley.ECObjects.Instance.IECPropertyValue a0) { return default; }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial class ArrayCriterion
        {
        internal void AppendComparisonExpression (global::System.Text.StringBuilder a0) { }
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial class Condition
        {
        internal static global::Bentley.DgnPlatformNET.DgnEC.Criterion CreateFromWhereCriteria (ref bool a0, global::Bentley.EC.Persistence.Query.WhereCriteria a1, string a2) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial class DgnDeliveredManagedSchemaLocator
        {
        internal global::Bentley.ECObjects.Schema.IECSchema GetSchema (string a0, int a1, int a2, global::Bentley.ECObjects.Schema.SchemaMatchType a3) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial class DgnECDInstanceEnumerator
        {
        internal void DisposeNativeResources (bool a0) { }
        internal void InitializeEnumerator () { }
        internal void ReleaseOnDispose () { }
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial class DgnECInstanceCollection
        {
        internal void DisposeNativeResources (bool a0) { }
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial class DgnECInstanceEnumerator
        {
        internal void DisposeNativeResources (bool a0) { }
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial class DgnECManager
        {
        internal global::Bentley.DgnPlatformNET.DgnEC.DgnECInstanceCollection FindInstances (global::Bentley.DgnPlatformNET.DgnEC.FindInstancesScope a0, global::Bentley.EC.Persistence.Query.ECQuery a1) { return default; }
        internal static global::Bentley.DgnPlatform.IDgnECTypeAdapter* GetNativeValueFormatOptionsP (global::Bentley.ECObjects.Schema.IECProperty a0, bool a1) { return default; }
        internal static bool IsFullyQualifiedInstanceId (string a0) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial class DgnECNativeEventAdapter
        {
        internal void NativeCleanup () { }
        internal void TriggerRelationshipEvents (global::System.Collections.Generic.IList<global::Bentley.ECSystem.Repository.RepositoryConnection> a0, bool a1, global::Bentley.DgnPlatform.DgnECRelationshipChangeRecords* a2, global::Bentley.DgnPlatform.TransactionType a3) { }
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial class DgnECRelationshipEnumerator
        {
        internal void DisposeNativeResources (bool a0) { }
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial class DgnECRelationshipInstanceCollection
        {
        internal void DisposeNativeResources (bool a0) { }
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial class DgnECSchemaHolder
        {
        internal void DisposeObject (bool a0) { }
        internal void ReleaseOnDispose () { }
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial class DgnFileRepositoryConnection
        {
        internal void LoadAttachments () { }
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial class DgnInstanceChangeRecord
        {
        internal void Initialize () { }
        internal void SetAfterInstance () { }
        internal void SetBeforInstance () { }
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial class DgnNativeBackedECDInstance
        {
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial class DgnPathBasedRepositoryConnection
        {
        internal static global::Bentley.DgnPlatformNET.DgnEC.DgnRepositoryConnection CreateConnection (global::Bentley.ECSystem.Repository.RepositoryConnection a0, string a1, bool a2) { return default; }
        internal void InitHostFile () { }
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial class DgnRelationChangeRecord
        {
        internal void Initialize () { }
        internal void SetAfterInstance () { }
        internal void SetBeforInstance () { }
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial class ECHelper
        {
        internal static global::Bentley.ECN.ECClass* LookupNativeClass (global::Bentley.DgnPlatformNET.DgnFile a0, global::Bentley.ECObjects.Schema.IECClass a1) { return default; }
        internal static global::Bentley.ECN.ECRelationshipClass* LookupNativeRelationshipClass (global::Bentley.DgnPlatformNET.DgnFile a0, global::Bentley.ECObjects.Schema.IECRelationshipClass a1) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial class ECObjectsNativeManaged
        {
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial class ECValueAccessor
        {
        internal string GetAccessString (uint a0) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial class NativeScopeBasedSchemaLocater
        {
        internal void Cleanup () { }
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial class NodeProcessor
        {
        internal void ProcessNode (global::Bentley.DgnPlatformNET.DgnEC.Node* a0, bool a1) { }
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial class StandaloneECInstance
        {
        internal void DisposeNativeResources (bool a0) { }
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial class Unit
        {
        internal bool CanConvertBetween (global::Bentley.DgnPlatformNET.DgnEC.Unit a0) { return default; }
        internal double ConvertFrom (double a0, global::Bentley.DgnPlatformNET.DgnEC.Unit a1) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial class WipInstanceHolder
        {
        internal void FreeNativeWip () { }
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial interface IConditionContext
        {
        bool IsValidClassName (string a0, string a1);
        bool IsValidProperty (global::Bentley.DgnPlatformNET.DgnEC.PropertySpecification a0);
        bool IsValidSymbolName (string a0);
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial interface IDgnECProvider
        {
        global::Bentley.DgnPlatformNET.DgnEC.IDgnECInstance ConvertToManaged (global::Bentley.DgnPlatform.DgnECInstance* a0, global::Bentley.DgnPlatformNET.Elements.Element a1);
        global::Bentley.DgnPlatformNET.DgnEC.IDgnECInstance ConvertToManaged (global::Bentley.DgnPlatform.DgnECInstance* a0);
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial struct DgnECInstanceEnumeratorData
        {
        internal static bool MoveNext (global::Bentley.DgnPlatformNET.DgnEC.DgnECInstanceEnumeratorData* a0) { return default; }
        internal static void Reset (global::Bentley.DgnPlatformNET.DgnEC.DgnECInstanceEnumeratorData* a0) { }
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial struct DgnECRelationshipEnumeratorData
        {
        internal static bool MoveNext (global::Bentley.DgnPlatformNET.DgnEC.DgnECRelationshipEnumeratorData* a0) { return default; }
        internal static void Reset (global::Bentley.DgnPlatformNET.DgnEC.DgnECRelationshipEnumeratorData* a0) { }
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    unsafe partial struct IDgnECInstanceCollectionData
        {
        internal static int GetCount (global::Bentley.DgnPlatformNET.DgnEC.IDgnECInstanceCollectionData* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<int>(a0, "Count"); }
        }
    }
namespace Bentley.DgnPlatformNET.Elements
    {
    unsafe partial class AnnotationHandler
        {
        internal static global::Bentley.DgnPlatformNET.Elements.AnnotationHandler GetAsAnnotationHandler (global::Bentley.DgnPlatformNET.Elements.DimensionElement a0) { return default; }
        internal static global::Bentley.DgnPlatformNET.Elements.AnnotationHandler GetAsAnnotationHandler (global::Bentley.DgnPlatformNET.Elements.NoteCellHeaderElement a0) { return default; }
        internal static global::Bentley.DgnPlatformNET.Elements.AnnotationHandler GetAsAnnotationHandler (global::Bentley.DgnPlatformNET.Elements.SharedCellElement a0) { return default; }
        internal static global::Bentley.DgnPlatformNET.Elements.AnnotationHandler GetAsAnnotationHandler (global::Bentley.DgnPlatformNET.Elements.TagElement a0) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET.Elements
    {
    unsafe partial class AreaFillPropertiesEdit
        {
        internal static global::Bentley.DgnPlatformNET.Elements.AreaFillPropertiesEdit GetAsAreaFillPropertiesEdit (global::Bentley.DgnPlatformNET.Elements.AssocRegionCellHeaderElement a0) { return default; }
        internal static global::Bentley.DgnPlatformNET.Elements.AreaFillPropertiesEdit GetAsAreaFillPropertiesEdit (global::Bentley.DgnPlatformNET.Elements.BSplineCurveElement a0) { return default; }
        internal static global::Bentley.DgnPlatformNET.Elements.AreaFillPropertiesEdit GetAsAreaFillPropertiesEdit (global::Bentley.DgnPlatformNET.Elements.ComplexShapeElement a0) { return default; }
        internal static global::Bentley.DgnPlatformNET.Elements.AreaFillPropertiesEdit GetAsAreaFillPropertiesEdit (global::Bentley.DgnPlatformNET.Elements.EllipseElement a0) { return default; }
        internal static global::Bentley.DgnPlatformNET.Elements.AreaFillPropertiesEdit GetAsAreaFillPropertiesEdit (global::Bentley.DgnPlatformNET.Elements.GroupedHoleElement a0) { return default; }
        internal static global::Bentley.DgnPlatformNET.Elements.AreaFillPropertiesEdit GetAsAreaFillPropertiesEdit (global::Bentley.DgnPlatformNET.Elements.MultilineElement a0) { return default; }
        internal static global::Bentley.DgnPlatformNET.Elements.AreaFillPropertiesEdit GetAsAreaFillPropertiesEdit (global::Bentley.DgnPlatformNET.Elements.ShapeElement a0) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET.Elements
    {
    unsafe partial class AssocRegionQuery
        {
        internal static global::Bentley.DgnPlatformNET.Elements.AssocRegionQuery GetAsAssocRegionQuery (global::Bentley.DgnPlatformNET.Elements.AssocRegionCellHeaderElement a0) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET.Elements
    {
    unsafe partial class BRepEdit
        {
        internal static global::Bentley.DgnPlatformNET.Elements.BRepEdit GetAsBRepEdit (global::Bentley.DgnPlatformNET.Elements.BrepCellHeaderElement a0) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET.Elements
    {
    unsafe partial class CellQuery
        {
        internal static global::Bentley.DgnPlatformNET.Elements.CellQuery GetAsCellQuery (global::Bentley.DgnPlatformNET.Elements.CellHeaderElement a0) { return default; }
        internal static global::Bentley.DgnPlatformNET.Elements.CellQuery GetAsCellQuery (global::Bentley.DgnPlatformNET.Elements.MstnCellHeaderElement a0) { return default; }
        internal static global::Bentley.DgnPlatformNET.Elements.CellQuery GetAsCellQuery (global::Bentley.DgnPlatformNET.Elements.SharedCellDefinitionElement a0) { return default; }
        internal static global::Bentley.DgnPlatformNET.Elements.CellQuery GetAsCellQuery (global::Bentley.DgnPlatformNET.Elements.SharedCellElement a0) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET.Elements
    {
    unsafe partial class CurvePathEdit
        {
        internal static global::Bentley.DgnPlatformNET.Elements.CurvePathEdit GetAsCurvePathEdit (global::Bentley.DgnPlatformNET.Elements.AssocRegionCellHeaderElement a0) { return default; }
        internal static global::Bentley.DgnPlatformNET.Elements.CurvePathEdit GetAsCurvePathEdit (global::Bentley.DgnPlatformNET.Elements.BSplineCurveElement a0) { return default; }
        internal static global::Bentley.DgnPlatformNET.Elements.CurvePathEdit GetAsCurvePathEdit (global::Bentley.DgnPlatformNET.Elements.ChainHeaderElement a0) { return default; }
        internal static global::Bentley.DgnPlatformNET.Elements.CurvePathEdit GetAsCurvePathEdit (global::Bentley.DgnPlatformNET.Elements.CurveElement a0) { return default; }
        internal static global::Bentley.DgnPlatformNET.Elements.CurvePathEdit GetAsCurvePathEdit (global::Bentley.DgnPlatformNET.Elements.EllipticArcBaseElement a0) { return default; }
        internal static global::Bentley.DgnPlatformNET.Elements.CurvePathEdit GetAsCurvePathEdit (global::Bentley.DgnPlatformNET.Elements.GroupedHoleElement a0) { return default; }
        internal static global::Bentley.DgnPlatformNET.Elements.CurvePathEdit GetAsCurvePathEdit (global::Bentley.DgnPlatformNET.Elements.LineElement a0) { return default; }
        internal static global::Bentley.DgnPlatformNET.Elements.CurvePathEdit GetAsCurvePathEdit (global::Bentley.DgnPlatformNET.Elements.LineStringBaseElement a0) { return default; }
        internal static global::Bentley.DgnPlatformNET.Elements.CurvePathEdit GetAsCurvePathEdit (global::Bentley.DgnPlatformNET.Elements.PointStringElement a0) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET.Elements
    {
    unsafe partial class DimensionEdit
        {
        internal static global::Bentley.DgnPlatformNET.Elements.DimensionEdit GetAsDimensionEdit (global::Bentley.DgnPlatformNET.Elements.DimensionElement a0) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET.Elements
    {
    unsafe partial class MultilineEdit
        {
        internal static global::Bentley.DgnPlatformNET.Elements.MultilineEdit GetAsMultilineEdit (global::Bentley.DgnPlatformNET.Elements.MultilineElement a0) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET.Elements
    {
    unsafe partial class MultilineQuery
        {
        internal static global::Bentley.DgnPlatformNET.Elements.MultilineQuery GetAsMultilineQuery (global::Bentley.DgnPlatformNET.Elements.MultilineElement a0) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET.Elements
    {
    unsafe partial class RasterAttachmentEdit
        {
        internal static global::Bentley.DgnPlatformNET.Elements.RasterAttachmentEdit GetAsRasterAttachmentEdit (global::Bentley.DgnPlatformNET.Elements.RasterFrameElement a0) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET.Elements
    {
    unsafe partial class RasterAttachmentQuery
        {
        internal static global::Bentley.DgnPlatformNET.Elements.RasterAttachmentQuery GetAsRasterAttachmentQuery (global::Bentley.DgnPlatformNET.Elements.RasterFrameElement a0) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET.Elements
    {
    unsafe partial class SharedCellQuery
        {
        internal static global::Bentley.DgnPlatformNET.Elements.SharedCellQuery GetAsSharedCellQuery (global::Bentley.DgnPlatformNET.Elements.SharedCellDefinitionElement a0) { return default; }
        internal static global::Bentley.DgnPlatformNET.Elements.SharedCellQuery GetAsSharedCellQuery (global::Bentley.DgnPlatformNET.Elements.SharedCellElement a0) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET.Elements
    {
    unsafe partial class SolidPrimitiveEdit
        {
        internal static global::Bentley.DgnPlatformNET.Elements.SolidPrimitiveEdit GetAsSolidPrimitiveEdit (global::Bentley.DgnPlatformNET.Elements.ConeElement a0) { return default; }
        internal static global::Bentley.DgnPlatformNET.Elements.SolidPrimitiveEdit GetAsSolidPrimitiveEdit (global::Bentley.DgnPlatformNET.Elements.SurfaceOrSolidElement a0) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET.Elements
    {
    unsafe partial class SolidPrimitiveQuery
        {
        internal static global::Bentley.DgnPlatformNET.Elements.SolidPrimitiveQuery GetAsSolidPrimitiveQuery (global::Bentley.DgnPlatformNET.Elements.SurfaceOrSolidElement a0) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET.Elements
    {
    unsafe partial class TextEdit
        {
        internal static global::Bentley.DgnPlatformNET.Elements.TextEdit GetAsTextEdit (global::Bentley.DgnPlatformNET.Elements.DigitalSignatureCellHeaderElement a0) { return default; }
        internal static global::Bentley.DgnPlatformNET.Elements.TextEdit GetAsTextEdit (global::Bentley.DgnPlatformNET.Elements.DimensionElement a0) { return default; }
        internal static global::Bentley.DgnPlatformNET.Elements.TextEdit GetAsTextEdit (global::Bentley.DgnPlatformNET.Elements.NoteCellHeaderElement a0) { return default; }
        internal static global::Bentley.DgnPlatformNET.Elements.TextEdit GetAsTextEdit (global::Bentley.DgnPlatformNET.Elements.TagElement a0) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET.Elements
    {
    unsafe partial class TextTable
        {
        internal void DisposeUnmanaged () { }
        internal void FinalizeUnmanaged () { }
        }
    }
namespace Bentley.DgnPlatformNET.FileIO
    {
    unsafe partial class ModelIndexEnumerator
        {
        }
    }
namespace Bentley.DgnPlatformNET.XDataTree
    {
    unsafe partial class ReportResults
        {
        internal static global::Bentley.DgnPlatformNET.XDataTree.ReportResults Create (global::Bentley.DgnPlatformNET.XDataTree.XDataTreeNode a0, global::Bentley.DgnPlatformNET.DgnModel a1) { return default; }
        internal void DisposeNativeResources (bool a0) { }
        }
    }
namespace Bentley.DgnPlatformNET.XDataTree
    {
    unsafe partial class XDataTreeNode
        {
        internal static global::Bentley.DgnPlatformNET.XDataTree.XDataTreeNode CreateFromNode (int a0) { return default; }
        internal int GetNodeCount (bool a0) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class ConfigurationManager
        {
        internal static string GetLocalTemporaryDirectory (string a0) { return default; }
        internal static string GetNameForTemporaryFile (string a0, string a1) { return default; }
        internal static bool IsVariableDefinedAndFalse (string a0) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class Convert
        {
        internal static global::Bentley.DgnPlatformNET.DgnFontNumberMap DgnFontNumMapToManaged (global::Bentley.DgnPlatform.DgnFontNumberMap* a0, global::Bentley.DgnPlatformNET.DgnFile a1) { return default; }
        internal static global::Bentley.DgnPlatformNET.LsCacheComponent LsCacheComponentToManaged (int a0, global::Bentley.DgnPlatformNET.LsCacheCompoundComponent a1) { return default; }
        internal static global::Bentley.DgnPlatformNET.LsCacheStrokePatternComponent LsCacheStrokePatternComponentToManaged (int a0, global::Bentley.DgnPlatformNET.LsCachePointComponent a1) { return default; }
        internal static global::Bentley.DgnPlatformNET.LsCacheStroke LsCacheStrokeToManaged (int a0, global::Bentley.DgnPlatformNET.LsCacheStrokePatternComponent a1) { return default; }
        internal static global::Bentley.DgnPlatformNET.LsCacheSymbolComponent LsCacheSymbolComponentToManaged (int a0, global::Bentley.DgnPlatformNET.LsCacheSymbolReference a1) { return default; }
        internal static global::Bentley.DgnPlatformNET.LsCacheSymbolReference LsCacheSymbolReferenceToManaged (int a0, global::Bentley.DgnPlatformNET.LsCachePointComponent a1) { return default; }
        internal static global::Bentley.DgnPlatformNET.NamedBoundaryGroup NamedBoundaryGroupToManaged (global::Bentley.DgnPlatform.NamedBoundaryGroup* a0, bool a1) { return default; }
        internal static global::Bentley.DgnPlatformNET.NamedBoundary NamedBoundaryToManaged (global::Bentley.DgnPlatform.NamedBoundary* a0, bool a1) { return default; }
        internal static global::Bentley.GeometryNET.DMatrix3d RotMatrixToManaged (int a0) { return default; }
        internal static string ToBase64String (byte[] a0) { return default; }
        internal static bool ToBoolean (string a0) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class CustomItemHost
        {
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnAttachment
        {
        internal static global::Bentley.DgnPlatformNET.DgnAttachment FindManagedDgnAttachment (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnDocumentMoniker
        {
        internal void OnDispose () { }
        internal void OnFinalize () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnFile
        {
        internal global::Bentley.DgnPlatformNET.LoadedModelsCollection GetLoadedModelsCollection () { return default; }
        internal global::Bentley.DgnPlatformNET.StatusInt GetVersion (out global::Bentley.DgnPlatformNET.DgnFileFormatType a0, out int a1, out int a2) { a2 = default; a1 = default; a0 = default; return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnModel
        {
        internal global::Bentley.DgnPlatformNET.DgnFileStatus ReadAndLoadDgnAttachments (global::Bentley.DgnPlatformNET.FileIO.DgnAttachmentLoadOptions a0) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DisplayRulesManager
        {
        internal static void NotifyDisplayRuleSetChanged (global::Bentley.DgnPlatformNET.DisplayRuleSetChangedState a0, global::Bentley.DgnPlatform.DisplayRuleSet* a1) { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class ItemTypeLibrary
        {
        internal static global::Bentley.DgnPlatformNET.ItemTypeLibrary FindByName (string a0, global::Bentley.DgnPlatformNET.DgnFile a1) { return default; }
        internal static global::Bentley.DgnPlatformNET.ItemTypeLibrary FindBySchemaName (string a0, global::Bentley.DgnPlatformNET.DgnFile a1) { return default; }
        internal int GetItemTypeByInternalName (string a0) { return default; }
        internal int GetItemTypeByName (string a0) { return default; }
        internal static bool IsItemTypeSchema (string a0) { return default; }
        internal static void RaiseItemTypeLibraryChanged (global::Bentley.DgnPlatform.ItemTypeLibrary* a0, global::Bentley.DgnPlatform.ItemTypeLibrary* a1, global::Bentley.DgnPlatform.StyleEventType a2, bool a3) { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LevelDefinitionEditHandle
        {
        internal void Cs_bentleyEquals (global::Bentley.DgnPlatform.LevelDefinitionHandle* a0, global::Bentley.DgnPlatform.LevelDefinitionHandle* a1) { }
        internal bool Cs_copyLevelData (global::Bentley.DgnPlatform.LevelDefinitionEditHandle* a0, global::Bentley.DgnPlatform.LevelDefinitionHandle* a1, global::Bentley.DgnPlatform.BitMask* a2) { return default; }
        internal bool Cs_isDirty (global::Bentley.DgnPlatform.LevelDefinitionEditHandle* a0) { return default; }
        internal bool Cs_setByCell (global::Bentley.DgnPlatform.LevelDefinitionEditHandle* a0, bool a1) { return default; }
        internal bool Cs_setByLevelWeight (global::Bentley.DgnPlatform.LevelDefinitionEditHandle* a0, uint a1) { return default; }
        internal bool Cs_setDisplay (global::Bentley.DgnPlatform.LevelDefinitionEditHandle* a0, bool a1) { return default; }
        internal bool Cs_setDisplayPriority (global::Bentley.DgnPlatform.LevelDefinitionEditHandle* a0, int a1) { return default; }
        internal bool Cs_setElementAccess (global::Bentley.DgnPlatform.LevelDefinitionEditHandle* a0, global::LevelElementAccess a1) { return default; }
        internal bool Cs_setFrozen (global::Bentley.DgnPlatform.LevelDefinitionEditHandle* a0, bool a1) { return default; }
        internal bool Cs_setHidden (global::Bentley.DgnPlatform.LevelDefinitionEditHandle* a0, bool a1) { return default; }
        internal int Cs_setLevelCode (global::Bentley.DgnPlatform.LevelDefinitionEditHandle* a0, uint a1) { return default; }
        internal bool Cs_setLocate (global::Bentley.DgnPlatform.LevelDefinitionEditHandle* a0, bool a1) { return default; }
        internal bool Cs_setOverrideColorOn (global::Bentley.DgnPlatform.LevelDefinitionEditHandle* a0, bool a1) { return default; }
        internal bool Cs_setOverrideLineStyleOn (global::Bentley.DgnPlatform.LevelDefinitionEditHandle* a0, bool a1) { return default; }
        internal bool Cs_setOverrideMaterialOn (global::Bentley.DgnPlatform.LevelDefinitionEditHandle* a0, bool a1) { return default; }
        internal bool Cs_setOverrideWeight (global::Bentley.DgnPlatform.LevelDefinitionEditHandle* a0, uint a1) { return default; }
        internal bool Cs_setOverrideWeightOn (global::Bentley.DgnPlatform.LevelDefinitionEditHandle* a0, bool a1) { return default; }
        internal bool Cs_setPlot (global::Bentley.DgnPlatform.LevelDefinitionEditHandle* a0, bool a1) { return default; }
        internal bool Cs_setSnap (global::Bentley.DgnPlatform.LevelDefinitionEditHandle* a0, bool a1) { return default; }
        internal bool Cs_setTransparency (global::Bentley.DgnPlatform.LevelDefinitionEditHandle* a0, double a1) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LevelDefinitionHandle
        {
        internal bool Cs_bentleyEquals (global::Bentley.DgnPlatform.LevelDefinitionHandle* a0, global::Bentley.DgnPlatform.LevelDefinitionHandle* a1) { return default; }
        internal global::Bentley.DgnPlatform.LevelDefinitionHandle* Cs_copy (global::Bentley.DgnPlatform.LevelDefinitionHandle* a0, global::Bentley.DgnPlatform.LevelDefinitionHandle* a1) { return default; }
        internal bool Cs_equalLevelData (global::Bentley.DgnPlatform.LevelDefinitionHandle* a0, global::Bentley.DgnPlatform.BitMask* a1, global::Bentley.DgnPlatform.LevelDefinitionHandle* a2, global::Bentley.DgnPlatform.BitMask* a3) { return default; }
        internal bool Cs_getByCell (global::Bentley.DgnPlatform.LevelDefinitionHandle* a0) { return default; }
        internal uint Cs_getByLevelWeight (global::Bentley.DgnPlatform.LevelDefinitionHandle* a0) { return default; }
        internal sbyte* Cs_getDescription (global::Bentley.DgnPlatform.LevelDefinitionHandle* a0) { return default; }
        internal bool Cs_getDisplay (global::Bentley.DgnPlatform.LevelDefinitionHandle* a0) { return default; }
        internal int Cs_getDisplayPriority (global::Bentley.DgnPlatform.LevelDefinitionHandle* a0) { return default; }
        internal int Cs_getElementAccess (global::Bentley.DgnPlatform.LevelDefinitionHandle* a0) { return default; }
        internal bool Cs_getFrozen (global::Bentley.DgnPlatform.LevelDefinitionHandle* a0) { return default; }
        internal bool Cs_getHidden (global::Bentley.DgnPlatform.LevelDefinitionHandle* a0) { return default; }
        internal bool Cs_getIsValid (global::Bentley.DgnPlatform.LevelDefinitionHandle* a0) { return default; }
        internal uint Cs_getLevelCode (global::Bentley.DgnPlatform.LevelDefinitionHandle* a0) { return default; }
        internal uint Cs_getLevelId (global::Bentley.DgnPlatform.LevelDefinitionHandle* a0) { return default; }
        internal bool Cs_getLocate (global::Bentley.DgnPlatform.LevelDefinitionHandle* a0) { return default; }
        internal sbyte* Cs_getName (global::Bentley.DgnPlatform.LevelDefinitionHandle* a0) { return default; }
        internal uint Cs_getOverrideWeight (global::Bentley.DgnPlatform.LevelDefinitionHandle* a0) { return default; }
        internal bool Cs_getPlot (global::Bentley.DgnPlatform.LevelDefinitionHandle* a0) { return default; }
        internal bool Cs_getReadOnly (global::Bentley.DgnPlatform.LevelDefinitionHandle* a0) { return default; }
        internal bool Cs_getSnap (global::Bentley.DgnPlatform.LevelDefinitionHandle* a0) { return default; }
        internal int Cs_getStatus (global::Bentley.DgnPlatform.LevelDefinitionHandle* a0) { return default; }
        internal double Cs_getTransparency (global::Bentley.DgnPlatform.LevelDefinitionHandle* a0) { return default; }
        internal bool Cs_isBegin (global::Bentley.DgnPlatform.LevelDefinitionHandle* a0) { return default; }
        internal bool Cs_isCodeAutoGenerated (global::Bentley.DgnPlatform.LevelDefinitionHandle* a0) { return default; }
        internal bool Cs_isEnd (global::Bentley.DgnPlatform.LevelDefinitionHandle* a0) { return default; }
        internal bool Cs_isOverrideColorOn (global::Bentley.DgnPlatform.LevelDefinitionHandle* a0) { return default; }
        internal bool Cs_isOverrideLineStyleOn (global::Bentley.DgnPlatform.LevelDefinitionHandle* a0) { return default; }
        internal bool Cs_isOverrideMaterialOn (global::Bentley.DgnPlatform.LevelDefinitionHandle* a0) { return default; }
        internal bool Cs_isOverrideWeightOn (global::Bentley.DgnPlatform.LevelDefinitionHandle* a0) { return default; }
        internal void Cs_toNext (global::Bentley.DgnPlatform.LevelDefinitionHandle* a0, bool a1) { }
        internal void Cs_toNext (global::Bentley.DgnPlatform.LevelDefinitionHandle* a0) { }
        internal void Cs_toPrevious (global::Bentley.DgnPlatform.LevelDefinitionHandle* a0) { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class TextPartIdCollection
        {
        internal global::Bentley.DgnPlatformNET.TextPartId GetMember (int a0) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial struct RgbColorDef
        {
        internal int ToInt () { return R | (G << 8) | (B << 16); }
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    public enum StandardUnits { METRE }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    /// <summary>Native entry points of DgnECExtendedType (plain: no effect, default results).</summary>
    internal unsafe partial class DgnECExtendedType : global::DgnPlatformNativeModule
        {
        internal static bool IsValidStandardType (int a0) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    /// <summary>Native entry points of NativeECChangeListenerNative (plain: no effect, default results).</summary>
    internal unsafe partial class NativeECChangeListenerNative : global::DgnPlatformNativeModule
        {
        internal static int GetListener () { return default; }
        }
    }
namespace Bentley.DgnPlatformNET.Elements
    {
    /// <summary>Native entry points of BRepEditManaged (plain: no effect, default results).</summary>
    internal unsafe partial class BRepEditManaged : global::DgnPlatformNativeModule
        {
        internal static double GetSolidKernelToUORScale (global::System.IntPtr a0) { return default; }
        internal static int SetBRepDataEntity (global::System.IntPtr a0, global::System.IntPtr a1, global::System.IntPtr a2) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET.Elements
    {
    /// <summary>Native entry points of BsplineSurfaceEditManaged (plain: no effect, default results).</summary>
    internal unsafe partial class BsplineSurfaceEditManaged : global::DgnPlatformNativeModule
        {
        internal static int SetBsplineSurface (global::System.IntPtr a0, global::System.IntPtr a1, global::System.IntPtr a2) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET.Elements
    {
    /// <summary>Native entry points of CellQueryManaged (plain: no effect, default results).</summary>
    internal unsafe partial class CellQueryManaged : global::DgnPlatformNativeModule
        {
        internal static bool GetIsAnnotation (global::System.IntPtr a0, global::System.IntPtr a1) { return default; }
        internal static bool GetIsAnonymous (global::System.IntPtr a0, global::System.IntPtr a1) { return default; }
        internal static bool GetIsNormalCell (global::System.IntPtr a0, global::System.IntPtr a1) { return default; }
        internal static bool GetIsPointCell (global::System.IntPtr a0, global::System.IntPtr a1) { return default; }
        internal static bool GetIsSharedCell (global::System.IntPtr a0, global::System.IntPtr a1) { return default; }
        internal static bool GetIsSharedCellDefinition (global::System.IntPtr a0, global::System.IntPtr a1) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET.Elements
    {
    /// <summary>Native entry points of CurvePathEditManaged (plain: no effect, default results).</summary>
    internal unsafe partial class CurvePathEditManaged : global::DgnPlatformNativeModule
        {
        internal static int SetCurveVector (global::System.IntPtr a0, global::System.IntPtr a1, global::System.IntPtr a2) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET.Elements
    {
    /// <summary>Native entry points of EntryPointAccessors (plain: no effect, default results).</summary>
    internal unsafe partial class EntryPointAccessors : global::DgnPlatformNativeModule
        {
        internal static int BSplineElementHandler_IsValidCurve (global::Bentley.MSBsplineCurve* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<int>(a0, "IsValidCurve"); }
        internal static int BSplineElementHandler_IsValidInterpolationCurve (global::Bentley.MSInterpolationCurve* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<int>(a0, "IsValidInterpolationCurve"); }
        }
    }
namespace Bentley.DgnPlatformNET.Elements
    {
    /// <summary>Native entry points of SharedCellQueryManaged (plain: no effect, default results).</summary>
    internal unsafe partial class SharedCellQueryManaged : global::DgnPlatformNativeModule
        {
        internal static global::Bentley.DgnPlatform.ElementRefBase* GetDefinition (global::System.IntPtr a0, global::System.IntPtr a1, global::System.IntPtr a2) { return default; }
        internal static bool GetDimRotationOption (global::System.IntPtr a0, global::System.IntPtr a1) { return default; }
        internal static bool GetDimScaleOption (global::System.IntPtr a0, global::System.IntPtr a1) { return default; }
        internal static bool GetMlineScaleOption (global::System.IntPtr a0, global::System.IntPtr a1) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET.Elements
    {
    /// <summary>Native entry points of SolidPrimitiveEditManaged (plain: no effect, default results).</summary>
    internal unsafe partial class SolidPrimitiveEditManaged : global::DgnPlatformNativeModule
        {
        internal static int SetSolidPrimitive (global::System.IntPtr a0, global::System.IntPtr a1, global::System.IntPtr a2) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET.Elements
    {
    /// <summary>Native entry points of TextEditManaged (plain: no effect, default results).</summary>
    internal unsafe partial class TextEditManaged : global::DgnPlatformNativeModule
        {
        internal static int ReplaceTextPart (global::System.IntPtr a0, global::System.IntPtr a1, global::System.IntPtr a2, global::System.IntPtr a3) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    /// <summary>Native entry points of CppRuntime (plain: no effect, default results).</summary>
    internal unsafe partial class CppRuntime : global::DgnPlatformNativeModule
        {
        internal static void Delete (void* a0, ulong a1) { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    /// <summary>Native entry points of Helpers (plain: no effect, default results).</summary>
    internal unsafe partial class Helpers : global::DgnPlatformNativeModule
        {
        internal static void Free (void* a0) { }
        internal static global::Bentley.DgnPlatform.LevelDefinitionHandle* GetNativeMemory (int a0) { return default; }
        }
    }
