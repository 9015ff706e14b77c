/*
 * Gives read-only INullableDouble access to the nullable AutoDetailedLength of a wrapped
 * IIsmDiamondTieRebar; HasValue and Value read the rebar directly each time.
 */
using System;
using WellaNor;

namespace ZensaTia
{
internal class CIIsmDiamondTieRebar_AutoDetailedLength : INullableDouble
{
private Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar mOriginal;

public CIIsmDiamondTieRebar_AutoDetailedLength(Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar Original)
{
mOriginal = Original;
}

public double Value
{
get
{
System.Nullable<double> value = this.mOriginal.AutoDetailedLength;
if(value.HasValue)
{
return this.mOriginal.AutoDetailedLength.Value;
}
throw new Exception("Doesn't have value");
}
set
{
// Writes throw here and in Clear, so the length can only be read through this wrapper.
throw new Exception("It's readonly");
}
}

public bool HasValue
{
get
{
return this.mOriginal.AutoDetailedLength.HasValue;
}
}

public void Clear()
{
throw new Exception("It's readonly");
}
}

}
