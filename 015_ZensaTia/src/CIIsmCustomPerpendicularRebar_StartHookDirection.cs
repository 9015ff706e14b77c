/*
 * Maps the nullable StartHookDirection of a wrapped IIsmCustomPerpendicularRebar onto
 * INullableDouble, with reads, writes and clearing all forwarded to that property.
 */
using System;
using WellaNor;

namespace ZensaTia
{
internal class CIIsmCustomPerpendicularRebar_StartHookDirection : INullableDouble
{
private Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar mOriginal;

public CIIsmCustomPerpendicularRebar_StartHookDirection(Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar Original)
{
mOriginal = Original;
}

public double Value
{
get
{
System.Nullable<double> value = this.mOriginal.StartHookDirection;
if(value.HasValue)
{
return this.mOriginal.StartHookDirection.Value;
}
throw new Exception("Doesn't have value");
}
set
{
this.mOriginal.StartHookDirection = value;
}
}

public bool HasValue
{
get
{
return this.mOriginal.StartHookDirection.HasValue;
}
}

/// <summary>
/// Clearing assigns null instead of zero, so an unset direction stays distinct from a zero
/// direction.
/// </summary>
public void Clear()
{
this.mOriginal.StartHookDirection = null;
}
}

}
