using System;


//names in this namespace need to be retained for legacy com purposes (which get created in the C# code)  
//You should not use the namespce/library name/interface names as this will break compatabiltiy with old COM apps
namespace ValleDor
{
	/// <summary>
	/// Exposes the reducer WallThickness through INullableDouble. It holds no cached copy of the
	/// value.
	/// </summary>
	internal class CIIsmPipingReducerComponent_WallThickness : CalteRio.INullableDouble
	{
		private Bentley.Structural.Ism.Api_7_0.IIsmPipingReducerComponent mOriginal;
		public CIIsmPipingReducerComponent_WallThickness(Bentley.Structural.Ism.Api_7_0.IIsmPipingReducerComponent Original)
		{
			mOriginal = Original;
		}

		public double Value
		{
			get
			{
					// When no thickness is set, this throws rather than returning zero.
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
			// Writing null returns the reducer wall thickness to unset.
			mOriginal.WallThickness = null;
		}

	}
}
