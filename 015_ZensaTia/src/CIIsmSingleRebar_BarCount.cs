/*
 * Wraps an IIsmSingleRebar and presents its BarCount as a read-only nullable int, read through the
 * IIsmParallelRebar view, and its members query the live property on every call.
 */
using WellaNor;
using Bentley.Structural.Ism.Api_5_0;
namespace ZensaTia
{
    internal class CIIsmSingleRebar_BarCount : INullableInt
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar mOriginal;
        public CIIsmSingleRebar_BarCount(Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar Original)
        {
            mOriginal = Original;
        }
        public int Value
        {
            get
            {
                // A rebar that does not implement IIsmParallelRebar makes the as cast null, so
                // this line throws NullReferenceException rather than the message below.
                if ((mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar).BarCount != null)
                {
                    return (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar).BarCount.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                throw new System.Exception("It's readonly");
            }
        }

        /// <summary>
        /// Checks the same property as the getter, so a true result means Value will not throw
        /// unless the rebar changes in between.
        /// </summary>
        public bool HasValue
        {
            get
            {
                return (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar).BarCount != null;
            }
        }

        public void Clear()
        {
            throw new System.Exception("It's readonly");
        }
    }
}
