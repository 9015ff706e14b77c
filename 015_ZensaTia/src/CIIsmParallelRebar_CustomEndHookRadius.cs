/*
 * Lets callers read, assign or empty the custom end hook radius of a parallel rebar as a nullable
 * double, going through its IIsmRebar view each time.
 */
namespace ZensaTia
{
    class CIIsmParallelRebar_CustomEndHookRadius : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar mOriginal;
        public CIIsmParallelRebar_CustomEndHookRadius(Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar Original)
        {
            this.mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).CustomEndHookRadius.HasValue)
                {
                    return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).CustomEndHookRadius.Value;
                }
                else
                {
                    // A missing radius throws rather than reading as 0.
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            // The double is forwarded as a present value, without any range check.
            set
            {
                ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).CustomEndHookRadius = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).CustomEndHookRadius.HasValue;
            }
        }
        /// <summary>
        /// Clear writes an empty Nullable&lt;double&gt;, the same state in which the getter throws.
        /// </summary>
        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).CustomEndHookRadius = new System.Nullable<double>();
        }
    }
}
