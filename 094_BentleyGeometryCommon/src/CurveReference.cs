using System;
using Bentley.Collections;


namespace Bentley.Geometry.Common
{
	/// <summary>	
	/// The CurveReference provide a geometry that references another curve.  
	/// </summary>	
	[Serializable()]
	public class CurveReference : NullGeometry, ICurveReferenceConstruction 
	{		
		#region ----- constructors -----
		/// <summary>Default Constructor</summary>
		public CurveReference()
		{
			// A new reference runs in the parent's own direction and has no parent until one is
			// set.
			mReversed = false;
			mParentCurve = null;
		}
		#endregion	
		
		#region ----- ICurveReference -----
		/// <summary>ICurveReference method to query reversed condition</summary>
		public bool GetReversed()
		{
			return mReversed;
		}
        /// <summary>ICurveReference method to define reversed condition</summary>
		public bool SetReversed(bool reversed)
		{
			mReversed = reversed;
			return true;
		}
		/// <summary>ICurveReference method to return parent curve</summary>
		public ICurve GetParentCurve()
		{
			// Null until SetParentCurve is called.
			return mParentCurve;
		}
		/// <summary>ICurveReference method to define parent curve</summary>
		public bool SetParentCurve(
			ICurve parentCurve
			)
		{
			// Held by reference; null is accepted, and the result is always true.
			mParentCurve = parentCurve;
			return true;
		}
		#endregion

		#region ----- IExtendable -----
		/// <summary>ICurveReferenceConstruction method</summary>
		public bool ValidateConstruction()
		{
			return true;
		}
        #endregion
       
		#region ----- private data -----
		private bool	mReversed;
		private ICurve	mParentCurve;
        #endregion
	}//CurveReference
}
