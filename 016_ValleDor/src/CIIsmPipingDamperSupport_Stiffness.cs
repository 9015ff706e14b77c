/*
 * Adapts the nullable Stiffness of an IIsmPipingDamperSupport to CalteRio.INullableDouble, reading
 * and writing that property on the support each time.
 */
using Bentley.Structural.Ism.Api_7_0;
using System;

namespace ValleDor
{
  class CIIsmPipingDamperSupport_Stiffness : CalteRio.INullableDouble
  {
    Bentley.Structural.Ism.Api_7_0.IIsmPipingDamperSupport mOriginal;

    public CIIsmPipingDamperSupport_Stiffness(Bentley.Structural.Ism.Api_7_0.IIsmPipingDamperSupport Original)
    {
      this.mOriginal = Original;
    }
    public double Value
    {
      get
      {
        double? d = mOriginal.Stiffness;
        if (d != null)
        {
          return mOriginal.Stiffness.Value;
        }
        throw new System.Exception("Doesn't have value");
      }
      set
      {
        // Any double is accepted unchanged; no lower bound such as zero is enforced here.
        mOriginal.Stiffness = value;

      }
    }
    public bool HasValue
    {
      get
      {
        return mOriginal.Stiffness != null;
      }
    }
    public void Clear()
    {
      mOriginal.Stiffness = null;
    }

  }
}
