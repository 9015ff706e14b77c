// The native half's own functions that Module1's decompiled wrappers call and that the first commit does not hold:
// the structures product's container templates (sorted arrays of object ids, rebar quantities and legs, shape
// vertices, spiral zones: clear, insert, find), its string and memory-block helpers and its object destructors.
// Their native layouts are not in the first commit and no managed job of the add-in reaches them, so they stand in
// as plain entry points: clears, inserts and releases do nothing, finds find nothing (-1), compares give equal (0).
// Object ids compare by their 8 bytes; copies copy the object's bytes (rebar leg 24, shape vertex 80).
internal partial class Module1
{
    internal static void AfxThrowInvalidArgException() { throw new System.ArgumentException("invalid argument"); }
    /// <summary>Two drawing-database ids are equal when their 8 bytes are.</summary>
    internal unsafe static bool AreObjectIdsEqual(void* a, void* b) { return *(long*)a == *(long*)b; }
    internal unsafe static void AssignMemoryBlock(void* p0, void* p1) { }
    internal unsafe static void CloneMemoryBlock(void* p0) { }
    internal unsafe static int CompareRebarLegs(void* p0, void* p1, int p2) { return 0; }
    internal unsafe static void CopyPoly3dVertexRaw(void* self, void* other) { System.Buffer.MemoryCopy(other, self, 80, 80); }
    internal unsafe static ProStructuresOE.PcRebarLeg* CopyRebarLeg(ProStructuresOE.PcRebarLeg* self, ProStructuresOE.PcRebarLeg* other) { System.Buffer.MemoryCopy(other, self, 24, 24); return self; }
    internal unsafe static void DestroyContainerBase(void* p0) { }
    internal unsafe static void DestroyPoly3d(void* p0) { }
    internal unsafe static void DestroyRebarLeg(void* p0) { }
    internal unsafe static void ReleaseKsList(void* p0) { }
    internal unsafe static void ReleaseKsListElementUnqualified(void* p0) { }
    internal unsafe static void ReleaseKsListReference(void* p0) { }
    internal unsafe static void ReleaseObjectReference(void* p0) { }
    internal unsafe static void ReleasePoly3d(void* p0) { }
    internal unsafe static void ReleaseRebarLeg(void* p0) { }
    internal unsafe static void SetBendNameUnqualified(void* p0, void* p1) { }
    internal unsafe static void SetCoatingNameUnqualified(void* p0, void* p1) { }
    internal unsafe static void SetConcreteCodeNameUnqualified(void* p0, void* p1) { }
    internal unsafe static void SetGradeNameUnqualified(void* p0, void* p1) { }
    internal unsafe static void SetMemoryBlockChars(void* p0, void* p1, uint p2) { }
    internal unsafe static int cqz(void* p0, void* p1, int p2) { return 0; }
    internal unsafe static std.cz* cvz(std.cz* self, sbyte* p1, uint p2) { return self; }
    internal unsafe static void cws(void* p0) { }
    internal unsafe static void cwy(void* p0) { }
    internal unsafe static void cxd(void* p0) { }
    internal unsafe static void cxi(void* p0) { }
    internal unsafe static void cxo(void* p0) { }
    internal unsafe static void cxs(void* p0) { }
    internal unsafe static void cxx(void* p0) { }
    internal unsafe static void cyc(void* p0) { }
    internal unsafe static void czj(void* self, bool p1, uint p2) { }
    internal unsafe static void czs(void* self, bool p1, uint p2) { }
    internal unsafe static void dat(void* p0, void* p1) { }
    internal unsafe static void day(void* p0, void* p1) { }
    internal unsafe static void dbc(void* p0) { }
    internal unsafe static void dbe(void* p0, void* p1) { }
    internal unsafe static void dbn(void* p0, void* p1) { }
    internal unsafe static void dbs(void* p0, void* p1) { }
    internal unsafe static void dbw(void* p0) { }
    internal unsafe static void dby(void* p0, void* p1) { }
    internal unsafe static int dhn(void* p0, void* p1) { return -1; }
    internal unsafe static void dho(void* p0, int p1, void* p2, int p3) { }
    internal unsafe static void dhp(void* p0) { }
    internal unsafe static int dhv(void* p0, void* p1) { return -1; }
    internal unsafe static void dib(void* p0, int p1, void* p2, int p3) { }
    internal unsafe static void dic(void* p0) { }
    internal unsafe static int dii(void* p0, void* p1) { return -1; }
    internal unsafe static void dij(void* p0, int p1, void* p2, int p3) { }
    internal unsafe static void dik(void* p0) { }
    internal unsafe static int diq(void* p0, void* p1) { return -1; }
    internal unsafe static void dir(void* p0, int p1, void* p2, int p3) { }
    internal unsafe static void dis(void* p0) { }
    internal unsafe static int diy(void* p0, void* p1) { return -1; }
    internal unsafe static int djf(void* p0, void* p1) { return -1; }
    internal unsafe static int djm(void* p0, void* p1) { return -1; }
    internal unsafe static void djn(void* p0, int p1, void* p2, int p3) { }
    internal unsafe static void djo(void* p0) { }
    internal unsafe static int dju(void* p0, void* p1) { return -1; }
    internal unsafe static void djv(void* p0, int p1, void* p2, int p3) { }
    internal unsafe static void djw(void* p0) { }
    internal unsafe static int dkc(void* p0, void* p1) { return -1; }
    internal unsafe static void dmj(void* p0, int p1, int p2) { }
    internal unsafe static void dmx(void* p0, int p1, int p2) { }
}
