// The module functions of the add-in's own native half that the decompiled ones call (the decompiler gave most
// of them letters), in the 32-bit layouts those functions use; the DWG toolkit's and the host's calls come from
// the stand-in module this one derives from (stubs/Bentley.RealDwg over stubs/Bentley.Ustn).
using System;
using System.Runtime.InteropServices;

internal unsafe partial class AllModuleFunctions : Bentley.RealDwg.RealDwgNativeModule
{
    /// <summary>The xdata control strings that open and close a group (group code 1002).</summary>
    internal static readonly char* wg = (char*)Marshal.StringToHGlobalUni("{");
    internal static readonly char* wf = (char*)Marshal.StringToHGlobalUni("}");

    // ---- the export adapters (their byte at offset 4 tells whether their extension set is registered)
    static m* s_adapterD;
    static n* s_adapterE;
    static o* s_adapterF;
    static q* s_adapterG;
    static r* s_adapterH;
    static u* s_adapterI;
    static w* s_adapterJ;
    static x* s_adapterK;
    static y* s_adapterL;
    static z* s_adapterM;
    static aa* s_adapterN;
    static ab* s_adapterO;
    static ac* s_adapterP;
    static ad* s_adapterQ;

    /// <summary>A zeroed adapter block: its extension set not yet registered (that happens on the first export it serves).</summary>
    static void* NewAdapter() { return NewBlock(8u); }

    static void* NewBlock(uint size)
    {
        byte* block = (byte*)@new(size);
        for (uint i = 0u; i < size; i++)
            block[i] = 0;
        return block;
    }

    internal static void RegisterAdapterD() { if (s_adapterD == null) s_adapterD = (m*)NewAdapter(); }
    internal static void RegisterAdapterE() { if (s_adapterE == null) s_adapterE = (n*)NewAdapter(); }
    internal static void RegisterAdapterF() { if (s_adapterF == null) s_adapterF = (o*)NewAdapter(); }
    internal static void RegisterAdapterG() { if (s_adapterG == null) s_adapterG = (q*)NewAdapter(); }
    internal static void RegisterAdapterH() { if (s_adapterH == null) s_adapterH = (r*)NewAdapter(); }
    internal static void RegisterAdapterI() { if (s_adapterI == null) s_adapterI = (u*)NewAdapter(); }
    internal static void RegisterAdapterJ() { if (s_adapterJ == null) s_adapterJ = (w*)NewAdapter(); }
    internal static void RegisterAdapterK() { if (s_adapterK == null) s_adapterK = (x*)NewAdapter(); }
    internal static void RegisterAdapterL() { if (s_adapterL == null) s_adapterL = (y*)NewAdapter(); }
    internal static void RegisterAdapterM() { if (s_adapterM == null) s_adapterM = (z*)NewAdapter(); }
    internal static void RegisterAdapterN() { if (s_adapterN == null) s_adapterN = (aa*)NewAdapter(); }
    internal static void RegisterAdapterO() { if (s_adapterO == null) s_adapterO = (ab*)NewAdapter(); }
    internal static void RegisterAdapterP() { if (s_adapterP == null) s_adapterP = (ac*)NewAdapter(); }
    internal static void RegisterAdapterQ() { if (s_adapterQ == null) s_adapterQ = (ad*)NewAdapter(); }

    /// <summary>The destructor of an export extension's base: it holds nothing of its own.</summary>
    internal static void yu(Bentley.Civil.Export.CivilExtensionBase* p) { }

    // ---- errors of the standard library
    internal static void ThrowOutOfRange() { throw new ArgumentOutOfRangeException(null, "invalid string position"); }
    internal static void ThrowLengthError() { throw new InvalidOperationException("string too long"); }

    /// <summary>The message of a narrow std::string (inline at 4 while its capacity at 24 is below 16).</summary>
    internal static sbyte* GetExceptionWhat(std.d* p)
    {
        return 16u <= *(uint*)((nint)p + 24) ? (sbyte*)*(int*)((nint)p + 4) : (sbyte*)((nint)p + 4);
    }

    // ---- wide strings
    internal static uint GetWideLength(char* s)
    {
        uint length = 0u;
        while (s[length] != '\0')
            length++;
        return length;
    }

    /// <summary>Copies count characters into the destination of size characters (overlap-safe); returns the destination.</summary>
    internal static char* NativeCopyChars(char* destination, uint size, char* source, uint count)
    {
        Buffer.MemoryCopy(source, destination, (long)size * 2, (long)count * 2);
        return destination;
    }

    internal static char* NativeMoveChars(char* destination, uint size, char* source, uint count)
    {
        return NativeCopyChars(destination, size, source, count);
    }

    /// <summary>Sets the length at offset 20 and terminates the characters there.</summary>
    internal static void aju(std.WStringBuffer* p, uint newSize)
    {
        *(uint*)((nint)p + 20) = newSize;
        GetStringData(p)[newSize] = '\0';
    }

