/*
 * Gives read-only access to the AutoLayoutLength of an IIsmSpiralTieRebar through its
 * IIsmPerpendicularRebar interface as a nullable double. Nothing is cached and writes throw.
 */
using WellaNor;
using Bentley.Structural.Ism.Api_5_0;
namespace ZensaTia
{
    internal class CIIsmSpiralTieRebar_AutoLayoutLength : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar mOriginal;
        public CIIsmSpiralTieRebar_AutoLayoutLength(Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                // Should the rebar not implement IIsmPerpendicularRebar, the as cast is null and
                // this read throws NullReferenceException.
                if ((mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).AutoLayoutLength != null)
                {
                    return (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).AutoLayoutLength.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }
            // Both this setter and Clear refuse changes, so callers should only check HasValue and
            // read.
            set
            {
                throw new System.Exception("It's readonly");
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).AutoLayoutLength != null;
            }
        }

        public void Clear()
        {
            throw new System.Exception("It's readonly");
        }
    }
}
