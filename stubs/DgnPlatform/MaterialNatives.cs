// Stands in for the CAD platform's native core: the native functions behind 088's material settings and map layers.
// A colour or point that is set is kept in the native object's property bag
// (Bentley.DgnPlatform.Store.NativeBag) and read back by the getters; the texture, rendering and procedure work of materials is not done here.
using Bentley.DgnPlatform.Store;

public unsafe partial class DgnPlatformNativeModule
    {
    static void SetTriple (void* native, string key, double a, double b, double c) { NativeBag.Set (native, key, new double[] { a, b, c }); }
    static double[] Triple (void* native, string key) { return NativeBag.Get<double[]> (native, key) ?? new double[3]; }
    /// <summary>The colour set under that name (black when unset).</summary>
    public static global::Bentley.RgbFactor TripleColor (void* native, string key) { double[] t = Triple (native, key); return new global::Bentley.RgbFactor { red = t[0], green = t[1], blue = t[2] }; }
    /// <summary>The point set under that name, in a native block that the object keeps (zero when unset).</summary>
    public static global::Bentley.DPoint3d* TriplePoint (void* native, string key)
        {
        if (null == native)
            return null;
        System.IntPtr p = NativeBag.Get<System.IntPtr> (native, key + "*");
        if (System.IntPtr.Zero == p)
            NativeBag.Set (native, key + "*", p = System.Runtime.InteropServices.Marshal.AllocHGlobal (sizeof (global::Bentley.DPoint3d)));
        double[] t = Triple (native, key);
        global::Bentley.DPoint3d* d = (global::Bentley.DPoint3d*)p;
        d->x = t[0]; d->y = t[1]; d->z = t[2];
        return d;
        }

    public static void MaterialMapLayerSetAdjustedOffset (global::Bentley.DgnPlatform.MaterialMapLayer* a0, double a1, double a2, double a3) { SetTriple (a0, "AdjustedOffset", a1, a2, a3); }
    public static void MaterialMapLayerSetOffset (global::Bentley.DgnPlatform.MaterialMapLayer* a0, double a1, double a2, double a3) { SetTriple (a0, "Offset", a1, a2, a3); }
    public static void MaterialMapLayerSetOperatorColorValue (global::Bentley.DgnPlatform.MaterialMapLayer* a0, double a1, double a2, double a3) { SetTriple (a0, "OperatorColorValue", a1, a2, a3); }
    public static void MaterialMapLayerSetScale (global::Bentley.DgnPlatform.MaterialMapLayer* a0, double a1, double a2, double a3) { SetTriple (a0, "Scale", a1, a2, a3); }
    public static void SetBaseColor (global::Bentley.DgnPlatform.MaterialSettings* a0, double a1, double a2, double a3) { SetTriple (a0, "BaseColor", a1, a2, a3); }
    public static void SetExitColor (global::Bentley.DgnPlatform.MaterialSettings* a0, double a1, double a2, double a3) { SetTriple (a0, "ExitColor", a1, a2, a3); }
    public static void SetGlowColor (global::Bentley.DgnPlatform.MaterialSettings* a0, double a1, double a2, double a3) { SetTriple (a0, "GlowColor", a1, a2, a3); }
    public static void SetReflectColor (global::Bentley.DgnPlatform.MaterialSettings* a0, double a1, double a2, double a3) { SetTriple (a0, "ReflectColor", a1, a2, a3); }
    public static void SetSpecularColor (global::Bentley.DgnPlatform.MaterialSettings* a0, double a1, double a2, double a3) { SetTriple (a0, "SpecularColor", a1, a2, a3); }
    public static void SetTranslucencyColor (global::Bentley.DgnPlatform.MaterialSettings* a0, double a1, double a2, double a3) { SetTriple (a0, "TranslucencyColor", a1, a2, a3); }
    public static void SetTransmitColor (global::Bentley.DgnPlatform.MaterialSettings* a0, double a1, double a2, double a3) { SetTriple (a0, "TransmitColor", a1, a2, a3); }

    public static bool Equals (global::Bentley.DgnPlatform.MaterialSettings* a0, global::Bentley.DgnPlatform.MaterialSettings* a1) { return NativeBag.Equal (a0, a1); }
    public static bool Equals (global::Bentley.DgnPlatform.MaterialColorMask* a0, global::Bentley.DgnPlatform.MaterialColorMask* a1) { return NativeBag.Equal (a0, a1); }
    public static bool Equals (global::Bentley.DgnPlatform.MaterialAssignment* a0, global::Bentley.DgnPlatform.MaterialAssignment* a1) { return NativeBag.Equal (a0, a1); }
    public static bool Equals (global::Bentley.DgnPlatform.Material* a0, global::Bentley.DgnPlatform.Material* a1, bool testModelRef) { return NativeBag.Equal (a0, a1); }
    /// <summary>The model a material was read from (kept in its bag under "ModelRef").</summary>
    public static global::Bentley.DgnPlatform.DgnModelRef* GetModelRef (global::Bentley.DgnPlatform.Material* a0) { return (global::Bentley.DgnPlatform.DgnModelRef*)NativeBag.Get<System.IntPtr> (a0, "ModelRef"); }
    }