    /// <summary>Moves the characters to heap storage for newSize characters, keeping the first oldLength.</summary>
    internal static void ajq(std.WStringBuffer* p, uint newSize, uint oldLength)
    {
        uint capacity = newSize | 7u;
        char* data = AllocateStringBuffer(null, capacity + 1u);
        if (0u < oldLength)
            NativeCopyChars(data, capacity + 1u, GetStringData(p), oldLength);
        ResetStringBuffer(p, true, 0u);
        *(int*)((nint)p + 4) = (int)data;
        *(uint*)((nint)p + 24) = capacity;
        aju(p, oldLength);
    }

    internal static std.WStringBuffer* ajo(std.WStringBuffer* p, char* ptr, uint count)
    {
        if (IsPointerInBuffer(p, ptr))
            return AssignString(p, p, (uint)(ptr - GetStringData(p)), count);
        if (ReserveStringBuffer(p, count, true))
        {
            NativeCopyChars(GetStringData(p), *(uint*)((nint)p + 24), ptr, count);
            aju(p, count);
        }
        return p;
    }

    // ---- the extension table's tree (node: left 0, parent 4, right 8, value 12, nil flag 21; head at 4 of the tree)
    static std.af._Node* Link(std.af._Node* node, int offset) { return (std.af._Node*)*(int*)((nint)node + offset); }
    static bool IsNil(std.af._Node* node) { return *(sbyte*)((nint)node + 21) != 0; }

    /// <summary>Constructs an empty tree: a head node linked to itself, size 0.</summary>
    internal static void aan(std.StdTree* p)
    {
        std.af._Node* head = (std.af._Node*)NewBlock((uint)sizeof(std.af._Node));
        *(int*)head = *(int*)((nint)head + 4) = *(int*)((nint)head + 8) = (int)head;
        *(sbyte*)((nint)head + 20) = 1;
        *(sbyte*)((nint)head + 21) = 1;
        *(int*)((nint)p + 4) = (int)head;
        *(int*)((nint)p + 8) = 0;
    }

    /// <summary>Destroys every node of the tree and its head.</summary>
    internal static void aaf(std.StdTree* p)
    {
        std.af._Node* head = (std.af._Node*)*(int*)((nint)p + 4);
        DestroyNodeTree(p, Link(head, 4));
        delete((void*)head);
        *(int*)((nint)p + 4) = 0;
        *(int*)((nint)p + 8) = 0;
    }

    /// <summary>Steps the iterator to the next node in order.</summary>
    internal static void IterateConstIterator(std.StdTree.const_iterator* p)
    {
        std.af._Node* node = (std.af._Node*)*(int*)p;
        if (IsNil(node))
            return;
        if (!IsNil(Link(node, 8)))
        {
            node = Link(node, 8);
            while (!IsNil(Link(node, 0)))
                node = Link(node, 0);
        }
        else
        {
            std.af._Node* parent;
            while (!IsNil(parent = Link(node, 4)) && node == Link(parent, 8))
                node = parent;
            node = parent;
        }
        *(int*)p = (int)node;
    }

    /// <summary>Steps the iterator to the previous node in order; from the end (the head) to the last node.</summary>
    internal static void aap(std.StdTree.const_iterator* p)
    {
        std.af._Node* node = (std.af._Node*)*(int*)p;
        if (IsNil(node))
            node = Link(node, 8);
        else if (!IsNil(Link(node, 0)))
        {
            node = Link(node, 0);
            while (!IsNil(Link(node, 8)))
                node = Link(node, 8);
        }
        else
        {
            std.af._Node* parent;
            while (!IsNil(parent = Link(node, 4)) && node == Link(parent, 0))
                node = parent;
            if (!IsNil(node))
                node = parent;
        }
        *(int*)p = (int)node;
    }

    // ---- toolkit objects
    /// <summary>Whether the object is of the runtime class.</summary>
    internal static bool aiu(AcRxObject* inPtr, AcRxClass* desc) { return inPtr->isA == desc; }

    /// <summary>Releases the element handle's hold on its element (offset 0).</summary>
    internal static void aiw(Bentley.Ustn.Element.ElemHandle* p) { *(int*)p = 0; }

    internal static resbuf* CreateOpenGroup()
    {
        resbuf* result = acutNewRb(1002);
        acutUpdString(wg, (char**)((nint)result + 8));
        return result;
    }

    internal static resbuf* CreateCloseGroup()
    {
        resbuf* result = acutNewRb(1002);
        acutUpdString(wf, (char**)((nint)result + 8));
        return result;
    }

    /// <summary>Links the chain after the object's xdata; the object owns it from then on.</summary>
    internal static void Append(resbuf* chain, AcDbObject* acObject)
    {
        if (acObject->xData == null)
        {
            acObject->xData = chain;
            return;
        }
        *(int*)FindLastResBuf((Bentley.RealDwg.RealDwgResBuf*)acObject->xData) = (int)chain;
    }

    /// <summary>Strips the element handlers' XAttributes carried into the database's copy of the object: the stand-in toolkit's objects carry none.</summary>
    internal static void StripElementHandlerXAttr(AcDbObject* acObject, AcDbDatabase* database) { }
}

/// <summary>The name the add-in class calls the module functions by.</summary>
internal class Module1 : AllModuleFunctions
{
}
