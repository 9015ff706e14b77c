/*
 * Presents the start hook direction of a spiral tie rebar as an INullableDouble. The direction is
 * a nullable double on the rebar's IIsmPerpendicularRebar interface, and every member passes
 * straight through to the wrapped object.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmSpiralTieRebar_StartHookDirection : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar mOriginal; 
 
        public CIIsmSpiralTieRebar_StartHookDirection(Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar Original) {
            mOriginal = Original;
        }
 
        public double Value
        {

get{
   // The same cast is used to test and then to read the direction. An unset direction throws
   // instead of yielding zero, so callers test HasValue before asking for Value.
   if (((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).StartHookDirection.HasValue)
   return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).StartHookDirection.Value;
else
   throw new System.Exception("Doesn't have value");
}
set{((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).StartHookDirection = value;
}
}
 
        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).StartHookDirection.HasValue;
            }
        }

        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).StartHookDirection = null;
        }
    }
}
