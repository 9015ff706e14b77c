using System.Collections.Generic;
using Bentley.Collections;
using Bentley.EC.Plugin;
using Bentley.Exceptions;

namespace Bentley.EC.Presentation
    {
    /// <summary>
    /// Class with all the well defined options that the navigation provider understands and will implement
    /// </summary>
    public static class PresentationOptions
        {
        /// <summary>
        /// Checks whether ShowNonContainerNodes Option is set or not
        /// </summary>
        /// <param name="extendedParameters"></param>
        /// <returns></returns>
        public static bool ShowNonContainerNodes (IExtendedParameters extendedParameters)
            {
            // Only the presence of the key matters; the value stored under it is ignored, so a key
            // holding false still counts as set.
            return extendedParameters != null && extendedParameters.ContainsKey (PresentationConstants.CONTEXT_NAVSERVICE_SHOW_NONCONTAINER_NODES);
            }

        /// <summary>
        /// Sets the value of the ShowNonContainerNodes option to the value in the extended parameters
        /// </summary>
        /// <param name="extendedParameters"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool SetShowNonContainerNodes (IExtendedParameters extendedParameters, bool value)
            {
            // Returns the previous setting, not the new one. With a null extendedParameters, a
            // value of false returns early, while a value of true reaches Add and fails.
            bool returnValue = ShowNonContainerNodes (extendedParameters);

            if (value == returnValue)
                return returnValue;

            if (value)
                {
                // Adds the key only when it is absent, because of the early return above, so Add
                // never sees a duplicate key.
                extendedParameters.Add (PresentationConstants.CONTEXT_NAVSERVICE_SHOW_NONCONTAINER_NODES,true);
                }
            else
                {
                extendedParameters.Remove (PresentationConstants.CONTEXT_NAVSERVICE_SHOW_NONCONTAINER_NODES);
                }

            return returnValue;
            }
        }
    }
