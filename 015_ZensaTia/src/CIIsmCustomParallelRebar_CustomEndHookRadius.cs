/*
 * Exposes the nullable CustomEndHookRadius of a wrapped IIsmCustomParallelRebar as a
 * WellaNor.INullableDouble without caching it.
 */
using System;

namespace ZensaTia
{
  class CIIsmCustomParallelRebar_CustomEndHookRadius : WellaNor.INullableDouble
  {
    Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar mOriginal;
    public CIIsmCustomParallelRebar_CustomEndHookRadius(Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar Original) {
      mOriginal = Original;
    }

    public double Value {
      get { if (mOriginal.CustomEndHookRadius.HasValue) return (double)mOriginal.CustomEndHookRadius; else throw new Exception("Doesn't have value"); }
      set { mOriginal.CustomEndHookRadius = value; }
    }

    #region INullableDouble Members

    public bool HasValue {
      get {
        return mOriginal.CustomEndHookRadius.HasValue;
      }
    }

    /// <summary>
    /// Setting the radius to null leaves it unset, so HasValue becomes false and the Value getter
    /// throws.
    /// </summary>
    public void Clear() {
      mOriginal.CustomEndHookRadius = null;
    }

    #endregion

  }
}
