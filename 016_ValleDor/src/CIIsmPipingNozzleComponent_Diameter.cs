using System;


//names in this namespace need to be retained for legacy com purposes (which get created in the C# code)  
//You should not use the namespce/library name/interface names as this will break compatabiltiy with old COM apps
namespace ValleDor
{
	/// <summary>
	/// Exposes the nozzle Diameter through INullableDouble. Every call reads or writes the wrapped
	/// component directly, so nothing is cached here.
	/// </summary>
	internal class CIIsmPipingNozzleComponent_Diameter : CalteRio.INullableDouble
	{
		private Bentley.Structural.Ism.Api_7_0.IIsmPipingNozzleComponent mOriginal;
		public CIIsmPipingNozzleComponent_Diameter(Bentley.Structural.Ism.Api_7_0.IIsmPipingNozzleComponent Original)
		{
			mOriginal = Original;
		}

		public double Value
		{
			get
			{
					// When no diameter is set, this throws instead of returning a default such as
					// zero.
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
			// Setting null is the only way to unset the diameter, because the Value setter only
			// takes a double.
			mOriginal.Diameter = null;
		}

	}
}
