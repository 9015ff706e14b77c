/*
 * Wraps the rebar use of a spiral tie rebar as a nullable IsmRebarUse for
 * ZensaTia.INullableIsmRebarUse. It reads and writes through the rebar's IIsmRebar interface, so
 * changes land on the wrapped object at once.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmSpiralTieRebar_Use : ZensaTia.INullableIsmRebarUse
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar mOriginal; 
 
        public CIIsmSpiralTieRebar_Use(Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar Original) {
            mOriginal = Original;
        }
 
        public global::Bentley.Structural.Ism.Api_5_0.IsmRebarUse Value
        {

get{
   // An unset use makes this getter throw a System.Exception rather than pick a default enum
   // member, so test HasValue first. Clear stores null on the rebar.
   if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).Use.HasValue)
   return (global::Bentley.Structural.Ism.Api_5_0.IsmRebarUse)((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).Use.Value;
else
   throw new System.Exception("Doesn't have value");
}
set{((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).Use = (Bentley.Structural.Ism.Api_5_0.IsmRebarUse)value;
}
}
 
        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).Use.HasValue;
            }
        }

        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).Use = null;
        }
    }
}
