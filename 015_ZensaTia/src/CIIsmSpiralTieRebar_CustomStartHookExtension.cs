/*
 * Presents the CustomStartHookExtension of an IIsmSpiralTieRebar, seen as IIsmRebar, as a nullable
 * double. The getter returns it or throws on null, the setter assigns it, HasValue tests it and
 * Clear assigns null.
 */
using WellaNor;
using Bentley.Structural.Ism.Api_5_0;
namespace ZensaTia
{
    internal class CIIsmSpiralTieRebar_CustomStartHookExtension : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar mOriginal;
        public CIIsmSpiralTieRebar_CustomStartHookExtension(Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                // The cast is repeated on every access, and a rebar that is not an IIsmRebar
                // yields null here, so the read throws NullReferenceException.
                if ((mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).CustomStartHookExtension != null)
                {
                    return (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).CustomStartHookExtension.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }
            // Any double is forwarded unchecked.
            set
            {
                (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).CustomStartHookExtension = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).CustomStartHookExtension != null;
            }
        }

        public void Clear()
        {
            (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).CustomStartHookExtension = null;
        }
    }
}
