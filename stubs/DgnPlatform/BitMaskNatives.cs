// Stands in for the CAD platform's native core: native functions and enums that Bentley.DgnPlatformNET (088) calls (signatures
// from its call sites): plain results (default value, no effect), except the settings of materials' procedures and
// formatters, which are kept in the native object's property bag (Bentley.DgnPlatform.Store.NativeBag) so that what is set is read back.
#pragma warning disable 0108, 0114
public unsafe partial class DgnPlatformNativeModule
    {
    public static int ConfigureLightSetupFromLegacySettings (global::Bentley.DgnPlatform.LightManager* a0, global::Bentley.DgnPlatform.LightSetup* a1, global::Bentley.DgnPlatform.DgnModel* a2) { return default; }
    public static void GetLightSetupsInModelRef (global::Bentley.DgnPlatform.LightManager* a0, global::Bentley.DgnPlatform.LightSetupCollection* a1, global::Bentley.DgnPlatform.DgnModelRef* a2) { }
    public static void ivg (global::Bentley.DgnPlatform.LxoOcclusionProcedure* a0, double a1, double a2, double a3) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "ivh", new global::Bentley.RgbFactor { red = a1, green = a2, blue = a3 }); }
    public static void ivi (global::Bentley.DgnPlatform.LxoOcclusionProcedure* a0, double a1, double a2, double a3) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "ivj", new global::Bentley.RgbFactor { red = a1, green = a2, blue = a3 }); }
    public static void iwk (global::Bentley.DgnPlatform.LxoAdvancedWoodProcedure* a0, double a1, double a2, double a3) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "iwl", new global::Bentley.RgbFactor { red = a1, green = a2, blue = a3 }); }
    public static void iwm (global::Bentley.DgnPlatform.LxoAdvancedWoodProcedure* a0, double a1, double a2, double a3) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "iwn", new global::Bentley.RgbFactor { red = a1, green = a2, blue = a3 }); }
    public static void iwo (global::Bentley.DgnPlatform.LxoWavesProcedure* a0, double a1, double a2, double a3) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "iwp", new global::Bentley.RgbFactor { red = a1, green = a2, blue = a3 }); }
    public static void iwq (global::Bentley.DgnPlatform.LxoWavesProcedure* a0, double a1, double a2, double a3) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "iwr", new global::Bentley.RgbFactor { red = a1, green = a2, blue = a3 }); }
    public static void iws (global::Bentley.DgnPlatform.LxoWaterProcedure* a0, double a1, double a2, double a3) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "iwt", new global::Bentley.RgbFactor { red = a1, green = a2, blue = a3 }); }
    public static void ixi (global::Bentley.DgnPlatform.LxoTurfProcedure* a0, double a1, double a2, double a3) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "ixj", new global::Bentley.RgbFactor { red = a1, green = a2, blue = a3 }); }
    public static void ixk (global::Bentley.DgnPlatform.LxoTurfProcedure* a0, double a1, double a2, double a3) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "ixl", new global::Bentley.RgbFactor { red = a1, green = a2, blue = a3 }); }
    public static void ixo (global::Bentley.DgnPlatform.LxoStoneProcedure* a0, double a1, double a2, double a3) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "ixp", new global::Bentley.RgbFactor { red = a1, green = a2, blue = a3 }); }
    public static void ixq (global::Bentley.DgnPlatform.LxoStoneProcedure* a0, double a1, double a2, double a3) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "ixr", new global::Bentley.RgbFactor { red = a1, green = a2, blue = a3 }); }
    public static void iya (global::Bentley.DgnPlatform.LxoSandProcedure* a0, double a1, double a2, double a3) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "iyb", new global::Bentley.RgbFactor { red = a1, green = a2, blue = a3 }); }
    public static void iyc (global::Bentley.DgnPlatform.LxoSandProcedure* a0, double a1, double a2, double a3) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "iyd", new global::Bentley.RgbFactor { red = a1, green = a2, blue = a3 }); }
    public static void iyg (global::Bentley.DgnPlatform.LxoMarbleProcedure* a0, double a1, double a2, double a3) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "iyh", new global::Bentley.RgbFactor { red = a1, green = a2, blue = a3 }); }
    public static void iyi (global::Bentley.DgnPlatform.LxoMarbleProcedure* a0, double a1, double a2, double a3) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "iyj", new global::Bentley.RgbFactor { red = a1, green = a2, blue = a3 }); }
    public static int SaveSetupToModel (global::Bentley.DgnPlatform.LightManager* a0, global::Bentley.DgnPlatform.LightSetup* a1, bool a2, global::Bentley.DgnPlatform.DgnModel* a3) { return default; }
    public static void SetActiveLightSetupForModel (global::Bentley.DgnPlatform.LightManager* a0, global::Bentley.DgnPlatform.LightSetup* a1, global::Bentley.DgnPlatform.DgnModel* a2) { }
    }
