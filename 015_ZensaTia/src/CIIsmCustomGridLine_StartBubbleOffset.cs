/*
 * Exposes the nullable StartBubbleOffset of a wrapped IIsmCustomGridLine as a
 * WellaNor.INullableDouble, with every access passed through.
 */
using System;

namespace ZensaTia
{
  class CIIsmCustomGridLine_StartBubbleOffset : WellaNor.INullableDouble
  {
    /// <summary>
    /// This reference is the class's only state. It is set once by the constructor without a null
    /// check, so a null argument fails at the first member access.
    /// </summary>
    Bentley.Structural.Ism.Api_5_0.IIsmCustomGridLine mOriginal;
    public CIIsmCustomGridLine_StartBubbleOffset(Bentley.Structural.Ism.Api_5_0.IIsmCustomGridLine Original) {
      mOriginal = Original;
    }

    public double Value {
      get { if (mOriginal.StartBubbleOffset.HasValue) return (double)mOriginal.StartBubbleOffset; else throw new Exception("Doesn't have value"); }
      set { mOriginal.StartBubbleOffset = value; }
    }

    #region INullableDouble Members

    public bool HasValue {
      get {
        return mOriginal.StartBubbleOffset.HasValue;
      }
    }

    public void Clear() {
      mOriginal.StartBubbleOffset = null;
    }

    #endregion

  }
}
