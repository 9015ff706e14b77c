/*
 * Static helpers over natively laid-out objects reached through raw pointers. Each one either
 * reads or writes fields at fixed byte offsets, or reinterprets a pointer as another array type
 * and hands it to a shared routine that clears, inserts, finds or assigns. The helpers share state
 * only through the memory they are given. Strings keep their length at offset 16 and their
 * capacity at offset 20; vectors keep three words at offsets 0, 4 and 8; object-id arrays keep
 * their data pointer at offset 4 and their count at offset 8. The Delete* helpers release an
 * object's contents, free its memory only when bit 0 of flags is set, and return the pointer
 * either way. The pointer-based comparers give a three-way result that ranks a null pointer below
 * any non-null one, and offsets are added after casting pointers to int, so every layout here
 * assumes 32-bit addresses.
 */
using System;

internal partial class Module1
{
    /// <summary>
    /// Reinterprets the sorted id container as an object-id array and passes it to the same clear
    /// routine that ClearObjectIdArray, ClearObjectIdList and ClearObjectIdCollection use, so all
    /// four types must share that array layout.
    /// </summary>
    internal unsafe static void ClearSortedObjectIds(ProStructuresOE.ft* self)
    {
        dic((ObjectIdArray*)self);
    }

    internal unsafe static void ClearObjectIdArray(ProStructuresOE.ProConcrete.PcObjectIdArray* self)
    {
        dic((ObjectIdArray*)self);
    }

    internal unsafe static void ClearObjectIdList(ProStructuresOE.ObjectIdCompareContext* self)
    {
        dic((ObjectIdArray*)self);
    }

    internal unsafe static void ClearObjectIdCollection(ProStructuresOE.fv* self)
    {
        dic((ObjectIdArray*)self);
    }

    /// <summary>
    /// The quantity is the first four bytes of the record; CompareRebarQty and the ordering
    /// comparers below read the same field.
    /// </summary>
    internal unsafe static int GetRebarQtyValue(ProStructuresOE.PcRebarQty* self)
    {
        return *((int*)self);
    }

    /// <summary>
    /// Compares by that leading int and returns the raw difference, not just its sign; mode is not
    /// read. For quantities 7 and 4 the result is 3, for 4 and 7 it is -3, and equal values return
    /// 0 early.
    /// </summary>
    internal unsafe static int CompareRebarQty(ProStructuresOE.PcRebarQty* self, ProStructuresOE.PcRebarQty* other, int mode)
    {
        int diff;
        var inputSign = *((int*)self);
        diff = *((int*)other);
        if (inputSign == diff)
            return 0;

        return inputSign - diff;
    }

    /// <summary>
    /// Quantity lists and quantity buffers both go to cwy, and leg lists and leg buffers both go to
    /// cxd, so each pair is cleared by one routine after a pointer reinterpretation.
    /// </summary>
    internal unsafe static void ClearRebarQtyList(ProStructuresOE.PcRebarQtyList* self)
    {
        cwy((ProStructuresOE.qb*)self);
    }

    internal unsafe static void ClearRebarLegList(ProStructuresOE.PcRebarLegList* self)
    {
        cxd((ProStructuresOE.qc*)self);
    }

    internal unsafe static void ClearRebarQtyCollection(ProStructuresOE.gh* self)
    {
        cws((ProStructuresOE.StorageRecord*)self);
    }

    internal unsafe static void ClearRebarQtyBuffer(ProStructuresOE.gi* self)
    {
        cwy((ProStructuresOE.qb*)self);
    }

    internal unsafe static void ClearRebarLegBuffer(ProStructuresOE.gj* self)
    {
        cxd((ProStructuresOE.qc*)self);
    }

    /// <summary>
    /// The shape-vertex list and buffer forms are both cleared through cxi after being
    /// reinterpreted as the same buffer type.
    /// </summary>
    internal unsafe static void ClearRebarShapeVertexList(ProStructuresOE.PcRebarShapeVertexList* self)
    {
        cxi((ProStructuresOE.qf*)self);
    }

    internal unsafe static void ClearRebarShapeVertexBuffer(ProStructuresOE.gr* self)
    {
        cxi((ProStructuresOE.qf*)self);
    }

    /// <summary>
    /// The id is handled as one 32-bit word, so zeroing that word is the whole reset; self is
    /// returned so calls can be chained.
    /// </summary>
    internal unsafe static AcDbObjectId* ResetObjectId(AcDbObjectId* self)
    {
        *((int*)self) = 0;
        return self;
    }

    /// <summary>
    /// Copies the single 32-bit word from source into self.
    /// </summary>
    internal unsafe static AcDbObjectId* CopyObjectId(AcDbObjectId* self, AcDbObjectId* source)
    {
        *((int*)self) = *((int*)source);
        return self;
    }

    /// <summary>
    /// Clears all four bytes, then overwrites the highest byte (offset 3) with a fixed value, so a
    /// reset color is not all zeros.
    /// </summary>
    internal unsafe static AcCmEntityColor* ResetEntityColor(AcCmEntityColor* self)
    {
        *((int*)self) = 0;
        *((sbyte*)((int)self + 3)) = unchecked((sbyte)((byte)194));
        return self;
    }

    /// <summary>
    /// CopyEntityColor and AssignEntityColor both copy the whole 4-byte color in one write and
    /// behave identically.
    /// </summary>
    internal unsafe static AcCmEntityColor* CopyEntityColor(AcCmEntityColor* self, AcCmEntityColor* color)
    {
        *((int*)self) = *((int*)color);
        return self;
    }

    internal unsafe static AcCmEntityColor* AssignEntityColor(AcCmEntityColor* self, AcCmEntityColor* color)
    {
        *((int*)self) = *((int*)color);
        return self;
    }

    /// <summary>
    /// Transparency is copied as one 4-byte word, like the color.
    /// </summary>
    internal unsafe static AcCmTransparency* CopyTransparency(AcCmTransparency* self, AcCmTransparency* other)
    {
        *((int*)self) = *((int*)other);
        return self;
    }

