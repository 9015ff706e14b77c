// The constructors of the materials' procedure wrappers: each wraps its native procedure (LxoProcedure's peer and container).
namespace Bentley.DgnPlatformNET
    {
    public partial class LxoAdvancedWoodProcedure { internal unsafe LxoAdvancedWoodProcedure (Bentley.DgnPlatform.LxoProcedure* peer, object container) : base (peer, container) { } }
    public partial class LxoBWNoiseProcedure { internal unsafe LxoBWNoiseProcedure (Bentley.DgnPlatform.LxoProcedure* peer, object container) : base (peer, container) { } }
    public partial class LxoBoardsProcedure { internal unsafe LxoBoardsProcedure (Bentley.DgnPlatform.LxoProcedure* peer, object container) : base (peer, container) { } }
    public partial class LxoBrickProcedure { internal unsafe LxoBrickProcedure (Bentley.DgnPlatform.LxoProcedure* peer, object container) : base (peer, container) { } }
    public partial class LxoCellularProcedure { internal unsafe LxoCellularProcedure (Bentley.DgnPlatform.LxoProcedure* peer, object container) : base (peer, container) { } }
    public partial class LxoChecker3dProcedure { internal unsafe LxoChecker3dProcedure (Bentley.DgnPlatform.LxoProcedure* peer, object container) : base (peer, container) { } }
    public partial class LxoCheckerProcedure { internal unsafe LxoCheckerProcedure (Bentley.DgnPlatform.LxoProcedure* peer, object container) : base (peer, container) { } }
    public partial class LxoCloudsProcedure { internal unsafe LxoCloudsProcedure (Bentley.DgnPlatform.LxoProcedure* peer, object container) : base (peer, container) { } }
    public partial class LxoColorNoiseProcedure { internal unsafe LxoColorNoiseProcedure (Bentley.DgnPlatform.LxoProcedure* peer, object container) : base (peer, container) { } }
    public partial class LxoConstantProcedure { internal unsafe LxoConstantProcedure (Bentley.DgnPlatform.LxoProcedure* peer, object container) : base (peer, container) { } }
    public partial class LxoDotProcedure { internal unsafe LxoDotProcedure (Bentley.DgnPlatform.LxoProcedure* peer, object container) : base (peer, container) { } }
    public partial class LxoFlameProcedure { internal unsafe LxoFlameProcedure (Bentley.DgnPlatform.LxoProcedure* peer, object container) : base (peer, container) { } }
    public partial class LxoFogProcedure { internal unsafe LxoFogProcedure (Bentley.DgnPlatform.LxoProcedure* peer, object container) : base (peer, container) { } }
    public partial class LxoGradientProcedure { internal unsafe LxoGradientProcedure (Bentley.DgnPlatform.LxoProcedure* peer, object container) : base (peer, container) { } }
    public partial class LxoGridProcedure { internal unsafe LxoGridProcedure (Bentley.DgnPlatform.LxoProcedure* peer, object container) : base (peer, container) { } }
    public partial class LxoMarbleProcedure { internal unsafe LxoMarbleProcedure (Bentley.DgnPlatform.LxoProcedure* peer, object container) : base (peer, container) { } }
    public partial class LxoNoiseProcedure { internal unsafe LxoNoiseProcedure (Bentley.DgnPlatform.LxoProcedure* peer, object container) : base (peer, container) { } }
    public partial class LxoOcclusionProcedure { internal unsafe LxoOcclusionProcedure (Bentley.DgnPlatform.LxoProcedure* peer, object container) : base (peer, container) { } }
    public partial class LxoRGBColorCubeProcedure { internal unsafe LxoRGBColorCubeProcedure (Bentley.DgnPlatform.LxoProcedure* peer, object container) : base (peer, container) { } }
    public partial class LxoRipplesProcedure { internal unsafe LxoRipplesProcedure (Bentley.DgnPlatform.LxoProcedure* peer, object container) : base (peer, container) { } }
    public partial class LxoSandProcedure { internal unsafe LxoSandProcedure (Bentley.DgnPlatform.LxoProcedure* peer, object container) : base (peer, container) { } }
    public partial class LxoStoneProcedure { internal unsafe LxoStoneProcedure (Bentley.DgnPlatform.LxoProcedure* peer, object container) : base (peer, container) { } }
    public partial class LxoTurbulenceProcedure { internal unsafe LxoTurbulenceProcedure (Bentley.DgnPlatform.LxoProcedure* peer, object container) : base (peer, container) { } }
    public partial class LxoTurfProcedure { internal unsafe LxoTurfProcedure (Bentley.DgnPlatform.LxoProcedure* peer, object container) : base (peer, container) { } }
    public partial class LxoWaterProcedure { internal unsafe LxoWaterProcedure (Bentley.DgnPlatform.LxoProcedure* peer, object container) : base (peer, container) { } }
    public partial class LxoWavesProcedure { internal unsafe LxoWavesProcedure (Bentley.DgnPlatform.LxoProcedure* peer, object container) : base (peer, container) { } }
    public partial class LxoWeaveProcedure { internal unsafe LxoWeaveProcedure (Bentley.DgnPlatform.LxoProcedure* peer, object container) : base (peer, container) { } }
    public partial class LxoWoodProcedure { internal unsafe LxoWoodProcedure (Bentley.DgnPlatform.LxoProcedure* peer, object container) : base (peer, container) { } }
    }
