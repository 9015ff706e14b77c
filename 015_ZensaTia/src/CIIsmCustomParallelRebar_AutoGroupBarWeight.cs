/*
 * Exposes the nullable AutoGroupBarWeight of a wrapped IIsmCustomParallelRebar as a
 * WellaNor.INullableDouble that supports reading only.
 */
using System;

namespace ZensaTia
{
  class CIIsmCustomParallelRebar_AutoGroupBarWeight : WellaNor.INullableDouble
  {
    Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar mOriginal;
    public CIIsmCustomParallelRebar_AutoGroupBarWeight(Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar Original) {
      mOriginal = Original;
    }

    public double Value {
      // The getter throws when the weight is null; the setter throws whenever it is called,
      // whatever value is given.
      get { if (mOriginal.AutoGroupBarWeight.HasValue) return (double)mOriginal.AutoGroupBarWeight; else throw new Exception("Doesn't have value"); }
      set { throw new Exception("It's readonly"); }
    }

    #region INullableDouble Members

    public bool HasValue {
      get {
        return mOriginal.AutoGroupBarWeight.HasValue;
      }
    }

    public void Clear() {
      throw new Exception("It's readonly");
    }

    #endregion

  }
}
