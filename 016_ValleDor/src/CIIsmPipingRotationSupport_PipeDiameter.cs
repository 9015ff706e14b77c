using System;


//names in this namespace need to be retained for legacy com purposes (which get created in the C# code)  
//You should not use the namespce/library name/interface names as this will break compatabiltiy with old COM apps
namespace ValleDor
{
	/// <summary>
	/// Exposes the rotation support PipeDiameter through INullableDouble. It holds no state apart
	/// from the wrapped support.
	/// </summary>
	internal class CIIsmPipingRotationSupport_PipeDiameter : CalteRio.INullableDouble
	{
		private Bentley.Structural.Ism.Api_7_0.IIsmPipingRotationSupport mOriginal;
		public CIIsmPipingRotationSupport_PipeDiameter(Bentley.Structural.Ism.Api_7_0.IIsmPipingRotationSupport Original)
		{
			mOriginal = Original;
		}

		public double Value
		{
			get
			{
					// An unset pipe diameter throws System.Exception, so callers must check
					// HasValue first.
					if (mOriginal.PipeDiameter != null && mOriginal.PipeDiameter.HasValue)
				{
					return mOriginal.PipeDiameter.Value;
				}
				throw new System.Exception("Doesn't have value");
			}
			set
			{
				mOriginal.PipeDiameter = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return mOriginal.PipeDiameter != null && mOriginal.PipeDiameter.HasValue;
			}
		}

		public void Clear()
		{
			// Storing null unsets the pipe diameter, and HasValue then returns false.
			mOriginal.PipeDiameter = null;
		}

	}
}
