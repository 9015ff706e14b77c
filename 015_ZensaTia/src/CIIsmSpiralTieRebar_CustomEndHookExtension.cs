/*
 * Maps the CustomEndHookExtension of an IIsmSpiralTieRebar, reached through IIsmRebar, onto a
 * nullable double that can be read, set and cleared. The rebar holds the value and each call goes
 * to it.
 */
using WellaNor;
using Bentley.Structural.Ism.Api_5_0;
namespace ZensaTia
{
    internal class CIIsmSpiralTieRebar_CustomEndHookExtension : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar mOriginal;
        public CIIsmSpiralTieRebar_CustomEndHookExtension(Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                // If the tie rebar is not an IIsmRebar, the as cast is null and this read throws
                // NullReferenceException.
                if ((mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).CustomEndHookExtension != null)
                {
                    return (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).CustomEndHookExtension.Value;
                }
                else
                {
                    // An unset extension ends here, so check HasValue before reading.
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).CustomEndHookExtension = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).CustomEndHookExtension != null;
            }
        }

        public void Clear()
        {
            (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).CustomEndHookExtension = null;
        }
    }
}
