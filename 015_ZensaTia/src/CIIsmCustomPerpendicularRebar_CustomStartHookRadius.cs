/*
 * Maps the nullable CustomStartHookRadius of a wrapped IIsmCustomPerpendicularRebar onto
 * INullableDouble with full read-write access, reading and writing the rebar's property directly
 * on each call.
 */
using System;
using WellaNor;

namespace ZensaTia
{
internal class CIIsmCustomPerpendicularRebar_CustomStartHookRadius : INullableDouble
{
private Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar mOriginal;

public CIIsmCustomPerpendicularRebar_CustomStartHookRadius(Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar Original)
{
mOriginal = Original;
}

public double Value
{
get
{
// A null radius makes Value throw rather than return zero.
System.Nullable<double> value = this.mOriginal.CustomStartHookRadius;
if(value.HasValue)
{
return this.mOriginal.CustomStartHookRadius.Value;
}
throw new Exception("Doesn't have value");
}
set
{
this.mOriginal.CustomStartHookRadius = value;
}
}

public bool HasValue
{
get
{
return this.mOriginal.CustomStartHookRadius.HasValue;
}
}

public void Clear()
{
this.mOriginal.CustomStartHookRadius = null;
}
}

}
