using System;


//names in this namespace need to be retained for legacy com purposes (which get created in the C# code)  
//You should not use the namespce/library name/interface names as this will break compatabiltiy with old COM apps
namespace ValleDor
{
	/// <summary>
	/// Exposes the nozzle LongitudinalStiffness as an INullableDouble. A null Original passed in
	/// makes every member throw NullReferenceException on first use.
	/// </summary>
	internal class CIIsmPipingNozzleComponent_LongitudinalStiffness : CalteRio.INullableDouble
	{
		private Bentley.Structural.Ism.Api_7_0.IIsmPipingNozzleComponent mOriginal;
		public CIIsmPipingNozzleComponent_LongitudinalStiffness(Bentley.Structural.Ism.Api_7_0.IIsmPipingNozzleComponent Original)
		{
			mOriginal = Original;
		}

		public double Value
		{
			get
			{
					// Zero is a real stored value here. Only an unset stiffness throws.
					if (mOriginal.LongitudinalStiffness != null && mOriginal.LongitudinalStiffness.HasValue)
				{
					return mOriginal.LongitudinalStiffness.Value;
				}
				throw new System.Exception("Doesn't have value");
			}
			set
			{
				mOriginal.LongitudinalStiffness = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return mOriginal.LongitudinalStiffness != null && mOriginal.LongitudinalStiffness.HasValue;
			}
		}

		public void Clear()
		{
			// Writing null unsets the stiffness. The Value setter cannot do this because it only
			// accepts a double.
			mOriginal.LongitudinalStiffness = null;
		}

	}
}
