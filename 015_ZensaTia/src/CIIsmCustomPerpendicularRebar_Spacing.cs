/*
 * Adapts the nullable Spacing of a wrapped IIsmCustomPerpendicularRebar to a writable
 * INullableDouble, passing every read, write and clear straight through with no local state.
 */
using System;
using WellaNor;

namespace ZensaTia
{
internal class CIIsmCustomPerpendicularRebar_Spacing : INullableDouble
{
private Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar mOriginal;

public CIIsmCustomPerpendicularRebar_Spacing(Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar Original)
{
mOriginal = Original;
}

public double Value
{
get
{
System.Nullable<double> value = this.mOriginal.Spacing;
if(value.HasValue)
{
return this.mOriginal.Spacing.Value;
}
throw new Exception("Doesn't have value");
}
set
{
this.mOriginal.Spacing = value;
}
}

public bool HasValue
{
get
{
return this.mOriginal.Spacing.HasValue;
}
}

public void Clear()
{
// Null, not zero, marks the spacing as unset.
this.mOriginal.Spacing = null;
}
}

}
