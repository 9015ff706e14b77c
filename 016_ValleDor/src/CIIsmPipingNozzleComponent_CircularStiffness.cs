using System;


//names in this namespace need to be retained for legacy com purposes (which get created in the C# code)  
//You should not use the namespce/library name/interface names as this will break compatabiltiy with old COM apps
namespace ValleDor
{
	/// <summary>
	/// Wraps one nozzle component so COM clients see CircularStiffness as an INullableDouble with
	/// separate HasValue, Value and Clear.
	/// </summary>
	internal class CIIsmPipingNozzleComponent_CircularStiffness : CalteRio.INullableDouble
	{
		private Bentley.Structural.Ism.Api_7_0.IIsmPipingNozzleComponent mOriginal;
		public CIIsmPipingNozzleComponent_CircularStiffness(Bentley.Structural.Ism.Api_7_0.IIsmPipingNozzleComponent Original)
		{
			mOriginal = Original;
		}

		public double Value
		{
			get
			{
					// Reading Value while unset throws a plain System.Exception, so COM callers
					// should test HasValue first.
					if (mOriginal.CircularStiffness != null && mOriginal.CircularStiffness.HasValue)
				{
					return mOriginal.CircularStiffness.Value;
				}
				throw new System.Exception("Doesn't have value");
			}
			set
			{
				mOriginal.CircularStiffness = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return mOriginal.CircularStiffness != null && mOriginal.CircularStiffness.HasValue;
			}
		}

		public void Clear()
		{
			// Writing null marks the stiffness as unset, and after that HasValue reports false.
			mOriginal.CircularStiffness = null;
		}

	}
}
