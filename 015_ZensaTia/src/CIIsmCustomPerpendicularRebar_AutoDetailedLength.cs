/*
 * Exposes the nullable AutoDetailedLength of a wrapped IIsmCustomPerpendicularRebar as a
 * WellaNor.INullableDouble that supports reading only.
 */
using System;

namespace ZensaTia
{
  class CIIsmCustomPerpendicularRebar_AutoDetailedLength : WellaNor.INullableDouble
  {
    Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar mOriginal;
    public CIIsmCustomPerpendicularRebar_AutoDetailedLength(Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar Original) {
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
    /// Clear throws rather than setting null, so HasValue can only become false through changes
    /// made on the wrapped object.
    /// </summary>
    public void Clear() {
      throw new Exception("It's readonly");
    }

    #endregion

  }
}
