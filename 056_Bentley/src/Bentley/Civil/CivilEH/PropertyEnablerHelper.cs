using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.UI;
using Bentley.Properties;

namespace Bentley.Civil.CivilEH
    {
    public class PropertyEnablerHelper
        {
        /// <summary>
        /// The civil filter has no opinion on any property: each one is shown as it would be without it.
        /// </summary>
        public static PresentationFilterReturnValue FilterProperty (string requestor, string controlType, string propertyEnabler, string category, string stateFileName, IECPropertyValue propertyValue, ECInstanceListSet instanceListSet)
            {
            return PresentationFilterReturnValue.NoEffect;
            }
        }
    }
