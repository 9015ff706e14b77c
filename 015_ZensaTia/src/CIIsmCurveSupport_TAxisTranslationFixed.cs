/*
 * Wraps the nullable TAxisTranslationFixed flag of an IIsmCurveSupport as a
 * WellaNor.INullableBool, reading and writing through to it.
 */
using System;

namespace ZensaTia
{
  class CIIsmCurveSupport_TAxisTranslationFixed : WellaNor.INullableBool
  {
    Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport mOriginal;
    public CIIsmCurveSupport_TAxisTranslationFixed(Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport Original) {
      mOriginal = Original;
    }

    public bool Value {
      get { if (mOriginal.TAxisTranslationFixed.HasValue) return (bool)mOriginal.TAxisTranslationFixed; else throw new Exception("Doesn't have value"); }
      set { mOriginal.TAxisTranslationFixed = value; }
    }

    #region INullableBool Members

    public bool HasValue {
      get {
        return mOriginal.TAxisTranslationFixed.HasValue;
      }
    }

    /// <summary>
    /// Clearing is not the same as setting false: afterwards HasValue is false and Value throws.
    /// </summary>
    public void Clear() {
      mOriginal.TAxisTranslationFixed = null;
    }

    #endregion

  }
}
