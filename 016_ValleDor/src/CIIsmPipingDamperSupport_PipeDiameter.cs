/*
 * Gives the nullable PipeDiameter of an IIsmPipingDamperSupport the CalteRio.INullableDouble
 * members, with the support held in mOriginal as the only state.
 */
using Bentley.Structural.Ism.Api_7_0;
using System;

namespace ValleDor
{
  class CIIsmPipingDamperSupport_PipeDiameter : CalteRio.INullableDouble
  {
    Bentley.Structural.Ism.Api_7_0.IIsmPipingDamperSupport mOriginal;

    public CIIsmPipingDamperSupport_PipeDiameter(Bentley.Structural.Ism.Api_7_0.IIsmPipingDamperSupport Original)
    {
      this.mOriginal = Original;
    }
    public double Value
    {
      get
      {
        double? d = mOriginal.PipeDiameter;
        if (d != null)
        {
          return mOriginal.PipeDiameter.Value;
        }
        // Example: a support whose PipeDiameter is null gives HasValue false, and reading Value
        // then throws here.
        throw new System.Exception("Doesn't have value");
      }
      set
      {
        mOriginal.PipeDiameter = value;

      }
    }
    public bool HasValue
    {
      get
      {
        return mOriginal.PipeDiameter != null;
      }
    }
    public void Clear()
    {
      mOriginal.PipeDiameter = null;
    }

  }
}
