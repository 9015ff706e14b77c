using System;


//names in this namespace need to be retained for legacy com purposes (which get created in the C# code)  
//You should not use the namespce/library name/interface names as this will break compatabiltiy with old COM apps
namespace ValleDor
{
	/// <summary>
	/// Exposes the reducer LoadResistance through INullableIsmLoadResistance, passing every access
	/// to the wrapped component.
	/// </summary>
	internal class CIIsmPipingReducerComponent_LoadResistance : INullableIsmLoadResistance
	{
		private Bentley.Structural.Ism.Api_7_0.IIsmPipingReducerComponent mOriginal;
		public CIIsmPipingReducerComponent_LoadResistance(Bentley.Structural.Ism.Api_7_0.IIsmPipingReducerComponent Original)
		{
			mOriginal = Original;
		}

		public Bentley.Structural.Ism.Api_7_0.IsmLoadResistance Value
		{
			get
			{
					// With nothing stored, this throws instead of returning the enum's default
					// member.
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
			// Writing null removes the reducer's load resistance, and HasValue then reports false.
			mOriginal.LoadResistance = null;
		}

	}
}
