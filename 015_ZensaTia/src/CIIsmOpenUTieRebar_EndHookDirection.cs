/*
 * Gives read, write and clear access to the end hook direction of an open U-tie rebar as a
 * nullable double. The member is reached through the IIsmPerpendicularRebar view of the rebar
 * rather than IIsmRebar, and each call forwards straight to it.
 */
namespace ZensaTia
{
    class CIIsmOpenUTieRebar_EndHookDirection : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar mOriginal;
        public CIIsmOpenUTieRebar_EndHookDirection(Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar Original)
        {
            this.mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)this.mOriginal).EndHookDirection.HasValue)
                {
                    return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)this.mOriginal).EndHookDirection.Value;
                }
                else
                {
                    // An unset direction raises System.Exception. Callers that want a default must
                    // check HasValue first and supply it themselves.
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set
            {
                ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)this.mOriginal).EndHookDirection = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)this.mOriginal).EndHookDirection.HasValue;
            }
        }
        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)this.mOriginal).EndHookDirection = new System.Nullable<double>();
        }
    }
}
