using System;


//names in this namespace need to be retained for legacy com purposes (which get created in the C# code)  
//You should not use the namespce/library name/interface names as this will break compatabiltiy with old COM apps
namespace ValleDor
{
	/// <summary>
	/// Exposes the nozzle FlexibilityMethod enum through INullableIsmPipingNozzleFlexibilityType,
	/// so COM clients can tell "unset" apart from any enum member.
	/// </summary>
	internal class CIIsmPipingNozzleComponent_FlexibilityMethod : INullableIsmPipingNozzleFlexibilityType
	{
		private Bentley.Structural.Ism.Api_7_0.IIsmPipingNozzleComponent mOriginal;
		public CIIsmPipingNozzleComponent_FlexibilityMethod(Bentley.Structural.Ism.Api_7_0.IIsmPipingNozzleComponent Original)
		{
			mOriginal = Original;
		}

		public Bentley.Structural.Ism.Api_7_0.IsmPipingNozzleFlexibilityType Value
		{
			get
			{
					// An unset method throws here rather than falling back to the enum's default
					// member. Callers must check HasValue.
					if (mOriginal.FlexibilityMethod != null && mOriginal.FlexibilityMethod.HasValue)
				{
					return mOriginal.FlexibilityMethod.Value;
				}
				throw new System.Exception("Doesn't have value");
			}
			set
			{
				mOriginal.FlexibilityMethod = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return mOriginal.FlexibilityMethod != null && mOriginal.FlexibilityMethod.HasValue;
			}
		}

		public void Clear()
		{
			// Clearing stores null, so the component afterwards has no flexibility method at all.
			mOriginal.FlexibilityMethod = null;
		}

	}
}
