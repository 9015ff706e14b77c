/*
 * Reads the ActualSpacing of an IIsmSpiralTieRebar through its IIsmPerpendicularRebar interface as
 * a read-only nullable double. Every read queries the live property, and both the setter and Clear
 * throw.
 */
using WellaNor;
using Bentley.Structural.Ism.Api_5_0;
namespace ZensaTia
{
    internal class CIIsmSpiralTieRebar_ActualSpacing : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar mOriginal;
        public CIIsmSpiralTieRebar_ActualSpacing(Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                // If the tie rebar is not an IIsmPerpendicularRebar, the as cast is null and this
                // read throws NullReferenceException.
                if ((mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).ActualSpacing != null)
                {
                    return (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).ActualSpacing.Value;
                }
                else
                {
                    // Callers should test HasValue first when the spacing may be unset.
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                throw new System.Exception("It's readonly");
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).ActualSpacing != null;
            }
        }

        public void Clear()
        {
            throw new System.Exception("It's readonly");
        }
    }
}
