/*
 * Treats the start hook direction of an open U-tie rebar, found on its IIsmPerpendicularRebar
 * view, as a nullable double that can be read, replaced or emptied. The wrapper caches nothing.
 */
namespace ZensaTia
{
    class CIIsmOpenUTieRebar_StartHookDirection : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar mOriginal;
        /// <summary>
        /// The rebar is captured by reference, so several wrappers built over the same rebar see
        /// one another's writes.
        /// </summary>
        public CIIsmOpenUTieRebar_StartHookDirection(Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar Original)
        {
            this.mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)this.mOriginal).StartHookDirection.HasValue)
                {
                    return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)this.mOriginal).StartHookDirection.Value;
                }
                else
                {
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            // The double is forwarded unchanged, with no unit conversion or range check here.
            set
            {
                ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)this.mOriginal).StartHookDirection = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)this.mOriginal).StartHookDirection.HasValue;
            }
        }
        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)this.mOriginal).StartHookDirection = new System.Nullable<double>();
        }
    }
}
