/*
 * Lets an IIsmPipingDamperSupport's nullable IsConnectedToGround flag be used as a
 * CalteRio.INullableBool, keeping unset apart from false by forwarding null checks and values to
 * the support.
 */
using Bentley.Structural.Ism.Api_7_0;
using System;

namespace ValleDor
{
  class CIIsmPipingDamperSupport_IsConnectedToGround : CalteRio.INullableBool
  {
    Bentley.Structural.Ism.Api_7_0.IIsmPipingDamperSupport mOriginal;

    public CIIsmPipingDamperSupport_IsConnectedToGround(Bentley.Structural.Ism.Api_7_0.IIsmPipingDamperSupport Original)
    {
      this.mOriginal = Original;
    }
    public bool Value
    {
      get
      {
        bool? d = mOriginal.IsConnectedToGround;
        if (d != null)
        {
          return mOriginal.IsConnectedToGround.Value;
        }
        // With the flag unset the getter throws rather than reporting false; test HasValue first.
        throw new System.Exception("Doesn't have value");
      }
      set
      {
        mOriginal.IsConnectedToGround = value;

      }
    }
    public bool HasValue
    {
      get
      {
        return mOriginal.IsConnectedToGround != null;
      }
    }
    public void Clear()
    {
      mOriginal.IsConnectedToGround = null;
    }

  }
}
