/*
 * Adapts the nullable AutoGroupBarWeight of a wrapped IIsmDiamondTieRebar to a read-only
 * INullableDouble that holds nothing but the rebar reference.
 */
using System;
using WellaNor;

namespace ZensaTia
{
internal class CIIsmDiamondTieRebar_AutoGroupBarWeight : INullableDouble
{
private Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar mOriginal;

public CIIsmDiamondTieRebar_AutoGroupBarWeight(Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar Original)
{
mOriginal = Original;
}

public double Value
{
get
{
// A null weight sends control to the throw, so test HasValue before reading Value.
System.Nullable<double> value = this.mOriginal.AutoGroupBarWeight;
if(value.HasValue)
{
return this.mOriginal.AutoGroupBarWeight.Value;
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
return this.mOriginal.AutoGroupBarWeight.HasValue;
}
}

public void Clear()
{
throw new Exception("It's readonly");
}
}

}
