/*
 * Exposes the end hook of a parallel rebar through INullableIsmRebarHook, with read, write and
 * clear all forwarded to the rebar. The hook is an optional IsmRebarHook on the rebar's IIsmRebar
 * view.
 */
namespace ZensaTia
{
    class CIIsmParallelRebar_EndHook : INullableIsmRebarHook
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar mOriginal;
        /// <summary>
        /// Only the reference is stored, so later changes on the rebar are seen here.
        /// </summary>
        public CIIsmParallelRebar_EndHook(Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar Original)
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
                    // When no hook is stored, Value throws, so check HasValue first.
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            // The setter always wraps the hook in a present Nullable, so an empty hook can be
            // written only through Clear.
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
