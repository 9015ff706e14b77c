using System;


//names in this namespace need to be retained for legacy com purposes (which get created in the C# code)  
//You should not use the namespce/library name/interface names as this will break compatabiltiy with old COM apps
namespace ValleDor
{
	/// <summary>
	/// Exposes the nozzle VesselDiameter through INullableDouble. Every access passes through to
	/// the wrapped component.
	/// </summary>
	internal class CIIsmPipingNozzleComponent_VesselDiameter : CalteRio.INullableDouble
	{
		private Bentley.Structural.Ism.Api_7_0.IIsmPipingNozzleComponent mOriginal;
		public CIIsmPipingNozzleComponent_VesselDiameter(Bentley.Structural.Ism.Api_7_0.IIsmPipingNozzleComponent Original)
		{
			mOriginal = Original;
		}

		public double Value
		{
			get
			{
					// Reading an unset vessel diameter throws System.Exception, so callers must
					// check HasValue first.
					if (mOriginal.VesselDiameter != null && mOriginal.VesselDiameter.HasValue)
				{
					return mOriginal.VesselDiameter.Value;
				}
				throw new System.Exception("Doesn't have value");
			}
			set
			{
				mOriginal.VesselDiameter = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return mOriginal.VesselDiameter != null && mOriginal.VesselDiameter.HasValue;
			}
		}

		public void Clear()
		{
			// Clearing stores null, after which HasValue is false and reading Value throws.
			mOriginal.VesselDiameter = null;
		}

	}
}
