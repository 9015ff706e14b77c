/*
 * Exposes the end hook of an open U-tie rebar through the INullableIsmRebarHook contract; the hook
 * is an IsmRebarHook value that may be absent. Reads, writes and clears all go to the IIsmRebar
 * view of the wrapped rebar, and the wrapper stores nothing of its own.
 */
namespace ZensaTia
{
    class CIIsmOpenUTieRebar_EndHook : INullableIsmRebarHook
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar mOriginal;
        public CIIsmOpenUTieRebar_EndHook(Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar Original)
        {
            this.mOriginal = Original;
        }
        public Bentley.Structural.Ism.Api_5_0.IsmRebarHook Value
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).EndHook.HasValue)
                {
                    return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).EndHook.Value;
                }
                else
                {
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            // The setter wraps the hook in a present Nullable before assignment. An empty value
            // can be stored only through Clear, never through Value.
            set
            {
                ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).EndHook = new System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmRebarHook>(value);
            }
        }
        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).EndHook.HasValue;
            }
        }
        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).EndHook = new System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmRebarHook>();
        }
    }
}
