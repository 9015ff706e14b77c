// Stands in for the CAD host's feature gate, Bentley.PowerPlatform.FeatureAspects. The gate is a licence
// check: this stand-in answers "not allowed" for every feature, always; no start, setting or caller passes it.
namespace Bentley.PowerPlatform
    {
    /// <summary>The features that callers ask the gate about (by name, or by a number cast to this type).</summary>
    public enum AspectID
        {
        None = 0,
        RibbonCustomization,
        QAT,
        RIBBON_ADD_CUSTOMIZE,
        RibbonView_ApplicationToolBoxes,
        RibbonView_Legacy,
        RibbonView_MainTasks,
        RibbonView_MenuCustomization,
        RibbonView_NamedCommands,
        RibbonView_NamedToolBoxes,
        RibbonView_NamedUserCommands,
        RibbonView_Tasks,
        MARKUP_MANAGER_BROWSING,
        SmartAdvisor,
        ClashDetection,
        LevelFilters,
        }

    public static partial class FeatureAspects
        {
        /// <summary>Whether the licence allows the feature: never, here.</summary>
        public static bool IsAllowed (AspectID aspect)
            {
            return false;
            }
        }
    }
