/*
 * Reads the JoistKind of an IIsmSjiParallelChordJoistGirder through its IIsmSteelJoist interface
 * as a read-only nullable IsmSteelJoistKind. HasValue and Value query the live property, and
 * writes are refused.
 */
using WellaNor;
using Bentley.Structural.Ism.Api_5_0;
namespace ZensaTia
{
    internal class CIIsmSjiParallelChordJoistGirder_JoistKind : INullableIsmSteelJoistKind
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSjiParallelChordJoistGirder mOriginal;
        public CIIsmSjiParallelChordJoistGirder_JoistKind(Bentley.Structural.Ism.Api_5_0.IIsmSjiParallelChordJoistGirder Original)
        {
            mOriginal = Original;
        }
        public IsmSteelJoistKind Value
        {
            get
            {
                // The as cast is null when the girder does not implement IIsmSteelJoist, and this
                // read then throws NullReferenceException.
                if ((mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmSteelJoist).JoistKind != null)
                {
                    return (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmSteelJoist).JoistKind.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }
            // Both this setter and Clear throw, so the kind cannot be changed through this
            // wrapper.
            set
            {
                throw new System.Exception("It's readonly");
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmSteelJoist).JoistKind != null;
            }
        }

        public void Clear()
        {
            throw new System.Exception("It's readonly");
        }
    }
}
