/*
 * Runs a modal dialog where the user reorders fields, shows or hides them with checkboxes, and
 * sets the width of the selected one. The constructor copies every incoming entry into m_fields
 * but lists only those that allow show/hide. Each list item is tagged with its copy, so checkbox,
 * width and move handlers write straight into the copies. Move Up/Down reorders both the list view
 * and m_fields while stepping over entries the list does not show. The caller reads Fields after
 * the dialog closes with OK, and the Enable helpers recompute button states after each change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Bentley.EC.AbstractUI;
using Bentley.EC.Presentation.View;
using Bentley.UI.Attributes;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// Dialog metadata; the constructor passes this form to DialogInformation.FeatureTrackOpen once
    /// the list has been filled.
    /// </summary>
    [DialogInformation (
        OpenKeyin = "NEEDSWORK_OPENKEYIN",
        CloseKeyin = "",
        EnglishTitle = "EC Field Customize",
        FeatureTrackingId = "b88c0bad-3aa8-11e4-a356-6894231a2840",
        SourceFile = "$Source: ecservices/controls/content/FieldCustomizeForm.cs $"
    )]
    internal class FieldCustomizeForm : Form
        {
        /// <summary>
        /// Designer container released in Dispose; InitializeComponent creates its controls without
        /// adding them to it.
        /// </summary>
        private IContainer components;
        private Label m_labelTitle;
        private Button m_buttonMoveUp;
        private Button m_buttonMoveDown;
        private Button m_buttonShow;
        private Button m_buttonHide;
        private Label m_label1;
        private Label m_label2;
        private Button m_buttonCancel;
        private Button m_buttonOk;
        private NumericUpDown m_numericUpDownWidth;
        private Label m_label3;
        private Button m_buttonSelectAll;
        private Button m_buttonClearAll;
        /// <summary>
        /// Single-column checked list in Details view; each item's Tag holds the FieldDisplayInfo
        /// copy it edits, and the item order mirrors the relative order of the show/hide-able
        /// entries in m_fields.
        /// </summary>
        private ListView m_listView;
        private ColumnHeader columnHeader1;

        private int m_defaultWidth = 100;
        /// <summary>
        /// Holds copies of all fields, including those that cannot be shown or hidden, in the order
        /// that Fields hands back.
        /// </summary>
        List<FieldDisplayInfo> m_fields = new List<FieldDisplayInfo> ();

        /// <summary>
        /// Builds the list from the given entries; nothing here changes the entries passed in, only
        /// their copies.
        /// </summary>
        public FieldCustomizeForm (List<FieldDisplayInfo> fieldDisplayInfos)
            {
            InitializeComponent ();

            // This serves 2 purposes: avoiding horizontal scroll bar, making column highlighting extend to the right edge of the list
            m_listView.Columns [0].Width = -1;

            // Input order is kept, so m_fields starts in the same order as fieldDisplayInfos.
            foreach (FieldDisplayInfo field in fieldDisplayInfos)
                {
                // To support "Cancel" we need to copy the objects
                FieldDisplayInfo fieldCopy = ContentModelObserver.CopyField (field);

                // Every copy goes into m_fields, even ones left out of the list, so the reordered
                // result still contains them.
                m_fields.Add (fieldCopy);

                // Only add fields that are allowed to show/hide
                if (fieldCopy.AllowShowHide)
                    {
                    ListViewItem item = new ListViewItem ();
                    item.Text = fieldCopy.Label;
                    item.Checked = fieldCopy.Visible;
                    // The Tag link is how the check, selection and width handlers find the copy to
                    // update.
                    item.Tag = fieldCopy;
                    m_listView.Items.Add (item);
                    }
                }

            DialogInformation.FeatureTrackOpen (this);
            }

        public int DefaultWidth
            {
            get { return m_defaultWidth; }
            set { m_defaultWidth = value; }
            }

        /// <summary>
        /// Returns the live list of copies, reflecting any moves, Visible changes and Width edits
        /// made in the dialog.
        /// </summary>
        public List<FieldDisplayInfo> Fields
            {
            get { return m_fields; }
            }

        /// <summary>
        /// Sets the result before closing so ShowDialog returns OK.
        /// </summary>
        private void buttonOK_Click (object sender, EventArgs e)
            {
            DialogResult = DialogResult.OK;
            Close ();
            }

        /// <summary>
        /// Runs after construction; button states are set before selecting the first item, and OK
        /// is disabled last.
        /// </summary>
        private void FieldCustomizeForm_Load (object sender, EventArgs e)
            {
            EnableMoveButtons ();
            EnableShowButtons ();
            if (0 < m_listView.Items.Count)
                m_listView.Items [0].Selected = true;
            // Selecting item 0 above raises ItemSelectionChanged, which sets the width box; if
            // that value differs from the box's starting 100, ValueChanged fires and enables OK,
            // so OK has to be disabled after the selection.
            m_buttonOk.Enabled = false;
            }

        /// <summary>
        /// Move Up is only enabled when the selected item is not at index 0, so MoveItem never
        /// inserts at -1.
        /// </summary>
        private void m_buttonMoveUp_Click (object sender, EventArgs e)
            {
            ListViewItem itemUp = SelectedItem;
            if (null != itemUp)
                MoveItem (itemUp, -1);
            }

        private void m_buttonMoveDown_Click (object sender, EventArgs e)
            {
            ListViewItem itemDown = SelectedItem;
            if (null != itemDown)
                MoveItem (itemDown, 1);
            }

        /// <summary>
        /// Checking the item raises ItemChecked, which writes Visible to the copy and refreshes the
        /// buttons.
        /// </summary>
        private void m_buttonShow_Click (object sender, EventArgs e)
            {
            ListViewItem item = SelectedItem;
            if (null != item)
                item.Checked = true;
            // Returns focus to the list so keyboard navigation continues there after a button
            // click.
            m_listView.Focus ();
            }

        private void m_buttonHide_Click (object sender, EventArgs e)
            {
            ListViewItem item = SelectedItem;
            if (null != item)
                item.Checked = false;
            m_listView.Focus ();
            }

        /// <summary>
        /// Checks every item; each change goes through ItemChecked, so every listed copy becomes
        /// visible.
        /// </summary>
        private void m_buttonSelectAll_Click (object sender, EventArgs e)
            {
            SelectAll (true);
            }

        private void m_buttonClearAll_Click (object sender, EventArgs e)
            {
            SelectAll (false);
            }

        /// <summary>
        /// Writes the box value into the selected item's copy as a whole number and enables OK;
        /// with no single selection it does nothing.
        /// </summary>
        private void m_numericUpDownWidth_ValueChanged (object sender, EventArgs e)
            {
            ListViewItem item = SelectedItem;
            if (null != item)
                {
                FieldDisplayInfo field = item.Tag as FieldDisplayInfo;
                field.Width = Decimal.ToInt32 (m_numericUpDownWidth.Value);

                m_buttonOk.Enabled = true;
                }
            }

        /// <summary>
        /// Only the newly selected item is handled; the matching deselect event of the previous
        /// item is ignored.
        /// </summary>
        private void m_listView_ItemSelectionChanged (object sender, ListViewItemSelectionChangedEventArgs e)
            {
            if (e.IsSelected)
                {
                FieldDisplayInfo field = e.Item.Tag as FieldDisplayInfo;

                EnableMoveButtons ();
                EnableShowButtons ();
                // The box accepts 0 to 999 (Minimum is left at its default of 0), so the field's
                // width must fall in that range.
                m_numericUpDownWidth.Value = Convert.ToInt32 (field.Width);
                }
            }

        /// <summary>
        /// Keeps the copy's Visible flag equal to the checkbox and refreshes the Show/Hide and
        /// Select All/Clear All buttons.
        /// </summary>
        private void m_listView_ItemChecked (object sender, ItemCheckedEventArgs e)
            {
            FieldDisplayInfo field = e.Item.Tag as FieldDisplayInfo;
            field.Visible = e.Item.Checked;

            EnableShowButtons ();
            m_buttonOk.Enabled = true;
            EnableSelectClearButtons ();
            }

        /// <summary>
        /// MultiSelect is off, so there is at most one selected item; any other count yields null
        /// and callers skip their action.
        /// </summary>
        private ListViewItem SelectedItem
            {
            get
                {
                if  (1 == m_listView.SelectedIndices.Count)
                    return m_listView.Items [m_listView.SelectedIndices [0]];
                else
                    return null;
                }
            }

        /// <summary>
        /// Select All is enabled while at least one item is unchecked, Clear All while at least one
        /// is checked; with an empty list both end up disabled.
        /// </summary>
        private void EnableSelectClearButtons ()
            {
            m_buttonSelectAll.Enabled = (m_listView.CheckedItems.Count != m_listView.Items.Count);
            m_buttonClearAll.Enabled = (0 < m_listView.CheckedItems.Count);
            }

        private void EnableMoveButtons ()
            {
            ListViewItem item = SelectedItem;

            m_buttonMoveUp.Enabled = ((null != item) && (0 < item.Index));
            // Index is -1 for an item not in a list, which the 0 <= check excludes; the last item
            // cannot move down.
            m_buttonMoveDown.Enabled = ((null != item) && (0 <= item.Index) && (item.Index < m_listView.Items.Count - 1));
            }

        /// <summary>
        /// Exactly one of Show and Hide is enabled for a selected item, according to its check
        /// state; both are disabled with no selection.
        /// </summary>
        private void EnableShowButtons ()
            {
            ListViewItem item = SelectedItem;

            m_buttonShow.Enabled = ((null != item) && !item.Checked);
            m_buttonHide.Enabled = ((null != item) && item.Checked);
            }

        /// <summary>
        /// Sets all checkboxes to the given state, then refreshes the Select All/Clear All buttons.
        /// </summary>
        private void SelectAll (bool selected)
            {
            foreach (ListViewItem item in m_listView.Items)
                item.Checked = selected;

            EnableSelectClearButtons ();
            }

        /// <summary>
        /// direction is +1 or -1; the enabled state of the move buttons keeps index + direction
        /// within the list.
        /// </summary>
        private void MoveItem (ListViewItem item, int direction)
            {
            // Move the selected ListViewItem and ensure it's visible
            int index = item.Index;
            m_listView.Items.Remove (item);
            m_listView.Items.Insert (index + direction, item); // 1->next visible item, -1->previous visible item
            // Reinserting the item drops its selection, so it is selected again here, which also
            // refreshes the buttons and width box through ItemSelectionChanged.
            item.Selected = true;
            item.EnsureVisible ();
            m_listView.Focus ();

            // Move the corresponding FieldDisplayInfo in m_fields.
            // Note that m_fields contains ALL fields

            // Find out where to move it to, make sure we only consider visible fields
            FieldDisplayInfo field = item.Tag as FieldDisplayInfo;
            // Position of the copy among all fields, hidden ones included.
            index = m_fields.IndexOf (field);
            int newIndex = 0;
            // The target is the neighbouring entry that is also in the list. Example: m_fields [A,
            // H, B] with H not show/hide-able; moving A down finds B at 2, and after removing A
            // ([H, B]) inserting at 2 gives [H, B, A]. Moving B up from [A, H, B] finds A at 0 and
            // gives [B, A, H].
            if (1 == direction)
                newIndex = FindNextVisibleColumn (index);
            else
                newIndex = FindPreviousVisibleColumn (index);

            // We are not using a hidden field as reference point
            // so we need to explicitly remove the field before inserting
            m_fields.Remove (field);
            // Moving down, the removal shifts the found entry one place left, so inserting at its
            // old index puts the field just after it; moving up, the found index lies before the
            // field and is unaffected, so the field lands just before it.
            m_fields.Insert (newIndex, field);
            }

        /// <summary>
        /// Scans backwards from index for the nearest entry that appears in the list; 0 if none
        /// does.
        /// </summary>
        private int FindPreviousVisibleColumn (int index)
            {
            for (int i = index - 1; i >= 0; i--)
                {
                if (m_fields [i].AllowShowHide)
                    return i;
                }
            // Move Up is only enabled when an earlier list item exists, so a matching entry is
            // found before this fallback is reached.
            return 0;
            }

        /// <summary>
        /// Scans forwards from index for the nearest entry that appears in the list; m_fields.Count
        /// if none does.
        /// </summary>
        private int FindNextVisibleColumn (int index)
            {
            for (int i = index + 1; i < m_fields.Count; i++)
                {
                if (m_fields [i].AllowShowHide)
                    return i;
                }
            // Move Down is only enabled when a later list item exists, so a matching entry is
            // found before this fallback is reached.
            return m_fields.Count;
            }

        /// <summary>
        /// Standard form disposal: the designer container only when disposing, then the base form.
        /// </summary>
        protected override void Dispose (bool disposing)
            {
            if (disposing && (components != null))
                components.Dispose ();
            base.Dispose (disposing);
            }

        /// <summary>
        /// Creates and lays out the controls, applies localized text and layout from the form's
        /// resources, and wires the event handlers.
        /// </summary>
        private void InitializeComponent ()
            {
            ComponentResourceManager resources = new ComponentResourceManager (typeof (FieldCustomizeForm));
            this.m_labelTitle = new Label ();
            this.m_buttonMoveUp = new Button ();
            this.m_buttonMoveDown = new Button ();
            this.m_buttonShow = new Button ();
            this.m_buttonHide = new Button ();
            this.m_label1 = new Label ();
            this.m_label2 = new Label ();
            this.m_buttonCancel = new Button ();
            this.m_buttonOk = new Button ();
            this.m_numericUpDownWidth = new NumericUpDown ();
            this.m_label3 = new Label ();
            this.m_buttonSelectAll = new Button ();
            this.m_buttonClearAll = new Button ();
            this.m_listView = new ListView ();
            this.columnHeader1 = new ColumnHeader ();
            ((ISupportInitialize) (this.m_numericUpDownWidth)).BeginInit ();
            // Layout is suspended while controls are configured and resumed at the end.
            this.SuspendLayout ();
            //
            // m_labelTitle
            //
            resources.ApplyResources (this.m_labelTitle, "m_labelTitle");
            this.m_labelTitle.Name = "m_labelTitle";
            //
            // m_buttonMoveUp
            //
            resources.ApplyResources (this.m_buttonMoveUp, "m_buttonMoveUp");
            this.m_buttonMoveUp.Name = "m_buttonMoveUp";
            this.m_buttonMoveUp.UseVisualStyleBackColor = true;
            this.m_buttonMoveUp.Click += new EventHandler (this.m_buttonMoveUp_Click);
            //
            // m_buttonMoveDown
            //
            resources.ApplyResources (this.m_buttonMoveDown, "m_buttonMoveDown");
            this.m_buttonMoveDown.Name = "m_buttonMoveDown";
            this.m_buttonMoveDown.UseVisualStyleBackColor = true;
            this.m_buttonMoveDown.Click += new EventHandler (this.m_buttonMoveDown_Click);
            //
            // m_buttonShow
            //
            resources.ApplyResources (this.m_buttonShow, "m_buttonShow");
            this.m_buttonShow.Name = "m_buttonShow";
            this.m_buttonShow.UseVisualStyleBackColor = true;
            this.m_buttonShow.Click += new EventHandler (this.m_buttonShow_Click);
            //
            // m_buttonHide
            //
            resources.ApplyResources (this.m_buttonHide, "m_buttonHide");
            this.m_buttonHide.Name = "m_buttonHide";
            this.m_buttonHide.UseVisualStyleBackColor = true;
            this.m_buttonHide.Click += new EventHandler (this.m_buttonHide_Click);
            //
            // m_label1
            //
            resources.ApplyResources (this.m_label1, "m_label1");
            this.m_label1.Name = "m_label1";
            //
            // m_label2
            //
            resources.ApplyResources (this.m_label2, "m_label2");
            this.m_label2.Name = "m_label2";
            //
            // m_buttonCancel
            //
            resources.ApplyResources (this.m_buttonCancel, "m_buttonCancel");
            // Together with CancelButton below, Esc or the Cancel button closes the dialog with
            // Cancel without running any handler here.
            this.m_buttonCancel.DialogResult = DialogResult.Cancel;
            this.m_buttonCancel.Name = "m_buttonCancel";
            this.m_buttonCancel.UseVisualStyleBackColor = true;
            //
            // m_buttonOk
            //
            resources.ApplyResources (this.m_buttonOk, "m_buttonOk");
            this.m_buttonOk.Name = "m_buttonOk";
            this.m_buttonOk.UseVisualStyleBackColor = true;
            this.m_buttonOk.Click += new EventHandler (this.buttonOK_Click);
            //
            // m_numericUpDownWidth
            //
            resources.ApplyResources (this.m_numericUpDownWidth, "m_numericUpDownWidth");
            // Caps the width box at 999.
            this.m_numericUpDownWidth.Maximum = new decimal (new int [] { 999, 0, 0, 0 });
            this.m_numericUpDownWidth.Name = "m_numericUpDownWidth";
            // Starting value 100, which the first item's selection in Load replaces.
            this.m_numericUpDownWidth.Value = new decimal (new int [] { 100, 0, 0, 0 });
            this.m_numericUpDownWidth.ValueChanged += new EventHandler (this.m_numericUpDownWidth_ValueChanged);
            //
            // m_label3
            //
            resources.ApplyResources (this.m_label3, "m_label3");
            this.m_label3.BorderStyle = BorderStyle.Fixed3D;
            this.m_label3.Name = "m_label3";
            //
            // m_buttonSelectAll
            //
            resources.ApplyResources (this.m_buttonSelectAll, "m_buttonSelectAll");
            this.m_buttonSelectAll.Name = "m_buttonSelectAll";
            this.m_buttonSelectAll.UseVisualStyleBackColor = true;
            this.m_buttonSelectAll.Click += new EventHandler (this.m_buttonSelectAll_Click);
            //
            // m_buttonClearAll
            //
            resources.ApplyResources (this.m_buttonClearAll, "m_buttonClearAll");
            this.m_buttonClearAll.Name = "m_buttonClearAll";
            this.m_buttonClearAll.UseVisualStyleBackColor = true;
            this.m_buttonClearAll.Click += new EventHandler (this.m_buttonClearAll_Click);
            //
            // m_listView
            //
            resources.ApplyResources (this.m_listView, "m_listView");
            // Checkboxes drive the Visible flag through ItemChecked.
            this.m_listView.CheckBoxes = true;
            this.m_listView.Columns.AddRange (new ColumnHeader [] { this.columnHeader1 });
            this.m_listView.FullRowSelect = true;
            this.m_listView.HeaderStyle = ColumnHeaderStyle.None;
            // Keeps the selection highlighted while focus is on the buttons or width box.
            this.m_listView.HideSelection = false;
            // Single selection, which SelectedItem relies on.
            this.m_listView.MultiSelect = false;
            this.m_listView.Name = "m_listView";
            this.m_listView.UseCompatibleStateImageBehavior = false;
            this.m_listView.View = View.Details;
            this.m_listView.ItemChecked += new ItemCheckedEventHandler (this.m_listView_ItemChecked);
            this.m_listView.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler (this.m_listView_ItemSelectionChanged);
            //
            // columnHeader1
            //
            resources.ApplyResources (this.columnHeader1, "columnHeader1");
            //
            // FieldCustomizeForm
            //
            resources.ApplyResources (this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.m_buttonCancel;
            this.Controls.Add (this.m_listView);
            this.Controls.Add (this.m_buttonClearAll);
            this.Controls.Add (this.m_buttonSelectAll);
            this.Controls.Add (this.m_label3);
            this.Controls.Add (this.m_numericUpDownWidth);
            this.Controls.Add (this.m_buttonOk);
            this.Controls.Add (this.m_buttonCancel);
            this.Controls.Add (this.m_label2);
            this.Controls.Add (this.m_label1);
            this.Controls.Add (this.m_buttonHide);
            this.Controls.Add (this.m_buttonShow);
            this.Controls.Add (this.m_buttonMoveDown);
            this.Controls.Add (this.m_buttonMoveUp);
            this.Controls.Add (this.m_labelTitle);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FieldCustomizeForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            // Load runs after the constructor has filled the list, so its selection and button
            // setup see every item.
            this.Load += new EventHandler (this.FieldCustomizeForm_Load);
            ((ISupportInitialize) (this.m_numericUpDownWidth)).EndInit ();
            this.ResumeLayout (false);
            this.PerformLayout ();
            }
        }
    }
