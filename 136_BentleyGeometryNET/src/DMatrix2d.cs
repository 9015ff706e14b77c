using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Bentley.GeometryNET
    {
    /// <summary>
    /// 2x2 matrix with double precision entries coffxx, coffxy, coffyx, coffyy
    /// </summary>
    [Serializable]
    public struct DMatrix2d
        {

        ///<summary>
        ///Identity matrix.
        ///</summary>
        public static readonly DMatrix2d Identity = Scale (1.0);
        /// <summary>
        /// Both static matrices are built with Scale and share no storage with callers, because the
        /// type is a value type and each use copies it.
        /// </summary>
        public static readonly DMatrix2d Zero = Scale (0.0);

        /// <summary>
        /// This is the relative tolerance used only by TryInvert. It scales the determinant
        /// threshold by the size of the cross terms in alt.
        /// </summary>
        private static double s_invertTol = 1e-12;

        internal double coffxx;
        internal double coffxy;
        internal double coffyx;
        internal double coffyy;

        public double XX
            {get{return coffxx;}set{coffxx = value;}}

        public double XY
            {get{return coffxy;}set{coffxy = value;}}

        public double YX
            {get{return coffyx;}set{coffyx = value;}}

        public double YY
            {get{return coffyy;}set{coffyy = value;}}


        /// <summary>
        /// Return a 32-bit hash of the 4 doubles in this instance.
        /// </summary>
        /// <returns>Bitwise xor of hashes of the four entries</returns>
        public override int GetHashCode()
            {
            // Equal matrices hash equal because each entry's double hash is combined with xor.
            // Note that swapping entries, for example taking the transpose, leaves the hash
            // unchanged.
            return coffxx.GetHashCode () ^ (coffxy.GetHashCode () ^ (coffyx.GetHashCode () ^ (coffyy.GetHashCode ())));
            }



        /// <summary>
        /// Mutiply two matrices A and B. Determine effect on coordinates of the first operand A.
        /// </summary>
        /// <param name="matrixA">First matrix of product.</param>
        /// <param name="matrixB">Second matrix of product.</param>
        /// <returns>DMatrix2d, product of DMatrix2d A and DMatrix2d B</returns>
        public static DMatrix2d operator * (
            [System.ComponentModel.Description ("First matrix of product.")] DMatrix2d matrixA,
            [System.ComponentModel.Description ("Second matrix of product.")] DMatrix2d matrixB
            )
            {
            // This is the standard product A*B, applied to column vectors. B acts first, then A.
            // Entry xx is row x of A dotted with column x of B. For A = [[1,2],[3,4]] and B =
            // Identity, the result is A.
            DMatrix2d result = default (DMatrix2d);
            result.coffxx = matrixB.coffxx * matrixA.coffxx + matrixA.coffxy * matrixB.coffyx;
            result.coffxy = matrixB.coffxy * matrixA.coffxx + matrixB.coffyy * matrixA.coffxy;
            result.coffyx = matrixA.coffyx * matrixB.coffxx + matrixA.coffyy * matrixB.coffyx;
            result.coffyy = matrixA.coffyx * matrixB.coffxy + matrixA.coffyy * matrixB.coffyy;

            return result;
            }

        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method* (vector, matrix)                                       |
        | @param vector vector to multiply by matrix                      |
        | @param matrix matrix operand                                    |
        | @return product of vector * matrix                              |
        |                                                                 |
        +-----------------------------------------------------------------*/
        public static DVector2d operator * (
            [System.ComponentModel.Description ("vector factor")] DVector2d vector,
            [System.ComponentModel.Description ("matrix factor")] DMatrix2d matrix
            )
            {
            double a, b;
            double x = vector.x;
            double y = vector.y;

            a = x;
            b = y;

            // A row vector multiplied on the left is the transpose of the matrix times the vector.
            // For matrix [[1,2],[3,4]] and vector (1,0), the result is (1,2), row x, not column x.
            DVector2d product = new DVector2d (matrix.coffxx * a + matrix.coffyx * b, matrix.coffxy * a + matrix.coffyy * b);
            return product;
            }
    
    
        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method * (matrix, vector)                                      |
        | @param matrix matrix operand                                    |
        | @param vector vector to multiply by matrix                      |
        | @return product of matrix * vector                              |
        |                                                                 |
        +-----------------------------------------------------------------*/
        public static DVector2d operator * (
            [System.ComponentModel.Description ("matrix factor")] DMatrix2d matrix,
            [System.ComponentModel.Description ("vector factor")] DVector2d vector
            )
            {
            double a, b;
            double x = vector.x;
            double y = vector.y;

            a = x;
            b = y;

            // The column vector is multiplied on the right. For [[1,2],[3,4]] and (1,0), the
            // result is (1,3), the x column.
            DVector2d product = new DVector2d (matrix.coffxx * a + matrix.coffxy * b, matrix.coffyx * a + matrix.coffyy * b);


            return product;
            }
    
    
    
        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method * (double,matrix)                                       |
        | @param scalar operand                                           |
        | @param matrix matrix operand                                    |
        | @return product of scalar * matrix                              |
        |                                                                 |
        +-----------------------------------------------------------------*/
        public static DMatrix2d operator * (
            [System.ComponentModel.Description ("factor")] double factor,
            [System.ComponentModel.Description (" right operand")] DMatrix2d right
            )
            {
            
            DMatrix2d product;

            product.coffxx = right.coffxx * factor;
            product.coffxy = right.coffxy * factor;

            product.coffyx = right.coffyx * factor;
            product.coffyy = right.coffyy * factor;


            return product;
            }
    
    
        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method * (matrix, double)                                      |
        | @param matrix matrix operand                                    |
        | @param scalar operand                                           |
        | @return product of matrix * scalar                              |
        |                                                                 |
        +-----------------------------------------------------------------*/
        public static DMatrix2d operator * (
            [System.ComponentModel.Description (" left operand")] DMatrix2d left,
            [System.ComponentModel.Description ("factor")] double factor
            )
            {
            
            DMatrix2d product;

            
            product.coffxx = left.coffxx * factor;
            product.coffxy = left.coffxy * factor;

            product.coffyx = left.coffyx * factor;
            product.coffyy = left.coffyy * factor;

            return product;
            }
      
          /*-----------------------------------------------------------------+
          |                                                                 |
          |                                                                 |
          | @method multiply (matrix, matrix, matrix)                       |
          | @param matrixM matrix operand                                   |
          | @param matrixN matrix operand                                   |
          | @param matrixO matrix operand                                   |
          | @return product of matrixM * matrixN * matrixO                  |
          |                                                                 |
          +-----------------------------------------------------------------*/
        /// <summary>
        /// Multiplies three matrices in the order given.
        /// </summary>
        public static DMatrix2d Multiply
        (
        [System.ComponentModel.Description ("First matrix of product.")] DMatrix2d matrixA,
        [System.ComponentModel.Description ("Second matrix of product.")] DMatrix2d matrixB,
        [System.ComponentModel.Description ("Third matrix of product.")] DMatrix2d matrixC
        )
            {
            // Evaluated as (A*B)*C, so C acts first on a column vector, then B, then A.
            return Multiply (Multiply(matrixA,matrixB), matrixC);
            }
          /*-----------------------------------------------------------------+
          |                                                                 |
          |                                                                 |
          | @method multiply (matrix, matrix)                               |
          | @param matrixM matrix operand                                   |
          | @param matrixN matrix operand                                   |
          | @return product of matrixM * matrixN                            |
          |                                                                 |
          +-----------------------------------------------------------------*/
        /// <summary>
        /// Multiplies two matrices in the order given.
        /// </summary>
        public static DMatrix2d Multiply
        (
        [System.ComponentModel.Description ("First matrix of product.")] DMatrix2d matrixA,
        [System.ComponentModel.Description ("Second matrix of product.")] DMatrix2d matrixB
        )
            {
    
            // Same formula as operator *. Keep the two in step if either changes.
            DMatrix2d product = default (DMatrix2d);
            product.coffxx = matrixB.coffxx * matrixA.coffxx + matrixA.coffxy * matrixB.coffyx;
            product.coffxy = matrixB.coffxy * matrixA.coffxx + matrixB.coffyy * matrixA.coffxy;
            product.coffyx = matrixA.coffyx * matrixB.coffxx + matrixA.coffyy * matrixB.coffyx;
            product.coffyy = matrixA.coffyx * matrixB.coffxy + matrixA.coffyy * matrixB.coffyy;
        
            return product;
            }
        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method* (vector,matrix)                                        |
        | @param vector Vector                                            |
        | @param matrix Matrix                                            |
        | @return product of vector * matrix                              |
        |                                                                 |
        +-----------------------------------------------------------------*/

        /// <summary>
        /// Multiplies a vector by a matrix
        /// </summary>
        /// <returns> A DVector2d.</returns>
        public static DVector2d Multiply
            (
            [System.ComponentModel.Description ("vector factor")] DVector2d vector,
            [System.ComponentModel.Description ("matrix factor")] DMatrix2d matrix
            )
            {
            double a, b;
            double x = vector.x;
            double y = vector.y;

            a = x;
            b = y;
            // This is the row-vector form, identical to operator *(vector, matrix). It equals
            // MultiplyTranspose(vector).
            DVector2d product = new DVector2d (matrix.coffxx * a + matrix.coffyx * b, matrix.coffxy * a + matrix.coffyy * b);

            return product;
            }


        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method* (x,y,matrix)                                           |
        | @param x x Vector Component                                     |
        | @param y y Vector Component                                     |
        | @param matrix Matrix                                            |
        | @return product of (x,y) * matrix                               |
        |                                                                 |
        +-----------------------------------------------------------------*/

        /// <summary>
        /// Multiplies a vector by a matrix and returns product as a vector
        /// </summary>
        /// <returns> A DVector2d.</returns>
        public static DVector2d Multiply
            (
            [System.ComponentModel.Description ("x cmoponent of vector on right")] double x,
            [System.ComponentModel.Description ("y cmoponent of vector on right")] double y,
            [System.ComponentModel.Description ("matrix factor")] DMatrix2d matrix
            )
            {
            // This is the row-vector form with the components passed separately. (x,y) sits on the
            // left of the matrix.
            DVector2d product = new DVector2d (matrix.coffxx * x + matrix.coffyx * y, matrix.coffxy * x + matrix.coffyy * y);

            return product;
            }






        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method* (matrix, x, y)                                         |
        | @param matrix Matrix                                            |
        | @param x x Vector Component                                     |
        | @param y y Vector Component                                     |
        | @return product of (matrix * x, y)                              |
        |                                                                 |
        +-----------------------------------------------------------------*/

        /// <summary>
        /// Multiplies a vector (x,y) by a matrix and returns product as a vector
        /// </summary>
        /// <returns> A DVector2d.</returns>
        public static DVector2d Multiply
            (
            [System.ComponentModel.Description ("matrix factor")] DMatrix2d matrix,
            [System.ComponentModel.Description ("x component of vector on right")] double x,
            [System.ComponentModel.Description ("y component of vector on right")] double y
            )
            {
            // This is the column-vector form with separate components, the same as matrix * (x,y).
            DVector2d product = new DVector2d (matrix.coffxx * x + matrix.coffxy * y, matrix.coffyx * x + matrix.coffyy * y);

            return product;
            }

        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method* (matrix, vector)                                       |
        | @param matrix Matrix                                            |
        | @param vector Vector                                            |
        | @return product of matrix * vector                              |
        |                                                                 |
        +-----------------------------------------------------------------*/

        /// <summary>
        /// Multiplies a matrix by a vector
        /// </summary>
        /// <returns> A DVector2d.</returns>
        public static DVector2d Multiply
            (
            [System.ComponentModel.Description ("matrix factor")] DMatrix2d matrix,
            [System.ComponentModel.Description ("vector factor")] DVector2d vector
            )
            {
            double a, b;
            double x = vector.x;
            double y = vector.y;

            a = x;
            b = y;
            DVector2d product = new DVector2d (matrix.coffxx * a + matrix.coffxy * b, matrix.coffyx * a + matrix.coffyy * b);

            return product;
            }
        /// <summary>
        /// Multiply a vector.
        /// </summary>
        /// <returns> A DVector2d - the original vector multiplied by D.Matric2d.</returns>
        [System.ComponentModel.Description ("Multiply a vector.")]
        public DVector2d Multiply
        (
        [System.ComponentModel.Description ("Original vector")] DVector2d    vector
        )
            {
            // The instance form multiplies this matrix by a column vector, matching the static
            // Multiply(matrix, vector).
            DVector2d result = new DVector2d (coffxx * vector.x + coffxy * vector.y, coffyx * vector.x + coffyy * vector.y);
            return result;
            }


        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method multiply (double, matrix)                               |
        | @param scalar operand                                           |
        | @param matrix matrix operand                                    |
        | @return product of scalar * matrix                              |
        |                                                                 |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Multiplies a scalar times a matrix
        /// </summary>
        /// <returns> A DMatrix2d product of scalar * right</returns>
        public static DMatrix2d Multiply
            (
            [System.ComponentModel.Description ("factor")] double factor,
            [System.ComponentModel.Description (" right operand")] DMatrix2d right
            )
            {
            
            DMatrix2d product;

            product.coffxx = right.coffxx * factor;
            product.coffxy = right.coffxy * factor;

            product.coffyx = right.coffyx * factor;
            product.coffyy = right.coffyy * factor;


            return product;
            }




        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method multiply (matrix, double)                               |
        | @param matrix matrix operand                                    |
        | @param scalar operand                                           |
        | @return product of matrix * scalar                              |
        |                                                                 |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Multiplies a matrix times a scalar.
        /// </summary>
        /// <returns> A DMatrix2d product of left * factor</returns>
        public static DMatrix2d Multiply
            (
            [System.ComponentModel.Description (" left operand")] DMatrix2d left,
            [System.ComponentModel.Description ("factor")] double factor
            )
            {
            
            DMatrix2d product;

            product.coffxx = left.coffxx * factor;
            product.coffxy = left.coffxy * factor;

            product.coffyx = left.coffyx * factor;
            product.coffyy = left.coffyy * factor;

            return product;
            }
        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method + (matrix,matrix)                                       |
        | @param left left operand                                        |
        | @param right right operand                                      |
        | @return matrix sum of left and right                            |
        |                                                                 |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Adds two matrices element by element.
        /// </summary>
        /// <returns> A DMatrix2d sum of left + right </returns>
        public static DMatrix2d operator + (
            [System.ComponentModel.Description (" left operand")] DMatrix2d left,
            [System.ComponentModel.Description (" right operand")] DMatrix2d right
            )
            {
            DMatrix2d sum;


            sum.coffxx = left.coffxx + right.coffxx;
            sum.coffxy = left.coffxy + right.coffxy;

            sum.coffyx = left.coffyx + right.coffyx;
            sum.coffyy = left.coffyy + right.coffyy;

            return sum;
            }

        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method add (x, weight, n)                                      |
        | @param x first matrix                                           |
        | @param indexX0  x array index                                   |
        | @param weight weight array                                      |
        | @param indexW0 weight array index                               |
        | @param n count to accumulate                                    |
        | @return sum of the products x[i] * w[i]                         |
        |                                                                 |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Adds products of components of a matrix from a list and corresponding weights in another list.
        /// </summary>
        /// <returns> A DMatrix2d sum.</returns>
        public static DMatrix2d Add
            (
            [System.ComponentModel.Description ("DMatrix2d values")] IList<DMatrix2d> values,
            [System.ComponentModel.Description ("indexValue0")] int indexValue0,
            [System.ComponentModel.Description ("DMatrix2d weights")] IList<double> weights,
            [System.ComponentModel.Description ("indexWeight0")] int indexWeight0,
            [System.ComponentModel.Description ("n")] int n
            )
            {
            // The sum starts at Zero, so a negative or zero n yields exactly the zero matrix.
            DMatrix2d sum = DMatrix2d.Zero;
            // A count of zero or less returns the zero matrix without touching either list.
            if (0 < n)
                {

                // The weight index k walks from indexWeight0, and the value index is k + kOffset,
                // which is indexValue0 + i. A single counter therefore serves both lists, which
                // may start at different offsets.
                int k = indexWeight0;
                DMatrix2d product;
                int kOffset = indexValue0 - indexWeight0;
                // Exactly n terms are read. Both lists must hold n entries past their start
                // indices, otherwise the IList indexer throws.
                for (int count = n; count > 0; count--, k++)
                    {
                    product = values[kOffset + k] * weights[k];

                    // The weighted terms are accumulated in list order, which fixes the
                    // floating-point rounding of the sum.
                    sum += product;
                    }
                }
            return sum;
            }
        /// <summary>
        /// Adds all products of DMatrix2d components in one collection with doubles in another collection up to the end of the smaller collection.
        /// </summary>
        /// <returns> A DMatrix2d sum.</returns>
        public static DMatrix2d Add
            (
            [System.ComponentModel.Description ("DMatrix2d values")] IEnumerable<DMatrix2d> values,
            [System.ComponentModel.Description ("DMatrix2d weights")] IEnumerable<double> weights
            )
            {
            DMatrix2d sum;
            IEnumerator<DMatrix2d> valueEnumerator = values.GetEnumerator ();
            IEnumerator<double> weightEnumerator = weights.GetEnumerator ();
            
            sum = DMatrix2d.Zero;
            // An empty values sequence returns Zero without starting the weights enumerator.
            if (valueEnumerator.MoveNext ())
                {
                while (weightEnumerator.MoveNext ())
                    {
                    DMatrix2d product = DMatrix2d.Multiply (valueEnumerator.Current, weightEnumerator.Current);

                    sum += product;
                    // The loop stops at the end of whichever sequence is shorter, so extra values
                    // or extra weights are ignored. Three values with two weights sum only the
                    // first two products.
                    if (!valueEnumerator.MoveNext ())
                        break;
                    }
                }
            return sum;
            }




        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method add (termA, scaleA, termB, scaleB, termC, scaleC)       |
        | @param termA first term                                         |
        | @param scaleA scale factor for first term                       |
        | @param termB second term                                        |
        | @param scaleB scale factor for second second term               |
        | @param termC third term                                         |
        | @param scaleC scale factor for third third term                 |
        | @return matrix that is ((scaleA * termA) + (scaleB * termB) + (scaleC * termC) |
        |                                                                 |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Scale and add 3 matrices 
        /// </summary>
        /// <returns> A DMatrix2d sum.</returns>
        public static DMatrix2d Add
            (
            [System.ComponentModel.Description ("first term")] DMatrix2d termA,
            [System.ComponentModel.Description ("scaleA")] double scaleA,
            [System.ComponentModel.Description ("second term")] DMatrix2d termB,
            [System.ComponentModel.Description ("scaleB")] double scaleB,
            [System.ComponentModel.Description ("third term")] DMatrix2d termC,
            [System.ComponentModel.Description ("scaleC")] double scaleC
            )
            {
            DMatrix2d sum;


            sum.coffxx = (termA.coffxx * scaleA + termB.coffxx * scaleB + termC.coffxx * scaleC);
            sum.coffxy = (termA.coffxy * scaleA + termB.coffxy * scaleB + termC.coffxy * scaleC);

            sum.coffyx = (termA.coffyx * scaleA + termB.coffyx * scaleB + termC.coffyx * scaleC);
            sum.coffyy = (termA.coffyy * scaleA + termB.coffyy * scaleB + termC.coffyy * scaleC);

            return sum;
            }



        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method add (termA, scaleA, termB, scaleB)                      |
        | @param termA first term                                         |
        | @param scaleA scale factor for first term                       |
        | @param termB second term                                        |
        | @param scaleB scale factor for second second term               |
        | @return matrix that is ((scaleA * termA) + (scaleB * termB)     |
        |                                                                 |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Scale and add 2 matrices 
        /// </summary>
        /// <returns> A DMatrix2d sum</returns>
        public static DMatrix2d Add
            (
            [System.ComponentModel.Description ("first term")] DMatrix2d termA,
            [System.ComponentModel.Description ("scaleA")] double scaleA,
            [System.ComponentModel.Description ("second term")] DMatrix2d termB,
            [System.ComponentModel.Description ("scaleB")] double scaleB
            )
            {
            DMatrix2d sum;


            sum.coffxx = (termA.coffxx * scaleA + termB.coffxx * scaleB);
            sum.coffxy = (termA.coffxy * scaleA + termB.coffxy * scaleB);

            sum.coffyx = (termA.coffyx * scaleA + termB.coffyx * scaleB);
            sum.coffyy = (termA.coffyy * scaleA + termB.coffyy * scaleB);

            return sum;
            }



        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method add (origin, termA, scaleA, termB, scaleB, termC, scaleC) |
        | @param origin base origin                                       |
        | @param termA first term                                         |
        | @param scaleA scale factor for first term                       |
        | @param termB second term                                        |
        | @param scaleB scale factor for second second term               |
        | @param termC third term                                         |
        | @param scaleC scale factor for third third term                 |
        | @return matrix that is (origin + (scaleA * termA) + (scaleB * termB) + (scaleC * termC) |
        |                                                                 |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Scale and add 3 matrices to another matrix
        /// </summary>
        /// <returns> A DMatrix2d sum.</returns>
        public static DMatrix2d Add
            (
            [System.ComponentModel.Description ("base")] DMatrix2d origin,
            [System.ComponentModel.Description ("first term")] DMatrix2d termA,
            [System.ComponentModel.Description ("scaleA")] double scaleA,
            [System.ComponentModel.Description ("second term")] DMatrix2d termB,
            [System.ComponentModel.Description ("scaleB")] double scaleB,
            [System.ComponentModel.Description ("third term")] DMatrix2d termC,
            [System.ComponentModel.Description ("scaleC")] double scaleC
            )
            {
            DMatrix2d sum;


            // The scaled first term is added before the origin. The sum order fixes the
            // floating-point rounding, so rearranging these terms can change results in the last
            // bits.
            sum.coffxx = (termA.coffxx * scaleA + origin.coffxx + termB.coffxx * scaleB + termC.coffxx * scaleC);
            sum.coffxy = (termA.coffxy * scaleA + origin.coffxy + termB.coffxy * scaleB + termC.coffxy * scaleC);

            sum.coffyx = (termA.coffyx * scaleA + origin.coffyx + termB.coffyx * scaleB + termC.coffyx * scaleC);
            sum.coffyy = (termA.coffyy * scaleA + origin.coffyy + termB.coffyy * scaleB + termC.coffyy * scaleC);

            return sum;
            }



        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method add (origin, termA, scaleA, termB, scaleB)              |
        | @param origin base origin                                       |
        | @param termA first term                                         |
        | @param scaleA scale factor for first term                       |
        | @param termB second term                                        |
        | @param scaleB scale factor for second term                      |
        | @return matrix that is (origin + (scaleA * termA) + (scaleB * termB)) |
        |                                                                 |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Scale and add two matrices to another matrix
        /// </summary>
        /// <returns> A DMatrix2d sum.</returns>
        public static DMatrix2d Add
            (
            [System.ComponentModel.Description ("base")] DMatrix2d origin,
            [System.ComponentModel.Description ("first term")] DMatrix2d termA,
            [System.ComponentModel.Description ("scaleA")] double scaleA,
            [System.ComponentModel.Description ("second term")] DMatrix2d termB,
            [System.ComponentModel.Description ("scaleB")] double scaleB
            )
            {
            DMatrix2d sum;


            // This uses the same summation order as the three-term origin overload: the scaled
            // termA, then the origin, then the scaled termB.
            sum.coffxx = (termA.coffxx * scaleA + origin.coffxx + termB.coffxx * scaleB);
            sum.coffxy = (termA.coffxy * scaleA + origin.coffxy + termB.coffxy * scaleB);

            sum.coffyx = (termA.coffyx * scaleA + origin.coffyx + termB.coffyx * scaleB);
            sum.coffyy = (termA.coffyy * scaleA + origin.coffyy + termB.coffyy * scaleB);

            return sum;
            }



        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method add (origin, termA, scaleA)                             |
        | @param origin base origin                                       |
        | @param termA first term                                         |
        | @param scaleA scale factor for first term                       |
        | @return matrix that is (origin + (scaleA * termA)               |
        |                                                                 |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Scale and add a matrix to to another matrix
        /// </summary>
        /// <returns> A DMatrix2d sum.</returns>
        ///
        public static DMatrix2d Add
            (
            [System.ComponentModel.Description (" base")] DMatrix2d origin,
            [System.ComponentModel.Description (" first term")] DMatrix2d termA,
            [System.ComponentModel.Description ("scaleA")] double scaleA
            )
            {
            DMatrix2d sum;


            // The result is origin + scaleA * termA. With scaleA 0, it reproduces origin exactly.
            sum.coffxx = (termA.coffxx * scaleA + origin.coffxx);
            sum.coffxy = (termA.coffxy * scaleA + origin.coffxy);

            sum.coffyx = (termA.coffyx * scaleA + origin.coffyx);
            sum.coffyy = (termA.coffyy * scaleA + origin.coffyy);

            return sum;
            }

        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method sum(matrix,matrix)                                      |
        | @param left left operand                                        |
        | @param right right operand                                      |
        | @return matrix                                                  |
        |                                                                 |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Add two matrices
        /// </summary>
        /// <returns> A DMatrix2d sum.</returns>
        public static DMatrix2d Add
            (
            [System.ComponentModel.Description (" left operand")] DMatrix2d left,
            [System.ComponentModel.Description (" right operand")] DMatrix2d right
            )
            {
            DMatrix2d sum;


            sum.coffxx = left.coffxx + right.coffxx;
            sum.coffxy = left.coffxy + right.coffxy;

            sum.coffyx = left.coffyx + right.coffyx;
            sum.coffyy = left.coffyy + right.coffyy;

            return sum;
            }



        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method - (matrix)                                              |
        | @param term term to negate                                      |
        | @return matrix                                                  |
        |                                                                 |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Returns the negative of a matrix.
        /// </summary>
        /// <returns> A DMatrix2d negative.</returns>
        public static DMatrix2d operator - (
            [System.ComponentModel.Description ("term")] DMatrix2d term
            )
            {
            DMatrix2d difference;


            difference.coffxx = -term.coffxx;
            difference.coffxy = -term.coffxy;

            difference.coffyx = -term.coffyx;
            difference.coffyy = -term.coffyy;

            return difference;
            }
        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method - (matrix,matrix)                                       |
        | @param left left operand                                        |
        | @param right right operand                                      |
        | @return matrix                                                  |
        |                                                                 |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Subtract one matrices from another
        /// </summary>
        /// <returns> A DMatrix2d difference.</returns>
        public static DMatrix2d operator - (
            [System.ComponentModel.Description (" left operand")] DMatrix2d left,
            [System.ComponentModel.Description (" right operand")] DMatrix2d right
            )
            {
            DMatrix2d difference;


            difference.coffxx = left.coffxx - right.coffxx;
            difference.coffxy = left.coffxy - right.coffxy;

            difference.coffyx = left.coffyx - right.coffyx;
            difference.coffyy = left.coffyy - right.coffyy;

            return difference;
            }

        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method subtract (matrix,matrix)                                |
        | @param left left operand                                        |
        | @param right right operand                                      |
        | @return matrix                                                  |
        |                                                                 |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Subtract two matrices in the order left - right.
        /// </summary>
        /// <returns> A DMatrix2d difference .</returns>
        public static DMatrix2d Subtract
            (
            [System.ComponentModel.Description (" left operand")] DMatrix2d left,
            [System.ComponentModel.Description (" right operand")] DMatrix2d right
            )
            {
            DMatrix2d difference;


            difference.coffxx = left.coffxx - right.coffxx;
            difference.coffxy = left.coffxy - right.coffxy;

            difference.coffyx = left.coffyx - right.coffyx;
            difference.coffyy = left.coffyy - right.coffyy;

            return difference;
            }


        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method negate(matrix)                                          |
        | @param DMatrix2d term                                           |
        | @return matrix                                                  |
        |                                                                 |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Returns the negative of a term
        /// </summary>
        /// <returns> A DMatrix2d negative.</returns>
        public static DMatrix2d Negate
            (
            [System.ComponentModel.Description ("term")] DMatrix2d term
            )
            {
            DMatrix2d result;


            result.coffxx = -term.coffxx;
            result.coffxy = -term.coffxy;

            result.coffyx = -term.coffyx;
            result.coffyy = -term.coffyy;
            return result;
            }


        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method interpolate(left,ratio,right)                           |
        | @param left left operand                                        |
        | @param ratio fractional point                                   |
        | @param right right operand                                      |
        | @return matrix transform combination of left and right          |
        |                                                                 |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Return a matrix that applies a fraction from left to right.
        /// </summary>
        public static DMatrix2d Interpolate
    (
    [System.ComponentModel.Description (" left operand")] DMatrix2d left,
    [System.ComponentModel.Description ("fraction")] double fraction,
    [System.ComponentModel.Description (" right operand")] DMatrix2d right
    )
            {
            double    axx, axy, ayx, ayy;
            DMatrix2d    result;

            axx = left.coffxx;
            // Each entry is left + fraction*(right - left). A fraction of 0 reproduces left
            // exactly, and 0.5 gives the entrywise average. Fractions outside 0..1 extrapolate.
            result.coffxx = (right.coffxx - axx) * fraction + axx;

            axy = left.coffxy;
            result.coffxy = (right.coffxy - axy) * fraction + axy;

            ayx = left.coffyx;
            result.coffyx = (right.coffyx - ayx) * fraction + ayx;

            ayy = left.coffyy;
            result.coffyy = (right.coffyy - ayy) * fraction + ayy;

            return result;
            }


        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method isWithinTolerance (matrixA,matrixB,tolerance)           |
        | @param right operand                                            |
        | @param tolerance Tolerance                                      |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Test if left and right are the same within tolerance.
        /// </summary>
        /// <returns>true if left and right are the same within tolerance.</returns>
        public bool IsWithinTolerance
    (
    [System.ComponentModel.Description ("right operand")] DMatrix2d    right,
    [System.ComponentModel.Description ("tolerance")] double tolerance
    )
            {
            // The comparison is strict, so a tolerance of 0 or less always gives false, even for
            // identical matrices. Any NaN entry also gives false.
            return
            (
            (Math.Abs(coffxx - right.coffxx) < tolerance) &&
            (Math.Abs(coffxy - right.coffxy) < tolerance) &&
            (Math.Abs(coffyx - right.coffyx) < tolerance) &&
            (Math.Abs(coffyy - right.coffyy) < tolerance)
            );
            }


        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method == (matrixA , matrixB)                                  |
        | @param left left of equality                                    |
        | @param right right of equality                                  |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Test for equality of two DMatrix2ds.
        /// </summary>
        ///<param name="left">DMatix left of equality</param>
        /// <param name="right">DMatix right of equality</param>
        /// <returns>True if operands are equal</returns>
        public static bool operator == (
            [System.ComponentModel.Description ("DMatrix2d left of equality")] DMatrix2d left,
            [System.ComponentModel.Description ("DMatrix2d right of equality")] DMatrix2d right
            )
            {
            // This resolves to the static DMatrix2d Equals overload, so == is exact per entry with
            // no tolerance.
            return Equals (left, right);
            }
        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method != (matrixA , matrixB)                                  |
        | @param left left of equality                                    |
        | @param right right of equality                                  |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Test for inequality of two DMatrix2ds.
        /// </summary>
        ///<param name="left">DMatix left of inequality</param>
        /// <param name="right">DMatix right of inequality</param>
        /// <returns>True if operands are not equal</returns>
        public static bool operator != (
            [System.ComponentModel.Description ("DMatrix2d left of inequality")] DMatrix2d left,
            [System.ComponentModel.Description ("DMatrix2d right of inequality")] DMatrix2d right
            )
            {
            return !Equals (left, right);
            }
        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method equals (matrix, matrix)                                 |
        | @param left left of equality                                    |
        | @param right right of equality                                  |
        +-----------------------------------------------------------------*/

        /// <summary>
        /// Tests two DMatix's for equality.  All 4 components must be equal exactly.
        /// </summary>
        /// <returns>
        /// True if left and right agree in all 4 components, false otherwise.
        /// </returns>
        public static bool Equals
            (
            [System.ComponentModel.Description ("DMatrix2d left of equality")] DMatrix2d left,
            [System.ComponentModel.Description ("DMatrix2d right of equality")] DMatrix2d right
            )
            {
            // This is exact double comparison. A matrix containing NaN is never equal to anything,
            // itself included, while 0.0 and -0.0 compare equal.
            return (
                   (left.coffxx == right.coffxx) &&
                   (left.coffxy == right.coffxy) &&
                   (left.coffyx == right.coffyx) &&
                   (left.coffyy == right.coffyy)
    
                   );
    
            }
        /// <summary>
        /// Test of given DMatix (coffxx, coffxy, coffyx, coffyy)
        /// of doubles equal to a different given DMatix.
        /// </summary>
        ///<param name="other">Right of equality</param>
        /// <returns>True if all components are equal</returns>
        ///
        public bool Equals
            (
            [System.ComponentModel.Description ("DMatrix2d right of equality")] DMatrix2d other
            )
            {
            // This forwards to the static exact comparison, so the instance form and the operators
            // always agree.
            return Equals (this, other);
            }

    /*-----------------------------------------------------------------+
    |                                                                 |
    |                                                                 |
    | @method maxAbs()                                                |
    | @return Maximum absolute value of any entry.                    |
    +-----------------------------------------------------------------*/

        /// <summary>
        /// Return the maximum absolute value of any entry.
        /// </summary>
        public double MaxAbs()
            {
            double a;
            // The maximum starts at 0.0, so the zero matrix returns 0. NaN entries are skipped
            // because every comparison with NaN is false.
            double max = 0.0;
            a = Math.Abs (coffxx);
            if (a > 0.0)
                max = a;

            a = Math.Abs(coffxy);
            if (a > max)
                max = a;
            a = Math.Abs(coffyx);
            if (a > max)
                max = a;
            a = Math.Abs(coffyy);
            if (a > max)
                max = a;

            return max;
            }

        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method maxAbsDiff(matrix,matrix)                               |
        | @param right second operand                                     |
        | @return Maximum absolute difference of corresponding entries.   |
        |                                                                 |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Return the maximum absolute difference of corresponding entries.
        /// </summary>
        public double MaxAbsDiff
            (
            [System.ComponentModel.Description ("second operand")] DMatrix2d right
            )
            {
            double a;
            // This starts at 0.0 like MaxAbs. Identical matrices give 0, and NaN differences never
            // raise the maximum.
            double max = 0.0;
            a = Math.Abs(coffxx - right.coffxx);
            if (a > 0.0)
                max = a;

            a = Math.Abs (coffxy - right.coffxy);
            if (a > max)
                max = a;
            a = Math.Abs (coffyx - right.coffyx);
            if (a > max)
                max = a;
            a = Math.Abs (coffyy - right.coffyy);
            if (a > max)
                max = a;

            return max;
            }


        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method DMatrix2d(axx,axy,ayx,ayy)                              |
        | @param axx xx entry                                             |
        | @param axy xy entry                                             |
        | @param ayx yx entry                                             |
        | @param ayy yy entry                                             |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Construct a DMatrix2d from 4 components.
        /// </summary>
        public DMatrix2d
    (
    [System.ComponentModel.Description ("xx entry")] double axx,
    [System.ComponentModel.Description ("xy entry")] double axy,
    [System.ComponentModel.Description ("yx entry")] double ayx,
    [System.ComponentModel.Description ("yy entry")] double ayy
    )
            {
            // The arguments are in row-major order: xx, xy form row x and yx, yy form row y. For
            // example, new DMatrix2d(1,2,3,4) has row x (1,2).
            coffxx = axx;
            coffxy = axy;
            coffyx = ayx;
            coffyy = ayy;
            }



        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method DMatrix2d(transform)                                    |
        | @param transform transform to use                               |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="transform">the transform that mathicx bazed on</param>
        [System.ComponentModel.Description ("Constructor from matrix part of Transform")]
        public DMatrix2d(DTransform2d transform)
            {
                // This copies only the 2x2 part of the transform. Any translation held by the
                // transform is not carried over.
                coffxx = transform.coffxx;
                coffxy = transform.coffxy;
                coffyx = transform.coffyx;
                coffyy = transform.coffyy;
            }



        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method scaleInPlace(scale)                                     |
        | @param scale scale factor                                       |
        +-----------------------------------------------------------------*/

        /// <summary>
        /// Apply scale factor to complete matrix.
        /// </summary>
        [System.ComponentModel.Description ("Apply scale factor to complete matrix.")]
        public void ScaleInPlace
    (
    [System.ComponentModel.Description ("Scale factor")] double scale
    )

            {
            // Every entry is multiplied, so the determinant is multiplied by scale squared.
            // Scaling by 2 makes the determinant 4 times larger.
            coffxx = scale * coffxx;
            coffxy = scale * coffxy;

            coffyx = scale * coffyx;
            coffyy = scale * coffyy;
            }



        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method scaleRowsInPlace(xScale, yScale)                        |
        | @param xScale Scale factor for row x                            |
        | @param yScale Scale factor for row y                            |
        +-----------------------------------------------------------------*/

        /// <summary>
        /// Apply scale factors to rows.
        /// </summary>
        [System.ComponentModel.Description ("Apply scale factors to rows.")]
        public void ScaleRowsInPlace
            (
            [System.ComponentModel.Description ("Scale factor for row x")] double xScale,
            [System.ComponentModel.Description ("Scale factor for row y")] double yScale
            )
            {
            // Scaling rows is the same as multiplying by diag(xScale, yScale) on the left. Row x
            // is multiplied by xScale and row y by yScale.
            coffxx = xScale * coffxx;
            coffxy = xScale * coffxy;

            coffyx = yScale * coffyx;
            coffyy = yScale * coffyy;
            }



        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method scaleColumnsInPlace(xScale, yScale)                     |
        | @param xScale Scale factor for column x                         |
        | @param yScale Scale factor for column y                         |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Apply scale factors to columns.
        /// </summary>
        [System.ComponentModel.Description ("Apply scale factors to columns.")]
        public void ScaleColumnsInPlace
            (
            [System.ComponentModel.Description ("Scale factor for column x")] double xScale,
            [System.ComponentModel.Description ("Scale factor for column y")] double yScale
            )
            {
            // Scaling columns is the same as multiplying by diag(xScale, yScale) on the right.
            // Column x, made of xx and yx, is multiplied by xScale.
            coffxx = xScale * coffxx;
            coffyx = xScale * coffyx;

            coffxy = yScale * coffxy;
            coffyy = yScale * coffyy;
            }


        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method isRigid()                                               |
        | @return true if the matrix is a rotation matrix within Geometry.SmallAngle       |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Test if the matrix is a pure rotation, i.e. mutually perpendicular rows and columns and a positive determinant.
        /// </summary>
        [System.ComponentModel.Description ("Test if the matrix is a pure rotation, i.e. mutually perpendicular rows and columns and a positive determinant.")]
        public bool IsRigid()
            {
            // Orthogonality alone also accepts mirrors. The positive-determinant test keeps only
            // proper rotations: Scale(1,-1) is orthogonal but not rigid.
            return IsOrthogonal () && Determinant () > 0.0;
            }
        /// <summary>
        /// Returns the determinant of this.
        /// </summary>
        [System.ComponentModel.Description ("Returns the determinant of the matrix.")]
        public double Determinant()
            {
            // This is xx*yy - yx*xy. For [[2,1],[1,1]] it is 1, for Scale(2,3) it is 6, and for a
            // rotation it is 1.
            return  (coffyy*coffxx) - (coffyx*coffxy);
            }
        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method areColumnsOrthornormal()                                |
        | @return true if the columns are mutually perpendicular (but not necessarily length 1)|
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Test of the columns are mutually perpendicular (but not necessarily length 1)
        /// </summary>
        [System.ComponentModel.Description ("Test of the columns are mutually perpendicular (but not necessarily length 1)")]
        public bool AreColumnsOrthonormal()
            {
            // Here productMatrix = transpose(this) * this. Its off-diagonal entries are the column
            // dot products, and its diagonal entries are the squared column lengths. A diagonal
            // result therefore means perpendicular columns of any length. For Scale(2,3), the
            // product is diag(4,9), which passes.
            DMatrix2d productMatrix = MultiplyDMatrix2dTransposeDMatrix2d (this, this);
            // IsDiagonal uses a strict relative test, so the zero matrix, whose product is all
            // zeros, returns false.
            return productMatrix.IsDiagonal ();
            }

        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method   isOrthogonal()                                        |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Test if the matrix is orthogonal, i.e. mutually perpendicular rows and columns.
        /// <para>This will be a pure rotation if the determinant is positive, a mirror if negative.</para>
        /// </summary>
        /// <returns>true if the matrix is orthogonal within Geometry.SmallAngle</returns>
        [System.ComponentModel.Description ("Test if the matrix is orthogonal, i.e. mutually perpendicular rows and columns.This will be a pure rotation if the determinant is positive, a mirror if negative.")]
        public bool IsOrthogonal ()
            {
            // Column lengths are compared with 1.0 using the absolute tolerance
            // Geometry.SmallAngle. A scaled rotation such as 2*Identity is therefore not
            // orthogonal here, even though its columns are perpendicular.
            double tol = Geometry.SmallAngle;
            double a,product;

            /* Compute and compare length of x column */
            a =     coffyx;
            // This is the squared length of the x column (xx, yx). For a rotation by any angle it
            // equals cos^2 + sin^2 = 1.
            product = (coffxx * coffxx + a * a);

            if (Math.Abs(product - 1.0) > tol)
                return false;

            /* Compute and compare length of y column */
            a =     coffyy;
            // This is the squared length of the y column (xy, yy).
            product = (coffxy * coffxy + a * a);

            if (Math.Abs(product - 1.0) > tol)
                return false;

            /* Compare dot product of x row and y row */
            if (Math.Abs (coffyy * coffxy + coffyx * coffxx) > tol)
                return false;

            /* Compare dot product of x column and y column */
            if (Math.Abs (coffyy * coffyx + coffxy * coffxx) > tol)
                return false;

            // Reaching this point means both columns have unit length and both the row pair and
            // the column pair are perpendicular within tolerance. Both signs of the determinant
            // pass.
            return true;
            }

        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method isRigidWithScale(out scale)                                  |
        | @param matrix matrix to divide by scale  to produce rigid matrix |
        | @param scale scale factor which might the determinant              |
        | @return true if the matrix is a rotation                        |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// <para>
        /// Divide each entry by the (signed) square root of the determinant.
        ///</para>
        ///<para>
        /// Test if the resulting matrix is a rigid body rotation.
        /// </para>
        /// <para>
        /// The descaled matrix and the scale factor are always computed;
        /// false function value
        /// is an analysis of the descaled matrix, not an indication
        /// that results were not comptued.
        /// </para>
        /// </summary>
        /// <param name="matrix">Descaled matrix.</param>
        /// <param name="scale">signed square root of the determinant</param>
        /// <returns>True if the descaled matrix is rigid.</returns>
        [System.ComponentModel.Description ("   Divide each entry by the (signed) cube root of the determinant.   Test if the resulting matrix is a rigid body rotation.   The descaled matrix and the scale factor are always computed; false function value     is an analysis of the descaled matrix, not an indication that results were not comptued.")]
        public bool IsRigidWithScale(
            [System.ComponentModel.Description ("Descaled matrix.")] out DMatrix2d matrix,
            [System.ComponentModel.Description ("signed cube root of the determinant")] out double scale
            )
            {
            // The scale is the signed square root of the determinant, so the descaled matrix has
            // determinant +1 or -1. A determinant of 4 gives scale 2, and a determinant of -4
            // gives scale -2.
            double determinant = Determinant ();
    
            if (determinant >= 0.0)
                scale = Math.Sqrt (determinant);
            else
                scale = -Math.Sqrt (-determinant);
            // When the determinant is exactly zero, the scale is 0 and the matrix is returned
            // undivided, which avoids dividing by zero.
            matrix = this;
            double s = scale;
            if (s != 0.0)
                {
                // Dividing a 2x2 matrix by s divides its determinant by s squared, which is the
                // absolute determinant. The sign of the determinant is therefore kept even when s
                // is negative.
                DMatrix2d B = matrix * (1.0/s);
                matrix = B;
                }
    
            // The result is the IsOrthogonal test of the descaled matrix. That test accepts unit,
            // perpendicular columns with either determinant sign.
            return matrix.IsOrthogonal ();
            }


        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method transpose()                                             |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Return a matrix that is the transpose of this.
        /// </summary>
        /// <returns>A transposed matrix.</returns>
        public DMatrix2d Transpose()
            {
            DMatrix2d result;
            result.coffxx = coffxx;
            result.coffxy = coffyx;
            result.coffyx = coffxy;
            result.coffyy = coffyy;
            return result;
            }

        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method FromColumns(xVector, yVector)                           |
        | @param xVector vector for X                                     |
        | @param yVector vector for Y                                     |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Constructor from vectors as matrix columns.
        /// </summary>
        /// <param name="xVector">x column</param>
        /// <param name="yVector">y column</param>
        public static DMatrix2d FromColumns /*Use as ctor.*/
    (
    [System.ComponentModel.Description ("x column")] DVector2d xVector,
    [System.ComponentModel.Description ("y column")] DVector2d yVector
    )
            {
            DMatrix2d matrix;
            // The vectors become columns: xVector becomes (xx, yx). The matrix maps (1,0) to
            // xVector and (0,1) to yVector.
            matrix.coffxx = xVector.x;
            matrix.coffxy = yVector.x;

            matrix.coffyx = xVector.y;
            matrix.coffyy = yVector.y;
            return matrix;
            }
        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method FromRows(xVector, yVector)                              |
        | @param xVector vector for X                                     |
        | @param yVector vector for Y                                     |
        +-----------------------------------------------------------------*/


        /// <summary>
        /// Constructor from rows.
        /// </summary>
        /// <param name="xVector">x column</param>
        /// <param name="yVector">y column</param>
         public static DMatrix2d FromRows // Use as ctor.
            (
            [System.ComponentModel.Description ("x column")] DVector2d xVector,
            [System.ComponentModel.Description ("y column")] DVector2d yVector
            )
            {
            DMatrix2d matrix;
            // The vectors become rows, so the result is the transpose of FromColumns with the same
            // arguments.
            matrix.coffxx = xVector.x;
            matrix.coffxy = xVector.y;

            matrix.coffyx = yVector.x;
            matrix.coffyy = yVector.y;
            return matrix;
            }

        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                  |
        | @method string ()                                               |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Write a string representation of the matrix.
        /// </summary>
        public override string ToString()
            {
            // Each entry is formatted with the current culture's default double formatting. The
            // decimal separator can therefore vary between cultures, and the output is not
            // guaranteed to round-trip.
            return String.Format ("<DMatrix2d\n rowX=\"{0},{1},\"\n rowY=\"{2},{3}\" \n/>",
                coffxx.ToString(), coffxy.ToString(), coffyx.ToString(), coffyy.ToString()
                );
            }

        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @property xRow
        | @return the 0-th row
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Row 0 as a vector.
        /// </summary>
        /// <returns>X row.</returns>
        public DVector2d RowX
            {
            get
                {
                // Each read builds a new vector, so changing the returned value never changes the
                // matrix.
                DVector2d result = new DVector2d(coffxx, coffxy);
                return result;
                }
            }
       /*-----------------------------------------------------------------+
       |                                                                 |
       |                                                                 |
       | @property yRow
       | @return the 1-st row
       +-----------------------------------------------------------------*/
        /// <summary>
        /// Row 1 as a vector.
        /// </summary>
        /// <returns> Y row</returns>
        public DVector2d RowY
            {
            get
                {
                DVector2d result = new DVector2d(coffyx, coffyy);
                return result;
                }
            }

        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @property xColumn
        | @return the 0-th column
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Column 0 as a vector.
        /// </summary>
        /// <returns> X column</returns>
        public DVector2d ColumnX
            {
            get
                {
                DVector2d result = new DVector2d(coffxx, coffyx);
                return result;
                }
            }
       /*-----------------------------------------------------------------+
       |                                                                 |
       |                                                                 |
       | @property yColumn
       | @return the 1-st column
       +-----------------------------------------------------------------*/
        /// <summary>
        /// Column 1 as a vector.
        /// </summary>
        /// <returns> Y column</returns>
        public DVector2d ColumnY
            {
            get
                {
                DVector2d result = new DVector2d(coffxy, coffyy);
                return result;
                }
            }

        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method getRows(rowx, rowy)                                     |
        | @param rowx       returned X row
        | @param rowy       returned Y row
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Returns the rows of the matrix.
        /// </summary>
    public void GetRows
    (
    [System.ComponentModel.Description ("Returned X row")] out DVector2d rowX,
    [System.ComponentModel.Description ("Returned Y row")] out DVector2d rowY
    )
            {
            // Row x is (xx, xy) and row y is (yx, yy), matching RowX and RowY.
            rowX.x = coffxx;
            rowX.y = coffxy;

            rowY.x = coffyx;
            rowY.y = coffyy;
            }
        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method getColumns(colx, coly)                                  |
        | @param colx [out] returned X column                             |
        | @param coly [out] returned Y column                             |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Returns the columns of the matrix.
        /// </summary>
        public void GetColumns
            (
            [System.ComponentModel.Description ("Returned X row")] out DVector2d colX,
            [System.ComponentModel.Description ("Returned Y row")] out DVector2d colY
            )
            {
            // Column x is (xx, yx) and column y is (xy, yy), matching ColumnX and ColumnY.
            colX.x = coffxx;
            colX.y = coffyx;
    
            colY.x = coffxy;
            colY.y = coffyy;
            }


        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method SetRows (xRow, yRow)                                    |
        | @param rowx       X row
        | @param rowy       Y row
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Sets the rows of the matrix.
        /// </summary>
        public void SetRows
    (
    [System.ComponentModel.Description ("Returned X row")] DVector2d rowX,
    [System.ComponentModel.Description ("Returned Y row")] DVector2d rowY
    )
            {
            // This is the inverse of GetRows: setting the rows that GetRows returned leaves the
            // matrix unchanged.
            coffxx = rowX.x;
            coffxy = rowX.y;

            coffyx = rowY.x;
            coffyy = rowY.y;
            }
        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method setColumns(x, y)                                        |
        | @param colx       X column
        | @param coly       Y column
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Sets the columns of the matrix.
        /// </summary>
        public void SetColumns
            (
            [System.ComponentModel.Description ("Returned X row")] DVector2d colX,
            [System.ComponentModel.Description ("Returned Y row")] DVector2d colY
            )
            {
            // The columns are written in the same layout that GetColumns and FromColumns use.
            coffxx = colX.x;
            coffyx = colX.y;
    
            coffxy = colY.x;
            coffyy = colY.y;
            }



        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method getRow(row)                                             |
        | @param row row index
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Gets the vector on row row.
        /// </summary>
        public DVector2d GetRow
    (
    [System.ComponentModel.Description ("Row index (0..2, interpretted cyclically)")] int row
    )
            {
            // The row index is reduced with Geometry.Cyclic2dAxis. The result 0 selects row x, and
            // any other result selects row y.
            row = Geometry.Cyclic2dAxis (row);
            DVector2d result = new DVector2d();
    
            if (row == 0)
                {
                result.x = coffxx;
                result.y = coffxy;
                }
            else
                {
                result.x = coffyx;
                result.y = coffyy;
                }
            return result;
            }
        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method getColumn (column)                                      |
        | @param column COLUM INDEX
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Gets the vector on column col.
        /// </summary>
        public DVector2d GetColumn
            (
            [System.ComponentModel.Description ("Column index (0..2, interpretted cyclically)")] int col
            )
            {
            // The column index is reduced with Geometry.Cyclic2dAxis. The result 0 selects column
            // x, and any other result selects column y.
            col = Geometry.Cyclic2dAxis (col);
            DVector2d result = new DVector2d();
    
            if (col == 0)
                {
                result.x = coffxx;
                result.y = coffyx;
                }
            else
                {
                result.x = coffxy;
                result.y = coffyy;
                }
            return result;
            }
        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method setRow(row)                                             |
        | @param row ROW INDEX
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Sets the vector on row row.
        /// </summary>
        /// <param name="row">Row index</param>
        /// <param name="value">Value to store in the row</param>
        public void SetRow
    (
    [System.ComponentModel.Description ("Row index (0..2, interpretted cyclically)")] int row,
    [System.ComponentModel.Description ("value")] DVector2d value
    )
            {
            // Only a reduced index of 0 writes row x. Every other index writes row y.
            if (Geometry.Cyclic2dAxis (row) == 0)
                {
                coffxx = value.x;
                coffxy = value.y;
                }
            else
                {
                coffyx = value.x;
                coffyy = value.y;
                }
            }

        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method setColumn (x)                                           |
        | @param column COLUM INDEX                                       |
        | @param value  value to store                                    |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Sets the vector on column col.
        /// </summary>
        /// <param name="col">Column Index</param>
        /// <param name="value">Value to store into the column</param>
        public void SetColumn
            (
            [System.ComponentModel.Description ("Column index (0..2, interpretted cyclically)")] int col,
            [System.ComponentModel.Description ("value")] DVector2d value
            )
            {
            // Only a reduced index of 0 writes column x, meaning xx and yx. Every other index
            // writes column y.
            if (Geometry.Cyclic2dAxis (col) == 0)
                {
                coffxx = value.x;
                coffyx = value.y;
                }
            else
                {
                coffxy = value.x;
                coffyy = value.y;
                }
            }


        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method getEntry(row,column)                                    |
        | @param row row index
        | @param column COLUM INDEX
        | @return value_OUT
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Return an individual matrix entry from the matrix.
        /// </summary>
        /// <param name="row">index of the entry.  cyclic interpretation.</param>
        /// <param name="col">Column index.</param>
        /// <returns>The stored value.</returns>
        public double GetEntry
    (
    [System.ComponentModel.Description ("Row index (0..2, interpretted cyclically)")] int row,
    [System.ComponentModel.Description ("Column index (0..2, interpretted cyclically)")] int col
    )
            {
            // The row index is reduced with Geometry.Cyclic3dAxis and the column index with
            // Geometry.Cyclic2dAxis. After that, only 0 selects the x row or column, and any other
            // value selects y.
            row = Geometry.Cyclic3dAxis (row);
            col = Geometry.Cyclic2dAxis (col);
            if (row == 0)
                {
                if (col == 0)
                    return coffxx;
                return coffxy;
                }
            if (col == 0)
                return coffyx;
            return coffyy;
            }


        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method setEntry(row,column)                                    |
        | @param row row index
        | @param column COLUM INDEX
        | @param value value to store
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Store the individual matrix entry into the matrix.  No return.
        /// </summary>
        /// <param name="row">Row index, interpreted cyclically.</param>
        /// <param name="col">Column index, interpreted cyclically.</param>
        /// <param name="value">value to place in the entry.</param>
        public void SetEntry
            (
            [System.ComponentModel.Description ("Row index (0..2, interpretted cyclically)")] int row,
            [System.ComponentModel.Description ("Column index (0..2, interpretted cyclically)")] int col,
            [System.ComponentModel.Description ("value:")] double value
            )
            {
            // Indices are reduced the same way as in GetEntry, so SetEntry and GetEntry address
            // the same entry for any pair of indices.
            row = Geometry.Cyclic3dAxis (row);
            col = Geometry.Cyclic2dAxis (col);
            if (row == 0)
                {
                if (col == 0)
                    coffxx = value;
                else
                    coffxy = value;
                }
            else
                {
                if (col == 0)
                    coffyx = value;
                else
                    coffyy = value;
                }
            }


        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method scale(xscale, yscale)                                   |
        | @param xScale Scale in x direction                              |
        | @param yScale Scale in y direction                              |
        +-----------------------------------------------------------------*/
        /// <summary>
        ///  Constructor setting up a pure scale transformation.
        ///
        /// </summary>
        [System.ComponentModel.Description ("Construct a pure scale ")]
        public static DMatrix2d Scale
    (
    [System.ComponentModel.Description ("x direction scale factor")] double xScale,
    [System.ComponentModel.Description ("y direction scale factor")] double yScale
    )
            {
            DMatrix2d matrix;
            // With equal factors this is Scale(factor). A negative factor mirrors that axis.
            // Scale(1,-1) has determinant -1.
            matrix.coffxx = xScale;
            matrix.coffxy = 0.0;
            matrix.coffyx = 0.0;
            matrix.coffyy = yScale;
            return matrix;
            }
        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method scale(scale)                                            |
        | @param scale scale factor
        +-----------------------------------------------------------------*/
        /// <summary>
        ///  Constructor setting up a pure scale transformation.
        /// </summary>
        [System.ComponentModel.Description ("Construct a pure scale ")]
        public static DMatrix2d Scale
            (
            [System.ComponentModel.Description ("scale factor")]
            double factor
            )
            {
            DMatrix2d matrix;
            // Scale(1) is the identity and Scale(0) is the zero matrix. Both static fields are
            // built this way.
            matrix.coffxx = factor;
            matrix.coffxy = 0.0;
            matrix.coffyx = 0.0;
            matrix.coffyy = factor;
            return matrix;
            }
        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method tryDirectionalScale (direction, scale)                  |
        | @param result [out] constructed matrix                          |
        | @param direction least squares correction direction             |
        | @param scale amount of change along direction                   |
        | @return true if the directional scaling can be constructed.     |
        +-----------------------------------------------------------------*/

        /// <summary>
        /// Initialize as a directional scale.
        /// </summary>
        /// <returns>
        /// Returns false and uniform scale in all directions if the vector is zero.
        /// </returns>
        [System.ComponentModel.Description ("Initialize as a directional scale.Returns false and uniform scale in all directions if the vector is zero.")]
        public static bool TryDirectionalScale
            (
            [System.ComponentModel.Description ("Scaling direction")] DVector2d direction,
            [System.ComponentModel.Description ("scale factor.  May be negative to achieve mirroring.")] double scale,
            [System.ComponentModel.Description ("constructed directional scale.")] out DMatrix2d result
            )
            {
            // result starts as the identity so the directional update below only adds the rank-one
            // term. This builds I + (scale - 1) * u * transpose(u).
            result = DMatrix2d.Identity;
            double s;
            DVector2d unitDirection;
            if (direction.TryNormalize (out unitDirection, out s))
                {
                // With u = (1,0) and scale 3, delta is 2, giving diag(3,1). Lengths along u are
                // multiplied by scale, and lengths perpendicular to u are unchanged.
                double delta = scale - 1.0;
                double ax = unitDirection.x, ay = unitDirection.y;

                double dax = ax * delta;
                result.coffxx +=  dax * ax;

                double day = ay * delta;
                // The xy and yx increments are both delta*ax*ay, so the result is always
                // symmetric.
                result.coffxy +=  ay * dax;

                double dayAx = day * ax;
                result.coffyx +=  dayAx;

                result.coffyy += day * ay;

                return true;
                }
                else
                {
                DMatrix2d unitMatrix;
                // A direction that cannot be normalized has no meaning, so the result falls back
                // to a uniform scale by the same factor and the method reports false.
                unitMatrix =Scale (scale);
                result = unitMatrix;
                return false;
                }
            }
        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method get(xx, xy, yx, yy)                                     |

        +-----------------------------------------------------------------*/
        public void Get
    (
    [System.ComponentModel.Description ("xx entry")] out double axx,
    [System.ComponentModel.Description ("xy entry")] out double axy,
    [System.ComponentModel.Description ("yx entry")] out double ayx,
    [System.ComponentModel.Description ("yy entry")] out double ayy
    )
            {
            // The entries are returned in row-major order, the same order the four-argument
            // constructor takes.
            axx = coffxx;
            axy = coffxy;
            ayx = coffyx;
            ayy = coffyy;
            }


        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method sumDiagonalSquares                                      |
        | @return sum of squares of the diagonal entries                  |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Returns the sum of squares of the diagonal entries .
        /// </summary>
        [System.ComponentModel.Description ("Returns the sum of squares of the diagonal entries .")]
        public double SumDiagonalSquares()
            {
            double a;
            a = coffxx;
            // This is xx squared plus yy squared. The identity gives 2, and a rotation by angle t
            // gives 2cos^2(t).
            double result = a*a;
            a = coffyy;
            result = result + a * a;
            return result;
            }
        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method sumOffDiagonalSquares                                   |
        | @return sum of squares of the off-diagonal entries              |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Computes the sum of squares of the off-diagonal entries .
        /// </summary>
        [System.ComponentModel.Description ("Computes the sum of squares of the off-diagonal entries .")]
        public double SumOffDiagonalSquares()
            {
            double a;
            a = coffxy;
            // This is xy squared plus yx squared. A diagonal matrix gives 0.
            double result = a * a;
            a = coffyx;
            result = result + a * a;
            return result;
            }


        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method diagonalAbsRange                                        |
        |@param  aMin (OUT) minimum absolute diagonal entry               |
        |@param  aMax (OUT) maximum absolute diagonal entry               |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Returns the range of the absolute values of the diagonal entries .
        /// </summary>
        [System.ComponentModel.Description ("Returns the range of the absolute values of the diagonal entries .")]
        public void DiagonalAbsRange
            (
            [System.ComponentModel.Description ("Minumum absolute value.")] out double aMin,
            [System.ComponentModel.Description ("Maximum absolute value.")] out double aMax
            )
            {

            // Both bounds start at |xx|, and |yy| then widens them. For diag(-3,2), aMin is 2 and
            // aMax is 3.
            aMin = aMax = Math.Abs (coffxx);
            double b;
            b = Math.Abs (coffyy);
            Geometry.UpdateMinMax (ref aMin, ref aMax, b);
            }

        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method diagonalSignedRange                                     |
        |@param  aMin (OUT) minimum signed diagonal entry                  |
        |@param  aMax (OUT) maximum signed diagonal entry                  |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Compute the minimum and maximum signed range of diagonal entries.
        /// </summary>
        [System.ComponentModel.Description ("Compute the minimum and maximum signed range of diagonal entries.")]
        public void DiagonalSignedRange
    (
    [System.ComponentModel.Description ("Signed minimum on diagonal")] out double aMin,
    [System.ComponentModel.Description ("Signed maximum on diagonal")] out double aMax
    )
            {
            double b;
            // Signed values are used here, so diag(-3,2) gives aMin -3 and aMax 2.
            aMin = aMax = coffxx;
            b = coffyy;
            Geometry.UpdateMinMax (ref aMin, ref aMax, b);
            }

        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method offDiagonalAbsRange                                     |
        |@param  minValue (OUT) minimum absolute entry                     |
        |@param  maxValue (OUT) maximum absolute entry                     |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Compute the minimum and maximum absolute values of off-diagonal entries.
        /// </summary>
        [System.ComponentModel.Description ("Compute the minimum and maximum absolute values of off-diagonal entries.")]
        public void OffDiagonalAbsRange
            (
            [System.ComponentModel.Description ("Minimum absolute off-diagonal")] out double minValue,
            [System.ComponentModel.Description ("Maximum absolute off-diagonal")] out double maxValue
            )
            {
            double b,c;
            // The bounds are seeded from |xy| and then updated with |yx|. Repeating xy does not
            // change the range.
            c = Math.Abs (coffxy);
            b = Math.Abs (coffxy);
            Geometry.UpdateMinMax (ref b, ref c, Math.Abs (coffxy));
            Geometry.UpdateMinMax (ref b, ref c, Math.Abs (coffyx ));
            minValue = b;
            maxValue = c;
            }

        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method offDiagonalSignedRange                                        |
        |@param  minValue (OUT) minimum signed off-diagonal entry              |
        |@param  maxValue (OUT) maximum signed off-diagonal entry              |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Compute the minimum and maximum signed range of off-diagonal entries.
        /// </summary>
        [System.ComponentModel.Description ("Compute the minimum and maximum signed range of off-diagonal entries.")]
        public void OffDiagonalSignedRange
            (
            [System.ComponentModel.Description ("Signed minimum off diagonal.")] out double minValue,
            [System.ComponentModel.Description ("Signed maximum off diagonal.")] out double maxValue
            )
            {
            double a, sharedValue;
            // The bounds are seeded from the signed xy and then updated with the signed yx.
            a = coffxy;
            sharedValue = a;
            double b = sharedValue;
            Geometry.UpdateMinMax (ref b, ref sharedValue, a);
            Geometry.UpdateMinMax (ref b, ref sharedValue, coffyx);
            minValue = b;
            maxValue = sharedValue;
            }


        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method isIdentity                                              |
        |@return true if the matrix is an identity matrix                  |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Test if the matrix is an identity
        /// </summary>
        [System.ComponentModel.Description ("Test if the matrix is an identity")]
        public bool IsIdentity()
            {
    
            // This uses the same absolute tolerance, Geometry.SmallAngle, as IsOrthogonal and
            // IsZero. It does not scale with the size of the entries.
            double    tol = (Geometry.SmallAngle);
            if (Math.Abs (coffxx - 1.0) > tol)
                return false;
    
            if (Math.Abs (coffyy - 1.0) > tol)
                return false;
    
            if (Math.Abs (coffxy) > tol)
                return false;
    
            if (Math.Abs (coffyx) > tol)
                return false;
            return true;
            }
        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method isZero()                                              |
        |@return true if the matrix has all zero entries, allowing small tolerance.                  |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Test if all zeros, using the same tolerance used in testing for
        /// identity matrix.
        /// </summary>
        [System.ComponentModel.Description ("Test if all zeros, using the same tolerance used in testing for identity matrix.")]
        public bool IsZero()
            {
            // This is an absolute tolerance, so a matrix whose entries are all below
            // Geometry.SmallAngle counts as zero however it was produced.
            double tol = (Geometry.SmallAngle);
            if (Math.Abs (coffxx) > tol)
                return false;
            if (Math.Abs (coffxy) > tol)
                return false;
            if (Math.Abs (coffyx) > tol)
                return false;
            if (Math.Abs (coffyy) > tol)
                return false;
            return true;
            }
    
        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method isDiagonal()                                            |
        |@return true if all off-diagonal entries are very nearly zero. Compares the largest absolute off-diagonal entry with the largest absolute diagonal entry using tolerance Geometry.TightRelTol
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Test if all off-diagonal entries are small compared to the largest diagonal entry.
        /// </summary>
        [System.ComponentModel.Description ("Test if all off-diagonal entries are small compared to the largest diagonal entry.")]
        public bool IsDiagonal()
            {
            double    maxOffDiagonal, maxDiagonal, minOffDiagonal, minDiagonal;

            DiagonalAbsRange (out minDiagonal, out maxDiagonal);
            // Only maxOffDiagonal is used from this call. The minimum values are required by the
            // out signatures.
            OffDiagonalAbsRange (out minOffDiagonal, out maxOffDiagonal);
            // This is relative to the largest absolute diagonal entry and uses a strict less-than.
            // A matrix with an all-zero diagonal is never diagonal, and that includes the zero
            // matrix.
            return  ( (maxOffDiagonal < Geometry.TightRelTol * maxDiagonal));
            }

        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method isUniformScale(maxDiagonal)                             |
        | @param maximum diagonal entry                                   |
        | @return true if the matrix is identity multiplied by a scale, with no off-diagonal entries. Test is whether off-diagonal and diagonal differences between extemal entries are within Gemoetry.TightRelTol of the maximum diagonal.
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Test if the matrix is just a uniform scale, i.e. identical diagonal entries and all others zero.
        /// </summary>
        [System.ComponentModel.Description ("Test if the matrix is just a uniform scale, i.e. identical diagonal entries and all others zero.")]
        public bool IsUniformScale
            (
            [System.ComponentModel.Description ("Max Diagonal value")] out double maxDiagonal
            )
            {
            double    maxAbsDiagonal, minOffDiagonal, diagonalSpread, maxOffDiagonal, minAbsDiagonal;


            DiagonalAbsRange (out minAbsDiagonal, out maxAbsDiagonal);
            OffDiagonalAbsRange (out minOffDiagonal, out maxOffDiagonal);
            // Both the off-diagonal size and the spread between the absolute diagonal values must
            // be below Geometry.TightRelTol times the largest absolute diagonal. Because absolute
            // values are compared, diag(2,-2) counts as uniform. The zero matrix fails because
            // both tests are strict.
            if (!(maxOffDiagonal < Geometry.TightRelTol * maxAbsDiagonal && (diagonalSpread = (maxAbsDiagonal - minAbsDiagonal)) < Geometry.TightRelTol * maxAbsDiagonal))
    {
                // maxDiagonal is assigned on both paths, so it is always the largest absolute
                // diagonal entry, even when the test fails.
                maxDiagonal = maxAbsDiagonal;
    return false;}

            // The reported value is an absolute value, so the sign of a negative uniform scale is
            // not returned.
            maxDiagonal = maxAbsDiagonal;
            return true;
            }

        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method SumSquares()                                            |
        | @return sum of squares                                          |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Returns the sum of squared entries.
        /// </summary>
        [System.ComponentModel.Description ("Returns the sum of squared entries.")]
        public double SumSquares()
            {
            double a, b, c;
            a = coffxx;
            // This is the sum of all four squares, which is the squared Frobenius norm. The
            // identity gives 2, and any rotation also gives 2.
            double result = a*a;
            c = coffxy;
            result += c * c;
            b = coffyx;
            result += b * b;
            a = coffyy;
            result += a * a;
            return result;
            }

        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method multiply (vector)                                       |
        | @param vector Vector to multiply                                |
        +-----------------------------------------------------------------*/

        /// <summary>
        /// Multiply a vector in place.
        /// </summary>
        [System.ComponentModel.Description ("Multiply a vector in place. ")]
        public void MultiplyInPlace
            (
            [System.ComponentModel.Description ("Vector to multiply and replace")] ref DVector2d vector
            )
            {
            // The components are copied before writing, because vector.x is overwritten before
            // vector.y is computed from the original x.
            DVector2d    original = vector;
            double    a,b;
            b = original.y;
            a = original.x;
            vector.x = coffxx * a + coffxy * b;
            vector.y = coffyx * a + coffyy * b;
            }
        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method multiplyTranspose (vector)                              |
        | @param vector Vector to multiply                                |
        +-----------------------------------------------------------------*/

        /// <summary>
        /// Multiply the transposed matrix times a vector in place.
        /// </summary>
        [System.ComponentModel.Description ("Multiply the transposed matrix times a vector in place. ")]
        public void MultiplyTransposeInPlace
            (
            [System.ComponentModel.Description ("Vector to multiply and replace")] ref DVector2d vector
            )
            {
            // The original components are kept for the same reason. The new x must not feed into
            // the new y.
            DVector2d    original = vector;
            double a,b;
            b = original.y;
            a = original.x;
            // The transpose is applied without forming it. The result equals vector * matrix, the
            // row-vector form.
            vector.x = coffxx * a + coffyx * b;
            vector.y = coffxy * a + coffyy * b;
            }

        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method multiplyTransposeInPlace(array)                         |
        | @param source vectors to multiply in place
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Multiply the transpose of the matrix times vectors in place.
        /// </summary>
        [System.ComponentModel.Description ("Multiply the transpose of the matrix times vectors in place. ")]
        public void MultiplyTransposeArrayInPlace
            (
            [System.ComponentModel.Description ("vectors to transform.")] IList<DVector2d> source
            )
            {
            int i;
            DVector2d    original, product;
            double a,b;

            for (i = 0, original = default (DVector2d), product = default(DVector2d); i < source.Count; i++ )
                {
                original = source [i];
                b = original.y;
                a = original.x;
                // Each entry is replaced by transpose(matrix) times its value. An empty list is
                // left unchanged.
                product.x = coffxx * a + coffyx * b;
                product.y = coffxy * a + coffyy * b;
                source[i] = product ;
                }
            }
        /// <summary>
        /// Multiply vectors in place.
        /// </summary>
        [System.ComponentModel.Description ("Multiply vectors in place. ")]
        public void MultiplyArrayInPlace
            (
            [System.ComponentModel.Description ("vectors to transform.")] IList<DVector2d> source
            )
            {
            int i;
            DVector2d    original, product;
            double a,b;
    
            for (i = 0, original = default (DVector2d), product = default(DVector2d); i < source.Count; i++ )
                {
                original = source [i];
                b = original.y;
                a = original.x;
                // Each entry is replaced by the matrix times its value, in column-vector form.
                product.x = coffxx * a + coffxy * b;
                product.y = coffyx * a + coffyy * b;
                source[i] = product ;
                }
            }

        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method multiplyTranspose (vector)                              |
        | @param vector Vector to multiply                                |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Multiply the transposed matrix times a vector.
        /// </summary>
        [System.ComponentModel.Description ("Multiply the transposed matrix times a vector.")]
        public DVector2d MultiplyTranspose
            (
            [System.ComponentModel.Description ("right side of multiplication")] DVector2d vector
            )
            {
            DVector2d    product = new DVector2d();
            double    a, b;
    
            b                       = vector.y;
            a                       = vector.x;
            // This is the same as Multiply(vector, matrix) and operator *(vector, matrix).
            product.x               = coffxx * a + coffyx * b;
            product.y               = coffxy * a + coffyy * b;
    
            return product;
            }

        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method multiplyArray(result,source)                            |
        | @param result Transformed vectors
        | @param source Original vectors
        +-----------------------------------------------------------------*/

        /// <summary>
        /// Multiply vectors.
        /// </summary>
        [System.ComponentModel.Description ("Multiply vectors.")]
        public void MultiplyArray
            (
            [System.ComponentModel.Description ("Transformed vectors")] IList<DVector2d> result,
            [System.ComponentModel.Description ("Original vectors")] IEnumerable<DVector2d> source
            )
            {
            DVector2d    productPoint = default(DVector2d);
            double    a, b;
            // result is cleared before source is enumerated, so result must not be the same list
            // as source. If it were, clearing would empty the input and nothing would be produced.
            result.Clear ();
            foreach (DVector2d  sourcePoint in source)
                {
                b = sourcePoint.y;
                a = sourcePoint.x;
                productPoint.x = coffxx * a + coffxy * b;
                productPoint.y = coffyx * a + coffyy * b;
                // Output order matches the enumeration order of source, one output per input.
                result.Add (productPoint);
                }
            }
        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method multiplyTransposeArray(result,source)                   |
        | @param result Transformed vectors
        | @param source Original vectors
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Multiply the transposed matrix times vectors.
        /// </summary>
        [System.ComponentModel.Description ("Multiply the transposed matrix times vectors.")]
        public void MultiplyTransposeArray
            (
            [System.ComponentModel.Description ("Transformed Vectors")] IList<DVector2d> result,
            [System.ComponentModel.Description ("Original vectors")] IEnumerable<DVector2d> source
            )
            {
            DVector2d productPoint = default(DVector2d);
            double a,b;
            // As in MultiplyArray, clearing happens first, so passing the same list as result and
            // source yields an empty result.
            result.Clear ();

            foreach (DVector2d sourcePoint in source)
                {
                b = sourcePoint.y;
                a = sourcePoint.x;
                productPoint.x = coffxx * a + coffyx * b;
                productPoint.y = coffxy * a + coffyy * b;
                result.Add (productPoint);
                }
            }
        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method multiplyDMatrix2dDMatrix2dTranspose(matrixA, matrixB)             |
        | @param matrixA first matrix
        | @param matrixB second matrix, transpose used in multiplication
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Mutiply two matrices.   Second matrix is used in transposed form.
        /// </summary>
        public static DMatrix2d MultiplyDMatrix2dDMatrix2dTranspose(
            [System.ComponentModel.Description ("First matrix")] DMatrix2d matrixA,
            [System.ComponentModel.Description ("Second matrtix; transpose is used in the multiplication.")] DMatrix2d matrixB
            )
            {
            double    byx, bxy, ayy, ayx, bxx, axx, axy;
            DMatrix2d    product = default (DMatrix2d);
            axx =matrixA.coffxx;
            axy =matrixA.coffxy;
            byx =matrixB.coffyx;
            bxx =matrixB.coffxx;
            bxy =matrixB.coffxy;
            // This computes A * transpose(B). Entry ij is row i of A dotted with row j of B. For A
            // = B = [[1,2],[3,4]], xx is 1 + 4 = 5 and xy is 3 + 8 = 11.
            product.coffxx = bxx*axx+axy*bxy;
            product.coffxy = byx*axx + matrixB.coffyy * axy;
            ayy =matrixA.coffyy;
            ayx =matrixA.coffyx;
            product.coffyx = ayx * bxx + ayy * bxy;
            product.coffyy = ayx * byx + ayy * matrixB.coffyy;


            return product;
            }

        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method multiplyTransposeDMatrix2dDMatrix2d(matrixA, matrixB)             |
        | @param matrixA first matrix, transpose used in multiplication
        | @param matrixB second matrix
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Mutiply two matrices.  First matrix is used in transposed form.
        /// </summary>
        public static DMatrix2d MultiplyDMatrix2dTransposeDMatrix2d(
            [System.ComponentModel.Description ("First matrix; transpose is used in the multiplication.")] DMatrix2d matrixA,
            [System.ComponentModel.Description ("Seoond matrix")] DMatrix2d matrixB
            )
            {
            double    ayy, axy, bxx, axx, byx, ayx;
            DMatrix2d    product = default (DMatrix2d);
            ayx =matrixA.coffyx;
            byx =matrixB.coffyx;
            axx =matrixA.coffxx;
            bxx =matrixB.coffxx;
            // This computes transpose(A) * B. Entry ij is column i of A dotted with column j of B.
            // With A = B, this is the Gram matrix of the columns used by AreColumnsOrthonormal.
            product.coffxx = bxx*axx+byx*ayx;
            product.coffxy = matrixB.coffxy*axx + matrixB.coffyy * ayx;

            ayy =matrixA.coffyy;
            axy =matrixA.coffxy;
            product.coffyx = axy * bxx + ayy * byx;
            product.coffyy = axy * matrixB.coffxy + ayy * matrixB.coffyy;
            return product;
            }

        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method Rotation (angle)                                        |
        | @param Angle angle
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Create a matrix that rotates in the XY plane.
        /// </summary>
        public static DMatrix2d Rotation(
            [System.ComponentModel.Description ("rotation angle")] Angle angle
            )
            {
            // This is counterclockwise rotation of column vectors. (1,0) maps to (cos, sin). An
            // angle of 90 degrees maps (1,0) to (0,1) and (0,1) to (-1,0). The determinant is 1.
            double cs = angle.Cos;
            double sn = angle.Sin;

            DMatrix2d matrix;
            matrix.coffxx = cs;
            matrix.coffxy = - sn;

            matrix.coffyx = sn;
            matrix.coffyy = cs;

            return matrix;

            }
        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method tryInvert(inverse)                                      |
        | @param matrix inverse matrix
        | @returns true if matrix can be inverted.
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Matrix inverse.
        /// </summary>
        public bool TryInvert
    (
    [System.ComponentModel.Description ("inverse or identity")] out DMatrix2d result
    )
            {
            double    a, dxx_dyy, den, alt;
            double dxx = coffxx
                , dxy = coffxy
                , dyx = coffyx
                , dyy = coffyy;

            dxx_dyy = dxx*dyy;

            // den is the determinant, computed here from local copies rather than by calling
            // Determinant().
            den  = dxx_dyy - dxy*dyx;
            alt  = dxy*dxx + dyx*dyy;

            // The singularity test is relative. The determinant is compared against alt = xy*xx +
            // yx*yy, scaled by s_invertTol, so a matrix is not rejected just because its entries
            // are small. For [[1,2],[2,4]], den is 0 and alt is 2 + 8 = 10, so it is refused. For
            // Scale(2,3), alt is 0 and den is 6, so it is accepted. When alt is 0, only an exact
            // zero determinant fails, so the zero matrix (0 <= 0) returns false.
            if(Math.Abs(den) <= Math.Abs(alt) * s_invertTol)
                {
                // On failure the out value is the identity, never a partial inverse, so callers
                // that ignore the return value still get a usable matrix.
                result = Identity;
                return false;
                }


            // This is the classical 2x2 adjugate divided by the determinant. For [[2,1],[1,1]],
            // den is 1 and the inverse is [[1,-1],[-1,2]].
            a           = 1.0/den;

            result.coffxx  = dyy*a;
            result.coffxy = - dxy*a;
            result.coffyx = -dyx*a;
            result.coffyy = dxx*a;



            return true;
            }
        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method tryOrthogonalFrameFromXVector (matrix, xVector)         |
        | @param xVector known X vector
        | @returns true of the vector is nonzero
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Construct a frame containing a given X axis, based on the rotation of Y to X
        /// </summary>
        /// <param name="vector">known vector for X axis</param>
        /// <param name="result">A unit frame based on the vector.</param>
        public static bool TryOrthogonalFrameFromXVector
    (
    [System.ComponentModel.Description ("known vector")] DVector2d vector,
    [System.ComponentModel.Description ("computed matrix.")] out DMatrix2d result)
            {
            DVector2d     normalizedVector = vector;
            DVector2d     yVector;
            DMatrix2d rotationMatrix;
            double length;

            // The x column is the unit direction. For the vector (3,4) it is (0.6,0.8). The y
            // column is that unit vector turned 90 degrees counterclockwise, which makes a
            // right-handed frame.
            if (vector.TryNormalize (out normalizedVector, out length))
                {
                yVector = normalizedVector.Rotate90CCW ();
                rotationMatrix = DMatrix2d.FromColumns (normalizedVector, yVector);
                result = rotationMatrix;
                return true;
                }

            // A vector that cannot be normalized gives the identity and false, so the out value is
            // always defined.
            result = Identity;
            return false;
            }

        /*-----------------------------------------------------------------+
        |                                                                 |
        |                                                                 |
        | @method tryFrameFromXVector (matrix, xVector, yVector)          |
        | @param xVector X vector
        | @param yVector reference Y vector
        | @param normalize true to scale each axis to unit size.           |
        +-----------------------------------------------------------------*/
        /// <summary>
        /// Construct a (possibly left handed) matrix given an X axis and some other
        /// axis to provide the orientation.  The Y axis is perpendicular to X, on the left or right side depending on the
        /// biasVector orientation.
        /// </summary>
        /// <param name="xVector">vector for x axis</param>
        /// <param name="yVector">bias vector for y axis</param>
        /// <param name="normalize">true to normalize the axes.</param>
        /// <param name="result">computed matrix.</param>
        /// <returns>True when resulting matrix is valid (e.g.  x vector can be normalized)</returns>
        public static bool TryFrameFromXVectorAndBias
    (
    [System.ComponentModel.Description ("vector for x axis")] DVector2d xVector,
    [System.ComponentModel.Description ("bias vector for y axis")] DVector2d yVector,
    [System.ComponentModel.Description ("true to normalize the axes.")] bool normalize,
    [System.ComponentModel.Description ("computed matrix.")] out DMatrix2d result
    )
            {
            DVector2d normalizedVectorX = xVector;
            DVector2d normalizedVectorY;
            DMatrix2d rotationMatrix;
            double length;
            // Normalization is attempted only when requested. With normalize false, even a zero
            // xVector passes here and produces a zero x column with a true return.
            if (normalize && !xVector.TryNormalize (out normalizedVectorX, out length))
                {
                result = DMatrix2d.Identity;
                return false;
                }
            // The handedness is decided from the original xVector, not the normalized one.
            // Positive scaling does not change the sign of the cross product. A zero cross
            // product, from a parallel or zero bias vector, selects the counterclockwise side.
            if (xVector.CrossProduct(yVector) >= 0.0)
                {
                normalizedVectorY = normalizedVectorX.Rotate90CCW ();
                }
            else
                {
                normalizedVectorY = normalizedVectorX.Rotate90CW ();
                }
            // The y column is a 90 degree turn of the x column and has the same length. With
            // normalize false, both columns keep the length of xVector.
            rotationMatrix = DMatrix2d.FromColumns (normalizedVectorX, normalizedVectorY);
            result = rotationMatrix;

            return true;
            }

        }

    }
