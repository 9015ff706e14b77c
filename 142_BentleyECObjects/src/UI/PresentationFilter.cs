using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.UI
    {
    /// <summary>
    /// What a presentation filter decides for one property value in a property pane.
    /// </summary>
    public enum PresentationFilterReturnValue
        {
        /// <summary>The filter has no opinion; the property is shown as it would be without it.</summary>
        NoEffect,
        /// <summary>The property is shown and can be edited.</summary>
        ShowEnabled,
        /// <summary>The property is shown but can't be edited.</summary>
        ShowReadOnly,
        /// <summary>The property is hidden.</summary>
        DontShow,
        }

    /// <summary>
    /// Decides whether and how a property value is shown in a property pane. A DontShow answer from any
    /// filter hides the property; a ShowReadOnly answer makes it read-only.
    /// </summary>
    public interface IECPresentationFilter
        {
        /// <summary>
        /// Filters one property value.
        /// </summary>
        /// <param name="requestor">Identifies what shows the property.</param>
        /// <param name="controlType">The kind of control, e.g. "propertyGrid".</param>
        /// <param name="propertyEnabler">The name of the instance's enabler, or null.</param>
        /// <param name="category">The category the property is shown in.</param>
        /// <param name="stateFileName">Base name of a file the filter may keep its state in, or null.</param>
        /// <param name="propertyValue">The property value to filter.</param>
        /// <param name="instanceListSet">All instances shown.</param>
        PresentationFilterReturnValue FilterProperty (string requestor, string controlType, string propertyEnabler, string category, string stateFileName,
                                                      IECPropertyValue propertyValue, ECInstanceListSet instanceListSet);
        }
    }
