/*
 * Exposes the bearing of a parallel chord steel joist, an optional IsmSteelJoistBearing, through
 * INullableIsmSteelJoistBearing. Each read, write and clear is forwarded to the wrapped joist with
 * no cast needed.
 */
namespace ZensaTia
{
    class CIIsmParallelChordSteelJoist_Bearing : INullableIsmSteelJoistBearing
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmParallelChordSteelJoist mOriginal;
        public CIIsmParallelChordSteelJoist_Bearing(Bentley.Structural.Ism.Api_5_0.IIsmParallelChordSteelJoist Original)
        {
            this.mOriginal = Original;
        }
        public Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing Value
        {
            get
            {
                if (this.mOriginal.Bearing.HasValue)
                {
                    return this.mOriginal.Bearing.Value;
                }
                else
                {
                    // An unset bearing throws instead of returning default(IsmSteelJoistBearing).
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set
            {
                // A present Nullable is built from the assigned value, so emptying the bearing is
                // done only by Clear.
                this.mOriginal.Bearing = new System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing>(value);
            }
        }
        public bool HasValue
        {
            get
            {
                return this.mOriginal.Bearing.HasValue;
            }
        }
        public void Clear()
        {
            this.mOriginal.Bearing = new System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing>();
        }
    }
}
