/*
 * Presents the nullable AutoGroupBarWeight of a wrapped IIsmCustomPerpendicularRebar through
 * INullableDouble, reading it live on each access and refusing every write.
 */
using System;
using WellaNor;

namespace ZensaTia
{
internal class CIIsmCustomPerpendicularRebar_AutoGroupBarWeight : INullableDouble
{
private Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar mOriginal;

public CIIsmCustomPerpendicularRebar_AutoGroupBarWeight(Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar Original)
{
mOriginal = Original;
}

public double Value
{
get
{
// A null weight falls through to the throw, so callers check HasValue before reading Value.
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
