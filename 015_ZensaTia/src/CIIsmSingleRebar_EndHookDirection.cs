/*
 * Wraps the EndHookDirection of an IIsmSingleRebar as a nullable double that can be read, written
 * and cleared. Each member works on the rebar's own property with no cast and no stored copy.
 */
using WellaNor;
using Bentley.Structural.Ism.Api_5_0;
namespace ZensaTia
{
    internal class CIIsmSingleRebar_EndHookDirection : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar mOriginal;
        public CIIsmSingleRebar_EndHookDirection(Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                // A null Original from the constructor makes this read throw
                // NullReferenceException, while an unset direction leads to the message below.
                if (mOriginal.EndHookDirection != null)
                {
                    return mOriginal.EndHookDirection.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.EndHookDirection = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.EndHookDirection != null;
            }
        }

        public void Clear()
        {
            mOriginal.EndHookDirection = null;
        }
    }
}
