using System;


//names in this namespace need to be retained for legacy com purposes (which get created in the C# code)  
//You should not use the namespce/library name/interface names as this will break compatabiltiy with old COM apps
namespace ValleDor
{
	/// <summary>
	/// Exposes the nozzle IsRigid flag as an INullableBool, so it has three states: true, false or
	/// unset.
	/// </summary>
	internal class CIIsmPipingNozzleComponent_IsRigid : CalteRio.INullableBool
	{
		private Bentley.Structural.Ism.Api_7_0.IIsmPipingNozzleComponent mOriginal;
		public CIIsmPipingNozzleComponent_IsRigid(Bentley.Structural.Ism.Api_7_0.IIsmPipingNozzleComponent Original)
		{
			mOriginal = Original;
		}

		public bool Value
		{
			get
			{
					// When the flag is unset, this throws rather than reporting false. Unset and
					// false stay distinct.
					if (mOriginal.IsRigid != null && mOriginal.IsRigid.HasValue)
				{
					return mOriginal.IsRigid.Value;
				}
				throw new System.Exception("Doesn't have value");
			}
			set
			{
				mOriginal.IsRigid = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return mOriginal.IsRigid != null && mOriginal.IsRigid.HasValue;
			}
		}

		public void Clear()
		{
			// Returns the flag to the unset state. Assigning false would not do this.
			mOriginal.IsRigid = null;
		}

	}
}
