/*
 * Exposes the nullable DeckKind of a wrapped IIsmCustomSteelDeck as a read-only
 * INullableIsmSteelDeckKind; only HasValue and Value do anything, and Value throws when the kind
 * is null.
 */
using System;
using WellaNor;

namespace ZensaTia
{
internal class CIIsmCustomSteelDeck_DeckKind : INullableIsmSteelDeckKind
{
private Bentley.Structural.Ism.Api_5_0.IIsmCustomSteelDeck mOriginal;

public CIIsmCustomSteelDeck_DeckKind(Bentley.Structural.Ism.Api_5_0.IIsmCustomSteelDeck Original)
{
mOriginal = Original;
}

public IsmSteelDeckKind Value
{
get
{
System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSteelDeckKind> value = this.mOriginal.DeckKind;
if(value.HasValue)
{
return this.mOriginal.DeckKind.Value;
}
throw new Exception("Doesn't have value");
}
set
{
// The setter and Clear refuse writes by throwing.
throw new Exception("It's readonly");
}
}

public bool HasValue
{
get
{
return this.mOriginal.DeckKind.HasValue;
}
}

public void Clear()
{
throw new Exception("It's readonly");
}
}

}
