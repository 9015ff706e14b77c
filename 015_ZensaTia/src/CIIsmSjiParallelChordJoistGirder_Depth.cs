/*
 * Exposes the Depth of an IIsmSjiParallelChordJoistGirder as a nullable double that callers can
 * read, assign or clear, with each call going straight to the girder's property.
 */
using WellaNor;
using Bentley.Structural.Ism.Api_5_0;
namespace ZensaTia
{
    internal class CIIsmSjiParallelChordJoistGirder_Depth : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSjiParallelChordJoistGirder mOriginal;
        public CIIsmSjiParallelChordJoistGirder_Depth(Bentley.Structural.Ism.Api_5_0.IIsmSjiParallelChordJoistGirder Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                // Value throws when Depth is null, so HasValue is the way to test for an unset
                // depth without catching.
                if (mOriginal.Depth != null)
                {
                    return mOriginal.Depth.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                // Zero or negative depths are not rejected here.
                mOriginal.Depth = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.Depth != null;
            }
        }

        public void Clear()
        {
            mOriginal.Depth = null;
        }
    }
}
