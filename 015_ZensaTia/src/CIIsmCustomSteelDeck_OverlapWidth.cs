/*
 * Adapts the nullable OverlapWidth of a wrapped IIsmCustomSteelDeck to a read-write
 * INullableDouble whose get, set and Clear all act on the deck's property.
 */
using System;
using WellaNor;

namespace ZensaTia
{
internal class CIIsmCustomSteelDeck_OverlapWidth : INullableDouble
{
private Bentley.Structural.Ism.Api_5_0.IIsmCustomSteelDeck mOriginal;

public CIIsmCustomSteelDeck_OverlapWidth(Bentley.Structural.Ism.Api_5_0.IIsmCustomSteelDeck Original)
{
mOriginal = Original;
}

public double Value
{
get
{
System.Nullable<double> value = this.mOriginal.OverlapWidth;
if(value.HasValue)
{
return this.mOriginal.OverlapWidth.Value;
}
throw new Exception("Doesn't have value");
}
set
{
this.mOriginal.OverlapWidth = value;
}
}

public bool HasValue
{
get
{
return this.mOriginal.OverlapWidth.HasValue;
}
}

public void Clear()
{
// Null marks the overlap as unset, unlike zero.
this.mOriginal.OverlapWidth = null;
}
}

}
