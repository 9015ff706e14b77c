/*
 * Gives INullableInt access to the nullable Priority of an IIsmFeatureSubtraction; HasValue, Value
 * and Clear each read or change that property directly.
 */
using System;

namespace ZensaTia
{
    internal class CIIsmFeatureSubtraction_Priority : WellaNor.INullableInt
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmFeatureSubtraction mOriginal;
        public CIIsmFeatureSubtraction_Priority(Bentley.Structural.Ism.Api_5_0.IIsmFeatureSubtraction Original)
        {
            this.mOriginal = Original;
        }

        public int Value
        {
            get
            {
                // With a priority of 2 this returns 2; with null it throws an Exception.
                var value = mOriginal.Priority;
                if(value.HasValue){
                    return mOriginal.Priority.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                // Any int is accepted and stored as the new priority.
                mOriginal.Priority = value;
            }
        }

        public bool HasValue
        {
            get { return mOriginal.Priority.HasValue; }
        }

        public void Clear()
        {
            mOriginal.Priority = null;
        }
    }
}
