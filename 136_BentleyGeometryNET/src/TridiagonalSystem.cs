using System;
using System.Diagnostics;
using System.ComponentModel;    // for Description attribute
using System.Resources;

namespace Bentley.GeometryNET
    {
/// <summary>
/// Setup and solution methods for a tridiagonal system.   Storage is allocated for subdiagonal, diagonal, superdiagonal, solution vector, and right side vector.
/// </summary>
    [Description ("Setup and solution methods for a tridiagonal system.   Storage is allocated for subdiagonal, diagonal, superdiagonal, solution vector, and right side vector.")]
    public class TriDiagonalSystem
        {
        /// <summary>
        /// States of the matrix
        /// </summary>
        private enum DataState : int
            {
            RawMatrix,
            FactorOK,
            FactorFailed,
            } ;

        /// <summary>
        /// Data arrays ....
        /// </summary>
        [Description ("Lower diagonal, indexed by rows.  (First entry does not participate in factoring.)")]
        private double[] aLeft;
        [Description ("Upper diagonal, indexed by rows.  (Last entry does not participate in factoring.)")]
        private double[] aRight;
        [Description ("Main diagonal, indexed by rows.")]
        private double[] aDiag;
        [Description ("Right side vector")]
        private double[] b;

        [Description ("Solution vector")]
        private double[] x;

        /// <summary>
        /// The default enum value is RawMatrix, the first member. Reset in the constructor sets it
        /// explicitly anyway.
        /// </summary>
        private DataState dataState = new DataState ();

        /// <summary>
        /// Allocate a tridiagonal system of order n.
        /// </summary>
        /// <param name="n">Number of equations in system.</param>
        [Description ("Allocate a tridiagonal system of order n.")]
        public TriDiagonalSystem ([Description ("Number of equations in system.")] int n)
            {
            aLeft = new double[n];
            aDiag = new double[n];
            aRight = new double[n];
            b = new double[n];
            x = new double[n];
            // The arrays from new are already zero. Reset here also fixes the state to RawMatrix.
            this.Reset ();
            }

        /// <summary>
        /// Reset to RawMatrix state with all coefficients zero.
        /// </summary>
        [Description ("Reset to RawMatrix state with all coefficients zero.")]
        public void Reset ()
            {
            this.dataState = DataState.RawMatrix;
            int n = this.aDiag.Length;
            for (int i = 0; i < n; i++)
                {
                this.x[i] = 0.0;
                this.b[i] = 0.0;
                this.aDiag[i] = 0.0;
                this.aRight[i] = 0.0;
                this.aLeft[i] =0.0;
                }
            }
        /// <summary>
        /// Install data in a row of the matrix.
        /// </summary>
        /// <param name="row">row to update</param>
        /// <param name="left">Value to install to left of diagaonl.</param>
        /// <param name="diag">Value to install on diagonal.</param>
        /// <param name="right">Value to install to right of diagonal.</param>
        [Description ("Install data in a row of the matrix.")]
        public void SetRow ([Description ("row to update")] int row,
                        [Description ("Value to install to left of diagaonl.")] double left,
                        [Description ("Value to install on diagonal.")] double diag,
                        [Description ("Value to install to right of diagonal.")] double right)
            {
            // The row is written regardless of state. Writing into a factored matrix mixes raw
            // values with factor values, because dataState is not changed here.
            this.aLeft[row] = left;
            this.aDiag[row] = diag;
            this.aRight[row] = right;
            }

        /// <summary>
        /// Add to row of matrix.
        /// </summary>
        /// <param name="row">row to update</param>
        /// <param name="left">Value to add to left of diagaonl.</param>
        /// <param name="diag">Value to add to diagaonl.</param>
        /// <param name="right">Value to add to right of diagaonl.</param>
        [Description ("Add to row of matrix.")]
        public void AddToRow ([Description ("row to update")] int row,
                        [Description ("Value to add to left of diagaonl.")] double left,
                        [Description ("Value to add to diagaonl.")] double diag,
                        [Description ("Value to add to right of diagaonl.")] double right)
            {
            // Like SetRow, this adds to whatever the arrays hold in the current state.
            this.aLeft[row] += left;
            this.aDiag[row] += diag;
            this.aRight[row] += right;
            }

        /// <summary>
        /// Install data in the right side (B) vector.
        /// </summary>
        /// <param name="row">Row to update</param>
        /// <param name="bb">Value to install.</param>
        [Description ("Install data in the right side (B) vector.")]
        public void SetB ([Description ("Row to update")] int row,
                        [Description ("Value to install.")] double bb)
            {
            this.b[row] = bb;
            }


        /// <summary>
        /// Add to an entry in the right side (B) vector.
        /// </summary>
        /// <param name="row">Row to update</param>
        /// <param name="bb">Value to add.</param>
        [Description ("Add to an entry in the right side (B) vector.")]
        public void AddToB ([Description ("Row to update")] int row,
                        [Description ("Value to add.")] double bb)
            {
            this.b[row] += bb;
            }


        /// <summary>
        /// Access data from the right side (B) vector.
        /// </summary>
        /// <param name="row">Row to access</param>
        [Description ("Access data from the right side (B) vector.")]
        public double GetB ([Description ("Row to access")] int row)
            {
            return this.b[row];
            }


        /// <summary>
        /// Install data in a the solution (X) vector.
        /// </summary>
        /// <param name="row">Row to update</param>
        /// <param name="xx">Value to install.</param>
        [Description ("Install data in a the solution (X) vector.")]
        public void SetX ([Description ("Row to update")] int row,
                        [Description ("Value to install.")] double xx)
            {
            this.x[row] = xx;
            }


        /// <summary>
        /// Access data from the the solution (X) vector.
        /// </summary>
        /// <param name="row">Row to access</param>
        [Description ("Access data from the the solution (X) vector.")]
        public double GetX ([Description ("Row to access")] int row)
            {
            return this.x[row];
            }



        /// <summary>
        /// Get method for matrix and vector order.
        /// </summary>
        public int Order
            {
            [Description ("Get method for matrix and vector order.")]
            get { return this.aDiag.Length;}
            }



        /// <summary>
        /// Compute product of AX and save as B.
        /// </summary>
        [Description ("Compute product of AX and save as B.")]
        public bool MultiplyAX ()
            {
            int n;
            n = this.aDiag.Length;
            if (this.dataState == DataState.FactorFailed)
                return false;
            // In factored state the arrays hold L (unit lower, multipliers in aLeft) and U (aDiag,
            // aRight). This branch first forms U*x in b, then applies L in place from the bottom
            // up. Each b[i] must still see the unmodified b[i-1], so the loop must run downward.
            if (this.dataState == DataState.FactorOK)
                {
                // A system of order zero makes last equal -1, and b[last] then throws.
                int last = n - 1;
                for (int i = 0; i < last; i++)
                    this.b[i] = this.aRight[i] * this.x[i + 1] + this.aDiag[i] * this.x[i];
                this.b[last] = this.x[last] * this.aDiag[last];
                for (int i = last; i > 0; i--)
                    this.b[i] = this.aLeft[i] * this.b[i - 1] + this.b[i];
                return true;
                }
            n = this.aDiag.Length;
            // The raw product reads x[1], and the tridiagonal loop assumes n >= 2. Order 1 is
            // handled separately. The raw branch never checks the state beyond FactorFailed.
            if (n == 1)
                {
                this.b[0] = this.x[0] * this.aDiag[0];
                return true;
                }
            this.b[0] = this.aRight[0] * this.x[1] + this.x[0] * this.aDiag[0];
            int n1 = n - 1;
            for (int i = 1; i < n1; i++)
                {
                this.b[i] = this.aLeft[i] * this.x[i - 1] + this.aDiag[i] * this.x[i] + this.aRight[i] * this.x[i + 1];
                }

            this.b[n1] = this.aLeft[n1] * this.x[n - 2] + this.aDiag[n1] * this.x[n1];
            return true;
            }
            #region Factorization

        /// <summary>
        /// Multiply the stored factors together to return to plain matrix form
        /// </summary>
        [Description ("Multiply the stored factors together to return to plain matrix form")]
        public bool Defactor ()
            {
            if (this.dataState == DataState.RawMatrix)
                return true;
            if (this.dataState == DataState.FactorFailed)
                return false;
            int i, j;
            // Walks from the last row up so that row j still holds its factored aDiag[j] when row
            // i is rebuilt. Row i uses aDiag[j] and aRight[j] before row j is itself restored, and
            // going upward would use an already restored diagonal.
            for (i = this.aDiag.Length - 1, j = i - 1; i > 0; i--, j--)
                {
                // Undoes Factor's elimination. Factor stored aLeft[i] as a multiplier m =
                // left/diag[j] and subtracted aRight[j]*m from the diagonal. Here the diagonal
                // regains aRight[j]*m, and the original left entry is m*diag[j].
                this.aDiag[i] = this.aRight[j] * this.aLeft[i] + this.aDiag[i];
                this.aLeft[i] = this.aDiag[j] * this.aLeft[i];
                }
            this.dataState = DataState.RawMatrix;
            return true;
            }

        /// <summary>
        /// Factor the tridiagonal matrix to LU parts.  b, x, not altered.
        /// </summary>
        [Description ("Factor the tridiagonal matrix to LU parts.  b, x, not altered.")]
        public bool Factor ()
            {
            double a;
            int i, j, n;

            if (this.dataState == DataState.FactorOK)
                return true;
            if (this.dataState != DataState.RawMatrix)
                return false;

            // The state is marked failed before elimination starts, so an early return on a zero
            // pivot leaves FactorFailed. The arrays are then partly overwritten and are neither
            // raw nor factored. Only Reset returns to a usable state, because Factor and Defactor
            // both refuse FactorFailed.
            this.dataState = DataState.FactorFailed;
            n = this.aDiag.Length - 1;
            for (i = 1; i <= n;i++)
                {
                j = i - 1;
                // A zero pivot aDiag[j] stops the factoring. There is no pivoting, so a matrix
                // that needs row exchanges fails here even if it is nonsingular. After a
                // successful factor, every pivot has been checked nonzero. The last diagonal is
                // checked after the loop, and the solves divide by it directly.
                if (!Geometry.SafeDivide (out a, this.aLeft[i], this.aDiag[j], 0.0))
                    return false;
                this.aLeft[i] = a;
                // Standard elimination. For example, rows [_ 2 1] and [4 5 _] give a multiplier of
                // 4/2 = 2, and the new diagonal is 5 - 1*2 = 3.
                this.aDiag[i] -= this.aRight[j] * a;
                }
            if (n >= 0 && this.aDiag[n] == 0.0)
                return false;

            this.dataState = DataState.FactorOK;
            return true;
            }

        /// <summary>
        /// Solve AX=B.  A is left in factored state.  B unchanged.  vectorB and vectorX may be the same array.
        /// </summary>
        [Description ("Solve AX=B.  A is left in factored state.  B unchanged.  vectorB and vectorX may be the same array.")]
        public bool FactorAndBackSubstitute (DPoint3d[] vectorB, DPoint3d[] vectorX)
            {
            int i, j, n;
            double s;
            n = this.aDiag.Length;
            // The arrays may be longer than the order. Only the first n entries are used.
            if (vectorB.Length < n || vectorX.Length < n)
                return false;
            int n1 = n - 1;
            // Factor returns true immediately if the matrix is already factored. Repeated solves
            // with new right sides therefore reuse the factors, and the matrix is not factored
            // twice.
            if (!this.Factor ())
                return false;

            // Copying b into x first lets the forward and back sweeps work in place. This is what
            // allows vectorB and vectorX to be the same array.
            if (vectorB != vectorX)
                Array.Copy (vectorB, vectorX, n);

            // Forward sweep with unit lower factor L: each row subtracts the multiplier times the
            // already solved previous row.
            for (i = 1; i < n; i++)
                {
                s = this.aLeft[i];
                j = i - 1;
                vectorX[i].x -= vectorX[j].x * s;
                vectorX[i].y -= vectorX[j].y * s;
                vectorX[i].z -= vectorX[j].z * s;
                }
            // Back substitution with U starts at the last row, whose diagonal Factor tested
            // for zero.
            s = 1.0 / this.aDiag[n1];
            vectorX[n1].x *= s;
            vectorX[n1].y *= s;
            vectorX[n1].z *= s;
            // The rows are solved bottom up because each row needs x[i+1] from the row below.
            for (i = n1 - 1; i >= 0; i--)
                {
                s = this.aRight[i];
                double aa = 1.0 / this.aDiag[i];
                j = i + 1;
                vectorX[i].x = (vectorX[i].x - vectorX[j].x * s) * aa;
                vectorX[i].y = (vectorX[i].y - vectorX[j].y * s) * aa;
                vectorX[i].z = (vectorX[i].z - vectorX[j].z * s) * aa;
                }
            return true;
            }

        /// <summary>
        /// Solve AX=B.  A is left in factored state.  B unchanged.
        /// </summary>
        [Description ("Solve AX=B.  A is left in factored state.  B unchanged.")]
        public bool FactorAndBackSubstitute ()
            {
            int i, j;
            int n = this.aDiag.Length;
            int n1 = n - 1;
            if (!this.Factor ())
                return false;

            // The solution overwrites x while b is kept, so MultiplyAX can later recompute b from
            // x for a residual check.
            for (i = 0; i < n; i++)
                this.x[i] = this.b[i];

            for (i = 1; i < n; i++)
                this.x[i] -= this.x[i - 1] * this.aLeft[i];

            this.x[n1] /= this.aDiag[n1];
            for (j = n1 - 1; j >= 0; j--)
                this.x[j] = (this.x[j] - this.x[j + 1] * this.aRight[j]) / this.aDiag[j];
            return true;
            }
            #endregion

        /// <summary>
        /// Allocate a complete copy.
        /// </summary>
        [Description ("Allocate a complete copy.")]
        public TriDiagonalSystem Copy ()
            {
            int n = this.aDiag.Length;
            TriDiagonalSystem copy = new TriDiagonalSystem (n);
            for (int i = 0; i < n; i++)
                {
                copy.aLeft[i] = this.aLeft[i];
                copy.aDiag[i] = this.aDiag[i];
                copy.aRight[i] = this.aRight[i];
                copy.x[i] = this.x[i];
                copy.b[i] = this.b[i];
                }
            // The copy keeps the same state, so a factored copy can be solved without refactoring.
            copy.dataState = this.dataState;
            return copy;
            }
            #region Debug print

        /// <summary>
        /// Print system to console.
        /// </summary>
        [Description ("Print system to console.")]
        public void Print ([Description ("Title string")] string title, DPoint3d[] xyzB)
            {
            int n = this.aDiag.Length;
            Console.WriteLine (title);
            Console.Write ("<TridiagonalMatrix n=\"");
            Console.Write ((int) n);
            Console.Write ("\"");
            switch (this.dataState)
                {
                case DataState.RawMatrix:
                    Console.Write ("   dataState=\"RawMatrix\"");
                    break;
                case DataState.FactorOK:
                    Console.Write ("   dataState=\"FactorOK\"");
                    break;
                case DataState.FactorFailed:
                    Console.Write ("   dataState=\"FactorFailed\"");
                    break;
                }
            Console.WriteLine (">");

            for (int i = 0; i < n; i++)
                {
                // xyzB must have at least n entries. The b array is not printed in this overload.
                Console.WriteLine ("   {0} [{1} {2} {3}][{4}]  [{5} {6} {7}]", i,
                                        this.aLeft[i], this.aDiag[i], this.aRight[i], this.x[i],
                                        xyzB[i].x, xyzB[i].y, xyzB[i].z);
                }

            Console.WriteLine ("</TrDiagonalMatrix>");
            }

        /// <summary>
        /// Print system to console.
        /// </summary>
        [Description ("Print system to console.")]
        public void Print ([Description ("Title string")] string title)
            {
            int n = this.aDiag.Length;
            Console.WriteLine (title);
            Console.Write ("<TridiagonalMatrix n=\"");
            Console.Write ((int) n);
            Console.Write ("\"");
            switch (this.dataState)
                {
                case DataState.RawMatrix:
                    Console.Write ("   dataState=\"RawMatrix\"");
                    break;
                case DataState.FactorOK:
                    Console.Write ("   dataState=\"FactorOK\"");
                    break;
                case DataState.FactorFailed:
                    Console.Write ("   dataState=\"FactorFailed\"");
                    break;
                }
            Console.WriteLine (">");

            for (int i = 0; i < n; i++)
                {
                Console.WriteLine ("   {0} [{1} {2} {3}][{4}]  [{5}]", i,
                                        this.aLeft[i], this.aDiag[i], this.aRight[i], this.x[i] ,
                                        this.b[i]);
                }

            Console.WriteLine ("</TrDiagonalMatrix>");
            }
            #endregion
        }
}
