/*
 * Adapts the nullable SAxisTranslationFullyFixed flag of a wrapped IIsmCurveSupport to
 * WellaNor.INullableBool. It keeps only the object reference, so every read and write goes
 * straight to that object.
 */
using System;

namespace ZensaTia
{
  class CIIsmCurveSupport_SAxisTranslationFullyFixed : WellaNor.INullableBool
  {
    Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport mOriginal;
    public CIIsmCurveSupport_SAxisTranslationFullyFixed(Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport Original) {
      mOriginal = Original;
    }

    /// <summary>
    /// The getter throws when the flag is unset rather than returning false, so callers should test
    /// HasValue first.
    /// </summary>
    public bool Value {
      get { if (mOriginal.SAxisTranslationFullyFixed.HasValue) return (bool)mOriginal.SAxisTranslationFullyFixed; else throw new Exception("Doesn't have value"); }
      set { mOriginal.SAxisTranslationFullyFixed = value; }
    }

    #region INullableBool Members

    public bool HasValue {
      get {
        return mOriginal.SAxisTranslationFullyFixed.HasValue;
      }
    }

    public void Clear() {
      mOriginal.SAxisTranslationFullyFixed = null;
    }

    #endregion

  }
}
