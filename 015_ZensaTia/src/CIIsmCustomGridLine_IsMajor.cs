/*
 * Adapts the nullable IsMajor flag of a wrapped IIsmCustomGridLine to WellaNor.INullableBool, with
 * no state beyond the reference.
 */
using System;

namespace ZensaTia
{
  class CIIsmCustomGridLine_IsMajor : WellaNor.INullableBool
  {
    Bentley.Structural.Ism.Api_5_0.IIsmCustomGridLine mOriginal;
    public CIIsmCustomGridLine_IsMajor(Bentley.Structural.Ism.Api_5_0.IIsmCustomGridLine Original) {
      mOriginal = Original;
    }

    public bool Value {
      get { if (mOriginal.IsMajor.HasValue) return (bool)mOriginal.IsMajor; else throw new Exception("Doesn't have value"); }
      set { mOriginal.IsMajor = value; }
    }

    #region INullableBool Members

    /// <summary>
    /// This is the check to make before reading Value, which throws when the flag is null.
    /// </summary>
    public bool HasValue {
      get {
        return mOriginal.IsMajor.HasValue;
      }
    }

    public void Clear() {
      mOriginal.IsMajor = null;
    }

    #endregion

  }
}
