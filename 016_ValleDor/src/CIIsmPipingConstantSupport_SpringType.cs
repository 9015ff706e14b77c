/*
 * Exposes the nullable SpringType of an IIsmPipingConstantSupport, whose type is
 * IsmPipingSupportHangerType, through INullableIsmPipingSupportHangerType. Get unwraps it, set
 * assigns it, and Clear stores null on the support.
 */
using Bentley.Structural.Ism.Api_7_0;
using System;

namespace ValleDor
{
  class CIIsmPipingConstantSupport_SpringType : INullableIsmPipingSupportHangerType
  {
    Bentley.Structural.Ism.Api_7_0.IIsmPipingConstantSupport mOriginal;

    public CIIsmPipingConstantSupport_SpringType(Bentley.Structural.Ism.Api_7_0.IIsmPipingConstantSupport Original)
    {
      this.mOriginal = Original;
    }
    public IsmPipingSupportHangerType Value
    {
      get
      {
        IsmPipingSupportHangerType? d = mOriginal.SpringType;
        if (d != null)
        {
          return mOriginal.SpringType.Value;
        }
        // An unset SpringType ends here; no hanger type is chosen as a fallback.
        throw new System.Exception("Doesn't have value");
      }
      set
      {
        mOriginal.SpringType = value;

      }
    }
    public bool HasValue
    {
      get
      {
        return mOriginal.SpringType != null;
      }
    }
    public void Clear()
    {
      mOriginal.SpringType = null;
    }

  }
}
