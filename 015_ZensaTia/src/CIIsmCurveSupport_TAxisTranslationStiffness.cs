/*
 * Exposes the nullable TAxisTranslationStiffness of a wrapped IIsmCurveSupport as a
 * WellaNor.INullableDouble that reads and writes through to it.
 */
using System;

namespace ZensaTia
{
  class CIIsmCurveSupport_TAxisTranslationStiffness : WellaNor.INullableDouble
  {
    Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport mOriginal;
    public CIIsmCurveSupport_TAxisTranslationStiffness(Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport Original) {
      mOriginal = Original;
    }

    /// <summary>
    /// The getter throws when unset. The setter passes the double on unchanged with no range check
    /// here, so zero or a negative value reaches the wrapped object as given.
    /// </summary>
    public double Value {
      get { if (mOriginal.TAxisTranslationStiffness.HasValue) return (double)mOriginal.TAxisTranslationStiffness; else throw new Exception("Doesn't have value"); }
      set { mOriginal.TAxisTranslationStiffness = value; }
    }

    #region INullableDouble Members

    public bool HasValue {
      get {
        return mOriginal.TAxisTranslationStiffness.HasValue;
      }
    }

    public void Clear() {
      mOriginal.TAxisTranslationStiffness = null;
    }

    #endregion

  }
}
