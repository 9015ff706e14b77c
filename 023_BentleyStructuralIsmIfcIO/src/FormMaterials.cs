/*
 * Shows the materials the import session has collected in a grid, one row each with a checkbox,
 * the read-only IFC material name and an editable ISM material type. Each row comes from a
 * DataTable whose hidden column holds the ImpMaterial object. A type change in any row is written
 * onto that object and onto every checked row. The templates dialog can re-match all materials,
 * after which the grid is rebuilt from the session. OK saves the mapping templates and Cancel
 * flags the session's progress as canceled. Every close stores the window bounds, column widths
 * and the update-templates choice in settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Bentley.Structural.Ism.SynchronizerSupport;
using System.Collections;
using System.Linq;

namespace Bentley.Structural.Ism.IfcIO
{
    /// <summary>
    /// Dialog showing IFC material mappings
    /// </summary>
    internal class FormMaterials : Form
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="session">IFC import process</param>
        public FormMaterials(ImportSession session)
        {
            m_session = session;

            //This call is required by the Windows Form Designer.
            InitializeComponent();

            Icon = SynchronizerUiUtils.GetIsmIcon();

            // Name and DataPropertyName are both set to the shared column-name strings. The Name
            // lets the code look columns up with Columns[...], and the DataPropertyName binds the
            // IFC and type columns to DataTable columns of the same name. The table built in
            // FillMaterialMappingsList has no column named for the checkbox.
            m_colCheckBox.Name = m_colNameCheckBox;
            m_colCheckBox.DataPropertyName = m_colNameCheckBox;

            m_colIfcMaterial.Name = m_colNameIFCMaterial;
            m_colIfcMaterial.DataPropertyName = m_colNameIFCMaterial;

            m_colIsmMaterialType.Name = m_colNameISMType;
            m_colIsmMaterialType.DataPropertyName = m_colNameISMType;

            IsmHelpManager.RegisterForm(this, IsmHelpManager.Topic.ImportIfcMaterialMapForm);
        }


        /// <summary>
        /// Load settings
        /// </summary>
        private void LoadSettings()
        {
            // should we update templates?
            m_checkBoxUpdateTemplates.Checked = Settings.Default.UpdateMaterialMappingTemplates;

            // form position
            System.Drawing.Rectangle rect = Settings.Default.FormMaterialMappingsPosition;
            // Any zero or negative dimension returns here, which also skips restoring the column
            // widths below; the update-templates checkbox has already been set at this point.
            if (0 >= rect.Width || 0 >= rect.Height)
                return;
            // workaround in case user unplugs monitor
            bool visibleOnSomeMonitor = Array.Exists(Screen.AllScreens, (screen)=>screen.Bounds.Contains(rect));
            // The whole rectangle must lie on one screen for the position to be restored;
            // otherwise only the size is used so the form is not placed off-screen.
            if (visibleOnSomeMonitor)
                DesktopBounds = rect;
            else
                Size = new System.Drawing.Size(rect.Width, rect.Height);

            // column widths
            ArrayList colWidths = Settings.Default.MaterialsListColumnWidth;
            // With no saved widths, the designer's fill weights stay in place.
            if (null == colWidths)
                return;

            // Indexes 0, 1 and 2 follow the order SaveSettings writes them in, and the cast
            // requires each stored entry to be a boxed int.
            m_dataGridViewMaterials.Columns[m_colNameCheckBox].FillWeight = (int)colWidths[0];
            m_dataGridViewMaterials.Columns[m_colNameIFCMaterial].FillWeight = (int)colWidths[1];
            m_dataGridViewMaterials.Columns[m_colNameISMType].FillWeight = (int)colWidths[2];
        }

        /// <summary>
        /// List materials and their mappings
        /// </summary>
        private void FillMaterialMappingsList()
        {
            // get variable materials
            IEnumerable<ImpMaterial> impMaterials = m_session.Materials.GetCollected();

            // ism material types
            System.Collections.IEnumerable materialTypes = Enum.GetValues(typeof(IsmMaterialType));
            // Builds a one-column table with one row per IsmMaterialType value, used as the item
            // list of the type combo column.
            DataTable materialTypesTable = new DataTable();
            materialTypesTable.Columns.Add(m_colNameISMType);
            foreach (var materialType in materialTypes)
            {
                DataRow colRow = materialTypesTable.NewRow();
                colRow[m_colNameISMType] = materialType;
                materialTypesTable.Rows.Add(new object[] { colRow[m_colNameISMType] });
            }

            // Value and display both come from that single column, so each combo item's value and
            // its shown text are the same entry.
            m_colIsmMaterialType.DataSource = materialTypesTable;
            m_colIsmMaterialType.ValueMember = m_colNameISMType;
            m_colIsmMaterialType.DisplayMember = m_colNameISMType;

            // create collection of imp materials
            DataTable dataSource = new DataTable("DataTable");
            // A new table is built on every call, so assigning it as the data source replaces all
            // rows and drops any checkmarks the grid held.
            dataSource.Columns.Add(m_colNameIFCMaterial, typeof(String));
            dataSource.Columns.Add(m_colNameISMType, typeof(String));
            // The ImpMaterial object is kept in each row so that CellValueChanged can write edits
            // back to it.
            dataSource.Columns.Add(m_colNameImpMaterial, typeof(ImpMaterial));

            foreach (var impMaterial in impMaterials)
            {
                DataRow row             = dataSource.NewRow();
                // Only the displayed text is substituted for a null or empty name; the
                // ImpMaterial's own Name is not changed.
                row[m_colNameIFCMaterial] = String.IsNullOrEmpty(impMaterial.Name) ? "<undefined name>" : impMaterial.Name;
                // The type is stored as its enum name, which CellValueChanged later checks with
                // Enum.IsDefined and reads back with Enum.Parse.
                row[m_colNameISMType]     = impMaterial.MaterialType.ToString();
                row[m_colNameImpMaterial] = impMaterial;
                dataSource.Rows.Add(row);
            }

            m_dataGridViewMaterials.DataSource = dataSource;
            // The grid also generates a column for the object column; it is hidden so that only
            // the checkbox, name and type are shown.
            m_dataGridViewMaterials.Columns[m_colNameImpMaterial].Visible = false;
        }

        /// <summary>
        /// Save material mapping template if required
        /// </summary>
        private void SaveMaterialMappingTemplates()
        {
            // Updating the templates depends on the checkbox, but saving them happens on every OK.
            if (m_checkBoxUpdateTemplates.Checked)
                m_session.Materials.UpdateMaterialMappingTemplates();

            m_session.Materials.SaveMaterialMappingTemplates();
        }

        /// <summary>
        /// Save settings
        /// </summary>
        private void SaveSettings()
        {
            // form position
            System.Drawing.Rectangle rect = DesktopBounds;
            // Stored so that LoadSettings can restore it the next time the form opens.
            Settings.Default.FormMaterialMappingsPosition = rect;

            // column widths
            ArrayList colWidths = new ArrayList()
            {
                m_dataGridViewMaterials.Columns[m_colNameCheckBox].Width,
                m_dataGridViewMaterials.Columns[m_colNameIFCMaterial].Width,
                m_dataGridViewMaterials.Columns[m_colNameISMType].Width
            };

            // Widths are written in checkbox, IFC name, ISM type order, matching the indexes
            // LoadSettings reads.
            Settings.Default.MaterialsListColumnWidth = colWidths;

            // should update templates?
            Settings.Default.UpdateMaterialMappingTemplates = m_checkBoxUpdateTemplates.Checked;
            Settings.Default.Save();
        }

        /// <summary>
        /// Update list on apply templates event
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Additional data</param>
        private void OnApplyTemplates(Object sender, EventArgs e)
        {
            // Called back by the templates dialog: every collected material is re-matched and the
            // grid rebuilt so the new types appear, which also clears all checkmarks.
            m_session.Materials.MatchAllMaterials();
            FillMaterialMappingsList();
        }
        /// <summary>
        /// Form load
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Additional data</param>
        private void FormMaterials_Load(object sender, EventArgs e)
        {
            FillMaterialMappingsList();
            LoadSettings();

            Activate();         // else in some cases the form appears in the taskbar only
            BringToFront();     // Form.Activate() doesn't always bring the current form to front; bring form to the front explicitly
        }

        /// <summary>
        /// OK pressed
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Additional data</param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Templates are saved before closing; the close then stores the window settings
            // through FormClosing.
            SaveMaterialMappingTemplates();

            Close();
        }

        /// <summary>
        /// Cancel pressed
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Additional data</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Sets the shared session's progress to canceled; templates are not saved on this
            // path.
            m_session.Progress.Canceled = true;

            Close();
        }

        /// <summary>
        /// Handle mapping change by user
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Additional data</param>
        private void dataGridViewMaterials_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // this event can be fired during form initialization
            if (e.RowIndex < 0 || e.ColumnIndex == 0)
                return;

            // Events for header rows (row index below 0) and for column 0, the checkbox column and
            // first in the designer's column list, were ignored above. Only rows backed by a
            // DataRowView of the bound table go on.
            DataRowView rowView     = m_dataGridViewMaterials.Rows[e.RowIndex].DataBoundItem as DataRowView;
            DataRow row             = null == rowView ? null : rowView.Row;
            if (null == row)
                return;

            String materialTypeStr = row[m_colNameISMType] as String;
            // An empty value, or a string that is not the name of an IsmMaterialType member, is
            // ignored; Enum.IsDefined compares names case-sensitively.
            if (String.IsNullOrEmpty(materialTypeStr) || !Enum.IsDefined(typeof(IsmMaterialType), materialTypeStr))
                return;

            IsmMaterialType materialType = (IsmMaterialType)Enum.Parse(typeof(IsmMaterialType), materialTypeStr);

            // disable the event handling to prevent reentrance
            m_dataGridViewMaterials.CellValueChanged -= dataGridViewMaterials_CellValueChanged;

            // propagate value to rows of highlighted cells
            foreach (DataGridViewRow row1 in m_dataGridViewMaterials.Rows)
            {
                // skip the row the data is coming from
                if (row1.Index != e.RowIndex)
                    if (!((row1.Cells[m_colNameCheckBox].Value as bool?) ?? false))
                        continue;

                // Setting cell values inside this loop would raise CellValueChanged again, which
                // is why the handler is detached before the loop and attached again after it.
                rowView = row1.DataBoundItem as DataRowView;
                row = null == rowView ? null : rowView.Row;
                if (null == row)
                    continue;

                ImpMaterial mappedImpMaterial = row[m_colNameImpMaterial] as ImpMaterial;
                if (null == mappedImpMaterial)
                    continue;

                // Example: editing row 2 while rows 0 and 4 are checked gives rows 0, 2 and 4 the
                // new type on their ImpMaterial and in their type cell, and clears their
                // checkmarks. Unchecked rows 1 and 3 stay as they were.
                mappedImpMaterial.MaterialType = materialType;

                // clear checkmark
                row1.Cells[m_colNameCheckBox].Value = false;

                // manually update this cell value because it doesn't work otherwise
                row1.Cells[m_colNameISMType].Value = materialType;
            }

            // enable the event handling
            m_dataGridViewMaterials.CellValueChanged += dataGridViewMaterials_CellValueChanged;
        }

        /// <summary>
        /// Respond to checkbox being turned on/off
        /// Triggers cellchanged event to live update the data in other selected cells).
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Additional data</param>
        private void dataGridViewMaterials_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Checkbox and combo edits stay uncommitted until the cell is left. Committing on the
            // first dirty change raises CellValueChanged at once, so a new type spreads to the
            // checked rows as soon as it is picked.
            if (m_dataGridViewMaterials.IsCurrentCellDirty)
                m_dataGridViewMaterials.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        /// <summary>
        /// Select all
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Additional data</param>
        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            // Each assignment raises CellValueChanged for column 0, which that handler ignores, so
            // selecting rows changes no type.
            foreach (DataGridViewRow row in m_dataGridViewMaterials.Rows)
                row.Cells[m_colNameCheckBox].Value = true;
        }

        /// <summary>
        /// Deselect all
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Additional data</param>
        private void btnSelectNone_Click(object sender, EventArgs e)
        {
            // Clears every checkmark, so the next type change affects only the row being edited.
            foreach (DataGridViewRow row in m_dataGridViewMaterials.Rows)
                row.Cells[m_colNameCheckBox].Value = false;
        }

        /// <summary>
        /// Load templates
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Additional data</param>
        private void btnTemplates_Click(object sender, EventArgs e)
        {
            // Passes OnApplyTemplates so that the templates dialog can refresh this grid while it
            // is still open.
            FormMaterialMappingTemplates dlg = new FormMaterialMappingTemplates(m_session, OnApplyTemplates);
            if (DialogResult.OK != dlg.ShowDialog())
                return;

            // we need to refresh table because material types could update
            m_session.Materials.MatchAllMaterials();
            // Rebuilding replaces the grid's data source, so all checkmarks are cleared.
            FillMaterialMappingsList();
        }

        /// <summary>
        /// Save on closing
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Additional data</param>
        private void FormMaterials_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close, whether by OK, Cancel or the title bar.
            SaveSettings();
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if ( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMaterials));
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnOK = new System.Windows.Forms.Button();
            this.m_checkBoxUpdateTemplates = new System.Windows.Forms.CheckBox();
            this.m_groupBox = new System.Windows.Forms.GroupBox();
            this.m_btnSelectNone = new System.Windows.Forms.Button();
            this.m_btnSelectAll = new System.Windows.Forms.Button();
            this.m_dataGridViewMaterials = new System.Windows.Forms.DataGridView();
            this.m_colCheckBox = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.m_colIfcMaterial = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_colIsmMaterialType = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.m_btnTemplates = new System.Windows.Forms.Button();
            this.m_groupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridViewMaterials)).BeginInit();
            this.SuspendLayout();
            // 
            // m_btnCancel
            // 
            resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // m_btnOK
            // 
            resources.ApplyResources(this.m_btnOK, "m_btnOK");
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.UseVisualStyleBackColor = true;
            this.m_btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // m_checkBoxUpdateTemplates
            // 
            resources.ApplyResources(this.m_checkBoxUpdateTemplates, "m_checkBoxUpdateTemplates");
            this.m_checkBoxUpdateTemplates.Name = "m_checkBoxUpdateTemplates";
            this.m_checkBoxUpdateTemplates.UseVisualStyleBackColor = true;
            // 
            // m_groupBox
            // 
            resources.ApplyResources(this.m_groupBox, "m_groupBox");
            this.m_groupBox.Controls.Add(this.m_btnSelectNone);
            this.m_groupBox.Controls.Add(this.m_btnSelectAll);
            this.m_groupBox.Controls.Add(this.m_dataGridViewMaterials);
            this.m_groupBox.Controls.Add(this.m_btnTemplates);
            this.m_groupBox.Name = "m_groupBox";
            this.m_groupBox.TabStop = false;
            // 
            // m_btnSelectNone
            // 
            resources.ApplyResources(this.m_btnSelectNone, "m_btnSelectNone");
            this.m_btnSelectNone.Name = "m_btnSelectNone";
            this.m_btnSelectNone.UseVisualStyleBackColor = true;
            this.m_btnSelectNone.Click += new System.EventHandler(this.btnSelectNone_Click);
            // 
            // m_btnSelectAll
            // 
            resources.ApplyResources(this.m_btnSelectAll, "m_btnSelectAll");
            this.m_btnSelectAll.Name = "m_btnSelectAll";
            this.m_btnSelectAll.UseVisualStyleBackColor = true;
            this.m_btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // m_dataGridViewMaterials
            // 
            this.m_dataGridViewMaterials.AllowUserToAddRows = false;
            this.m_dataGridViewMaterials.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.m_dataGridViewMaterials, "m_dataGridViewMaterials");
            this.m_dataGridViewMaterials.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_dataGridViewMaterials.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.m_colCheckBox,
            this.m_colIfcMaterial,
            this.m_colIsmMaterialType});
            this.m_dataGridViewMaterials.Name = "m_dataGridViewMaterials";
            this.m_dataGridViewMaterials.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewMaterials_CellValueChanged);
            this.m_dataGridViewMaterials.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridViewMaterials_CurrentCellDirtyStateChanged);
            // 
            // m_colCheckBox
            // 
            this.m_colCheckBox.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.m_colCheckBox, "m_colCheckBox");
            this.m_colCheckBox.Name = "m_colCheckBox";
            // 
            // m_colIfcMaterial
            // 
            this.m_colIfcMaterial.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.m_colIfcMaterial.DataPropertyName = "colIFCMaterial";
            resources.ApplyResources(this.m_colIfcMaterial, "m_colIfcMaterial");
            this.m_colIfcMaterial.Name = "m_colIfcMaterial";
            this.m_colIfcMaterial.ReadOnly = true;
            // 
            // m_colIsmMaterialType
            // 
            this.m_colIsmMaterialType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.m_colIsmMaterialType.DataPropertyName = "colISMType";
            resources.ApplyResources(this.m_colIsmMaterialType, "m_colIsmMaterialType");
            this.m_colIsmMaterialType.Name = "m_colIsmMaterialType";
            // 
            // m_btnTemplates
            // 
            resources.ApplyResources(this.m_btnTemplates, "m_btnTemplates");
            this.m_btnTemplates.Name = "m_btnTemplates";
            this.m_btnTemplates.UseVisualStyleBackColor = true;
            this.m_btnTemplates.Click += new System.EventHandler(this.btnTemplates_Click);
            // 
            // FormMaterials
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_groupBox);
            this.Controls.Add(this.m_checkBoxUpdateTemplates);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMaterials";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMaterials_FormClosing);
            this.Load += new System.EventHandler(this.FormMaterials_Load);
            this.m_groupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridViewMaterials)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.Button m_btnOK;
        private System.Windows.Forms.CheckBox m_checkBoxUpdateTemplates;
        private System.Windows.Forms.GroupBox m_groupBox;
        private System.Windows.Forms.Button m_btnSelectNone;
        private System.Windows.Forms.Button m_btnSelectAll;
        private System.Windows.Forms.DataGridView m_dataGridViewMaterials;
        private System.Windows.Forms.DataGridViewCheckBoxColumn m_colCheckBox;
        private System.Windows.Forms.DataGridViewTextBoxColumn m_colIfcMaterial;
        private System.Windows.Forms.DataGridViewComboBoxColumn m_colIsmMaterialType;
        private System.Windows.Forms.Button m_btnTemplates;

        /// <summary>
        /// Shared column names used for the DataTable columns, for the grid columns' Name and
        /// DataPropertyName, and for the combo item table's column.
        /// </summary>
        readonly String m_colNameIFCMaterial = "colIFCMaterial";
        readonly String m_colNameISMType     = "colISMType";
        readonly String m_colNameImpMaterial = "colImpMaterial";
        /// <summary>
        /// No DataTable column carries this name; it is used only to find the checkbox column and
        /// its cells.
        /// </summary>
        readonly String m_colNameCheckBox    = "colCheckBox";

        /// <summary>
        /// Session that supplies the collected materials, the mapping templates and the progress
        /// flag that Cancel sets.
        /// </summary>
        ImportSession  m_session                                  = null;
    }
}
