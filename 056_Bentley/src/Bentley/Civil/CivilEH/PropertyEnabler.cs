/*
 * Registers a presentation filter with the property manager once, and forwards every
 * property-filter query unchanged to PropertyEnablerHelper.FilterProperty.
 */
using System;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.UI;
using Bentley.Properties;

namespace Bentley.Civil.CivilEH
    {
    [InstanceOnLoad]
    internal class PropertyEnabler : IECPresentationFilter
        {
        #region Singleton pattern
        public PropertyEnabler()
            {
            // Only the first instance constructed is added to PropertyFilters and stored; later
            // constructions give objects that are neither registered nor kept.
            if (null == s_instance)
                {
                PropertyManager.Instance.PropertyFilters.Add(this);
                s_instance = this;
                }
            }

        static PropertyEnabler s_instance = null;
        public virtual Bentley.ECObjects.UI.PresentationFilterReturnValue FilterProperty(String requestor, String controlType, String propertyEnabler, String category, String stateFileName, IECPropertyValue propertyValue, ECInstanceListSet instanceListSet)
            {
            return PropertyEnablerHelper.FilterProperty(requestor, controlType, propertyEnabler, category, stateFileName, propertyValue, instanceListSet);
            }

        public static PropertyEnabler Instance { get { if(s_instance == null) { s_instance = new PropertyEnabler(); } return s_instance; } }
        #endregion
        }
    }
