using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Bentley.Geometry
    {
    /// <summary>
    /// Setup and solution methods for a tridiagonal system.   Storage is allocated for subdiagonal, diagonal, superdiagonal, solution vector,
    /// and right side vector.
    /// </summary>
    /// <remarks>
    /// Useful constructors:<list type="bullet">
    /// <item><description> <see cref="TriDiagonalSystem(int)"/> creates a zeroed matrix ready to be filled.</description></item>
    /// </list>
    /// </remarks>
    [Description("Setup and solution methods for a tridiagonal system.   Storage is allocated for subdiagonal, diagonal, superdiagonal, solution vector, and right side vector.")]
    public class TriDiagonalSystem
        {
        /// <summary>Lower diagonal, indexed by rows.  (First entry does not participate in factoring.)</summary>
        [Description("Lower diagonal, indexed by rows.  (First entry does not participate in factoring.)")]
        double[] aLeft;
        /// <summary>Upper diagonal, indexed by rows.  (Last entry does not participate in factoring.)</summary>
        [Description("Upper diagonal, indexed by rows.  (Last entry does not participate in factoring.)")]
        double [] aRight;
        /// <summary>Main diagonal, indexed by rows.</summary>

        [Description("Main diagonal, indexed by rows.")]
        double [] aDiag;
        /// <summary>Right side vector</summary>
        [Description("Right side vector")]
        double [] b;
        /// <summary>Solution vector</summary>
        [Description("Solution vector")]
        double [] x;
        /// <summary>
        /// Factor moves RawMatrix to FactorOK or FactorFailed, and Defactor or Reset returns it to
        /// RawMatrix. Once factored, aLeft holds the L multipliers and aDiag holds the U pivots in
        /// place.
        /// </summary>
        enum DataState
            {
            RawMatrix   = 0,    //!< Data has been set but not faactored.
            FactorOK    = 1,    //!< Matrix has been successfully factored.
            FactorFailed= 2     //!< Matrix was tried but failed.
            }
        DataState dataState;
        /// <summary>
        /// Allocate a tridiagonal system of order n.
        /// </summary>
        [Description("Allocate a tridiagonal system of order n.")]
        public TriDiagonalSystem 
            (
            [Description("Number of equations in system.")]
            int n      //!< number of eqauations
            )
            {
            // All five arrays have length n, and Order reads aDiag.Length. Row i holds aLeft[i]
            // for column i-1 and aRight[i] for column i+1.
            aLeft = new double[n];
            aDiag = new double[n];
            aRight = new double[n];
            b = new double[n];
            x = new double[n];
            Reset ();
            }
        /// <summary>
        /// Reset to RawMatrix state with all coefficients zero.
        /// </summary>
        [Description("Reset to RawMatrix state with all coefficients zero.")]
        public void Reset
            (
            )
            {
            dataState = DataState.RawMatrix;
            int n = this.aDiag.Length;
            double[] argX = this.x;
            double[] argB = this.b;
            double[] argA1 = this.aDiag;
            double[] argA2 = this.aRight;
            double[] argA0 = this.aLeft;
            for (int i = 0; i < n; i++)
                {
                argX[i] = 0.0;
                argB[i] = 0.0;
                argA1[i] = 0.0;
                argA2[i] = 0.0;
                argA0[i] = 0.0;
                }
            }
        /// <summary>
        /// Install data in a row of the matrix.
        /// </summary>
        [Description("Install data in a row of the matrix.")]
        public void SetRow
            (
            [Description("row to update")]
            int row,        //!< [in] 0-based row index.
            [Description("Value to install to left of diagaonl.")]
            double left,     //!< [in] new value to left of diagonal
            [Description("Value to install on diagonal.")]
            double diag,     //<! [in] new value on diagonal
            [Description("Value to install to right of diagonal.")]
            double right     //!< [in] new value to right of diagonal
            )
            {
            // Writes the coefficients directly without changing dataState. Doing this on a
            // factored system mixes raw values into the stored factors.
            aLeft[row] = left;
            aDiag[row] = diag;
            aRight[row] = right;
            }
        /// <summary>
        /// Add to row of matrix.
        /// </summary>
        [Description("Add to row of matrix.")]
        public void AddToRow
            (
            [Description("row to update")]
            int row,        //!< [in] 0-based row index.
            [Description("Value to add to left of diagaonl.")]
            double left,     //!< [in] value to add to left of diagonal
            [Description("Value to add to diagaonl.")]
            double diag,     //<! [in] value to add on diagonal
            [Description("Value to add to right of diagaonl.")]
            double right     //!< [in] value to add to right of diagonal
            )
            {
            // Accumulates into whatever is stored. Only meaningful while the matrix is in
            // RawMatrix state.
            aLeft[row] += left;
            aDiag[row] += diag;
            aRight[row] += right;
            }

        /// <summary>
        /// Install data in the right side (B) vector.
        /// </summary>
        [Description("Install data in the right side (B) vector.")]
        public void SetB
            (
            [Description("Row to update")]
            int row,        //!< [in] 0-based row index.
            [Description("Value to install.")]
            double bb        //!< [in] new value for B vector at that row.
            )
            {
            b[row] = bb;
            }
        /// <summary>
        /// Add to an entry in the right side (B) vector.
        /// </summary>
        [Description("Add to an entry in the right side (B) vector.")]
        public void AddToB
            (
            [Description("Row to update")]
            int row,        //!< [in] 0-based row index.
            [Description("Value to add.")]
            double bb        //!< [in] new increment value for B vector at that row.
            )
            {
            b[row] += bb;
            }
        /// <summary>
        /// Access data from the right side (B) vector.
        /// </summary>
        [Description("Access data from the right side (B) vector.")]
        public
        double GetB
            (
            [Description("Row to access")]
            int row        //!< [in] 0-based row index
            )
            {
            return b[row];
            }
        /// <summary>
        /// Install data in a the solution (X) vector.
        /// </summary>
        [Description("Install data in a the solution (X) vector.")]
        public void SetX
            (
            [Description("Row to update")]
            int row,        //!< [in] 0-based row index.
            [Description("Value to install.")]
            double xx        //!< [in] new value for x vector at that row.
            )
            {
            x[row] = xx;
            }
        /// <summary>
        /// Access data from the the solution (X) vector.
        /// </summary>
        [Description("Access data from the the solution (X) vector.")]
        public double GetX
            (
            [Description("Row to access")]
            int row        //!< [in] 0-based row index
            )
            {
            return x[row];
            }
        /// <summary>
        /// Get method for matrix and vector order.
        /// </summary>
        public int Order
            {
            [Description("Get method for matrix and vector order.")]
            get {return this.aDiag.Length;}
            }
            
        /// <summary>Compute product of AX and save as B.</summary>
        [Description("Compute product of AX and save as B.")]
        [return:MarshalAs (UnmanagedType.U1)]
        public
        bool MultiplyAX
            (
            )
            {
            int n = this.aDiag.Length;
            // A failed factorization leaves partially overwritten coefficients, so no product can
            // be formed.
            if (this.dataState == DataState.FactorFailed)
                {
                return false;
                }
            else if (this.dataState == DataState.FactorOK)
                {
                // Factored form: first U*x, using the diagonal and superdiagonal, then L applied
                // from the bottom up. Running bottom-up lets each b[i] use the un-updated b[i-1].
                double[] argA1 = this.aDiag;
                int n1 = argA1.Length - 1;
                for (int i = 0; i < n1; i++)
                    {
                    b[i] = x[i] * argA1[i]              // main diagonal part
                                +   aRight[i] * x[i + 1];      //right of diagonal
                    }

                b[n1] = x[n1] * argA1[n1];    // corner
                for (int i = n1; i > 0; i--)
                    {
                    int im1 = i - 1;
                    b[i] = aLeft[i] * b[im1] + b[i];
                    }
                return true;
                }
            else
                {
                // Raw form: a direct three-term product per row. Row 0 has no left term and the
                // last row has no right term.
                double[] argA1 = this.aDiag;
                int n1 = argA1.Length;
                int n2 = n1 - 1;
                double[] argA2 = this.aRight;
                double[] argX = this.x;
                double[] argB = this.b;
                if (n1 == 1)
                    {
                    argB[0] = argX[0] * argA1[0];
                    return true;
                    }
                argB[0] = argA2[0] * argX[1]
                        + argX[0] * argA1[0];
                int i;
                for (i = 1; i < n2; i++)
                    {
                    argB [i] = argX [i + 1-2] * aLeft[i]
                                    + x[i] * argA1[i]
                                    + argA2[i] * argX[i + 1];
                    }
                argB[n2] = aLeft[n2] * x[n1 - 2] + argX[n2] * argA1[i];
                return true;
                }
            }
        /// <summary>
        /// Multiply the stored factors together to return to plain matrix form
        /// </summary>
        [Description("Multiply the stored factors together to return to plain matrix form")]
        [return:MarshalAs (UnmanagedType.U1)]
        public
        bool Defactor ()
            {
            // Already in raw form, so nothing to undo.
            if (this.dataState == DataState.RawMatrix)
                {
                return true;
                }
            else if (this.dataState == DataState.FactorFailed)
                {
                return false;
                }
            else
                {
                double[] argA1 = this.aDiag;
                int n = argA1.Length;
                double[] argA2 = this.aRight;
                double[] argA0 = this.aLeft;
                // Reverses Factor from the bottom row upward: diag[i] = u[i] + l[i]*right[i-1] and
                // left[i] = l[i]*u[i-1]. Running bottom-up keeps u[i-1] unmodified until its own
                // row is done.
                for (int i = n - 1, im1 = i - 1; i > 0; i--, im1--)
                    {
                    argA1[i] = argA2[im1] * argA0[i] + argA1[i];
                    argA0[i] = argA1[im1] * argA0[i];
                    }
                this.dataState = DataState.RawMatrix;
                return true;
                }
            }
        /// <summary>
        /// Factor the tridiagonal matrix to LU parts.  b, x, not altered.
        /// </summary>
        [Description("Factor the tridiagonal matrix to LU parts.  b, x, not altered.")]
        [return:MarshalAs (UnmanagedType.U1)]
        public
        bool Factor()
            {
            int im1;
            if(this.dataState == DataState.FactorOK)
                {
                return true;
                }
            else if (this.dataState != DataState.RawMatrix)
                {
                return false;
                }

            // Marked failed first so that an early return on a zero pivot leaves the state
            // consistent with the partially overwritten arrays.
            this.dataState = DataState.FactorFailed;

            double[] argA1 = this.aDiag;
            int n1 = argA1.Length-1;
            for(int i = 1;i<=n1;i++)
                {
                im1 = i - 1;
                double piv;
                // Elimination without pivoting. A zero, or a pivot unsafe to divide by, in any
                // earlier diagonal aborts the factoring. aLeft[i] becomes the multiplier l[i].
                if(!Geometry.SafeDivide (out piv, aLeft [i], argA1[im1], 0.0))
                    {
                    return false;
                    }
                aLeft[i] = piv;
                argA1 = this.aDiag;
                // Updated pivot: u[i] = d[i] - right[i-1] * l[i].
                argA1[i] = argA1[i] - aRight[im1] * piv;
                } 
            if (n1 >= 0 && argA1[n1] == 0.0)
                {
                return false;
                }
            this.dataState = DataState.FactorOK;
            return true;
            }
        /// <summary>
        /// Solve AX=B.  A is left in factored state.  B unchanged.  vectorB and vectorX may be the same array.
        /// </summary>
        [Description("Solve AX=B.  A is left in factored state.  B unchanged.  vectorB and vectorX may be the same array.")]
        [return:MarshalAs (UnmanagedType.U1)]
        public
        bool FactorAndBackSubstitute(DPoint3d[] vectorB, DPoint3d[] vectorX)
            {
            int n = this.aDiag.Length;
            // Both arrays must hold at least Order entries; a longer array has only its first n
            // entries used.
            if(vectorB.Length < n || vectorX.Length < n)
                return false;
            int n1 = n - 1;
            if(!Factor ())
                return false;
            // at this point, the array is factored.
            int argio;
            int i;

            // Skipping the copy when the arrays are the same is what lets B and X share storage.
            if(vectorB != vectorX)
                {
                Array.Copy ((Array)vectorB, (Array)vectorX,  n);
                }
            // Forward pass with the unit-lower L, applied to x, y and z independently as three
            // right sides.
            for(i = 1;i<n;i++)
                {
                double piv = aLeft [i];
                int im1 = i - 1;
                vectorX[i].x = vectorX[i].x - vectorX[im1].x * piv;
                vectorX[i].y = vectorX[i].y - vectorX[im1].y * piv;
                vectorX[i].z = vectorX[i].z - vectorX[im1].z * piv;
                } 
            double[] argS1 = this.aDiag;
            // Factor checked the last pivot too, so it is nonzero here.
            double invPivot = 1.0 / argS1[n1];
            vectorX[n1].x = vectorX[n1].x * invPivot;
            vectorX[n1].y = vectorX[n1].y * invPivot;
            vectorX[n1].z = vectorX[n1].z * invPivot;

            argio = n1 - 1;
            if (argio >= 0)
                {
                double[] argS2 = this.aRight;
                // Backward pass with U: i stays one row below argio.
                for(i = argio + 1;argio>=0;argio--,i--)
                    {
                    double argdp = argS2[argio];
                    invPivot = 1.0 / argS1[argio];
                    vectorX[argio].x=  (vectorX[argio].x - vectorX[i].x * argdp) * invPivot;
                    vectorX[argio].y=  (vectorX[argio].y - vectorX[i].y * argdp) * invPivot;
                    vectorX[argio].z=  (vectorX[argio].z - vectorX[i].z * argdp) * invPivot;
                    }
                }

            return true;
            }
        /// <summary>
        /// Solve AX=B.  A is left in factored state.  B unchanged.
        /// </summary>
        [Description("Solve AX=B.  A is left in factored state.  B unchanged.")]
        [return:MarshalAs (UnmanagedType.U1)]
        public
        bool FactorAndBackSubstitute()
            {
            int n = this.aDiag.Length;
            int n1 = n - 1;
            if(!Factor ())
                return false;
            // at this point, the array is factored.
            int argio;
            int i;

            // Solves into the x array, leaving b as it was.
            for(i = 0;i<n;i++)
                {
                this.x[i] =b[i];
                } 
            double[] argX = this.x;
            for(i = 1;i<n;i++)
                {
                double[] argA0 = this.aLeft;
                double piv = argA0[i];
                argX = this.x;
                double argdp = argX[i - 1];
                argX[i] = argX[i] - argdp * piv;
                } 

            argX = this.x;
            double[] argA1 = this.aDiag;
            // As in the point version, Factor has checked the last pivot.
            argX[n1] = argX[n1] / argA1[n1];
            argio = n1 - 1;
            if (argio >= 0)
                {
                double[] argS2 = this.aRight;
                for(i = argio + 1;argio>=0;argio--,i--)
                    {
                    double argdq = argS2[argio];
                    argX[argio]=  (argX[argio] - argX[i] * argdq) / argA1[argio];
                    }
                }

            return true;
            }
        /// <summary>
        /// Allocate a complete copy.
        /// </summary>
        [Description("Allocate a complete copy.")]
        public
        TriDiagonalSystem Copy ()
            {
            int n = this.aDiag.Length;
            TriDiagonalSystem result = new TriDiagonalSystem (n);
            for (int i = 0; i < n; i++)
                {
                result.aLeft[i] = aLeft[i];
                result.aDiag[i] = aDiag[i];
                result.aRight[i] = aRight[i];
                result.x[i] = x[i];
                result.b[i] = b[i];
                }
            // The copy keeps the factored or raw state, so its arrays are interpreted the same way
            // as the source.
            result.dataState = this.dataState;
            return result;
            }
        /// <summary>
        /// Print system to console.
        /// </summary>
        [Description("Print system to console.")]
        public
        void Print 
            (
            [Description("Title string")]
            string title,        //!< [in] title string
            DPoint3d[] xyzB          //!< [in] second RHS, to print as DPoint3d array
            )
            {
            int n = aDiag.Length;
            Console.WriteLine (title);
            Console.Write ("<TridiagonalMatrix n=\""); Console.Write (n);Console.Write ("\"");
            switch (dataState)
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
                // xyzB must have at least Order entries. The b array is not printed by this
                // overload.
                Console.WriteLine ("   {0} [{1} {2} {3}][{4}]  [{5} {6} {7}]", i,
                                            aLeft[i],
                                            aDiag[i],
                                            aRight[i],
                                            x[i],
                                            xyzB[i].x,
                                            xyzB[i].y,
                                            xyzB[i].z
                                            );
                }

            Console.WriteLine ("</TrDiagonalMatrix>");
            }
        /// <summary>
        /// Print system to console.
        /// </summary>
        [Description("Print system to console.")]
        public
        void Print 
            (
            [Description("Title string")]
            string title         //!< [in] title string
            )
            {
            int n = aDiag.Length;
            Console.WriteLine (title);
            Console.Write ("<TridiagonalMatrix n=\""); Console.Write (n);Console.Write ("\"");
            switch (dataState)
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
                                            aLeft[i],
                                            aDiag[i],
                                            aRight[i],
                                            x[i],
                                            b[i]
                                            );
                }

            Console.WriteLine ("</TrDiagonalMatrix>");
            }
        }


    }
