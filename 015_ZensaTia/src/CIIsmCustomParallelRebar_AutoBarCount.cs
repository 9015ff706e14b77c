/*
 * Exposes the nullable AutoBarCount of a wrapped IIsmCustomParallelRebar as a
 * WellaNor.INullableInt that can only be read.
 */
using System;

namespace ZensaTia
{
  class CIIsmCustomParallelRebar_AutoBarCount : WellaNor.INullableInt
  {
    Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar mOriginal;
    public CIIsmCustomParallelRebar_AutoBarCount(Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar Original) {
      mOriginal = Original;
    }

    public int Value {
      get { if (mOriginal.AutoBarCount.HasValue) return (int)mOriginal.AutoBarCount; else throw new Exception("Doesn't have value"); }
      // Both this setter and Clear throw, so the count can be read but never changed or cleared
      // through this wrapper.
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
