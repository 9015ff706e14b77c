/*
 * Lets callers read, set or clear the start hook of a wrapped single rebar as an IsmRebarHook
 * through the INullableIsmRebarHook contract. Every member goes to the rebar's IIsmRebar view.
 * Value throws instead of returning a default when no hook is present.
 */
using WellaNor;
using Bentley.Structural.Ism.Api_5_0;
namespace ZensaTia
{
    internal class CIIsmSingleRebar_StartHook : INullableIsmRebarHook
    {
        private IIsmSingleRebar mOriginal;
        public CIIsmSingleRebar_StartHook(IIsmSingleRebar Original)
        {
            mOriginal = Original;
        }
        public IsmRebarHook Value
        {
            get
            {
                if ((mOriginal as IIsmRebar).StartHook != null)
                {
                    return (mOriginal as IIsmRebar).StartHook.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                (mOriginal as IIsmRebar).StartHook = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal as IIsmRebar).StartHook != null;
            }
        }

        /// <summary>
        /// Clearing stores null in the model's start hook.
        /// </summary>
        public void Clear()
        {
            (mOriginal as IIsmRebar).StartHook = null;
        }
    }
}
