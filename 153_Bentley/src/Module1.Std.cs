// The add-in's own instances of the native C++ standard library templates (std::wstring, std::vector, std::list,
// std::set/map trees of its decompiled half) that its other Module1 functions call: the 32-bit layouts those
// functions walk (string: data at 4, length at 20, capacity at 24; vectors: first at 4, last at 8, end at 12).
using System;
using Bentley.Markup;

internal partial class Module1
{
	// ---- errors of the standard library (out_of_range, length_error)
	internal static void ClearSession() { throw new ArgumentOutOfRangeException(null, "invalid string position"); }
	internal static void ResetSession() { throw new InvalidOperationException("string too long"); }
	internal static void ThrowWStringVectorTooLong() { throw new InvalidOperationException("vector<T> too long"); }
	internal static void ThrowExpressionVectorTooLong() { throw new InvalidOperationException("vector<T> too long"); }
	internal static void ThrowElementDescrVectorTooLong() { throw new InvalidOperationException("vector<T> too long"); }
	internal static void ThrowSequenceLengthError() { throw new InvalidOperationException("vector<T> too long"); }
	internal static void ThrowUserLengthError() { throw new InvalidOperationException("vector<T> too long"); }

	internal unsafe static void delete(uint p) { delete((void*)p); }

	// ---- wide strings
	internal unsafe static void SetStringLength(std.WideString* self, uint length)
	{
		*(uint*)((byte*)self + 20) = length;
		GetStringData(self)[length] = '\0';
	}

	internal unsafe static void SetStdWStringLength(std.WideString* self, uint length) { SetStringLength(self, length); }

	/// <summary>Copies count characters to the destination (of size characters); returns the destination.</summary>
	internal unsafe static char* WideStringConcat(char* destination, uint size, char* source, uint count)
	{
		Buffer.MemoryCopy(source, destination, (long)size * 2, (long)count * 2);
		return destination;
	}

	internal unsafe static char* WideStringSearch(char* first, uint size, char* source, uint count)
	{
		return WideStringConcat(first, size, source, count);
	}

	internal unsafe static int WideStringCompareN(char* a, char* b, uint count)
	{
		for (uint i = 0; i < count; i++)
			if (a[i] != b[i])
				return a[i] < b[i] ? -1 : 1;
		return 0;
	}

	/// <summary>Grows the string's storage to hold newSize characters, keeping its first oldLength ones.</summary>
	internal unsafe static void GrowString(std.WideString* self, uint newSize, uint oldLength)
	{
		uint capacity = newSize | 7u;
		char* data = (char*)memutil_malloc((capacity + 1) * 2, 1299005804);
		if (oldLength > 0u)
			Buffer.MemoryCopy(GetStringData(self), data, (long)(capacity + 1) * 2, (long)oldLength * 2);
		ShrinkStringStorage(self, true, 0u);
		*(int*)((byte*)self + 4) = (int)data;
		*(uint*)((byte*)self + 24) = capacity;
		SetStringLength(self, oldLength);
	}

	internal unsafe static std.WideString* AppendChars(std.WideString* self, char* ptr, uint count)
	{
		if (IsPointerInStringBuffer(self, ptr))
		{
			std.WideString* source = self;
			return AppendStringSubstring(self, source, (uint)(ptr - GetStringData(self)), count);
		}
		uint length = *(uint*)((byte*)self + 20);
		if (count > 0u && ReserveString(self, length + count, false))
		{
			WideStringConcat(GetStringData(self) + length, *(uint*)((byte*)self + 24) - length, ptr, count);
			SetStringLength(self, length + count);
		}
		return self;
	}

	internal unsafe static std.WideString* AssignStdWStringChars(std.WideString* self, char* ptr, uint count)
	{
		if (ReserveString(self, count, true))
		{
			WideStringConcat(GetStringData(self), *(uint*)((byte*)self + 24), ptr, count);
			SetStringLength(self, count);
		}
		return self;
	}

	internal unsafe static Bentley.WString* CopyWStringRangeUninitialized(std.WStringIterator first, std.WStringIterator last, Bentley.WString* destination, std.NativeSlot* allocator)
	{
		return CopyWStrings(*(Bentley.WString**)&first, *(Bentley.WString**)&last, destination);
	}

	// ---- element copies of the vectors
	static unsafe Bentley.WString* CopyWStrings(Bentley.WString* first, Bentley.WString* last, Bentley.WString* destination)
	{
		for (; first != last; first = (Bentley.WString*)((byte*)first + 28), destination = (Bentley.WString*)((byte*)destination + 28))
			ConstructWString(destination, first);
		return destination;
	}

	internal unsafe static Bentley.WString* MoveWStringsUninitialized(Bentley.WString* first, Bentley.WString* last, Bentley.WString* destination, std.NativeSlot* allocator)
	{
		return CopyWStrings(first, last, destination);
	}