    /// <summary>
    /// Writes 12 bytes: type at offset 0, index at offset 4 and a zero word at offset 8. For type 1
    /// and index 5 the three words become 1, 5, 0.
    /// </summary>
    internal unsafe static AcDbSubentId* InitSubentId(AcDbSubentId* self, uint type, int index)
    {
        *((int*)self) = (int)type;
        *((int*)((int)self + 4)) = index;
        *((int*)((int)self + 8)) = 0;

        return self;
    }

    /// <summary>
    /// Returns the address of the color embedded at offset 4 of the style attributes, not a copy,
    /// so writes through the result change the style itself.
    /// </summary>
    internal unsafe static AcCmEntityColor* GetStyleColor(AcGiStyleAttributes* self)
    {
        return (AcCmEntityColor*)(((int)self) + 4);
    }

    /// <summary>
    /// Builds a one-bit mask: i = 3 gives 8. C# masks a 32-bit shift count to its low five bits, so
    /// i = 32 gives 1, not 0.
    /// </summary>
    internal static uint BitFlag(uint i)
    {
        return 1u << (int)i;
    }

    /// <summary>
    /// Copies only the words at offsets 4 and 8; the first four bytes of self are left as they
    /// were, so self keeps its own leading word.
    /// </summary>
    internal unsafe static KsListElement* CopyListElement2(KsListElement* self, KsListElement* source)
    {
        *((int*)((int)self + 4)) = *((int*)((int)source + 4));
        *((int*)((int)self + 8)) = *((int*)((int)source + 8));
        return self;
    }

    /// <summary>
    /// Releases the element's contents first, then frees its memory only when bit 0 of flags is
    /// set; with flags 0 the storage stays allocated for the caller. Self is returned in both
    /// cases.
    /// </summary>
    internal unsafe static void* DeleteListElement(KsListElement* self, uint flags)
    {
        ReleaseKsListElementUnqualified(self);
        if ((flags & 1) != 0)
            delete(self);

        return self;
    }

    /// <summary>
    /// Copies the three words at offsets 4, 8 and 12 and leaves offset 0 of self untouched, as
    /// CopyListElement2 does; CopyObjectReference2 uses the same 16-byte pattern.
    /// </summary>
    internal unsafe static KsListReference* CopyListReference2(KsListReference* self, KsListReference* source)
    {
        *((int*)((int)self + 4)) = *((int*)((int)source + 4));
        *((int*)((int)self + 8)) = *((int*)((int)source + 8));
        *((int*)((int)self + 12)) = *((int*)((int)source + 12));
        return self;
    }

    /// <summary>
    /// Same order as DeleteListElement: release the contents, then free only if bit 0 of flags is
    /// set.
    /// </summary>
    internal unsafe static void* DeleteListReference(KsListReference* self, uint flags)
    {
        ReleaseKsListReference(self);
        if ((flags & 1) != 0)
            delete(self);

        return self;
    }

    internal unsafe static KsObjectReference* CopyObjectReference2(KsObjectReference* self, KsObjectReference* source)
    {
        *((int*)((int)self + 4)) = *((int*)((int)source + 4));
        *((int*)((int)self + 8)) = *((int*)((int)source + 8));
        *((int*)((int)self + 12)) = *((int*)((int)source + 12));
        return self;
    }

    internal unsafe static void* DeleteObjectReference(KsObjectReference* self, uint flags)
    {
        ReleaseObjectReference(self);
        if ((flags & 1) != 0)
            delete(self);

        return self;
    }

    /// <summary>
    /// Copies five words from offset 4 through offset 20 and leaves the first word of self
    /// unchanged, so a list spans at least 24 bytes.
    /// </summary>
    internal unsafe static KsList* CopyList2(KsList* self, KsList* source)
    {
        *((int*)((int)self + 4)) = *((int*)((int)source + 4));
        *((int*)((int)self + 8)) = *((int*)((int)source + 8));
        *((int*)((int)self + 12)) = *((int*)((int)source + 12));
        *((int*)((int)self + 16)) = *((int*)((int)source + 16));
        *((int*)((int)self + 20)) = *((int*)((int)source + 20));
        return self;
    }

    internal unsafe static void* DeleteList(KsList* self, uint flags)
    {
        ReleaseKsList(self);
        if ((flags & 1) != 0)
            delete(self);

        return self;
    }

    /// <summary>
    /// The map keeps its entry count at offset 44.
    /// </summary>
    internal unsafe static int GetStringMapCount2(PcStringMap* self)
    {
        return *((int*)((int)self + 44));
    }

    /// <summary>
    /// Returns null for any input; neither argument is read.
    /// </summary>
    internal unsafe static ProConcrete.PcDataObjectBase* GetDataObjectParent(ProConcrete.PcDataObjectBase* self)
    {
        return null;
    }

    /// <summary>
    /// Neither pointer is read or stored, and the result is always null.
    /// </summary>
    internal unsafe static ProConcrete.PcDataObjectBase* SetDataObjectParent(ProConcrete.PcDataObjectBase* self, ProConcrete.PcDataObjectBase* pData)
    {
        return null;
    }

    /// <summary>
    /// Always reports the two objects as equal by returning 0.
    /// </summary>
    internal unsafe static int CompareDataObjects(ProConcrete.PcDataObjectBase* self, ProConcrete.PcDataObjectBase* pData)
    {
        return 0;
    }

    internal unsafe static void ResetDataObject(ProConcrete.PcDataObjectBase* self)
    {
    }

    /// <summary>
    /// The data object embeds its string map at offset 4 (see GetDataObjectStringMap), and the map
    /// keeps its count at offset 44. Offset 48 is therefore the map's count, and the object counts
    /// as empty exactly when its map holds no entries.
    /// </summary>
    internal unsafe static bool IsDataObjectEmpty2(ProConcrete.PcDataObjectBase* self)
    {
        return *((int*)((int)self + 48)) == 0;
    }

    /// <summary>
    /// Returns an interior pointer to the map at offset 4, not a copy.
    /// </summary>
    internal unsafe static PcStringMap* GetDataObjectStringMap(ProConcrete.PcDataObjectBase* self)
    {
        return (PcStringMap*)((int)self + 4);
    }

