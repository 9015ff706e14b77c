using System;
using System.Collections;
using System.Diagnostics;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Bentley.UI.Controls.WinForms.TabControl
{
    public class Tabs : System.Windows.Forms.BaseCollection
    {
        // Reference to local tab array
        internal ArrayList m_List;
        private TabCtl m_oParent;

        // Standard constructor
        internal Tabs(TabCtl oParent)
        {
            // Create the array list instance
            m_List = new ArrayList();
            m_oParent = oParent;
            if (m_oParent == null)
            {
                throw (new Exception("Invalid parent control"));
            }
        }
        // Standard destructor
        ~Tabs()
        {
            // Clear and null all the tabs (if any)
            m_oParent = null;
            // The parent is nulled first, so Clear skips the TabsChanged notification while the
            // object is being finalized.
            Clear();
        }

        // Add the specified item to the collection and return index position
        [Description("Adds the specified tab to the collection.")]
        public int Add(Tab oItem)
        {
            // Check incoming param
            if (oItem == null)
            {
                // Null is reported with -1 instead of an exception, the same as an invalid Insert.
                return -1;
            }
            // Set the tabs parent
            SetTabParent(ref oItem);

            // Append it to end of collection
            oItem.m_nIndex = m_List.Count;
            // The index is set before adding, so it equals the position that ArrayList.Add
            // returns.
            int iRet= m_List.Add(oItem);
            // Inform parent of change
            m_oParent.TabsChanged();
            // return the index
            return iRet;
        }

        // Append a new item and return reference
        [Description("Appends a new tab to the collection.")]
        public Tab Append()
        {
            Tab oItem = new Tab();

            // Set the tabs parent
            SetTabParent(ref oItem);

            // Append it to end of collection
            oItem.m_nIndex = m_List.Count;
            m_List.Add(oItem);

            // Inform parent of change
            m_oParent.TabsChanged();

            // return the item
            return oItem;
        }

        // Access tab by index number
        public Tab this[int nIndex]
        {
            get
            {
                // An out-of-range index raises ArgumentOutOfRangeException from ArrayList. A value
                // that is not a Tab raises InvalidCastException.
                return (Tab)m_List[nIndex];
            }
        }

        // Insert the specified item at the specified position
        [Description("Inserts an tab into the collection at the specified index.")]
        public int Insert(int nIndex, Tab oItem)
        {
            // Check incoming params and if out of bounds or null
            // then just return error code
            if (
                (oItem == null) ||
                (nIndex < 0) || (nIndex > m_List.Count)
                )
            {
                // An index equal to Count is allowed and means appending at the end.
                return -1;
            }

            // If insert position is the same as or past the end
            // then just call the Add method as that is a cheaper
            // operation as it avoids the reindexing stage
            if (nIndex == Count)
            {
                // Add gives the tab index Count, which is already correct at the end of the list,
                // so no renumbering is needed.
                return this.Add(oItem);
            }

            // Set the tabs parent
            SetTabParent(ref oItem);

            // Insert the item in the requried location
            m_List.Insert(nIndex, oItem);

            // Reindex all the items from the insert point to the end
            Reindex(nIndex - 1);

            // Inform parent of change
            m_oParent.TabsChanged();

            // return the index
            return nIndex;
        }

        // Remove the specified tab from the collection
        [Description("Removes a specific tab from the collection.")]
        public void Remove(Tab oItem)
        {
            // Check item is associated with the same parent
            if (oItem.m_oParent != m_oParent)
            {
                // A tab with no parent fails this check too, because its null parent differs from
                // this collection's parent.
                throw (new Exception("Tab is not a member of this collection."));
            }
            // Remove from the collection
            m_List.Remove(oItem);
            // Reset its parent/index
            oItem.m_nIndex = -1;
            // The index is set to -1 before the Reindex call, so Reindex receives -1 and renumbers
            // the whole list from position 0.
            oItem.m_oParent = null;
            // reindex the collection
            Reindex(oItem.m_nIndex);
            // Inform parent of change
            m_oParent.TabsChanged();
        }

        // Remove the tab from the specified position in the collection
        [Description("Removes the tab at the specified index of the collection.")]
        public void RemoveAt(int nIndex)
        {
            // If do not exist then throw error
            if (nIndex < 0 || nIndex >= m_List.Count)
            {
                // This exception is raised before anything is changed, so the list stays as it
                // was.
                throw (new Exception("Invalid tab index."));
            }
            // Get the item to remove
            Tab oItem = (Tab)m_List[nIndex];
            // Remove the item
            m_List.RemoveAt(nIndex);
            // Adjust the tab
            oItem.m_nIndex = -1;
            // As in Remove, clearing the index first means the following Reindex renumbers every
            // remaining tab from 0.
            oItem.m_oParent = null;
            // reindex the collection
            Reindex(oItem.m_nIndex);
            // Inform parent of change
            m_oParent.TabsChanged();
        }

        // Clear the collection and destroy the tabs
        [Description("Clears the contents of the collection.")]
        public void Clear()
        {
            foreach (Tab oChild in m_List)
            {
                // Detached tabs lose their parent and index, so they can be added to a collection
                // again later.
                oChild.m_nIndex = -1;
                oChild.m_oParent = null;
            }
            m_List.Clear();
            // The parent is null only when Clear runs from the finalizer, so no notification goes
            // to a control that may already be gone.
            if (m_oParent != null)
                m_oParent.TabsChanged();
        }

        // Reindex all the children between the start and end
        // (Inclusive)
        internal void Reindex(int nStart, int nEnd)
        {
            // Adjust parameters as required
            if (nStart == -1)
            {
                // -1 for the start means the first tab.
                nStart = 0;
            }
            if (nEnd == -1)
            {
                // -1 for the end means the last tab. With 4 tabs, Reindex(2) renumbers positions 2
                // and 3.
                nEnd = m_List.Count - 1;
            }
            // Check for out of bounds
            if (nStart >= m_List.Count || 
                nEnd >= m_List.Count || 
                nStart > nEnd)
            {
                // An empty list gives nEnd = -1 and nStart = 0, so nothing is renumbered.
                return;
            }
            // Proceed and update the indexes from specified positions
            for (int i = nStart; i <= nEnd; i++)
            {
                ((Tab)m_List[i]).m_nIndex = i;
            }
        }

        // Similar to prior function except reindexes until end of collection
        internal void Reindex(int nStart)
        {
            Reindex(nStart, -1);
        }

        // Similar to prior function except reindexes the entire collection
        internal void Reindex()
        {
            Reindex(-1, -1);
        }

        // Set the Tabs collections parent
        internal void SetTabParent(ref Tab oTab)
        {
           // Check if already has a parent then error (disallow changing parent)
            if (oTab.m_oParent != null && m_oParent != null)
            {
                // Any tab that already has a parent is rejected, including one already in this
                // collection. A removed tab has its parent reset to null, so it can be added
                // again.
                throw (new Exception("Tab already is already associated with a control."));
            }
            // Set the tabs parent
            oTab.m_oParent = m_oParent;
           // If tab does not have a style defined then use the tab control's style
           if (oTab.Style == TabStyle.Default)
           {
              // Inherit the parents settings
              oTab.Style = m_oParent.m_nTabStyle;
           }

           // Sort out the tabs direction
           oTab.UpdateDirection();
       }

        // Set the index position of the tab provided
        internal void SetObjectIndex(object oItem, int nIndex)
        {
            // Cast to tab control to make life easier
            Tab oTab = oItem as Tab;
            // Double check params
            if (nIndex < 0) { nIndex = 0; }
            // An out-of-range target is clamped to the ends. With 5 tabs, a request for 9 moves
            // the tab to 4 and a request for -3 moves it to 0.
            if (nIndex >= m_List.Count) { nIndex = m_List.Count - 1; }
            // If the item currently occupies index position
            // ignore and return
            if (oTab.m_nIndex == nIndex) { return; }

            // Now reindex from the lower of the two points
            int nLeft = Math.Min(oTab.m_nIndex, nIndex);

            // Remove the item
            m_List.RemoveAt(oTab.m_nIndex);
            // Insert it at the new position
            m_List.Insert(nIndex, oItem);

            // Re-index all from the start point onwards
            Reindex(nLeft);

            // Inform the changed
            m_oParent.TabsChanged();
        }

        // Return reference to internal list
        protected override ArrayList List
        {
            get
            {
                return m_List;
            }
        }

        // Manage tab by serialization
        [DefaultValue((string)null)]
        [Browsable(false)]
        [RefreshProperties(RefreshProperties.All)]
        public Tab[] All
        {
            // Read entire array via property
            get
            {
                // Create a temporary tab array
                Tab[] oTabs = new Tab[m_List.Count];
                // Copy the contents from the internal list
                m_List.CopyTo(oTabs, 0);
                // A new array is returned, so reordering it does not reorder the collection. Order
                // changes go through the setter.
                return (oTabs);
            }
            // Write entire array via property (Allow for changing order)
            set
            {
                // Clear the contents of the collection
                Clear();
                // Store all the tabs from the new array
                int nIndex = 0;
                Tab oTab;
                foreach (Tab oNew in value)
                {
                    // A foreach variable cannot be passed by ref, so it is copied to a local
                    // first. SetTabParent changes the object itself, so oNew sees the same parent
                    // and style.
                    oTab = oNew;
                    SetTabParent(ref oTab);
                    // Each tab's index follows its order in the assigned array.
                    oNew.m_nIndex = nIndex;
                    m_List.Add(oNew);
                    nIndex++;
                }
                // Tell the parent we have change
                m_oParent.TabsChanged();
            }
        }

        // Set the tab style flags for all children
        internal void UpdateStyle(TabStyle nStyle)
        {
            // Process all tabs
            foreach (Tab oTab in m_List)
            {
                // Change the style
                oTab.Style = nStyle;
            }
        }

        // Set the tab direction for all children
        internal void UpdateDirection()
        {
            // Process all tabs
            foreach (Tab oTab in m_List)
            {
                // Update the direction
                oTab.UpdateDirection();
            }
        }
        [Description("Searches the collection for the specified tab and returns the zero-based index of the first accurrence.")]
        public int IndexOf(Tab oTab)
        {
         // This returns -1 when the tab is not in the list, and the first position when it is
         // listed more than once.
         return this.m_List.IndexOf( oTab );
        }
   }

   public class TabsCollectionEditor : CollectionEditor
   {
      public TabsCollectionEditor(Type type)
         : base(type)
      {
      }

      protected override object CreateInstance(Type itemType)
      {
         object retValue = base.CreateInstance(itemType);
         // Designer-created tabs are added to the edited control's Tabs, so they get the parent,
         // inherited style and an index. This assumes the edited instance is a TabCtl. Otherwise
         // the cast throws.
         if (retValue is Tab
            && Context != null
            && Context.Instance != null)
         {
            TabCtl tabCtl = (TabCtl)Context.Instance;
            tabCtl.Tabs.Add((Tab)retValue);
         }

         return retValue;
      }

   }
}
