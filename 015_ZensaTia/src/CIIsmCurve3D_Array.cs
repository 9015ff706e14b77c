using System;

namespace ZensaTia
{
	/// <summary>
	/// Holds raw API curves and wraps them only when they are read.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class CIIsmCurve3D_Array : IIsmCurve3D_Array
	{
        private Bentley.Structural.Ism.Api_5_0.IIsmCurve3D[] mArray;

        /// <summary>
        /// Every slot starts as null.
        /// </summary>
        public CIIsmCurve3D_Array(int Length)
        {
            mArray = new Bentley.Structural.Ism.Api_5_0.IIsmCurve3D[Length];
        }

        public CIIsmCurve3D_Array(Bentley.Structural.Ism.Api_5_0.IIsmCurve3D[] Array)
        {
            // The caller's array is stored, not copied, so writes through either side are seen by
            // both.
            mArray = Array;
        }

        public IIsmCurve3D this[int Index]
		{
			get
			{
				// A new wrapper is made on each read, and a null slot gives null.
				// Two reads of one slot give different objects.
				return mArray[Index] == null ? null : new CIIsmCurve3D(mArray[Index]);
			}
			set
			{
				// Only the unwrapped API curve is kept. A null value throws here.
				mArray[Index] = value.GetInterface();
			}
		}

		public int Length
		{
			get
			{
				return mArray.Length;
			}
		}
		
		public Bentley.Structural.Ism.Api_5_0.IIsmCurve3D[] GetInterface()
		{
			return mArray;
		}
    }
}
