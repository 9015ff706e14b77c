/*
 * Presents the EndHook of an IIsmSingleRebar, read through IIsmRebar, as a nullable IsmRebarHook.
 * Value gets or sets it and throws on a read when it is null, HasValue tests for null and Clear
 * assigns null.
 */
using WellaNor;
using Bentley.Structural.Ism.Api_5_0;
namespace ZensaTia
{
    internal class CIIsmSingleRebar_EndHook : INullableIsmRebarHook
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar mOriginal;
        public CIIsmSingleRebar_EndHook(Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar Original)
        {
            mOriginal = Original;
        }
        public IsmRebarHook Value
        {
            get
            {
                // An object that is not an IIsmRebar turns the as cast into null, and this read
                // then throws NullReferenceException.
                if ((mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).EndHook != null)
                {
                    return (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).EndHook.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }
            // Any IsmRebarHook value is passed on unchecked.
            set
            {
                (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).EndHook = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).EndHook != null;
            }
        }

        public void Clear()
        {
            (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).EndHook = null;
        }
    }
}
