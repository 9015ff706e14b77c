using System;
using System.Collections.Generic;

namespace AltaRel.DrawingControl2d
{
    /// <summary>
    /// ItemInLayerSubSet contains a subset of a list of added items 
    /// specified by a GetItemsAtHitPoint operation. 
    /// </summary>
    public class  ItemInLayerSubSet
    {
        /// <summary>
        /// The desc layer, whose ItemInLayer list this object refers to.
        /// </summary>
        private Layer m_layer;
        /// <summary>
        /// Items found at the hit point, in the order they were added.
        /// </summary>
        private List<Object> m_items; // object type

        /// <summary>
        /// Items stays null until Init is called.
        /// </summary>
        public ItemInLayerSubSet()
        {
            m_layer = null;
            m_items = null;
        }

        internal ItemInLayerSubSet(Layer layer, List<Object> items)
        {
            m_layer = layer;
            m_items = items;
        }

        /// <summary>
        /// Gets details about the specific layer whose items we refer to.
        /// </summary>
        public Layer Layer
        {
            get { return m_layer; }
        }

        public List<Object> Items
        {
            get { return m_items; }
        }

        internal void Init(Layer layer, int capacity)
        {
            m_layer = layer;
            m_items = new List<Object>(); // object type
            // A capacity of zero or less keeps the List default.
            if (capacity > 0)
                m_items.Capacity = capacity;
        }

        internal void AddItem(Object newItem)
        {
            // Only consecutive repeats of the same reference are dropped. The same item can still
            // appear again later in the list.
            if (m_items.Count == 0 || m_items[m_items.Count - 1] != newItem)
                m_items.Add(newItem);
        }

        internal void ExtendCapacity(int nAdd)
        {
            // Init must run first, because m_items is otherwise null.
            m_items.Capacity += nAdd;
        }

    }

    /// <summary>
    /// ItemFoundAtPoint serves as the ItemValue of a pick mouse event. It carries 
    /// information about the specific item that was found under the cursor at
    /// that time. Note that unlike m_eventLayer., it may be set to null
    /// if GetItemFound was called and GetItemFound concluded that no item
    /// was found. 
    /// </summary>
    public class  ItemFoundAtPoint
    {
        /// <summary>
        /// How did we get here? 
        /// </summary>
        private MousePointFind m_found;

        /// <summary>
        /// The item that was found. Could be null, when and only when
        /// m_found = NotFound. 
        /// </summary>
        private Object m_item; // object type

        /// <summary>
        /// The layer where the item was hit. This will not be null 
        /// when any item was found, but otherwise it is useful
        /// to know whether the hit set last tested would have
        /// found an item. 
        /// </summary>
        private Layer m_eventLayer;

        /// <summary>
        /// The drawing coordinate point where the mouse event occurs.
        /// Do not use this, however, unless GetHitPoint is called
        /// and FoundWithHitPoint gets returned from that method. The simple
        /// Found method does not fill in a hit point. m_hitPoint is always 
        /// a drawing coordinate.
        /// </summary>
        private System.Drawing.PointF m_hitPoint;
        
        /// <summary>
        /// True iff the item is currently selected in the drawing. 
        /// </summary>
        private FoundItemDrawingState m_selected;
        
        //
        // Ctors
        //
        public ItemFoundAtPoint()
        {
            // m_hitPoint keeps its default until a hit point is supplied.
            m_found = MousePointFind.NotFound;
            m_item = null;
            m_eventLayer = null;
            m_selected = FoundItemDrawingState.Unknown;
        }

        //
        // Public interface
        //
        public void SetItemFound(Object item, FoundItemDrawingState selected, 
            Layer layer, System.Drawing.PointF hitPoint)
        {
            m_found = MousePointFind.FoundWithPoint;
            m_item = item;
            m_eventLayer = layer;
            m_hitPoint = hitPoint;
            m_selected = selected;
        }

        /// <summary>
        /// m_hitPoint is not touched here, so any old value must not be read. FoundWithHitPoint is
        /// false.
        /// </summary>
        public void SetItemFound(Object item, FoundItemDrawingState selected, Layer layer)
        {
            m_found = MousePointFind.Found;
            m_item = item;
            m_eventLayer = layer;
            m_selected = selected;
        }

        public void SetItemFound(Object item, Layer layer)
        {
            m_found = MousePointFind.Found;
            m_item = item;
            m_eventLayer = layer;
            m_selected = FoundItemDrawingState.Unknown;
        }

        public void SetNoItemFound(Layer lastTestedLayer)
        {
            m_found = MousePointFind.NotFound;
            m_item = null;
            // The last tested layer is kept even when nothing was found.
            m_eventLayer = lastTestedLayer;
            m_selected = FoundItemDrawingState.Unknown;
        }

        /// <summary>
        /// Whether the last-requested search for an item at the user
        /// mouse point actually found one. 
        /// </summary>
        public bool FoundItem
        {
            // Both Found and FoundWithPoint count as found.
            get { return m_found != MousePointFind.NotFound; }
        }

        /// <summary>
        /// Whether the last-requested search for an item at the user
        /// mouse point actually found one, and calculated the point where
        /// the mouse went down (inside) the item as the hit point.
        /// </summary>
        public bool FoundWithHitPoint
        {
            get { return m_found == MousePointFind.FoundWithPoint; }
        }

        /// <summary>
        /// True iff the item is currently selected in the drawing. 
        /// </summary>
        public FoundItemDrawingState SelectionStateInDrawing
        { 
            get { return m_selected; }
        }

        /// <summary>
        /// If FoundWithHitPoint is true, GetHitPoint returns the 
        /// point in the item where the mouse first went down. 
        /// 
        /// This is not always clearly defined, as the item can have
        /// a region much larger than the visible outline, or the
        /// item points might not even be in the Drawing. 
        /// </summary>
        public System.Drawing.PointF GetHitPoint()
        { 
            // This is meaningful only when FoundWithHitPoint is true. Otherwise it may hold a
            // stale or default value.
            return m_hitPoint; 
        }

        /// <summary>
        /// The item that was found near mouse input. 
        /// </summary>
        public Object Item
        { 
            get { return m_item; }
        }

        /// <summary>
        /// The layer where the item was found.
        /// Even if no point was found, this property is safe to use to learn
        /// what was the last layer where the item was sought.
        /// </summary>
        public Layer Layer
        { 
            get { return m_eventLayer; }
        }
    }
}
