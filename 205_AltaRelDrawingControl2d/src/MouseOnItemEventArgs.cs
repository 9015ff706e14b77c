using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace AltaRel.DrawingControl2d
{
    /// <summary>
    /// None: nothing found. Single: SingleItem is set. Multi: only the layer subsets are set.
    /// </summary>
    public enum MouseItemResult
    {
        None,
        Single,
        Multi
    };

    /// <summary>Event args when an item is found by the mouse, see also MouseOnItemEventArgs MouseOnItemEventHandler</summary>
    public class MouseItemEventArgs : EventArgs
    {
        private ItemFoundAtPoint m_itemSingle;
        private List<ItemInLayerSubSet> m_listLayerItems;

        /// <summary>Initialise a non-item selection event</summary>
        internal MouseItemEventArgs()
        {
            m_itemSingle = null;
            m_listLayerItems = null;
        }

        /// <summary>Initialise a mouse-item selection event to a single item detect</summary>
        internal MouseItemEventArgs(ItemFoundAtPoint item)
        {
            if (item != null && item.FoundItem)
            {
                m_itemSingle = item;
                // A single item is also wrapped in a one-layer subset, so GetLayerItems works in
                // both cases.
                m_listLayerItems = new List<ItemInLayerSubSet>();
                ItemInLayerSubSet layerInfo = new ItemInLayerSubSet();
                layerInfo.Init(item.Layer, 1);
                layerInfo.AddItem(item.Item);
                m_listLayerItems.Add(layerInfo);
            }
            else
            {
                m_itemSingle = null;
                m_listLayerItems = null;
            }
        }

        /// <summary>Initialise a mouse-item selection event to a multi-item select event</summary>
        internal MouseItemEventArgs(List<ItemInLayerSubSet> listItems)
        {
            // Changes the caller's list: subsets with no items are removed from it.
            bool suppress = false;
            List<ItemInLayerSubSet> empty = new List<ItemInLayerSubSet>();
            if (listItems != null)
            {
                foreach (ItemInLayerSubSet subSet in listItems)
                {
                    if (subSet.Items.Count != 0)
                    {
                        // Each non-empty subset overwrites the single item, so the last non-empty
                        // subset decides. For example, subsets with 3 items then 1 item give
                        // Single, but 1 then 3 give Multi.
                        if (!suppress && subSet.Items.Count == 1)
                        {    // if only one item found
                            m_itemSingle = new ItemFoundAtPoint();
                            m_itemSingle.SetItemFound(subSet.Items[0], subSet.Layer);
                        }
                        else
                        {
                            m_itemSingle = null;
                        }
                        suppress = false;
                    }
                    else
                    {
                        empty.Add(subSet);
                    }
                }
                foreach (ItemInLayerSubSet subSet in empty)
                {
                    listItems.Remove(subSet);
                }
            }
            if (suppress)
            {
                m_itemSingle = null;
                m_listLayerItems = null;
            }
            else
            {
                // A list with no non-empty subsets is kept as an empty list, so Result is Multi
                // and not None. Only a null list gives None.
                m_listLayerItems = listItems;
            }
        }

        /// <summary>If Result is Single, the item that was found</summary>
        public ItemFoundAtPoint SingleItem
        {
            get { return m_itemSingle; }
        }

        /// <summary>Find the subset of items for the chosen layer</summary>
        public ItemInLayerSubSet GetLayerItems(Layer layer)
        {
            ItemInLayerSubSet found = null;
            if (m_listLayerItems != null)
            {
                foreach (ItemInLayerSubSet subSet in m_listLayerItems)
                {
                    // Layers are matched by reference. Returns null when that layer found nothing.
                    if (ReferenceEquals(subSet.Layer, layer))
                    {
                        found = subSet;
                        break;
                    }
                }
            }
            return found;
        }

        /// <summary>Find the subset of items for the layer with the given name</summary>
        public ItemInLayerSubSet GetLayerItems(string layerName)
        {
            ItemInLayerSubSet found = null;
            if (m_listLayerItems != null)
            {
                foreach (ItemInLayerSubSet subSet in m_listLayerItems)
                {
                    // Returns the first subset whose layer has this name.
                    if (subSet.Layer.Name == layerName)
                    {
                        found = subSet;
                        break;
                    }
                }
            }
            return found;
        }

        /// <summary>Selection state: multi-select is processed sperately</summary>
        public MouseItemResult Result
        {
            get
            {
                // Single takes priority even though the layer list is also set.
                return m_itemSingle == null ? m_listLayerItems == null ? 
                    MouseItemResult.None : MouseItemResult.Multi : MouseItemResult.Single;
            }
        }
    };

    /// <summary>Mouse event args (screen point and keypresses) while hovering over an item, see also class MouseOnItemEventArgs </summary>
    public class MouseOnItemEventArgs : MouseItemEventArgs
    {
        private Keys m_keys;
        private Point m_point;

        /// <summary>Initialise to to no-item selection event</summary>
        public MouseOnItemEventArgs(Point point, Keys keys)
        {
            // No item is given, so Result is None.
            m_keys = keys;
            m_point = point;
        }

        /// <summary>Initialise to a single-item selection event</summary>
        public MouseOnItemEventArgs(Point point, Keys keys, ItemFoundAtPoint item)
            :
            base(item)
        {
            m_keys = keys;
            m_point = point;
        }

        /// <summary>Initialise to a multi-item selection event</summary>
        public MouseOnItemEventArgs(Point point, Keys keys, List<ItemInLayerSubSet> listItems)
            :
            base(listItems)
        {
            m_keys = keys;
            m_point = point;
        }

        public Keys Keys
        {
            get { return m_keys; }
        }

        /// <summary>The point where the mouse was last seen</summary>
        public Point ScreenPoint
        {
            get { return m_point; }
        }
    };

    /// <summary>
    /// Event args with additional information for the SetAutoSelection event.
    /// Items where available.
    /// </summary>
    public class AutoSelectionEventArgs : MouseItemEventArgs
    {
        private SelectionChange m_change;

        /// <summary>Inilialise to a no-item selection event</summary>
        public AutoSelectionEventArgs(SelectionChange change)
        {
            // No item is given, so Result is None.
            m_change = change;
        }

        /// <summary>Inilialise to a single-item selection event</summary>
        public AutoSelectionEventArgs(SelectionChange change, ItemFoundAtPoint item)
            :
            base(item)
        {
            m_change = change;
        }

        /// <summary>Inilialise to a multi-item selection event</summary>
        public AutoSelectionEventArgs(SelectionChange change, List<ItemInLayerSubSet> listItems)
            :
            base(listItems)
        {
            m_change = change;
        }

        /// <summary>Default empty selection state</summary>
        public SelectionChange SelectionChange
        {
            get { return m_change; }
        }
    };
}
