/*
 * Adapts the nullable TAxisTranslationFullyFixed flag of a wrapped IIsmCurveSupport to
 * WellaNor.INullableBool, with no cached copy.
 */
using System;

namespace ZensaTia
{
  class CIIsmCurveSupport_TAxisTranslationFullyFixed : WellaNor.INullableBool
  {
    Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport mOriginal;
    public CIIsmCurveSupport_TAxisTranslationFullyFixed(Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport Original) {
      mOriginal = Original;
    }

    public bool Value {
      get { if (mOriginal.TAxisTranslationFullyFixed.HasValue) return (bool)mOriginal.TAxisTranslationFullyFixed; else throw new Exception("Doesn't have value"); }
      set { mOriginal.TAxisTranslationFullyFixed = value; }
    }

    #region INullableBool Members

    /// <summary>
    /// Each call reads the wrapped property again, so the result stays in step with any other code
    /// that edits the same support object.
    /// </summary>
    public bool HasValue {
      get {
        return mOriginal.TAxisTranslationFullyFixed.HasValue;
      }
    }

    public void Clear() {
      mOriginal.TAxisTranslationFullyFixed = null;
    }

    #endregion

  }
}
