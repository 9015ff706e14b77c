/*
 * Gives INullableDouble read-write access to the EndHookDirection of a wrapped
 * IIsmCustomPerpendicularRebar, forwarding each get, set and Clear to that property.
 */
using System;
using WellaNor;

namespace ZensaTia
{
internal class CIIsmCustomPerpendicularRebar_EndHookDirection : INullableDouble
{
private Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar mOriginal;

public CIIsmCustomPerpendicularRebar_EndHookDirection(Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar Original)
{
mOriginal = Original;
}

public double Value
{
get
{
// A null direction leads to the throw below; HasValue reports that case without throwing.
System.Nullable<double> value = this.mOriginal.EndHookDirection;
if(value.HasValue)
{
return this.mOriginal.EndHookDirection.Value;
}
throw new Exception("Doesn't have value");
}
set
{
this.mOriginal.EndHookDirection = value;
}
}

public bool HasValue
{
get
{
return this.mOriginal.EndHookDirection.HasValue;
}
}

public void Clear()
{
this.mOriginal.EndHookDirection = null;
}
}

}
