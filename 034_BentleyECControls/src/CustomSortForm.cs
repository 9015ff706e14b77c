/*
 * A Windows Forms dialog that lets the user build an ordered list of up to four sort keys, each
 * with an ascending or descending choice. Setting Fields fills all four combo boxes with the same
 * items: a "none" entry at index 0, then every visible field. Setting SortOrder then selects
 * entries by field name, and reading SortOrder returns the chosen slots in order. Slots cascade: a
 * later slot is forced to "none" and disabled while the slot before it is "none". The OK button
 * rejects a field chosen twice before it closes the dialog. Set Fields before SortOrder, because
 * name matching only searches the items already loaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Bentley.UI.Attributes;
using Bentley.EC.Presentation.View;
using Bentley.EC.Persistence.Query;
using Bentley.Exceptions;
using Bentley.UI.Controls.WinForms;
using Bentley.ECObjects.Schema;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Allows user to choose up to four fields and their sort direction.
    /// </summary>
    [DialogInformation(
        OpenKeyin = "NEEDSWORK_OPENKEYIN",
        CloseKeyin = "",
        EnglishTitle = "EC Custom Sort",
        FeatureTrackingId = "b8857bf0-3aa8-11e4-9f2a-6894231a2840",
        SourceFile = "$Source: ecservices/controls/content/CustomSortForm.cs $")]
    internal class CustomSortForm : Form
    {
        /// <summary>
        /// Container for designer-created components; it is disposed in Dispose.
        /// </summary>
        private IContainer components;
        private Button m_buttonOk;
        private Button m_buttonCancel;
        private TableLayoutPanel m_tableLayoutPanel1;
        private TableLayoutPanel m_tableLayoutPanel;
        private GroupBox m_groupBox1;
        private RadioButton m_radioButtonDesc1;
        private RadioButton m_radioButtonAsc1;
        private IECPropertyComboBox m_comboBox1;
        private GroupBox m_groupBox2;
        private RadioButton m_radioButtonDesc2;
        private RadioButton m_radioButtonAsc2;
        private IECPropertyComboBox m_comboBox2;
        private GroupBox m_groupBox3;
        private RadioButton m_radioButtonDesc3;
        private RadioButton m_radioButtonAsc3;
        private IECPropertyComboBox m_comboBox3;
        private GroupBox m_groupBox4;
        private RadioButton m_radioButtonDesc4;
        private RadioButton m_radioButtonAsc4;
        private IECPropertyComboBox m_comboBox4;
        private Panel panel1;
        private TableLayoutPanel m_tableLayoutPanelGroup1;
        private TableLayoutPanel m_tableLayoutPanelGroup2;
        private TableLayoutPanel m_tableLayoutPanelGroup3;
        private TableLayoutPanel m_tableLayoutPanelGroup4;

        /// <summary>
        /// Holds the full list as given, including invisible entries; the combo boxes show only the
        /// visible ones, so combo indexes do not line up with indexes in this list.
        /// </summary>
        private List<FieldDisplayInfo> m_fields = new List<FieldDisplayInfo>();

        #region Constructors

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        public CustomSortForm
            ()
        {
            this.InitializeComponent();

            DialogInformation.FeatureTrackOpen (this);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the order by clause.
        /// </summary>
        public IList<SortField> SortOrder
        {
            // Walks the four slots in order and adds a SortField for each slot whose index is not
            // 0 ("none"). For example, slot 1 = field A with Descending, slot 2 = field B with
            // Ascending, and slots 3–4 = none gives [A descending, B ascending]. EnableControls
            // keeps later slots at 0 after a "none", so the result has no gaps.
            get
            {
                List<SortField> sortFields = new List<SortField> ();

                int selectedIndex = this.m_comboBox1.SelectedIndex;
                if (selectedIndex != 0)
                    sortFields.Add (new SortField (GetFieldDisplayInfo(m_comboBox1, selectedIndex).Name, this.m_radioButtonAsc1.Checked));

                selectedIndex = this.m_comboBox2.SelectedIndex;
                if (selectedIndex != 0)
                    sortFields.Add (new SortField (GetFieldDisplayInfo(m_comboBox2, selectedIndex).Name, this.m_radioButtonAsc2.Checked));

                selectedIndex = this.m_comboBox3.SelectedIndex;
                if (selectedIndex != 0)
                    sortFields.Add (new SortField (GetFieldDisplayInfo(m_comboBox3, selectedIndex).Name, this.m_radioButtonAsc3.Checked));

                selectedIndex = this.m_comboBox4.SelectedIndex;
                if (selectedIndex != 0)
                    sortFields.Add (new SortField (GetFieldDisplayInfo(m_comboBox4, selectedIndex).Name, this.m_radioButtonAsc4.Checked));

                return sortFields;
            }

            // Applies at most the first four entries; extra entries are ignored. A slot past
            // value.Count keeps its previous selection, and an entry whose name is not among the
            // items leaves its slot unchanged.
            set
            {
                if (value.Count > 0)
                {
                    SelectField (this.m_comboBox1, m_radioButtonAsc1, m_radioButtonDesc1, value[0]);
                }

                if (value.Count > 1)
                {
                    SelectField (this.m_comboBox2, m_radioButtonAsc2, m_radioButtonDesc2, value[1]);
                }

                if (value.Count > 2)
                {
                    SelectField (this.m_comboBox3, m_radioButtonAsc3, m_radioButtonDesc3, value[2]);
                }

                if (value.Count > 3)
                {
                    SelectField (this.m_comboBox4, m_radioButtonAsc4, m_radioButtonDesc4, value[3]);
                }

                // Enable
                EnableControls ();
            }
        }

        /// <summary>
        /// Available field display information.
        /// </summary>
        public List<FieldDisplayInfo> Fields
        {
            get { return m_fields; }
            set
            {
                // A null list is rejected before any combo box is touched.
                if (null == value)
                    throw ThrowingPolicy.Apply (new ArgumentNullException ("Fields"));

                m_fields = value;

                // Indexes are saved before the items are cleared so the selection can be restored
                // afterwards. Restoring is by position, not by name, so a slot keeps the same
                // index even if the visible fields in that position changed.
                int index1 = this.m_comboBox1.SelectedIndex;
                int index2 = this.m_comboBox2.SelectedIndex;
                int index3 = this.m_comboBox3.SelectedIndex;
                int index4 = this.m_comboBox4.SelectedIndex;

                // Clear the items
                ComboBox[] comboBoxes = new ComboBox[] {this.m_comboBox1, this.m_comboBox2, this.m_comboBox3, this.m_comboBox4};
                foreach (ComboBox comboBox in comboBoxes)
                {
                    comboBox.Items.Clear ();
                    // Index 0 is always this "none" string; every "!= 0" and "== 0" check in the
                    // class relies on it.
                    comboBox.Items.Add (LocalizedStrings.SortByForm_None);

                    // Add visible fields
                    foreach (FieldDisplayInfo info in value)
                    {
                        // Invisible fields are never offered, so they cannot be chosen as sort
                        // keys.
                        if (info.Visible)
                        {
                            comboBox.Items.Add (info);
                        }
                    }
                }


                // Restore the selection
                SelectField (this.m_comboBox1, index1);
                // Each restore goes through the index overload, which falls back to "none" when
                // the old index no longer exists. For example, old index 5 with only three items
                // (none plus two fields) becomes 0.
                SelectField (this.m_comboBox2, index2);
                SelectField (this.m_comboBox3, index3);
                SelectField (this.m_comboBox4, index4);
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Handles the SelectedIndexChanged event of the ComboBox.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ComboBox_SelectedIndexChanged
            (
            object sender,
            EventArgs e
            )
        {
            // Wired to SelectionChangeCommitted on all four combo boxes, so it runs only for
            // user-made changes.
            EnableControls ();
        }

        /// <summary>
        /// Handles the Click event of the the buttonOK control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void buttonOK_Click
            (
            object sender,
            EventArgs e
            )
        {
            // All four combo boxes hold identical item lists, so equal indexes mean the same
            // field. Index 0 is "none", and several slots may be "none" at once.
            int index1 = this.m_comboBox1.SelectedIndex;
            int index2 = this.m_comboBox2.SelectedIndex;
            int index3 = this.m_comboBox3.SelectedIndex;
            int index4 = this.m_comboBox4.SelectedIndex;

            // For example, index1 = 2 and index2 = 2 reports the text of combo box 2. The early
            // return leaves the dialog open so the user can correct it.
            if (index2 != 0 && index2 == index1)
            {
                ReportError (this.m_comboBox2.Text);
                return;
            }
            if (index3 != 0)
            {
                if (index3 == index2 || index3 == index1)
                {
                    ReportError (this.m_comboBox3.Text);
                    return;
                }
            }
            if (index4 != 0)
            {
                if(index4 == index3 || index4 == index2 || index4 == index1)
                {
                    ReportError(this.m_comboBox4.Text);
                    return;
                }
            }


            // OK is set only after validation passes; Cancel gets its DialogResult from the
            // designer setting on the Cancel button.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void ReportError(string columnName)
        {
            string title = LocalizedStrings.SortByForm_Title;
            // Inserts the offending combo box text into the localized error message and shows it
            // modally over this form.
            string message = string.Format(LocalizedStrings.SortByForm_Error, columnName);
            RightToLeftAwareMessageBox.Show(this, message, title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Move forward on the control selection for current selection
        /// </summary>
        private void EnableControls()
        {
            // The checks run in order, so clearing one slot ripples down. For example, setting
            // slot 1 to "none" forces slot 2 to 0, which then forces slot 3 and slot 4 to 0.
            if (this.m_comboBox1.SelectedIndex == 0)
                this.m_comboBox2.SelectedIndex = 0;

            if (this.m_comboBox2.SelectedIndex == 0)
                this.m_comboBox3.SelectedIndex = 0;

            if (this.m_comboBox3.SelectedIndex == 0)
                this.m_comboBox4.SelectedIndex = 0;

            // Group n+1 is enabled only while slot n holds a field; group 1 is never disabled
            // here.
            this.m_groupBox2.Enabled = this.m_comboBox1.SelectedIndex > 0;
            this.m_groupBox3.Enabled = this.m_comboBox2.SelectedIndex > 0;
            this.m_groupBox4.Enabled = this.m_comboBox3.SelectedIndex > 0;
        }

        /// <summary>
        /// Select the filed by SortField
        /// </summary>
        /// <param name="comboBox">The combo box</param>
        /// <param name="radioButtonAsc">The ascending button</param>
        /// <param name="radioButtonDesc">The descending button</param>
        /// <param name="sortField">The sortField</param>
        private void SelectField
            (
            ComboBox comboBox,
            RadioButton radioButtonAsc,
            RadioButton radioButtonDesc,
            SortField sortField
            )
        {
            // Scans the items, skipping the "none" string because the cast gives null. The first
            // item whose Name equals the sort field's name wins. Checking one radio button clears
            // its partner because both sit in the same container.
            for (int index = 0; index < comboBox.Items.Count; index++)
            {
                FieldDisplayInfo fieldDisplayInfo = comboBox.Items[index] as FieldDisplayInfo;
                if (null != fieldDisplayInfo && fieldDisplayInfo.Name == sortField.Name)
                {
                    comboBox.SelectedItem = fieldDisplayInfo;

                    if (sortField.SortAscending)
                        radioButtonAsc.Checked = true;
                    else
                        radioButtonDesc.Checked = true;

                    return;
                }
            }
        }

        /// <summary>
        /// Select the filed by comboBox's index
        /// </summary>
        /// <param name="comboBox">The combo box</param>
        /// <param name="index">The combo box' index</param>
        private void SelectField
            (
            ComboBox comboBox,
            int index
            )
        {
            // -1 (no selection) or an index past the end of the current items selects "none"
            // instead.
            if (-1 != index && index < comboBox.Items.Count)
                comboBox.SelectedIndex = index;
            else
                comboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Get the FieldDisplayInfo by comboBox's index
        /// </summary>
        /// <param name="comboBox">The combo box</param>
        /// <param name="index">The combo box' index</param>
        /// <returns>The FieldDisplayInfo</returns>
        private FieldDisplayInfo GetFieldDisplayInfo
            (
            ComboBox comboBox,
            int index
            )
        {
            // Ignores index and reads SelectedItem directly; the result is null when "none" is
            // selected.
            return comboBox.SelectedItem as FieldDisplayInfo;
        }

        #endregion

        #region Designer

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose
            (
            bool disposing
            )
        {
            // Components are disposed only on an explicit Dispose, not during finalization.
            if (disposing && (components != null))
            {
                components.Dispose ();
            }
            base.Dispose (disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomSortForm));
            this.m_tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_buttonOk = new System.Windows.Forms.Button();
            this.m_buttonCancel = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_tableLayoutPanelGroup1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_radioButtonDesc1 = new System.Windows.Forms.RadioButton();
            this.m_comboBox1 = new IECPropertyComboBox();
            this.m_radioButtonAsc1 = new System.Windows.Forms.RadioButton();
            this.m_groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_tableLayoutPanelGroup2 = new System.Windows.Forms.TableLayoutPanel();
            this.m_radioButtonDesc2 = new System.Windows.Forms.RadioButton();
            this.m_comboBox2 = new IECPropertyComboBox();
            this.m_radioButtonAsc2 = new System.Windows.Forms.RadioButton();
            this.m_groupBox3 = new System.Windows.Forms.GroupBox();
            this.m_tableLayoutPanelGroup3 = new System.Windows.Forms.TableLayoutPanel();
            this.m_radioButtonDesc3 = new System.Windows.Forms.RadioButton();
            this.m_comboBox3 = new IECPropertyComboBox();
            this.m_radioButtonAsc3 = new System.Windows.Forms.RadioButton();
            this.m_groupBox4 = new System.Windows.Forms.GroupBox();
            this.m_tableLayoutPanelGroup4 = new System.Windows.Forms.TableLayoutPanel();
            this.m_radioButtonDesc4 = new System.Windows.Forms.RadioButton();
            this.m_comboBox4 = new IECPropertyComboBox();
            this.m_radioButtonAsc4 = new System.Windows.Forms.RadioButton();
            this.m_tableLayoutPanel1.SuspendLayout();
            this.m_tableLayoutPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.m_groupBox1.SuspendLayout();
            this.m_tableLayoutPanelGroup1.SuspendLayout();
            this.m_groupBox2.SuspendLayout();
            this.m_tableLayoutPanelGroup2.SuspendLayout();
            this.m_groupBox3.SuspendLayout();
            this.m_tableLayoutPanelGroup3.SuspendLayout();
            this.m_groupBox4.SuspendLayout();
            this.m_tableLayoutPanelGroup4.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_tableLayoutPanel1
            // 
            this.m_tableLayoutPanel1.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.m_tableLayoutPanel1, "m_tableLayoutPanel1");
            this.m_tableLayoutPanel1.Controls.Add(this.m_tableLayoutPanel, 0, 1);
            this.m_tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.m_tableLayoutPanel1.Name = "m_tableLayoutPanel1";
            // 
            // m_tableLayoutPanel
            // 
            resources.ApplyResources(this.m_tableLayoutPanel, "m_tableLayoutPanel");
            this.m_tableLayoutPanel.Controls.Add(this.m_buttonOk, 0, 0);
            this.m_tableLayoutPanel.Controls.Add(this.m_buttonCancel, 1, 0);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            // 
            // m_buttonOk
            // 
            resources.ApplyResources(this.m_buttonOk, "m_buttonOk");
            this.m_buttonOk.Name = "m_buttonOk";
            this.m_buttonOk.UseVisualStyleBackColor = true;
            this.m_buttonOk.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // m_buttonCancel
            // 
            resources.ApplyResources(this.m_buttonCancel, "m_buttonCancel");
            this.m_buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_buttonCancel.Name = "m_buttonCancel";
            this.m_buttonCancel.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.m_groupBox1);
            this.panel1.Controls.Add(this.m_groupBox2);
            this.panel1.Controls.Add(this.m_groupBox3);
            this.panel1.Controls.Add(this.m_groupBox4);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // m_groupBox1
            // 
            resources.ApplyResources(this.m_groupBox1, "m_groupBox1");
            this.m_groupBox1.Controls.Add(this.m_tableLayoutPanelGroup1);
            this.m_groupBox1.Name = "m_groupBox1";
            this.m_groupBox1.TabStop = false;
            // 
            // m_tableLayoutPanelGroup1
            // 
            resources.ApplyResources(this.m_tableLayoutPanelGroup1, "m_tableLayoutPanelGroup1");
            this.m_tableLayoutPanelGroup1.Controls.Add(this.m_radioButtonDesc1, 1, 1);
            this.m_tableLayoutPanelGroup1.Controls.Add(this.m_comboBox1, 0, 0);
            this.m_tableLayoutPanelGroup1.Controls.Add(this.m_radioButtonAsc1, 1, 0);
            this.m_tableLayoutPanelGroup1.Name = "m_tableLayoutPanelGroup1";
            // 
            // m_radioButtonDesc1
            // 
            resources.ApplyResources(this.m_radioButtonDesc1, "m_radioButtonDesc1");
            this.m_radioButtonDesc1.Name = "m_radioButtonDesc1";
            this.m_radioButtonDesc1.TabStop = true;
            this.m_radioButtonDesc1.UseVisualStyleBackColor = true;
            // 
            // m_comboBox1
            // 
            this.m_comboBox1.AllowItemTextWrapping = true;
            resources.ApplyResources(this.m_comboBox1, "m_comboBox1");
            this.m_comboBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBox1.FormattingEnabled = true;
            this.m_comboBox1.Name = "m_comboBox1";
            this.m_tableLayoutPanelGroup1.SetRowSpan(this.m_comboBox1, 2);
            this.m_comboBox1.SelectedProperty = null;
            this.m_comboBox1.ShowDisplayLabel = true;
            this.m_comboBox1.ShowToolTip = false;
            this.m_comboBox1.SelectionChangeCommitted += new System.EventHandler(this.ComboBox_SelectedIndexChanged);
            // 
            // m_radioButtonAsc1
            // 
            resources.ApplyResources(this.m_radioButtonAsc1, "m_radioButtonAsc1");
            this.m_radioButtonAsc1.Checked = true;
            this.m_radioButtonAsc1.Name = "m_radioButtonAsc1";
            this.m_radioButtonAsc1.TabStop = true;
            this.m_radioButtonAsc1.UseVisualStyleBackColor = true;
            // 
            // m_groupBox2
            // 
            resources.ApplyResources(this.m_groupBox2, "m_groupBox2");
            this.m_groupBox2.Controls.Add(this.m_tableLayoutPanelGroup2);
            this.m_groupBox2.Name = "m_groupBox2";
            this.m_groupBox2.TabStop = false;
            // 
            // m_tableLayoutPanelGroup2
            // 
            resources.ApplyResources(this.m_tableLayoutPanelGroup2, "m_tableLayoutPanelGroup2");
            this.m_tableLayoutPanelGroup2.Controls.Add(this.m_radioButtonDesc2, 1, 1);
            this.m_tableLayoutPanelGroup2.Controls.Add(this.m_comboBox2, 0, 0);
            this.m_tableLayoutPanelGroup2.Controls.Add(this.m_radioButtonAsc2, 1, 0);
            this.m_tableLayoutPanelGroup2.Name = "m_tableLayoutPanelGroup2";
            // 
            // m_radioButtonDesc2
            // 
            resources.ApplyResources(this.m_radioButtonDesc2, "m_radioButtonDesc2");
            this.m_radioButtonDesc2.Name = "m_radioButtonDesc2";
            this.m_radioButtonDesc2.TabStop = true;
            this.m_radioButtonDesc2.UseVisualStyleBackColor = true;
            // 
            // m_comboBox2
            // 
            this.m_comboBox2.AllowItemTextWrapping = true;
            resources.ApplyResources(this.m_comboBox2, "m_comboBox2");
            this.m_comboBox2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_comboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBox2.FormattingEnabled = true;
            this.m_comboBox2.Name = "m_comboBox2";
            this.m_tableLayoutPanelGroup2.SetRowSpan(this.m_comboBox2, 2);
            this.m_comboBox2.SelectedProperty = null;
            this.m_comboBox2.ShowDisplayLabel = true;
            this.m_comboBox2.ShowToolTip = false;
            this.m_comboBox2.SelectionChangeCommitted += new System.EventHandler(this.ComboBox_SelectedIndexChanged);
            // 
            // m_radioButtonAsc2
            // 
            resources.ApplyResources(this.m_radioButtonAsc2, "m_radioButtonAsc2");
            this.m_radioButtonAsc2.Checked = true;
            this.m_radioButtonAsc2.Name = "m_radioButtonAsc2";
            this.m_radioButtonAsc2.TabStop = true;
            this.m_radioButtonAsc2.UseVisualStyleBackColor = true;
            // 
            // m_groupBox3
            // 
            resources.ApplyResources(this.m_groupBox3, "m_groupBox3");
            this.m_groupBox3.Controls.Add(this.m_tableLayoutPanelGroup3);
            this.m_groupBox3.Name = "m_groupBox3";
            this.m_groupBox3.TabStop = false;
            // 
            // m_tableLayoutPanelGroup3
            // 
            resources.ApplyResources(this.m_tableLayoutPanelGroup3, "m_tableLayoutPanelGroup3");
            this.m_tableLayoutPanelGroup3.Controls.Add(this.m_radioButtonDesc3, 1, 1);
            this.m_tableLayoutPanelGroup3.Controls.Add(this.m_comboBox3, 0, 0);
            this.m_tableLayoutPanelGroup3.Controls.Add(this.m_radioButtonAsc3, 1, 0);
            this.m_tableLayoutPanelGroup3.Name = "m_tableLayoutPanelGroup3";
            // 
            // m_radioButtonDesc3
            // 
            resources.ApplyResources(this.m_radioButtonDesc3, "m_radioButtonDesc3");
            this.m_radioButtonDesc3.Name = "m_radioButtonDesc3";
            this.m_radioButtonDesc3.TabStop = true;
            this.m_radioButtonDesc3.UseVisualStyleBackColor = true;
            // 
            // m_comboBox3
            // 
            this.m_comboBox3.AllowItemTextWrapping = true;
            resources.ApplyResources(this.m_comboBox3, "m_comboBox3");
            this.m_comboBox3.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_comboBox3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBox3.FormattingEnabled = true;
            this.m_comboBox3.Name = "m_comboBox3";
            this.m_tableLayoutPanelGroup3.SetRowSpan(this.m_comboBox3, 2);
            this.m_comboBox3.SelectedProperty = null;
            this.m_comboBox3.ShowDisplayLabel = true;
            this.m_comboBox3.ShowToolTip = false;
            this.m_comboBox3.SelectionChangeCommitted += new System.EventHandler(this.ComboBox_SelectedIndexChanged);
            // 
            // m_radioButtonAsc3
            // 
            resources.ApplyResources(this.m_radioButtonAsc3, "m_radioButtonAsc3");
            this.m_radioButtonAsc3.Checked = true;
            this.m_radioButtonAsc3.Name = "m_radioButtonAsc3";
            this.m_radioButtonAsc3.TabStop = true;
            this.m_radioButtonAsc3.UseVisualStyleBackColor = true;
            // 
            // m_groupBox4
            // 
            resources.ApplyResources(this.m_groupBox4, "m_groupBox4");
            this.m_groupBox4.Controls.Add(this.m_tableLayoutPanelGroup4);
            this.m_groupBox4.Name = "m_groupBox4";
            this.m_groupBox4.TabStop = false;
            // 
            // m_tableLayoutPanelGroup4
            // 
            resources.ApplyResources(this.m_tableLayoutPanelGroup4, "m_tableLayoutPanelGroup4");
            this.m_tableLayoutPanelGroup4.Controls.Add(this.m_radioButtonDesc4, 1, 1);
            this.m_tableLayoutPanelGroup4.Controls.Add(this.m_comboBox4, 0, 0);
            this.m_tableLayoutPanelGroup4.Controls.Add(this.m_radioButtonAsc4, 1, 0);
            this.m_tableLayoutPanelGroup4.Name = "m_tableLayoutPanelGroup4";
            // 
            // m_radioButtonDesc4
            // 
            resources.ApplyResources(this.m_radioButtonDesc4, "m_radioButtonDesc4");
            this.m_radioButtonDesc4.Name = "m_radioButtonDesc4";
            this.m_radioButtonDesc4.TabStop = true;
            this.m_radioButtonDesc4.UseVisualStyleBackColor = true;
            // 
            // m_comboBox4
            // 
            this.m_comboBox4.AllowItemTextWrapping = true;
            resources.ApplyResources(this.m_comboBox4, "m_comboBox4");
            this.m_comboBox4.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_comboBox4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBox4.FormattingEnabled = true;
            this.m_comboBox4.Name = "m_comboBox4";
            this.m_tableLayoutPanelGroup4.SetRowSpan(this.m_comboBox4, 2);
            this.m_comboBox4.SelectedProperty = null;
            this.m_comboBox4.ShowDisplayLabel = true;
            this.m_comboBox4.ShowToolTip = false;
            this.m_comboBox4.SelectionChangeCommitted += new System.EventHandler(this.ComboBox_SelectedIndexChanged);
            // 
            // m_radioButtonAsc4
            // 
            resources.ApplyResources(this.m_radioButtonAsc4, "m_radioButtonAsc4");
            this.m_radioButtonAsc4.Checked = true;
            this.m_radioButtonAsc4.Name = "m_radioButtonAsc4";
            this.m_radioButtonAsc4.TabStop = true;
            this.m_radioButtonAsc4.UseVisualStyleBackColor = true;
            // 
            // CustomSortForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_tableLayoutPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomSortForm";
            this.ShowIcon = false;
            this.m_tableLayoutPanel1.ResumeLayout(false);
            this.m_tableLayoutPanel1.PerformLayout();
            this.m_tableLayoutPanel.ResumeLayout(false);
            this.m_tableLayoutPanel.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.m_groupBox1.ResumeLayout(false);
            this.m_tableLayoutPanelGroup1.ResumeLayout(false);
            this.m_tableLayoutPanelGroup1.PerformLayout();
            this.m_groupBox2.ResumeLayout(false);
            this.m_tableLayoutPanelGroup2.ResumeLayout(false);
            this.m_tableLayoutPanelGroup2.PerformLayout();
            this.m_groupBox3.ResumeLayout(false);
            this.m_tableLayoutPanelGroup3.ResumeLayout(false);
            this.m_tableLayoutPanelGroup3.PerformLayout();
            this.m_groupBox4.ResumeLayout(false);
            this.m_tableLayoutPanelGroup4.ResumeLayout(false);
            this.m_tableLayoutPanelGroup4.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
