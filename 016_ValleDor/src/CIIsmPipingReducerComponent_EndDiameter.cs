using System;


//names in this namespace need to be retained for legacy com purposes (which get created in the C# code)  
//You should not use the namespce/library name/interface names as this will break compatabiltiy with old COM apps
namespace ValleDor
{
	/// <summary>
	/// Exposes the reducer EndDiameter, kept apart from Diameter, through INullableDouble.
	/// </summary>
	internal class CIIsmPipingReducerComponent_EndDiameter : CalteRio.INullableDouble
	{
		private Bentley.Structural.Ism.Api_7_0.IIsmPipingReducerComponent mOriginal;
		public CIIsmPipingReducerComponent_EndDiameter(Bentley.Structural.Ism.Api_7_0.IIsmPipingReducerComponent Original)
		{
			mOriginal = Original;
		}

		public double Value
		{
			get
			{
					// If EndDiameter is unset, this throws even when Diameter holds a value. It
					// never falls back to Diameter.
					if (mOriginal.EndDiameter != null && mOriginal.EndDiameter.HasValue)
				{
					return mOriginal.EndDiameter.Value;
				}
				throw new System.Exception("Doesn't have value");
			}
			set
			{
				mOriginal.EndDiameter = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return mOriginal.EndDiameter != null && mOriginal.EndDiameter.HasValue;
			}
		}

		public void Clear()
		{
			// Clears only EndDiameter. Diameter keeps its value.
			mOriginal.EndDiameter = null;
		}

	}
}
