using System.Collections.Generic;
using Bentley.Collections;

namespace Bentley.EC.Presentation
{
    /// <summary>
    /// Specifies options that affect the nodes returned by GetRoot and GetChildren.
    /// </summary>
    public static class PresentationOptions
    {
        /// <summary>
        /// Returns whether non-container nodes should be displayed.
        /// </summary>
        public static bool ShowNonContainerNodes(IExtendedParameters extendedParameters)
        {
            // Only the presence of the key matters; its stored value is ignored. Null parameters
            // read as false.
            return extendedParameters != null && extendedParameters.ContainsKey(PresentationConstants.CONTEXT_NAVSERVICE_SHOW_NONCONTAINER_NODES);
        }

        /// <summary>
        /// Sets whether non-container nodes should be displayed and returns the old setting.
        /// </summary>
        /// <returns>Old setting</returns>
        public static bool SetShowNonContainerNodes(IExtendedParameters extendedParameters,
                                                       bool value)
        {
            // Returning early when nothing changes avoids adding a key that is already there, or
            // removing one that is absent.
            bool oldSetting = ShowNonContainerNodes(extendedParameters);
            if (value == oldSetting)
                return oldSetting;

            // extendedParameters must not be null when switching the option on, because Add is
            // called on it directly.
            if (value)
                extendedParameters.Add(PresentationConstants.CONTEXT_NAVSERVICE_SHOW_NONCONTAINER_NODES, true);
            else
                extendedParameters.Remove(PresentationConstants.CONTEXT_NAVSERVICE_SHOW_NONCONTAINER_NODES);
            return oldSetting;
        }
    }
}
