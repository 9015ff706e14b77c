/*
 * Exposes an IIsmPipingComponent's nullable LoadResistance through INullableIsmLoadResistance,
 * reading, assigning and nulling the property on the wrapped component each time rather than
 * keeping a local copy.
 */
using Bentley.Structural.Ism.Api_7_0;
using System;

namespace ValleDor
{
  class CIIsmPipingComponent_LoadResistance : INullableIsmLoadResistance
  {
    Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent mOriginal;

    public CIIsmPipingComponent_LoadResistance(Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent Original)
    {
      this.mOriginal = Original;
    }
    public IsmLoadResistance Value
    {
      get
      {
        // IsmLoadResistance is a value type, as the use of IsmLoadResistance? with .Value
        // requires; a null here means the component holds no setting.
        IsmLoadResistance? d = mOriginal.LoadResistance;
        if (d != null)
        {
          return mOriginal.LoadResistance.Value;
        }
        throw new System.Exception("Doesn't have value");
      }
      set
      {
        mOriginal.LoadResistance = value;

      }
    }
    public bool HasValue
    {
      get
      {
        return mOriginal.LoadResistance != null;
      }
    }
    public void Clear()
    {
      mOriginal.LoadResistance = null;
    }

  }
}
