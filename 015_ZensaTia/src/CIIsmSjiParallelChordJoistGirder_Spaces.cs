/*
 * Exposes the Spaces count of an IIsmSjiParallelChordJoistGirder as a nullable int that callers
 * may read, set or clear, with each call forwarding to the girder's own property.
 */
using WellaNor;
using Bentley.Structural.Ism.Api_5_0;
namespace ZensaTia
{
    internal class CIIsmSjiParallelChordJoistGirder_Spaces : INullableInt
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSjiParallelChordJoistGirder mOriginal;
        public CIIsmSjiParallelChordJoistGirder_Spaces(Bentley.Structural.Ism.Api_5_0.IIsmSjiParallelChordJoistGirder Original)
        {
            mOriginal = Original;
        }
        public int Value
        {
            get
            {
                // A null Spaces makes the getter throw, and HasValue lets callers tell an unset
                // count apart from a count of 0.
                if (mOriginal.Spaces != null)
                {
                    return mOriginal.Spaces.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                // Zero or negative counts are passed on unchecked.
                mOriginal.Spaces = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.Spaces != null;
            }
        }

        public void Clear()
        {
            mOriginal.Spaces = null;
        }
    }
}
