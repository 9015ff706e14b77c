/*
 * Wraps the start hook setting of a spiral tie rebar as a nullable IsmRebarHook for
 * ZensaTia.INullableIsmRebarHook. Reads, writes and clears are forwarded to the wrapped object
 * through its IIsmRebar interface.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmSpiralTieRebar_StartHook : ZensaTia.INullableIsmRebarHook
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar mOriginal; 
 
        public CIIsmSpiralTieRebar_StartHook(Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar Original) {
            mOriginal = Original;
        }
 
        public global::Bentley.Structural.Ism.Api_5_0.IsmRebarHook Value
        {

get{
   // With no start hook set, Value throws a plain System.Exception rather than giving a default
   // hook, so HasValue is checked first. The setter and Clear write straight back to the rebar,
   // the latter storing null.
   if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).StartHook.HasValue)
   return (global::Bentley.Structural.Ism.Api_5_0.IsmRebarHook)((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).StartHook.Value;
else
   throw new System.Exception("Doesn't have value");
}
set{((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).StartHook = (Bentley.Structural.Ism.Api_5_0.IsmRebarHook)value;
}
}
 
        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).StartHook.HasValue;
            }
        }

        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).StartHook = null;
        }
    }
}
