/*
 * Wraps the nullable StartBubble flag of an IIsmCustomGridLine as a WellaNor.INullableBool that
 * reads and writes through to it.
 */
using System;

namespace ZensaTia
{
  class CIIsmCustomGridLine_StartBubble : WellaNor.INullableBool
  {
    Bentley.Structural.Ism.Api_5_0.IIsmCustomGridLine mOriginal;
    public CIIsmCustomGridLine_StartBubble(Bentley.Structural.Ism.Api_5_0.IIsmCustomGridLine Original) {
      mOriginal = Original;
    }

    public bool Value {
      get { if (mOriginal.StartBubble.HasValue) return (bool)mOriginal.StartBubble; else throw new Exception("Doesn't have value"); }
      // The setter stores true or false directly, which makes HasValue true; only Clear can return
      // the flag to unset.
      set { mOriginal.StartBubble = value; }
    }

    #region INullableBool Members

    public bool HasValue {
      get {
        return mOriginal.StartBubble.HasValue;
      }
    }

    public void Clear() {
      mOriginal.StartBubble = null;
    }

    #endregion

  }
}
