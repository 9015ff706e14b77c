/*
 * Adapts the nullable ValveType enum of a wrapped IIsmPipingValveComponent to Value, HasValue and
 * Clear, passing each call through to the component.
 */
namespace ValleDor
{
    using System;
    using Bentley.Structural.Ism.Api_7_0;

    internal class CIIsmPipingValveComponent_ValveType : INullableIsmPipingValveType
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingValveComponent mOriginal;

        public CIIsmPipingValveComponent_ValveType(Bentley.Structural.Ism.Api_7_0.IIsmPipingValveComponent Original)
        {
            mOriginal = Original;
        }

        public IsmPipingValveType Value
        {
            get
            {
                if (mOriginal.ValveType.HasValue)
                {
                    return mOriginal.ValveType.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }

            set
            {
                mOriginal.ValveType = new System.Nullable<IsmPipingValveType>(value);
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.ValveType.HasValue;
            }
        }

        /// <summary>
        /// After this, HasValue is false and reading Value throws until a type is assigned again.
        /// </summary>
        public void Clear()
        {
            mOriginal.ValveType = null;
        }
    }
}
