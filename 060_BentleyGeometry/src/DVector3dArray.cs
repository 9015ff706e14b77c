namespace Bentley.Geometry
{
using System;
        ///
        ///<summary>static methods with calculations on DVector3d[] arrays
        ///</summary>
[System.SerializableAttribute()]
public static class DVector3dArray
  {
        /// <summary>
        /// return the mean (average, centroid) of an array of vectors
        /// </summary>
        /// <param name="Vectors">vector array</param>
        public static DVector3d Centroid (DVector3d[] Vectors)
            {
            int n = Vectors.Length;
            DVector3d v = DVector3d.Zero;
            for (int i = 0; i < n; i++)
                v.AddInPlace (ref Vectors[i]);

            // An empty array returns the zero vector rather than dividing by zero.
            if (n > 0)
                v.ScaleInPlace (1.0 / (double) n);
            return v;
            }

        /// <summary>
        /// Multiply an array of vectors inplace
        /// </summary>
        /// <param name="Matrix">Matrix to apply</param>
        /// <param name="Vectors">vector array</param>
        public static void MultiplyInPlace (ref DMatrix3d Matrix, DVector3d[] Vectors)
            {
            int n = Vectors.Length;
            for (int i = 0; i < n; i++)
                Matrix.MultiplyInPlace (ref Vectors[i]);
            }

        /// <summary>
        /// Multiply an array of vectors, return as new array.
        /// </summary>
        /// <param name="Matrix">Matrix to apply</param>
        /// <param name="Vectors">vector array</param>
        public static DVector3d[] Multiply (ref DMatrix3d Matrix, DVector3d[] Vectors)
            {
            int n = Vectors.Length;
            DVector3d[] result = new DVector3d[n];
            for (int i = 0; i < n; i++)
                {
                // Copy first so the input array is left untouched.
                result[i] = Vectors[i];
                Matrix.MultiplyInPlace (ref result[i]);
                }
            return result;
            }

        /// <summary>
        /// Multiply an array of vectors by the transpose of a matrix inplace
        /// </summary>
        /// <param name="Matrix">Matrix to apply</param>
        /// <param name="Vectors">vector array</param>
        public static void MultiplyTransposeInPlace (ref DMatrix3d Matrix, DVector3d[] Vectors)
            {
            int n = Vectors.Length;
            for (int i = 0; i < n; i++)
                Matrix.MultiplyTransposeInPlace (ref Vectors[i]);
            }

        /// <summary>
        /// Multiply an array of vectors by the transpose of a matrix, return as new array.
        /// </summary>
        /// <param name="Matrix">Matrix to apply</param>
        /// <param name="Vectors">vector array</param>
        public static DVector3d[] MultiplyTranspose (ref DMatrix3d Matrix, DVector3d[] Vectors)
            {
            int n = Vectors.Length;
            DVector3d[] result = new DVector3d[n];
            for (int i = 0; i < n; i++)
                {
                // Copy first so the input array is left untouched.
                result[i] = Vectors[i];
                Matrix.MultiplyTransposeInPlace (ref result[i]);
                }
            return result;
            }
        }
}
