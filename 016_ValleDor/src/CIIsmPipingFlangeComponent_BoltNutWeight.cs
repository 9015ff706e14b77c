/*
 * Exposes the nullable BoltNutWeight of an IIsmPipingFlangeComponent as a
 * CalteRio.INullableDouble, forwarding each get, set and clear to the flange component instead of
 * keeping its own copy.
 */
using Bentley.Structural.Ism.Api_7_0;
using System;

namespace ValleDor
{
  class CIIsmPipingFlangeComponent_BoltNutWeight : CalteRio.INullableDouble
  {
    Bentley.Structural.Ism.Api_7_0.IIsmPipingFlangeComponent mOriginal;

    public CIIsmPipingFlangeComponent_BoltNutWeight(Bentley.Structural.Ism.Api_7_0.IIsmPipingFlangeComponent Original)
    {
      this.mOriginal = Original;
    }
    public double Value
    {
      get
      {
        double? d = mOriginal.BoltNutWeight;
        if (d != null)
        {
          return mOriginal.BoltNutWeight.Value;
        }
        throw new System.Exception("Doesn't have value");
      }
      set
      {
        mOriginal.BoltNutWeight = value;

      }
    }
    public bool HasValue
    {
      get
      {
        return mOriginal.BoltNutWeight != null;
      }
    }
    public void Clear()
    {
      // Stores null on the flange component. HasValue reports that state as no value, and it makes
      // the Value getter throw.
      mOriginal.BoltNutWeight = null;
    }

  }
}
