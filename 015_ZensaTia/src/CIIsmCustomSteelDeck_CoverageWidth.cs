/*
 * Presents the nullable CoverageWidth of a wrapped IIsmCustomSteelDeck as a read-only
 * INullableDouble, read afresh from the deck on every access.
 */
using System;
using WellaNor;

namespace ZensaTia
{
internal class CIIsmCustomSteelDeck_CoverageWidth : INullableDouble
{
private Bentley.Structural.Ism.Api_5_0.IIsmCustomSteelDeck mOriginal;

public CIIsmCustomSteelDeck_CoverageWidth(Bentley.Structural.Ism.Api_5_0.IIsmCustomSteelDeck Original)
{
mOriginal = Original;
}

public double Value
{
get
{
System.Nullable<double> value = this.mOriginal.CoverageWidth;
if(value.HasValue)
{
return this.mOriginal.CoverageWidth.Value;
}
throw new Exception("Doesn't have value");
}
set
{
// Writes and Clear both throw, so the deck is never changed through this wrapper.
throw new Exception("It's readonly");
}
}

public bool HasValue
{
get
{
return this.mOriginal.CoverageWidth.HasValue;
}
}

public void Clear()
{
throw new Exception("It's readonly");
}
}

}
