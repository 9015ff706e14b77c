/*
 * Exposes the nullable IsNodalLoad flag of a point-force member load through a bool-with-presence
 * interface, reading and writing the wrapped load directly so every call sees its current state.
 */
namespace ZensaTia
{
    internal class CIIsmPointForceMemberLoad_IsNodalLoad : WellaNor.INullableBool
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPointForceMemberLoad mOriginal;
        public CIIsmPointForceMemberLoad_IsNodalLoad(Bentley.Structural.Ism.Api_5_0.IIsmPointForceMemberLoad Original)
        {
            mOriginal = Original;
        }
        public bool Value
        {
            get
            {
                // Value throws a plain System.Exception when the flag is null, so callers check
                // HasValue first.
                if (mOriginal.IsNodalLoad != null)
                {
                    return (bool)mOriginal.IsNodalLoad.Value;
                }
                throw new System.Exception("Doesn't have value");
            }
            set
            {
                mOriginal.IsNodalLoad = (bool?)value;
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.IsNodalLoad != null;
            }
        }
        public void Clear()
        {
            mOriginal.IsNodalLoad = null;
        }
    }
}
