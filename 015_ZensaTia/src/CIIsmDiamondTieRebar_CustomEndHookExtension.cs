/*
 * Gives read-write INullableDouble access to the CustomEndHookExtension of a wrapped
 * IIsmDiamondTieRebar, sending every get, set and Clear straight to that property.
 */
using System;
using WellaNor;

namespace ZensaTia
{
internal class CIIsmDiamondTieRebar_CustomEndHookExtension : INullableDouble
{
private Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar mOriginal;

public CIIsmDiamondTieRebar_CustomEndHookExtension(Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar Original)
{
mOriginal = Original;
}

public double Value
{
get
{
System.Nullable<double> value = this.mOriginal.CustomEndHookExtension;
if(value.HasValue)
{
return this.mOriginal.CustomEndHookExtension.Value;
}
throw new Exception("Doesn't have value");
}
set
{
this.mOriginal.CustomEndHookExtension = value;
}
}

public bool HasValue
{
get
{
return this.mOriginal.CustomEndHookExtension.HasValue;
}
}

public void Clear()
{
// Assigns null rather than zero, so the extension reads as unset instead of zero-length.
this.mOriginal.CustomEndHookExtension = null;
}
}

}
