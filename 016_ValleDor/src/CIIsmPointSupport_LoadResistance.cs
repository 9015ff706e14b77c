/*
 * Exposes the nullable LoadResistance of a wrapped IIsmPointSupport, reached through its
 * IIsmMember view, as Value, HasValue and Clear, with no cached state.
 */
namespace ValleDor
{
    using System;
    using Bentley.Structural.Ism.Api_7_0;

    internal class CIIsmPointSupport_LoadResistance : INullableIsmLoadResistance
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPointSupport mOriginal;

        public CIIsmPointSupport_LoadResistance(Bentley.Structural.Ism.Api_7_0.IIsmPointSupport Original)
        {
            mOriginal = Original;
        }

        public IsmLoadResistance Value
        {
            get
            {
                // Each call re-reads the wrapped property, so changes made through other adapters
                // over the same support are seen at once.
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
        /// Nulls the IIsmMember property; HasValue then reports false and Value throws.
        /// </summary>
        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmMember)mOriginal).LoadResistance = null;
        }
    }
}