    /// <summary>
    /// Setting the key is done by setting the grade's name; the bend, coating and concrete-code
    /// forms below do the same for their own types.
    /// </summary>
    internal unsafe static void SetGradeKey2(ProConcrete.PcGradeInfo* self, ATL.bt* newKey)
    {
        SetGradeNameUnqualified(self, newKey);
    }

    /// <summary>
    /// Each info type reports a fixed type tag whatever self holds.
    /// </summary>
    internal unsafe static ProConcrete.PcDataObjectType GetGradeObjectType(ProConcrete.PcGradeInfo* self)
    {
        return ProConcrete.PcDataObjectType.eGradeInfo;
    }

    internal unsafe static ProConcrete.PcDataObjectType GetBendObjectType(ProConcrete.PcBendInfo* self)
    {
        return ProConcrete.PcDataObjectType.eBendInfo;
    }

    internal unsafe static void SetBendKey2(ProConcrete.PcBendInfo* self, ATL.bt* newKey)
    {
        SetBendNameUnqualified(self, newKey);
    }

    internal unsafe static ProConcrete.PcDataObjectType GetCoatingObjectType(ProConcrete.PcCoatingInfo* self)
    {
        return ProConcrete.PcDataObjectType.eCoatingInfo;
    }

    internal unsafe static void SetCoatingKey2(ProConcrete.PcCoatingInfo* self, ATL.bt* newKey)
    {
        SetCoatingNameUnqualified(self, newKey);
    }

    internal unsafe static void SetConcreteCodeKey2(ProConcrete.PcConcreteCodeElement* self, ATL.bt* newKey)
    {
        SetConcreteCodeNameUnqualified(self, newKey);
    }

    internal unsafe static ProConcrete.PcDataObjectType GetConcreteCodeObjectType(ProConcrete.PcConcreteCodeElement* self)
    {
        return ProConcrete.PcDataObjectType.eConcreteData;
    }

    /// <summary>
    /// Same single-int read as GetRebarQtyValue, for the second PcRebarQty type.
    /// </summary>
    internal unsafe static int GetRebarQtyValueNative(PcRebarQty* self)
    {
        return *((int*)self);
    }

    /// <summary>
    /// Mirrors CompareRebarQty: the raw difference of the leading ints, with mode unused.
    /// </summary>
    internal unsafe static int CompareRebarQtyNative(PcRebarQty* self, PcRebarQty* other, int mode)
    {
        int diff;
        var inputSign = *((int*)self);
        diff = *((int*)other);
        if (inputSign == diff)
            return 0;

        return inputSign - diff;
    }

    /// <summary>
    /// Native quantity lists and buffers share cxs, leg lists and collections share cxx, and
    /// shape-vertex lists and collections share cyc.
    /// </summary>
    internal unsafe static void ClearRebarQtyListNative(PcRebarQtyList* self)
    {
        cxs((rm*)self);
    }

    internal unsafe static void ClearRebarLegListNative(PcRebarLegList* self)
    {
        cxx((LegCloneContext*)self);
    }

    internal unsafe static void ClearRebarLegBufferNative(ho* self)
    {
        cxo((RecordValue*)self);
    }

    internal unsafe static void ClearRebarQtyBufferNative(hp* self)
    {
        cxs((rm*)self);
    }

    internal unsafe static void ClearRebarLegCollection(DiffContext* self)
    {
        cxx((LegCloneContext*)self);
    }

    internal unsafe static void ClearShapeVertexListNative(PcRebarShapeVertexList* self)
    {
        cyc((ShapeCloneContext*)self);
    }

    internal unsafe static void ClearShapeVertexCollection(hs* self)
    {
        cyc((ShapeCloneContext*)self);
    }

    /// <summary>
    /// Zeroes the length (offset 16) and capacity (offset 20) before calling czj. It then measures
    /// the C string and hands the pointer and length to cvz, returning self so the caller sees the
    /// assigned text in place.
    /// </summary>
    internal unsafe static std.cz* AssignString(std.cz* self, sbyte* _Ptr)
    {
        *((int*)((int)self + 16)) = 0;
        *((int*)((int)self + 20)) = 0;
        czj(self, false, 0u);
        uint _Count;
        // The empty case is handled first because the do-while loop below steps past the first
        // character before testing it. Without this check an empty input would be read beyond its
        // terminator.
        if (*_Ptr == 0)
        {
            _Count = 0;
        }
        else
        {
            sbyte* s = _Ptr;
            do
            {
                s += 1;
            } while (*s != 0);

            // The length is the distance to the terminator. For "abc" the scan stops at index 3,
            // giving 3; the terminator is not counted.
            _Count = (uint)(s - _Ptr);
        }
        cvz(self, _Ptr, _Count);
        return self;
    }

    internal unsafe static void ClearString(std.cz* self)
    {
        czj(self, true, 0u);
    }

    /// <summary>
    /// Uses the same length scan as AssignString, but nothing is reset first, so cvz receives the
    /// text on top of the existing contents and its result is returned.
    /// </summary>
    internal unsafe static std.cz* AppendString(std.cz* self, sbyte* _Ptr)
    {
        uint _Count;
        if (*_Ptr == 0)
        {
            _Count = 0;
        }
        else
        {
            sbyte* s = _Ptr;
            do
            {
                s += 1;
            } while (*s != 0);

            _Count = (uint)(s - _Ptr);
        }
        return cvz(self, _Ptr, _Count);
    }

    /// <summary>
    /// Reads the length word at offset 16 as unsigned.
    /// </summary>
    internal unsafe static uint GetStringLength(std.cz* self)
    {
        return (uint)*((int*)((int)self + 16));
    }

    internal unsafe static void ClearWideString(std.jc* self)
    {
        czs(self, true, 0u);
    }

    /// <summary>
    /// Wide strings also keep their length at offset 16.
    /// </summary>
    internal unsafe static uint GetWideStringLength(std.jc* self)
    {
        return (uint)*((int*)((int)self + 16));
    }

    /// <summary>
    /// Zeroes the three words at offsets 0, 4 and 8 without freeing anything; ReleaseVector is the
    /// path that frees held storage.
    /// </summary>
    internal unsafe static std.lf* ResetVector(std.lf* self)
    {
        *((int*)self) = 0;
        *((int*)((int)self + 4)) = 0;
        *((int*)((int)self + 8)) = 0;
        return self;
    }

