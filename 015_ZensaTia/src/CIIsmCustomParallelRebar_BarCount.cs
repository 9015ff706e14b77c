/*
 * Exposes the nullable BarCount of a wrapped IIsmCustomParallelRebar as a WellaNor.INullableInt
 * that can only be read.
 */
using System;

namespace ZensaTia
{
  class CIIsmCustomParallelRebar_BarCount : WellaNor.INullableInt
  {
    Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar mOriginal;
    public CIIsmCustomParallelRebar_BarCount(Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar Original) {
      mOriginal = Original;
    }

    public int Value {
      get { if (mOriginal.BarCount.HasValue) return (int)mOriginal.BarCount; else throw new Exception("Doesn't have value"); }
      // Any assignment throws, so code that must change the count has to do so on the wrapped
      // object itself.
      set { throw new Exception("It's readonly"); }
    }

    #region INullableInt Members

    public bool HasValue {
      get {
        return mOriginal.BarCount.HasValue;
      }
    }

    public void Clear() {
      throw new Exception("It's readonly");
    }

    #endregion

  }
}
