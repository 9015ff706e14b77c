/*
 * Maps the nullable Diameter of an IIsmPipingComponent onto CalteRio.INullableDouble, with the
 * component held in mOriginal as the single source of truth for the value.
 */
using Bentley.Structural.Ism.Api_7_0;
using System;

namespace ValleDor
{
  class CIIsmPipingComponent_Diameter : CalteRio.INullableDouble
  {
    Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent mOriginal;

    public CIIsmPipingComponent_Diameter(Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent Original)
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
        // With Diameter null the getter fails with a plain System.Exception; HasValue is the way
        // to test first.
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