    internal unsafe static void FreeVector(std.lf* self)
    {
        ReleaseVector(self);
    }

    internal unsafe static std.lg* ResetVectorOfLongs(std.lg* self)
    {
        *((int*)self) = 0;
        *((int*)((int)self + 4)) = 0;
        *((int*)((int)self + 8)) = 0;
        return self;
    }

    internal unsafe static void FreeVectorOfLongs(std.lg* self)
    {
        ReleaseVectorOfLongs(self);
    }

    /// <summary>
    /// The search result goes to *foundP only when a pointer is given, and the return value is
    /// always 0, so the position is available only through foundP. Every Find* helper below follows
    /// this rule.
    /// </summary>
    internal unsafe static int FindSortedPoly3d(ProStructuresOE.HeapStorageBase* self, ProStructuresOE.Ks_SortedPoly3d* item, int* foundP)
    {
        int result = dhn((SortedPoly3dArray*)self, item);
        if (foundP != null)
            *foundP = result;
        return 0;
    }

    internal unsafe static int FindSpiralZone(ProStructuresOE.StorageRecord* self, ProStructuresOE.Ks_SpiralZoneData* item, int* foundP)
    {
        int result = dhv((SpiralZoneArray*)self, item);
        if (foundP != null)
            *foundP = result;
        return 0;
    }

    /// <summary>
    /// Assigns other into self through dat and returns self for chaining; the other Assign* helpers
    /// follow the same shape.
    /// </summary>
    internal unsafe static ProStructuresOE.gi* AssignRebarQtyBuffer(ProStructuresOE.gi* self, ProStructuresOE.gi* other)
    {
        dat((ProStructuresOE.qb*)self, (ProStructuresOE.qb*)other);
        return self;
    }

    internal unsafe static int FindRebarQty(ProStructuresOE.qb* self, ProStructuresOE.PcRebarQty* item, int* foundP)
    {
        int result = dii((RebarQtyArray*)self, item);
        if (foundP != null)
            *foundP = result;
        return 0;
    }

    internal unsafe static ProStructuresOE.gj* AssignRebarLegBuffer(ProStructuresOE.gj* self, ProStructuresOE.gj* other)
    {
        day((ProStructuresOE.qc*)self, (ProStructuresOE.qc*)other);
        return self;
    }

    internal unsafe static int FindRebarLeg(ProStructuresOE.qc* self, ProStructuresOE.PcRebarLeg* item, int* foundP)
    {
        int result = diq((RebarLegArray*)self, item);
        if (foundP != null)
            *foundP = result;
        return 0;
    }

    internal unsafe static void ClearPolyBuffer(ProStructuresOE.qd* self)
    {
        dbc(self);
    }

    internal unsafe static ProStructuresOE.qf* AssignShapeVertexBuffer(ProStructuresOE.qf* self, ProStructuresOE.qf* other)
    {
        dbe(self, other);
        return self;
    }

    internal unsafe static int FindShapeVertex(ProStructuresOE.qf* self, ProStructuresOE.PcRebarShapeVertex* item, int* foundP)
    {
        int result = diy((ShapeVertexArray*)self, item);
        if (foundP != null)
            *foundP = result;
        return 0;
    }

    internal unsafe static int FindSpiralZoneNative(RecordValue* self, Ks_SpiralZoneData* item, int* foundP)
    {
        int result = djf((SpiralZoneDataArray*)self, item);
        if (foundP != null)
            *foundP = result;
        return 0;
    }

    internal unsafe static hp* AssignRebarQtyCollection(hp* self, hp* other)
    {
        dbn((rm*)self, (rm*)other);
        return self;
    }

    internal unsafe static int FindRebarQtyNative(rm* self, PcRebarQty* item, int* foundP)
    {
        int result = djm((RebarQtyPtrArray*)self, item);
        if (foundP != null)
            *foundP = result;
        return 0;
    }

    internal unsafe static DiffContext* AssignRebarLegCollection(DiffContext* self, DiffContext* other)
    {
        dbs((LegCloneContext*)self, (LegCloneContext*)other);
        return self;
    }

    internal unsafe static int FindRebarLegNative(LegCloneContext* self, PcRebarLeg* item, int* foundP)
    {
        int result = dju((RebarLegPtrArray*)self, item);
        if (foundP != null)
            *foundP = result;
        return 0;
    }

    internal unsafe static void ClearPolyCollection(ro* self)
    {
        dbw(self);
    }

    internal unsafe static ShapeCloneContext* AssignShapeVertexCollection(ShapeCloneContext* self, ShapeCloneContext* other)
    {
        dby(self, other);
        return self;
    }

    internal unsafe static int FindShapeVertexNative(ShapeCloneContext* self, PcRebarShapeVertex* item, int* foundP)
    {
        int result = dkc((ShapeVertexPtrArray*)self, item);
        if (foundP != null)
            *foundP = result;
        return 0;
    }

    /// <summary>
    /// Sorted-poly lists and arrays both clear through dhp, quantity lists and stores through dik,
    /// and leg lists and stores through dis.
    /// </summary>
    internal unsafe static void ClearSortedPolyList(ProStructuresOE.IntSignTypeC* self)
    {
        dhp((SortedPoly3dArray*)self);
    }

    internal unsafe static void ClearRebarQtyArray(ProStructuresOE.IntSignTypeD* self)
    {
        dik((RebarQtyArray*)self);
    }

    internal unsafe static void ClearRebarLegArray(ProStructuresOE.IntSignTypeE* self)
    {
        dis((RebarLegArray*)self);
    }

    /// <summary>
    /// Quantity vectors and tables both clear through djo, and leg vectors and tables through djw.
    /// </summary>
    internal unsafe static void ClearRebarQtyVector(IntSignTypeA* self)
    {
        djo((RebarQtyPtrArray*)self);
    }

    internal unsafe static void ClearRebarLegVector(IntSignTypeB* self)
    {
        djw((RebarLegPtrArray*)self);
    }

    internal unsafe static void ClearSortedPolyArray(ProStructuresOE.te* self)
    {
        dhp((SortedPoly3dArray*)self);
    }

