/*
 * Exposes the AutoDetailedLength of an IIsmSpiralTieRebar, viewed as IIsmPerpendicularRebar, as a
 * read-only nullable double whose HasValue and Value check the live property on each call.
 */
using WellaNor;
using Bentley.Structural.Ism.Api_5_0;
namespace ZensaTia
{
    internal class CIIsmSpiralTieRebar_AutoDetailedLength : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar mOriginal;
        public CIIsmSpiralTieRebar_AutoDetailedLength(Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                // The as cast gives null when the rebar lacks IIsmPerpendicularRebar, and the
                // property read then throws NullReferenceException.
                if ((mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).AutoDetailedLength != null)
                {
                    return (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).AutoDetailedLength.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }
            // This setter and Clear both throw, so the length can only be read here.
            set
            {
                throw new System.Exception("It's readonly");
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).AutoDetailedLength != null;
            }
        }

        public void Clear()
        {
            throw new System.Exception("It's readonly");
        }
    }
}
