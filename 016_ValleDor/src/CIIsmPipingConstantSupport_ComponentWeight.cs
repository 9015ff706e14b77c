/*
 * Wraps an IIsmPipingConstantSupport so its nullable ComponentWeight can be handled as a
 * CalteRio.INullableDouble. The wrapper forwards to the support object and keeps nothing else.
 */
using Bentley.Structural.Ism.Api_7_0;
using System;

namespace ValleDor
{
  class CIIsmPipingConstantSupport_ComponentWeight : CalteRio.INullableDouble
  {
    Bentley.Structural.Ism.Api_7_0.IIsmPipingConstantSupport mOriginal;

    public CIIsmPipingConstantSupport_ComponentWeight(Bentley.Structural.Ism.Api_7_0.IIsmPipingConstantSupport Original)
    {
      this.mOriginal = Original;
    }
    public double Value
    {
      get
      {
        double? d = mOriginal.ComponentWeight;
        if (d != null)
        {
          return mOriginal.ComponentWeight.Value;
        }
        // A null ComponentWeight reaches this throw; callers that may meet unset weights should
        // read HasValue before Value.
        throw new System.Exception("Doesn't have value");
      }
      set
      {
        mOriginal.ComponentWeight = value;

      }
    }
    public bool HasValue
    {
      get
      {
        return mOriginal.ComponentWeight != null;
      }
    }
    public void Clear()
    {
      mOriginal.ComponentWeight = null;
    }

  }
}
