/*
 * Presents an IIsmSpiralTieRebar's Spacing as a nullable double that is read and written through
 * its IIsmPerpendicularRebar view, unlike SpaceCount, which these classes keep read-only.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmSpiralTieRebar_Spacing : WellaNor.INullableDouble
    {
        private IIsmSpiralTieRebar mOriginal; 
 
        public CIIsmSpiralTieRebar_Spacing(IIsmSpiralTieRebar Original) {
            mOriginal = Original;
        }
 
        public double Value
        {

get{
   // With spacing unset, the getter throws System.Exception rather than returning zero.
   if (((IIsmPerpendicularRebar)mOriginal).Spacing.HasValue)
   return ((IIsmPerpendicularRebar)mOriginal).Spacing.Value;
else
   throw new System.Exception("Doesn't have value");
}
set{((IIsmPerpendicularRebar)mOriginal).Spacing = value;
}
}
 
        public bool HasValue
        {
            get
            {
                return ((IIsmPerpendicularRebar)mOriginal).Spacing.HasValue;
            }
        }

        public void Clear()
        {
            ((IIsmPerpendicularRebar)mOriginal).Spacing = null;
        }
    }
}
