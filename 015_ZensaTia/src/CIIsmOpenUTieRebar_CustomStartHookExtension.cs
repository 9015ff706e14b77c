/*
 * Adapts the custom start hook extension of an open U-tie rebar to the INullableDouble shape,
 * forwarding every get, set and clear to the wrapped object. The rebar is viewed through IIsmRebar
 * for each access, and the wrapper holds no state besides that reference.
 */
namespace ZensaTia
{
    class CIIsmOpenUTieRebar_CustomStartHookExtension : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar mOriginal;
        public CIIsmOpenUTieRebar_CustomStartHookExtension(Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar Original)
        {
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
                    // Reading an absent value throws instead of returning 0, so a missing
                    // extension is never mistaken for a zero-length one.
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
