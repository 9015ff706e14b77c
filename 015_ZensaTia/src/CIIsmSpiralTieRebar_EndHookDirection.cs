/*
 * Presents the end hook direction of a spiral tie rebar as an INullableDouble. The direction is a
 * nullable double on the rebar's IIsmPerpendicularRebar interface, and every member passes
 * straight through to the wrapped object.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmSpiralTieRebar_EndHookDirection : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar mOriginal; 
 
        public CIIsmSpiralTieRebar_EndHookDirection(Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar Original) {
            mOriginal = Original;
        }
 
        public double Value
        {

get{
   // The property is read twice through the same cast, once to test and once to take the value. An
   // unset direction throws rather than yielding zero, so check HasValue before reading.
   if (((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).EndHookDirection.HasValue)
   return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).EndHookDirection.Value;
else
   throw new System.Exception("Doesn't have value");
}
set{((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).EndHookDirection = value;
}
}
 
        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).EndHookDirection.HasValue;
            }
        }

        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).EndHookDirection = null;
        }
    }
}
