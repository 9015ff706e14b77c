/*
 * Exposes the nullable SAxisTranslationStiffness of a wrapped IIsmCurveSupport as a
 * WellaNor.INullableDouble. It stores no value of its own, so changes made elsewhere on that
 * object show up here at once.
 */
using System;

namespace ZensaTia
{
  class CIIsmCurveSupport_SAxisTranslationStiffness : WellaNor.INullableDouble
  {
    Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport mOriginal;
    public CIIsmCurveSupport_SAxisTranslationStiffness(Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport Original) {
      mOriginal = Original;
    }

    public double Value {
      get { if (mOriginal.SAxisTranslationStiffness.HasValue) return (double)mOriginal.SAxisTranslationStiffness; else throw new Exception("Doesn't have value"); }
      set { mOriginal.SAxisTranslationStiffness = value; }
    }

    #region INullableDouble Members

    public bool HasValue {
      get {
        return mOriginal.SAxisTranslationStiffness.HasValue;
      }
    }

    /// <summary>
    /// Nulling the wrapped property makes HasValue false, and Value then throws until a new number
    /// is assigned.
    /// </summary>
    public void Clear() {
      mOriginal.SAxisTranslationStiffness = null;
    }

    #endregion

  }
}
