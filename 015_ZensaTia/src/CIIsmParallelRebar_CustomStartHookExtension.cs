/*
 * Adapts the custom start hook extension of a parallel rebar to INullableDouble, passing every
 * get, set and clear to the rebar's IIsmRebar view. The wrapper holds nothing but the rebar
 * reference, so reads always reflect the rebar's current state.
 */
namespace ZensaTia
{
    class CIIsmParallelRebar_CustomStartHookExtension : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar mOriginal;
        public CIIsmParallelRebar_CustomStartHookExtension(Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar Original)
        {
            // A null rebar is accepted here and fails with a NullReferenceException on first
            // access.
            this.mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).CustomStartHookExtension.HasValue)
                {
                    return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).CustomStartHookExtension.Value;
                }
                else
                {
                    // An unset extension throws rather than reading as zero length.
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set
            {
                ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).CustomStartHookExtension = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).CustomStartHookExtension.HasValue;
            }
        }
        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).CustomStartHookExtension = new System.Nullable<double>();
        }
    }
}
