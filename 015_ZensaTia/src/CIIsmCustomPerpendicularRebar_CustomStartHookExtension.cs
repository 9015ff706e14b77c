/*
 * Wraps the CustomStartHookExtension of an IIsmCustomPerpendicularRebar as a settable
 * INullableDouble; the wrapper holds only the rebar reference, so its state is whatever the rebar
 * currently reports.
 */
using System;
using WellaNor;

namespace ZensaTia
{
internal class CIIsmCustomPerpendicularRebar_CustomStartHookExtension : INullableDouble
{
private Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar mOriginal;

public CIIsmCustomPerpendicularRebar_CustomStartHookExtension(Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar Original)
{
mOriginal = Original;
}

public double Value
{
get
{
System.Nullable<double> value = this.mOriginal.CustomStartHookExtension;
if(value.HasValue)
{
return this.mOriginal.CustomStartHookExtension.Value;
}
throw new Exception("Doesn't have value");
}
set
{
// The double converts implicitly to a non-null double? on assignment.
this.mOriginal.CustomStartHookExtension = value;
}
}

public bool HasValue
{
get
{
return this.mOriginal.CustomStartHookExtension.HasValue;
}
}

public void Clear()
{
this.mOriginal.CustomStartHookExtension = null;
}
}

}
