/*
 * Managed faces over a native engine reached through Module1. Matrix keeps its values in engine
 * memory held in mem_, reads and writes them through its indexer, and does every arithmetic
 * operation in managed code. Results are built in a new double[,] and then written back through
 * Assign, which first resizes the engine memory to match. DeepContext and ShallowContext read and
 * write parameters by a (type, id) pair that only they supply. The enumerator types walk the
 * document's object-container views by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Ixtador.Impl;

namespace ixtador.mngsrv.impl
{
    public sealed partial class DataParamType
    {
        /// <summary>
        /// The engine's id of the named quantity; Ixtador.DataParamTypeID binds to this through the
        /// host's Factory.
        /// </summary>
        public static uint Get(string name)
        {
            // The name is passed straight to the engine; what an unknown name yields is decided
            // there.
            return Module1.QuantityId(name);
        }
    }

    public partial class Matrix
    {
        /// <summary>
        /// Leaves mem_ at zero, so Rows and Columns read 0 until Assign or the sized constructor
        /// sets up memory.
        /// </summary>
        public Matrix()
        {
        }

        public Matrix(int rows, int columns)
        {
            // Sets up engine memory of the requested size through the same call Assign uses,
            // passing the matrix's flags.
            Module1.EnsureMatrixSize(ref mem_, nFlags_, rows, columns);
        }

        /// <summary>
        /// Wraps engine memory: the matrix neither reallocates nor frees it.
        /// </summary>
        internal unsafe Matrix(MatrixData* mem)
        {
            // Marks the matrix as a wrapper of memory it did not allocate; the same flags reach
            // EnsureMatrixSize on every Assign.
            nFlags_ = 1;
            mem_ = new IntPtr(mem);
        }

        ~Matrix()
        {
            // The finalizer passes false, the usual sign that only unmanaged memory is dealt with
            // and no other managed object is touched.
            Dispose(false);
        }

        public virtual unsafe int Rows
        {
            // A matrix with no memory reports 0 rows instead of reading through a null pointer;
            // Columns follows the same rule.
            get { return mem_ == IntPtr.Zero ? 0 : Module1.brb((MatrixData*)mem_.ToPointer()); }
        }

        public virtual unsafe int Columns
        {
            get { return mem_ == IntPtr.Zero ? 0 : Module1.brc((MatrixData*)mem_.ToPointer()); }
        }

        public virtual double[,] As2DArray()
        {
            // Copies the values out, so later changes to the matrix do not show in the returned
            // array; an empty matrix gives a 0 by 0 array.
            double[,] array = new double[Rows, Columns];
            for (int i = 0; i < Rows; i++)
                for (int j = 0; j < Columns; j++)
                    array[i, j] = this[i, j];
            return array;
        }

        public virtual bool Equals(IMatrix matrix)
        {
            // A null matrix compares unequal; otherwise its values are copied out and compared
            // with the overload below.
            return matrix != null && Equals(matrix.As2DArray());
        }

        public virtual bool Equals(double[,] array2D)
        {
            // A size mismatch is false before any element is read; elements are then compared with
            // exact double equality, without tolerance.
            if (array2D == null || array2D.GetLength(0) != Rows || array2D.GetLength(1) != Columns)
                return false;
            for (int i = 0; i < Rows; i++)
                for (int j = 0; j < Columns; j++)
                    if (this[i, j] != array2D[i, j])
                        return false;
            return true;
        }

        public virtual void Assign(IMatrix matrix)
        {
            // Copying the source out first means assigning a matrix to itself simply rewrites the
            // same values.
            Assign(matrix.As2DArray());
        }

        public virtual void Assign(double[,] matrix)
        {
            // Resizes to the source shape before copying, so the old contents are not kept, e.g.
            // assigning a 2 by 3 array to a 3 by 3 matrix leaves it 2 by 3.
            Module1.EnsureMatrixSize(ref mem_, nFlags_, matrix.GetLength(0), matrix.GetLength(1));
            for (int i = 0; i < Rows; i++)
                for (int j = 0; j < Columns; j++)
                    this[i, j] = matrix[i, j];
        }

        public virtual void AssignTranspose(IMatrix matrix)
        {
            // Copies first and then transposes in place, using Transpose on this matrix.
            Assign(matrix);
            Transpose();
        }

        public virtual void Multiply(IMatrix lhs, IMatrix rhs)
        {
            // Only the inner dimensions must agree, e.g. 2 by 3 times 3 by 4 gives 2 by 4.
            if (lhs.Columns != rhs.Rows)
                throw new ArgumentException("The matrices cannot be multiplied.");
            // The product is built in its own array before Assign, so lhs or rhs may be this
            // matrix without being overwritten mid-sum.
            double[,] product = new double[lhs.Rows, rhs.Columns];
            for (int i = 0; i < lhs.Rows; i++)
                for (int j = 0; j < rhs.Columns; j++)
                    for (int k = 0; k < lhs.Columns; k++)
                        product[i, j] += lhs[i, k] * rhs[k, j];
            Assign(product);
        }

        public virtual void Multiply(double scalar)
        {
            // Changes values in place; the size stays the same.
            Apply((i, j) => this[i, j] * scalar);
        }

        public virtual void Add(IMatrix lhs, IMatrix rhs)
        {
            // Stores lhs + rhs in this matrix, which takes the operands' shape.
            Combine(lhs, rhs, 1.0);
        }

        public virtual void Add(IMatrix rhs)
        {
            // Passes this as the left operand; Combine reads all values into a new array before
            // assigning, so the aliasing is harmless.
            Combine(this, rhs, 1.0);
        }

        public virtual void Add(double scalar)
        {
            Apply((i, j) => this[i, j] + scalar);
        }

        public virtual void Subtract(IMatrix lhs, IMatrix rhs)
        {
            // A sign of -1 turns the element sum into lhs - rhs.
            Combine(lhs, rhs, -1.0);
        }

        public virtual void Subtract(IMatrix rhs)
        {
            Combine(this, rhs, -1.0);
        }

        /// <summary>
        /// The cross product of two 3-vectors, as a column.
        /// </summary>
        public virtual void TensorCross(IMatrix lhs, IMatrix rhs)
        {
            // Either operand may be a 3 by 1 column or a 1 by 3 row; Vector3 flattens both to
            // three values.
            double[] a = Vector3(lhs), b = Vector3(rhs);
            // For a = (1, 0, 0) and b = (0, 1, 0) the rows give 0·0 - 0·1 = 0, 0·0 - 1·0 = 0 and
            // 1·1 - 0·0 = 1, so the result is the column (0, 0, 1).
            Assign(new double[,] { { a[1] * b[2] - a[2] * b[1] }, { a[2] * b[0] - a[0] * b[2] }, { a[0] * b[1] - a[1] * b[0] } });
        }

        public virtual void Zero()
        {
            // Keeps the size and sets every element to 0.
            Apply((i, j) => 0.0);
        }

        public virtual double Dot(IMatrix matrix)
        {
            // Requires identical shapes, not only equal element counts: a 3 by 1 and a 1 by 3
            // matrix are rejected.
            if (matrix.Rows != Rows || matrix.Columns != Columns)
                throw new ArgumentException("The matrices differ in size.");
            double sum = 0.0;
            for (int i = 0; i < Rows; i++)
                for (int j = 0; j < Columns; j++)
                    sum += this[i, j] * matrix[i, j];
            return sum;
        }

        /// <summary>
        /// Visits elements row by row, so a delegate that reads this[i, j] sees the old value of
        /// the element it is replacing.
        /// </summary>
        private void Apply(Func<int, int, double> value)
        {
            for (int i = 0; i < Rows; i++)
                for (int j = 0; j < Columns; j++)
                    this[i, j] = value(i, j);
        }

        private void Combine(IMatrix lhs, IMatrix rhs, double sign)
        {
            // Both operands must share the exact shape; the result then replaces this matrix's
            // values and size.
            if (lhs.Rows != rhs.Rows || lhs.Columns != rhs.Columns)
                throw new ArgumentException("The matrices differ in size.");
            double[,] sum = new double[lhs.Rows, lhs.Columns];
            for (int i = 0; i < lhs.Rows; i++)
                for (int j = 0; j < lhs.Columns; j++)
                    sum[i, j] = lhs[i, j] + sign * rhs[i, j];
            Assign(sum);
        }

        private static double[] Vector3(IMatrix m)
        {
            // Rows times Columns equals 3 only for a 3 by 1 or 1 by 3 shape, so the check admits
            // exactly those two.
            if (m.Rows * m.Columns != 3)
                throw new ArgumentException("A 3-vector is needed.");
            return m.Rows == 3 ? new[] { m[0, 0], m[1, 0], m[2, 0] } : new[] { m[0, 0], m[0, 1], m[0, 2] };
        }
    }

    public sealed partial class DataTable
    {
        public unsafe double Get(uint id, uint param)
        {
            // The parameter id is converted through Module1.as_DataParamType before the engine
            // lookup.
            return Module1.DataTable_Get(Module1.aze(mem_), id, Module1.as_DataParamType(param));
        }
    }

    public partial class DeepContext
    {
        public virtual double GetParam(uint param)
        {
            // The trailing false is the only difference from GetPrevStepParam, which passes true.
            return Module1.Context_Get(ResultContextType_(), ResultContextId_(), param, false);
        }

        public virtual double GetPrevStepParam(uint param)
        {
            return Module1.Context_Get(ResultContextType_(), ResultContextId_(), param, true);
        }

        public virtual void SetParam(uint param, double value)
        {
            // Writing takes no step flag, unlike the two reads.
            Module1.Context_Set(ResultContextType_(), ResultContextId_(), param, value);
        }
    }

    /// <summary>
    /// Reads and writes the parameters of the instance that the calculation on this thread works on.
    /// </summary>
    public partial class ShallowContext
    {
        public virtual double GetParam(uint param)
        {
            // Uses this class's own scope type and id instead of DeepContext's result context.
            return Module1.Context_Get(ScopeType_(), ScopeId_(), param, false);
        }

        public virtual double GetPrevStepParam(uint param)
        {
            return Module1.Context_Get(ScopeType_(), ScopeId_(), param, true);
        }

        public virtual void SetParam(uint param, double value)
        {
            Module1.Context_Set(ScopeType_(), ScopeId_(), param, value);
        }

        private unsafe uint ScopeType_()
        {
            tablecontext.ScopedAccess* ptr = Module1.bqj();
            // Yields 0 unless Module1.bqo accepts the value read through bcb; ScopeId_ does the
            // same with bcc.
            return Module1.bqo(Module1.bcb(ptr)) ? (uint)Module1.bcb(ptr)->value : 0u;
        }

        private unsafe uint ScopeId_()
        {
            tablecontext.ScopedAccess* ptr = Module1.bqj();
            return Module1.bqo(Module1.bcc(ptr)) ? (uint)Module1.bcc(ptr)->value : 0u;
        }
    }

    public partial class Reinforcement
    {
        public virtual unsafe void CalculateForce(IMatrix force, IMatrix ptIntersectBeginEnd, double baseAngle)
        {
            // Both force methods make the same native call and differ only in the final flag,
            // false here and true for the shear force.
            Module1.LineForce_Calculate(Module1.bgi(Memory), force, baseAngle, false);
            // Keeps this object reachable until the native call has returned, so the collector
            // cannot reclaim it while its memory is still in use.
            GC.KeepAlive(this);
        }

        public virtual unsafe void CalculateShearForce(IMatrix shearForce, IMatrix ptIntersectBeginEnd, double baseAngle)
        {
            Module1.LineForce_Calculate(Module1.bgi(Memory), shearForce, baseAngle, true);
            GC.KeepAlive(this);
        }
    }

    public sealed partial class Function2D
    {
        private void ReleaseMemory()
        {
            // Both fields go by reference so the engine call can update them.
            Module1.Function2D_Release(ref mem_, ref memSafeAccess_);
            GC.KeepAlive(this);
        }
    }

    public sealed partial class Document
    {
        private static IOC GetOC(string tag)
        {
            return Module1.Document_GetOC(tag);
        }
    }
}

namespace Ixtador
{
    public sealed partial class OCViewEnumerator
    {
        internal OCViewEnumerator(IntPtr impl)
        {
            // Takes over the native view handle as given; Name_ checks it for null each time it is
            // read.
            memImpl_ = impl;
        }

        public IOC Current
        {
            // Looks the container up by the current view's name, so each read of Current is a
            // fresh lookup.
            get { return global::Module1.Document_GetOC(Name_()); }
        }

        string IEnumerator<string>.Current
        {
            get { return Name_(); }
        }

        private unsafe string Name_()
        {
            var ptr = (NativeViews.OCViewEnumeratorImpl*)memImpl_.ToPointer();
            // A null handle throws InvalidOperationException instead of being dereferenced.
            if (ptr == null)
                throw new InvalidOperationException();
            return global::Module1.OCView_Name(ptr);
        }
    }

    public partial class OCViewCollection
    {
        /// <summary>
        /// Each enumerator walks its own view of the document's object containers.
        /// </summary>
        public IEnumerator<IOC> GetEnumerator()
        {
            // A new native view is made on every call, so enumerators never share their position.
            return new OCViewEnumerator(global::Module1.OCView_New());
        }

        IEnumerator<string> IEnumerable<string>.GetEnumerator()
        {
            return new OCViewEnumerator(global::Module1.OCView_New());
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // The non-generic enumerator is the IOC one, not the name-based one.
            return GetEnumerator();
        }
    }
}
