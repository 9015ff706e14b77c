/*
 * Provides a dialog that lets the user show, hide and reorder the columns of an existing ListView.
 * The constructor copies the target list's columns into a list of CustomColumnInfo entries, and
 * those entries are also the checkable rows of the dialog's own list. On Load, that list is filled
 * sorted by display index; the check box toggles visibility and the Move buttons swap the display
 * indices of neighbouring rows. OK writes the entries back onto the target columns through
 * UpdateListView, while Cancel only empties the dialog's list. The column at display index 0 is
 * pinned: it stays checked and cannot be moved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using MSApp = Bentley.MicroStation.WinForms.Adapter;

using Bentley.Interop.MicroStationDGN;

using Bentley.Internal.MicroStation.Interop ;

namespace Bentley.MarkupManager
    {
    class CustomColumnsForm : MSApp
        {
        /// <summary>
        /// Builds the column entries from the target list straight away, so GetCustomColList and
        /// GetCustomColItem work before the form is shown; MinimumSize takes the size applied by
        /// InitializeComponent so the dialog can't shrink below its designed layout.
        /// </summary>
        public CustomColumnsForm (ListView listView)
            {
            InitializeComponent ();
            m_listViewColumn.View = View.Details;
            m_listViewColumn.CheckBoxes = true;
            m_listView = listView;
            PopulateCustomColInfoList ();
            m_listView_ViewAllMode = false;
            MinimumSize = Size;
            m_ignoreNotifications = false;
            SetHelpInfo(MdlConfigVar.GetExpandedConfigVar("_USTN_HELPNAMESPACE"), MdlConfigVar.GetExpandedConfigVar("_USTN_HELPTAG_MARKUP_CUSTOMCOLUMNS"));
            }

        /// <summary>
        /// Leaves item untouched when no entries exist; otherwise it assigns the first entry whose
        /// CustomName equals name, which is null when none matches. There is no re-sync here, so
        /// the entry reflects the target columns as of the last sync.
        /// </summary>
        public void GetCustomColItem (ref CustomColumnInfo item, string name )
            {
            if ( null != m_lstCustomColumn )
                item = m_lstCustomColumn.Find ( c => c.CustomName.Equals (name));
            }

        /// <summary>
        /// Re-syncs the entries from the target columns, sorts them in place by display index and
        /// returns the form's own list, so changes the caller makes to it are seen by the form.
        /// </summary>
        public List<CustomColumnInfo> GetCustomColList()
            {
            PopulateCustomColInfoList ();
            m_lstCustomColumn.Sort( delegate(CustomColumnInfo c1, CustomColumnInfo c2)
                { return c1.CustomDisplayIndex.CompareTo( c2.CustomDisplayIndex); });
            return m_lstCustomColumn;
            }

        // update listview accoriding to current column info
        public void UpdateListView()
            {
            // Walks display positions 0 to count-1; for each, the entry with that display index is
            // matched to a target column by header text, so the matching relies on header texts
            // being distinct.
            int cnt = m_listView.Columns.Count;
            for ( int i = 0; i < cnt; i ++ )
                {
                CustomColumnInfo info = m_lstCustomColumn.Find ( c => c.CustomDisplayIndex == i);
                if ( null!=info)
                    {
                    for ( int j = 0; j < cnt; j ++ )
                        {
                        ColumnHeader col = m_listView.Columns[j];
                        if  ( col.Text.Equals ( info.CustomName))
                            {
                            col.DisplayIndex = info.CustomDisplayIndex;
                            // A visible column gets its stored width, or the default width from
                            // the ColumnInfo in its Tag when that width isn't positive; e.g. an
                            // entry first loaded from a hidden column has CustomWidth 0, so
                            // showing it restores the Tag width. Hidden columns collapse to width
                            // 0.
                            if ( info.CustomShow )
                                col.Width = ( info.CustomWidth >  0)? info.CustomWidth: ((ColumnInfo)col.Tag).Width;
                            else
                                col.Width = 0;
                            break;
                            }
                        }
                    }
                }
             m_listView.Invalidate();
            }

        #region PrivateMethods
        // Populate the array list custom columns info with current listview columns' info
        void PopulateCustomColInfoList()
            {
            CustomColumnInfo o;
            // The first call creates one entry per target column; a column counts as shown exactly
            // when its width is positive, and Checked mirrors CustomShow so the row's check box
            // starts in the matching state.
            if ( null == m_lstCustomColumn )
                {//initial load entiry
                m_lstCustomColumn = new List<CustomColumnInfo>();
                foreach ( ColumnHeader col in m_listView.Columns )
                    {
                    o = new CustomColumnInfo(col.Text);
                    o.CustomName = col.Text;
                    o.CustomWidth = col.Width;
                    o.CustomDisplayIndex = col.DisplayIndex;
                    o.CustomIndex = col.Index;
                    if ( 0 < o.CustomWidth )
                        {
                        o.CustomShow = true;
                        o.Checked = true;
                        }
                    else
                        {
                        o.CustomShow = false;
                        o.Checked = false;
                        }
                    m_lstCustomColumn.Add ( o );
                    }
                }
            else
                {// update
                foreach ( ColumnHeader col in m_listView.Columns )
                    {
                    // Later calls refresh existing entries matched by header text; columns with no
                    // entry are skipped, and no entries are added or removed.
                    o = m_lstCustomColumn.Find ( c => c.CustomName.Equals (col.Text));

                    if ( null!= o )
                        {
                        o.CustomName = col.Text;
                        o.CustomDisplayIndex = col.DisplayIndex;
                        o.CustomIndex = col.Index;
                        // Width is copied only when positive, so a hidden column keeps its last
                        // visible width and UpdateListView can restore it when the column is shown
                        // again.
                        if ( 0 < col.Width )
                            {
                            o.CustomWidth = col.Width;
                            o.CustomShow = true;
                            o.Checked = true;
                            }
                        else
                            {
                            o.CustomShow = false;
                            o.Checked = false;
                            }
                        }
                    }
                }
            }

        void PopulateCheckedListBox()
            {
            // Empties the dialog's list first, because a ListViewItem can belong to only one
            // ListView and the entries are re-added below.
            if ( 0 < m_listViewColumn.Columns.Count)
            m_listViewColumn.Columns.RemoveAt (0);
            m_listViewColumn.Items.Clear ();
            m_listViewColumn.Columns.Clear ();
            m_listViewColumn.Clear ();
            foreach ( CustomColumnInfo o in m_lstCustomColumn )
                m_listViewColumn.Items.Remove(o);
            // Re-syncs from the target columns, so state left on the entries after a Cancel is
            // replaced by the target's current layout.
            PopulateCustomColInfoList ();
            ColumnHeader header = new ColumnHeader ();
            header.Text = MarkupManagerAddIn.GetLocalizedString ("LABEL_ShowHideColumns");
            header.TextAlign = HorizontalAlignment.Left;
            header.Width = 187;
            header.AutoResize (ColumnHeaderAutoResizeStyle.None);
            m_listViewColumn.Columns.Add ( header);
            m_lstCustomColumn.Sort( delegate (CustomColumnInfo c1, CustomColumnInfo c2)
                { return c1.CustomDisplayIndex.CompareTo(c2.CustomDisplayIndex); });
            foreach ( CustomColumnInfo o in m_lstCustomColumn )
                {
                // The display-index-0 row is greyed to mark it as pinned; if that column is hidden
                // it is left out entirely unless view-all mode is set.
                if ( 0 == o.CustomDisplayIndex )
                    {
                    if ( !o.CustomShow && !m_listView_ViewAllMode )
                        continue;
                    o.ForeColor = SystemColors.GrayText;
                    }
                // Adding a checked item can raise ItemChecked, so notifications are suppressed
                // around the add to keep CustomShow from being toggled.
                m_ignoreNotifications = true;
                m_listViewColumn.Items.Add ( o );
                m_ignoreNotifications = false;
                }
            // A width of -1 sizes the single column to its longest item, replacing the 187 set
            // above.
            m_listViewColumn.Columns[0].Width = -1;//max

            }

        private void CustomColumnsForm_Load ( object sender, EventArgs e )
            {
            PopulateCheckedListBox ();
            }

        private void CustomColumnsForm_Shown ( object sender, EventArgs e )
            {
            // With row 0 selected nothing can move, so both Move buttons start disabled.
            m_listViewColumn.Items[0].Selected = true;
            m_listViewColumn.Items[0].EnsureVisible ();
            m_btnMoveUp.Enabled = false;
            m_btnMoveDown.Enabled = false;
            }

        private void m_btnOk_Click ( object sender, EventArgs e )
            {
            CustomColumnInfo info;
            // Copies width, visibility and display index from each row to the entry with the same
            // name, before UpdateListView applies the entries to the target columns.
            foreach ( CustomColumnInfo o in m_listViewColumn.Items )
                {
                info = m_lstCustomColumn.Find ( c => c.CustomName.Equals ( o.CustomName ));
                if ( null != info )
                    {
                    info.CustomWidth = o.CustomWidth;
                    info.CustomShow = o.CustomShow;
                    info.CustomDisplayIndex = o.CustomDisplayIndex;
                    }
                }
            UpdateListView ();
            // Detaches the rows from the dialog's list so the same entry objects can be added
            // again the next time the form loads.
            m_listViewColumn.Items.Clear ();
            m_listViewColumn.Columns.Clear ();
            m_listViewColumn.Clear ();
            foreach ( CustomColumnInfo o in m_lstCustomColumn )
                m_listViewColumn.Items.Remove(o);

            DialogResult = DialogResult.OK;
            }

        private void m_btnCancel_Click ( object sender, EventArgs e )
            {
            m_listViewColumn.Items.Clear ();
            m_listViewColumn.Columns.Clear ();
            m_listViewColumn.Clear ();
            foreach ( CustomColumnInfo o in m_lstCustomColumn )
                m_listViewColumn.Items.Remove(o);

            DialogResult = DialogResult.Cancel;
            }

        private void m_btnMoveUp_Click ( object sender, EventArgs e )
            {
            ListView.SelectedListViewItemCollection selItems = m_listViewColumn.SelectedItems;
            foreach ( CustomColumnInfo o in selItems )
                {
                // MultiSelect is off, so at most one row is handled. No bounds check is made here
                // because the button is only enabled for rows at index 2 or more, so idx-1 is at
                // least 1 and the pinned row 0 is never displaced.
                int idx = o.Index;
                // The row and its upper neighbour swap display indices, e.g. 3 and 2 become 2 and
                // 3; the row is then reinserted one place up so the list order keeps matching
                // display index.
                o.CustomDisplayIndex = o.CustomDisplayIndex - 1;
                CustomColumnInfo prevO = (CustomColumnInfo) m_listViewColumn.Items[idx-1];
                prevO.CustomDisplayIndex = prevO.CustomDisplayIndex + 1;
                m_ignoreNotifications = true;
                m_listViewColumn.Items.RemoveAt ( idx);
                m_listViewColumn.Items.Insert ( idx - 1, o );
                m_ignoreNotifications = false;
                m_listViewColumn.Items[idx - 1].Selected = true;
                m_listViewColumn.Items[idx - 1].EnsureVisible ();
                }
            m_listViewColumn.Focus ();
            }

        private void m_btnMoveDown_Click(object sender, EventArgs e)
            {
            ListView.SelectedListViewItemCollection selItems = m_listViewColumn.SelectedItems;
            foreach (CustomColumnInfo o in selItems)
                {
                int idx = o.Index;

                // On the last row there is nowhere to move, so only focus is restored.
                if ((m_listViewColumn.Items.Count - 1) == idx)
                {
                    m_listViewColumn.Focus();
                    return;
                }
                o.CustomDisplayIndex = o.CustomDisplayIndex + 1;
                CustomColumnInfo prevO = (CustomColumnInfo)m_listViewColumn.Items[idx + 1];
                prevO.CustomDisplayIndex = prevO.CustomDisplayIndex - 1;
                m_ignoreNotifications = true;
                m_listViewColumn.Items.RemoveAt(idx);
                m_listViewColumn.Items.Insert(idx + 1, o);
                m_ignoreNotifications = false;
                m_listViewColumn.Items[idx + 1].Selected = true;
                m_listViewColumn.Items[idx + 1].EnsureVisible ();
                }
            m_listViewColumn.Focus ();
            }

        private void m_listViewColumn_ItemChecked(object sender, ItemCheckedEventArgs e)
            {
            CustomColumnInfo info = (CustomColumnInfo) e.Item;
            if ( null == info )
                return;
            // Unchecking the display-index-0 row is undone at once, so the pinned column is always
            // shown.
            if ( 0 == info.CustomDisplayIndex )
                {
                info.Checked = true;
                return;
                }
            // Every check change selects its row, including changes raised while rows are added or
            // reinserted by code.
            info.Selected = true;
            if ( m_ignoreNotifications )
                return;
            // Each user click toggles CustomShow once; CustomShow, not Checked, is what OK applies
            // to the target.
            if ( info.CustomShow )
                info.CustomShow = false;
            else
                info.CustomShow = true;
            }

        private void m_listViewColumn_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
            {
            ListView.SelectedListViewItemCollection selItems = m_listViewColumn.SelectedItems;
            foreach (CustomColumnInfo o in selItems)
                {
                int idx = o.Index;
                // Row 1 can't move up because that would swap it with the pinned row 0, and row 0
                // can move neither way; e.g. with 5 rows, row 1 allows only down and row 4 only
                // up.
                if ( 1 >= idx)
                    m_btnMoveUp.Enabled = false;
                else
                    m_btnMoveUp.Enabled = true;
                if ( (m_listViewColumn.Items.Count -1) == idx || 1 > idx)
                    m_btnMoveDown.Enabled = false;
                else
                    m_btnMoveDown.Enabled = true;
                }
            }
        #endregion

        #region Overrides
        protected override void Dispose (bool disposing)
            {
            if (disposing && (components != null))
                {
                components.Dispose();
                }

            base.Dispose (disposing);
            }
        #endregion
        #region Properties
        /// <summary>
        /// Write-only, and read only in PopulateCheckedListBox, which runs on Load. The constructor
        /// resets it to false, so it takes effect when set after construction and before the form
        /// is shown.
        /// </summary>
        public bool ViewAllMode
            {
            set{ m_listView_ViewAllMode = value;}
            }
        #endregion
        #region Private Fields
        List<CustomColumnInfo> m_lstCustomColumn;//array to hold view column info, should be in sync with listview column
        ListView m_listView;
        bool m_listView_ViewAllMode;//must be set before CustomColumnsForm constructor
        /// <summary>
        /// Set true while rows are added or reinserted by code, so m_listViewColumn_ItemChecked
        /// doesn't treat those changes as user toggles.
        /// </summary>
        bool     m_ignoreNotifications;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.Button m_btnOk;
        private System.Windows.Forms.Button m_btnMoveUp;
        private System.Windows.Forms.Button m_btnMoveDown;
        private System.Windows.Forms.ListView m_listViewColumn;
        private System.Windows.Forms.Label m_labelShowHideColumns;
        #endregion

        /// <summary>
        /// Creates the controls, applies their layout and text from the form's resources, and wires
        /// the button, list and form events; OK acts as the accept button and Cancel as the cancel
        /// button.
        /// </summary>
        private void InitializeComponent()
            {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CustomColumnsForm));
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnOk = new System.Windows.Forms.Button();
            this.m_btnMoveUp = new System.Windows.Forms.Button();
            this.m_btnMoveDown = new System.Windows.Forms.Button();
            this.m_listViewColumn = new System.Windows.Forms.ListView();
            this.m_labelShowHideColumns = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_btnCancel
            // 
            resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            // 
            // m_btnOk
            // 
            resources.ApplyResources(this.m_btnOk, "m_btnOk");
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.UseVisualStyleBackColor = true;
            this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
            // 
            // m_btnMoveUp
            // 
            resources.ApplyResources(this.m_btnMoveUp, "m_btnMoveUp");
            this.m_btnMoveUp.Name = "m_btnMoveUp";
            this.m_btnMoveUp.UseVisualStyleBackColor = true;
            this.m_btnMoveUp.Click += new System.EventHandler(this.m_btnMoveUp_Click);
            // 
            // m_btnMoveDown
            // 
            resources.ApplyResources(this.m_btnMoveDown, "m_btnMoveDown");
            this.m_btnMoveDown.Name = "m_btnMoveDown";
            this.m_btnMoveDown.UseVisualStyleBackColor = true;
            this.m_btnMoveDown.Click += new System.EventHandler(this.m_btnMoveDown_Click);
            // 
            // m_listViewColumn
            // 
            this.m_listViewColumn.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            resources.ApplyResources(this.m_listViewColumn, "m_listViewColumn");
            this.m_listViewColumn.AutoArrange = false;
            this.m_listViewColumn.CheckBoxes = true;
            this.m_listViewColumn.FullRowSelect = true;
            this.m_listViewColumn.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.m_listViewColumn.HideSelection = false;
            this.m_listViewColumn.MultiSelect = false;
            this.m_listViewColumn.Name = "m_listViewColumn";
            this.m_listViewColumn.UseCompatibleStateImageBehavior = false;
            this.m_listViewColumn.View = System.Windows.Forms.View.Details;
            this.m_listViewColumn.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.m_listViewColumn_ItemChecked);
            this.m_listViewColumn.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.m_listViewColumn_ItemSelectionChanged);
            // 
            // m_labelShowHideColumns
            // 
            resources.ApplyResources(this.m_labelShowHideColumns, "m_labelShowHideColumns");
            this.m_labelShowHideColumns.Name = "m_labelShowHideColumns";
            // 
            // CustomColumnsForm
            // 
            this.AcceptButton = this.m_btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.ControlBox = false;
            this.Controls.Add(this.m_labelShowHideColumns);
            this.Controls.Add(this.m_listViewColumn);
            this.Controls.Add(this.m_btnMoveDown);
            this.Controls.Add(this.m_btnMoveUp);
            this.Controls.Add(this.m_btnOk);
            this.Controls.Add(this.m_btnCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomColumnsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.CustomColumnsForm_Shown);
            this.Load += new System.EventHandler(this.CustomColumnsForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

            }
        }//class

   /// <summary>
   /// subclass of listviewitem, with an index and display index to hold display info
   /// </summary>
   internal class CustomColumnInfo : ListViewItem
        {
        private string m_name;
        private int    m_width;
        private int    m_displayIndex;
        private int    m_index;
        private bool   m_bShow;
        /// <summary>
        /// The row text is the column name; the Custom properties hold the target column's state
        /// separately from the item's own Checked and Index.
        /// </summary>
        public  CustomColumnInfo (string str) : base (str) {  }
        public string CustomName
            {
            set {m_name = value;}
            get {return m_name;}
            }
        public int CustomWidth
            {
            set {m_width = value;}
            get {return m_width;}
            }
        /// <summary>
        /// The column's position in the target list; 0 marks the pinned column, which can't be
        /// hidden or moved.
        /// </summary>
        public int CustomDisplayIndex
            {
            set {m_displayIndex = value;}
            get {return m_displayIndex;}
            }
        public int CustomIndex
            {
            set {m_index = value;}
            get {return m_index;}
            }
        public bool CustomShow
            {
            set {m_bShow = value;}
            get {return m_bShow;}
            }
        }
    }//namespace
