/*
 * Exposes the nullable ActualSpacing of a wrapped IIsmDiamondTieRebar as a read-only
 * INullableDouble, reading the tie rebar live on every call.
 */
using System;
using WellaNor;

namespace ZensaTia
{
internal class CIIsmDiamondTieRebar_ActualSpacing : INullableDouble
{
private Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar mOriginal;

public CIIsmDiamondTieRebar_ActualSpacing(Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar Original)
{
mOriginal = Original;
}

public double Value
{
get
{
System.Nullable<double> value = this.mOriginal.ActualSpacing;
if(value.HasValue)
{
return this.mOriginal.ActualSpacing.Value;
}
throw new Exception("Doesn't have value");
}
set
{
// The setter and Clear both throw, so this wrapper never alters the spacing.
throw new Exception("It's readonly");
}
}

public bool HasValue
{
get
{
return this.mOriginal.ActualSpacing.HasValue;
}
}

public void Clear()
{
throw new Exception("It's readonly");
}
}

}
