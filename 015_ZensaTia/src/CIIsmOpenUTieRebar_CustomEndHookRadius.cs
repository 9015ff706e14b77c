/*
 * Wraps an open U-tie rebar so its custom end hook radius can be read, written or emptied through
 * the INullableDouble contract. The radius is a nullable double reached through the IIsmRebar view
 * of the object.
 */
namespace ZensaTia
{
    class CIIsmOpenUTieRebar_CustomEndHookRadius : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar mOriginal;
        /// <summary>
        /// The wrapper keeps only this reference. A null argument is accepted here and fails with a
        /// NullReferenceException on first use.
        /// </summary>
        public CIIsmOpenUTieRebar_CustomEndHookRadius(Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar Original)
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
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            // The double converts implicitly to a present Nullable before it reaches the rebar.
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
        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).CustomEndHookRadius = new System.Nullable<double>();
        }
    }
}
