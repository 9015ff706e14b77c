/*
 * Wraps the LoadResistance of an IIsmSpanningMember as a nullable IsmLoadResistance. The getter
 * throws on null, the setter assigns, HasValue tests for null and Clear assigns null.
 */
using WellaNor;
using Bentley.Structural.Ism.Api_5_0;
namespace ZensaTia
{
    internal class CIIsmSpanningMember_LoadResistance : INullableIsmLoadResistance
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember mOriginal;
        public CIIsmSpanningMember_LoadResistance(Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember Original)
        {
            mOriginal = Original;
        }
        public IsmLoadResistance Value
        {
            get
            {
                // No interface cast is involved here, so a null Original passed to the constructor
                // is what makes this line throw NullReferenceException.
                if (mOriginal.LoadResistance != null)
                {
                    return mOriginal.LoadResistance.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                // Any IsmLoadResistance value is forwarded unchecked.
                mOriginal.LoadResistance = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.LoadResistance != null;
            }
        }

        public void Clear()
        {
            mOriginal.LoadResistance = null;
        }
    }
}
