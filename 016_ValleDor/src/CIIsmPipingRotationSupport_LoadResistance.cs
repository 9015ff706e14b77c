using System;


//names in this namespace need to be retained for legacy com purposes (which get created in the C# code)  
//You should not use the namespce/library name/interface names as this will break compatabiltiy with old COM apps
namespace ValleDor
{
	/// <summary>
	/// Exposes the rotation support LoadResistance through INullableIsmLoadResistance, passing
	/// reads and writes straight through.
	/// </summary>
	internal class CIIsmPipingRotationSupport_LoadResistance : INullableIsmLoadResistance
	{
		private Bentley.Structural.Ism.Api_7_0.IIsmPipingRotationSupport mOriginal;
		public CIIsmPipingRotationSupport_LoadResistance(Bentley.Structural.Ism.Api_7_0.IIsmPipingRotationSupport Original)
		{
			mOriginal = Original;
		}

		public Bentley.Structural.Ism.Api_7_0.IsmLoadResistance Value
		{
			get
			{
					// An unset load resistance throws instead of returning the enum's default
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
			// Writing null removes the load resistance from the support.
			mOriginal.LoadResistance = null;
		}

	}
}
