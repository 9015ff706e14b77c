/*
 * Adapts the nullable CustomStartHookRadius of a wrapped IIsmCustomParallelRebar to
 * WellaNor.INullableDouble, with no value held locally.
 */
using System;

namespace ZensaTia
{
  class CIIsmCustomParallelRebar_CustomStartHookRadius : WellaNor.INullableDouble
  {
    Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar mOriginal;
    public CIIsmCustomParallelRebar_CustomStartHookRadius(Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar Original) {
      mOriginal = Original;
    }

    public double Value {
      get { if (mOriginal.CustomStartHookRadius.HasValue) return (double)mOriginal.CustomStartHookRadius; else throw new Exception("Doesn't have value"); }
      // The getter throws on null instead of returning zero. The setter stores the given double
      // unchanged, with no range check made here.
      set { mOriginal.CustomStartHookRadius = value; }
    }

    #region INullableDouble Members

    public bool HasValue {
      get {
        return mOriginal.CustomStartHookRadius.HasValue;
      }
    }

    public void Clear() {
      mOriginal.CustomStartHookRadius = null;
    }

    #endregion

  }
}
