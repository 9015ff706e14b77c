/// <summary>
/// Module-level functions of the assembly: the native ones come from the native geometry core.
/// </summary>
internal partial class Module1 : NativeModule
    {
    /// <summary>A managed curve around a native copy of the source curve.</summary>
    internal static unsafe Bentley.GeometryNET.Common.IPrimitiveCurve CloneCurve (Bentley.ICurvePrimitive* source)
        {
        return Bentley.GeometryNET.CurvePrimitive.CreateStrongTypeFromNativeICurvePrimitive (source, Bentley.GeometryNET.CreateAction.Clone) as Bentley.GeometryNET.Common.IPrimitiveCurve;
        }
    }
