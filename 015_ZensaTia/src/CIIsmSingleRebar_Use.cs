/*
 * Presents the Use of an IIsmSingleRebar, taken through IIsmRebar, as a nullable IsmRebarUse. The
 * getter throws on null, the setter assigns the value and Clear assigns null.
 */
using WellaNor;
using Bentley.Structural.Ism.Api_5_0;
namespace ZensaTia
{
    internal class CIIsmSingleRebar_Use : INullableIsmRebarUse
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar mOriginal;
        public CIIsmSingleRebar_Use(Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar Original)
        {
            mOriginal = Original;
        }
        public IsmRebarUse Value
        {
            get
            {
                // If the rebar is not also an IIsmRebar, the as cast is null and this line throws
                // NullReferenceException.
                if ((mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).Use != null)
                {
                    return (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).Use.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).Use = value;
            }
        }

        /// <summary>
        /// Tests the same property as the getter, so a true result means Value returns unless the
        /// rebar changes in between.
        /// </summary>
        public bool HasValue
        {
            get
            {
                return (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).Use != null;
            }
        }

        public void Clear()
        {
            (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).Use = null;
        }
    }
}
