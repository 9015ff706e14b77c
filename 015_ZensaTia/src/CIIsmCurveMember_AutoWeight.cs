/*
 * Lets the nullable AutoWeight of an IIsmCurveMember be read as an INullableDouble. Write access
 * is refused: the setter and Clear both throw a plain Exception.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmCurveMember_AutoWeight : INullableDouble
    {
        /// <summary>
        /// Only read here and never written, so this wrapper has no side effects on the curve
        /// member.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmCurveMember mOriginal;

        public CIIsmCurveMember_AutoWeight(Bentley.Structural.Ism.Api_5_0.IIsmCurveMember Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (mOriginal.AutoWeight != null)
                {
                    return mOriginal.AutoWeight.Value;
                }
                {
                    // Thrown when AutoWeight is null.
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                throw new Exception("It\'s readonly");
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal.AutoWeight != null);
            }
        }

        public void Clear()
        {
            throw new Exception("It\'s readonly");
        }
    }

}
