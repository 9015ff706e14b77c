/*
 * Presents an IIsmSpiralTieRebar's StartHook as a nullable ZensaTia.IsmRebarHook, casting to and
 * from the library enum on each access through the IIsmRebar view.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmSpiralTieRebar_StartHook : ZensaTia.INullableIsmRebarHook
    {
        private IIsmSpiralTieRebar mOriginal; 
 
        public CIIsmSpiralTieRebar_StartHook(IIsmSpiralTieRebar Original) {
            mOriginal = Original;
        }
 
        public ZensaTia.IsmRebarHook Value
        {

get{
   if (((IIsmRebar)mOriginal).StartHook.HasValue)
   return (ZensaTia.IsmRebarHook)((IIsmRebar)mOriginal).StartHook.Value;
else
   throw new System.Exception("Doesn't have value");
}
set{((IIsmRebar)mOriginal).StartHook = (Bentley.Structural.Ism.Api_5_0.IsmRebarHook)value;
}
}
 
        public bool HasValue
        {
            get
            {
                return ((IIsmRebar)mOriginal).StartHook.HasValue;
            }
        }

        public void Clear()
        {
            ((IIsmRebar)mOriginal).StartHook = null;
        }
    }
}
