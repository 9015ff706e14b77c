/*
 * Wraps an array of ISM surface interfaces, giving out CIIsmSurface2D wrappers on read and
 * unwrapping them on write, so the indexer and GetInterface work on one shared underlying array.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
 	[ComVisible(false)]
	public class CIIsmSurface2D_Array : IIsmSurface2D_Array
	{
		Bentley.Structural.Ism.Api_5_0.IIsmSurface2D[] mArray;
		
		public CIIsmSurface2D_Array(int Length)
		{
			mArray = new Bentley.Structural.Ism.Api_5_0.IIsmSurface2D[Length];
		}
		
		public CIIsmSurface2D_Array(Bentley.Structural.Ism.Api_5_0.IIsmSurface2D[] Array)
		{
			// Keeps the caller's array reference without copying, so changes made through either
			// side are seen by both.
			mArray = Array;
		}
		
		/// <summary>
		/// Each read builds a new wrapper; an empty slot gives null.
		/// </summary>
		public IIsmSurface2D this[int Index]
		{
		    get
			{
				return mArray[Index] == null ? null : new CIIsmSurface2D(mArray[Index]);
			}
			set
			{
				// Value must not be null, because its GetInterface is called to get the stored
				// element.
				mArray[Index] = value.GetInterface();
			}
		}
		
		public int Length
		{
			get {
				return mArray.Length;
			}
		}
		
		public Bentley.Structural.Ism.Api_5_0.IIsmSurface2D[] GetInterface()
		{
			return mArray;
		}
	}
}