    internal unsafe static void ClearRebarQtyStore(ProStructuresOE.ts* self)
    {
        dik((RebarQtyArray*)self);
    }

    internal unsafe static void ClearRebarLegStore(ProStructuresOE.tt* self)
    {
        dis((RebarLegArray*)self);
    }

    internal unsafe static void ClearRebarQtyTable(ui* self)
    {
        djo((RebarQtyPtrArray*)self);
    }

    internal unsafe static void ClearRebarLegTable(uj* self)
    {
        djw((RebarLegPtrArray*)self);
    }

    /// <summary>
    /// Returns self unchanged; the other one-argument Get*Buffer helpers do the same.
    /// </summary>
    internal unsafe static std.un* GetUnBuffer(std.un* self)
    {
        return self;
    }

    /// <summary>
    /// Zeroes the length and capacity words at offsets 16 and 20; the allocator argument is not
    /// read.
    /// </summary>
    internal unsafe static std.uo* ResetUoBuffer(std.uo* self, std.un* allocator)
    {
        *((int*)((int)self + 16)) = 0;
        *((int*)((int)self + 20)) = 0;
        return self;
    }

    /// <summary>
    /// Returns buffer unchanged; self is not read.
    /// </summary>
    internal unsafe static std.up* GetUpBuffer(std.uo* self, std.up* buffer)
    {
        return buffer;
    }

    /// <summary>
    /// Stores the new length at offset 16, then writes a zero character at that index to end the
    /// text. When the capacity at offset 20 is 8 or more, the characters live at the address held
    /// in the first word; otherwise they sit inline at self. For _Newsize 5 the zero goes at byte
    /// offset 10. No space is reserved here, so _Newsize must already be within capacity.
    /// </summary>
    internal unsafe static void ResizeWideString(std.jc* self, uint _Newsize)
    {
        *((int*)((int)self + 16)) = (int)_Newsize;
        char* s;
        if ((uint)*((int*)((int)self + 20)) >= 8)
        {
            s = (char*)*((int*)self);
        }
        else
        {
            s = (char*)self;
        }
        *((short*)((int)_Newsize * 2 + (int)s)) = 0;
    }

    /// <summary>
    /// Like ResetUoBuffer: clears offsets 16 and 20 and ignores the allocator.
    /// </summary>
    internal unsafe static std.ve* ResetVeAllocator(std.ve* self, Bentley.Memory.vb* allocator)
    {
        *((int*)((int)self + 16)) = 0;
        *((int*)((int)self + 20)) = 0;
        return self;
    }

    /// <summary>
    /// Applies CloneMemoryBlock to buffer, not to self, and returns buffer.
    /// </summary>
    internal unsafe static std.vf* AssignVfAllocator(std.ve* self, std.vf* buffer)
    {
        CloneMemoryBlock((Bentley.Memory.vb*)buffer);
        return buffer;
    }

    internal unsafe static void CopyRange(std.lf* self, byte* _First, byte* _Last)
    {
    }

    /// <summary>
    /// Acts only when the first word is non-zero, so a second call or a call on a reset vector does
    /// nothing. After destroying the container base and freeing the block at that address, it
    /// zeroes all three words so the vector reads as empty.
    /// </summary>
    internal unsafe static void ReleaseVector(std.lf* self)
    {
        if (*((int*)self) != 0)
        {
            DestroyContainerBase((std._Container_base0*)self);
            delete((void*)*((int*)self));
            *((int*)self) = 0;
            *((int*)((int)self + 4)) = 0;
            *((int*)((int)self + 8)) = 0;
        }
    }

    internal unsafe static std.vm* GetVmBuffer(std.vm* self)
    {
        return self;
    }

    /// <summary>
    /// Zeroes the same three words as ResetVector; the allocator is not read.
    /// </summary>
    internal unsafe static std.vn* ResetVnBuffer(std.vn* self, std.vm* allocator)
    {
        *((int*)self) = 0;
        *((int*)((int)self + 4)) = 0;
        *((int*)((int)self + 8)) = 0;
        return self;
    }

    internal unsafe static std.vo* GetVoBuffer(std.vn* self, std.vo* buffer)
    {
        return buffer;
    }

    /// <summary>
    /// Same release steps as ReleaseVector, applied to the vector of longs.
    /// </summary>
    internal unsafe static void ReleaseVectorOfLongs(std.lg* self)
    {
        if (*((int*)self) != 0)
        {
            DestroyContainerBase((std._Container_base0*)self);
            delete((void*)*((int*)self));
            *((int*)self) = 0;
            *((int*)((int)self + 4)) = 0;
            *((int*)((int)self + 8)) = 0;
        }
    }

    internal unsafe static std.vr* GetVrBuffer(std.vr* self)
    {
        return self;
    }

    internal unsafe static std.vs* ResetVsBuffer(std.vs* self, std.vr* allocator)
    {
        *((int*)self) = 0;
        *((int*)((int)self + 4)) = 0;
        *((int*)((int)self + 8)) = 0;
        return self;
    }

    internal unsafe static std.vt* GetVtBuffer(std.vs* self, std.vt* buffer)
    {
        return buffer;
    }

    /// <summary>
    /// Forwards the index, element pointer and count unchanged after reinterpreting the container.
    /// </summary>
    internal unsafe static void InsertSortedPoly3d(ProStructuresOE.IntSignTypeC* self, int nIndex, ProStructuresOE.Ks_SortedPoly3d* newElement, int nCount)
    {
        dho((SortedPoly3dArray*)self, nIndex, newElement, nCount);
    }

    /// <summary>
    /// Passes 0 and -1 to dmj; the tag is not read.
    /// </summary>
    internal unsafe static void ResetSpiralZones(ProStructuresOE.StorageRecord* self, ProStructuresOE.bw tag)
    {
        dmj((SpiralZoneArray*)self, 0, -1);
    }

