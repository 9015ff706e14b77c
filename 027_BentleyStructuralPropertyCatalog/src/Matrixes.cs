using System;

namespace Bentley.Structural.PropertyCatalog.Client
{
    public static class Matrixes
    {

        /// <summary>
        /// Returns the minor of square matrix M with Row and Col removed, used in cofactor
        /// expansion.
        /// </summary>
        private static double[,] GetR(double[,] M, int Row, int Col)
        {
            int nCount = 0;
            int nCounts;

            double[,] Matrix = new double [M.GetLength(0) - 1, M.GetLength(0) - 1];

            for (int i = 0; i < M.GetLength(0); i++)
            {
                if (Row != i)
                {
                    nCounts = 0;

                    for (int j = 0; j < M.GetLength(0); j++)
                    {
                        if (Col != j)
                        {
                            Matrix[nCount, nCounts] = M[i, j];
                            nCounts++;
                        }
                    }
                    nCount++;
                }
            }
            return Matrix;
        }

        /// <summary>
        /// This function returns true or false if is possible or not to swap two rows.
        /// </summary>
        /// <param name="M">Matrix.</param>
        /// <param name="V">Vector.</param>
        /// <param name="N">Array length.</param>
        /// <param name="Indexes">Array of indexes.</param>
        /// <param name="Row1">Row to swap.</param>
        /// <param name="Row2">Row to swap.</param>
        /// <returns></returns>
        private static bool Swap(ref double[,] M, ref double[] V, int N, int[] Indexes, int Row1, int Row2)
        {
            // Pivoting onto the same row is meaningless, so it is refused.
            if (Row1 == Row2)
                return false;

            // Row2 may be swapped in only if it has a usable entry in column Row1. It also must
            // lie below Row1, because swapping in an earlier row would undo prior
            // elimination.
            if (Math.Abs(M[Row2,Row1]) < MathEx.ZERO)
                return false;

            if (Row2 < Row1)
                return false;           

            double Swap;
            int ISwap;
            
            //Swap them if the row contains 1 and the number of rows bellow it are zero.
            for (int i = 0; i < N; i++)
            {
                Swap = M[Row1, i];
                M[Row1, i] = M[Row2, i];
                M[Row2, i] = Swap;
            }

            Swap = V[Row1];
            V[Row1] = V[Row2];
            V[Row2] = Swap;

            // Indexes records the row permutation.
            ISwap = Indexes[Row1];
            Indexes[Row1] = Indexes[Row2];
            Indexes[Row2] = ISwap;

            return true;
        }

        /// <summary>
        /// This function verifies wether the pivot is 0 then swap the row.
        /// </summary>
        /// <param name="M">Matrix.</param>
        /// <param name="V">Vector.</param>
        /// <param name="Indexes">Array of indexes.</param>
        /// <param name="Row">Indice of the row.</param>
        /// <returns>True if the pivot is zero and no row could be swapped, otherwise false.</returns>
        private static bool VerifyPivot(ref double[,] M, ref double[] V, int N, int[] Indexes, int Row)
        {
            // A zero pivot with a nonzero right-hand side is nudged to ZERO rather than swapped.
            // The solution then becomes huge instead of failing.
            if (MathEx.IsZero(M[Row, Row]) && !MathEx.IsZero(V[Row]))
                M[Row, Row] = MathEx.ZERO;
            else if (MathEx.IsZero(M[Row, Row]))
            {
                for (int i = 0; i < N; i++)
                {
                    if (Swap(ref M, ref V, N, Indexes, Row, i))
                        return false;
                }

                // No swappable row was found, so the system is treated as singular.
                return true;
            }

            return false;
        }        

        /// <summary>
        /// This function calculates the multiplication between 2 Rect Matrixes (A) [n,m] * (B) [m,r] (No Vector available).
        /// </summary>
        /// <param name="A">Matrix rows * columns [Rows A, Columns A].</param>
        /// <param name="B">Matrix rows * columns [Rows B, Columns B] [Rows A = Columns B].</param>
        /// <returns>The multiplication of A with B.</returns>
        public static double[,] Multiply(double[,] A, double[,] B)
        {
            int nRowsA = A.GetLength(0);
            int nColsA = A.GetLength(1);
            int nRowsB = B.GetLength(0);
            int nColsB = B.GetLength(1);

            if (nColsA != nRowsB)
                return null;

            double[,] Matrix = new double[nRowsA, nColsB];

            for (int Row = 0; Row < nRowsA; Row++)
            {
                for (int Col = 0; Col < nColsB; Col++)
                {
                    for (int i = 0; i < nColsA; i++)
                    {
                        Matrix[Row, Col] = Matrix[Row, Col] + A[Row, i] * B[i, Col];
                    }
                }
            }

            return Matrix;
        }

