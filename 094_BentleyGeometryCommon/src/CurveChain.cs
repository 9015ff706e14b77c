/*
 * Collects primitive curves in the order they are added and exposes them as a count and a lazily
 * evaluated sequence. The backing list is created on the first AddCurve, so an empty chain reports
 * zero and yields nothing without allocating.
 */
using System;
using System.Collections.Generic;
using Bentley.Collections;


namespace Bentley.Geometry.Common
{
	/// <summary>	
	/// A CurveChain holds a sequence of primitive curves.
	/// </summary>	
	[Serializable()]
	public class CurveChain : NullGeometry, ICurveChainConstruction 
	{		
		#region ----- constructors -----
		/// <summary>Default constructor </summary>
		public CurveChain()
		{			
		}		
		#endregion


		#region ----- ICurveChainConstruction -----
		/// <summary>ICurveChainConstruction method</summary>
		public bool AddCurve(
            IPrimitiveCurve curve
			)
		{
			if (null == mCurve)
				mCurve = new List<IPrimitiveCurve>();
			// Null and repeated curves are stored as given; AddCurve never rejects one and always
			// returns true.
			mCurve.Add(curve);
			return true;
		}
        #endregion       
        #region ----- ICurveChain -----
		/// <summary>ICurveChain method</summary>
		public int GetCurveCount()
		{
			if (null != mCurve)
				return mCurve.Count;
			return 0;
		}
		/// <summary>ICurveChain method</summary>
		public IEnumerable<IPrimitiveCurve> Curves()
		{	
			// Curves is an iterator over the live list, so adding a curve while a foreach over it
			// is running makes the List enumerator throw InvalidOperationException.
			if(null!=mCurve)
			{
				foreach(IPrimitiveCurve curve in mCurve)
					yield return curve;
			}			
		}
        #endregion
        #region ----- IExtendable -----
		/// <summary>ICurveChainConstruction method</summary>
		public bool ValidateConstruction()
		{
			return true;
		}
		#endregion
        
		#region ----- private data -----		
		private List<IPrimitiveCurve> mCurve;
        #endregion
	}//CurveChain
}
