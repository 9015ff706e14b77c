using System;


//names in this namespace need to be retained for legacy com purposes (which get created in the C# code)  
//You should not use the namespce/library name/interface names as this will break compatabiltiy with old COM apps
namespace ValleDor
{
	/// <summary>
	/// Exposes the reducer's Diameter through INullableDouble. It mirrors the nozzle adapter but
	/// wraps IIsmPipingReducerComponent.
	/// </summary>
	internal class CIIsmPipingReducerComponent_Diameter : CalteRio.INullableDouble
	{
		private Bentley.Structural.Ism.Api_7_0.IIsmPipingReducerComponent mOriginal;
		public CIIsmPipingReducerComponent_Diameter(Bentley.Structural.Ism.Api_7_0.IIsmPipingReducerComponent Original)
		{
			mOriginal = Original;
		}

		public double Value
		{
			get
			{
					// An unset diameter throws here, so callers should check HasValue first.
					if (mOriginal.Diameter != null && mOriginal.Diameter.HasValue)
				{
					return mOriginal.Diameter.Value;
				}
				throw new System.Exception("Doesn't have value");
			}
			set
			{
				mOriginal.Diameter = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return mOriginal.Diameter != null && mOriginal.Diameter.HasValue;
			}
		}

		public void Clear()
		{
			// Writing null returns the diameter to unset.
			mOriginal.Diameter = null;
		}

	}
}
