/*
 * Exposes the nullable EndBubbleOffset of a wrapped IIsmCustomGridLine as a
 * WellaNor.INullableDouble, reading and writing through to it.
 */
using System;

namespace ZensaTia
{
  class CIIsmCustomGridLine_EndBubbleOffset : WellaNor.INullableDouble
  {
    Bentley.Structural.Ism.Api_5_0.IIsmCustomGridLine mOriginal;
    public CIIsmCustomGridLine_EndBubbleOffset(Bentley.Structural.Ism.Api_5_0.IIsmCustomGridLine Original) {
      mOriginal = Original;
    }

    public double Value {
      get { if (mOriginal.EndBubbleOffset.HasValue) return (double)mOriginal.EndBubbleOffset; else throw new Exception("Doesn't have value"); }
      set { mOriginal.EndBubbleOffset = value; }
    }

    #region INullableDouble Members

    public bool HasValue {
      get {
        return mOriginal.EndBubbleOffset.HasValue;
      }
    }

    /// <summary>
    /// Assigning null returns the offset to the unset state, after which HasValue is false and
    /// Value throws.
    /// </summary>
    public void Clear() {
      mOriginal.EndBubbleOffset = null;
    }

    #endregion

  }
}
