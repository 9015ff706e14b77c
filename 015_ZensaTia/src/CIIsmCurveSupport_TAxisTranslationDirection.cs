/*
 * Presents the nullable TAxisTranslationDirection of a wrapped IIsmCurveSupport as an
 * INullableIsmFixityDirection. Reads, writes and clearing all pass directly to that object.
 */
using System;

namespace ZensaTia
{
  class CIIsmCurveSupport_TAxisTranslationDirection : INullableIsmFixityDirection
  {
    Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport mOriginal;
    public CIIsmCurveSupport_TAxisTranslationDirection(Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport Original) {
      mOriginal = Original;
    }

    /// <summary>
    /// Once HasValue has been checked, the getter's cast unwraps the nullable enum; an unset
    /// direction throws instead of yielding a default member. The setter casts to the API's
    /// IsmFixityDirection type before storing.
    /// </summary>
    public IsmFixityDirection Value {
      get { if (mOriginal.TAxisTranslationDirection.HasValue) return (Bentley.Structural.Ism.Api_5_0.IsmFixityDirection)mOriginal.TAxisTranslationDirection; else throw new Exception("Doesn't have value"); }
      set { mOriginal.TAxisTranslationDirection = (Bentley.Structural.Ism.Api_5_0.IsmFixityDirection)value; }
    }

    #region INullableIsmFixityDirection Members

    public bool HasValue {
      get {
        return mOriginal.TAxisTranslationDirection.HasValue;
      }
    }

    public void Clear() {
      mOriginal.TAxisTranslationDirection = null;
    }

    #endregion

  }
}
