/*
 * Adapts the nullable integer HangerCount of an IIsmPipingConstantSupport to
 * CalteRio.INullableInt, passing values straight through without range checks, so a count of 0 or
 * a negative number is stored as given.
 */
using Bentley.Structural.Ism.Api_7_0;
using System;

namespace ValleDor
{
  class CIIsmPipingConstantSupport_HangerCount : CalteRio.INullableInt
  {
    Bentley.Structural.Ism.Api_7_0.IIsmPipingConstantSupport mOriginal;

    public CIIsmPipingConstantSupport_HangerCount(Bentley.Structural.Ism.Api_7_0.IIsmPipingConstantSupport Original)
    {
      this.mOriginal = Original;
    }
    public int Value
    {
      get
      {
        int? d = mOriginal.HangerCount;
        if (d != null)
        {
          return mOriginal.HangerCount.Value;
        }
        throw new System.Exception("Doesn't have value");
      }
      set
      {
        mOriginal.HangerCount = value;

      }
    }
    public bool HasValue
    {
      get
      {
        // Null here means no count is set, which is distinct from a count of 0.
        return mOriginal.HangerCount != null;
      }
    }
    public void Clear()
    {
      mOriginal.HangerCount = null;
    }

  }
}
