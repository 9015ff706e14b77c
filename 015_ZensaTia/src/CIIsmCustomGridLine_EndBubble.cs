/*
 * Wraps the nullable EndBubble flag of an IIsmCustomGridLine as a WellaNor.INullableBool, passing
 * every access straight through.
 */
using System;

namespace ZensaTia
{
  class CIIsmCustomGridLine_EndBubble : WellaNor.INullableBool
  {
    Bentley.Structural.Ism.Api_5_0.IIsmCustomGridLine mOriginal;
    public CIIsmCustomGridLine_EndBubble(Bentley.Structural.Ism.Api_5_0.IIsmCustomGridLine Original) {
      mOriginal = Original;
    }

    /// <summary>
    /// An unset flag makes the getter throw rather than read as false; assigning either true or
    /// false makes HasValue true.
    /// </summary>
    public bool Value {
      get { if (mOriginal.EndBubble.HasValue) return (bool)mOriginal.EndBubble; else throw new Exception("Doesn't have value"); }
      set { mOriginal.EndBubble = value; }
    }

    #region INullableBool Members

    public bool HasValue {
      get {
        return mOriginal.EndBubble.HasValue;
      }
    }

    public void Clear() {
      mOriginal.EndBubble = null;
    }

    #endregion

  }
}
