/*
 * Wraps the nullable Use of an IIsmCustomParallelRebar as an INullableIsmRebarUse that reads and
 * writes through to it.
 */
using System;

namespace ZensaTia
{
  class CIIsmCustomParallelRebar_Use : INullableIsmRebarUse
  {
    Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar mOriginal;
    public CIIsmCustomParallelRebar_Use(Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar Original) {
      mOriginal = Original;
    }

    /// <summary>
    /// Reading an unset Use throws instead of giving a default member; writing casts to the API's
    /// IsmRebarUse type.
    /// </summary>
    public IsmRebarUse Value {
      get { if (mOriginal.Use.HasValue) return (Bentley.Structural.Ism.Api_5_0.IsmRebarUse)mOriginal.Use; else throw new Exception("Doesn't have value"); }
      set { mOriginal.Use = (Bentley.Structural.Ism.Api_5_0.IsmRebarUse)value; }
    }

    #region INullableIsmRebarUse Members

    public bool HasValue {
      get {
        return mOriginal.Use.HasValue;
      }
    }

    public void Clear() {
      mOriginal.Use = null;
    }

    #endregion

  }
}
