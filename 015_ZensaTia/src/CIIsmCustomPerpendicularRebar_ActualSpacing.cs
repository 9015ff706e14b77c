/*
 * Exposes the nullable ActualSpacing of a wrapped IIsmCustomPerpendicularRebar as a
 * WellaNor.INullableDouble that can only be read.
 */
using System;

namespace ZensaTia
{
  class CIIsmCustomPerpendicularRebar_ActualSpacing : WellaNor.INullableDouble
  {
    Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar mOriginal;
    public CIIsmCustomPerpendicularRebar_ActualSpacing(Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar Original) {
      mOriginal = Original;
    }

    public double Value {
      get { if (mOriginal.ActualSpacing.HasValue) return (double)mOriginal.ActualSpacing; else throw new Exception("Doesn't have value"); }
      // The setter and Clear both throw on every call, so the spacing can only be changed on the
      // wrapped object itself.
      set { throw new Exception("It's readonly"); }
    }

    #region INullableDouble Members

    public bool HasValue {
      get {
        return mOriginal.ActualSpacing.HasValue;
      }
    }

    public void Clear() {
      throw new Exception("It's readonly");
    }

    #endregion

  }
}
