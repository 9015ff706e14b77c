/*
 * Presents the LoadKind of an IIsmSjiParallelChordJoistGirder as a nullable IsmLimitState,
 * forwarding gets, sets and clears to the girder's own property with no stored copy.
 */
using WellaNor;
using Bentley.Structural.Ism.Api_5_0;
namespace ZensaTia
{
    internal class CIIsmSjiParallelChordJoistGirder_LoadKind : INullableIsmLimitState
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSjiParallelChordJoistGirder mOriginal;
        public CIIsmSjiParallelChordJoistGirder_LoadKind(Bentley.Structural.Ism.Api_5_0.IIsmSjiParallelChordJoistGirder Original)
        {
            mOriginal = Original;
        }
        public IsmLimitState Value
        {
            get
            {
                // The value here is an IsmLimitState, not a separate load kind type, so Value
                // returns and accepts IsmLimitState values.
                if (mOriginal.LoadKind != null)
                {
                    return mOriginal.LoadKind.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }
            // Values pass to the girder without any check.
            set
            {
                mOriginal.LoadKind = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.LoadKind != null;
            }
        }

        public void Clear()
        {
            mOriginal.LoadKind = null;
        }
    }
}
