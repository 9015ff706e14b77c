/*
 * Presents an IIsmSpiralTieRebar's EndHookDirection as a nullable double, reading and writing it
 * through the object's IIsmPerpendicularRebar view.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmSpiralTieRebar_EndHookDirection : WellaNor.INullableDouble
    {
        private IIsmSpiralTieRebar mOriginal; 
 
        public CIIsmSpiralTieRebar_EndHookDirection(IIsmSpiralTieRebar Original) {
            mOriginal = Original;
        }
 
        public double Value
        {

get{
   // Value throws System.Exception when the direction is unset, so HasValue must be checked first.
   if (((IIsmPerpendicularRebar)mOriginal).EndHookDirection.HasValue)
   return ((IIsmPerpendicularRebar)mOriginal).EndHookDirection.Value;
else
   throw new System.Exception("Doesn't have value");
}
set{((IIsmPerpendicularRebar)mOriginal).EndHookDirection = value;
}
}
 
        public bool HasValue
        {
            get
            {
                return ((IIsmPerpendicularRebar)mOriginal).EndHookDirection.HasValue;
            }
        }

        /// <summary>
        /// Clear sets the direction to null, and a later Value set restores it.
        /// </summary>
        public void Clear()
        {
            ((IIsmPerpendicularRebar)mOriginal).EndHookDirection = null;
        }
    }
}
