/*
 * Gives read-only access to the automatic detailed length of a parallel rebar as a nullable
 * double, reading it from the rebar on each call.
 */
namespace ZensaTia
{
    class CIIsmParallelRebar_AutoDetailedLength : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar mOriginal;
        public CIIsmParallelRebar_AutoDetailedLength(Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar Original)
        {
            this.mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (this.mOriginal.AutoDetailedLength.HasValue)
                {
                    return this.mOriginal.AutoDetailedLength.Value;
                }
                else
                {
                    // A missing length throws rather than reading as 0.
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set
            {
                // Assignment always throws, so any caller writing through INullableDouble must
                // expect failure for this property.
                throw new System.Exception("It\'s readonly");
            }
        }
        public bool HasValue
        {
            get
            {
                return this.mOriginal.AutoDetailedLength.HasValue;
            }
        }
        public void Clear()
        {
            throw new System.Exception("It\'s readonly");
        }
    }
}
