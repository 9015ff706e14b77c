/*
 * Maps the CustomStartHookExtension property of an IIsmSingleRebar, seen as IIsmRebar, onto a
 * nullable double. The getter returns it or throws when it is null, the setter assigns it,
 * HasValue tests it and Clear nulls it.
 */
using WellaNor;
using Bentley.Structural.Ism.Api_5_0;
namespace ZensaTia
{
    internal class CIIsmSingleRebar_CustomStartHookExtension : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar mOriginal;
        public CIIsmSingleRebar_CustomStartHookExtension(Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                // The cast is repeated on each access rather than stored. If the rebar is not an
                // IIsmRebar, the cast yields null and the property read throws
                // NullReferenceException.
                if ((mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).CustomStartHookExtension != null)
                {
                    return (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).CustomStartHookExtension.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }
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
