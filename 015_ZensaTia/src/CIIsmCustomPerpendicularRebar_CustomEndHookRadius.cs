/*
 * Adapts the nullable CustomEndHookRadius of a wrapped IIsmCustomPerpendicularRebar to
 * INullableDouble, forwarding reads, writes and clearing to the rebar with nothing stored locally.
 */
using System;
using WellaNor;

namespace ZensaTia
{
internal class CIIsmCustomPerpendicularRebar_CustomEndHookRadius : INullableDouble
{
private Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar mOriginal;

public CIIsmCustomPerpendicularRebar_CustomEndHookRadius(Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar Original)
{
mOriginal = Original;
}

public double Value
{
get
{
// An unset radius ends in the throw below, so test HasValue first.
System.Nullable<double> value = this.mOriginal.CustomEndHookRadius;
if(value.HasValue)
{
return this.mOriginal.CustomEndHookRadius.Value;
}
throw new Exception("Doesn't have value");
}
set
{
this.mOriginal.CustomEndHookRadius = value;
}
}

public bool HasValue
{
get
{
return this.mOriginal.CustomEndHookRadius.HasValue;
}
}

public void Clear()
{
this.mOriginal.CustomEndHookRadius = null;
}
}

}
