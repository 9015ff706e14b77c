/*
 * Presents the custom end hook extension of a wrapped open U-tie rebar as a nullable double that
 * can be read, set or cleared. Nothing is cached. Each member reads or writes the wrapped object,
 * so changes made elsewhere show at once.
 */
namespace ZensaTia
{
    class CIIsmOpenUTieRebar_CustomEndHookExtension : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar mOriginal;
        public CIIsmOpenUTieRebar_CustomEndHookExtension(Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar Original)
        {
            this.mOriginal = Original;
        }
        public double Value
        {
            get
            {
                // Value returns only when the stored double is present, so callers should test
                // HasValue first.
                if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).CustomEndHookExtension.HasValue)
                {
                    return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).CustomEndHookExtension.Value;
                }
                else
                {
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set
            {
                ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).CustomEndHookExtension = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).CustomEndHookExtension.HasValue;
            }
        }
        /// <summary>
        /// Clearing stores an empty Nullable, which is the same state that makes the Value getter
        /// throw.
        /// </summary>
        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).CustomEndHookExtension = new System.Nullable<double>();
        }
    }
}
