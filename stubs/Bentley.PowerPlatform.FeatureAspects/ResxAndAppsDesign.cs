// Stands in for the host platform's shared string resources (Bentley.PowerPlatform.Resx) and the application design
// feature ids that the ribbon add-in (013) names: the product name of message box titles, and the ids that the feature
// gate is asked about (the gate refuses them all).
namespace Bentley.PowerPlatform
    {
    public static class Resx
        {
        public static string ProductNames_TitleBarName { get { return "CAD host"; } }
        }
    }

namespace Bentley.PowerPlatform
    {
    /// <summary>The application design features that the ribbon asks the feature gate about, by area.</summary>
    public static class AppsDesign
        {
        public enum Workspaces { Segregation_Label, Segregation_TaskPickerButton }

        /// <summary>The gate's id of the feature (the stand-in gate knows none by name: it refuses them all).</summary>
        public static AspectID ToAspectID (this Workspaces feature) { return AspectID.None; }
        }
    }
