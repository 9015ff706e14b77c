/*
 * Exposes the nullable EndHook of a wrapped IIsmCustomPerpendicularRebar as an
 * INullableIsmRebarHook that can be read, set and cleared, with each call acting on the rebar
 * object itself.
 */
using System;
using WellaNor;

namespace ZensaTia
{
internal class CIIsmCustomPerpendicularRebar_EndHook : INullableIsmRebarHook
{
private Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar mOriginal;

public CIIsmCustomPerpendicularRebar_EndHook(Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar Original)
{
mOriginal = Original;
}

public IsmRebarHook Value
{
get
{
System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmRebarHook> value = this.mOriginal.EndHook;
if(value.HasValue)
{
return this.mOriginal.EndHook.Value;
}
throw new Exception("Doesn't have value");
}
set
{
this.mOriginal.EndHook = value;
}
}

public bool HasValue
{
get
{
return this.mOriginal.EndHook.HasValue;
}
}

public void Clear()
{
// Null unsets the hook instead of choosing any IsmRebarHook value.
this.mOriginal.EndHook = null;
}
}

}
