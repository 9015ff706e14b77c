using System;


//names in this namespace need to be retained for legacy com purposes (which get created in the C# code)  
//You should not use the namespce/library name/interface names as this will break compatabiltiy with old COM apps
namespace ValleDor
{
	/// <summary>
	/// Exposes the rotation support's ComponentWeight through INullableDouble. It wraps
	/// IIsmPipingRotationSupport, not a piping component.
	/// </summary>
	internal class CIIsmPipingRotationSupport_ComponentWeight : CalteRio.INullableDouble
	{
		private Bentley.Structural.Ism.Api_7_0.IIsmPipingRotationSupport mOriginal;
		public CIIsmPipingRotationSupport_ComponentWeight(Bentley.Structural.Ism.Api_7_0.IIsmPipingRotationSupport Original)
		{
			mOriginal = Original;
		}

		public double Value
		{
			get
			{
					// Zero is a real stored weight. Only an unset weight throws here.
					if (mOriginal.ComponentWeight != null && mOriginal.ComponentWeight.HasValue)
				{
					return mOriginal.ComponentWeight.Value;
				}
				throw new System.Exception("Doesn't have value");
			}
			set
			{
				mOriginal.ComponentWeight = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return mOriginal.ComponentWeight != null && mOriginal.ComponentWeight.HasValue;
			}
		}

		public void Clear()
		{
			// Writing null unsets the weight, and HasValue then returns false.
			mOriginal.ComponentWeight = null;
		}

	}
}
