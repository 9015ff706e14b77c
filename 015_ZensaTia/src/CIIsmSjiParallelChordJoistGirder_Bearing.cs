/*
 * Wraps the Bearing of an IIsmSjiParallelChordJoistGirder as a nullable IsmSteelJoistBearing. It
 * reads, assigns and clears the girder's own property directly, with no cast and nothing cached.
 */
using WellaNor;
using Bentley.Structural.Ism.Api_5_0;
namespace ZensaTia
{
    internal class CIIsmSjiParallelChordJoistGirder_Bearing : INullableIsmSteelJoistBearing
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSjiParallelChordJoistGirder mOriginal;
        public CIIsmSjiParallelChordJoistGirder_Bearing(Bentley.Structural.Ism.Api_5_0.IIsmSjiParallelChordJoistGirder Original)
        {
            mOriginal = Original;
        }
        public IsmSteelJoistBearing Value
        {
            get
            {
                // A null Original from the constructor makes this line throw
                // NullReferenceException, while a null Bearing leads to the message below.
                if (mOriginal.Bearing != null)
                {
                    return mOriginal.Bearing.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                // Any IsmSteelJoistBearing value goes through unchecked.
                mOriginal.Bearing = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.Bearing != null;
            }
        }

        public void Clear()
        {
            mOriginal.Bearing = null;
        }
    }
}
