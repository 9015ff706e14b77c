/*
 * Wraps the nullable Use of an IIsmCustomPerpendicularRebar as a settable, clearable
 * INullableIsmRebarUse, reading and writing the rebar's property on each call.
 */
using System;
using WellaNor;

namespace ZensaTia
{
internal class CIIsmCustomPerpendicularRebar_Use : INullableIsmRebarUse
{
private Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar mOriginal;

public CIIsmCustomPerpendicularRebar_Use(Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar Original)
{
mOriginal = Original;
}

public IsmRebarUse Value
{
get
{
// When Use is null, the getter throws rather than picking a default.
System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmRebarUse> value = this.mOriginal.Use;
if(value.HasValue)
{
return this.mOriginal.Use.Value;
}
throw new Exception("Doesn't have value");
}
set
{
this.mOriginal.Use = value;
}
}

public bool HasValue
{
get
{
return this.mOriginal.Use.HasValue;
}
}

public void Clear()
{
this.mOriginal.Use = null;
}
}

}
