/*
 * Presents the nullable StartBubbleOffset of a cartesian grid line as an INullableDouble. The
 * wrapper keeps only the grid line reference and forwards every access to it.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    internal class CIIsmCartesianGridLine_StartBubbleOffset : INullableDouble
    {
        /// <summary>
        /// Set once by the constructor and never reassigned. A null reference here surfaces only
        /// later, when a member dereferences it.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmCartesianGridLine mOriginal;
        public CIIsmCartesianGridLine_StartBubbleOffset(Bentley.Structural.Ism.Api_5_0.IIsmCartesianGridLine Original)
        {
            this.mOriginal = Original;
        }

        public double Value {
            get {
                if (mOriginal.StartBubbleOffset.HasValue) {
                    return mOriginal.StartBubbleOffset.Value;
                } else {
                    throw new Exception("Doesn't have value");
                }
            }
            set {
                mOriginal.StartBubbleOffset = value;
            }
        }

        public  bool HasValue {
            get {
                return mOriginal.StartBubbleOffset.HasValue;
            }
        }

        public  void Clear()
        {
            mOriginal.StartBubbleOffset = null;
        }
    }
}
