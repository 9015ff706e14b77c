// Stands in for the CAD platform's native core: native functions and enums that Bentley.DgnPlatformNET (088) calls (signatures
// from its call sites): plain results (default value, no effect).
#pragma warning disable 0108, 0114
public unsafe partial class DgnPlatformNativeModule
    {
    public static int AppendStroke (global::Bentley.DgnPlatform.LsCacheStrokePatternComponent* a0, double a1, double a2, double a3, global::Bentley.DgnPlatform.LsCacheStroke.WidthMode a4, global::Bentley.DgnPlatform.LsCacheStroke.CapMode a5) { return default; }
    public static uint GetElementTemplateNodeHandlerId () { return default; }
    public static int GetSymbolForVertex (global::Bentley.DgnPlatform.LsCachePointComponent* a0, global::Bentley.DgnPlatform.LsCacheSymbolReference.VertexMask a1) { return default; }
    public static void SetJustification (global::Bentley.DgnPlatform.LsCacheSymbolReference* a0, global::Bentley.DgnPlatform.LsCacheSymbolReference.StrokeJustification a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "Justification", a1); }
    public static void SetPhaseMode (global::Bentley.DgnPlatform.LsCacheStrokePatternComponent* a0, global::Bentley.DgnPlatform.LsCacheStrokePatternComponent.PhaseMode a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "PhaseMode", a1); }
    public static void SetRotationMode (global::Bentley.DgnPlatform.LsCacheSymbolReference* a0, global::Bentley.DgnPlatform.LsCacheSymbolReference.RotationMode a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "RotationMode", a1); }
    public static void SetVertexMask (global::Bentley.DgnPlatform.LsCacheSymbolReference* a0, global::Bentley.DgnPlatform.LsCacheSymbolReference.VertexMask a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set(a0, "VertexMask", a1); }
    public static bool TypeAdapterHasChildProperties (global::Bentley.ECN.IECTypeAdapter* a0) { return default; }
    public static bool TypeAdapterRequiresExpressionTypeConversion (global::Bentley.ECN.IECTypeAdapter* a0, global::Bentley.ECN.EvaluationOptions a1) { return default; }
    public static bool TypeAdapterSupportsStandardValues (global::Bentley.ECN.IECTypeAdapter* a0) { return default; }
    }
namespace Bentley.DgnPlatform
    {
    unsafe partial struct DgnFile
        {
        public void SynchOverrides (bool a0) { }
        }
    }
