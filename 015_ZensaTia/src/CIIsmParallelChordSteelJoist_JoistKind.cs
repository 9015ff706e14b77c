/*
 * Presents the joist kind of a parallel chord steel joist as a read-only optional
 * IsmSteelJoistKind, read through its IIsmSteelJoist view. Value and HasValue pass through to the
 * joist, while the setter and Clear throw, so the kind cannot be changed via this wrapper.
 */
namespace ZensaTia
{
    class CIIsmParallelChordSteelJoist_JoistKind : INullableIsmSteelJoistKind
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmParallelChordSteelJoist mOriginal;
        public CIIsmParallelChordSteelJoist_JoistKind(Bentley.Structural.Ism.Api_5_0.IIsmParallelChordSteelJoist Original)
        {
            this.mOriginal = Original;
        }
        public Bentley.Structural.Ism.Api_5_0.IsmSteelJoistKind Value
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmSteelJoist)this.mOriginal).JoistKind.HasValue)
                {
                    return ((Bentley.Structural.Ism.Api_5_0.IIsmSteelJoist)this.mOriginal).JoistKind.Value;
                }
                else
                {
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set
            {
                // Writes are refused with an exception even though the INullableIsmSteelJoistKind
                // contract offers a setter.
                throw new System.Exception("It\'s readonly");
            }
        }
        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmSteelJoist)this.mOriginal).JoistKind.HasValue;
            }
        }
        public void Clear()
        {
            throw new System.Exception("It\'s readonly");
        }
    }
}
