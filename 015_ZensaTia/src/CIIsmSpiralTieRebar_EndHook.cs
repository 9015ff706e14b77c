/*
 * Presents an IIsmSpiralTieRebar's EndHook as a nullable ZensaTia.IsmRebarHook. Each get and set
 * goes through the IIsmRebar view and converts to or from the library's IsmRebarHook.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmSpiralTieRebar_EndHook : ZensaTia.INullableIsmRebarHook
    {
        private IIsmSpiralTieRebar mOriginal; 
 
        public CIIsmSpiralTieRebar_EndHook(IIsmSpiralTieRebar Original) {
            mOriginal = Original;
        }
 
        public ZensaTia.IsmRebarHook Value
        {

get{
   if (((IIsmRebar)mOriginal).EndHook.HasValue)
   return (ZensaTia.IsmRebarHook)((IIsmRebar)mOriginal).EndHook.Value;
else
   throw new System.Exception("Doesn't have value");
}
set{((IIsmRebar)mOriginal).EndHook = (Bentley.Structural.Ism.Api_5_0.IsmRebarHook)value;
}
}
 
        public bool HasValue
        {
            get
            {
                return ((IIsmRebar)mOriginal).EndHook.HasValue;
            }
        }

        public void Clear()
        {
            ((IIsmRebar)mOriginal).EndHook = null;
        }
    }
}