        /// <summary>
        /// This function calculates the multiplication between a Rect Matrix (A) [n,m] * a Vector (B) [m,1].
        /// </summary>
        /// <param name="Matrix">Matrix columns * rows [n,m].</param>
        /// <param name="Vector">Vector rows of length n.</param>
        /// <returns>The multiplication of the Matrix with the Vector [m,1].</returns>
        public static double[] Multiply(double[,] Matrix, double[] Vector)
        {
            int nRowsMatrix = Matrix.GetLength(0);
            int nColsMatrix = Matrix.GetLength(1);

            if (nColsMatrix != Vector.Length)
                return null;

            double[] Result = new double[nRowsMatrix];

            for (int Row = 0; Row < nRowsMatrix; Row++)
            {
                for (int Col = 0; Col < nColsMatrix; Col++)
                {
                    Result[Row] = Result[Row] + Matrix[Row, Col] * Vector[Col];
                }
            }

            return Result;
        }

        /// <summary>
        /// This function solves a linear system by using the Gauss Method.
        /// </summary>
        /// <param name="Matrix">Matrix of the system.</param>
        /// <param name="Vector">Array in column that matches the Solution (Vector).</param>
        public static void  SolverGauss(ref double[,] Matrix, ref double[] Vector)
        {
            double Multiplicator;
            double X;

            for (int i = 0; i < Vector.Length; i++)
            {

                for (int j = i + 1; j < Vector.Length; j++)
                {
                    // A zero pivot is replaced by ZERO, so singular systems produce huge values
                    // instead of throwing. No row pivoting is done.
                    if (MathEx.IsZero(Matrix[i,i]))
                        Matrix[i,i] = MathEx.ZERO;

                    Multiplicator = Matrix[j,i] / Matrix[i,i];

                    // The lower triangle is left uncleared; only the upper part and the vector are
                    // used during back-substitution.
                    for (int k = i + 1; k < Vector.Length; k++)
                    {
                        Matrix[j,k] = Matrix[j,k] - Multiplicator * Matrix[i,k];
                    }

                    Vector[j] = Vector[j] - Multiplicator * Vector[i];
                }
            }

            for (int j = Vector.Length - 1; j >= 0; j--)
            {
                X = Vector[j];

                for (int k = j + 1; k < Vector.Length; k++)
                {
                    X = X - Matrix[j,k] * Vector[k];
                }


                // A near-zero numerator gives exactly zero, which avoids dividing by the
                // ZERO-nudged pivots.
                if (MathEx.IsZero(X))
                    Vector[j] = 0;                
                else
                    Vector[j] = X / Matrix[j,j];
            }
        }


        /// <summary>
        /// This function resolves the Linear System equations by converting a matrix in diagonal.
        /// The solution is readed right in the Matrix -> Vector (interpolated).
        /// </summary>
        /// <param name="M">Matrix to be checked.</param>
        /// <param name="V">Vector to be checked.</param>
        /// <returns>True or False.</returns>
        public static bool SolverGaussPivot(ref double[,] M, ref double[] V)
        {
            int N = M.GetLength(0);
            int[] Indexes = new int[N];
            double Pivot;

            for (int i = 0; i < N; i++)
            {
                Indexes[i] = i;
            }

            for (int rowCount = 0; rowCount <= N - 1; rowCount++)
            {
                if (VerifyPivot(ref M, ref V, N, Indexes, rowCount))
                    return false;

                // The pivot is read after VerifyPivot, which may have swapped rows or nudged the
                // diagonal.
                Pivot = M[rowCount,rowCount];

                for (int i = 0; i < N; i++)
                {
                    M[rowCount,i] = M[rowCount,i] / Pivot;
                }

                V[rowCount] = V[rowCount] / Pivot;

                for (int i = 0; i < N; i++)
                {
                    if (i != rowCount)
                    {
                        // Pivot is reused here as the elimination factor for row i.
                        Pivot = M[i,rowCount];
                        for (int j = 0; j < N; j++)
                        {
                            M[i,j] = M[i,j] - Pivot * M[rowCount,j];
                        }
                        V[i] = V[i] - Pivot * V[rowCount];
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the determinant of a n order matrix. Function must be squared.
        /// </summary>
        /// <param name="M">Matrix.</param>
        /// <returns>The determinant.</returns>
        public static double Determinant(double[,] M)
        {
            int i;

            int ColumnsCount = M.GetLength(1);

            // Cofactor expansion along row 0 costs O(n!), which suits only small matrices. A 1×1
            // matrix is not handled, because it would recurse to 0×0.
            if (ColumnsCount == 2)
                return M[0,0] * M[1,1] - M[0,1] * M[1,0];
            else
            {
                double Result = 0;

                for (i = 0; i < ColumnsCount; i++)
                {
                    // Math.Pow(-1, i+2) equals (-1)^i, the cofactor sign.
                    Result = Result + Math.Pow(-1.0, i + 2) * M[0, i] * Determinant(GetR(M, 0, i));
                }

                return Result;
            }
        }


    }
}
