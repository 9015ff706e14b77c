/*
 * Presents the nullable EndHook of a wrapped IIsmCustomParallelRebar as an INullableIsmRebarHook,
 * passing reads, writes and clearing through.
 */
using System;

namespace ZensaTia
{
  class CIIsmCustomParallelRebar_EndHook : INullableIsmRebarHook
  {
    Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar mOriginal;
    public CIIsmCustomParallelRebar_EndHook(Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar Original) {
      mOriginal = Original;
    }

    /// <summary>
    /// After the HasValue test, the getter's cast unwraps the nullable hook; an unset hook throws.
    /// The setter casts to the API's IsmRebarHook before storing.
    /// </summary>
    public IsmRebarHook Value {
      get { if (mOriginal.EndHook.HasValue) return (Bentley.Structural.Ism.Api_5_0.IsmRebarHook)mOriginal.EndHook; else throw new Exception("Doesn't have value"); }
      set { mOriginal.EndHook = (Bentley.Structural.Ism.Api_5_0.IsmRebarHook)value; }
    }

    #region INullableIsmRebarHook Members

    public bool HasValue {
      get {
        return mOriginal.EndHook.HasValue;
      }
    }

    public void Clear() {
      mOriginal.EndHook = null;
    }

    #endregion

  }
}
