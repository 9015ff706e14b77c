/*
 * Wraps the nullable CustomStartHookExtension of an IIsmCustomParallelRebar as a
 * WellaNor.INullableDouble that reads and writes through to it.
 */
using System;

namespace ZensaTia
{
  class CIIsmCustomParallelRebar_CustomStartHookExtension : WellaNor.INullableDouble
  {
    Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar mOriginal;
    public CIIsmCustomParallelRebar_CustomStartHookExtension(Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar Original) {
      mOriginal = Original;
    }

    public double Value {
      get { if (mOriginal.CustomStartHookExtension.HasValue) return (double)mOriginal.CustomStartHookExtension; else throw new Exception("Doesn't have value"); }
      set { mOriginal.CustomStartHookExtension = value; }
    }

    #region INullableDouble Members

    /// <summary>
    /// The property is read again on each call, so the answer follows any change made to the same
    /// rebar object elsewhere.
    /// </summary>
    public bool HasValue {
      get {
        return mOriginal.CustomStartHookExtension.HasValue;
      }
    }

    public void Clear() {
      mOriginal.CustomStartHookExtension = null;
    }

    #endregion

  }
}
