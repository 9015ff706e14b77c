/*
 * Exposes the sheet width of a standard steel deck, read through its IIsmSteelDeck interface, as a
 * read-only INullableDouble.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmStandardSteelDeck_SheetWidth : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmStandardSteelDeck mOriginal; 
 
        public CIIsmStandardSteelDeck_SheetWidth(Bentley.Structural.Ism.Api_5_0.IIsmStandardSteelDeck Original) {
            mOriginal = Original;
        }
 
        public double Value
        {

get{
   // Reading Value with no sheet width set throws a System.Exception, so callers test HasValue
   // first.
   if (((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)mOriginal).SheetWidth.HasValue)
   return ((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)mOriginal).SheetWidth.Value;
else
   throw new System.Exception("Doesn't have value");
}
// Both the setter and Clear throw "It's readonly". The sheet width can be read here, but never
// assigned or cleared.
set{throw new System.Exception("It's readonly");
}
}
 
        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)mOriginal).SheetWidth.HasValue;
            }
        }

        public void Clear()
        {
            throw new System.Exception("It's readonly");
        }
    }
}
