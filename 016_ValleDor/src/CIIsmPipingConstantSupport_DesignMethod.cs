/*
 * Exposes the nullable DesignMethod of an IIsmPipingConstantSupport, typed as
 * IsmPipingSpringSupportDesignMethod, through INullableIsmPipingSpringSupportDesignMethod. The
 * getter unwraps the nullable, the setter lifts a plain value into it, and Clear resets it to
 * null.
 */
using Bentley.Structural.Ism.Api_7_0;
using System;

namespace ValleDor
{
  class CIIsmPipingConstantSupport_DesignMethod : INullableIsmPipingSpringSupportDesignMethod
  {
    Bentley.Structural.Ism.Api_7_0.IIsmPipingConstantSupport mOriginal;

    public CIIsmPipingConstantSupport_DesignMethod(Bentley.Structural.Ism.Api_7_0.IIsmPipingConstantSupport Original)
    {
      this.mOriginal = Original;
    }
    public IsmPipingSpringSupportDesignMethod Value
    {
      get
      {
        IsmPipingSpringSupportDesignMethod? d = mOriginal.DesignMethod;
        if (d != null)
        {
          return mOriginal.DesignMethod.Value;
        }
        // Reached when DesignMethod is unset; no default method value is substituted.
        throw new System.Exception("Doesn't have value");
      }
      set
      {
        mOriginal.DesignMethod = value;

      }
    }
    public bool HasValue
    {
      get
      {
        return mOriginal.DesignMethod != null;
      }
    }
    public void Clear()
    {
      mOriginal.DesignMethod = null;
    }

  }
}
