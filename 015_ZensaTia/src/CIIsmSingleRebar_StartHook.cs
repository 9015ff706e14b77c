/*
 * Exposes the StartHook of an IIsmSingleRebar, via its IIsmRebar interface, as a nullable
 * IsmRebarHook that can be read, set and cleared. The rebar holds the state and this class only
 * forwards.
 */
using WellaNor;
using Bentley.Structural.Ism.Api_5_0;
namespace ZensaTia
{
    internal class CIIsmSingleRebar_StartHook : INullableIsmRebarHook
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar mOriginal;
        public CIIsmSingleRebar_StartHook(Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar Original)
        {
            mOriginal = Original;
        }
        public IsmRebarHook Value
        {
            get
            {
                // A rebar lacking IIsmRebar makes the as cast null, so this read fails with
                // NullReferenceException instead of the message below.
                if ((mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).StartHook != null)
                {
                    return (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).StartHook.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).StartHook = value;
            }
        }

        /// <summary>
        /// Use this before Value, which throws when the hook is unset.
        /// </summary>
        public bool HasValue
        {
            get
            {
                return (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).StartHook != null;
            }
        }

        public void Clear()
        {
            (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).StartHook = null;
        }
    }
}
