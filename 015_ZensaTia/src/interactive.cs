/*
 * Declares COM wrapper interfaces for area surface rebar and for a 3D axes orientation. Their
 * GUIDs sit at slots 104 and 87 of the TypeCasting table, and their base lists name every
 * inherited wrapper interface.
 */
using Bentley.Structural.Ism.Api_5_0;

namespace ZensaTia
{
    [System.Runtime.InteropServices.Guid("A75989D4-2306-460A-878D-B63AF9C67DC2")]
    public interface IIsmAreaSurfaceRebar: IIsmSurfaceRebar, IIsmRebar, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        IIsmCurve3D LayoutBoundary {
get;
set;
}
WellaNor.INullableDouble EndAndSideCover {
get; }
WellaNor.INullableBool ConsiderMemberOpenings {
get; }
WellaNor.INullableInt AutoBarCount {
get; }
WellaNor.INullableDouble AutoGroupBarWeight {
get; }
/// <summary>
/// Hides the inherited GetInterface methods so managed code gets the specific area surface rebar
/// library interface. COM clients cannot call it.
/// </summary>
[System.Runtime.InteropServices.ComVisible(false)]
new Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar GetInterface();
bool CopyShadowLayoutBoundary(double rTolerance, double sTolerance, double tTolerance);
WellaNor.INullableInt CalculateBarCount();
WellaNor.INullableDouble CalculateGroupBarWeight();
void ReverseLayoutBoundary();
    }

    [System.Runtime.InteropServices.Guid("8A5E7D1C-6AEE-4EDB-906E-6C10C022B501")]
    public interface IIsmAxesOrientation3D: IIsmGeometric3D, IIsmGeometric
    {
        IIsmPoint3D RAxis {
get; }
IIsmPoint3D SAxis {
get; }
IIsmPoint3D TAxis {
get; }
/// <summary>
/// Same pattern: hidden from COM, and it returns the library's axes orientation interface.
/// </summary>
[System.Runtime.InteropServices.ComVisible(false)]
new Bentley.Structural.Ism.Api_5_0.IIsmAxesOrientation3D GetInterface();
IIsmPoint3D ToLocalVector(IIsmPoint3D globalVector);
IIsmPoint3D ToGlobalVector(IIsmPoint3D localVector);
IIsmAxesOrientation3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
IIsmAxesOrientation3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
/// <summary>
/// Compares axes within vectorTolerance rather than exactly.
/// </summary>
bool Equals(IIsmAxesOrientation3D other, double vectorTolerance);
    }
}
