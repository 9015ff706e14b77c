using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

using Bentley.EC.AbstractUI;
using Bentley.EC.Persistence;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Extensibility;
using Bentley.General;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// Combobox and listbox type control to allow the user to select an item.
    /// </summary>
    public partial class SelectionControl : BorderControl, IEventHookHandler
        {
        #region Private Fields

        private AUIQueryBuilder m_queryBuilder;
        private bool m_expanded;
        private SelectionItemCollection m_items;
        private bool m_fireEvent = true;
        private int m_expandedHeight = 100;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Constructor for SelectionControl.
        /// </summary>
        public SelectionControl ()
            {
            InitializeComponent ();

            // The item height is scaled to the display so the 16-pixel rows keep their size at
            // higher DPI.
            m_comboBox.ItemHeight = ScalingHelper.GetScaledInt (16);

            //Set toolstrip renderer to be borderless professional renderer
            m_toolStrip.RenderMode = ToolStripRenderMode.System;
            m_toolStrip.Renderer = new BorderlessToolStripProfessionalRenderer ();

            // Registering here means the control receives query events from construction onward.
            // The matching unregister is in Dispose.
            EventHookManager.RegisterEventHook (this);
            }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Gets the ComboBox inside of the SelectionControl.
        /// </summary>
        public ComboBox ComboBox
            {
            get { return m_comboBox; }
            }

        /// <summary>
        /// Gets or sets the Selected Class.
        /// </summary>
        public SelectionItem SelectedItem
            {
            get
                {
                ClassItem item = m_comboBox.SelectedItem as ClassItem;
                if (null != item)
                    {
                    // Class-backed items are looked up by the class display label, and other items
                    // by their text.
                    if (null != item.Class)
                        return Items.Find (item.Class.DisplayLabel);
                    else
                        return Items.Find (item.Text);
                    }
                return null;
                }

            set
                {
                int index = -1;
                if (null != value)
                    index = m_comboBox.FindStringExact (value.ToString ());

                // The item is located by its display string, so two items with the same text
                // resolve to the first one. An unmatched or null value clears both the selection
                // and the text.
                m_comboBox.SelectedIndex = index;

                if (index == -1)
                    m_comboBox.Text = string.Empty;
                else
                    m_comboBox.Select (0, m_comboBox.Text.Length);
                }
            }

        /// <summary>
        /// Gets or sets SelectedClass.
        /// </summary>
        public IECClass SelectedClass
            {
            get { return m_comboBox.SelectedClass; }
            set { m_comboBox.SelectedClass = value; }
            }

        /// <summary>
        /// Gets or sets the ComboBox's text.
        /// </summary>
        public string Text
            {
            set { m_comboBox.Text = value; }
            get { return m_comboBox.Text; }
            }

        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        public string Label
            {
            set { m_label.Text = value; }
            get { return m_label.Text; }
            }

        /// <summary>
        /// Gets or sets the DropDownStyle of the ComboBox.
        /// </summary>
        public ComboBoxStyle DropDownStyle
            {
            set { m_comboBox.DropDownStyle = value; }
            get { return m_comboBox.DropDownStyle; }
            }

        /// <summary>
        /// Gets or sets whether the toolstrip is displayed.
        /// </summary>
        public bool IsToolStripVisible
            {
            // The strip is only shown if at least one of its buttons is visible, so an empty strip
            // never takes up header space.
            set { m_toolStrip.Visible = value && AtleastOneToolStripButtonVisible; }
            get { return m_toolStrip.Visible; }
            }

        /// <summary>
        /// Gets or sets the query builder.
        /// </summary>
        public AUIQueryBuilder AUIQueryBuilder
            {
            get { return m_queryBuilder; }
            set { m_queryBuilder = value; }
            }

        /// <summary>
        /// Gets or sets whether the query's polymorphic option is checked.
        /// </summary>
        public Boolean IsPolymorphic
            {
            get { return m_toolStripButtonPolymorphic.Checked; }
            set { m_toolStripButtonPolymorphic.Checked = value; }
            }

        /// <summary>
        /// Gets or sets the items to display in the list or combobox.
        /// </summary>
        public SelectionItemCollection Items
            {
            get
                {
                if (m_items == null)
                    m_items = new SelectionItemCollection (this);

                return m_items;
                }
            set
                {
                if (value == null)
                    throw new ArgumentNullException ("items");

                // The items are copied into the existing collection instead of the reference being
                // replaced. This keeps the collection owned by this control.
                Items.Clear ();
                Items.AddRange (value);
                }
            }

        /// <summary>
        /// Gets or sets whether the list box portion of the control is expanded or collapsed.
        /// </summary>
        public bool Expanded
            {
            get { return m_expanded; }
            set
                {
                // Expand and Collapse, with the StateChanged they raise, run only on a real
                // change.
                if (m_expanded != value)
                    {
                    m_expanded = value;

                    if (m_expanded)
                        Expand ();
                    else
                        Collapse ();
                    }
                }
            }

        /// <summary>
        /// Gets or sets whether the collapse button is visible or not.
        /// </summary>
        public bool CanCollapse
            {
            get { return m_toolStripButtonCollapse.Visible; }
            set { m_toolStripButtonCollapse.Visible = value; }
            }

        /// <summary>
        /// Gets or sets the expanded height of the selection control.
        /// </summary>
        public int ExpandedHeight
            {
            get { return m_expandedHeight; }
            set
                {
                m_expandedHeight = value;
                if (Expanded)
                    Height = m_expandedHeight + m_panel.Height;
                }
            }
        #endregion Public Properties

        internal void UpdateText (IEnumerable<IECClass> classes)
            {
            // The total is counted up front so a suffix can report it when the list below is cut
            // short.
            int count = (null != classes) ? CollectionHelper.CountEnumerator ((System.Collections.IEnumerator)classes.GetEnumerator ()) : 0;
            int i = 0;

            string text = string.Empty;
            if (null != classes)
                {
                SelectionItem item;

                foreach (IECClass ecClass in classes)
                    {
                    ++i;
                    item = Items.Find (ecClass.DisplayLabel);
                    if (!string.IsNullOrEmpty (text))
                        text += ", ";
                    text += (null != item) ? item.ToString () : ecClass.DisplayLabel;

                    // The joined text stops at 200 names to keep the combo text bounded. For
                    // example, with 250 classes, i ends at 200 < 250 and the total-count suffix is
                    // added.
                    if (200 == i)
                        break;
                    }
                }

            // If classes is null or empty, both i and count are 0, so no suffix is added and the
            // text is set to empty.
            if (i < count)
                text += string.Format (System.Globalization.CultureInfo.CurrentCulture, LocalizedStrings.SelectionControl_TotalItemTypes, count);

            Text = text;
            }

        /// <summary>
        /// Gets or sets whether to show the properties tool strip button.
        /// </summary>
        internal bool ShowProperties
            {
            get { return m_toolStripButtonProperties.Visible; }
            set { m_toolStripButtonProperties.Visible = value; }
            }

        /// <summary>
        /// Gets or sets whether to show the sort by tool strip button.
        /// </summary>
        internal bool ShowSortBy
            {
            get { return m_toolStripButtonSortOrder.Visible; }
            set { m_toolStripButtonSortOrder.Visible = value; }
            }

        /// <summary>
        /// Gets or sets whether to show the subtypes tool strip button.
        /// </summary>
        internal bool ShowSubtypes
            {
            get { return m_toolStripButtonPolymorphic.Visible; }
            set { m_toolStripButtonPolymorphic.Visible = value; }
            }

        internal bool AtleastOneToolStripButtonVisible
            {
            get
                {
                foreach (ToolStripItem tsi in m_toolStrip.Items)
                    {
                    if (tsi.Visible)
                        return true;
                    }
                return false;
                }
            }

        private void collapse_Click (object sender, EventArgs e)
            {
            Expanded = false;
            }

        private void polymorphic_Click (object sender, EventArgs e)
            {
            OnPolymorphicClicked ();
            }

        private void properties_Click (object sender, EventArgs e)
            {
            OnPropertiesClicked ();
            }

        private void sortOrder_Click (object sender, EventArgs e)
            {
            OnSortOrderClicked ();
            }

        private void comboBox_TextUpdate (object sender, EventArgs e)
            {
            FilterList (m_comboBox.Text);
            }

        private void comboBox_SelectedIndexChanged (object sender, EventArgs e)
            {
            OnSelectionChanged ();
            }

        private void m_comboBox_ImageDisplaying (object sender, IECClassComboBox.ImageDisplayingEventArgs e)
            {
            // Images the combo box already supplied are kept, and the rest are fetched through the
            // builder's connection. This requires AUIQueryBuilder to be set before items are
            // drawn.
            if (null == e.Image)
                e.Image = ImageHelper.GetSmallImage (m_queryBuilder.Connection, e.Class);
            }

        private void comboBox_KeyDown (object sender, KeyEventArgs e)
            {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
                {
                // Enter with no class chosen in the combo box takes the highlighted list item, if
                // any.
                if (null == m_comboBox.SelectedClass && m_listBox.Items.Count > 0 && null != m_listBox.SelectedItem)
                    m_comboBox.SelectedClass = ((SelectionItem)((DetailsListBoxItem)m_listBox.SelectedItem).Tag).Class;

                Collapse ();
                }
            else if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
                {
                // This branch only applies when the first two items are the "properties first" and
                // "class first" entries. In that layout index 2 is the first real item type, and
                // the arrow keys are kept from landing on entries 0 or 1.
                if (Items.Count > 2 && Items[0].Text == LocalizedStrings.QueryForm_PropertiesFirst && Items[1].Text == LocalizedStrings.QueryForm_ClassFirst)
                    {
                    bool bump = false;

                    if (Expanded)
                        {
                        // When expanded, Up at the top of the list (or with no list selection)
                        // would move into the leading entries, so it is redirected to index 2.
                        if (e.KeyCode == Keys.Up && m_listBox.SelectedIndex <= 0)
                            bump = true;
                        }
                    else
                        {
                        // When collapsed, Up from index 0, 1 or 2 and Down from index -1 or 0
                        // would reach or stay on the two leading entries. For example, Up on index
                        // 2 would go to 1, so the selection is pinned to 2 instead.
                        if (e.KeyCode == Keys.Up && m_comboBox.SelectedIndex < 3 || e.KeyCode == Keys.Down && m_comboBox.SelectedIndex < 1)
                            bump = true;
                        }

                    if (bump)
                        {
                        // Setting Handled keeps the combo box's own arrow handling from moving the
                        // selection again after it is forced to index 2.
                        m_comboBox.SelectedIndex = 2;
                        e.Handled = true;
                        }
                    }
                }
            }

        private void listBox_Click (object sender, EventArgs e)
            {
            if (-1 == m_listBox.SelectedIndex)
                return;

            // the selected class may not have a schema - this is for circular classes only
            DetailsListBoxItem item = m_listBox.SelectedItem as DetailsListBoxItem;
            // This assumes that item is not null. The same list item's Tag is then read as a
            // SelectionItem.
            SelectedItem = item.Tag as SelectionItem;

            if (m_listBox.SelectedItem != null)
                m_comboBox.SelectedClass = ((SelectionItem)((DetailsListBoxItem)m_listBox.SelectedItem).Tag).Class;

            Collapse ();
            }

        private void listBox_ShowDetails (object sender, EventArgs e)
            {
            m_listBox.ShowDetails = !m_listBox.ShowDetails;
            }

        private void listBox_KeyDown (object sender, KeyEventArgs e)
            {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
                {
                if (m_listBox.SelectedItem != null)
                    m_comboBox.SelectedClass = ((SelectionItem)((DetailsListBoxItem)m_listBox.SelectedItem).Tag).Class;
                Collapse ();
                }
            }

        private void listBox_SelectedIndexChanged (object sender, EventArgs e)
            {
            if (-1 != m_listBox.SelectedIndex)
                {
                // the selected class may not have a schema - this is for circular classes only
                DetailsListBoxItem item = m_listBox.SelectedItem as DetailsListBoxItem;
                SelectedItem = item.Tag as SelectionItem;
                }
            }

        private void listBox_MouseDown (object sender, MouseEventArgs e)
            {
            int i = m_listBox.IndexFromPoint (e.Location);
            if (-1 == i)
                return;

            // The item under the cursor is selected before the menu is built, so a right click
            // acts on that item.
            m_listBox.SelectedIndex = i;

            // the selected class may not have a schema - this is for circular classes only
            DetailsListBoxItem item = m_listBox.SelectedItem as DetailsListBoxItem;
            if (null != item)
                SelectedItem = item.Tag as SelectionItem;

            // The menu is cleared on every press so a left click shows no stale menu. A new menu
            // is attached only for a right click.
            m_listBox.ContextMenu = null;

            if (MouseButtons.Right == e.Button)
                {
                ContextMenu cm = new ContextMenu ();

                MenuItem addItem = new MenuItem (LocalizedStrings.SelectionControl_Add);
                addItem.Click += new EventHandler (listBox_Click);
                cm.MenuItems.Add (addItem);

                MenuItem detailsItem = new MenuItem (LocalizedStrings.SelectionControl_ShowDetails);
                if (m_listBox.ShowDetails)
                    {
                    detailsItem.Checked = true;
                    }

                detailsItem.Click += new EventHandler (listBox_ShowDetails);
                cm.MenuItems.Add (detailsItem);

                m_listBox.ContextMenu = cm;
                }
            }

        private void ComboBox_MouseEnter (object sender, EventArgs e)
            {
            m_toolTip.Active = true;
            }

        private void ComboBox_MouseLeave (object sender, EventArgs e)
            {
            m_toolTip.Active = false;
            }

        private void ComboBox_MouseClick (object sender, EventArgs e)
            {
            m_toolTip.Active = false;
            }

        private void comboBox_SelectionChangeCommitted (object sender, EventArgs e)
            {
            //This event occurs before SelectedIndexChanged,
            //so the consumer of the control can't supress
            //the collapse
            if (m_comboBox.DroppedDown)
                Expanded = false;
            }

        /// <summary>
        /// Raises the StateChanged event.
        /// </summary>
        protected virtual void OnStateChanged ()
            {
            if (null != StateChanged)
                StateChanged.Invoke (this, new EventArgs ());
            }

        /// <summary>
        /// Raises the SelectionChanged event.
        /// </summary>
        protected virtual void OnSelectionChanged ()
            {
            // m_fireEvent is false while query notifications drive the selection, so consumers
            // only see user-driven changes.
            if (null != SelectionChanged && m_fireEvent)
                SelectionChanged.Invoke (this, new EventArgs ());

            // A null class means the selection was cleared, so the list selection is dropped and
            // the list collapsed.
            if (null == m_comboBox.SelectedClass)
                {
                m_listBox.SelectedItem = null;
                Expanded = false; // shortcut for reset
                return;
                }

            // The list selection is only moved when it doesn't already match by class name, which
            // avoids reselecting and re-raising the list's own change event.
            if (null == m_listBox.SelectedItem || ((SelectionItem)((DetailsListBoxItem)m_listBox.SelectedItem).Tag).Class.Name != m_comboBox.SelectedClass.Name)
                {
                for (int i = 0; i < m_listBox.Items.Count; i++)
                    {
                    if (((SelectionItem)((DetailsListBoxItem)m_listBox.Items[i]).Tag).Class.Name == m_comboBox.SelectedClass.Name)
                        {
                        m_listBox.SelectedItem = m_listBox.Items[i];
                        break;
                        }
                    }
                }
            }

        /// <summary>
        /// Raises the PolymorphicClicked event.
        /// </summary>
        protected virtual void OnPolymorphicClicked ()
            {
            if (null != PolymorphicClicked)
                PolymorphicClicked.Invoke (this, new EventArgs ());
            }

        /// <summary>
        /// Raises the PropertiesClicked event.
        /// </summary>
        protected virtual void OnPropertiesClicked ()
            {
            if (null != PropertiesClicked)
                PropertiesClicked.Invoke (this, new EventArgs ());
            }

        /// <summary>
        /// Raises the SortOrderClicked event.
        /// </summary>
        protected virtual void OnSortOrderClicked ()
            {
            if (null != SortOrderClicked)
                SortOrderClicked.Invoke (this, new EventArgs ());
            }

        private void SelectionControl_VisibleChanged (object sender, EventArgs e)
            {
            if (this.Visible)
                IsToolStripVisible = AtleastOneToolStripButtonVisible;
            }

        private void Collapse ()
            {
            m_expanded = false;
            m_toolStripButtonCollapse.Visible = false;

            // StateChanged is raised only when the height actually changes.
            if (Height != HeaderHeight)
                {
                Height = HeaderHeight;
                OnStateChanged ();
                }
            }

        private void Expand ()
            {
            m_expanded = true;
            m_toolStripButtonCollapse.Visible = true;

            if (Height != ExpandedHeight)
                {
                // The check compares against ExpandedHeight alone, while the height set includes
                // the header. For this reason, expanding again at the same size still reassigns
                // the height and raises StateChanged.
                Height = ExpandedHeight + m_panel.Height;
                OnStateChanged ();
                }
            }

        private void FilterList (string text)
            {
            // The list is rebuilt on every keystroke from the full Items collection.
            m_listBox.Items.Clear ();

            // Empty text resets the picker instead of listing every item.
            if (text == string.Empty)
                {
                Expanded = false; // shortcut for reset
                return;
                }

            int selected = -1;

            foreach (SelectionItem item in Items)
                {
                if (SearchType.Class == item.SearchType)
                    {
                    string tooltip = BuildToolTipText (item);
                    int i = m_listBox.Items.Add (new DetailsListBoxItem (item.ToString (), item.Class.Description, tooltip, item.SmallImage, item.LargeImage, item));
                    // The first item whose text starts with the typed text, compared
                    // case-insensitively, becomes the list selection.
                    if ((selected < 0) && item.ToString ().ToLower ().StartsWith (text.ToLower ()))
                        selected = i;
                    }
                }

            // Expanding happens before the selection, so the list is sized when SelectedIndex
            // scrolls to the match.
            Expanded = true;

            if (selected > -1)
                {
                m_listBox.SelectedIndex = selected;
                // Selecting a list item can rewrite the combo text through SelectedItem. The typed
                // text is put back, and the caret is placed after it.
                m_comboBox.Text = text;
                m_comboBox.Select (text.Length, 0);
                }
            else
                {
                // With no prefix match, the list is emptied but left expanded.
                m_listBox.Items.Clear ();
                }
            }

        private static string BuildToolTipText (SelectionItem item)
            {
            string tooltip = LocalizedStrings.SelectionControl_Name + " " + item.Class.DisplayLabel + "\r\n";
            tooltip += LocalizedStrings.SelectionControl_Description + " " + item.Class.Description + "\r\n";
            tooltip += LocalizedStrings.SelectionControl_Schema + " " + ((null != item.Class.Schema) ? item.Class.Schema.DisplayLabel : string.Empty);
            return tooltip;
            }

        /// <summary>
        /// Gets the height of the header portion of the control.
        /// </summary>
        protected int HeaderHeight
            {
            get { return m_panel.Height; }
            }

        private void m_listBox_ItemDisplaying (object sender, DetailsListBox.ItemDisplayingEventArgs e)
            {
            SelectionItem item = e.Item.Tag as SelectionItem;

            if (null == item)
                return;

            // Each item may be an image from a different connection.
            // If not already defined in the item, retrieve it at this point
            if (null == item.SmallImage)
                e.Item.SmallImage = ImageHelper.GetSmallImage (m_queryBuilder.Connection, item.Class);
            if (null == item.LargeImage)
                e.Item.LargeImage = ImageHelper.GetLargeImage (m_queryBuilder.Connection, item.Class);
            }

        #region IEventHookHandler Members

        /// <summary>
        /// Gets the array of string representing the application type to which this event applies.
        /// The events it can listen to are QueryEvents.
        /// </summary>
        public string[] ApplicationTypes
            {
            get
                {
                return new string[] { QueryEvent.APPLICATION };
                }
            }

        /// <summary>
        /// Callback when the event is invoked.
        /// </summary>
        /// <param name="application">Name of the application the event belongs to, valid value can be found in Bentley.ECSystem.Resource.c_applicationTypes</param>
        /// <param name="hookCode">Event type</param>
        /// <param name="args">Additional event data</param>
        /// <param name="returnCode">return value from listener, 0 if it is not handled.</param>
        /// <returns>True if the event was handled by this listener, false if it wasn't and should be passed on to other listeners.</returns>
        public bool EventCallback (string application, int hookCode, object args, ref int returnCode)
            {
            if (application != QueryEvent.APPLICATION)
                return false;

            QueryEvent e = args as QueryEvent;

            // Several controls may be hooked at once. Only events for this control's own builder
            // are handled, and the rest are passed on.
            if (e.QueryBuilder != m_queryBuilder)
                return false;

            switch (hookCode)
                {
                case QuerySelectedEvent.EVENTCODE:
                    m_fireEvent = false;
                    QuerySelectedEvent querySelectedEvent = args as QuerySelectedEvent;

                    List<IECClass> classes = querySelectedEvent.Classes;

                    if (m_queryBuilder.SearchType == SearchType.Class)
                        {
                        // Only the first class is shown for a class search. This indexes
                        // classes[0] without a count check, so the event must carry at least one
                        // class.
                        SelectedClass = classes[0];
                        }
                    else if (m_queryBuilder.SearchType == SearchType.PropertyFirst)
                        {
                        // Index 0 and index 1 select the two leading entries that stand for
                        // property and other search types, not real item types.
                        m_comboBox.SelectedIndex = 0;
                        }
                    else
                        {
                        m_comboBox.SelectedIndex = 1;
                        // For the other search types, the text lists every selected class, so the
                        // combo text is set after the index change has run.
                        UpdateText (classes);
                        }

                    if (null != SelectedClass)
                        {
                        PersistenceServicePolicy policy = null;

                        // A connectionless builder has no service to ask, so policy stays null and
                        // the else branch forces subtypes on.
                        if (!m_queryBuilder.Connectionless)
                            {
                            string[] policyAssertionNames = { PersistenceServicePolicy.PolicyAssertionNames.Selectable,
                                                                PersistenceServicePolicy.PolicyAssertionNames.SelectablePolymorphically };

                            policy = PersistenceServiceFactory.GetService ().GetClassPolicy (m_queryBuilder.Connection, SelectedClass, null, policyAssertionNames);
                            }

                        if (policy != null && policy.Selectable.Supported)
                            {
                            m_toolStripButtonPolymorphic.Enabled = policy.SelectablePolymorphically.Supported;
                            m_toolStripButtonPolymorphic.Checked = m_queryBuilder.IsPolymorphic;
                            }
                        else
                            {
                            // When the class is not selectable by itself, only a polymorphic query
                            // is possible. The button is locked checked, and the builder is kept
                            // in step with it.
                            m_toolStripButtonPolymorphic.Checked = true;
                            m_toolStripButtonPolymorphic.Enabled = false;
                            m_queryBuilder.IsPolymorphic = true;
                            }
                        }
                    else
                        {
                        m_toolStripButtonPolymorphic.Enabled = true;
                        }

                    m_toolStripButtonProperties.Enabled = true;
                    m_toolStripButtonSortOrder.Enabled = true;
                    m_fireEvent = true;
                    return true;

                case QueryClearedEvent.EVENTCODE:
                    m_fireEvent = false;
                    Expanded = false;
                    m_comboBox.Text = "";
                    m_comboBox.SelectedIndex = -1;
                    m_toolStripButtonPolymorphic.Enabled = false;

                    m_toolStripButtonProperties.Enabled = false;
                    m_toolStripButtonSortOrder.Enabled = false;
                    // Focus moves to the parent after the reset so the combo box does not keep the
                    // cleared text in edit mode. This assumes the control is already parented when
                    // a reset arrives.
                    Parent.Focus ();
                    m_fireEvent = true;
                    return true;
                }
            return false;
            }
        #endregion

        #region Events

        /// <summary>
        /// Event fired when the SelectionControl's state in response
        /// to user input such as a click on the expand/collapse button from expanded to collapsed.
        /// </summary>
        public event EventHandler StateChanged;

        /// <summary>
        /// Event fired when the SelectionControl's selection
        /// changes in response to user input.
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Event fired when the SelectionControl's polymorphic tool strip item is clicked.
        /// </summary>
        public event EventHandler PolymorphicClicked;

        /// <summary>
        /// Event fired when the SelectionControl's properties tool strip item is clicked.
        /// </summary>
        public event EventHandler PropertiesClicked;

        /// <summary>
        /// Event fired when the SelectionControl's sort order tool strip item is clicked.
        /// </summary>
        public event EventHandler SortOrderClicked;

        #endregion Events

        #region Disposal

        /// <summary>
        /// dispose of our components when done.
        /// </summary>
        /// <param name="disposing">User explicitly disposing</param>
        protected override void Dispose (bool disposing)
            {
            if ( disposing )
                {
                // Unregistering keeps the hook manager from calling into a disposed control.
                EventHookManager.UnregisterEventHook (this);

                if (components != null)
                    {
                    components.Dispose ();
                   }
                }

            base.Dispose (disposing);
            }

        #endregion
        }
    }
