using Bentley.ECObjects.Instance;
using System.Collections.Generic;

namespace Bentley.EC.AbstractUI
    {
    /// <summary>
    /// The basic interface implemented by the Selection (and SubSelection 
    /// objects of a Controller. Specific controls will extend the 
    /// interface to support control specific selection methods
    /// </summary>
    public interface IAUISelectionControl
        {
        /// <summary>
        /// Gets the collection of AUIDisplayItems that are currently selected in 
        /// the selection control
        /// </summary>
        IEnumerable<AUIDisplayItem> SelectedDisplayItems { get; }

        /// <summary>
        /// Gets a count of the selected display items
        /// </summary>
        int SelectedDisplayItemsCount { get; }

        /// <summary>
        /// Selects the set of IECInstances in the control
        /// </summary>
        void SelectIECInstances (IEnumerable<IECInstance> instances);
        }
    }
