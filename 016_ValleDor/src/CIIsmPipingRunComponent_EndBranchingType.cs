using System;


//names in this namespace need to be retained for legacy com purposes (which get created in the C# code)  
//You should not use the namespce/library name/interface names as this will break compatabiltiy with old COM apps
namespace ValleDor
{
	/// <summary>
	/// Exposes the run EndBranchingType enum through INullableIsmPipingBranchingType, so COM
	/// clients can tell "unset" apart from any branching member.
	/// </summary>
	internal class CIIsmPipingRunComponent_EndBranchingType : INullableIsmPipingBranchingType
	{
		private Bentley.Structural.Ism.Api_7_0.IIsmPipingRunComponent mOriginal;
		public CIIsmPipingRunComponent_EndBranchingType(Bentley.Structural.Ism.Api_7_0.IIsmPipingRunComponent Original)
		{
			mOriginal = Original;
		}

		public Bentley.Structural.Ism.Api_7_0.IsmPipingBranchingType Value
		{
			get
			{
					// An unset branching type throws rather than returning the enum's default
					// member. Callers must check HasValue.
					if (mOriginal.EndBranchingType != null && mOriginal.EndBranchingType.HasValue)
				{
					return mOriginal.EndBranchingType.Value;
				}
				throw new System.Exception("Doesn't have value");
			}
			set
			{
				mOriginal.EndBranchingType = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return mOriginal.EndBranchingType != null && mOriginal.EndBranchingType.HasValue;
			}
		}

		public void Clear()
		{
			// Clearing stores null, so the run end then has no branching type at all.
			mOriginal.EndBranchingType = null;
		}

	}
}
