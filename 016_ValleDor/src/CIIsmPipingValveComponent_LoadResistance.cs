/*
 * Presents the nullable LoadResistance of a wrapped IIsmPipingValveComponent, reached through its
 * IIsmMember view, as Value, HasValue and Clear.
 */
namespace ValleDor
{
    using System;
    using Bentley.Structural.Ism.Api_7_0;

    internal class CIIsmPipingValveComponent_LoadResistance : INullableIsmLoadResistance
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingValveComponent mOriginal;

        public CIIsmPipingValveComponent_LoadResistance(Bentley.Structural.Ism.Api_7_0.IIsmPipingValveComponent Original)
        {
            mOriginal = Original;
        }

        public IsmLoadResistance Value
        {
            get
            {
                // The property is re-read on every call, so a change made elsewhere on the
                // component shows up here at once.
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
        /// Nulls the IIsmMember property; afterwards HasValue reports false and Value throws.
        /// </summary>
        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmMember)mOriginal).LoadResistance = null;
        }
    }
}
