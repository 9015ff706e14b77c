/*
 * Exposes the nullable StartHook of a wrapped IIsmCustomPerpendicularRebar as a read-write
 * INullableIsmRebarHook that keeps no state beyond the rebar reference.
 */
using System;
using WellaNor;

namespace ZensaTia
{
internal class CIIsmCustomPerpendicularRebar_StartHook : INullableIsmRebarHook
{
private Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar mOriginal;

public CIIsmCustomPerpendicularRebar_StartHook(Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar Original)
{
mOriginal = Original;
}

public IsmRebarHook Value
{
get
{
// A null hook ends in the throw below, so callers check HasValue before Value.
System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmRebarHook> value = this.mOriginal.StartHook;
if(value.HasValue)
{
return this.mOriginal.StartHook.Value;
}
throw new Exception("Doesn't have value");
}
set
{
this.mOriginal.StartHook = value;
}
}

public bool HasValue
{
get
{
return this.mOriginal.StartHook.HasValue;
}
}

public void Clear()
{
this.mOriginal.StartHook = null;
}
}

}
