using System;


//names in this namespace need to be retained for legacy com purposes (which get created in the C# code)  
//You should not use the namespce/library name/interface names as this will break compatabiltiy with old COM apps
namespace ValleDor
{
	/// <summary>
	/// Exposes the run IsRigid flag as an INullableBool with three states: true, false or unset.
	/// </summary>
	internal class CIIsmPipingRunComponent_IsRigid : CalteRio.INullableBool
	{
		private Bentley.Structural.Ism.Api_7_0.IIsmPipingRunComponent mOriginal;
		public CIIsmPipingRunComponent_IsRigid(Bentley.Structural.Ism.Api_7_0.IIsmPipingRunComponent Original)
		{
			mOriginal = Original;
		}

		public bool Value
		{
			get
			{
					// Unset throws rather than reading as false, so callers should test HasValue
					// first.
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
			// Unsets the flag. Assigning false would store a value instead.
			mOriginal.IsRigid = null;
		}

	}
}
