using System;


//names in this namespace need to be retained for legacy com purposes (which get created in the C# code)  
//You should not use the namespce/library name/interface names as this will break compatabiltiy with old COM apps
namespace ValleDor
{
	/// <summary>
	/// Exposes the nozzle LoadResistance enum through INullableIsmLoadResistance. Reads and writes
	/// go straight to the wrapped component.
	/// </summary>
	internal class CIIsmPipingNozzleComponent_LoadResistance : INullableIsmLoadResistance
	{
		private Bentley.Structural.Ism.Api_7_0.IIsmPipingNozzleComponent mOriginal;
		public CIIsmPipingNozzleComponent_LoadResistance(Bentley.Structural.Ism.Api_7_0.IIsmPipingNozzleComponent Original)
		{
			mOriginal = Original;
		}

		public Bentley.Structural.Ism.Api_7_0.IsmLoadResistance Value
		{
			get
			{
					// With no load resistance set, this throws System.Exception instead of
					// returning the enum's default member.
					if (mOriginal.LoadResistance != null && mOriginal.LoadResistance.HasValue)
				{
					return mOriginal.LoadResistance.Value;
				}
				throw new System.Exception("Doesn't have value");
			}
			set
			{
				mOriginal.LoadResistance = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return mOriginal.LoadResistance != null && mOriginal.LoadResistance.HasValue;
			}
		}

		public void Clear()
		{
			// Writing null removes the load resistance, so HasValue then returns false.
			mOriginal.LoadResistance = null;
		}

	}
}
