using System;


//names in this namespace need to be retained for legacy com purposes (which get created in the C# code)  
//You should not use the namespce/library name/interface names as this will break compatabiltiy with old COM apps
namespace ValleDor
{
	/// <summary>
	/// Exposes the rotation support IsConnectedToGround as an INullableBool with three states:
	/// true, false or unset.
	/// </summary>
	internal class CIIsmPipingRotationSupport_IsConnectedToGround : CalteRio.INullableBool
	{
		private Bentley.Structural.Ism.Api_7_0.IIsmPipingRotationSupport mOriginal;
		public CIIsmPipingRotationSupport_IsConnectedToGround(Bentley.Structural.Ism.Api_7_0.IIsmPipingRotationSupport Original)
		{
			mOriginal = Original;
		}

		public bool Value
		{
			get
			{
					// When unset, this throws rather than reporting false, so a missing answer
					// never reads as "not grounded".
					if (mOriginal.IsConnectedToGround != null && mOriginal.IsConnectedToGround.HasValue)
				{
					return mOriginal.IsConnectedToGround.Value;
				}
				throw new System.Exception("Doesn't have value");
			}
			set
			{
				mOriginal.IsConnectedToGround = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return mOriginal.IsConnectedToGround != null && mOriginal.IsConnectedToGround.HasValue;
			}
		}

		public void Clear()
		{
			// Returns the flag to unset. Assigning false would instead store an explicit "not
			// connected".
			mOriginal.IsConnectedToGround = null;
		}

	}
}
