using System;


//names in this namespace need to be retained for legacy com purposes (which get created in the C# code)  
//You should not use the namespce/library name/interface names as this will break compatabiltiy with old COM apps
namespace ValleDor
{
	/// <summary>
	/// Exposes the run component Diameter through INullableDouble. Every access passes through to
	/// the wrapped run.
	/// </summary>
	internal class CIIsmPipingRunComponent_Diameter : CalteRio.INullableDouble
	{
		private Bentley.Structural.Ism.Api_7_0.IIsmPipingRunComponent mOriginal;
		public CIIsmPipingRunComponent_Diameter(Bentley.Structural.Ism.Api_7_0.IIsmPipingRunComponent Original)
		{
			mOriginal = Original;
		}

		public double Value
		{
			get
			{
					// When no diameter is set, this throws rather than returning a default.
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
			// Storing null unsets the run diameter.
			mOriginal.Diameter = null;
		}

	}
}
