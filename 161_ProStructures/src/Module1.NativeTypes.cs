// The part's own native half: the structures product's C++ objects that Module1 reads by offset (decompiler
// names kept). Plain stand-ins: Module1 only passes their pointers on and reads them by offset, so they carry no
// fields; the enums hold the values Module1 names.
#pragma warning disable CS0282
namespace ProStructuresOE
{
    internal struct ft { } internal struct fv { } internal struct gh { } internal struct gi { } internal struct gj { }
    internal struct gr { } internal struct qb { } internal struct qc { } internal struct qd { } internal struct qf { }
    internal struct te { } internal struct ts { } internal struct tt { }
    internal struct bv { } internal struct bw { } internal struct cb { }
    internal struct HeapStorage { } internal struct HeapStorageBase { } internal struct StorageRecord { }
    internal struct IntSignTypeC { } internal struct IntSignTypeD { } internal struct IntSignTypeE { }
    internal struct KsCALDbObjectId { } internal struct Ks_Poly3d { } internal struct Ks_Poly3dVertex { }
    internal struct Ks_SortedPoly3d { } internal struct Ks_SpiralZoneData { } internal struct ObjectIdCompareContext { }
    internal struct PcRebarLeg { } internal struct PcRebarLegList { } internal struct PcRebarQty { } internal struct PcRebarQtyList { }
    internal struct PcRebarShapeVertex { } internal struct PcRebarShapeVertexList { }
    /// <summary>Three-way order: -1, 0, 1.</summary>
    internal enum TriDiff { }

    namespace ProConcrete
    {
        internal struct PcObjectId { } internal struct PcObjectIdArray { }
    }
}

namespace ProConcrete
{
    internal struct PcBendInfo { } internal struct PcCoatingInfo { } internal struct PcConcreteCodeElement { }
    internal struct PcDataObjectBase { } internal struct PcGradeInfo { } internal struct PcObjectId { } internal struct PcObjectIdArray { }
    internal enum PcDataObjectType { eGradeInfo, eBendInfo, eCoatingInfo, eConcreteData }
}

namespace std
{
    internal struct cz { } internal struct jc { } internal struct lf { } internal struct lg { } internal struct un { }
    internal struct uo { } internal struct up { } internal struct us { } internal struct va { } internal struct ve { }
    internal struct vf { } internal struct vm { } internal struct vn { } internal struct vo { } internal struct vr { }
    internal struct vs { } internal struct vt { } internal struct wd { } internal struct we { }
    internal struct _Container_base0 { }
}

namespace Bentley.Memory
{
    internal struct vb { }
}

internal struct DiffContext { } internal struct IntSignTypeA { } internal struct IntSignTypeB { }
internal struct KsList { } internal struct KsListElement { } internal struct KsListReference { } internal struct KsObjectReference { }
internal struct Ks_Poly3d { } internal struct Ks_SpiralZoneData { } internal struct LegCloneContext { } internal struct ObjectIdArray { }
internal struct PcRebarLeg { } internal struct PcRebarLegList { } internal struct PcRebarQty { } internal struct PcRebarQtyList { }
internal struct PcRebarShapeVertex { } internal struct PcRebarShapeVertexList { } internal struct PcStringMap { }
internal struct RebarLegArray { } internal struct RebarLegPtrArray { } internal struct RebarQtyArray { } internal struct RebarQtyPtrArray { }
internal struct RecordValue { } internal struct ShapeCloneContext { } internal struct ShapeVertexArray { } internal struct ShapeVertexPtrArray { }
internal struct SortedPoly3dArray { } internal struct SpiralZoneArray { } internal struct SpiralZoneDataArray { }
internal struct ho { } internal struct hp { } internal struct hs { } internal struct rm { } internal struct ro { } internal struct ui { } internal struct uj { }
internal struct UnusedTag { }
/// <summary>Three-way order: -1, 0, 1.</summary>
internal enum TriDiff { }
