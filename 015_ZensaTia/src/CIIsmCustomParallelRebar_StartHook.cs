/*
 * Exposes the nullable StartHook of a wrapped IIsmCustomParallelRebar as an INullableIsmRebarHook
 * that passes every access through.
 */
using System;

namespace ZensaTia
{
  class CIIsmCustomParallelRebar_StartHook : INullableIsmRebarHook
  {
    Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar mOriginal;
    public CIIsmCustomParallelRebar_StartHook(Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar Original) {
      mOriginal = Original;
    }

    public IsmRebarHook Value {
      get { if (mOriginal.StartHook.HasValue) return (Bentley.Structural.Ism.Api_5_0.IsmRebarHook)mOriginal.StartHook; else throw new Exception("Doesn't have value"); }
      set { mOriginal.StartHook = (Bentley.Structural.Ism.Api_5_0.IsmRebarHook)value; }
    }

    #region INullableIsmRebarHook Members

    public bool HasValue {
      get {
        return mOriginal.StartHook.HasValue;
      }
    }

    /// <summary>
    /// Nulling the hook makes HasValue false and makes Value throw until a hook is assigned again.
    /// </summary>
    public void Clear() {
      mOriginal.StartHook = null;
    }

    #endregion

  }
}
