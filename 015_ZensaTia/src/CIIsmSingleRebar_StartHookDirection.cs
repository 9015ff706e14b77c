/*
 * Gives read, write and clear access to the StartHookDirection of an IIsmSingleRebar as a nullable
 * double, forwarding each call to the rebar's own property without any cast.
 */
using WellaNor;
using Bentley.Structural.Ism.Api_5_0;
namespace ZensaTia
{
    internal class CIIsmSingleRebar_StartHookDirection : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar mOriginal;
        public CIIsmSingleRebar_StartHookDirection(Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.StartHookDirection != null)
                {
                    return mOriginal.StartHookDirection.Value;
                }
                else
                {
                    // Reached when the direction is null, so callers that expect an unset
                    // direction should check HasValue first.
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                // The value is stored without any range check.
                mOriginal.StartHookDirection = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.StartHookDirection != null;
            }
        }

        public void Clear()
        {
            mOriginal.StartHookDirection = null;
        }
    }
}