    /// <summary>
    /// Searches a sorted array of 16-byte object ids. Each id's key is the low 32 bits of its first
    /// eight bytes, compared as unsigned. On a match it sets *found to true and returns that index;
    /// otherwise it returns an insertion index. It never writes false, so callers must clear found
    /// first. Each pass tests the last, first and middle elements.
    /// </summary>
    internal unsafe static int BinarySearchObjectId(ProStructuresOE.ft* self, ProStructuresOE.ProConcrete.PcObjectId* item, int first, int last, bool* found)
    {
        int i;
        while (last > 0)
        {
            // The count is re-read on each pass, and a last beyond it ends the loop, returning
            // last.
            int count = *((int*)((int)self + 8));
            if (last > count)
                break;

            var lastElemOfTree = last - 1;
            if (lastElemOfTree < 0 || lastElemOfTree >= count)
            {
                AfxThrowInvalidArgException();
                break;
            }
            var lastElem = (ProStructuresOE.ProConcrete.PcObjectId*)(lastElemOfTree * 16 + *((int*)((int)self + 4)));
            if (AreObjectIdsEqual((ProStructuresOE.KsCALDbObjectId*)lastElem, (ProStructuresOE.KsCALDbObjectId*)item))
            {
                *found = true;
                return lastElemOfTree;
            }

            // When the last element's key is not above the item's, the item belongs after it: item
            // 35 against keys [10,20,30] returns 3.
            if ((uint)*((long*)lastElem) <= (uint)*((long*)item))
            {
                return last;
            }
            if (first < 0 || first >= count)
                return first;

            var firstElem = (ProStructuresOE.ProConcrete.PcObjectId*)(first * 16 + *((int*)((int)self + 4)));
            if (AreObjectIdsEqual((ProStructuresOE.KsCALDbObjectId*)firstElem, (ProStructuresOE.KsCALDbObjectId*)item))
            {
                *found = true;
                return first;
            }

            // When even the first element's key exceeds the item's, the item goes at first: item 5
            // against [10,20,30] returns 0.
            if ((uint)*((long*)firstElem) > (uint)*((long*)item))
            {
                return first;
            }

            // Trace with keys [10,20,30], item 25, first 0, last 3. Neither 30 nor 10 settles the
            // search. Index 1 holds 20, which is not above 25, so first and last both become 2.
            // The next pass finds the new last element, 20, not above 25 and returns 2.
            i = (first + last) / 2;
            if (i < 0 || i >= count)
            {
                AfxThrowInvalidArgException();
                return first;
            }

            var iElem = (ProStructuresOE.ProConcrete.PcObjectId*)(i * 16 + *((int*)((int)self + 4)));
            if (AreObjectIdsEqual((ProStructuresOE.KsCALDbObjectId*)iElem, (ProStructuresOE.KsCALDbObjectId*)item))
            {
                *found = true;
                return i;
            }

            // When the middle key is not above the item's, the search moves right of i and pulls
            // last in by one; otherwise last shrinks to i.
            if ((uint)*((long*)iElem) <= (uint)*((long*)item))
            {
                first = i + 1;
                last = lastElemOfTree;
            }
            else
            {
                first = first + 1;
                last = i;
            }
        }
        // Reached once last drops to 0 or below.
        return last;
    }

    /// <summary>
    /// Forwards the index, element and count to dib on the reinterpreted array.
    /// </summary>
    internal unsafe static void InsertObjectId(ProStructuresOE.ObjectIdCompareContext* self, int nIndex, ProStructuresOE.ProConcrete.PcObjectId* newElement, int nCount)
    {
        dib((ObjectIdArray*)self, nIndex, newElement, nCount);
    }

    internal unsafe static void InsertRebarQty(ProStructuresOE.IntSignTypeD* self, int nIndex, ProStructuresOE.PcRebarQty* newElement, int nCount)
    {
        dij((RebarQtyArray*)self, nIndex, newElement, nCount);
    }

    internal unsafe static void InsertRebarLeg(ProStructuresOE.IntSignTypeE* self, int nIndex, ProStructuresOE.PcRebarLeg* newElement, int nCount)
    {
        dir((RebarLegArray*)self, nIndex, newElement, nCount);
    }

    /// <summary>
    /// The collection's storage starts with its element pointers, so the buffer address itself is
    /// returned as the array of Poly3d pointers.
    /// </summary>
    internal unsafe static ProStructuresOE.Ks_Poly3d** GetPolyArray(ProStructuresOE.qd* self)
    {
        return (ProStructuresOE.Ks_Poly3d**)self;
    }

    internal unsafe static void ResetSpiralZoneNative(RecordValue* self, UnusedTag tag)
    {
        dmx((SpiralZoneDataArray*)self, 0, -1);
    }

    internal unsafe static void InsertRebarQtyNative(IntSignTypeA* self, int nIndex, PcRebarQty* newElement, int nCount)
    {
        djn((RebarQtyPtrArray*)self, nIndex, newElement, nCount);
    }

    internal unsafe static void InsertRebarLegNative(IntSignTypeB* self, int nIndex, PcRebarLeg* newElement, int nCount)
    {
        djv((RebarLegPtrArray*)self, nIndex, newElement, nCount);
    }

    internal unsafe static Ks_Poly3d** GetPolyArrayNative(ro* self)
    {
        return (Ks_Poly3d**)self;
    }

    /// <summary>
    /// Release, then free only when bit 0 of flags is set, as in the other Delete* helpers.
    /// </summary>
    internal unsafe static void* DeletePoly3d(ProStructuresOE.Ks_Poly3d* self, uint flags)
    {
        ReleasePoly3d(self);
        if ((flags & 1) != 0)
            delete(self);

        return self;
    }

    /// <summary>
    /// The sorted poly is released through the Poly3d routine at the same address, so its layout
    /// must begin with a Poly3d.
    /// </summary>
    internal unsafe static void* DeleteSortedPoly3d(ProStructuresOE.Ks_SortedPoly3d* self, uint flags)
    {
        ReleasePoly3d((ProStructuresOE.Ks_Poly3d*)self);
        if ((flags & 1) != 0)
            delete(self);

        return self;
    }

    internal unsafe static void* DeleteRebarLeg(ProStructuresOE.PcRebarLeg* self, uint flags)
    {
        ReleaseRebarLeg(self);
        if ((flags & 1) != 0)
            delete(self);

        return self;
    }

    /// <summary>
    /// The native forms call DestroyPoly3d and DestroyRebarLeg in place of the release routines but
    /// keep the same flag rule.
    /// </summary>
    internal unsafe static void* DeletePoly3dNative(Ks_Poly3d* self, uint flags)
    {
        DestroyPoly3d(self);
        if ((flags & 1) != 0)
            delete(self);

        return self;
    }

