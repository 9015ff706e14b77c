/*
 * Adapts the nullable GapType enum of a wrapped IIsmPipingVStopSupport to Value, HasValue and
 * Clear, passing each access straight through to that object.
 */
namespace ValleDor
{
    using System;
    using Bentley.Structural.Ism.Api_7_0;

    internal class CIIsmPipingVStopSupport_GapType : INullableIsmPipingSupportGapType
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingVStopSupport mOriginal;

        public CIIsmPipingVStopSupport_GapType(Bentley.Structural.Ism.Api_7_0.IIsmPipingVStopSupport Original)
        {
            mOriginal = Original;
        }

        public IsmPipingSupportGapType Value
        {
            get
            {
                if (mOriginal.GapType.HasValue)
                {
                    return mOriginal.GapType.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }

            set
            {
                // Any IsmPipingSupportGapType member, including the one numbered zero, is stored
                // as present; only Clear leaves the property empty.
                mOriginal.GapType = new System.Nullable<IsmPipingSupportGapType>(value);
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.GapType.HasValue;
            }
        }

        public void Clear()
        {
            mOriginal.GapType = null;
        }
    }
}
