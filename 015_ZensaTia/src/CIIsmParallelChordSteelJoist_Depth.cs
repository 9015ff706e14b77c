/*
 * Lets callers read, set or clear the Depth of a parallel chord steel joist as a nullable double,
 * passing each call straight to the joist held in mOriginal.
 */
namespace ZensaTia
{
    class CIIsmParallelChordSteelJoist_Depth : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmParallelChordSteelJoist mOriginal;
        public CIIsmParallelChordSteelJoist_Depth(Bentley.Structural.Ism.Api_5_0.IIsmParallelChordSteelJoist Original)
        {
            this.mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (this.mOriginal.Depth.HasValue)
                {
                    return this.mOriginal.Depth.Value;
                }
                else
                {
                    // An empty depth throws System.Exception, so HasValue is the check to make
                    // first.
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set
            {
                // The double goes to the joist unchanged, without a range check.
                this.mOriginal.Depth = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return this.mOriginal.Depth.HasValue;
            }
        }
        public void Clear()
        {
            this.mOriginal.Depth = new System.Nullable<double>();
        }
    }
}
