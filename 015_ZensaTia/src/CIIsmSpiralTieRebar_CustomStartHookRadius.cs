/*
 * Adapts the nullable custom start hook radius of a wrapped spiral tie rebar to the
 * INullableDouble shape. Reads, writes and clears go straight through to that object, so nothing
 * is cached here.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmSpiralTieRebar_CustomStartHookRadius : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar mOriginal; 
 
        public CIIsmSpiralTieRebar_CustomStartHookRadius(Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar Original) {
            mOriginal = Original;
        }
 
        public double Value
        {

get{
   // The radius is reached through the IIsmRebar view of the wrapped rebar. Check HasValue first,
   // because an unset radius makes this getter throw rather than return zero.
   if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomStartHookRadius.HasValue)
   return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomStartHookRadius.Value;
else
   throw new System.Exception("Doesn't have value");
}
set{((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomStartHookRadius = value;
}
}
 
        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomStartHookRadius.HasValue;
            }
        }

        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomStartHookRadius = null;
        }
    }
}
