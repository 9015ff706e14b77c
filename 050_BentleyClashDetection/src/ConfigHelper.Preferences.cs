using System;

namespace Bentley.ClashDetection
{
    public sealed partial class ConfigHelper
    {
        /// <summary>
        /// Keeps the user's switches of the interference manager (154) for the rest of the session when its dialog closes:
        /// whether element sets are visualized and transitions animated, as the session's configuration variables
        /// CLASHDETECTION_VISUALIZE_SETS and CLASHDETECTION_ANIMATE_TRANSITIONS.
        /// </summary>
        public static void SavePreferences()
        {
            Environment.SetEnvironmentVariable("CLASHDETECTION_VISUALIZE_SETS", VisualizeSets ? "1" : "0");
            Environment.SetEnvironmentVariable("CLASHDETECTION_ANIMATE_TRANSITIONS", AnimateTransitions ? "1" : "0");
        }
    }
}
