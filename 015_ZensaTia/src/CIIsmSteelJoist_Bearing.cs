/*
 * Exposes the bearing of a steel joist as a read-only nullable IsmSteelJoistBearing for
 * ZensaTia.INullableIsmSteelJoistBearing, reading straight from the wrapped IIsmSteelJoist.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmSteelJoist_Bearing : ZensaTia.INullableIsmSteelJoistBearing
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSteelJoist mOriginal; 
 
        public CIIsmSteelJoist_Bearing(Bentley.Structural.Ism.Api_5_0.IIsmSteelJoist Original) {
            mOriginal = Original;
        }
 
        public global::Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing Value
        {

get{
   // An unset bearing makes the getter throw instead of returning a default enum member, so
   // HasValue is checked first.
   if (mOriginal.Bearing.HasValue)
   return (global::Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing)mOriginal.Bearing.Value;
else
   throw new System.Exception("Doesn't have value");
}
// Writing Value and calling Clear both throw "It's readonly". Through this wrapper the bearing can
// be read but never set or removed.
set{throw new System.Exception("It's readonly");
}
}
 
        public bool HasValue
        {
            get
            {
                return mOriginal.Bearing.HasValue;
            }
        }

        public void Clear()
        {
            throw new System.Exception("It's readonly");
        }
    }
}
