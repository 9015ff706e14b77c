/*
 * Presents the nullable AutoDetailedLength of a wrapped IIsmCustomParallelRebar as a read-only
 * WellaNor.INullableDouble.
 */
using System;

namespace ZensaTia
{
  class CIIsmCustomParallelRebar_AutoDetailedLength : WellaNor.INullableDouble
  {
    Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar mOriginal;
    public CIIsmCustomParallelRebar_AutoDetailedLength(Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar Original) {
      mOriginal = Original;
    }

    public double Value {
      get { if (mOriginal.AutoDetailedLength.HasValue) return (double)mOriginal.AutoDetailedLength; else throw new Exception("Doesn't have value"); }
      set { throw new Exception("It's readonly"); }
    }

    #region INullableDouble Members

    public bool HasValue {
      get {
        return mOriginal.AutoDetailedLength.HasValue;
      }
    }

    /// <summary>
    /// Unlike the editable wrappers, Clear throws instead of nulling the property, while HasValue
    /// still reports the wrapped object's state.
    /// </summary>
    public void Clear() {
      throw new Exception("It's readonly");
    }

    #endregion

  }
}
