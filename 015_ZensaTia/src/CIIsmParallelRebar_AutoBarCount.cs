/*
 * Exposes the automatic bar count of a parallel rebar as a read-only nullable int. Value and
 * HasValue read the rebar, while setting or clearing throws.
 */
namespace ZensaTia
{
    class CIIsmParallelRebar_AutoBarCount : WellaNor.INullableInt
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar mOriginal;
        public CIIsmParallelRebar_AutoBarCount(Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar Original)
        {
            this.mOriginal = Original;
        }
        public int Value
        {
            get
            {
                if (this.mOriginal.AutoBarCount.HasValue)
                {
                    return this.mOriginal.AutoBarCount.Value;
                }
                else
                {
                    // When no count is stored, Value throws an exception rather than returning 0,
                    // so callers should test HasValue first.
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
                return this.mOriginal.AutoBarCount.HasValue;
            }
        }
        public void Clear()
        {
            // Clear throws the same read-only exception as the setter.
            throw new System.Exception("It\'s readonly");
        }
    }
}
