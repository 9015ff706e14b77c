/*
 * Adapts the nullable MaximumVerticalTravelRange of an IIsmPipingConstantSupport to
 * CalteRio.INullableDouble. HasValue reports whether the support holds a range, Value reads or
 * replaces it, and Clear empties it, each call going straight to the support.
 */
using Bentley.Structural.Ism.Api_7_0;
using System;

namespace ValleDor
{
  class CIIsmPipingConstantSupport_MaximumVerticalTravelRange : CalteRio.INullableDouble
  {
    Bentley.Structural.Ism.Api_7_0.IIsmPipingConstantSupport mOriginal;

    public CIIsmPipingConstantSupport_MaximumVerticalTravelRange(Bentley.Structural.Ism.Api_7_0.IIsmPipingConstantSupport Original)
    {
      this.mOriginal = Original;
    }
    public double Value
    {
      get
      {
        double? d = mOriginal.MaximumVerticalTravelRange;
        if (d != null)
        {
          return mOriginal.MaximumVerticalTravelRange.Value;
        }
        // Throws when the support has no range set; HasValue answers that question without an
        // exception.
        throw new System.Exception("Doesn't have value");
      }
      set
      {
        mOriginal.MaximumVerticalTravelRange = value;

      }
    }
    public bool HasValue
    {
      get
      {
        return mOriginal.MaximumVerticalTravelRange != null;
      }
    }
    public void Clear()
    {
      mOriginal.MaximumVerticalTravelRange = null;
    }

  }
}
