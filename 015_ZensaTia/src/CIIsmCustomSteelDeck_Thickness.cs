/*
 * Maps the nullable Thickness of a wrapped IIsmCustomSteelDeck onto a read-write INullableDouble,
 * forwarding every operation with no local state.
 */
using System;
using WellaNor;

namespace ZensaTia
{
internal class CIIsmCustomSteelDeck_Thickness : INullableDouble
{
private Bentley.Structural.Ism.Api_5_0.IIsmCustomSteelDeck mOriginal;

public CIIsmCustomSteelDeck_Thickness(Bentley.Structural.Ism.Api_5_0.IIsmCustomSteelDeck Original)
{
mOriginal = Original;
}

public double Value
{
get
{
// Value throws when the thickness is null, so check HasValue first.
System.Nullable<double> value = this.mOriginal.Thickness;
if(value.HasValue)
{
return this.mOriginal.Thickness.Value;
}
throw new Exception("Doesn't have value");
}
set
{
this.mOriginal.Thickness = value;
}
}

public bool HasValue
{
get
{
return this.mOriginal.Thickness.HasValue;
}
}

public void Clear()
{
this.mOriginal.Thickness = null;
}
}

}
