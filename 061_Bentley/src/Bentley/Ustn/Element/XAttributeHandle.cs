/*
 * Declares an opaque fixed-size struct with no fields of its own, whose copy and destroy
 * operations are static methods taking pointers, each handing its pointers straight to a native
 * routine.
 */
using Bentley.ECSystem.Repository;
using Bentley.ECObjects.Schema;
using System.Runtime.InteropServices;



namespace Bentley.Ustn.Element
{
/// <summary>
/// The explicit Size reserves fixed storage, so any memory these pointers refer to must be at least
/// this large.
/// </summary>
[System.Runtime.InteropServices.StructLayout(LayoutKind.Sequential, Size = 20)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.MiscellaneousBits(65)]
[Microsoft.VisualC.DebugInfoInPDB()]
internal struct XAttributeHandle
{
[System.Runtime.CompilerServices.SpecialName]
public static unsafe void CopyConstruct(Bentley.Ustn.Element.XAttributeHandle * param0, Bentley.Ustn.Element.XAttributeHandle * param1)
{
Module1.kr(param0, param1);
}

[System.Runtime.CompilerServices.SpecialName]
public static unsafe void Destruct(Bentley.Ustn.Element.XAttributeHandle * param0)
{
Module1.ks(param0);
}
}
}
