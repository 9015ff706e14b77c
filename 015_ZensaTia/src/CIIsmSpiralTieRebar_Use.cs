/*
 * Presents an IIsmSpiralTieRebar's Use as a nullable ZensaTia.IsmRebarUse, converting to and from
 * the library's IsmRebarUse enum through the IIsmRebar view.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmSpiralTieRebar_Use : ZensaTia.INullableIsmRebarUse
    {
        private IIsmSpiralTieRebar mOriginal; 
 
        public CIIsmSpiralTieRebar_Use(IIsmSpiralTieRebar Original) {
            mOriginal = Original;
        }
 
        public ZensaTia.IsmRebarUse Value
        {

get{
   if (((IIsmRebar)mOriginal).Use.HasValue)
   return (ZensaTia.IsmRebarUse)((IIsmRebar)mOriginal).Use.Value;
else
   throw new System.Exception("Doesn't have value");
}
// The numeric cast accepts any ZensaTia.IsmRebarUse value, including numbers that the library enum
// does not name.
set{((IIsmRebar)mOriginal).Use = (Bentley.Structural.Ism.Api_5_0.IsmRebarUse)value;
}
}
 
        public bool HasValue
        {
            get
            {
                return ((IIsmRebar)mOriginal).Use.HasValue;
            }
        }

        public void Clear()
        {
            ((IIsmRebar)mOriginal).Use = null;
        }
    }
}
