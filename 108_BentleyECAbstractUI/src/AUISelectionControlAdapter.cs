using System;
using System.Linq;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;

namespace Bentley.EC.AbstractUI
    {
    /// <summary>
    /// Simple selection control
    /// </summary>
    public class AUISelectionControlAdapter : IAUISelectionControl
        {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="displayItems">Selected display items</param>
        public AUISelectionControlAdapter (IEnumerable<AUIDisplayItem> displayItems) 
            : this(displayItems, displayItems != null ? displayItems.Count() : 0)
            {
            }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="displayItems">Selected display items, can be null</param>
        /// <param name="itemsCount">Selected display items count</param>
        public AUISelectionControlAdapter (IEnumerable<AUIDisplayItem> displayItems, int itemsCount)
            {
            // The sequence is kept as given without copying; a lazy sequence is enumerated again
            // on each read.
            SelectedDisplayItems = m_displayItems = displayItems;
            // This count is not checked against the items, so the two can disagree when the caller
            // passes a wrong count.
            SelectedDisplayItemsCount = itemsCount;
            }

        private IEnumerable<AUIDisplayItem> m_displayItems;

        /// <summary>
        /// Selects, among the display items the adapter was made with, those that show one of the given instances
        /// (the same object or the same instance id); null selects none.
        /// </summary>
        public void SelectIECInstances (IEnumerable<IECInstance> instances)
            {
            List<IECInstance> wanted = (instances != null) ? instances.Where (i => i != null).ToList () : new List<IECInstance> ();
            List<AUIDisplayItem> selected = (m_displayItems == null) ? new List<AUIDisplayItem> () :
                m_displayItems.Where (item => item != null && item.IECInstance != null &&
                    wanted.Any (i => i == item.IECInstance || (i.InstanceId != null && i.InstanceId == item.IECInstance.InstanceId))).ToList ();
            SelectedDisplayItems = selected;
            SelectedDisplayItemsCount = selected.Count;
            }

        /// <summary>
        /// Gets collection of selected display items, can be null if <see cref="SelectedDisplayItemsCount"/> is equal to 0.
        /// </summary>
        public IEnumerable<AUIDisplayItem> SelectedDisplayItems { get; private set; }

        /// <summary>
        /// Gets selected display items count.
        /// </summary>
        public int SelectedDisplayItemsCount { get; private set; }

        /// <summary>
        /// Returns first selected display item or null
        /// </summary>
        /// <param name="selectionControl">Selection control</param>
        /// <returns>First selected item or null</returns>
        public static AUIDisplayItem GetFirstSelectedDisplayItem (IAUISelectionControl selectionControl)
            {
            AUIDisplayItem firstSelectedItem = null;

            // A null control or a null item sequence both give null instead of throwing.
            if ((selectionControl != null) && (selectionControl.SelectedDisplayItems != null))
                {
                // Only the first element is read, so a lazy sequence is never enumerated in full.
                foreach (AUIDisplayItem item in selectionControl.SelectedDisplayItems)
                    {
                    firstSelectedItem = item;
                    break;
                    }
                }

            return firstSelectedItem;
            }
        }
    }
