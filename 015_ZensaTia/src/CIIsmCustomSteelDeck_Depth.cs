/*
 * Gives read-only INullableDouble access to the nullable Depth of a wrapped IIsmCustomSteelDeck,
 * with no caching between calls.
 */
using System;
using WellaNor;

namespace ZensaTia
{
internal class CIIsmCustomSteelDeck_Depth : INullableDouble
{
private Bentley.Structural.Ism.Api_5_0.IIsmCustomSteelDeck mOriginal;

public CIIsmCustomSteelDeck_Depth(Bentley.Structural.Ism.Api_5_0.IIsmCustomSteelDeck Original)
{
mOriginal = Original;
}

public double Value
{
get
{
// A null depth reaches the throw below; HasValue tests for it without throwing.
System.Nullable<double> value = this.mOriginal.Depth;
if(value.HasValue)
{
return this.mOriginal.Depth.Value;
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
return this.mOriginal.Depth.HasValue;
}
}

public void Clear()
{
throw new Exception("It's readonly");
}
}

}
