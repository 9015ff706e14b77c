/*
 * Presents the nullable Load of an IIsmPipingConstantSupport as a CalteRio.INullableDouble,
 * reading and writing the property on that support each time it is used.
 */
using Bentley.Structural.Ism.Api_7_0;
using System;

namespace ValleDor
{
  class CIIsmPipingConstantSupport_Load : CalteRio.INullableDouble
  {
    Bentley.Structural.Ism.Api_7_0.IIsmPipingConstantSupport mOriginal;

    public CIIsmPipingConstantSupport_Load(Bentley.Structural.Ism.Api_7_0.IIsmPipingConstantSupport Original)
    {
      this.mOriginal = Original;
    }
    public double Value
    {
      get
      {
        double? d = mOriginal.Load;
        if (d != null)
        {
          return mOriginal.Load.Value;
        }
        throw new System.Exception("Doesn't have value");
      }
      set
      {
        // No check on sign or magnitude; any double, including NaN, is passed to the support as
        // given.
        mOriginal.Load = value;

      }
    }
    public bool HasValue
    {
      get
      {
        return mOriginal.Load != null;
      }
    }
    public void Clear()
    {
      mOriginal.Load = null;
    }

  }
}
