/*
 * Pairs one geometry object with a transform, each set and read independently. The transform is
 * stored and never applied, so GetGeometry returns the exact object given to SetGeometry.
 */
using System;
using Bentley.Collections;

namespace Bentley.Geometry.Common 
{ 
	[Serializable()]
	public class TransformedGeometry : NullGeometry, ITransformedGeometryConstruction 
	{		
		#region ----- constructors -----
		/// <summary>Default constructor </summary>
		public TransformedGeometry()
		{
		}
		#endregion


		#region ----- ITransformedGeometry -----
		/// <summary>ITransformedGeometry method</summary>
		public DTransform3d GetTransform(
			)
		{
			return mTransform;
		}
		
		/// <summary>ITransformedGeometry method</summary>
		public bool SetTransform(
			DTransform3d transform
			)
		{
            mTransform = transform;
            return true;
		}
		/// <summary>ITransformedGeometry method</summary>
		public IGeometry GetGeometry(
			)
		{
			// Returns null until SetGeometry is called, and ValidateConstruction still returns
			// true in that state.
			return mGeom;
		}		
		/// <summary>ITransformedGeometry method</summary>
		public bool SetGeometry( IGeometry geometry )
		{
            // Stores only the reference, which a later SetGeometry replaces. Each setter returns
            // true whatever value it receives.
            mGeom = geometry;
			return true;
		}
		#endregion
        
		#region ----- IPointConstruction -----
		/// <summary>ITransformedGeometryConstruction method to ensure clients meet any conditions specifed in interface comments</summary>
		public bool ValidateConstruction()
		{
			return true;
		}
		#endregion

        
		#region ----- private data -----		
		private DTransform3d mTransform;
		private IGeometry mGeom;
        #endregion
       
	}//TransformedGeometry
}
