// Stands in for the CAD platform's native core: model-info and level-handle settings that 088's ModelInfo and
// ViewGroup set; what is set is kept in the model info's property bag and read back.
using Bentley.DgnPlatform.Store;

namespace Bentley.DgnPlatform
    {
    public enum IsoPlaneValues { Top = 0, Left = 1, Right = 2, All = 3 }
    }

public unsafe partial class DgnPlatformNativeModule
    {
    public static int EditLevelHandle_SetLevelCode (global::Bentley.DgnPlatform.EditLevelHandle* a0, uint a1, bool a2) { if (null == a0) return ERROR; NativeBag.Set (a0, "LevelCode", a1); return SUCCESS; }
    public static void ModelInfo_SetIsoPlane (global::Bentley.DgnPlatform.ModelInfo* a0, global::Bentley.DgnPlatform.IsoPlaneValues a1) { NativeBag.Set (a0, "IsoPlane", (int)a1); }
    }
