/*
 * Presents the nullable AutoLayoutLength of a wrapped IIsmCustomPerpendicularRebar as a read-only
 * INullableDouble; nothing is cached, so each access reads the rebar object again.
 */
using System;
using WellaNor;

namespace ZensaTia
{
internal class CIIsmCustomPerpendicularRebar_AutoLayoutLength : INullableDouble
{
private Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar mOriginal;

public CIIsmCustomPerpendicularRebar_AutoLayoutLength(Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar Original)
{
mOriginal = Original;
}

public double Value
{
get
{
System.Nullable<double> value = this.mOriginal.AutoLayoutLength;
if(value.HasValue)
{
return this.mOriginal.AutoLayoutLength.Value;
}
throw new Exception("Doesn't have value");
}
set
{
// Setting Value and calling Clear both throw, leaving the rebar's AutoLayoutLength untouched.
throw new Exception("It's readonly");
}
}

public bool HasValue
{
get
{
return this.mOriginal.AutoLayoutLength.HasValue;
}
}

public void Clear()
{
throw new Exception("It's readonly");
}
}

}
