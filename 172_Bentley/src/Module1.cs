/*
 * Thin unmanaged helpers that read and write raw 32-bit memory layouts by byte offset, with
 * pointers stored as 32-bit ints. The layouts are element handles, wide strings with an inline
 * buffer, three-pointer vectors, and tree and set nodes with color and nil flags. Higher-level
 * helpers copy IFC aggregates into malloc'd arrays through the sdai iterator API, and build,
 * project or replace design elements. Several helpers read or write the same offsets of one layout
 * (for example element handle offsets 12 and 21, string offsets 20 and 24), so changing an offset
 * in one helper means changing every other helper that touches that field.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
	internal static unsafe void delete(void* s, void* t)
	{
	}

	/// <summary>
	/// The message string object sits 12 bytes into the exception object, and its C string is
	/// obtained through GetStringCStr.
	/// </summary>
	internal static unsafe sbyte* GetExceptionMessage(std.logic_error* s)
	{
		return GetStringCStr((std.StdString*)((nint)s + 12));
	}

	/// <summary>
	/// Overwrites the 32-bit field at offset 96 of the transform info with the option bits; other
	/// fields are left untouched.
	/// </summary>
	internal static unsafe void SetTransformOptions(Bentley.Ustn.TransformInfo* s, uint options)
	{
		*(int*)((nint)s + 96) = (int)options;
	}

	/// <summary>
	/// Offset 12 holds the descriptor pointer and byte 21 the owned flag. The chain is freed only
	/// when the handle owns it; the owned flag is then cleared, and the pointer slot is zeroed in
	/// every non-null case.
	/// </summary>
	internal static unsafe void ReleaseElemDescr(Bentley.Ustn.Element.ElemHandle* s)
	{
		Bentley.Ustn.Element.ElemHandle* ptr = (Bentley.Ustn.Element.ElemHandle*)((nint)s + 12);
		if (*(int*)ptr != 0)
		{
			if (*(byte*)((nint)s + 21) != 0)
			{
				mdlElmdscr_freeAll((msElementDescr**)ptr);
				*(sbyte*)((nint)s + 21) = 0;
			}
			*(int*)ptr = 0;
		}
	}

	/// <summary>
	/// Releases the descriptor before freeing the extra handle state at offset 4, then clears the
	/// references. ClearElemHandle and ResetEditElemHandle both route through this method.
	/// </summary>
	internal static unsafe void ResetElemHandle(Bentley.Ustn.Element.ElemHandle* s)
	{
		ReleaseElemDescr(s);
		if (*(int*)((nint)s + 4) != 0)
		{
			FreeElemHandle(s);
		}
		ClearElemHandleRefs(s);
	}

	/// <summary>
	/// Handle layout: 0 element ref, 4 extra state, 8 model ref, 12 descriptor, 16 zeroed, byte 20
	/// valid/persistent flag, byte 21 owned flag.
	/// </summary>
	internal static unsafe void InitElemHandleFromRef(Bentley.Ustn.Element.ElemHandle* s, Bentley.IElementRef* elRef, Bentley.Ustn.DgnModelRef* modelRef)
	{
		*(int*)s = (int)(nint)elRef;
		*(int*)((nint)s + 4) = 0;
		*(int*)((nint)s + 8) = (int)(nint)modelRef;
		*(int*)((nint)s + 12) = 0;
		// Byte 20 becomes 1 only for a non-null ref, so a handle bound to a null ref reads as not
		// persistent.
		int num = ((0 != (nint)elRef) ? 1 : 0);
		*(sbyte*)((nint)s + 20) = (sbyte)num;
		*(sbyte*)((nint)s + 21) = 0;
		*(int*)((nint)s + 16) = 0;
	}

	/// <summary>
	/// Here byte 20 takes isPersistent as given, even when elDscr is null, unlike
	/// InitElemHandleFromRef.
	/// </summary>
	internal static unsafe void InitElemHandleFromDescr(Bentley.Ustn.Element.ElemHandle* s, msElementDescr* elDscr, [MarshalAs(UnmanagedType.U1)] bool owned, [MarshalAs(UnmanagedType.U1)] bool isPersistent)
	{
		*(int*)((nint)s + 12) = (int)(nint)elDscr;
		*(bool*)((nint)s + 20) = isPersistent;
		nint num;
		Bentley.IElementRef* ptr;
		// The element ref is taken from offset 20 of the descriptor only for a persistent,
		// non-null descriptor; otherwise the handle has no ref.
		if (!isPersistent || elDscr == null)
		{
			ptr = null;
		}
		else
		{
			nint num2 = *(int*)((nint)elDscr + 20);
			ptr = (Bentley.IElementRef*)(nint)num2;
		}
		*(int*)s = (int)(nint)ptr;
		*(int*)((nint)s + 4) = 0;
		if (elDscr == null)
		{
			num = 0;
		}
		else
		{
			// The model ref comes from offset 16 of the descriptor, and is 0 when there is no
			// descriptor.
			num = *(int*)((nint)elDscr + 16);
		}
		*(int*)((nint)s + 8) = (int)num;
		*(bool*)((nint)s + 21) = owned;
		*(int*)((nint)s + 16) = 0;
	}

	internal static unsafe void ClearElemHandle(Bentley.Ustn.Element.ElemHandle* s)
	{
		ResetElemHandle(s);
	}

	internal static unsafe Bentley.Ustn.Element.ElemHandle* BindElemHandle(Bentley.Ustn.Element.ElemHandle* s, Bentley.IElementRef* elRef, Bentley.Ustn.DgnModelRef* modelRef)
	{
		InitElemHandleFromRef(s, elRef, modelRef);
		return s;
	}

	internal static unsafe Bentley.Ustn.Element.EditElemHandle* InitEditElemFromDescr(Bentley.Ustn.Element.EditElemHandle* s, msElementDescr* descr, [MarshalAs(UnmanagedType.U1)] bool owned, [MarshalAs(UnmanagedType.U1)] bool isUnmodified)
	{
		// The isUnmodified argument lands in the isPersistent parameter, so it decides both byte
		// 20 and whether a ref is read from the descriptor.
		InitElemHandleFromDescr((Bentley.Ustn.Element.ElemHandle*)s, descr, owned, isUnmodified);
		return s;
	}

	internal static unsafe Bentley.Ustn.Element.EditElemHandle* InitEditElemFromElement(Bentley.Ustn.Element.EditElemHandle* s, msElementUnion* el, Bentley.Ustn.DgnModelRef* modelRef)
	{
		InitElemHandleFromUnion((Bentley.Ustn.Element.ElemHandle*)s, el, modelRef);
		return s;
	}

	internal static unsafe void ResetEditElemHandle(Bentley.Ustn.Element.EditElemHandle* s)
	{
		ResetElemHandle((Bentley.Ustn.Element.ElemHandle*)s);
	}

	internal static unsafe int CreatePolyLineElement(Sdai_Id* pPolyLine, transform* pTrans, msElementUnion* pElm, [MarshalAs(UnmanagedType.U1)] bool closed, Bentley.Ustn.DgnModelRef* pModelRef, Bentley.IfcModel pIfcModel)
	{
		// The model's units-per-length factor for pModelRef is passed as the scale; the last two
		// arguments are always null here.
		return ProjectElementOntoPlane(pPolyLine, pTrans, pElm, closed, pIfcModel.GetUorPerLengthMeasure(pModelRef), null, null);
	}

	/// <summary>
	/// A null seed gives 0. Otherwise the absolute hash is ORed with a fixed high-bit constant, so
	/// any non-null seed yields a nonzero id; pModelRef is not used.
	/// </summary>
	internal static unsafe ulong ComputeStableId(string idSeed, Bentley.Ustn.DgnModelRef* pModelRef)
	{
		long result = 0L;
		if (idSeed != null)
		{
			result = Math.Abs(idSeed.GetHashCode()) | 1152921504606846976L;
		}
		return (ulong)result;
	}

	/// <summary>
	/// Writes the member count, then a malloc'd buffer of count*4 bytes, whose address is stored as
	/// a 32-bit int into *pIntArray. The buffer has to be released with free by whoever receives
	/// it.
	/// </summary>
	internal static unsafe void CopyIntAggregate(int* count, int** pIntArray, Sdai_Id_aggr* pIntAggr)
	{
		int memberCount = sdaiGetMemberCount(pIntAggr);
		*count = memberCount;
		void* ptr = malloc((uint)(memberCount * 4));
		*(int*)pIntArray = (int)(nint)ptr;
		int* ptr2 = (int*)ptr;
		Sdai_ItrId* ptr3 = sdaiCreateIterator(pIntAggr);
		sdaiBeginning(ptr3);
		// sdaiNext is called once before the first read, which positions the iterator on the first
		// member after sdaiBeginning. An empty aggregate skips the loop and leaves the zero-size
		// buffer unwritten.
		if (sdaiNext(ptr3) != 0)
		{
			do
			{
				sdaiGetAggrByIterator(ptr3, (SdaiPrimitiveType)6, (void*)ptr2);
				// Advances one 4-byte slot per member, so the number of reads matches the count
				// taken above only while the aggregate is not changed in between.
				ptr2 = (int*)((nint)ptr2 + 4);
			}
			while (sdaiNext(ptr3) != 0);
		}
		// The iterator is deleted on every path, including the empty case.
		sdaiDeleteIterator(ptr3);
	}

	/// <summary>
	/// Same pattern as CopyIntAggregate with 8-byte slots; for 3 members it allocates 24 bytes and
	/// writes slots at offsets 0, 8 and 16.
	/// </summary>
	internal static unsafe void CopyDoubleAggregate(int* count, double** pDoubleArray, Sdai_Id_aggr* pDoubleAggr)
	{
		int memberCount = sdaiGetMemberCount(pDoubleAggr);
		*count = memberCount;
		void* ptr = malloc((uint)(memberCount * 8));
		*(int*)pDoubleArray = (int)(nint)ptr;
		double* ptr2 = (double*)ptr;
		Sdai_ItrId* ptr3 = sdaiCreateIterator(pDoubleAggr);
		sdaiBeginning(ptr3);
		if (sdaiNext(ptr3) != 0)
		{
			do
			{
				sdaiGetAggrByIterator(ptr3, (SdaiPrimitiveType)10, (void*)ptr2);
				ptr2 = (double*)((nint)ptr2 + 8);
			}
			while (sdaiNext(ptr3) != 0);
		}
		sdaiDeleteIterator(ptr3);
	}

	/// <summary>
	/// A null shell yields null. The faceted conversion is tried first, and the generic instance
	/// conversion runs only if that produced nothing and the instance still checks valid.
	/// </summary>
	internal static unsafe msElementDescr* CreateShellElementDescr(Sdai_Id* pShell, Bentley.IfcModel pIfcModel, Bentley.Ustn.DgnModelRef* pModelRef)
	{
		msElementDescr* result = null;
		if (pShell != null)
		{
			result = CreateFacetedShellDescr(pShell, pIfcModel, pModelRef);
			if (result == null && IsInstanceValid(pShell))
			{
				result = CreateElementDescrFromInstance(pShell, pModelRef, pIfcModel.GetUorPerLengthMeasure(pModelRef));
			}
		}
		return result;
	}

	internal static unsafe std.StringBuffer* ClearStringBuffer(std.StringBuffer* s)
	{
		ClearTree((std.TreeBase*)s);
		return s;
	}

	/// <summary>
	/// The begin node is read from offset 4 of the container head and stored into the caller's
	/// iterator, which is also returned.
	/// </summary>
	internal static unsafe std.TreeBase.iterator* GetTreeBeginIterator(std.TreeBase* s, std.TreeBase.iterator* t)
	{
		*(int*)t = *(int*)((nint)s + 4);
		return t;
	}

	internal static unsafe std.ListBase* ClearList(std.ListBase* s)
	{
		ClearSet((std.SetBase*)s);
		return s;
	}

	internal static unsafe std.SetBase.iterator* GetSetBeginIterator(std.SetBase* s, std.SetBase.iterator* t)
	{
		*(int*)t = *(int*)((nint)s + 4);
		return t;
	}

	internal static unsafe std.SetEntry* GetSetIteratorNode(std.SetBase.iterator* s)
	{
		// A set entry's value lives 12 bytes past the node address held by the iterator.
		return (std.SetEntry*)(*(int*)s + 12);
	}

	/// <summary>
	/// Iterators are compared only by the node pointer they hold.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsIteratorDifferent(std.SetBase.const_iterator* s, std.SetBase.const_iterator* _Right)
	{
		return unchecked((byte)((*(int*)s == *(int*)_Right) ? 1 : 0) == 0);
	}

	internal static unsafe std.VectorBase* InitVector(std.VectorBase* s)
	{
		// A zero capacity leaves all three vector pointers null and allocates nothing.
		AllocateVector(s, 0u);
		return s;
	}

	internal static unsafe void DestroyVector(std.VectorBase* s)
	{
		FreeVector(s);
	}

	internal static unsafe std.VectorIterator* GetVectorFirst(std.VectorBase* s, std.VectorIterator* t)
	{
		*(int*)t = *(int*)((nint)s + 4);
		return t;
	}

	internal static unsafe std.VectorIterator* GetVectorLast(std.VectorBase* s, std.VectorIterator* t)
	{
		*(int*)t = *(int*)((nint)s + 8);
		return t;
	}

	/// <summary>
	/// Returns the slot address the iterator holds, without dereferencing it.
	/// </summary>
	internal static unsafe Sdai_Id** GetPointerValue(std.VectorIterator* s)
	{
		return (Sdai_Id**)(*(int*)s);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsPositionDifferent(std.VectorPosition* s, std.VectorPosition* _Right)
	{
		return unchecked((byte)((*(int*)s == *(int*)_Right) ? 1 : 0) == 0);
	}

	internal static unsafe void DestroyCurveVector(std.CurveVectorBase* s)
	{
		FreeCurveVector(s);
	}

	/// <summary>
	/// Curves are 52 bytes each, measured from offset 4 to offset 8; with begin 1000 and offset 8
	/// at 1104 the count is 2. A null begin gives 0.
	/// </summary>
	internal static unsafe uint GetCurveCount(std.CurveVectorBase* s)
	{
		uint num = (uint)(*(int*)((nint)s + 4));
		int num2 = ((num != 0) ? ((int)(((uint)(*(int*)((nint)s + 8)) - num) / 52u)) : 0);
		return (uint)num2;
	}

	internal static unsafe void DestroyFacetVector(std.FacetVectorBase* s)
	{
		FreeFacetVectorBuffer(s);
	}

	/// <summary>
	/// Signed comparison of the two pointed-to ints.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsLessThan(std.LessComparer* s, int* _Left, int* _Right)
	{
		return unchecked((byte)((*_Left < *_Right) ? 1 : 0) != 0);
	}

	/// <summary>
	/// String layout: offset 4 is either an inline buffer or a heap pointer, offset 20 the length,
	/// offset 24 the capacity. A start offset past _Right's length routes to FlushNativeState
	/// before the subtraction below.
	/// </summary>
	internal static unsafe std.StringBase* AssignSubstring(std.StringBase* s, std.StringBase* _Right, uint _Roff, uint _Count)
	{
		if ((uint)(*(int*)((nint)_Right + 20)) < _Roff)
		{
			FlushNativeState();
		}
		// The count is clamped to what remains after _Roff. With length 10, _Roff 3 and _Count
		// uint.MaxValue, 7 characters are taken.
		uint num = (uint)(*(int*)((nint)_Right + 20)) - _Roff;
		if (_Count < num)
		{
			num = _Count;
		}
		// For self-assignment the tail beyond the range is erased first and then the head, so the
		// offsets stay valid. With the example above, erasing from 10 removes nothing, then
		// erasing the first 3 leaves the 7 characters.
		if (s == _Right)
		{
			EraseString(s, num + _Roff, uint.MaxValue);
			EraseString(s, 0u, _Roff);
		}
		else if (ResizeString(s, num, false))
		{
			// The source start is _Roff*2 bytes in, since characters are 2 bytes wide; at most the
			// capacity at offset 24 is copied.
			AppendWideStringBounded(GetStringData(s), (uint)(*(int*)((nint)s + 24)), (char*)((int)(_Roff * 2u) + (nint)GetStringChars(_Right)), num);
			SetStringLength(s, num);
		}
		return s;
	}

	/// <summary>
	/// Returns true only for a nonzero new size. A size above 2147483646 routes to ResetNativeState
	/// first.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ResizeString(std.StringBase* s, uint _Newsize, [MarshalAs(UnmanagedType.U1)] bool _Trim)
	{
		if (_Newsize > 2147483646)
		{
			ResetNativeState();
		}
		// Growing keeps the current length (offset 20) so existing characters are preserved.
		if ((uint)(*(int*)((nint)s + 24)) < _Newsize)
		{
			GrowString(s, _Newsize, (uint)(*(int*)((nint)s + 20)));
		}
		else if (_Trim && _Newsize < 8)
		{
			uint num = (uint)(*(int*)((nint)s + 20));
			uint num2 = ((_Newsize >= num) ? num : _Newsize);
			ReallocateString(s, true, num2);
		}
		else if (_Newsize == 0)
		{
			SetStringLength(s, 0u);
		}
		return unchecked((byte)((_Newsize > 0) ? 1 : 0) != 0);
	}

	/// <summary>
	/// A heap buffer exists only when the capacity at offset 24 is 8 or more. Up to _Newsize
	/// characters are copied back into the inline area before the heap block is freed, so they must
	/// fit in 8 slots.
	/// </summary>
	internal static unsafe void ReallocateString(std.StringBase* s, [MarshalAs(UnmanagedType.U1)] bool _Built, uint _Newsize)
	{
		if (_Built && (uint)(*(int*)((nint)s + 24)) >= 8u)
		{
			std.StringBase* ptr = (std.StringBase*)((nint)s + 4);
			void* ptr2 = (void*)(*(int*)ptr);
			if (_Newsize > 0)
			{
				AppendWideStringBounded((char*)ptr, 8u, (char*)ptr2, _Newsize);
			}
			memutil_free(ptr2);
		}
		*(int*)((nint)s + 24) = 7;
		SetStringLength(s, _Newsize);
	}

	/// <summary>
	/// Capacity 8 or more means offset 4 holds a heap pointer; below that the characters start at
	/// offset 4 itself.
	/// </summary>
	internal static unsafe char* GetStringData(std.StringBase* s)
	{
		nint num;
		if ((uint)(*(int*)((nint)s + 24)) >= 8u)
		{
			num = *(int*)((nint)s + 4);
		}
		else
		{
			num = (nint)s + 4;
		}
		return (char*)num;
	}

	/// <summary>
	/// Uses the same capacity test and offsets as GetStringData and returns the same pointer.
	/// </summary>
	internal static unsafe char* GetStringChars(std.StringBase* s)
	{
		nint num;
		if ((uint)(*(int*)((nint)s + 24)) >= 8u)
		{
			num = *(int*)((nint)s + 4);
		}
		else
		{
			num = (nint)s + 4;
		}
		return (char*)num;
	}

	internal static unsafe Sdai_Id** GetNodeParentSlot(std.TreeNodeBase._Node* _Pnode)
	{
		return (Sdai_Id**)((nint)_Pnode + 16);
	}

	/// <summary>
	/// Recurses into the subtree at offset 8, then walks along the pointer at offset 0, stopping at
	/// a node whose nil flag (byte 33) is set. The head or nil node is never deleted.
	/// </summary>
	internal static unsafe void DestroyTreeNodes(std.TreeBase* s, std.TreeNodeBase._Node* _Rootnode)
	{
		std.TreeNodeBase._Node* ptr = _Rootnode;
		if (*(sbyte*)((nint)_Rootnode + 33) == 0)
		{
			do
			{
				DestroyTreeNodes(s, (std.TreeNodeBase._Node*)(*(int*)((nint)ptr + 8)));
				// The next pointer is read before the current node is passed to delete, so the
				// walk never reads a released node.
				ptr = (std.TreeNodeBase._Node*)(*(int*)ptr);
				delete((void*)_Rootnode);
				_Rootnode = ptr;
			}
			while (*(sbyte*)((nint)ptr + 33) == 0);
		}
	}

	internal static unsafe std.TreeNodeBase._Node** GetTreeRightSlot(std.TreeBase* s)
	{
		// Both slot helpers address fields of the head node found at offset 4 of the container,
		// not of the container itself.
		return (std.TreeNodeBase._Node**)(*(int*)((nint)s + 4) + 8);
	}

	internal static unsafe std.TreeNodeBase._Node** GetTreeLeftSlot(std.TreeBase* s)
	{
		return (std.TreeNodeBase._Node**)(*(int*)((nint)s + 4) + 4);
	}

	/// <summary>
	/// Keys are ordered by their pointer values, compared unsigned, so the order follows addresses
	/// rather than instance contents.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsLessThanKey(std.KeyLessComparer* s, Sdai_Id** _Left, Sdai_Id** _Right)
	{
		return unchecked((byte)(((uint)(*(int*)_Left) < (uint)(*(int*)_Right)) ? 1 : 0) != 0);
	}

	internal static unsafe std.TreeBase.iterator* SetTreeIteratorNode(std.TreeBase.iterator* s, std.TreeNodeBase._Node* _Pnode)
	{
		*(int*)s = (int)(nint)_Pnode;
		return s;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsTreeIteratorEqual(std.TreeBase.const_iterator* s, std.TreeBase.const_iterator* _Right)
	{
		return unchecked((byte)((*(int*)s == *(int*)_Right) ? 1 : 0) != 0);
	}

	internal static unsafe std.TreeNodeBase._Node* GetTreeIteratorNode(std.TreeBase.const_iterator* s)
	{
		return (std.TreeNodeBase._Node*)(*(int*)s);
	}

	internal static unsafe int* GetNodeValue(std.SetNodeBase._Node* _Pnode)
	{
		return (int*)((nint)_Pnode + 12);
	}

	/// <summary>
	/// Same walk as DestroyTreeNodes, but set nodes keep their nil flag at byte 21 instead of 33.
	/// </summary>
	internal static unsafe void DestroySetNodes(std.SetBase* s, std.SetNodeBase._Node* _Rootnode)
	{
		std.SetNodeBase._Node* ptr = _Rootnode;
		if (*(sbyte*)((nint)_Rootnode + 21) == 0)
		{
			do
			{
				DestroySetNodes(s, (std.SetNodeBase._Node*)(*(int*)((nint)ptr + 8)));
				ptr = (std.SetNodeBase._Node*)(*(int*)ptr);
				delete((void*)_Rootnode);
				_Rootnode = ptr;
			}
			while (*(sbyte*)((nint)ptr + 21) == 0);
		}
	}

	internal static unsafe std.SetNodeBase._Node** GetSetRightSlot(std.SetBase* s)
	{
		return (std.SetNodeBase._Node**)(*(int*)((nint)s + 4) + 8);
	}

	internal static unsafe std.SetNodeBase._Node** GetSetLeftSlot(std.SetBase* s)
	{
		return (std.SetNodeBase._Node**)(*(int*)((nint)s + 4) + 4);
	}

	internal static unsafe std.SetBase.iterator* SetSetIteratorNode(std.SetBase.iterator* s, std.SetNodeBase._Node* _Pnode)
	{
		*(int*)s = (int)(nint)_Pnode;
		return s;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsSetIteratorEqual(std.SetBase.const_iterator* s, std.SetBase.const_iterator* _Right)
	{
		return unchecked((byte)((*(int*)s == *(int*)_Right) ? 1 : 0) != 0);
	}

	internal static unsafe std.SetNodeBase._Node* GetSetIteratorValue(std.SetBase.const_iterator* s)
	{
		return (std.SetNodeBase._Node*)(*(int*)s);
	}

	/// <summary>
	/// Measures from offset 4 to offset 12. AllocateVector sets offset 12 to the end of reserved
	/// storage, so right after allocating 5 slots this returns 5 while GetVectorCapacity returns 0.
	/// </summary>
	internal static unsafe uint GetVectorSize(std.VectorBase* s)
	{
		uint num = (uint)(*(int*)((nint)s + 4));
		int num2 = ((num != 0) ? (*(int*)((nint)s + 12) - (int)num >> 2) : 0);
		return (uint)num2;
	}

	/// <summary>
	/// Measures from offset 4 to offset 8, which AllocateVector sets equal to begin. The byte
	/// difference is shifted right by 2 for 4-byte slots.
	/// </summary>
	internal static unsafe uint GetVectorCapacity(std.VectorBase* s)
	{
		uint num = (uint)(*(int*)((nint)s + 4));
		int num2 = ((num != 0) ? (*(int*)((nint)s + 8) - (int)num >> 2) : 0);
		return (uint)num2;
	}

	/// <summary>
	/// All three pointers are cleared first, so a zero capacity returns false with an empty vector.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AllocateVector(std.VectorBase* s, uint _Capacity)
	{
		*(int*)((nint)s + 4) = 0;
		*(int*)((nint)s + 8) = 0;
		*(int*)((nint)s + 12) = 0;
		long num;
		if (_Capacity == 0)
		{
			num = 0L;
		}
		else
		{
			// The limit keeps capacity*4 within 32 bits: 1073741823*4 is 4294967292.
			if (_Capacity > 1073741823)
			{
				ThrowVectorTooLong();
			}
			Sdai_Id** ptr = AllocateSlots(_Capacity, 0);
			*(int*)((nint)s + 4) = (int)(nint)ptr;
			*(int*)((nint)s + 8) = (int)(nint)ptr;
			*(int*)((nint)s + 12) = (int)((int)_Capacity * 4 + (nint)ptr);
			num = 1L;
		}
		return unchecked((byte)num != 0);
	}

	/// <summary>
	/// The block is released only when begin is non-null, and all three pointers are nulled
	/// afterwards, so a second call does nothing.
	/// </summary>
	internal static unsafe void FreeVector(std.VectorBase* s)
	{
		uint num = (uint)(*(int*)((nint)s + 4));
		if (num != 0)
		{
			delete(num);
		}
		*(int*)((nint)s + 4) = 0;
		*(int*)((nint)s + 8) = 0;
		*(int*)((nint)s + 12) = 0;
	}

	internal static unsafe Sdai_Id** FillVectorRange(std.VectorBase* s, Sdai_Id** _Ptr, uint _Count, Sdai_Id** _Val)
	{
		FillRange(_Ptr, _Count, _Val);
		// Returns the address just past the filled range, count*4 bytes on.
		return (Sdai_Id**)((int)(_Count * 4u) + (nint)_Ptr);
	}

	internal static unsafe uint GetCurveVectorSize(std.CurveVectorBase* s)
	{
		uint num = (uint)(*(int*)((nint)s + 4));
		int num2 = ((num != 0) ? ((int)(((uint)(*(int*)((nint)s + 12)) - num) / 52u)) : 0);
		return (uint)num2;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AllocateCurveVector(std.CurveVectorBase* s, uint _Capacity)
	{
		*(int*)((nint)s + 4) = 0;
		*(int*)((nint)s + 8) = 0;
		*(int*)((nint)s + 12) = 0;
		long num;
		if (_Capacity == 0)
		{
			num = 0L;
		}
		else
		{
			// The limit keeps capacity*52 within 32 bits: 82595524*52 is 4294967248.
			if (_Capacity > 82595524)
			{
				ThrowCurveVectorTooLong();
			}
			msbsplinecurve* ptr = AllocateCurves(_Capacity, 0);
			*(int*)((nint)s + 4) = (int)(nint)ptr;
			*(int*)((nint)s + 8) = (int)(nint)ptr;
			*(int*)((nint)s + 12) = (int)((int)_Capacity * 52 + (nint)ptr);
			num = 1L;
		}
		return unchecked((byte)num != 0);
	}

	internal static unsafe void FreeCurveVector(std.CurveVectorBase* s)
	{
		uint num = (uint)(*(int*)((nint)s + 4));
		if (num != 0)
		{
			delete(num);
		}
		*(int*)((nint)s + 4) = 0;
		*(int*)((nint)s + 8) = 0;
		*(int*)((nint)s + 12) = 0;
	}

	internal static unsafe msbsplinecurve* FillCurveVectorRange(std.CurveVectorBase* s, msbsplinecurve* _Ptr, uint _Count, msbsplinecurve* _Val)
	{
		FillCurveRange(_Ptr, _Count, _Val, (std.NativeList*)s);
		// Returns the address just past the filled range, 52 bytes per curve.
		return (msbsplinecurve*)((int)(_Count * 52u) + (nint)_Ptr);
	}

	internal static unsafe void FreeFacetVectorBuffer(std.FacetVectorBase* s)
	{
		uint num = (uint)(*(int*)((nint)s + 4));
		if (num != 0)
		{
			delete(num);
		}
		*(int*)((nint)s + 4) = 0;
		*(int*)((nint)s + 8) = 0;
		*(int*)((nint)s + 12) = 0;
	}

	internal static unsafe std.StringBase* EraseString(std.StringBase* s, uint _Off, uint _Count)
	{
		if ((uint)(*(int*)((nint)s + 20)) < _Off)
		{
			FlushNativeState();
		}
		uint num = (uint)(*(int*)((nint)s + 20)) - _Off;
		if (num < _Count)
		{
			_Count = num;
		}
		if (_Count > 0)
		{
			MoveCharRange((char*)((int)(_Off * 2u) + (nint)GetStringData(s)), (uint)(*(int*)((nint)s + 24)) - _Off, (char*)((int)((_Off + _Count) * 2u) + (nint)GetStringData(s)), num - _Count);
			SetStringLength(s, (uint)(*(int*)((nint)s + 20)) - _Count);
		}
		return s;
	}

	internal static unsafe sbyte* GetNodeIsNilFlag(std.TreeNodeBase._Node* _Pnode)
	{
		return (sbyte*)((nint)_Pnode + 33);
	}

	internal static unsafe std.TreeNodeBase._Node** GetNodeRootSlot(std.TreeNodeBase._Node* _Pnode)
	{
		return (std.TreeNodeBase._Node**)_Pnode;
	}

	internal static unsafe std.TreeNodeBase._Node** GetNodeLeftSlot(std.TreeNodeBase._Node* _Pnode)
	{
		return (std.TreeNodeBase._Node**)((nint)_Pnode + 4);
	}

	internal static unsafe std.TreeNodeBase._Node** GetNodeRightSlot(std.TreeNodeBase._Node* _Pnode)
	{
		return (std.TreeNodeBase._Node**)((nint)_Pnode + 8);
	}

	internal static unsafe Sdai_Id** GetPointerSlot(std.TreeEntry* _Val)
	{
		return (Sdai_Id**)_Val;
	}

	internal static unsafe void DeallocateTreeNode(std.TreeNodeAllocator* s, std.TreeNodeBase._Node* _Ptr, uint count)
	{
		delete((void*)_Ptr);
	}

	internal static unsafe void DeallocateSlots(std.NativeVector* s, Sdai_Id** _Ptr, uint count)
	{
		delete((void*)_Ptr);
	}

	internal static unsafe std.TreeBase.iterator* AdvanceTreeIterator(std.TreeBase.iterator* s)
	{
		IncrementTreeIterator((std.TreeBase.const_iterator*)s);
		return s;
	}

	internal static unsafe std.TreeBase.iterator* RetreatTreeIterator(std.TreeBase.iterator* s)
	{
		DecrementTreeIterator((std.TreeBase.const_iterator*)s);
		return s;
	}

	internal static unsafe sbyte* GetSetNodeIsNilFlag(std.SetNodeBase._Node* _Pnode)
	{
		return (sbyte*)((nint)_Pnode + 21);
	}

	internal static unsafe std.SetNodeBase._Node** GetSetNodeRootSlot(std.SetNodeBase._Node* _Pnode)
	{
		return (std.SetNodeBase._Node**)_Pnode;
	}

	internal static unsafe std.SetNodeBase._Node** GetSetNodeLeftSlot(std.SetNodeBase._Node* _Pnode)
	{
		return (std.SetNodeBase._Node**)((nint)_Pnode + 4);
	}

	internal static unsafe std.SetNodeBase._Node** GetSetNodeRightSlot(std.SetNodeBase._Node* _Pnode)
	{
		return (std.SetNodeBase._Node**)((nint)_Pnode + 8);
	}

	internal static unsafe int* GetIntPointer(std.SetEntry* _Val)
	{
		return (int*)_Val;
	}

	internal static unsafe void DeallocateSetNode(std.SetNodeAllocator* s, std.SetNodeBase._Node* _Ptr, uint count)
	{
		delete((void*)_Ptr);
	}

	internal static unsafe std.SetBase.iterator* AdvanceSetIterator(std.SetBase.iterator* s)
	{
		IncrementSetIterator((std.SetBase.const_iterator*)s);
		return s;
	}

	internal static unsafe std.SetBase.iterator* RetreatSetIterator(std.SetBase.iterator* s)
	{
		DecrementSetIterator((std.SetBase.const_iterator*)s);
		return s;
	}

	internal static unsafe void DeallocateCurveNode(std.NativeList* s, msbsplinecurve* _Ptr, uint count)
	{
		delete((void*)_Ptr);
	}

	/// <summary>
	/// Like AllocateVector, but with 16-byte facet records; 268435455*16 is 4294967280, the largest
	/// size that still fits in 32 bits.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AllocateFacetVector(std.FacetVectorBase* s, uint _Capacity)
	{
		*(int*)((nint)s + 4) = 0;
		*(int*)((nint)s + 8) = 0;
		*(int*)((nint)s + 12) = 0;
		bool result;
		if (_Capacity == 0)
		{
			result = false;
		}
		else
		{
			if (_Capacity > 268435455)
			{
				ThrowFacetVectorTooLong();
			}
			Bentley.Ustn.FacetPointIndices* ptr = AllocateFacets(_Capacity, 0);
			*(int*)((nint)s + 4) = (int)(nint)ptr;
			*(int*)((nint)s + 8) = (int)(nint)ptr;
			*(int*)((nint)s + 12) = (int)((int)_Capacity * 16 + (nint)ptr);
			result = true;
		}
		return result;
	}

	internal static unsafe Bentley.Ustn.FacetPointIndices* FillFacetVectorRange(std.FacetVectorBase* s, Bentley.Ustn.FacetPointIndices* _Ptr, uint _Count, Bentley.Ustn.FacetPointIndices* _Val)
	{
		FillFacetRange(_Ptr, _Count, _Val, (std.NativeMap*)s);
		// Shifting by 4 multiplies by the 16-byte record size.
		return (Bentley.Ustn.FacetPointIndices*)((int)(_Count << 4) + (nint)_Ptr);
	}

	internal static unsafe char* AllocateWideBuffer(Bentley.Memory.NativeBlock* s, uint _Count)
	{
		// Requests 2 bytes per character; the constant is passed through to memutil_malloc
		// unchanged.
		return (char*)memutil_malloc(_Count << 1, 1299005804);
	}

	internal static unsafe sbyte* GetNodeColorFlag(std.TreeNodeBase._Node* _Pnode)
	{
		return (sbyte*)((nint)_Pnode + 32);
	}

	internal static unsafe sbyte* GetSetNodeColorFlag(std.SetNodeBase._Node* _Pnode)
	{
		return (sbyte*)((nint)_Pnode + 20);
	}

	internal static unsafe char* CopyCharRange(char* _First1, uint _Size, char* _First2, uint _Count)
	{
		return AppendWideStringBounded(_First1, _Size, _First2, _Count);
	}

	/// <summary>
	/// EraseString uses this to shift characters left within one buffer, where the source and
	/// destination ranges can overlap.
	/// </summary>
	internal static unsafe char* MoveCharRange(char* _First1, uint _Size, char* _First2, uint _Count)
	{
		return CopyWideStringBounded(_First1, _Size, _First2, _Count);
	}

	internal static unsafe Sdai_Id** MoveVectorRange(std.VectorBase* s, Sdai_Id** _First, Sdai_Id** _Last, Sdai_Id** _Ptr)
	{
		return CopyVectorSlots(_First, _Last, _Ptr, (std.NativeVector*)s);
	}

	/// <summary>
	/// Fills the half-open range [_First, _Last) with a copy of *_Val; equal pointers write
	/// nothing.
	/// </summary>
	internal static unsafe void FillSlotRange(Sdai_Id** _First, Sdai_Id** _Last, Sdai_Id** _Val)
	{
		for (Sdai_Id** ptr = _First; ptr != _Last; ptr = (Sdai_Id**)((nint)ptr + 4))
		{
			*(int*)ptr = *(int*)_Val;
		}
	}

	internal static unsafe msbsplinecurve* MoveCurveVectorRange(std.CurveVectorBase* s, msbsplinecurve* _First, msbsplinecurve* _Last, msbsplinecurve* _Ptr)
	{
		return CopyCurveSlots(_First, _Last, _Ptr, (std.NativeList*)s);
	}

	internal static unsafe void SwapBytes(sbyte* _Left, sbyte* _Right)
	{
		sbyte b = *_Left;
		*_Left = *_Right;
		*_Right = b;
	}

	/// <summary>
	/// Count-driven fill; a zero count writes nothing.
	/// </summary>
	internal static unsafe void FillRange(Sdai_Id** _First, uint _Count, Sdai_Id** _Val)
	{
		Sdai_Id** ptr = _First;
		uint num = _Count;
		if (_Count > 0)
		{
			do
			{
				*(int*)ptr = *(int*)_Val;
				num--;
				ptr = (Sdai_Id**)((nint)ptr + 4);
			}
			while (num > 0);
		}
	}

	/// <summary>
	/// Copies [_First, _Last) so that it ends at _Dest and returns the start of that destination.
	/// For 3 pointers it writes 12 bytes starting at _Dest-12; memmove_s tolerates overlap.
	/// </summary>
	internal static unsafe Sdai_Id** MoveBackwardCopy(Sdai_Id** _First, Sdai_Id** _Last, Sdai_Id** _Dest, std.random_access_iterator_tag iteratorCategory, std._Scalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag rangeCheck)
	{
		int num = (int)(((nint)_Last - (nint)_First) >> 2);
		int num2 = num * 4;
		Sdai_Id** ptr = (Sdai_Id**)((nint)_Dest - num2);
		if (num > 0)
		{
			memmove_s(ptr, (uint)num2, _First, (uint)num2);
		}
		return ptr;
	}

	/// <summary>
	/// Copies [_First, _Last) so that it starts at _Dest and returns the address just past the
	/// copied bytes.
	/// </summary>
	internal static unsafe Sdai_Id** MoveBackwardCopyBytes(Sdai_Id** _First, Sdai_Id** _Last, Sdai_Id** _Dest, std.NativeVector* allocator, std._Scalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag rangeCheck)
	{
		uint num = (uint)((int)((nint)_Last - (nint)_First >> 2));
		int num2 = (int)(num * 4);
		nint result = num2 + (nint)_Dest;
		if (num > 0)
		{
			memmove_s(_Dest, (uint)num2, _First, (uint)num2);
		}
		return (Sdai_Id**)result;
	}

	/// <summary>
	/// Stores a fixed value into offset 16 of the object returned by rose_ec.
	/// </summary>
	internal static unsafe void RoseDesign_setDoNotExit()
	{
		*(int*)((nint)rose_ec() + 16) = 4;
	}

	internal static unsafe Bentley.WString* ClearWString(Bentley.WString* s)
	{
		InitString((std.StringBase*)s);
		return s;
	}

	internal static unsafe Bentley.WString* AssignWString(Bentley.WString* s, char* @in)
	{
		InitStringFromPointer((std.StringBase*)s, @in);
		return s;
	}

	internal static unsafe void ResetWString(Bentley.WString* s)
	{
		// With _Built true, any heap buffer is released and the string returns to inline storage
		// with length 0.
		ReallocateString((std.StringBase*)s, true, 0u);
	}

	/// <summary>
	/// The externalizer starts on its own 256-byte inline buffer at offset 12. Offset 0 is the
	/// start, offset 4 the current position and offset 8 the end; the flag at 268 sits directly
	/// after the buffer.
	/// </summary>
	internal static unsafe ExpandingDataExternalizer* InitExternalizer(ExpandingDataExternalizer* s)
	{
		*(int*)((nint)s + 268) = 0;
		byte* ptr = (byte*)((nint)s + 12);
		*(int*)s = (int)(nint)ptr;
		*(int*)((nint)s + 4) = (int)(nint)ptr;
		*(int*)((nint)s + 8) = (int)(nint)(ptr + 256);
		return s;
	}

	internal static unsafe void DisposeExternalizer(ExpandingDataExternalizer* s)
	{
		// The start pointer is freed only once it no longer points at the inline buffer and the
		// flag at 268 is still zero.
		uint num = (uint)(*(int*)s);
		if ((int)num != (nint)s + 12 && *(int*)((nint)s + 268) == 0)
		{
			free(num);
		}
	}

	internal static unsafe void ResetXAttributeHandle(Bentley.Ustn.Element.XAttributeHandle* s)
	{
		ReleaseXAttributeNode((Bentley.Ustn.Element.XAttributeHandle.Node*)((nint)s + 4));
	}

	internal static unsafe Bentley.Ustn.Element.EditElemHandle* InitEditElemFromRef(Bentley.Ustn.Element.EditElemHandle* s, Bentley.IElementRef* elRef, Bentley.Ustn.DgnModelRef* modelRef)
	{
		InitElemHandleFromRef((Bentley.Ustn.Element.ElemHandle*)s, elRef, modelRef);
		return s;
	}

	/// <summary>
	/// The attribute handle sits 12 bytes into the iterator, and its node 4 bytes into the handle.
	/// </summary>
	internal static unsafe void ResetXAttributeIter(Bentley.Ustn.Element.ElemHandle.XAttributeIter* s)
	{
		Bentley.Ustn.Element.XAttributeIter* ptr = (Bentley.Ustn.Element.XAttributeIter*)((nint)s + 12);
		ResetXAttributeHandle((Bentley.Ustn.Element.XAttributeHandle*)ptr);
	}

	/// <summary>
	/// Returns -105 when the handle has no descriptor at offset 12 or no element ref at offset 0.
	/// Otherwise the replacement runs in the current transaction.
	/// </summary>
	internal static unsafe int ReplaceElementInModel(Bentley.Ustn.Element.EditElemHandle* eh)
	{
		Bentley.IElementRef* ptr = (Bentley.IElementRef*)(*(int*)eh);
		Bentley.Ustn.DgnModelRef* ptr2 = (Bentley.Ustn.DgnModelRef*)(*(int*)((nint)eh + 8));
		if (0 == *(int*)((nint)eh + 12))
		{
			return -105;
		}
		if (0 == (nint)ptr)
		{
			return -105;
		}
		// Its return value is discarded; the current transaction is obtained on the next line.
		GetTransactionManager();
		int result = ReplaceElementInTransaction(GetCurrentTransaction(), eh, ptr, ptr2, false, false, true);
		return result;
	}

	/// <summary>
	/// Assigns from offset 0 with an unbounded count, so s ends up holding all of t's characters in
	/// place of its own.
	/// </summary>
	internal static unsafe Bentley.WString* AppendWString(Bentley.WString* s, Bentley.WString* t)
	{
		AssignSubstring((std.StringBase*)s, (std.StringBase*)t, 0u, 4294967295u);
		return s;
	}

	/// <summary>
	/// The target name is a wide string stored 8 bytes into the target info.
	/// </summary>
	internal static unsafe Bentley.TargetInfo* ClearTargetName(Bentley.TargetInfo* s)
	{
		ClearWString((Bentley.WString*)((nint)s + 8));
		return s;
	}

	internal static unsafe void ResetTargetName(Bentley.TargetInfo* s)
	{
		ResetWString((Bentley.WString*)((nint)s + 8));
	}
}
