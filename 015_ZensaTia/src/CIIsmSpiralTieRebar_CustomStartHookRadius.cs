/*
 * Exposes the CustomStartHookRadius of an IIsmSpiralTieRebar as a nullable double. Every member
 * reads or writes it through the object's IIsmRebar view, so no value is kept in this class.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmSpiralTieRebar_CustomStartHookRadius : WellaNor.INullableDouble
    {
        private IIsmSpiralTieRebar mOriginal; 
 
        public CIIsmSpiralTieRebar_CustomStartHookRadius(IIsmSpiralTieRebar Original) {
            mOriginal = Original;
        }
 
        public double Value
        {

get{
   // An unset radius makes this getter throw a plain System.Exception, so callers test HasValue
   // first.
   if (((IIsmRebar)mOriginal).CustomStartHookRadius.HasValue)
   return ((IIsmRebar)mOriginal).CustomStartHookRadius.Value;
else
   throw new System.Exception("Doesn't have value");
}
set{((IIsmRebar)mOriginal).CustomStartHookRadius = value;
}
}
 
        public bool HasValue
        {
            get
            {
                return ((IIsmRebar)mOriginal).CustomStartHookRadius.HasValue;
            }
        }

        /// <summary>
        /// Assigning null unsets the radius; afterwards HasValue is false and Value throws.
        /// </summary>
        public void Clear()
        {
            ((IIsmRebar)mOriginal).CustomStartHookRadius = null;
        }
    }
}
