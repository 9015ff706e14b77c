/*
 * Exposes the automatic layout length of a parallel rebar as a read-only nullable double. Reads
 * are passed to the rebar, and every write or clear is rejected by an exception.
 */
namespace ZensaTia
{
    class CIIsmParallelRebar_AutoLayoutLength : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar mOriginal;
        public CIIsmParallelRebar_AutoLayoutLength(Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar Original)
        {
            this.mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (this.mOriginal.AutoLayoutLength.HasValue)
                {
                    return this.mOriginal.AutoLayoutLength.Value;
                }
                else
                {
                    // With no stored length, Value throws, so HasValue is the way to test first.
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set
            {
                throw new System.Exception("It\'s readonly");
            }
        }
        public bool HasValue
        {
            get
            {
                return this.mOriginal.AutoLayoutLength.HasValue;
            }
        }
        public void Clear()
        {
            // Clearing is rejected just like assignment.
            throw new System.Exception("It\'s readonly");
        }
    }
}
