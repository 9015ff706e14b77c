/*
 * Provides the AutoBarCount of an IIsmSpiralTieRebar, read via IIsmPerpendicularRebar, as a
 * read-only nullable int. The rebar holds the value and this class never writes it.
 */
using WellaNor;
using Bentley.Structural.Ism.Api_5_0;
namespace ZensaTia
{
    internal class CIIsmSpiralTieRebar_AutoBarCount : INullableInt
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar mOriginal;
        public CIIsmSpiralTieRebar_AutoBarCount(Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar Original)
        {
            mOriginal = Original;
        }
        public int Value
        {
            get
            {
                // The cast is done on each access, and a rebar that does not implement
                // IIsmPerpendicularRebar yields null, so this line throws NullReferenceException.
                if ((mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).AutoBarCount != null)
                {
                    return (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).AutoBarCount.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }
            // Writes and Clear are refused with the message below.
            set
            {
                throw new System.Exception("It's readonly");
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).AutoBarCount != null;
            }
        }

        public void Clear()
        {
            throw new System.Exception("It's readonly");
        }
    }
}
