/*
 * Presents the nullable Use of an IIsmFeatureSubtraction as an INullableIsmFeatureSubtractionUse
 * and passes each member to that object.
 */
using System;

namespace ZensaTia
{
    internal class CIIsmFeatureSubtraction_Use : INullableIsmFeatureSubtractionUse
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmFeatureSubtraction mOriginal;
        public CIIsmFeatureSubtraction_Use(Bentley.Structural.Ism.Api_5_0.IIsmFeatureSubtraction Original)
        {
            this.mOriginal = Original;
        }

        public IsmFeatureSubtractionUse Value
        {
            get
            {
                // An unset Use throws instead of returning a default member of
                // IsmFeatureSubtractionUse.
                var value = mOriginal.Use;
                if(value.HasValue){
                    return mOriginal.Use.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                // Setting stores the given use, so HasValue becomes true.
                mOriginal.Use = value;
            }
        }

        public bool HasValue
        {
            get { return mOriginal.Use.HasValue; }
        }

        public void Clear()
        {
            // Clears the property by assigning null rather than a placeholder value.
            mOriginal.Use = null;
        }
    }
}
