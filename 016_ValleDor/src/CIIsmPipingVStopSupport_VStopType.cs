/*
 * Adapts the nullable VStopType enum of a wrapped IIsmPipingVStopSupport to Value, HasValue and
 * Clear, touching only that one property.
 */
namespace ValleDor
{
    using System;
    using Bentley.Structural.Ism.Api_7_0;

    internal class CIIsmPipingVStopSupport_VStopType : INullableIsmPipingVStopSupportType
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingVStopSupport mOriginal;

        public CIIsmPipingVStopSupport_VStopType(Bentley.Structural.Ism.Api_7_0.IIsmPipingVStopSupport Original)
        {
            mOriginal = Original;
        }

        public IsmPipingVStopSupportType Value
        {
            get
            {
                if (mOriginal.VStopType.HasValue)
                {
                    return mOriginal.VStopType.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }

            set
            {
                // Every enum value assigned, including the one numbered zero, is stored as
                // present, so HasValue is then true until Clear runs.
                mOriginal.VStopType = new System.Nullable<IsmPipingVStopSupportType>(value);
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.VStopType.HasValue;
            }
        }

        public void Clear()
        {
            mOriginal.VStopType = null;
        }
    }
}
