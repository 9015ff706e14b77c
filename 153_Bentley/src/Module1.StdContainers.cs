internal partial class Module1
{	
    [System.Diagnostics.DebuggerStepThrough()]
    internal static unsafe void FreeGcHandle(NativeContext* context)
    {
        // Reads the first 32-bit slot of the context as a GCHandle value, frees that handle, then
        // zeroes the slot so GetGcHandleTarget and SetGcHandleTarget have no freed handle value
        // left to read from it. Callers must not free the same context twice while the slot still
        // holds the old value.
        System.IntPtr intPtr = new System.IntPtr(*(int*)context);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
        gCHandle.Free();
        *(int*)context = 0;
    }

    /// <summary>
    /// Swaps the object behind the existing handle in the context's first 32-bit slot without
    /// allocating a new handle. The slot must already hold a live handle, which FreeGcHandle has
    /// not yet released. Returns the same context pointer so calls can be chained.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    internal static unsafe NativeContext* SetGcHandleTarget(NativeContext* context, string t)
    {
        System.IntPtr intPtr = new System.IntPtr(*(int*)context);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
        gCHandle.Target = t;
        return context;
    }

    /// <summary>
    /// Rebuilds the GCHandle from the context's first 32-bit slot and casts its target to string.
    /// The cast throws if the target is some other type. A null target comes back as null.
    /// </summary>
    internal static unsafe string GetGcHandleTarget(NativeContext* context)
    {
        System.IntPtr intPtr = new System.IntPtr(*(int*)context);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
        return (string)gCHandle.Target;
    }

    /// <summary>
    /// Returns true when the holder's first 32-bit field is zero and false otherwise. The int isSet
    /// is only a 0/1 step toward that bool.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsNullFlagBx(Bentley.NativeRefHolder* holder)
    {
        int isSet;
        if (0 == *(int*)holder)
        {
            isSet = 0;
        }
        else
        {
            isSet = 1;
        }
        return isSet == 0;
    }

    /// <summary>
    /// Same zero test as IsNullFlagBx, applied to the first 32-bit field of a NativeHandleHolder.
    /// Returns true when that field is zero.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsNullFlagCl(Bentley.NativeHandleHolder* holder)
    {
        int isSet;
        if (0 == *(int*)holder)
        {
            isSet = 0;
        }
        else
        {
            isSet = 1;
        }
        return isSet == 0;
    }

    /// <summary>
    /// Forwards to ReleaseExpressionVector, which destroys the elements, frees the buffer and
    /// zeroes the three pointers.
    /// </summary>
    internal static unsafe void ReleaseExpressionVectorX(std.ExpressionVector* vector)
    {
        ReleaseExpressionVector(vector);
    }

    /// <summary>
    /// Treats the container as a NativeTree, hands it to ReleaseTree, and returns the same pointer
    /// for chaining.
    /// </summary>
    internal static unsafe std.TreeContainer* ReleaseTreeCb(std.TreeContainer* container)
    {
        ReleaseTree((std.NativeTree*)container);
        return container;
    }

    /// <summary>
    /// Compares only the node pointers held in the first 32 bits of each iterator. The result is
    /// true when the two iterators point at different nodes.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AreEqualTreeConstIterators(std.NativeTree.const_iterator* left, std.NativeTree.const_iterator* _Right)
    {
        return *(int*)left != *(int*)_Right;
    }

    /// <summary>
    /// Releases the set through ReleaseSet and returns the same container pointer.
    /// </summary>
    internal static unsafe std.SetContainer* ReleaseSetCo(std.SetContainer* container)
    {
        ReleaseSet((std.NativeSet*)container);
        return container;
    }

    /// <summary>
    /// Releases the map through ReleaseMap and returns the same container pointer.
    /// </summary>
    internal static unsafe std.MapContainer* ReleaseMapCr(std.MapContainer* container)
    {
        ReleaseMap((std.NativeMap*)container);
        return container;
    }

    /// <summary>
    /// Zero test on the first 32-bit field of a NativeObjectHolder. Returns true when the field is
    /// zero.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsNullFlagCu(Bentley.NativeObjectHolder* holder)
    {
        int isSet;
        if (0 == *(int*)holder)
        {
            isSet = 0;
        }
        else
        {
            isSet = 1;
        }
        return isSet == 0;
    }

    /// <summary>
    /// Calls FreeWorkingModel only when the holder's first 32-bit field is nonzero, so an empty
    /// holder passes through with no call.
    /// </summary>
    internal static unsafe void ReleaseModelRefCv(Bentley.Ustn.WorkingModelHolder* holder)
    {
        if (0 != *(int*)holder)
        {
            FreeWorkingModel((Bentley.Ustn.DgnModelRef**)holder);
        }
    }

    /// <summary>
    /// Calls CloseWorkingFile only when the holder's first 32-bit field is nonzero, so an empty
    /// holder is left alone.
    /// </summary>
    internal static unsafe void ReleaseModelRefListCw(Bentley.Ustn.WorkingFileHolder* holder)
    {
        if (0 != *(int*)holder)
        {
            CloseWorkingFile((Bentley.Ustn.DgnModelRef**)holder);
        }
    }

    /// <summary>
    /// Deletes the raw pointer stored in the first 32-bit field of the holder. The field itself is
    /// not cleared afterwards.
    /// </summary>
    internal static unsafe void DeleteRawPointerCx(std.OwnedBuffer* holder)
    {
        delete((void*)(*(int*)holder));
    }

    /// <summary>
    /// Same as DeleteRawPointerCx, for an OwnedObject holder.
    /// </summary>
    internal static unsafe void DeleteRawPointerCy(std.OwnedObject* holder)
    {
        delete((void*)(*(int*)holder));
    }

    /// <summary>
    /// Appends up to _Count characters of _Right, starting at _Roff, to the end of self. In a
    /// WideString, offset 20 holds the length, offset 24 the capacity, and offset 4 holds either
    /// the inline characters or a heap pointer.
    /// </summary>
    internal static unsafe std.WideString* AppendStringSubstring(std.WideString* self, std.WideString* _Right, uint _Roff, uint _Count)
    {
        // When _Roff lies beyond _Right's length, ClearSession is called before the subtraction
        // below.
        if (*(uint*)((byte*)_Right + 20) < _Roff)
        {
            ClearSession();
        }
        // Clamps the request to what _Right has after _Roff. For example, with a length of 10,
        // _Roff 3 and _Count 20, available is 7, so 7 characters are appended.
        uint available = *(uint*)((byte*)_Right + 20) - _Roff;
        if (available < _Count)
        {
            _Count = available;
        }
        uint length = *(uint*)((byte*)self + 20);
        // Checks whether the new length would wrap 32 bits, either by closeness to the maximum or
        // by the sum falling below the old length. Either case calls ResetSession.
        if (0xFFFFFFFFu - length <= _Count || length + _Count < length)
        {
            ResetSession();
        }
        if (_Count > 0u)
        {
            // Uses the same example with self at length 5: newLength is 12. ReserveString grows
            // storage while keeping the existing 5 characters.
            uint newLength = *(uint*)((byte*)self + 20) + _Count;
            if (ReserveString(self, newLength, false))
            {
                // The length is re-read after ReserveString. The data pointer is fetched again
                // because growing may have moved the characters from the inline buffer to the
                // heap.
                uint oldLength = *(uint*)((byte*)self + 20);
                // The destination is the character at oldLength, and room is capacity minus
                // oldLength. Offsets are in bytes, so both character indices are multiplied by 2.
                WideStringConcat((char*)((byte*)GetStringData(self) + oldLength * 2u), *(uint*)((byte*)self + 24) - oldLength, (char*)((byte*)GetStringDataConst(_Right) + _Roff * 2u), _Count);
                // The length is written only after the copy, so it covers exactly the newly copied
                // characters.
                SetStringLength(self, newLength);
            }
        }
        return self;
    }

    /// <summary>
    /// Measures the null-terminated wide string with WideStringLength and appends that many
    /// characters through AppendChars.
    /// </summary>
    internal static unsafe std.WideString* AppendCString(std.WideString* self, char* _Ptr)
    {
        return AppendChars(self, _Ptr, WideStringLength(_Ptr));
    }

    /// <summary>
    /// Replaces self's contents with up to _Count characters of _Right, starting at _Roff. Passing
    /// uint.MaxValue as _Count takes everything from _Roff to the end.
    /// </summary>
    internal static unsafe std.WideString* AssignStringSubstring(std.WideString* self, std.WideString* _Right, uint _Roff, uint _Count)
    {
        if (*(uint*)((byte*)_Right + 20) < _Roff)
        {
            ClearSession();
        }
        // count becomes the smaller of _Count and the characters left after _Roff.
        uint count = *(uint*)((byte*)_Right + 20) - _Roff;
        if (_Count < count)
        {
            count = _Count;
        }
        // When assigning from itself, no copy is made. Erasing the tail first keeps _Roff pointing
        // at the same characters for the second erase. Example: length 10, _Roff 2, count 3 erases
        // from 5 to the end, then positions 0 to 1, leaving length 3.
        if (self == _Right)
        {
            EraseStringRange(self, count + _Roff, uint.MaxValue);
            EraseStringRange(self, 0u, _Roff);
        }
        else if (ReserveString(self, count, false))
        {
            // Copies count characters into the start of self's buffer, with the full capacity as
            // the room. The length is set afterwards.
            WideStringConcat(GetStringData(self), *(uint*)((byte*)self + 24), (char*)((byte*)GetStringDataConst(_Right) + _Roff * 2u), count);
            SetStringLength(self, count);
        }
        return self;
    }

    /// <summary>
    /// Makes self able to hold _Newsize characters and returns whether _Newsize is nonzero. Callers
    /// use that result to decide whether to copy anything.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ReserveString(std.WideString* self, uint _Newsize, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool _Trim)
    {
        // Requests above 2147483646 call ResetSession before any growth is tried.
        if (_Newsize > 2147483646u)
        {
            ResetSession();
        }
        // Growth preserves the current length, which is read from offset 20.
        if (*(uint*)((byte*)self + 24) < _Newsize)
        {
            GrowString(self, _Newsize, *(uint*)((byte*)self + 20));
        }
        else if (_Trim && _Newsize < 8u)
        {
            uint length = *(uint*)((byte*)self + 20);
            ShrinkStringStorage(self, true, (_Newsize >= length) ? length : _Newsize);
        }
        else if (_Newsize == 0u)
        {
            SetStringLength(self, 0u);
        }
        return _Newsize > 0u;
    }

    /// <summary>
    /// Returns a string to inline mode. When built and on the heap, the heap pointer is read from
    /// offset 4 before the inline copy overwrites those same bytes. Then up to _Newsize characters
    /// are copied in and the heap block is freed.
    /// </summary>
    internal static unsafe void ShrinkStringStorage(std.WideString* self, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool _Built, uint _Newsize)
    {
        // The inline path is taken only for a built string whose capacity is at least 8. Below
        // that, offset 4 already holds characters, not a pointer.
        if (_Built && *(uint*)((byte*)self + 24) >= 8u)
        {
            char* heapData;
            std.WideString* buffer = (std.WideString*)((byte*)self + 4);
            heapData = (char*)(*(int*)buffer);
            if (_Newsize > 0u)
            {
                // The 8 passed here is the inline room in characters. _Newsize must not exceed it,
                // and ReserveString passes at most 7.
                WideStringConcat((char*)buffer, 8u, heapData, _Newsize);
            }
            // Freed only after the characters have been copied out of it.
            memutil_free((void*)heapData);
        }
        *(int*)((byte*)self + 24) = 7;
        // Capacity 7 is what GetStringData tests against, so after this write, offset 4 is read as
        // inline characters.
        SetStringLength(self, _Newsize);
    }

    /// <summary>
    /// Picks the character storage by capacity. At 8 or more, the 32-bit value at offset 4 is a
    /// heap pointer; below 8, the characters sit inline starting at offset 4.
    /// </summary>
    internal static unsafe char* GetStringData(std.WideString* self)
    {
        return (*(uint*)((byte*)self + 24) >= 8u) ? ((char*)(*(int*)((byte*)self + 4))) : ((char*)((byte*)self + 4));
    }

    /// <summary>
    /// Same rule as GetStringData, used where the string is only read from.
    /// </summary>
    internal static unsafe char* GetStringDataConst(std.WideString* self)
    {
        return (*(uint*)((byte*)self + 24) >= 8u) ? ((char*)(*(int*)((byte*)self + 4))) : ((char*)((byte*)self + 4));
    }

    /// <summary>
    /// Returns the target untouched. Nothing is copied from source.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe Bentley.Memory.NativeBuffer* AssignAllocator(Bentley.Memory.NativeBuffer* target, Bentley.Memory.NativeBuffer* source)
    {
        return target;
    }

    /// <summary>
    /// Element count from the first pointer at offset 4 and the last pointer at offset 8, with
    /// 4-byte elements. Example: first 0x1000 and last 0x1010 give 16 bytes, shifted right by 2,
    /// which is 4. A null first pointer gives 0.
    /// </summary>
    internal static unsafe uint GetIntVectorSize(std.IntVector* vector)
    {
        uint first = *(uint*)((byte*)vector + 4);
        int count;
        if (first == 0u)
        {
            count = 0;
        }
        else
        {
            count = (*(int*)((byte*)vector + 8) - (int)first) >> 2;
        }
        return (uint)count;
    }

    /// <summary>
    /// Like GetIntVectorSize, but it measures up to the end-of-storage pointer at offset 12, giving
    /// the allocated slot count.
    /// </summary>
    internal static unsafe uint GetIntVectorCapacity(std.IntVector* vector)
    {
        uint first = *(uint*)((byte*)vector + 4);
        int count;
        if (first == 0u)
        {
            count = 0;
        }
        else
        {
            count = (*(int*)((byte*)vector + 12) - (int)first) >> 2;
        }
        return (uint)count;
    }

    /// <summary>
    /// Fills _Count ints starting at _Ptr with copies of _Val through the vector's allocator.
    /// Returns the address just past the last filled int, at _Ptr + _Count × 4 bytes.
    /// </summary>
    internal static unsafe Bentley.NativeInt* UninitializedFillInts(std.IntVector* vector, Bentley.NativeInt* _Ptr, uint _Count, Bentley.NativeInt* _Val)
    {
        FillIntsCount(_Ptr, _Count, _Val, (Bentley.Memory.IntAllocator*)vector);
        return (Bentley.NativeInt*)((byte*)_Ptr + _Count * 4u);
    }

    /// <summary>
    /// The elements are 28 bytes wide, so the byte span from offset 4 to offset 8 is divided by 28.
    /// For example, 84 bytes gives 3.
    /// </summary>
    internal static unsafe uint GetWStringVectorSize(std.NativeValueHolder* vector)
    {
        uint first = *(uint*)((byte*)vector + 4);
        int count;
        if (first == 0u)
        {
            count = 0;
        }
        else
        {
            count = (*(int*)((byte*)vector + 8) - (int)first) / 28;
        }
        return (uint)count;
    }

    /// <summary>
    /// Starts by zeroing all three pointers, so every path leaves a valid vector, whether empty or
    /// freshly allocated. A zero capacity returns false with nothing allocated.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ReserveWStringVector(std.NativeValueHolder* vector, uint _Capacity)
    {
        *(int*)((byte*)vector + 4) = 0;
        *(int*)((byte*)vector + 8) = 0;
        *(int*)((byte*)vector + 12) = 0;
        if (_Capacity == 0u)
        {
            return false;
        }
        // Capacities above 153391689 go to ThrowWStringVectorTooLong before any allocation.
        if (_Capacity > 153391689u)
        {
            ThrowWStringVectorTooLong();
        }
        // After allocation, first and last both point at the start, which means size 0. End is set
        // to start + _Capacity × 28 bytes.
        Bentley.WString* storage = AllocateWStrings(_Capacity, 0);
        *(int*)((byte*)vector + 4) = (int)storage;
        *(int*)((byte*)vector + 8) = (int)storage;
        *(int*)((byte*)vector + 12) = (int)((byte*)storage + _Capacity * 28u);
        return true;
    }

    /// <summary>
    /// Destroys the live elements in [first, last) and deletes the buffer, then zeroes all three
    /// pointers. A second call finds first null and only re-zeroes.
    /// </summary>
    internal static unsafe void ReleaseWStringVector(std.NativeValueHolder* vector)
    {
        uint first = *(uint*)((byte*)vector + 4);
        if (first != 0u)
        {
            DestroyWStringRange((Bentley.WString*)first, (Bentley.WString*)(*(int*)((byte*)vector + 8)), (std.NativeSlot*)vector);
            delete((void*)(*(int*)((byte*)vector + 4)));
        }
        *(int*)((byte*)vector + 4) = 0;
        *(int*)((byte*)vector + 8) = 0;
        *(int*)((byte*)vector + 12) = 0;
    }

    /// <summary>
    /// Copies _Val into _Count uninitialised 28-byte slots at _Ptr. Returns the address just past
    /// them.
    /// </summary>
    internal static unsafe Bentley.WString* UninitializedFillWStrings(std.NativeValueHolder* vector, Bentley.WString* _Ptr, uint _Count, Bentley.WString* _Val)
    {
        FillWStringsCount(_Ptr, _Count, _Val, (std.NativeSlot*)vector);
        return (Bentley.WString*)((byte*)_Ptr + _Count * 28u);
    }

    /// <summary>
    /// The elements are 60 bytes wide. For example, a 120-byte span between offsets 4 and 8 gives
    /// 2.
    /// </summary>
    internal static unsafe uint GetExpressionVectorSize(std.ExpressionVector* vector)
    {
        uint first = *(uint*)((byte*)vector + 4);
        int count;
        if (first == 0u)
        {
            count = 0;
        }
        else
        {
            count = (*(int*)((byte*)vector + 8) - (int)first) / 60;
        }
        return (uint)count;
    }

    /// <summary>
    /// Capacity counted in 60-byte slots up to the end pointer at offset 12.
    /// </summary>
    internal static unsafe uint GetExpressionVectorCapacity(std.ExpressionVector* vector)
    {
        uint first = *(uint*)((byte*)vector + 4);
        int count;
        if (first == 0u)
        {
            count = 0;
        }
        else
        {
            count = (*(int*)((byte*)vector + 12) - (int)first) / 60;
        }
        return (uint)count;
    }

    /// <summary>
    /// Follows the same pattern as ReserveWStringVector with 60-byte elements. The pointers are
    /// zeroed first, and zero capacity returns false.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ReserveExpressionVector(std.ExpressionVector* vector, uint _Capacity)
    {
        *(int*)((byte*)vector + 4) = 0;
        *(int*)((byte*)vector + 8) = 0;
        *(int*)((byte*)vector + 12) = 0;
        if (_Capacity == 0u)
        {
            return false;
        }
        // Capacities above 71582788 go to ThrowExpressionVectorTooLong.
        if (_Capacity > 71582788u)
        {
            ThrowExpressionVectorTooLong();
        }
        NativeExpressionInfo* storage = AllocateExpressions(_Capacity, 0);
        *(int*)((byte*)vector + 4) = (int)storage;
        *(int*)((byte*)vector + 8) = (int)storage;
        *(int*)((byte*)vector + 12) = (int)((byte*)storage + _Capacity * 60u);
        return true;
    }

    /// <summary>
    /// Clears each live 60-byte element with DestroyExpressionRange before deleting the buffer. It
    /// then zeroes first, last and end.
    /// </summary>
    internal static unsafe void ReleaseExpressionVector(std.ExpressionVector* vector)
    {
        uint first = *(uint*)((byte*)vector + 4);
        if (first != 0u)
        {
            DestroyExpressionRange((NativeExpressionInfo*)first, (NativeExpressionInfo*)(*(int*)((byte*)vector + 8)), (std.NativeMarker*)vector);
            delete((void*)(*(int*)((byte*)vector + 4)));
        }
        *(int*)((byte*)vector + 4) = 0;
        *(int*)((byte*)vector + 8) = 0;
        *(int*)((byte*)vector + 12) = 0;
    }

    /// <summary>
    /// Fills _Count 60-byte slots from _Val and returns _Ptr + _Count × 60 bytes.
    /// </summary>
    internal static unsafe NativeExpressionInfo* UninitializedFillExpressions(std.ExpressionVector* vector, NativeExpressionInfo* _Ptr, uint _Count, NativeExpressionInfo* _Val)
    {
        FillExpressionsCount(_Ptr, _Count, _Val, (std.NativeMarker*)vector);
        return (NativeExpressionInfo*)((byte*)_Ptr + _Count * 60u);
    }

    /// <summary>
    /// Returns the address of byte 17 of a tree node, so callers can read or write the flag in
    /// place.
    /// </summary>
    internal static unsafe sbyte* GetNodeColorFlag(std.TreeNodeTraits._Node* _Pnode)
    {
        return (sbyte*)_Pnode + 17;
    }

    /// <summary>
    /// The left-child link sits at offset 0 of a tree node.
    /// </summary>
    internal static unsafe std.TreeNodeTraits._Node** GetNodeLeftPointer(std.TreeNodeTraits._Node* _Pnode)
    {
        return (std.TreeNodeTraits._Node**)_Pnode;
    }
    /// <summary>
    /// The right-child link sits at offset 8. GetNodeParentPointer uses offset 4, between the two
    /// children.
    /// </summary>
    internal static unsafe std.TreeNodeTraits._Node** GetNodeRightPointer(std.TreeNodeTraits._Node* _Pnode)
    {
        return (std.TreeNodeTraits._Node**)((byte*)_Pnode + 8);
    }

    /// <summary>
    /// Reads the node pointer stored at offset 4 of the tree and adds 4. That yields the address of
    /// that node's offset-4 link, which is the parent slot in the node layout.
    /// </summary>
    internal static unsafe std.TreeNodeTraits._Node** GetTreeHeadPointer(std.NativeTree* tree)
    {
        return (std.TreeNodeTraits._Node**)(*(int*)((byte*)tree + 4) + 4);
    }

    /// <summary>
    /// Stores the node pointer as the iterator's only 32-bit field and returns the iterator.
    /// </summary>
    internal static unsafe std.NativeTree.iterator* SetTreeIteratorNode(std.NativeTree.iterator* position, std.TreeNodeTraits._Node* _Pnode)
    {
        *(int*)position = (int)_Pnode;
        return position;
    }

    /// <summary>
    /// Advances via the const-iterator routine, since both iterator kinds share the same
    /// single-pointer layout.
    /// </summary>
    internal static unsafe std.NativeTree.iterator* IncrementTreeIterator(std.NativeTree.iterator* position)
    {
        IncrementTreeConstIterator((std.NativeTree.const_iterator*)position);
        return position;
    }
    /// <summary>
    /// Set nodes keep the byte that FreeSetTree tests at offset 21.
    /// </summary>
    internal static unsafe sbyte* GetSetNodeIsNilFlag(std.SetNodeTraits._Node* _Pnode)
    {
        return (sbyte*)_Pnode + 21;
    }

    /// <summary>
    /// The left-child link of a set node sits at offset 0.
    /// </summary>
    internal static unsafe std.SetNodeTraits._Node** GetSetNodeLeftPointer(std.SetNodeTraits._Node* _Pnode)
    {
        return (std.SetNodeTraits._Node**)_Pnode;
    }
    /// <summary>
    /// The right-child link of a set node sits at offset 8.
    /// </summary>
    internal static unsafe std.SetNodeTraits._Node** GetSetNodeRightPointer(std.SetNodeTraits._Node* _Pnode)
    {
        return (std.SetNodeTraits._Node**)((byte*)_Pnode + 8);
    }

    /// <summary>
    /// Frees a subtree without recursing down the left side. Each pass recurses into the right
    /// child, steps to the left child, and deletes the node just left. The loop ends at a node
    /// whose byte 21 is nonzero, and that node is not deleted.
    /// </summary>
    internal static unsafe void FreeSetTree(std.NativeSet* set, std.SetNodeTraits._Node* _Rootnode)
    {
        std.SetNodeTraits._Node* node = _Rootnode;
        if (0 == *((sbyte*)_Rootnode + 21))
        {
            do
            {
                FreeSetTree(set, (std.SetNodeTraits._Node*)(*(int*)((byte*)node + 8)));
                // The left link must be read before the delete on the next line, because it lives
                // inside the node being freed.
                node = (std.SetNodeTraits._Node*)(*(int*)node);
                delete((void*)_Rootnode);
                _Rootnode = node;
            }
            while (0 == *((sbyte*)node + 21));
        }
    }

    /// <summary>
    /// Same computation as GetTreeHeadPointer: the pointer at offset 4 plus 4, which gives the
    /// parent slot of that node.
    /// </summary>
    internal static unsafe std.SetNodeTraits._Node** GetSetHeadPointer(std.NativeSet* set)
    {
        return (std.SetNodeTraits._Node**)(*(int*)((byte*)set + 4) + 4);
    }

    /// <summary>
    /// Writes the node pointer into the iterator's single 32-bit field.
    /// </summary>
    internal static unsafe std.NativeSet.iterator* SetSetIteratorNode(std.NativeSet.iterator* position, std.SetNodeTraits._Node* _Pnode)
    {
        *(int*)position = (int)_Pnode;
        return position;
    }
    /// <summary>
    /// The left-child link of a map node sits at offset 0.
    /// </summary>
    internal static unsafe std.MapNodeTraits._Node** GetMapNodeLeftPointer(std.MapNodeTraits._Node* _Pnode)
    {
        return (std.MapNodeTraits._Node**)_Pnode;
    }

    /// <summary>
    /// Same head-plus-4 computation as the tree and set versions.
    /// </summary>
    internal static unsafe std.MapNodeTraits._Node** GetMapHeadPointer(std.NativeMap* map)
    {
        return (std.MapNodeTraits._Node**)(*(int*)((byte*)map + 4) + 4);
    }

    /// <summary>
    /// Stores the node pointer in the map iterator and returns it.
    /// </summary>
    internal static unsafe std.NativeMap.iterator* SetMapIteratorNode(std.NativeMap.iterator* position, std.MapNodeTraits._Node* _Pnode)
    {
        *(int*)position = (int)_Pnode;
        return position;
    }

    /// <summary>
    /// Removes up to _Count characters starting at _Off. When _Off is past the length, ClearSession
    /// is called first.
    /// </summary>
    internal static unsafe std.WideString* EraseStringRange(std.WideString* self, uint _Off, uint _Count)
    {
        if (*(uint*)((byte*)self + 20) < _Off)
        {
            ClearSession();
        }
        // Clamps _Count to what lies after _Off. For example, length 10, _Off 7 and _Count 5 leave
        // remaining 3, so 3 characters are removed.
        uint remaining = *(uint*)((byte*)self + 20) - _Off;
        if (remaining < _Count)
        {
            _Count = remaining;
        }
        if (_Count > 0u)
        {
            // Passes CopyCharRange the destination at _Off with room up to capacity. The source
            // starts just after the erased span and has remaining - _Count characters, which is
            // the tail to keep.
            CopyCharRange((char*)((byte*)GetStringData(self) + _Off * 2u), *(uint*)((byte*)self + 24) - _Off, (char*)((byte*)GetStringData(self) + (_Off + _Count) * 2u), remaining - _Count);
            SetStringLength(self, *(uint*)((byte*)self + 20) - _Count);
        }
        return self;
    }

    /// <summary>
    /// Tests whether _Ptr lies inside the used characters, from the data start inclusive to the
    /// data start plus length × 2 bytes exclusive. Spare capacity beyond the length counts as
    /// outside.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsPointerInStringBuffer(std.WideString* self, char* _Ptr)
    {
        if (_Ptr >= GetStringData(self) && (char*)((byte*)GetStringData(self) + *(uint*)((byte*)self + 20) * 2u) > _Ptr)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Frees the block with delete. The count and allocator arguments are not used.
    /// </summary>
    internal static unsafe void DeallocateWString(std.NativeSlot* allocator, Bentley.WString* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Frees the expression buffer with delete and ignores the count.
    /// </summary>
    internal static unsafe void DeallocateExpression(std.NativeMarker* allocator, NativeExpressionInfo* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }


    /// <summary>
    /// Returns the address of byte 16 of a tree node.
    /// </summary>
    internal static unsafe sbyte* GetNodeIsNilFlagAt16(std.TreeNodeTraits._Node* _Pnode)
    {
        return (sbyte*)_Pnode + 16;
    }

    /// <summary>
    /// The parent link of a tree node sits at offset 4.
    /// </summary>
    internal static unsafe std.TreeNodeTraits._Node** GetNodeParentPointer(std.TreeNodeTraits._Node* _Pnode)
    {
        return (std.TreeNodeTraits._Node**)((byte*)_Pnode + 4);
    }

    /// <summary>
    /// Frees a tree node with delete.
    /// </summary>
    internal static unsafe void DeallocateTreeNode(std.TreeNodeAllocator* allocator, std.TreeNodeTraits._Node* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Set nodes keep this flag at byte 20, just before the byte-21 flag.
    /// </summary>
    internal static unsafe sbyte* GetSetNodeColorFlag(std.SetNodeTraits._Node* _Pnode)
    {
        return (sbyte*)_Pnode + 20;
    }

    /// <summary>
    /// The parent link of a set node sits at offset 4.
    /// </summary>
    internal static unsafe std.SetNodeTraits._Node** GetSetNodeParentPointer(std.SetNodeTraits._Node* _Pnode)
    {
        return (std.SetNodeTraits._Node**)((byte*)_Pnode + 4);
    }

    /// <summary>
    /// Frees a set node with delete.
    /// </summary>
    internal static unsafe void DeallocateSetNode(std.SetNodeAllocator* allocator, std.SetNodeTraits._Node* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Map nodes keep this flag at byte 20.
    /// </summary>
    internal static unsafe sbyte* GetMapNodeColorFlag(std.MapNodeTraits._Node* _Pnode)
    {
        return (sbyte*)_Pnode + 20;
    }

    /// <summary>
    /// The parent link of a map node sits at offset 4.
    /// </summary>
    internal static unsafe std.MapNodeTraits._Node** GetMapNodeParentPointer(std.MapNodeTraits._Node* _Pnode)
    {
        return (std.MapNodeTraits._Node**)((byte*)_Pnode + 4);
    }

    /// <summary>
    /// Allocates two bytes per character (_Count &lt;&lt; 1) through memutil_malloc, passing a
    /// fixed tag value.
    /// </summary>
    internal static unsafe char* AllocateChars(Bentley.Memory.NativeBuffer* allocator, uint _Count)
    {
        return (char*)memutil_malloc(_Count << 1, 1299005804);
    }

    /// <summary>
    /// Frees with memutil_free and ignores the count.
    /// </summary>
    internal static unsafe void FreeMemoryBlock(Bentley.Memory.IntAllocator* allocator, Bentley.NativeInt* _Ptr, uint count)
    {
        memutil_free((void*)_Ptr);
    }

    /// <summary>
    /// Frees a map node with delete.
    /// </summary>
    internal static unsafe void DeallocateMapNode(std.MapNodeAllocator* allocator, std.MapNodeTraits._Node* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Same walk as FreeSetTree for tree nodes, using byte 17 as the stop test. It recurses on the
    /// right child, iterates down the left, and deletes each visited node.
    /// </summary>
    internal static unsafe void FreeTreeNodes(std.NativeTree* tree, std.TreeNodeTraits._Node* _Rootnode)
    {
        std.TreeNodeTraits._Node* node = _Rootnode;
        if (0 == *((sbyte*)_Rootnode + 17))
        {
            do
            {
                FreeTreeNodes(tree, (std.TreeNodeTraits._Node*)(*(int*)((byte*)node + 8)));
                // Reads the left link before the delete that follows frees this node.
                node = (std.TreeNodeTraits._Node*)(*(int*)node);
                delete((void*)_Rootnode);
                _Rootnode = node;
            }
            while (0 == *((sbyte*)node + 17));
        }
    }

    /// <summary>
    /// Forwards directly to WideStringConcat with the same arguments.
    /// </summary>
    internal static unsafe char* MoveCharRange(char* _First1, uint _Size, char* _First2, uint _Count)
    {
        return WideStringConcat(_First1, _Size, _First2, _Count);
    }

    /// <summary>
    /// Copies [_First, _Last) into raw storage at _Ptr, passing the vector as the allocator
    /// context.
    /// </summary>
    internal static unsafe Bentley.WString* UninitializedCopyWStrings(std.NativeValueHolder* vector, std.WStringIterator _First, std.WStringIterator _Last, Bentley.WString* _Ptr)
    {
        return CopyWStringRangeUninitialized(_First, _Last, _Ptr, (std.NativeSlot*)vector);
    }

    /// <summary>
    /// Exchanges two single bytes through a temporary.
    /// </summary>
    internal static unsafe void SwapBytes(sbyte* _Left, sbyte* _Right)
    {
        sbyte saved = *_Left;
        *_Left = *_Right;
        *_Right = saved;
    }

    /// <summary>
    /// Builds a bidirectional tag and passes it with the range and the _Off pointer to
    /// CountSetIteratorDistance.
    /// </summary>
    internal static unsafe void MoveSetIteratorRange(std.NativeSet.iterator _First, std.NativeSet.iterator _Last, uint* _Off)
    {
        std.bidirectional_iterator_tag category = default(std.bidirectional_iterator_tag);
        CountSetIteratorDistance(_First, _Last, _Off, category);
    }

    /// <summary>
    /// Forwards its arguments unchanged to WideStringSearch.
    /// </summary>
    internal static unsafe char* CopyCharRange(char* _First1, uint _Size, char* _First2, uint _Count)
    {
        return WideStringSearch(_First1, _Size, _First2, _Count);
    }

    /// <summary>
    /// Copies ints from [_First, _Last) into raw storage at _Ptr.
    /// </summary>
    internal static unsafe Bentley.NativeInt* UninitializedCopyInts(std.IntVector* vector, Bentley.NativeInt* _First, Bentley.NativeInt* _Last, Bentley.NativeInt* _Ptr)
    {
        return CopyIntsUninitialized(_First, _Last, _Ptr, (Bentley.Memory.IntAllocator*)vector);
    }

    /// <summary>
    /// Clears each 28-byte WString in [_First, _Last). The storage itself is not freed here.
    /// </summary>
    internal static unsafe void DestroyWStringRange(Bentley.WString* _First, Bentley.WString* _Last, std.NativeSlot* _Al)
    {
        Bentley.WString* current = _First;
        if (_First != _Last)
        {
            do
            {
                ClearWString(current);
                current = (Bentley.WString*)((byte*)current + 28);
            }
            while (current != _Last);
        }
    }

    /// <summary>
    /// Moves [_First, _Last) into raw storage at _Ptr through MoveWStringsUninitialized.
    /// </summary>
    internal static unsafe Bentley.WString* UninitializedMoveWStrings(std.NativeValueHolder* vector, Bentley.WString* _First, Bentley.WString* _Last, Bentley.WString* _Ptr)
    {
        return MoveWStringsUninitialized(_First, _Last, _Ptr, (std.NativeSlot*)vector);
    }

    /// <summary>
    /// Clears each 60-byte element in [_First, _Last) with ClearExpressionInfo.
    /// </summary>
    internal static unsafe void DestroyExpressionRange(NativeExpressionInfo* _First, NativeExpressionInfo* _Last, std.NativeMarker* _Al)
    {
        NativeExpressionInfo* current = _First;
        if (_First != _Last)
        {
            do
            {
                ClearExpressionInfo(current);
                current = (NativeExpressionInfo*)((byte*)current + 60);
            }
            while (current != _Last);
        }
    }

    /// <summary>
    /// Copies expression elements into raw storage at _Ptr.
    /// </summary>
    internal static unsafe NativeExpressionInfo* UninitializedCopyExpressions(std.ExpressionVector* vector, NativeExpressionInfo* _First, NativeExpressionInfo* _Last, NativeExpressionInfo* _Ptr)
    {
        return CopyExpressionsUninitialized(_First, _Last, _Ptr, (std.NativeMarker*)vector);
    }

    /// <summary>
    /// Calls DestroyInt on each 4-byte element in the range.
    /// </summary>
    internal static unsafe void DestroyIntRange(Bentley.NativeInt* _First, Bentley.NativeInt* _Last, Bentley.Memory.IntAllocator* _Al)
    {
        Bentley.NativeInt* current = _First;
        if (_First != _Last)
        {
            do
            {
                DestroyInt(current);
                current = (Bentley.NativeInt*)((byte*)current + 4);
            }
            while (current != _Last);
        }
    }

    /// <summary>
    /// Assigns _Val to every int in [_First, _Last). An empty range does nothing.
    /// </summary>
    internal static unsafe void FillIntRange(Bentley.NativeInt* _First, Bentley.NativeInt* _Last, Bentley.NativeInt* _Val)
    {
        if (_First != _Last)
        {
            do
            {
                AssignInt(_First, _Val);
                _First = (Bentley.NativeInt*)((byte*)_First + 4);
            }
            while (_First != _Last);
        }
    }

    /// <summary>
    /// Copies _Val into every 28-byte WString in the range.
    /// </summary>
    internal static unsafe void FillWStringRange(Bentley.WString* _First, Bentley.WString* _Last, Bentley.WString* _Val)
    {
        if (_First != _Last)
        {
            do
            {
                CopyWString(_First, _Val);
                _First = (Bentley.WString*)((byte*)_First + 28);
            }
            while (_First != _Last);
        }
    }

    /// <summary>
    /// Assigns _Val to every 60-byte element in the range through AssignExpressionInfo.
    /// </summary>
    internal static unsafe void FillExpressionRange(NativeExpressionInfo* _First, NativeExpressionInfo* _Last, NativeExpressionInfo* _Val)
    {
        if (_First != _Last)
        {
            do
            {
                AssignExpressionInfo(_First, _Val);
                _First = (NativeExpressionInfo*)((byte*)_First + 60);
            }
            while (_First != _Last);
        }
    }

    /// <summary>
    /// Copies the three parts of a 60-byte element in turn: a WideString at offset 0, a WString at
    /// offset 28, and one byte at offset 56. uint.MaxValue makes the first copy take the whole
    /// source string.
    /// </summary>
    internal static unsafe NativeExpressionInfo* AssignExpressionInfo(NativeExpressionInfo* target, NativeExpressionInfo* source)
    {
        AssignStringSubstring((std.WideString*)target, (std.WideString*)source, 0u, uint.MaxValue);
        CopyWString((Bentley.WString*)((byte*)target + 28), (Bentley.WString*)((byte*)source + 28));
        *((byte*)target + 56) = *((byte*)source + 56);
        return target;
    }

    /// <summary>
    /// Initialises one int in place from _Val. A null _Ptr does nothing. If InitInt throws,
    /// constructed stays false and the finally block hands the slot to delete.
    /// </summary>
    internal static unsafe void ConstructInt(Bentley.Memory.IntAllocator* allocator, Bentley.NativeInt* _Ptr, Bentley.NativeInt* _Val)
    {
        Bentley.NativeInt* target = _Ptr;
        bool constructed = false;
        try
        {
            if (_Ptr == null)
            {
                constructed = true;
                return;
            }
            InitInt(_Ptr, _Val);
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)target, (void*)_Ptr);
            }
        }
    }

    /// <summary>
    /// Copies from the end toward the start, so a destination that overlaps the source at a higher
    /// address is not overwritten before it is read. Returns the new start. For example, 3 ints
    /// ending at D give D - 12 bytes.
    /// </summary>
    internal static unsafe Bentley.NativeInt* MoveIntsBackward(Bentley.NativeInt* _First, Bentley.NativeInt* _Last, Bentley.NativeInt* _Dest, std.random_access_iterator_tag iteratorCategory, std._Nonscalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag rangeCategory)
    {
        if (_First != _Last)
        {
            do
            {
                _Last = (Bentley.NativeInt*)((byte*)_Last - 4);
                _Dest = (Bentley.NativeInt*)((byte*)_Dest - 4);
                AssignInt(_Dest, _Last);
            }
            while (_Last != _First);
        }
        return _Dest;
    }

    /// <summary>
    /// Backward copy of 28-byte WStrings. It returns the lowest destination address written.
    /// </summary>
    internal static unsafe Bentley.WString* MoveWStringsBackward(Bentley.WString* _First, Bentley.WString* _Last, Bentley.WString* _Dest, std.random_access_iterator_tag iteratorCategory, std._Nonscalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag rangeCategory)
    {
        if (_First != _Last)
        {
            do
            {
                _Last = (Bentley.WString*)((byte*)_Last - 28);
                _Dest = (Bentley.WString*)((byte*)_Dest - 28);
                CopyWString(_Dest, _Last);
            }
            while (_Last != _First);
        }
        return _Dest;
    }

    /// <summary>
    /// Backward copy of 60-byte expression elements through AssignExpressionInfo.
    /// </summary>
    internal static unsafe NativeExpressionInfo* MoveExpressionsBackward(NativeExpressionInfo* _First, NativeExpressionInfo* _Last, NativeExpressionInfo* _Dest, std.random_access_iterator_tag iteratorCategory, std._Nonscalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag rangeCategory)
    {
        if (_First != _Last)
        {
            do
            {
                _Last = (NativeExpressionInfo*)((byte*)_Last - 60);
                _Dest = (NativeExpressionInfo*)((byte*)_Dest - 60);
                AssignExpressionInfo(_Dest, _Last);
            }
            while (_Last != _First);
        }
        return _Dest;
    }

    /// <summary>
    /// Initialises one WString in place from _Val. A null target is skipped. If InitWString throws,
    /// the finally block passes the slot to delete.
    /// </summary>
    internal static unsafe void ConstructWString(Bentley.WString* _Ptr, Bentley.WString* _Val)
    {
        Bentley.WString* target;
        void* place = _Ptr;
        target = _Ptr;
        bool constructed = false;
        try
        {
            if (_Ptr == null)
            {
                constructed = true;
                return;
            }
            InitWString(_Ptr, _Val);
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)target, place);
            }
        }
    }

    /// <summary>
    /// Initialises one expression element in place. The rules match ConstructWString: null is
    /// skipped, and the slot goes to delete if initialisation throws.
    /// </summary>
    internal static unsafe void ConstructExpression(NativeExpressionInfo* _Ptr, NativeExpressionInfo* _Val)
    {
        NativeExpressionInfo* target;
        void* place = _Ptr;
        target = _Ptr;
        bool constructed = false;
        try
        {
            if (_Ptr == null)
            {
                constructed = true;
                return;
            }
            InitExpressionInfo(_Ptr, _Val);
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)target, place);
            }
        }
    }

    /// <summary>
    /// Returns true when the two iterators hold different 32-bit element pointers.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AreEqualBoIterators(std.WStringIterator* left, std.WStringIterator* _Right)
    {
        return *(int*)left != *(int*)_Right;
    }

    /// <summary>
    /// True when the double at offset 0 differs from exactly 1.0. Any tiny rounding difference also
    /// counts as scaled.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool HasScaleFactor(Bentley.Markup.TemplateTransformInfo* info)
    {
        int hasScale;
        if (*(double*)info != 1.0)
        {
            hasScale = 1;
        }
        else
        {
            hasScale = 0;
        }
        return hasScale != 0;
    }

    /// <summary>
    /// Takes x from offset 16 and y from offset 24, fixes z at 0, and returns the offset vector
    /// that was passed in.
    /// </summary>
    internal static unsafe _dVec3d* GetTransformOffset(Bentley.Markup.TemplateTransformInfo* info, _dVec3d* offset)
    {
        Vec3dSetXYZ(offset, *(double*)((byte*)info + 16), *(double*)((byte*)info + 24), 0.0);
        return offset;
    }

    /// <summary>
    /// Passes the 32-bit values at offsets 32, 36 and 40 of the info to mdlElmdscr_copy.
    /// </summary>
    internal static unsafe void CopyElementDescrFromTransform(Bentley.Markup.TemplateTransformInfo* info, msElementDescr** descr)
    {
        mdlElmdscr_copy(descr, *(int*)((byte*)info + 32), *(int*)((byte*)info + 36), *(int*)((byte*)info + 40));
    }

    /// <summary>
    /// The XAttribute handle is embedded at offset 12 of the iterator and is released in place.
    /// </summary>
    internal static unsafe void ReleaseXAttributeIter(Bentley.Ustn.Element.ElemHandle.XAttributeIter* iterator)
    {
        XAttributeIter* handle = (XAttributeIter*)((byte*)iterator + 12);
        FreeXAttributeHandle((Bentley.Ustn.Element.XAttributeHandle*)handle);
    }

    /// <summary>
    /// Sets the defaults first: flag 0 and a 64-bit value of -1. A null ref keeps both. A ref with
    /// no reference file sets the flag to 1. Otherwise the 64-bit value at offset 408 of the
    /// reference file is copied in.
    /// </summary>
    internal static unsafe void InitializeUpdateItem(Bentley.Markup.UpdateSequenceItem* item, Bentley.Ustn.DgnModelRef* @ref)
    {
        *(sbyte*)item = 0;
        *(long*)((byte*)item + 8) = -1L;
        if (@ref != null)
        {
            referenceFile* refFile = DgnModelRefGetReferenceFile(@ref);
            if (refFile == null)
            {
                *(sbyte*)item = 1;
            }
            else
            {
                *(long*)((byte*)item + 8) = *(long*)((byte*)refFile + 408);
            }
        }
    }

    /// <summary>
    /// Releases the list through its base-list routine.
    /// </summary>
    internal static unsafe void ReleaseExpressionList(std.ExpressionList* list)
    {
        ReleaseExpressionListBase((std.ExpressionListBase*)list);
    }

    /// <summary>
    /// Passes the point at offset 16 and the point at offset 0 of the range to Vec2dFromPoints,
    /// then returns size.
    /// </summary>
    internal static unsafe _dVec2d* GetRangeSize(_dVec2d* size, _dRange2d* range)
    {
        Vec2dFromPoints(size, (_dPoint2d*)((byte*)range + 16), (_dPoint2d*)range);
        return size;
    }

    /// <summary>
    /// A zero y component returns 0 instead of dividing. For example, a size of (4, 2) gives 2.0
    /// and (4, 0) gives 0.0.
    /// </summary>
    internal static unsafe double GetAspectRatio(_dVec2d* size)
    {
        if (*(double*)((byte*)size + 8) == 0.0)
        {
            return 0.0;
        }
        return *(double*)size / *(double*)((byte*)size + 8);
    }

    /// <summary>
    /// Frees the copy context held at offset 40 only when it is nonzero, then zeroes the slot. A
    /// second call therefore does nothing.
    /// </summary>
    internal static unsafe void ReleaseCopyContext(Bentley.Markup.TemplateTransformInfo* info)
    {
        Bentley.Markup.TemplateTransformInfo* contextSlot = (Bentley.Markup.TemplateTransformInfo*)((byte*)info + 40);
        if (0 != *(int*)contextSlot)
        {
            mdlCopyContext_free((copyContext**)contextSlot);
            *(int*)contextSlot = 0;
        }
    }

    /// <summary>
    /// Forwards to ReleaseElementDescrBuffer.
    /// </summary>
    internal static unsafe void ReleaseElementDescrVector(std.ElementDescrVector* vector)
    {
        ReleaseElementDescrBuffer(vector);
    }

    /// <summary>
    /// The elements are 4-byte pointers, so the span between offsets 4 and 8 is shifted right by 2.
    /// </summary>
    internal static unsafe uint GetElementDescrVectorSize(std.ElementDescrVector* vector)
    {
        uint first = *(uint*)((byte*)vector + 4);
        int count;
        if (first == 0u)
        {
            count = 0;
        }
        else
        {
            count = (*(int*)((byte*)vector + 8) - (int)first) >> 2;
        }
        return (uint)count;
    }

    /// <summary>
    /// Releases the list's items by treating it as an UpdateSequenceVector.
    /// </summary>
    internal static unsafe void ReleaseElementDescrList(std.ElementDescrList* list)
    {
        ReleaseItems((std.UpdateSequenceVector*)list);
    }

    /// <summary>
    /// Initialises the list's base with InitExpressionListBase and returns the same pointer.
    /// Nothing is copied from another list.
    /// </summary>
    internal static unsafe std.ExpressionList* CopyExpressionList(std.ExpressionList* list)
    {
        InitExpressionListBase((std.ExpressionListBase*)list);
        return list;
    }

    /// <summary>
    /// Returns true when the two const iterators hold different node pointers.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AreEqualExConstIterators(std.ExpressionListBase.const_iterator* left, std.ExpressionListBase.const_iterator* _Right)
    {
        return *(int*)left != *(int*)_Right;
    }

    /// <summary>
    /// Returns true when the two positions hold different 32-bit values.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AreEqualEs(std.ElementDescrPosition* left, std.ElementDescrPosition* _Right)
    {
        return *(int*)left != *(int*)_Right;
    }

    /// <summary>
    /// Returns true when the two cursors hold different 32-bit values.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AreEqualEz(std.ElementDescrCursor* left, std.ElementDescrCursor* _Right)
    {
        return *(int*)left != *(int*)_Right;
    }

    /// <summary>
    /// Compares the two 64-bit values as unsigned, so for example 0xFFFFFFFFFFFFFFFF is greater
    /// than 1.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsLessThanUint64(std.UInt64Less* comparer, ulong* _Left, ulong* _Right)
    {
        int isLess;
        if (*_Left < *_Right)
        {
            isLess = 1;
        }
        else
        {
            isLess = 0;
        }
        return isLess != 0;
    }

    /// <summary>
    /// Capacity in 4-byte pointer slots, measured up to the end pointer at offset 12.
    /// </summary>
    internal static unsafe uint GetElementDescrVectorCapacity(std.ElementDescrVector* vector)
    {
        uint first = *(uint*)((byte*)vector + 4);
        int count;
        if (first == 0u)
        {
            count = 0;
        }
        else
        {
            count = (*(int*)((byte*)vector + 12) - (int)first) >> 2;
        }
        return (uint)count;
    }

    /// <summary>
    /// Zeroes the three pointers first, returns false for zero, and calls
    /// ThrowElementDescrVectorTooLong above 1073741823. Otherwise it allocates _Capacity pointers
    /// with first equal to last, meaning the vector starts empty.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ReserveElementDescrVector(std.ElementDescrVector* vector, uint _Capacity)
    {
        *(int*)((byte*)vector + 4) = 0;
        *(int*)((byte*)vector + 8) = 0;
        *(int*)((byte*)vector + 12) = 0;
        if (_Capacity == 0u)
        {
            return false;
        }
        if (_Capacity > 1073741823u)
        {
            ThrowElementDescrVectorTooLong();
        }
        msElementDescr** storage = AllocateElementDescrs(_Capacity, 0);
        *(int*)((byte*)vector + 4) = (int)storage;
        *(int*)((byte*)vector + 8) = (int)storage;
        *(int*)((byte*)vector + 12) = (int)((byte*)storage + _Capacity * 4u);
        return true;
    }

    /// <summary>
    /// Only the pointer buffer is deleted. The element descriptors it points to are not freed here.
    /// All three pointers are zeroed, so a repeat call deletes nothing.
    /// </summary>
    internal static unsafe void ReleaseElementDescrBuffer(std.ElementDescrVector* vector)
    {
        uint first = *(uint*)((byte*)vector + 4);
        if (first != 0u)
        {
            delete((void*)first);
        }
        *(int*)((byte*)vector + 4) = 0;
        *(int*)((byte*)vector + 8) = 0;
        *(int*)((byte*)vector + 12) = 0;
    }

    /// <summary>
    /// Writes _Val into _Count pointer slots and returns _Ptr + _Count × 4 bytes.
    /// </summary>
    internal static unsafe msElementDescr** UninitializedFillElementDescrs(std.ElementDescrVector* vector, msElementDescr** _Ptr, uint _Count, msElementDescr** _Val)
    {
        FillDescrPointersCount(_Ptr, _Count, _Val);
        return (msElementDescr**)((byte*)_Ptr + _Count * 4u);
    }

    /// <summary>
    /// The elements here are 16 bytes wide. For example, a 48-byte span between offsets 4 and 8,
    /// shifted right by 4, gives 3.
    /// </summary>
    internal static unsafe uint GetElementDescrListSize(std.ElementDescrList* list)
    {
        uint first = *(uint*)((byte*)list + 4);
        int count;
        if (first == 0u)
        {
            count = 0;
        }
        else
        {
            count = (*(int*)((byte*)list + 8) - (int)first) >> 4;
        }
        return (uint)count;
    }

}
