/*
 * Wraps the nullable AutoLayoutLength of an IIsmCustomParallelRebar as a read-only
 * WellaNor.INullableDouble.
 */
using System;

namespace ZensaTia
{
  class CIIsmCustomParallelRebar_AutoLayoutLength : WellaNor.INullableDouble
  {
    Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar mOriginal;
    public CIIsmCustomParallelRebar_AutoLayoutLength(Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar Original) {
      mOriginal = Original;
    }

    public double Value {
      get { if (mOriginal.AutoLayoutLength.HasValue) return (double)mOriginal.AutoLayoutLength; else throw new Exception("Doesn't have value"); }
      set { throw new Exception("It's readonly"); }
    }

    #region INullableDouble Members

    /// <summary>
    /// This is the only member that never throws here: Value throws when the length is unset, and
    /// both the setter and Clear throw on every call.
    /// </summary>
    public bool HasValue {
      get {
        return mOriginal.AutoLayoutLength.HasValue;
      }
    }

    public void Clear() {
      throw new Exception("It's readonly");
    }

    #endregion

  }
}
