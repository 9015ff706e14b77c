/*
 * Wraps a parallel rebar so its automatic group bar weight can be read as a nullable double. The
 * setter and Clear throw, so the value is read-only here.
 */
namespace ZensaTia
{
    class CIIsmParallelRebar_AutoGroupBarWeight : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar mOriginal;
        public CIIsmParallelRebar_AutoGroupBarWeight(Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar Original)
        {
            this.mOriginal = Original;
        }
        public double Value
        {
            get
            {
                // Each read queries the rebar again, so a weight changed on the rebar shows up
                // without rebuilding the wrapper.
                if (this.mOriginal.AutoGroupBarWeight.HasValue)
                {
                    return this.mOriginal.AutoGroupBarWeight.Value;
                }
                else
                {
                    // An absent weight throws instead of giving 0.
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set
            {
                throw new System.Exception("It\'s readonly");
            }
        }
        public bool HasValue
        {
            get
            {
                return this.mOriginal.AutoGroupBarWeight.HasValue;
            }
        }
        public void Clear()
        {
            throw new System.Exception("It\'s readonly");
        }
    }
}
