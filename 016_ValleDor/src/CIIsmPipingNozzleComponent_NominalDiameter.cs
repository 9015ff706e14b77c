using System;


//names in this namespace need to be retained for legacy com purposes (which get created in the C# code)  
//You should not use the namespce/library name/interface names as this will break compatabiltiy with old COM apps
namespace ValleDor
{
	/// <summary>
	/// Exposes the nozzle NominalDiameter, kept apart from Diameter, through INullableDouble for
	/// COM clients.
	/// </summary>
	internal class CIIsmPipingNozzleComponent_NominalDiameter : CalteRio.INullableDouble
	{
		private Bentley.Structural.Ism.Api_7_0.IIsmPipingNozzleComponent mOriginal;
		public CIIsmPipingNozzleComponent_NominalDiameter(Bentley.Structural.Ism.Api_7_0.IIsmPipingNozzleComponent Original)
		{
			mOriginal = Original;
		}

		public double Value
		{
			get
			{
					// An unset nominal diameter throws, so callers must check HasValue before
					// reading Value.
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
			// Storing null leaves the nozzle with no nominal diameter, and HasValue then reports
			// false.
			mOriginal.NominalDiameter = null;
		}

	}
}