    internal unsafe static void* DeleteRebarLegNative(PcRebarLeg* self, uint flags)
    {
        DestroyRebarLeg(self);
        if ((flags & 1) != 0)
            delete(self);

        return self;
    }

    internal unsafe static void ReleaseSortedPoly3d(ProStructuresOE.Ks_SortedPoly3d* self)
    {
        ReleasePoly3d((ProStructuresOE.Ks_Poly3d*)self);
    }

    /// <summary>
    /// Returns true only when _Ptr lies within the current text, from the start of the characters
    /// up to but not including start plus length; null gives false. With a capacity below 16 the
    /// text is inline at self, and from 16 up it is at the address in the first word. For a
    /// 5-character inline string at address A, A+4 is inside and A+5 is not.
    /// </summary>
    internal unsafe static bool IsPointerInString(std.cz* self, sbyte* _Ptr)
    {
        if (_Ptr != null)
        {
            uint capacity = (uint)*((int*)((int)self + 20));
            sbyte* a;
            sbyte* b;
            if (capacity >= 16)
                a = (sbyte*)*((int*)self);
            else
                a = (sbyte*)self;
            if (_Ptr >= a)
            {
                if (capacity >= 16)
                    b = (sbyte*)*((int*)self);
                else
                    b = (sbyte*)self;

                if (b + *((int*)((int)self + 16)) > _Ptr)
                    return true;
            }
        }
        return false;
    }

    internal unsafe static std.up* GetUpBufferNative(std.up* self)
    {
        return self;
    }

    /// <summary>
    /// Frees the block at _Ptr; the count and self are not used. FreeVoBuffer and FreeVtBuffer do
    /// the same for byte and ulong blocks.
    /// </summary>
    internal unsafe static void FreeUpBuffer(std.up* self, sbyte* _Ptr, uint _Count)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// ResetUsBuffer and ResetVaBuffer both clear the length and capacity words at offsets 16 and
    /// 20.
    /// </summary>
    internal unsafe static std.us* ResetUsBuffer(std.us* self)
    {
        *((int*)((int)self + 16)) = 0;
        *((int*)((int)self + 20)) = 0;
        return self;
    }

    internal unsafe static std.va* ResetVaBuffer(std.va* self)
    {
        *((int*)((int)self + 16)) = 0;
        *((int*)((int)self + 20)) = 0;
        return self;
    }

    /// <summary>
    /// Runs CloneMemoryBlock on self and returns self.
    /// </summary>
    internal unsafe static std.vf* ResetVfAllocator(std.vf* self)
    {
        CloneMemoryBlock((Bentley.Memory.vb*)self);
        return self;
    }

    /// <summary>
    /// Copies _Right into self through AssignMemoryBlock and returns self for chaining;
    /// ResetAllocatorWrap does the same on the plain block type.
    /// </summary>
    internal unsafe static std.vf* AssignVfAllocatorWith(std.vf* self, Bentley.Memory.vb* _Right)
    {
        AssignMemoryBlock((Bentley.Memory.vb*)self, _Right);
        return self;
    }

    /// <summary>
    /// Forwards the character pointer and count to SetMemoryBlockChars.
    /// </summary>
    internal unsafe static void AssignVfChars(std.vf* self, char* _Ptr, uint _Count)
    {
        SetMemoryBlockChars((Bentley.Memory.vb*)self, _Ptr, _Count);
    }

    internal static unsafe Bentley.Memory.vb* ResetAllocatorWrap(Bentley.Memory.vb* self, Bentley.Memory.vb* _Al)
    {
        AssignMemoryBlock(self, _Al);
        return self;
    }

    internal unsafe static std.vo* GetVoBufferNative(std.vo* self)
    {
        return self;
    }

    internal unsafe static void FreeVoBuffer(std.vo* self, byte* _Ptr, uint _Count)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Zeroes three words as ResetVector does; ResetWeBuffer does the same.
    /// </summary>
    internal unsafe static std.wd* ResetWdBuffer(std.wd* self)
    {
        *((int*)self) = 0;
        *((int*)((int)self + 4)) = 0;
        *((int*)((int)self + 8)) = 0;
        return self;
    }

    internal static unsafe void CopyUlongRange(std.lg* self, ulong* _First, ulong* _Last)
    {
    }

    internal unsafe static std.vt* GetVtBufferNative(std.vt* self)
    {
        return self;
    }

    internal unsafe static void FreeVtBuffer(std.vt* self, ulong* _Ptr, uint _Count)
    {
        delete(_Ptr);
    }

    internal unsafe static std.we* ResetWeBuffer(std.we* self)
    {
        *((int*)self) = 0;
        *((int*)((int)self + 4)) = 0;
        *((int*)((int)self + 8)) = 0;
        return self;
    }

    /// <summary>
    /// Orders two sorted polys. The same pointer, including both null, gives 0; a null left gives
    /// -1 and a null right gives +1. Otherwise the sign of cqz's result, with mode passed through,
    /// becomes the answer, so 7 gives 1 and -2 gives -1.
    /// </summary>
    internal unsafe static ProStructuresOE.TriDiff CompareSortedPoly3d(ProStructuresOE.HeapStorage* self, ProStructuresOE.Ks_SortedPoly3d* left, ProStructuresOE.Ks_SortedPoly3d* right, int mode, ProStructuresOE.bv unused)
    {
        int result;
        ProStructuresOE.TriDiff td;
        if (left == right)
            return (ProStructuresOE.TriDiff)0;
        else
        {
            if (left != null)
            {
                if (right != null)
                {
                    result = cqz(left, right, mode);
                    if (result == 0)
                        td = (ProStructuresOE.TriDiff)0;
                    else
                    {
                        var direction = 1;
                        if (result <= 0)
                            direction = -direction;
                        td = (ProStructuresOE.TriDiff)direction;
                    }
                    return td;
                }
                else
                {
                    return (ProStructuresOE.TriDiff)1;
                }
            }
            else
            {
                return (ProStructuresOE.TriDiff)(-1);
            }
        }
    }

