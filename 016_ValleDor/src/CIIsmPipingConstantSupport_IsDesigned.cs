/*
 * Forwards the nullable IsDesigned flag of an IIsmPipingConstantSupport through
 * CalteRio.INullableBool, with the wrapped support as the only state shared between Value,
 * HasValue and Clear.
 */
using Bentley.Structural.Ism.Api_7_0;
using System;

namespace ValleDor
{
  class CIIsmPipingConstantSupport_IsDesigned : CalteRio.INullableBool
  {
    Bentley.Structural.Ism.Api_7_0.IIsmPipingConstantSupport mOriginal;

    public CIIsmPipingConstantSupport_IsDesigned(Bentley.Structural.Ism.Api_7_0.IIsmPipingConstantSupport Original)
    {
      this.mOriginal = Original;
    }
    public bool Value
    {
      get
      {
        bool? d = mOriginal.IsDesigned;
        if (d != null)
        {
          return mOriginal.IsDesigned.Value;
        }
        throw new System.Exception("Doesn't have value");
      }
      set
      {
        mOriginal.IsDesigned = value;

      }
    }
    public bool HasValue
    {
      get
      {
        return mOriginal.IsDesigned != null;
      }
    }
    public void Clear()
    {
      // Writes null, not false, leaving the flag unset on the support.
      mOriginal.IsDesigned = null;
    }

  }
}
