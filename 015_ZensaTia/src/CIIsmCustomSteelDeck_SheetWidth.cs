/*
 * Presents the nullable SheetWidth of a wrapped IIsmCustomSteelDeck as a read-only
 * INullableDouble, looked up on the deck at each access.
 */
using System;
using WellaNor;

namespace ZensaTia
{
internal class CIIsmCustomSteelDeck_SheetWidth : INullableDouble
{
private Bentley.Structural.Ism.Api_5_0.IIsmCustomSteelDeck mOriginal;

public CIIsmCustomSteelDeck_SheetWidth(Bentley.Structural.Ism.Api_5_0.IIsmCustomSteelDeck Original)
{
mOriginal = Original;
}

public double Value
{
get
{
System.Nullable<double> value = this.mOriginal.SheetWidth;
if(value.HasValue)
{
return this.mOriginal.SheetWidth.Value;
}
throw new Exception("Doesn't have value");
}
set
{
// Assigning Value or calling Clear throws, leaving the width untouched.
throw new Exception("It's readonly");
}
}

public bool HasValue
{
get
{
return this.mOriginal.SheetWidth.HasValue;
}
}

public void Clear()
{
throw new Exception("It's readonly");
}
}

}