	internal unsafe static void FillWStringsCount(Bentley.WString* ptr, uint count, Bentley.WString* value, std.NativeSlot* allocator)
	{
		for (uint i = 0; i < count; i++)
			ConstructWString((Bentley.WString*)((byte*)ptr + i * 28u), value);
	}

	internal unsafe static Bentley.WString* AllocateWStrings(uint count, int hint) { return (Bentley.WString*)@new(count * 28u); }
	internal unsafe static NativeExpressionInfo* AllocateExpressions(uint count, int hint) { return (NativeExpressionInfo*)@new(count * 60u); }
	internal unsafe static msElementDescr** AllocateElementDescrs(uint count, int hint) { return (msElementDescr**)@new(count * 4u); }
	internal unsafe static UpdateSequenceItem* AllocateSequenceItems(uint count, int hint) { return (UpdateSequenceItem*)@new(count * 16u); }
	internal unsafe static DocumentRepositoryUser** AllocateUserPointers(uint count, int hint) { return (DocumentRepositoryUser**)@new(count * 4u); }

	internal unsafe static void InitInt(Bentley.NativeInt* ptr, Bentley.NativeInt* value) { *(int*)ptr = *(int*)value; }
	internal unsafe static void AssignInt(Bentley.NativeInt* target, Bentley.NativeInt* value) { *(int*)target = *(int*)value; }
	internal unsafe static void DestroyInt(Bentley.NativeInt* ptr) { }

	internal unsafe static void FillIntsCount(Bentley.NativeInt* ptr, uint count, Bentley.NativeInt* value, Bentley.Memory.IntAllocator* allocator)
	{
		for (uint i = 0; i < count; i++)
			((int*)ptr)[i] = *(int*)value;
	}

	internal unsafe static Bentley.NativeInt* CopyIntsUninitialized(Bentley.NativeInt* first, Bentley.NativeInt* last, Bentley.NativeInt* destination, Bentley.Memory.IntAllocator* allocator)
	{
		long bytes = (byte*)last - (byte*)first;
		Buffer.MemoryCopy(first, destination, bytes, bytes);
		return (Bentley.NativeInt*)((byte*)destination + bytes);
	}

	internal unsafe static void InitExpressionInfo(NativeExpressionInfo* ptr, NativeExpressionInfo* value)
	{
		InitStdWString((std.WideString*)ptr);
		InitStdWString((std.WideString*)((byte*)ptr + 28));
		AssignExpressionInfo(ptr, value);
	}

	internal unsafe static void ClearExpressionInfo(NativeExpressionInfo* ptr)
	{
		ShrinkStringStorage((std.WideString*)ptr, true, 0u);
		ShrinkStringStorage((std.WideString*)((byte*)ptr + 28), true, 0u);
	}

	internal unsafe static void FillExpressionsCount(NativeExpressionInfo* ptr, uint count, NativeExpressionInfo* value, std.NativeMarker* allocator)
	{
		for (uint i = 0; i < count; i++)
			InitExpressionInfo((NativeExpressionInfo*)((byte*)ptr + i * 60u), value);
	}

	internal unsafe static NativeExpressionInfo* CopyExpressionsUninitialized(NativeExpressionInfo* first, NativeExpressionInfo* last, NativeExpressionInfo* destination, std.NativeMarker* allocator)
	{
		for (; first != last; first = (NativeExpressionInfo*)((byte*)first + 60), destination = (NativeExpressionInfo*)((byte*)destination + 60))
			InitExpressionInfo(destination, first);
		return destination;
	}

	internal unsafe static void FillSequenceItemsUninit(UpdateSequenceItem* ptr, uint count, UpdateSequenceItem* value, std.NativeToken* allocator)
	{
		for (uint i = 0; i < count; i++)
			Buffer.MemoryCopy(value, (byte*)ptr + i * 16u, 16, 16);
	}

	internal unsafe static UpdateSequenceItem* CopySequenceItemsUninit(std.SequenceConstIterator first, std.SequenceConstIterator last, UpdateSequenceItem* destination, std.NativeToken* allocator)
	{
		return MoveSequenceItemsUninit(*(UpdateSequenceItem**)&first, *(UpdateSequenceItem**)&last, destination, allocator);
	}

	internal unsafe static UpdateSequenceItem* MoveSequenceItemsUninit(UpdateSequenceItem* first, UpdateSequenceItem* last, UpdateSequenceItem* destination, std.NativeToken* allocator)
	{
		long bytes = (byte*)last - (byte*)first;
		Buffer.MemoryCopy(first, destination, bytes, bytes);
		return (UpdateSequenceItem*)((byte*)destination + bytes);
	}

	internal unsafe static msElementDescr** CopyDescrPointersUninit(msElementDescr** first, msElementDescr** last, msElementDescr** destination, std.NativeTag* allocator)
	{
		long bytes = (byte*)last - (byte*)first;
		Buffer.MemoryCopy(first, destination, bytes, bytes);
		return (msElementDescr**)((byte*)destination + bytes);
	}

