using System;


//names in this namespace need to be retained for legacy com purposes (which get created in the C# code)  
//You should not use the namespce/library name/interface names as this will break compatabiltiy with old COM apps
namespace ValleDor
{
	/// <summary>
	/// Exposes the nozzle WallThickness through INullableDouble. It holds no copy, so changes made
	/// elsewhere show here.
	/// </summary>
	internal class CIIsmPipingNozzleComponent_WallThickness : CalteRio.INullableDouble
	{
		private Bentley.Structural.Ism.Api_7_0.IIsmPipingNozzleComponent mOriginal;
		public CIIsmPipingNozzleComponent_WallThickness(Bentley.Structural.Ism.Api_7_0.IIsmPipingNozzleComponent Original)
		{
			mOriginal = Original;
		}

		public double Value
		{
			get
			{
					// When no thickness is set, this throws instead of returning a default value.
					if (mOriginal.WallThickness != null && mOriginal.WallThickness.HasValue)
				{
					return mOriginal.WallThickness.Value;
				}
				throw new System.Exception("Doesn't have value");
			}
			set
			{
				mOriginal.WallThickness = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return mOriginal.WallThickness != null && mOriginal.WallThickness.HasValue;
			}
		}

		public void Clear()
		{
			// Writing null unsets the wall thickness on the wrapped nozzle.
			mOriginal.WallThickness = null;
		}

	}
}
