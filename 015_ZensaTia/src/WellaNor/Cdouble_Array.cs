/*
 * Fixed-length double array wrapper. The Length constructor allocates a zero-filled array, the
 * array constructor keeps the caller's array without copying it, and GetInterface returns that
 * same array.
 */
using System;

namespace WellaNor
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class Cdouble_Array : double_Array
    {
        private double[] mArray;

        public Cdouble_Array(int Length)
        {
            mArray = new double[Length];
        }

        public Cdouble_Array(double[] Array)
        {
            mArray = Array;
        }

        public double this[int Index]
        {
            get
            {
                // An Index outside 0..Length-1 throws IndexOutOfRangeException.
                return mArray[(int)Index];
            }
            set
            {
                mArray[(int)Index] = value;
            }
        }

        public Int32 Length
        {
            get
            {
                return mArray.Length;
            }
        }

        public double[] GetInterface()
        {
            return mArray;
        }
    }
}
