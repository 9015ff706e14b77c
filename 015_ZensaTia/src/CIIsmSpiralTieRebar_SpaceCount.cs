/*
 * Exposes the space count of a spiral tie rebar, taken from its IIsmPerpendicularRebar interface,
 * as a read-only INullableInt.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmSpiralTieRebar_SpaceCount : WellaNor.INullableInt
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar mOriginal; 
 
        public CIIsmSpiralTieRebar_SpaceCount(Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar Original) {
            mOriginal = Original;
        }
 
        public int Value
        {

get{
   // An unset count throws on read, so HasValue must be tested before Value.
   if (((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).SpaceCount.HasValue)
   return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).SpaceCount.Value;
else
   throw new System.Exception("Doesn't have value");
}
// Both this setter and Clear throw "It's readonly". Through this wrapper the count can only be
// read, never changed or emptied, and callers must not treat it as writable.
set{throw new System.Exception("It's readonly");
}
}
 
        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).SpaceCount.HasValue;
            }
        }

        public void Clear()
        {
            throw new System.Exception("It's readonly");
        }
    }
}
