using Bentley.ECObjects.Instance;
using static Bentley.ECObjects.Instance.ECInstanceDifferences;
using Bentley.ECObjects.Schema;
using System.Collections.Generic;

namespace Bentley.ECObjects.UI
    {
    /// <summary>
    /// An UI filter that is used to exclude properties that are not part of the given difference-list.
    /// </summary>
    public class DifferencesFilter : IECPresentationFilter
        {
        /// <summary>
        /// The list is kept by reference and read on every call, so changes to it after
        /// construction affect later filtering.
        /// </summary>
        private List<DifferenceList> m_differences;

        /// <summary>
        /// Creates a filter for the given list of differences.
        /// </summary>
        /// <param name="differences">The differences whose properties are shown.</param>
        public DifferencesFilter(List<DifferenceList> differences)
            {
            m_differences = differences;
            }

        #region IECPresentationFilter Members

        /// <summary>
        /// Shows/Hides properties in property grid according to a list of differences
        /// </summary>
        /// <param name="requestor">See base class IECPresentationFilter</param>
        /// <param name="controlType">See base class IECPresentationFilter</param>
        /// <param name="propertyEnabler">See base class IECPresentationFilter</param>
        /// <param name="category">See base class IECPresentationFilter</param>
        /// <param name="stateFileName">See base class IECPresentationFilter</param>
        /// <param name="propertyValue">See base class IECPresentationFilter</param>
        /// <param name="instanceListSet">See base class IECPresentationFilter</param>
        public PresentationFilterReturnValue FilterProperty(string requestor, string controlType, string propertyEnabler, string category, string stateFileName, IECPropertyValue propertyValue, ECInstanceListSet instanceListSet)
            {
            // The property's instance must be an IECNamedValueContainer, or this cast throws
            // InvalidCastException.
            IECClass parentClass = ((IECNamedValueContainer)propertyValue.Instance).ClassDefinition;
            string accessString = (string)propertyValue.AccessString;

            // The first DifferenceList whose class matches decides the result. Later entries for
            // the same class are never consulted.
            foreach (DifferenceList diffInstance in this.m_differences)
                {
                // Class definitions are compared by reference, not by name.
                if (diffInstance.ClassDefinition == parentClass)
                    {
                    if (diffInstance.Includes(accessString))
                        {
                        return PresentationFilterReturnValue.ShowEnabled;
                        }
                    else
                        {
                        return PresentationFilterReturnValue.DontShow;
                        }
                    }
                }
            // Properties of classes with no matching entry are hidden, so an empty list hides
            // every property.
            return PresentationFilterReturnValue.DontShow;
            }


        #endregion
        }
    }
