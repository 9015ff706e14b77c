/*
 * Presents an IIsmSpiralTieRebar's StartHookDirection as a nullable double, using the
 * IIsmPerpendicularRebar view for HasValue, Value and Clear alike.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmSpiralTieRebar_StartHookDirection : WellaNor.INullableDouble
    {
        private IIsmSpiralTieRebar mOriginal; 
 
        public CIIsmSpiralTieRebar_StartHookDirection(IIsmSpiralTieRebar Original) {
            mOriginal = Original;
        }
 
        public double Value
        {

get{
   // HasValue and Value each read the property afresh, so a change made directly on the wrapped
   // rebar shows up here at once.
   if (((IIsmPerpendicularRebar)mOriginal).StartHookDirection.HasValue)
   return ((IIsmPerpendicularRebar)mOriginal).StartHookDirection.Value;
else
   throw new System.Exception("Doesn't have value");
}
// Any double is passed through, because this setter does no range check.
set{((IIsmPerpendicularRebar)mOriginal).StartHookDirection = value;
}
}
 
        public bool HasValue
        {
            get
            {
                return ((IIsmPerpendicularRebar)mOriginal).StartHookDirection.HasValue;
            }
        }

        public void Clear()
        {
            ((IIsmPerpendicularRebar)mOriginal).StartHookDirection = null;
        }
    }
}
