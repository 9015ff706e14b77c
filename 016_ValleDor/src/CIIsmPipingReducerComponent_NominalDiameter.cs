using System;


//names in this namespace need to be retained for legacy com purposes (which get created in the C# code)  
//You should not use the namespce/library name/interface names as this will break compatabiltiy with old COM apps
namespace ValleDor
{
	/// <summary>
	/// Exposes the reducer NominalDiameter through INullableDouble. It is independent of
	/// EndNominalDiameter.
	/// </summary>
	internal class CIIsmPipingReducerComponent_NominalDiameter : CalteRio.INullableDouble
	{
		private Bentley.Structural.Ism.Api_7_0.IIsmPipingReducerComponent mOriginal;
		public CIIsmPipingReducerComponent_NominalDiameter(Bentley.Structural.Ism.Api_7_0.IIsmPipingReducerComponent Original)
		{
			mOriginal = Original;
		}

		public double Value
		{
			get
			{
					// An unset nominal diameter throws System.Exception, so callers should test
					// HasValue before reading.
					if (mOriginal.NominalDiameter != null && mOriginal.NominalDiameter.HasValue)
				{
					return mOriginal.NominalDiameter.Value;
				}
				throw new System.Exception("Doesn't have value");
			}
			set
			{
				mOriginal.NominalDiameter = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return mOriginal.NominalDiameter != null && mOriginal.NominalDiameter.HasValue;
			}
		}

		public void Clear()
		{
			// Storing null unsets NominalDiameter only. The end value is left as it was.
			mOriginal.NominalDiameter = null;
		}

	}
}
