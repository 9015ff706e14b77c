/*
 * Wraps an IIsmPipingConstantSupport to give its nullable MovementDistance the
 * CalteRio.INullableDouble members, storing only the support reference passed to the constructor.
 */
using Bentley.Structural.Ism.Api_7_0;
using System;

namespace ValleDor
{
  class CIIsmPipingConstantSupport_MovementDistance : CalteRio.INullableDouble
  {
    Bentley.Structural.Ism.Api_7_0.IIsmPipingConstantSupport mOriginal;

    public CIIsmPipingConstantSupport_MovementDistance(Bentley.Structural.Ism.Api_7_0.IIsmPipingConstantSupport Original)
    {
      this.mOriginal = Original;
    }
    public double Value
    {
      get
      {
        double? d = mOriginal.MovementDistance;
        if (d != null)
        {
          return mOriginal.MovementDistance.Value;
        }
        throw new System.Exception("Doesn't have value");
      }
      set
      {
        // The value is stored as given, with no check against the support's
        // MaximumVerticalTravelRange or any other property.
        mOriginal.MovementDistance = value;

      }
    }
    public bool HasValue
    {
      get
      {
        return mOriginal.MovementDistance != null;
      }
    }
    public void Clear()
    {
      mOriginal.MovementDistance = null;
    }

  }
}
