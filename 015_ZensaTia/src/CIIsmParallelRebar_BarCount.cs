/*
 * Presents the bar count of a parallel rebar as a read-only nullable int, forwarding Value and
 * HasValue to the rebar and throwing on any set or Clear.
 */
namespace ZensaTia
{
    class CIIsmParallelRebar_BarCount : WellaNor.INullableInt
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar mOriginal;
        public CIIsmParallelRebar_BarCount(Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar Original)
        {
            this.mOriginal = Original;
        }
        public int Value
        {
            get
            {
                // The presence test and the fetch are two separate reads of BarCount on the rebar.
                if (this.mOriginal.BarCount.HasValue)
                {
                    return this.mOriginal.BarCount.Value;
                }
                else
                {
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set
            {
                // Writes are refused here, whatever value is passed.
                throw new System.Exception("It\'s readonly");
            }
        }
        public bool HasValue
        {
            get
            {
                return this.mOriginal.BarCount.HasValue;
            }
        }
        public void Clear()
        {
            throw new System.Exception("It\'s readonly");
        }
    }
}
