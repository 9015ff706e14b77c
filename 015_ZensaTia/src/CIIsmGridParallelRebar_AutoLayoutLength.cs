/*
 * Provides a read-only INullableDouble view of the AutoLayoutLength of an IIsmGridParallelRebar;
 * reads pass through to that object and writes are refused.
 */
using System;

namespace ZensaTia
{
    internal class CIIsmGridParallelRebar_AutoLayoutLength : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar mOriginal;
        public CIIsmGridParallelRebar_AutoLayoutLength(Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar Original)
        {
            this.mOriginal = Original;
        }

        public double Value
        {
            get
            {
                // Only a present length is returned; a null one throws, so HasValue should guard
                // this read.
                var value = mOriginal.AutoLayoutLength;
                if(value.HasValue){
                    return mOriginal.AutoLayoutLength.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                // Any write throws, so callers must not treat this wrapper as settable.
                throw new Exception("It's readonly");
            }
        }

        public bool HasValue
        {
            get { return mOriginal.AutoLayoutLength.HasValue; }
        }

        public void Clear()
        {
            throw new Exception("It's readonly");
        }
    }
}
