using System;


//names in this namespace need to be retained for legacy com purposes (which get created in the C# code)  
//You should not use the namespce/library name/interface names as this will break compatabiltiy with old COM apps
namespace ValleDor
{
	/// <summary>
	/// Exposes the nozzle RadialStiffness through INullableDouble. No state is held here apart from
	/// the wrapped component.
	/// </summary>
	internal class CIIsmPipingNozzleComponent_RadialStiffness : CalteRio.INullableDouble
	{
		private Bentley.Structural.Ism.Api_7_0.IIsmPipingNozzleComponent mOriginal;
		public CIIsmPipingNozzleComponent_RadialStiffness(Bentley.Structural.Ism.Api_7_0.IIsmPipingNozzleComponent Original)
		{
			mOriginal = Original;
		}

		public double Value
		{
			get
			{
					// Throws when unset rather than returning zero, which would look like a real
					// stiffness of zero.
					if (mOriginal.RadialStiffness != null && mOriginal.RadialStiffness.HasValue)
				{
					return mOriginal.RadialStiffness.Value;
				}
				throw new System.Exception("Doesn't have value");
			}
			set
			{
				mOriginal.RadialStiffness = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return mOriginal.RadialStiffness != null && mOriginal.RadialStiffness.HasValue;
			}
		}

		public void Clear()
		{
			// Writing null is the only way to return RadialStiffness to unset.
			mOriginal.RadialStiffness = null;
		}

	}
}
