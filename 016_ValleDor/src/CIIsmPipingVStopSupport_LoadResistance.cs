/*
 * Exposes the nullable LoadResistance of a wrapped IIsmPipingVStopSupport, reached through its
 * IIsmMember view, as Value, HasValue and Clear.
 */
namespace ValleDor
{
    using System;
    using Bentley.Structural.Ism.Api_7_0;

    internal class CIIsmPipingVStopSupport_LoadResistance : INullableIsmLoadResistance
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingVStopSupport mOriginal;

        public CIIsmPipingVStopSupport_LoadResistance(Bentley.Structural.Ism.Api_7_0.IIsmPipingVStopSupport Original)
        {
            mOriginal = Original;
        }

        public IsmLoadResistance Value
        {
            get
            {
                // Each call re-reads the wrapped property, so a value set through another adapter
                // over the same support is seen at once.
                if (((Bentley.Structural.Ism.Api_7_0.IIsmMember)mOriginal).LoadResistance.HasValue)
                {
                    return ((Bentley.Structural.Ism.Api_7_0.IIsmMember)mOriginal).LoadResistance.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }

            set
            {
                ((Bentley.Structural.Ism.Api_7_0.IIsmMember)mOriginal).LoadResistance = new System.Nullable<IsmLoadResistance>(value);
            }
        }

        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_7_0.IIsmMember)mOriginal).LoadResistance.HasValue;
            }
        }

        /// <summary>
        /// Sets the IIsmMember property to null; after this, HasValue is false and Value throws.
        /// </summary>
        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmMember)mOriginal).LoadResistance = null;
        }
    }
}
