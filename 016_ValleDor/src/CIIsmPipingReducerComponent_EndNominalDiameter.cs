using System;


//names in this namespace need to be retained for legacy com purposes (which get created in the C# code)  
//You should not use the namespce/library name/interface names as this will break compatabiltiy with old COM apps
namespace ValleDor
{
	/// <summary>
	/// Exposes the reducer EndNominalDiameter through INullableDouble. It is independent of
	/// NominalDiameter and EndDiameter.
	/// </summary>
	internal class CIIsmPipingReducerComponent_EndNominalDiameter : CalteRio.INullableDouble
	{
		private Bentley.Structural.Ism.Api_7_0.IIsmPipingReducerComponent mOriginal;
		public CIIsmPipingReducerComponent_EndNominalDiameter(Bentley.Structural.Ism.Api_7_0.IIsmPipingReducerComponent Original)
		{
			mOriginal = Original;
		}

		public double Value
		{
			get
			{
					// Throws when unset. No value is derived from the other diameters.
					if (mOriginal.EndNominalDiameter != null && mOriginal.EndNominalDiameter.HasValue)
				{
					return mOriginal.EndNominalDiameter.Value;
				}
				throw new System.Exception("Doesn't have value");
			}
			set
			{
				mOriginal.EndNominalDiameter = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return mOriginal.EndNominalDiameter != null && mOriginal.EndNominalDiameter.HasValue;
			}
		}

		public void Clear()
		{
			// Storing null unsets only the end nominal diameter on the wrapped reducer.
			mOriginal.EndNominalDiameter = null;
		}

	}
}
