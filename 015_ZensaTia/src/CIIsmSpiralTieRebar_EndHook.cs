/*
 * Wraps the end hook setting of a spiral tie rebar as a nullable IsmRebarHook for
 * ZensaTia.INullableIsmRebarHook. Reads, writes and clears are forwarded to the wrapped object
 * through its IIsmRebar interface.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmSpiralTieRebar_EndHook : ZensaTia.INullableIsmRebarHook
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar mOriginal; 
 
        public CIIsmSpiralTieRebar_EndHook(Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar Original) {
            mOriginal = Original;
        }
 
        public global::Bentley.Structural.Ism.Api_5_0.IsmRebarHook Value
        {

get{
   // Reading Value when no end hook is set throws a plain System.Exception with no fallback, so
   // callers test HasValue first. Assigning a hook and calling Clear both write straight back to
   // the rebar.
   if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).EndHook.HasValue)
   return (global::Bentley.Structural.Ism.Api_5_0.IsmRebarHook)((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).EndHook.Value;
else
   throw new System.Exception("Doesn't have value");
}
set{((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).EndHook = (Bentley.Structural.Ism.Api_5_0.IsmRebarHook)value;
}
}
 
        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).EndHook.HasValue;
            }
        }

        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).EndHook = null;
        }
    }
}
