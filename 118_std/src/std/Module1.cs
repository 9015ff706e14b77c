/*
 * Wraps native memory in managed classes and adds two small identifier value types. Each wrapper
 * keeps a raw IntPtr, hands it to Module1 routines for every operation, and frees it through a
 * Dispose(bool) pattern in which the disposing and finalizing paths both end in ReleaseMemory. The
 * GC.KeepAlive call after each native call keeps the wrapper reachable until that call returns, so
 * a finalizer cannot free the block while it is in use. GID orders plain uint values, and GGID
 * orders (container, object) pairs of them. Testing expects Initialize first, then AssociateTable
 * for a table id, before SetFunctionInstance uses that id, and Cleanup at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Ixtador;
using Ixtador.Impl;

namespace std
{
    /// <summary>
    /// An opaque 64-byte native block. StructLayout Size fixes the struct at 64 bytes even though
    /// only one long is declared, so the remaining bytes are reserved space that managed code never
    /// touches. ResetState passes the block's address to Module1.bhy.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 64)]
    internal struct CppBlock64
    {
        [SpecialName]
        public unsafe static void ResetState(CppBlock64* block)
        {
            Module1.bhy(block);
        }

        /// <summary>
        /// This field only gives the struct content; its offset and meaning within the 64 bytes are
        /// not used anywhere in this code.
        /// </summary>
        private long data;
    }
}

namespace ixtador.mngsrv.impl
{
    public partial class Matrix : IMatrix, IDisposable
    {
        /// <summary>
        /// The native block is released on both paths. With disposing true the call goes through
        /// DisposeManaged, and with disposing false (the finalizer path) ReleaseMemory is called
        /// directly.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DisposeManaged();
                return;
            }
            ReleaseMemory();
        }

        public void Dispose()
        {
            // The block is already released here, so SuppressFinalize stops the finalizer from
            // running the release a second time.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void DisposeManaged()
        {
            ReleaseMemory();
        }

        private void ReleaseMemory()
        {
            // mem_ is passed by ref together with nFlags_, so Module1.bcl can read and overwrite
            // the stored pointer. Unlike DataTable, this method does not zero mem_ itself.
            Module1.bcl(ref mem_, nFlags_);
            // Keeps this instance alive until bcl has returned, so a finalizer cannot run
            // ReleaseMemory at the same time.
            GC.KeepAlive(this);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            // A null argument, or any object that is not a Matrix, gives false. Any other argument
            // is compared through the IMatrix overload of Equals.
            Matrix matrix = obj as Matrix;
            if (matrix == null)
            {
                return false;
            }
            return Equals((IMatrix)matrix);
        }

        public override int GetHashCode()
        {
            // Returns the object-identity hash from the base class; it is not computed from the
            // matrix contents.
            return base.GetHashCode();
        }

        public virtual IMatrix Clone()
        {
            // Builds a matrix with the same Rows and Columns, then lets Assign copy this matrix's
            // values into it. The copy owns its own native block.
            Matrix matrix = new Matrix(Rows, Columns);
            matrix.Assign(this);
            return matrix;
        }

        public virtual unsafe double this[int row, int column]
        {
            get
            {
                // Module1.GetMatrixElementPointer turns (row, column) into the address of one
                // double inside mem_. This indexer does no range check of its own before it
                // dereferences that address.
                double result = *Module1.GetMatrixElementPointer(ref mem_, row, column);
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                *Module1.GetMatrixElementPointer(ref mem_, row, column) = value;
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Returns the raw block without transferring ownership. The pointer is only valid until
        /// this matrix releases or re-wraps its memory.
        /// </summary>
        public virtual IntPtr Data()
        {
            return this.mem_;
        }

        public virtual void Wrap(IntPtr data)
        {
            // Releases the current block through the same bcl call that ReleaseMemory uses, then
            // adopts the caller's pointer. nFlags_ is left unchanged.
            Module1.bcl(ref mem_, nFlags_);
            IntPtr intPtr = data;
            this.mem_ = intPtr;
            GC.KeepAlive(this);
        }

        public virtual void Divide(double scalar)
        {
            // Divides by multiplying with the reciprocal. For example, Divide(4) becomes
            // Multiply(0.25), and Divide(0) becomes Multiply by positive infinity under IEEE
            // arithmetic.
            Multiply(1.0 / scalar);
        }

        public virtual void Subtract(double scalar)
        {
            // Subtract(3) becomes Add(-3), so all scalar offsets go through Add.
            Add(-scalar);
        }

        public virtual void Transpose()
        {
            // Transposes in place. mem_ is passed by ref, so bcm may replace the stored pointer.
            Module1.bcm(ref mem_, nFlags_);
            GC.KeepAlive(this);
        }

        public static IMatrix MakeEmptyMatrix()
        {
            return new Matrix();
        }

        public static IMatrix MakeMatrix(int rows, int columns)
        {
            return new Matrix(rows, columns);
        }

        public static unsafe IMatrix MakeWrapperMatrix(IntPtr mem)
        {
            // Reinterprets the caller's address as MatrixData* and hands it to the matching
            // constructor.
            return new Matrix((MatrixData*)mem.ToPointer());
        }

        private IntPtr mem_;

        /// <summary>
        /// Passed unchanged alongside mem_ to every bcl and bcm call.
        /// </summary>
        private int nFlags_;
    }
}

namespace ixtador.mngsrv.impl
{
    public sealed partial class DataParamType
    {
        /// <summary>
        /// Runs Module1's global initialization once, before the first access to any static member
        /// of this type.
        /// </summary>
        static DataParamType()
        {
            Module1.IxtadorVars_InitializeGlobals();
        }

        /// <summary>
        /// A private constructor, so callers cannot create instances of this type.
        /// </summary>
        private DataParamType()
        {
        }
    }
}

namespace NativeLayouts
{
    /// <summary>
    /// An opaque 8-byte native handle. ReleaseHandle passes the handle's address to Module1.btq.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct CppHandle8
    {
        [SpecialName]
        public unsafe static void ReleaseHandle(CppHandle8* handle)
        {
            Module1.btq(handle);
        }

        private long data;
    }
}

namespace ixtador.mngsrv.impl
{
    public sealed partial class DataTable : IDataTable, IDisposable
    {
        /// <summary>
        /// Both paths end in ReleaseMemory. The disposing path goes through DisposeManaged; the
        /// finalizer path calls it directly.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DisposeManaged();
                return;
            }
            ReleaseMemory();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void DisposeManaged()
        {
            ReleaseMemory();
        }

        private unsafe void ReleaseMemory()
        {
            // Only a non-zero pointer is converted by aze and freed by bpy. mem_ is then set to
            // zero, so a second Dispose or the finalizer skips the native free.
            if (!this.mem_.Equals(new IntPtr(0L)))
            {
                Module1.bpy(Module1.aze(this.mem_));
            }
            IntPtr intPtr = new IntPtr(0L);
            this.mem_ = intPtr;
            GC.KeepAlive(this);
        }

        private DataTable()
        {
        }

        public unsafe DataTable(uint keyParameter, uint[] @params, double[,] data)
        {
            // The column count of data must equal the number of parameters. For example, three
            // params with data[5,3] passes, while data[5,2] throws.
            if (@params.GetLength(0) != data.GetLength(1))
            {
                throw new ArgumentOutOfRangeException("params");
            }
            int length = data.GetLength(0);
            uint num2 = (uint) @params.GetLength(0);
            // A temporary native form of the parameter list. It is only needed while the table is
            // created and filled, and is freed by bpo below.
            std.NativeGrid* ptr = Module1.azf(@params);
            // Creates the native table from the key parameter, the parameter list and the row
            // count. The returned pointer becomes owned by this object.
            void* value = Module1.bqc(Module1.as_DataParamType(keyParameter), ptr, (uint)length);
            for (int i = 0; i < length; i++)
            {
                // Native rows are numbered from 1, so managed row i = 0 is written as row 1. With
                // data[5,3], rows 1 to 5 each receive three bqb calls.
                uint nRow = (uint) (i + 1);
                for (int j = 0; j < num2; j++)
                {
                    global::DataParamType paramType = Module1.as_DataParamType(@params[j]);
                    double num4 = data[i, j];
                    Module1.bqb(value, nRow, paramType, num4);
                }
            }
            // Frees the temporary parameter list once every value has been written. The table
            // itself stays alive in mem_.
            Module1.bpo(ptr);
            IntPtr intPtr = new IntPtr(value);
            this.mem_ = intPtr;
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Exposes the native table address so that Mesh and Testing can pass it, through
        /// Module1.aze, to native routines. Ownership stays with this DataTable.
        /// </summary>
        public IntPtr RawAddress()
        {
            return this.mem_;
        }

        private IntPtr mem_;
    }
}

namespace ixtador.mngsrv.impl
{
    public sealed class Mesh
    {
        /// <summary>
        /// Resolves the table's native pointer with aze and evaluates parameter param at point (x,
        /// y) through bpx. A null pointer throws InvalidOperationException before any native
        /// evaluation.
        /// </summary>
        public unsafe static double ComputeNodalValueAtXY(IDataTable table, double x, double y, uint param)
        {
            void* value = Module1.aze(table.RawAddress());
            double result;
            if (value == null)
            {
                throw new InvalidOperationException();
            }
            result = Module1.bpx(value, x, y, Module1.as_DataParamType(param));
            return result;
        }

        /// <summary>
        /// The three-dimensional counterpart of ComputeNodalValueAtXY. It uses bpw with an added z
        /// coordinate and the same null check.
        /// </summary>
        public unsafe static double ComputeNodalValueAtXYZ(IDataTable table, double x, double y, double z, uint param)
        {
            void* value = Module1.aze(table.RawAddress());
            double result;
            if (value == null)
            {
                throw new InvalidOperationException();
            }
            result = Module1.bpw(value, x, y, z, Module1.as_DataParamType(param));
            return result;
        }

        private Mesh()
        {
        }
    }
}

namespace ixtador.mngsrv.impl
{
    public sealed class Testing
    {
        public unsafe static void Initialize()
        {
            // bpv runs before bpl; callers must call Initialize before AssociateTable or
            // SetFunctionInstance.
            Module1.bpv();
            Module1.bpl();
        }

        public unsafe static void AssociateTable(uint tableId, IDataTable table)
        {
            // Links the native form of tableId (from azd) to the table's native pointer (from
            // aze). After this, SetFunctionInstance accepts the id.
            Module1.bpu(Module1.azd(tableId), Module1.aze(table.RawAddress()));
        }

        public unsafe static void SetFunctionInstance(IDeepContext context, uint tableId, int id)
        {
            // Only ids of 1 or more are accepted, so 0 and negative values are rejected before any
            // state changes. This also means the later cast to uint keeps the value.
            if (id <= 0)
            {
                throw new ArgumentOutOfRangeException("id", "A valid function ID must be greater than 0");
            }
            // A tableId for which bpt returns null is rejected. The error text tells callers to
            // associate the table first.
            if (Module1.bpt(Module1.azd(tableId)) == null)
            {
                throw new ArgumentOutOfRangeException("tableId", "Function must be associated with a known table. Call AssociatedTable first");
            }
            // The context records the table and instance before the native side is told through
            // bps, so DeepContext can fall back to these values.
            context.SetID(Module1.azd(tableId), (uint) id);
            Module1.bps(Module1.azd(tableId), id);
        }

        public static void Cleanup()
        {
            // Module1.bpr pairs with Initialize, which is the call sequence this class expects.
            Module1.bpr();
        }

        private Testing()
        {
        }
    }
}

namespace std
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct CppHandle8Copyable
    {
        /// <summary>
        /// Copies only when target is non-null. A null target makes the call do nothing, and source
        /// is passed to bqe as given.
        /// </summary>
        [SpecialName]
        public unsafe static void CopyFrom(CppHandle8Copyable* target, CppHandle8Copyable* source)
        {
            CppHandle8Copyable* ptr;
            if ((ptr = target) != null)
            {
                Module1.bqe(ptr, source);
            }
        }

        private long data;
    }
}

namespace std
{
    [NativeCppClass]
    internal struct CppEmptyBlock
    {
        /// <summary>
        /// The struct has no data, so assignment has nothing to copy and the method body is empty.
        /// </summary>
        [SpecialName]
        public unsafe static void AssignEmpty(CppEmptyBlock* target, CppEmptyBlock* source)
        {
        }
    }
}

namespace ixtador.mngsrv.impl
{
    public sealed partial class Document
    {
        /// <summary>
        /// Looks up the entry for tag, reads its value as a string, and disposes the looked-up
        /// object before returning that string.
        /// </summary>
        public static string Get(string tag)
        {
            IOC ioc = GetOC(tag);
            string value = ioc.GetValue<string>();
            if (ioc != null)
            {
                ((IDisposable) ioc).Dispose();
            }
            return value;
        }

        private Document()
        {
        }
    }
}

namespace ixtador.mngsrv.impl
{
    public sealed partial class Function2D : IFn2D
    {
        /// <summary>
        /// Both paths end in ReleaseMemory. With disposing true the call goes through
        /// DisposeManaged first.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DisposeManaged();
                return;
            }
            ReleaseMemory();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void DisposeManaged()
        {
            ReleaseMemory();
        }

        private IntPtr mem_;

        private IntPtr memSafeAccess_;
    }
}

namespace ixtador.mngsrv.impl
{
    public partial class DeepContext : IDeepContext
    {
        public DeepContext()
        {
        }

        /// <summary>
        /// Stores the table and instance ids. Testing.SetFunctionInstance calls this with a
        /// positive id.
        /// </summary>
        public virtual void SetID(uint tableId, uint instanceId)
        {
            tableId_ = tableId;
            id_ = instanceId;
        }

        /// <summary>
        /// Returns only the instance id; the table id is not exposed by this property.
        /// </summary>
        public virtual uint ID
        {
            get
            {
                return id_;
            }
        }

        /// <summary>
        /// Gets the scoped accessor from bqj. If bqo reports that the bcb slot holds a value, that
        /// int is returned; otherwise the method falls back to tableId_. For example, with no
        /// scoped value and tableId_ = 7, it returns 7.
        /// </summary>
        private unsafe uint ResultContextType_()
        {
            tablecontext.ScopedAccess* ptr = Module1.bqj();
            int num;
            if (Module1.bqo(Module1.bcb(ptr)))
            {
                num = *(int*)Module1.bcb(ptr);
            }
            else
            {
                num = (int) tableId_;
            }
            return (uint) num;
        }

        /// <summary>
        /// Same scheme as ResultContextType_, but it reads the bcc slot and falls back to id_.
        /// </summary>
        private unsafe uint ResultContextId_()
        {
            tablecontext.ScopedAccess* ptr = Module1.bqj();
            int num;
            if (Module1.bqo(Module1.bcc(ptr)))
            {
                num = *(int*)Module1.bcc(ptr);
            }
            else
            {
                num = (int) id_;
            }
            return (uint) num;
        }

        private uint tableId_;

        private uint id_;
    }
}

namespace Ixtador
{
    /// <summary>
    /// A uint identifier with value equality and unsigned ordering. Comparisons and hashing all use
    /// value_.
    /// </summary>
    public struct GID : IEquatable<GID>, IComparable<GID>, IComparable
    {
        public GID(int value)
        {
            // The int is reinterpreted as uint. For example, GID(-1) holds 4294967295 and sorts
            // above every GID built from a non-negative int.
            value_ = (uint) value;
        }

        public GID(uint value)
        {
            value_ = value;
        }

        public uint Value
        {
            get
            {
                return value_;
            }
            set
            {
                value_ = value;
            }
        }

        public static implicit operator GID(uint value)
        {
            GID result;
            result.value_ = value;
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator ==(GID lhs, GID rhs)
        {
            // The byte round-trip gives ordinary equality of the two uint values.
            return (byte)((lhs.value_ == rhs.value_) ? 1 : 0) != 0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator !=(GID lhs, GID rhs)
        {
            return (byte)((lhs.value_ != rhs.value_) ? 1 : 0) != 0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator <(GID lhs, GID rhs)
        {
            // An unsigned comparison, consistent with CompareTo.
            return (byte)((lhs.value_ < rhs.value_) ? 1 : 0) != 0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator >(GID lhs, GID rhs)
        {
            return (byte)((lhs.value_ > rhs.value_) ? 1 : 0) != 0;
        }

        public override string ToString()
        {
            // Formats the bare uint as digits.
            return value_.ToString(CultureInfo.CurrentCulture);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            return (byte)((value_ == ((GID)obj).value_) ? 1 : 0) != 0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Equals(GID other)
        {
            return (byte)((value_ == other.value_) ? 1 : 0) != 0;
        }

        public int CompareTo(object obj)
        {
            return CompareTo((GID)obj);
        }

        public int CompareTo(GID other)
        {
            // Delegates to uint.CompareTo, which returns a negative number, zero or a positive
            // number.
            return value_.CompareTo(other.value_);
        }

        public override int GetHashCode()
        {
            return value_.GetHashCode();
        }

        private uint value_;
    }
}

namespace Ixtador
{
    /// <summary>
    /// Identifies an object by its container's GID together with its own GID. Equality needs both
    /// parts to match.
    /// </summary>
    public struct GGID : IEquatable<GGID>, IComparable<GGID>, IComparable
    {
        public GGID(GID inContainer, GID inObject)
        {
            gidContainer_ = inContainer;
            gidObject_ = inObject;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator ==(GGID lhs, GGID rhs)
        {
            return lhs.Equals(rhs);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator !=(GGID lhs, GGID rhs)
        {
            return (byte)(lhs.Equals(rhs) ? 0 : 1) != 0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator <(GGID lhs, GGID rhs)
        {
            // Lexicographic order: the container id decides first, and the object id only when the
            // containers are equal. For example, (1,9) < (2,0) and (2,3) < (2,5).
            return (byte)((lhs.CompareTo(rhs) < 0) ? 1 : 0) != 0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator >(GGID lhs, GGID rhs)
        {
            return (byte)((lhs.CompareTo(rhs) > 0) ? 1 : 0) != 0;
        }

        public override string ToString()
        {
            // Prints the container id, then the object id, separated by a hyphen, for example
            // "12-7".
            return string.Format(CultureInfo.CurrentCulture, "{0}-{1}", gidContainer_, gidObject_);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Equals(GGID other)
        {
            return gidContainer_.Equals(other.gidContainer_) && gidObject_.Equals(other.gidObject_);
        }

        public int CompareTo(object obj)
        {
            return CompareTo((GGID)obj);
        }

        public int CompareTo(GGID other)
        {
            int num = gidContainer_.CompareTo(other.gidContainer_);
            if (num == 0)
            {
                num = gidObject_.CompareTo(other.gidObject_);
            }
            return num;
        }

        public override int GetHashCode()
        {
            // Combines the hashes of both parts, so equal pairs always hash the same.
            return global::Module1.CombineHashCodes<GID, GID>(gidContainer_, gidObject_);
        }

        public GID ContainerID
        {
            get
            {
                return gidContainer_;
            }
            set
            {
                gidContainer_ = value;
            }
        }

        public GID ObjectID
        {
            get
            {
                return gidObject_;
            }
            set
            {
                gidObject_ = value;
            }
        }

        private GID gidContainer_;

        private GID gidObject_;
    }
}

namespace Ixtador
{
    public sealed partial class OCViewEnumerator : IEnumerator<IOC>, IEnumerator<string>, IEnumerator
    {
        [HandleProcessCorruptedStateExceptions]
        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DisposeManaged();
                return;
            }
            ReleaseMemory();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool MoveNext()
        {
            // memImpl_ is zero after ReleaseMemory, so calling MoveNext on a disposed enumerator
            // throws here rather than passing null to native code.
            NativeViews.OCViewEnumeratorImpl* ptr = (NativeViews.OCViewEnumeratorImpl*)((IntPtr)memImpl_).ToPointer();
            bool result;
            if (ptr == null)
            {
                throw new InvalidOperationException();
            }
            // btd advances the native enumerator; the returned bool is MoveNext's result.
            result = global::Module1.btd(ptr);
            GC.KeepAlive(this);
            return result;
        }

        public unsafe void Reset()
        {
            NativeViews.OCViewEnumeratorImpl* ptr = (NativeViews.OCViewEnumeratorImpl*)((IntPtr)memImpl_).ToPointer();
            if (ptr == null)
            {
                throw new InvalidOperationException();
            }
            // btf rewinds the native enumerator. It carries the same null guard, so Reset also
            // throws after disposal.
            global::Module1.btf(ptr);
            GC.KeepAlive(this);
        }

        private void DisposeManaged()
        {
            ReleaseMemory();
        }

        private unsafe void ReleaseMemory()
        {
            NativeViews.OCViewEnumeratorImpl* ptr = (NativeViews.OCViewEnumeratorImpl*)((IntPtr)memImpl_).ToPointer();
            if (ptr != null)
            {
                // btb runs on the object before delete frees its 40 bytes. memImpl_ is zeroed
                // afterwards so that a repeated release skips both calls.
                global::Module1.btb(ptr);
                global::Module1.delete(ptr, 40UL);
                IntPtr intPtr = new IntPtr(0L);
                memImpl_ = intPtr;
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The non-generic Current forwards to the class's Current member.
        /// </summary>
        object IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }

        private IntPtr memImpl_;
    }
}

namespace Ixtador
{
    public partial class OCViewCollection : IEnumerable<IOC>, IEnumerable<string>, IDisposable
    {
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DisposeManaged();
                return;
            }
            ReleaseMemory();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void DisposeManaged()
        {
            ReleaseMemory();
        }

        /// <summary>
        /// Uses the same release sequence as OCViewEnumerator: btb, then delete of 40 bytes, then
        /// zeroing memImpl_ so that a second release does nothing.
        /// </summary>
        private unsafe void ReleaseMemory()
        {
            NativeViews.OCViewEnumeratorImpl* ptr = (NativeViews.OCViewEnumeratorImpl*)((IntPtr)memImpl_).ToPointer();
            if (ptr != null)
            {
                global::Module1.btb(ptr);
                global::Module1.delete(ptr, 40UL);
                IntPtr intPtr = new IntPtr(0L);
                memImpl_ = intPtr;
            }
            GC.KeepAlive(this);
        }

        private IntPtr memImpl_;
    }
}

namespace ixtador.mngsrv.impl
{
    public partial class Reinforcement : ILineForce, IDisposable
    {
        /// <summary>
        /// Lets derived constructors store the native object they create. This class then owns it
        /// and frees it in ReleaseMemory.
        /// </summary>
        protected IntPtr Memory
        {
            get
            {
                return this.mem_;
            }
            set
            {
                this.mem_ = value;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DisposeManaged();
                return;
            }
            ReleaseMemory();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void DisposeManaged()
        {
            ReleaseMemory();
        }

        private unsafe void ReleaseMemory()
        {
            // A non-zero pointer goes through bgi to btp. mem_ is then zeroed, so disposing twice
            // frees the object once.
            if (!this.mem_.Equals(new IntPtr(0L)))
            {
                Module1.btp(Module1.bgi(this.mem_));
            }
            IntPtr intPtr = new IntPtr(0L);
            this.mem_ = intPtr;
            GC.KeepAlive(this);
        }

        private IntPtr mem_;
    }
}

namespace ixtador.mngsrv.impl
{
    public class ReinforcementGeosyntheticPulloutResistance : Reinforcement
    {
        /// <summary>
        /// Creates the native reinforcement through btm from all eight arguments. flag becomes true
        /// only after Memory is assigned, so if anything throws first, the finally block disposes
        /// what was built. mem_ is still zero then, so ReleaseMemory frees nothing.
        /// </summary>
        public unsafe ReinforcementGeosyntheticPulloutResistance([MarshalAs(UnmanagedType.U1)] bool isFOSDependent, [MarshalAs(UnmanagedType.U1)] bool isLoadDistributed, [MarshalAs(UnmanagedType.U1)] bool isAnchorage, double tensileCapacity, double reinforcementForceReductionFactor, double bondPulloutResistance, double pulloutReductionFactor, double forceOrientation)
        {
            bool flag = false;
            try
            {
                IntPtr memory = new IntPtr(Module1.btm(isFOSDependent, isLoadDistributed, isAnchorage, tensileCapacity, reinforcementForceReductionFactor, bondPulloutResistance, pulloutReductionFactor, forceOrientation));
                Memory = memory;
                GC.KeepAlive(this);
                flag = true;
            }
            finally
            {
                if (!flag)
                {
                    base.Dispose(true);
                }
            }
        }
    }
}

namespace ixtador.mngsrv.impl
{
    public class ReinforcementGeosyntheticCalculated : Reinforcement
    {
        /// <summary>
        /// Same construction guard as the pull-out resistance variant. Here the native object comes
        /// from btl with ten arguments.
        /// </summary>
        public unsafe ReinforcementGeosyntheticCalculated([MarshalAs(UnmanagedType.U1)] bool isFOSDependent, [MarshalAs(UnmanagedType.U1)] bool isLoadDistributed, [MarshalAs(UnmanagedType.U1)] bool isAnchorage, double tensileCapacity, double reinforcementForceReductionFactor, double pulloutReductionFactor, double forceOrientation, double surfaceAreaFactor, double interfaceShearAngle, double interfaceAdhesion)
        {
            bool flag = false;
            try
            {
                IntPtr memory = new IntPtr(Module1.btl(isFOSDependent, isLoadDistributed, isAnchorage, tensileCapacity, reinforcementForceReductionFactor, pulloutReductionFactor, forceOrientation, surfaceAreaFactor, interfaceShearAngle, interfaceAdhesion));
                Memory = memory;
                GC.KeepAlive(this);
                flag = true;
            }
            finally
            {
                if (!flag)
                {
                    base.Dispose(true);
                }
            }
        }
    }
}

namespace ixtador.mngsrv.impl
{
    public sealed class ResultContext
    {
        public unsafe static ResultType Type()
        {
            // Reads the scoped accessor from bts, takes its bcb slot, and converts that slot to
            // ResultType through bhl.
            return Module1.bhl(Module1.bcb(Module1.bts()));
        }

        private ResultContext()
        {
        }
    }
}

namespace ixtador.mngsrv.impl
{
    public partial class ShallowContext : IShallowContext
    {
        public ShallowContext()
        {
        }
    }
}

/// <summary>
/// An opaque native block fixed at 29 bytes by StructLayout Size. The declared long covers only its
/// first 8 bytes.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 29)]
internal struct NativeBlock29
{
    private long data;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 33)]
internal struct NativeBlock33
{
    private long data;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 36)]
internal struct NativeBlock36
{
    private long data;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 39)]
internal struct NativeBlock39
{
    private long data;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 40)]
internal struct NativeBlock40
{
    private long data;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 41)]
internal struct NativeBlock41
{
    private long data;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 42)]
internal struct NativeBlock42
{
    private long data;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 43)]
internal struct NativeBlock43
{
    private long data;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 44)]
internal struct NativeBlock44
{
    private long data;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 45)]
internal struct NativeBlock45
{
    private long data;
}

/// <summary>
/// Like the other NativeBlock structs, this type only reserves 19 bytes of storage and has no
/// members beyond its one field.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 19)]
internal struct NativeBlock19
{
    private long data;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 47)]
internal struct NativeBlock47
{
    private long data;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 48)]
internal struct NativeBlock48
{
    private long data;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 49)]
internal struct NativeBlock49
{
    private long data;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 50)]
internal struct NativeBlock50
{
    private long data;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 51)]
internal struct NativeBlock51
{
    private long data;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 52)]
internal struct NativeBlock52
{
    private long data;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 55)]
internal struct NativeBlock55
{
    private long data;
}

/// <summary>
/// Reserves 20 bytes; the one long field is the only declared content.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct NativeBlock20
{
    private long data;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 56)]
internal struct NativeBlock56
{
    private long data;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 59)]
internal struct NativeBlock59
{
    private long data;
}

/// <summary>
/// The largest block in this run, fixed at 60 bytes by StructLayout Size.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 60)]
internal struct NativeBlock60
{
    private long data;
}
