/*
 * Presents the nullable AutoBarCount of a wrapped IIsmDiamondTieRebar as a read-only INullableInt,
 * fetched from the rebar on each access.
 */
using System;
using WellaNor;

namespace ZensaTia
{
internal class CIIsmDiamondTieRebar_AutoBarCount : INullableInt
{
private Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar mOriginal;

public CIIsmDiamondTieRebar_AutoBarCount(Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar Original)
{
mOriginal = Original;
}

public int Value
{
get
{
// A null count reaches the throw below; HasValue reports it without throwing.
System.Nullable<int> value = this.mOriginal.AutoBarCount;
if(value.HasValue)
{
return this.mOriginal.AutoBarCount.Value;
}
throw new Exception("Doesn't have value");
}
set
{
throw new Exception("It's readonly");
}
}

public bool HasValue
{
get
{
return this.mOriginal.AutoBarCount.HasValue;
}
}

public void Clear()
{
throw new Exception("It's readonly");
}
}

}
