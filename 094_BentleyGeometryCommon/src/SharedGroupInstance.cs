/*
 * Holds the name of a shared group and a transform through plain getters and setters, with no
 * check on either value.
 */
using System;
using Bentley.Collections;

namespace Bentley.Geometry.Common { 
	[Serializable()]
	public class SharedGroupInstance : NullGeometry, ISharedGroupInstanceConstruction 
	{		
		#region ----- constructors -----
		/// <summary>Default constructor </summary>
		public SharedGroupInstance()
		{
		}
		#endregion

        

		#region ----- ISharedGroupInstance -----
		/// <summary>ISharedGroupInstance method</summary>
		public string GetSharedGroupName()
		{
			// Returns null until SetSharedGroupName is called, and afterwards returns whatever was
			// passed, including null.
			return mSharedGroupName;
		}		
		/// <summary>ISharedGroupInstance method</summary>
		public bool SetSharedGroupName( string sharedGroupName )
		{
            mSharedGroupName = sharedGroupName;
			return true;
		}

		/// <summary>ISharedGroupInstance method</summary>
		public DTransform3d GetTransform(
			)
		{
			// Returns the field's default value until SetTransform is called.
			return mTransform;
		}
		
		/// <summary>ISharedGroupInstance method</summary>
		public bool SetTransform(
			DTransform3d transform
			)
		{
            mTransform = transform;
			return true;
		}
		#endregion
        
		#region ----- IPointConstruction -----
		/// <summary>ISharedGroupInstanceConstruction method</summary>
		public bool ValidateConstruction()
		{
			// Accepts any state, including an unset name and transform.
			return true;
		}
		#endregion

        
		#region ----- private data -----		
		private string mSharedGroupName;
		private DTransform3d mTransform;
        #endregion
       
	}//SharedGroupInstance
}