	internal unsafe static DocumentRepositoryUser** CopyUsersToUninit(std.UserConstIterator first, std.UserConstIterator last, DocumentRepositoryUser** destination, std.NativePlaceholder* allocator)
	{
		return MoveUsersToUninit(*(DocumentRepositoryUser***)&first, *(DocumentRepositoryUser***)&last, destination, allocator);
	}

	internal unsafe static DocumentRepositoryUser** MoveUsersToUninit(DocumentRepositoryUser** first, DocumentRepositoryUser** last, DocumentRepositoryUser** destination, std.NativePlaceholder* allocator)
	{
		long bytes = (byte*)last - (byte*)first;
		Buffer.MemoryCopy(first, destination, bytes, bytes);
		return (DocumentRepositoryUser**)((byte*)destination + bytes);
	}

	internal unsafe static DocumentRepositoryUser** UninitMoveUserRange(std.UserConstIterator first, std.UserConstIterator last, DocumentRepositoryUser** destination, std.NativePlaceholder* allocator)
	{
		return CopyUsersToUninit(first, last, destination, allocator);
	}

	/// <summary>Rotates [first, last) so that mid comes first.</summary>
	internal unsafe static void RotateUserRange(std.UserConstIterator first, std.UserConstIterator mid, std.UserConstIterator last, int distance, int valueType)
	{
		int* f = *(int**)&first, m = *(int**)&mid, l = *(int**)&last;
		int n = (int)(l - f), k = (int)(m - f);
		int[] copy = new int[n];
		for (int i = 0; i < n; i++)
			copy[i] = f[(i + k) % n];
		for (int i = 0; i < n; i++)
			f[i] = copy[i];
	}

	// ---- iterators and trees
	internal unsafe static void IncrementTreeConstIterator(std.NativeTree.const_iterator* position)
	{
		std.TreeNodeTraits._Node* node = *(std.TreeNodeTraits._Node**)position;
		if (0 != *GetNodeColorFlag(node))
			return;
		std.TreeNodeTraits._Node* right = *GetNodeRightPointer(node);
		if (0 == *GetNodeColorFlag(right))
		{
			for (node = right; 0 == *GetNodeColorFlag(*GetNodeLeftPointer(node)); node = *GetNodeLeftPointer(node)) { }
		}
		else
		{
			std.TreeNodeTraits._Node* parent;
			while (0 == *GetNodeColorFlag(parent = *GetNodeParentPointer(node)) && node == *GetNodeRightPointer(parent))
				node = parent;
			node = parent;
		}
		*(int*)position = (int)node;
	}

	internal unsafe static void IncrementConstIterator(std.NodeTree.const_iterator* position)
	{
		IncrementTreeConstIterator((std.NativeTree.const_iterator*)position);
	}

	/// <summary>Adds the distance from first to last (counted node by node) to *offset.</summary>
	internal unsafe static void CountSetIteratorDistance(std.NativeSet.iterator first, std.NativeSet.iterator last, uint* offset, std.bidirectional_iterator_tag category)
	{
		for (; *(int*)&first != *(int*)&last; IncrementTreeConstIterator((std.NativeTree.const_iterator*)&first))
			++*offset;
	}

	internal unsafe static void ReleaseTree(std.NativeTree* tree)
	{
		std.TreeNodeTraits._Node* head = (std.TreeNodeTraits._Node*)(*(int*)((byte*)tree + 4));
		FreeTreeNodes(tree, *GetNodeParentPointer(head));
		delete((void*)head);
		*(int*)((byte*)tree + 4) = 0;
		*(int*)((byte*)tree + 8) = 0;
	}

	internal unsafe static void ReleaseSet(std.NativeSet* set)
	{
		std.SetNodeTraits._Node* head = (std.SetNodeTraits._Node*)(*(int*)((byte*)set + 4));
		FreeSetTree(set, *GetSetNodeParentPointer(head));
		delete((void*)head);
		*(int*)((byte*)set + 4) = 0;
		*(int*)((byte*)set + 8) = 0;
	}

	internal unsafe static void ReleaseMap(std.NativeMap* map)
	{
		std.MapNodeTraits._Node* head = (std.MapNodeTraits._Node*)(*(int*)((byte*)map + 4));
		FreeSetTree((std.NativeSet*)map, (std.SetNodeTraits._Node*)*GetMapNodeParentPointer(head));
		delete((void*)head);
		*(int*)((byte*)map + 4) = 0;
		*(int*)((byte*)map + 8) = 0;
	}

	// ---- the list of named expressions: a vector of 60-byte expression records
	internal unsafe static void InitExpressionListBase(std.ExpressionListBase* list)
	{
		*(int*)((byte*)list + 4) = 0;
		*(int*)((byte*)list + 8) = 0;
		*(int*)((byte*)list + 12) = 0;
	}

	internal unsafe static void ReleaseExpressionListBase(std.ExpressionListBase* list)
	{
		ReleaseExpressionVector((std.ExpressionVector*)list);
	}
}