namespace Bentley.DgnPlatform
    {
    unsafe partial struct BitMask
        {
        public void And (global::Bentley.DgnPlatform.BitMask* a0) { }
        public bool AnyBitSet () { return default; }
        public int Clear (uint a0) { return default; }
        public void ClearAll () { }
        public static global::Bentley.DgnPlatform.BitMask* Clone (global::Bentley.DgnPlatform.BitMask* a0) { return default; }
        public static global::Bentley.DgnPlatform.BitMask* Create (bool a0) { return default; }
        public int EnsureCapacity (uint a0) { return default; }
        public void Free () { }
        public uint GetCapacity () { return default; }
        public bool GetDefaultBitValue () { return default; }
        public uint GetNumberBitsSet () { return default; }
        public int Invert (uint a0) { return default; }
        public void InvertAll () { }
        public bool IsEqual (global::Bentley.DgnPlatform.BitMask* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<bool>(a0, "IsEqual"); }
        public void LogicalOperation (global::Bentley.DgnPlatform.BitMask* a0, global::Bentley.DgnPlatform.BitMaskOperation a1) { }
        public void NAnd (global::Bentley.DgnPlatform.BitMask* a0) { }
        public void NOr (global::Bentley.DgnPlatform.BitMask* a0) { }
        public void Or (global::Bentley.DgnPlatform.BitMask* a0) { }
        public int Set (uint a0) { return default; }
        public void SetAll () { }
        public void SetBit (uint a0, bool a1) { }
        public void SetCapacity (uint a0) { }
        public void SetDefaultBitValue (bool a0) { }
        public int SetFromBitmask (global::Bentley.DgnPlatform.BitMask a0) { return default; }
        public bool Test (global::Bentley.DgnPlatform.BitMask a0) { return default; }
        public bool Test (uint a0) { return default; }
        public void XOr (global::Bentley.DgnPlatform.BitMask* a0) { }
        }
    }
namespace Bentley.DgnPlatform
    {
    unsafe partial struct CustomProperty
        {
        public bool _CompareTo (global::Bentley.DgnPlatform.CustomProperty* a0) { return default; }
        public bool _DecrementPriority () { return default; }
        public char* _GetInternalName () { return default; }
        public char* _GetName () { return default; }
        public int _GetPriority () { return default; }
        public int _GetType () { return default; }
        public uint _GetTypeId () { return default; }
        public bool _IncrementPriority () { return default; }
        public bool _IsArray () { return default; }
        public void _SetCustomType (global::Bentley.DgnPlatform.CustomPropertyType* a0) { }
        public void _SetIsArray (bool a0) { }
        public void _SetPriority (int a0) { }
        public void _SetType (global::Bentley.DgnPlatform.CustomProperty.Type a0) { }
        public void _SetTypeId (uint a0) { }
        public bool _SupportsCustomType () { return default; }
        public bool _SupportsUnits () { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    unsafe partial struct EachPropertyBaseArg
        {
        public int GetPropertyFlags () { return default; }
        }
    }
