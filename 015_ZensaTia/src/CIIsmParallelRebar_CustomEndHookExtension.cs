/*
 * Presents the custom end hook extension of a parallel rebar as a nullable double, taken from the
 * rebar's IIsmRebar view on every read, write and clear. It matches the open U-tie wrapper for the
 * same property but holds an IIsmParallelRebar.
 */
namespace ZensaTia
{
    class CIIsmParallelRebar_CustomEndHookExtension : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar mOriginal;
        public CIIsmParallelRebar_CustomEndHookExtension(Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar Original)
        {
            // Only the reference is kept; nothing is copied from the rebar at construction.
            this.mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).CustomEndHookExtension.HasValue)
                {
                    return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).CustomEndHookExtension.Value;
                }
                else
                {
                    // Reading an unset extension throws, so test HasValue first.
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
        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).CustomEndHookExtension = new System.Nullable<double>();
        }
    }
}
