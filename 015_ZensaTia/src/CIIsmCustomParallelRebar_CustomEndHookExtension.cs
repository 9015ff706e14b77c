/*
 * Adapts the nullable CustomEndHookExtension of a wrapped IIsmCustomParallelRebar to
 * WellaNor.INullableDouble, with reads and writes passed through.
 */
using System;

namespace ZensaTia
{
  class CIIsmCustomParallelRebar_CustomEndHookExtension : WellaNor.INullableDouble
  {
    Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar mOriginal;
    public CIIsmCustomParallelRebar_CustomEndHookExtension(Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar Original) {
      mOriginal = Original;
    }

    /// <summary>
    /// The getter throws when the extension is null. The setter accepts any double, including zero,
    /// and makes HasValue true.
    /// </summary>
    public double Value {
      get { if (mOriginal.CustomEndHookExtension.HasValue) return (double)mOriginal.CustomEndHookExtension; else throw new Exception("Doesn't have value"); }
      set { mOriginal.CustomEndHookExtension = value; }
    }

    #region INullableDouble Members

    public bool HasValue {
      get {
        return mOriginal.CustomEndHookExtension.HasValue;
      }
    }

    public void Clear() {
      mOriginal.CustomEndHookExtension = null;
    }

    #endregion

  }
}
