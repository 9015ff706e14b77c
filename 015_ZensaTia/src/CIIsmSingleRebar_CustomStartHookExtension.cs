/*
 * Gives read-write INullableDouble access to the custom start hook extension of a wrapped single
 * rebar via its IIsmRebar interface. Check HasValue before reading Value, which throws a plain
 * System.Exception when the model holds null. Set and Clear write through to the rebar.
 */
using WellaNor;
using Bentley.Structural.Ism.Api_5_0;
namespace ZensaTia
{
    internal class CIIsmSingleRebar_CustomStartHookExtension : INullableDouble
    {
        /// <summary>
        /// Kept as given, without a null check, so a null rebar fails only when a member is first
        /// used.
        /// </summary>
        private IIsmSingleRebar mOriginal;
        public CIIsmSingleRebar_CustomStartHookExtension(IIsmSingleRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if ((mOriginal as IIsmRebar).CustomStartHookExtension != null)
                {
                    return (mOriginal as IIsmRebar).CustomStartHookExtension.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                (mOriginal as IIsmRebar).CustomStartHookExtension = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal as IIsmRebar).CustomStartHookExtension != null;
            }
        }

        public void Clear()
        {
            (mOriginal as IIsmRebar).CustomStartHookExtension = null;
        }
    }
}
