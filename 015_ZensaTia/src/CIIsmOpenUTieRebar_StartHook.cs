/*
 * Lets callers read, set or clear the start hook of an open U-tie rebar as an optional
 * IsmRebarHook through INullableIsmRebarHook. Each access goes to the IIsmRebar view of the
 * wrapped object, and the wrapper keeps only the reference it was built with.
 */
namespace ZensaTia
{
    class CIIsmOpenUTieRebar_StartHook : INullableIsmRebarHook
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar mOriginal;
        public CIIsmOpenUTieRebar_StartHook(Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar Original)
        {
            this.mOriginal = Original;
        }
        public Bentley.Structural.Ism.Api_5_0.IsmRebarHook Value
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).StartHook.HasValue)
                {
                    return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).StartHook.Value;
                }
                else
                {
                    // With no hook set, Value throws instead of returning a default hook.
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set
            {
                ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).StartHook = new System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmRebarHook>(value);
            }
        }
        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).StartHook.HasValue;
            }
        }
        /// <summary>
        /// Clear is the only way to empty the hook, since the Value setter always stores a present
        /// value.
        /// </summary>
        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).StartHook = new System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmRebarHook>();
        }
    }
}
