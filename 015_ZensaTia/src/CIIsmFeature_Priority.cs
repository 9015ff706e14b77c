/*
 * Adapts the nullable Priority of an IIsmFeature to INullableInt so it can be tested, read,
 * written and cleared through that interface.
 */
using System;

namespace ZensaTia
{
    internal class CIIsmFeature_Priority : WellaNor.INullableInt
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmFeature mOriginal;
        public CIIsmFeature_Priority(Bentley.Structural.Ism.Api_5_0.IIsmFeature Original)
        {
            this.mOriginal = Original;
        }

        public int Value
        {
            get
            {
                // Reading when no priority is set throws, so check HasValue first.
                var value = mOriginal.Priority;
                if(value.HasValue){
                    return mOriginal.Priority.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                // The new int replaces any earlier priority.
                mOriginal.Priority = value;
            }
        }

        public bool HasValue
        {
            get { return mOriginal.Priority.HasValue; }
        }

        public void Clear()
        {
            // Sets Priority to null, which leaves HasValue false.
            mOriginal.Priority = null;
        }
    }
}