    /// <summary>
    /// Equal ids give 0; otherwise the unsigned low 32-bit keys decide, so 12 against 9 gives 1 and
    /// 9 against 12 gives -1. This is the same key rule BinarySearchObjectId uses, so the two agree
    /// on order.
    /// </summary>
    internal unsafe static ProStructuresOE.TriDiff CompareObjectIds(ProStructuresOE.ft* self, ProStructuresOE.ProConcrete.PcObjectId* left, ProStructuresOE.ProConcrete.PcObjectId* right, int mode, ProStructuresOE.cb unused)
    {
        if (AreObjectIdsEqual((ProStructuresOE.KsCALDbObjectId*)left, (ProStructuresOE.KsCALDbObjectId*)right)) return (ProStructuresOE.TriDiff)0;
        int direction = 1;
        if ((uint)*((long*)left) <= (uint)*((long*)right)) direction = -direction;
        return (ProStructuresOE.TriDiff)direction;
    }

    /// <summary>
    /// Uses the same identity and null rules as CompareSortedPoly3d, with the difference of the
    /// leading quantity ints as the raw result: 5 against 3 gives 2, reported as 1.
    /// </summary>
    internal unsafe static ProStructuresOE.TriDiff CompareRebarQtyOrder(ProStructuresOE.gi* self, ProStructuresOE.PcRebarQty* left, ProStructuresOE.PcRebarQty* right, int mode, ProStructuresOE.bw unused)
    {
        int result;
        ProStructuresOE.TriDiff td;
        if (left == right)
            return (ProStructuresOE.TriDiff)0;
        else
        {
            if (left != null)
            {
                if (right != null)
                {
                    result = *((int*)left) - *((int*)right);
                    if (result == 0)
                        td = (ProStructuresOE.TriDiff)0;
                    else
                    {
                        var direction = 1;
                        if (result <= 0)
                            direction = -direction;
                        td = (ProStructuresOE.TriDiff)direction;
                    }
                    return td;
                }
                else
                {
                    return (ProStructuresOE.TriDiff)1;
                }
            }
            else
            {
                return (ProStructuresOE.TriDiff)(-1);
            }
        }
    }

    /// <summary>
    /// Uses the same identity and null rules, but ranks legs with CompareRebarLegs, which always
    /// receives 0 whatever mode is passed.
    /// </summary>
    internal unsafe static ProStructuresOE.TriDiff CompareRebarLegOrder(ProStructuresOE.gj* self, ProStructuresOE.PcRebarLeg* left, ProStructuresOE.PcRebarLeg* right, int mode, ProStructuresOE.bw unused)
    {
        int result;
        ProStructuresOE.TriDiff td;
        if (left == right)
            return (ProStructuresOE.TriDiff)0;
        else
        {
            if (left != null)
            {
                if (right != null)
                {
                    result = CompareRebarLegs(left, right, 0);
                    if (result == 0)
                        td = (ProStructuresOE.TriDiff)0;
                    else
                    {
                        var direction = 1;
                        if (result <= 0)
                            direction = -direction;
                        td = (ProStructuresOE.TriDiff)direction;
                    }
                    return td;
                }
                else
                {
                    return (ProStructuresOE.TriDiff)1;
                }
            }
            else
            {
                return (ProStructuresOE.TriDiff)(-1);
            }
        }
    }

    /// <summary>
    /// Allocates 24 bytes, fills them from other through CopyRebarLeg and returns the new leg; a
    /// null allocation returns null. If CopyRebarLeg throws, success is still false, so the finally
    /// block frees the block instead of leaving it allocated.
    /// </summary>
    internal unsafe static ProStructuresOE.PcRebarLeg* CloneRebarLeg(ProStructuresOE.qc* self, ProStructuresOE.PcRebarLeg* other, ProStructuresOE.bw unused)
    {
        ProStructuresOE.PcRebarLeg* parmOut;
        var success = false;
        var t = (ProStructuresOE.PcRebarLeg*)AllocateMemory2(24u);
        try
        {
            if (t != null)
            {
                parmOut = CopyRebarLeg(t, other);
                success = true;
                return parmOut;
            }
            parmOut = null;
            success = true;
        }
        finally
        {
            if (!success)
                delete(t);
        }

        return parmOut;
    }

    /// <summary>
    /// Follows CloneRebarLeg with an 80-byte block copied as a Poly3d vertex, so a shape vertex
    /// must share that vertex layout at its start.
    /// </summary>
    internal unsafe static ProStructuresOE.PcRebarShapeVertex* CloneShapeVertex(ProStructuresOE.qf* self, ProStructuresOE.PcRebarShapeVertex* other, ProStructuresOE.bw unused)
    {
        ProStructuresOE.PcRebarShapeVertex* parmOut;
        var success = false;
        var t = (ProStructuresOE.PcRebarShapeVertex*)AllocateMemory2(80u);
        try
        {
            if (t != null)
            {
                CopyPoly3dVertexRaw((ProStructuresOE.Ks_Poly3dVertex*)t, (ProStructuresOE.Ks_Poly3dVertex*)other);
                parmOut = t;
                success = true;
                return parmOut;
            }
            parmOut = null;
            success = true;
        }
        finally
        {
            if (!success)
                delete(t);
        }

        return parmOut;
    }

    /// <summary>
    /// Matches CompareRebarQtyOrder for the native quantity type: identity and null rules first,
    /// then the sign of the leading-int difference.
    /// </summary>
    internal unsafe static TriDiff CompareRebarQtyNativeOrder(hp* self, PcRebarQty* left, PcRebarQty* right, int mode, UnusedTag unused)
    {
        int result;
        TriDiff td;
        if (left == right)
            return (TriDiff)0;
        else
        {
            if (left != null)
            {
                if (right != null)
                {
                    result = *((int*)left) - *((int*)right);
                    if (result == 0)
                        td = (TriDiff)0;
                    else
                    {
                        var direction = 1;
                        if (result <= 0)
                            direction = -direction;
                        td = (TriDiff)direction;
                    }
                    return td;
                }
                else
                {
                    return (TriDiff)1;
                }
            }
            else
            {
                return (TriDiff)(-1);
            }
        }
    }
}
