using System;


//names in this namespace need to be retained for legacy com purposes (which get created in the C# code)  
//You should not use the namespce/library name/interface names as this will break compatabiltiy with old COM apps
namespace ValleDor
{
	/// <summary>
	/// Exposes the rotation support Stiffness through INullableDouble for COM clients.
	/// </summary>
	internal class CIIsmPipingRotationSupport_Stiffness : CalteRio.INullableDouble
	{
		private Bentley.Structural.Ism.Api_7_0.IIsmPipingRotationSupport mOriginal;
		public CIIsmPipingRotationSupport_Stiffness(Bentley.Structural.Ism.Api_7_0.IIsmPipingRotationSupport Original)
		{
			mOriginal = Original;
		}

		public double Value
		{
			get
			{
					// Throws when unset. A stored zero is returned as it is.
					if (mOriginal.Stiffness != null && mOriginal.Stiffness.HasValue)
				{
					return mOriginal.Stiffness.Value;
				}
				throw new System.Exception("Doesn't have value");
			}
			set
			{
				mOriginal.Stiffness = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return mOriginal.Stiffness != null && mOriginal.Stiffness.HasValue;
			}
		}

		public void Clear()
		{
			// Writing null is the only way to unset the stiffness.
			mOriginal.Stiffness = null;
		}

	}
}
