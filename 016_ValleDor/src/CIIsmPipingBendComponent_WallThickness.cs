/*
 * Forwards the nullable WallThickness of an IIsmPipingBendComponent through the
 * CalteRio.INullableDouble members: HasValue tests for null, Value unwraps or assigns, and Clear
 * writes null back.
 */
using Bentley.Structural.Ism.Api_7_0;
using System;

namespace ValleDor
{
  class CIIsmPipingBendComponent_WallThickness : CalteRio.INullableDouble
  {
    Bentley.Structural.Ism.Api_7_0.IIsmPipingBendComponent mOriginal;

    public CIIsmPipingBendComponent_WallThickness(Bentley.Structural.Ism.Api_7_0.IIsmPipingBendComponent Original)
    {
      this.mOriginal = Original;
    }
    public double Value
    {
      get
      {
        double? d = mOriginal.WallThickness;
        if (d != null)
        {
          return mOriginal.WallThickness.Value;
        }
        throw new System.Exception("Doesn't have value");
      }
      set
      {
        // The double is widened implicitly to double? for the component property; from this class
        // only Clear can store null.
        mOriginal.WallThickness = value;

      }
    }
    public bool HasValue
    {
      get
      {
        return mOriginal.WallThickness != null;
      }
    }
    public void Clear()
    {
      mOriginal.WallThickness = null;
    }

  }
}
