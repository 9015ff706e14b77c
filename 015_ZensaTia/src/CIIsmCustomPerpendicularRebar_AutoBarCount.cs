/*
 * Presents the nullable AutoBarCount of a wrapped IIsmCustomPerpendicularRebar as a read-only
 * WellaNor.INullableInt.
 */
using System;

namespace ZensaTia
{
  class CIIsmCustomPerpendicularRebar_AutoBarCount : WellaNor.INullableInt
  {
    Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar mOriginal;
    public CIIsmCustomPerpendicularRebar_AutoBarCount(Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar Original) {
      mOriginal = Original;
    }

    public int Value {
      // The explicit int cast unwraps the nullable only after HasValue is confirmed; when the
      // count is unset, the getter throws.
      get { if (mOriginal.AutoBarCount.HasValue) return (int)mOriginal.AutoBarCount; else throw new Exception("Doesn't have value"); }
      set { throw new Exception("It's readonly"); }
    }

    #region INullableInt Members

    public bool HasValue {
      get {
        return mOriginal.AutoBarCount.HasValue;
      }
    }

    public void Clear() {
      throw new Exception("It's readonly");
    }

    #endregion

  }
}
