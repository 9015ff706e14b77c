/*
 * Gives read-write INullableDouble access to the CustomEndHookExtension of a wrapped
 * IIsmCustomPerpendicularRebar, keeping no copy: every get, set and Clear goes straight to that
 * object's property.
 */
using System;
using WellaNor;

namespace ZensaTia
{
internal class CIIsmCustomPerpendicularRebar_CustomEndHookExtension : INullableDouble
{
private Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar mOriginal;

public CIIsmCustomPerpendicularRebar_CustomEndHookExtension(Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar Original)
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
// Stores null rather than zero, which marks the extension as unset.
this.mOriginal.CustomEndHookExtension = null;
}
}

}
