/*
 * Wraps an IIsmSingleRebar and reads its AutoLayoutLength through the IIsmParallelRebar view as a
 * read-only nullable double. Every member reads the live property, so nothing is cached.
 */
using WellaNor;
using Bentley.Structural.Ism.Api_5_0;
namespace ZensaTia
{
    internal class CIIsmSingleRebar_AutoLayoutLength : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar mOriginal;
        public CIIsmSingleRebar_AutoLayoutLength(Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                // If the rebar is not also an IIsmParallelRebar, the as cast yields null and this
                // read throws NullReferenceException.
                if ((mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar).AutoLayoutLength != null)
                {
                    return (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar).AutoLayoutLength.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }
            // Writes are refused here and in Clear, so callers should test HasValue and only read.
            set
            {
                throw new System.Exception("It's readonly");
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar).AutoLayoutLength != null;
            }
        }

        public void Clear()
        {
            throw new System.Exception("It's readonly");
        }
    }
}
