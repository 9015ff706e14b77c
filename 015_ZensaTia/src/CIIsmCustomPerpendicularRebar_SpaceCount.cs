/*
 * Presents the nullable SpaceCount of a wrapped IIsmCustomPerpendicularRebar as a read-only
 * INullableInt, with every read going live to the rebar.
 */
using System;
using WellaNor;

namespace ZensaTia
{
internal class CIIsmCustomPerpendicularRebar_SpaceCount : INullableInt
{
private Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar mOriginal;

public CIIsmCustomPerpendicularRebar_SpaceCount(Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar Original)
{
mOriginal = Original;
}

public int Value
{
get
{
System.Nullable<int> value = this.mOriginal.SpaceCount;
if(value.HasValue)
{
return this.mOriginal.SpaceCount.Value;
}
throw new Exception("Doesn't have value");
}
set
{
// This setter and Clear both throw, so the count can only be read through this wrapper.
throw new Exception("It's readonly");
}
}

public bool HasValue
{
get
{
return this.mOriginal.SpaceCount.HasValue;
}
}

public void Clear()
{
throw new Exception("It's readonly");
}
}

}
