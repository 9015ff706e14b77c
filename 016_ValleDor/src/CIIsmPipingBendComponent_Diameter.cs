/*
 * Adapts the nullable Diameter property of one IIsmPipingBendComponent to
 * CalteRio.INullableDouble. The object passed to the constructor is the only state, and reads,
 * writes and clearing all go straight to it.
 */
using Bentley.Structural.Ism.Api_7_0;
using System;

namespace ValleDor
{
  class CIIsmPipingBendComponent_Diameter : CalteRio.INullableDouble
  {
    Bentley.Structural.Ism.Api_7_0.IIsmPipingBendComponent mOriginal;

    public CIIsmPipingBendComponent_Diameter(Bentley.Structural.Ism.Api_7_0.IIsmPipingBendComponent Original)
    {
      this.mOriginal = Original;
    }
    public double Value
    {
      get
      {
        double? d = mOriginal.Diameter;
        if (d != null)
        {
          return mOriginal.Diameter.Value;
        }
        // Diameter was null, so there is no double to return; check HasValue before reading Value.
        throw new System.Exception("Doesn't have value");
      }
      set
      {
        mOriginal.Diameter = value;

      }
    }
    public bool HasValue
    {
      get
      {
        return mOriginal.Diameter != null;
      }
    }
    public void Clear()
    {
      mOriginal.Diameter = null;
    }

  }
}
