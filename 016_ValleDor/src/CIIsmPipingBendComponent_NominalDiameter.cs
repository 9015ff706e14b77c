/*
 * Lets code that expects a CalteRio.INullableDouble read and write the NominalDiameter of an
 * IIsmPipingBendComponent. It keeps only a reference to that component, so changes made here show
 * up on it directly.
 */
using Bentley.Structural.Ism.Api_7_0;
using System;

namespace ValleDor
{
  class CIIsmPipingBendComponent_NominalDiameter : CalteRio.INullableDouble
  {
    Bentley.Structural.Ism.Api_7_0.IIsmPipingBendComponent mOriginal;

    public CIIsmPipingBendComponent_NominalDiameter(Bentley.Structural.Ism.Api_7_0.IIsmPipingBendComponent Original)
    {
      // The reference is stored unchecked; a null Original makes every later member throw
      // NullReferenceException.
      this.mOriginal = Original;
    }
    public double Value
    {
      get
      {
        double? d = mOriginal.NominalDiameter;
        if (d != null)
        {
          return mOriginal.NominalDiameter.Value;
        }
        throw new System.Exception("Doesn't have value");
      }
      set
      {
        mOriginal.NominalDiameter = value;

      }
    }
    public bool HasValue
    {
      get
      {
        return mOriginal.NominalDiameter != null;
      }
    }
    public void Clear()
    {
      mOriginal.NominalDiameter = null;
    }

  }
}
