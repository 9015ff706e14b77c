/*
 * Keeps single points in the order they are added and exposes their count and a lazily evaluated
 * sequence over them. The list is created on the first AddPoint, so a new chain reports 0 and
 * yields nothing.
 */
using System;
using System.Collections.Generic;
using Bentley.Collections;

namespace Bentley.Geometry.Common { 
	[Serializable()]
	public class PointChain : NullGeometry, IPointChainConstruction 
	{		
		#region ----- constructors -----
		/// <summary>Default constructor </summary>
		public PointChain()
		{			
		}		
		#endregion	

		#region ----- IPointChainConstruction -----
		/// <summary>IPointChainConstruction method</summary>
		public bool AddPoint(
			ISinglePoint Point
			)
		{
			if (null == mPoint)
				mPoint = new List<ISinglePoint>();
			// Null and duplicate points are kept, and AddPoint always returns true.
			mPoint.Add(Point);
			return true;
		}	
		#endregion

		#region ----- IPointChain -----
		/// <summary>IPointChain method</summary>
		public int GetPointCount()
		{			
			if(null != mPoint)			
				return mPoint.Count;			
			return 0;
		}

		/// <summary>IPointChain method</summary>
		public IEnumerable<ISinglePoint> Points()
		{	
			if(null != mPoint)
			{
				// Enumeration is deferred and walks the live list, so adding a point during
				// iteration makes the List enumerator throw InvalidOperationException.
				foreach(ISinglePoint point in mPoint)
					yield return point;
			}			
		}
		#endregion
        
		#region ----- IPointConstruction -----
		/// <summary>ValidateConstruction method to ensure clients meet any conditions specifed in interface comments</summary>
		public bool ValidateConstruction()
		{
			return true;
		}
		#endregion

        
		#region ----- private data -----		
		private List<ISinglePoint> mPoint;
		#endregion
	
	}//PointChain
}
