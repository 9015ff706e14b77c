/*
 * Wraps the nullable spacing of a spiral tie rebar as an INullableDouble. It is read and written
 * through the rebar's IIsmPerpendicularRebar interface, with no local copy kept.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmSpiralTieRebar_Spacing : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar mOriginal; 
 
        public CIIsmSpiralTieRebar_Spacing(Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar Original) {
            mOriginal = Original;
        }
 
        public double Value
        {

get{
   // When spacing is unset, the getter throws a System.Exception instead of returning zero, so
   // callers check HasValue first. Clear sets the spacing to null on the rebar itself.
   if (((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).Spacing.HasValue)
   return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).Spacing.Value;
else
   throw new System.Exception("Doesn't have value");
}
set{((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).Spacing = value;
}
}
 
        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).Spacing.HasValue;
            }
        }

        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).Spacing = null;
        }
    }
}
