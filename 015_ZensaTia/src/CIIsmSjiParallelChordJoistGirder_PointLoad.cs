/*
 * Wraps the PointLoad of an IIsmSjiParallelChordJoistGirder as a nullable double that can be read,
 * written or cleared, with every member acting on the girder's live property.
 */
using WellaNor;
using Bentley.Structural.Ism.Api_5_0;
namespace ZensaTia
{
    internal class CIIsmSjiParallelChordJoistGirder_PointLoad : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSjiParallelChordJoistGirder mOriginal;
        public CIIsmSjiParallelChordJoistGirder_PointLoad(Bentley.Structural.Ism.Api_5_0.IIsmSjiParallelChordJoistGirder Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                // When PointLoad is null this getter throws the message below, so test HasValue
                // first to tell an absent load from a load of zero.
                if (mOriginal.PointLoad != null)
                {
                    return mOriginal.PointLoad.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                // The double is passed on with no check on sign or size.
                mOriginal.PointLoad = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.PointLoad != null;
            }
        }

        public void Clear()
        {
            mOriginal.PointLoad = null;
        }
    }
}
