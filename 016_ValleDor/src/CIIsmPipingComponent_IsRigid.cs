/*
 * Adapts the nullable IsRigid flag of an IIsmPipingComponent to CalteRio.INullableBool, so false
 * and unset stay distinct: HasValue separates them and Value yields the flag itself.
 */
using Bentley.Structural.Ism.Api_7_0;
using System;

namespace ValleDor
{
  class CIIsmPipingComponent_IsRigid : CalteRio.INullableBool
  {
    Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent mOriginal;

    public CIIsmPipingComponent_IsRigid(Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent Original)
    {
      this.mOriginal = Original;
    }
    public bool Value
    {
      get
      {
        bool? d = mOriginal.IsRigid;
        if (d != null)
        {
          return mOriginal.IsRigid.Value;
        }
        throw new System.Exception("Doesn't have value");
      }
      set
      {
        mOriginal.IsRigid = value;

      }
    }
    public bool HasValue
    {
      get
      {
        return mOriginal.IsRigid != null;
      }
    }
    public void Clear()
    {
      // Clearing stores null rather than false, the state in which HasValue is false and the Value
      // getter throws.
      mOriginal.IsRigid = null;
    }

  }
}
