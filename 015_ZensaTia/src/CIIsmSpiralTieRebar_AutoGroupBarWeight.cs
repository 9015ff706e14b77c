/*
 * Reads the AutoGroupBarWeight of an IIsmSpiralTieRebar through IIsmPerpendicularRebar as a
 * read-only nullable double. It forwards each HasValue and Value call to the rebar and refuses all
 * writes.
 */
using WellaNor;
using Bentley.Structural.Ism.Api_5_0;
namespace ZensaTia
{
    internal class CIIsmSpiralTieRebar_AutoGroupBarWeight : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar mOriginal;
        public CIIsmSpiralTieRebar_AutoGroupBarWeight(Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                // A rebar that is not an IIsmPerpendicularRebar makes the as cast null, and this
                // line then throws NullReferenceException instead of the message below.
                if ((mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).AutoGroupBarWeight != null)
                {
                    return (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).AutoGroupBarWeight.Value;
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
        /// Test this before Value, which throws when the weight is unset.
        /// </summary>
        public bool HasValue
        {
            get
            {
                return (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).AutoGroupBarWeight != null;
            }
        }

        public void Clear()
        {
            throw new System.Exception("It's readonly");
        }
    }
}
