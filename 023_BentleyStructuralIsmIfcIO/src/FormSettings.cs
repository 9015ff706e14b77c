/*
 * A settings dialog that shows the values stored in Settings.Default, lets the user edit them and
 * writes them back. On Load, LoadOperationSettings copies the stored values into the controls, and
 * then LoadUISettings restores the window bounds and the enabled state of the controls. OK saves
 * the operation settings together with the session's material mapping templates, while every close
 * saves the window bounds and column widths, even after Cancel. Reset goes back to defaults but
 * keeps file names and the layout of other windows. The geometry tolerance is stored as a fraction
 * and shown as that fraction times 100.
 */
namespace Bentley.Structural.Ism.IfcIO {
    using System;
    
    
    internal class FormSettings : System.Windows.Forms.Form {
        
        /// <summary>
        /// Supplies the model's available table-section standards and the Materials object whose
        /// mapping templates are loaded and saved here.
        /// </summary>
        private ImportSession m_session;
        private System.ComponentModel.IContainer components;
        
        private System.Windows.Forms.TabPage m_tabPageSections;
        
        private System.Windows.Forms.Label m_lblTabeSectionGeometryToleranceUnit;
        
        private System.Windows.Forms.TextBox m_txtTabeSectionGeometryTolerance;
        
        private System.Windows.Forms.Label m_lblTabeSectionGeometryTolerance;
        
        private System.Windows.Forms.CheckedListBox m_listTableSectionsStandards;
        
        private System.Windows.Forms.CheckBox m_checkUseSearchInSectionTables;
        
        private System.Windows.Forms.TabPage m_tabPageGeneral;
        
        private System.Windows.Forms.CheckBox m_checkBoxOpenSynchronizer;
        
        private System.Windows.Forms.TabControl m_tabControlSettings;
        
        private System.Windows.Forms.Button m_btnReset;
        
        private System.Windows.Forms.Button m_btnCancel;
        
        private System.Windows.Forms.Button m_btnOK;
        
        private System.Windows.Forms.CheckBox m_checkBoxImportCustomProperties;
        
        private System.Windows.Forms.TabPage m_tabPageMaterials;
        
        private System.Windows.Forms.CheckBox m_checkBoxTabeSectionVerifyGeometry;
        
        private System.Windows.Forms.GroupBox m_groupMappingTemplates;
        
        private System.Windows.Forms.CheckBox m_checkBoxShowMaterialMappings;
        
        private MaterialMappingTemplatesCtrl m_materialMappingTemplatesCtrl;
        
        private System.Windows.Forms.GroupBox m_groupTableSections;
        
        public FormSettings(ImportSession session) {
            m_session = session;
            InitializeComponent();
            // This must come after InitializeComponent, because InitializeComponent sets the
            // control's Session to null.
            m_materialMappingTemplatesCtrl.Session = m_session;
            SynchronizerSupport.IsmHelpManager.RegisterForm(this, SynchronizerSupport.IsmHelpManager.Topic.ImportIfcSettingsForm);
        }
        
        /// <summary>
        /// UseTableSectionStandards is an integer, so any nonzero value checks the box. A stored
        /// tolerance of 0.05 is shown as "5". Invariant culture keeps the text parseable by
        /// GetDouble.
        /// </summary>
        private void LoadOperationSettings() {
            m_checkUseSearchInSectionTables.Checked = (Settings.Default.UseTableSectionStandards != 0);
            LoadTableSectionsStandards();
            m_txtTabeSectionGeometryTolerance.Text = (Settings.Default.TableSectionGeometryTolerance * 100).ToString(System.Globalization.CultureInfo.InvariantCulture);
            m_checkBoxImportCustomProperties.Checked = Settings.Default.ImportPropertySets;
            m_checkBoxShowMaterialMappings.Checked = Settings.Default.ShowMaterialMappingsDialog;
            m_checkBoxTabeSectionVerifyGeometry.Checked = Settings.Default.VerifyTableSectionGeometry;
            m_checkBoxOpenSynchronizer.Checked = Settings.Default.OpenInStructuralSynchronizer;
            m_materialMappingTemplatesCtrl.FillMappingTemplatesList();
        }
        
        /// <summary>
        /// UpdateSectionsTabUI runs first so the enabled states match the checkbox that was just
        /// loaded. Bounds and column widths are restored only when the saved rectangle has a
        /// positive width and height.
        /// </summary>
        private void LoadUISettings() {
            System.Drawing.Rectangle rec = Settings.Default.FormOperationSettingsPosition;
            UpdateSectionsTabUI();
            if (((rec.Width > 0) 
                        && (rec.Height > 0))) {
                // The full position is restored only if the rectangle fits inside one screen.
                // Otherwise only the size is applied, so the window does not open off screen.
                if (System.Linq.Enumerable.Any(System.Windows.Forms.Screen.AllScreens, 
                            (System.Func<System.Windows.Forms.Screen, bool>)(screen => screen.Bounds.Contains(rec)))) 
                {
                    this.DesktopBounds = rec;
                }
                else {
                    this.Size = new System.Drawing.Size(rec.Width, rec.Height);
                }
                m_materialMappingTemplatesCtrl.SetColumnWidths(Settings.Default.TemplateListColumnWidthsOnSettings);
            }
        }
        
        /// <summary>
        /// The list is cleared first so that a reload after Reset does not duplicate entries.
        /// Because the list is Sorted, Add returns the position where the item was inserted, and
        /// SetItemChecked uses that index.
        /// </summary>
        private void LoadTableSectionsStandards() {
            m_listTableSectionsStandards.Items.Clear();
            foreach (string std in m_session.IsmModel.AvailableTableSectionStandardsOrganizations()) {
                bool used = IsSectionStandardUsed(std);
                int i = m_listTableSectionsStandards.Items.Add(std);
                m_listTableSectionsStandards.SetItemChecked(i, used);
            }
        }
        
        /// <summary>
        /// A value above 1 marks every standard as used. Otherwise a standard counts only when it
        /// matches a stored name exactly and case-sensitively. SaveOperationSettings itself writes
        /// only 0 or 1.
        /// </summary>
        private bool IsSectionStandardUsed(string std) {
            return (Settings.Default.UseTableSectionStandards > 1) || System.Linq.Enumerable.Any(System.Linq.Enumerable.Cast<string>(Settings.Default.TableSectionsStandards), (System.Func<string, bool>)(used => used.Equals(std)));
        }
        
        /// <summary>
        /// The templates control pushes its edits into the session before the session saves the
        /// templates, and Settings.Save comes last to persist everything. Text that cannot be
        /// parsed is stored as a tolerance of 0.
        /// </summary>
        private void SaveOperationSettings() {
            Settings.Default.UseTableSectionStandards = (m_checkUseSearchInSectionTables.Checked ? 1 : 0);
            SaveTableSectionsStandards();
            Settings.Default.TableSectionGeometryTolerance = (GetDouble(m_txtTabeSectionGeometryTolerance.Text) / 100);
            Settings.Default.ImportPropertySets = m_checkBoxImportCustomProperties.Checked;
            Settings.Default.ShowMaterialMappingsDialog = m_checkBoxShowMaterialMappings.Checked;
            Settings.Default.VerifyTableSectionGeometry = m_checkBoxTabeSectionVerifyGeometry.Checked;
            Settings.Default.OpenInStructuralSynchronizer = m_checkBoxOpenSynchronizer.Checked;
            m_materialMappingTemplatesCtrl.UpdateMaterialMappingTemplates();
            m_session.Materials.SaveMaterialMappingTemplates();
            Settings.Default.Save();
        }
        
        /// <summary>
        /// This runs from FormClosing for every close, so position and column widths persist
        /// whether or not OK was pressed.
        /// </summary>
        private void SaveUISettings() {
            Settings.Default.FormOperationSettingsPosition = this.DesktopBounds;
            Settings.Default.TemplateListColumnWidthsOnSettings = m_materialMappingTemplatesCtrl.GetColumnWidths();
            Settings.Default.Save();
        }
        
        /// <summary>
        /// Only the checked items are kept, and they replace the whole stored collection.
        /// </summary>
        private void SaveTableSectionsStandards() {
            System.Collections.Specialized.StringCollection tableSectionStandards = new System.Collections.Specialized.StringCollection();
            foreach (string std in m_listTableSectionsStandards.CheckedItems) {
                tableSectionStandards.Add(std);
            }
            Settings.Default.TableSectionsStandards = tableSectionStandards;
        }

        /// <summary>
        /// Parsing uses the invariant culture and allows exponents and thousands separators, so
        /// "1,000" gives 1000 and "1e1" gives 10. Failure returns 0.0 without a message.
        /// </summary>
        private double GetDouble(string text) {
            System.Double val;
            if (System.Double.TryParse(text, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out val)) {
                return val;
            }

            return 0.0;
        }

        /// <summary>
        /// The tolerance box is enabled only when both the search box and the verify box are
        /// checked. The text is rewritten in normalized form, so "05" becomes "5" and "abc" becomes
        /// "0".
        /// </summary>
        private void UpdateSectionsTabUI() {
            m_listTableSectionsStandards.Enabled = m_checkUseSearchInSectionTables.Checked;
            m_checkBoxTabeSectionVerifyGeometry.Enabled = m_checkUseSearchInSectionTables.Checked;
            m_txtTabeSectionGeometryTolerance.Enabled = m_checkUseSearchInSectionTables.Checked && m_checkBoxTabeSectionVerifyGeometry.Checked;
            m_lblTabeSectionGeometryTolerance.Enabled = m_checkUseSearchInSectionTables.Checked;
            m_lblTabeSectionGeometryToleranceUnit.Enabled = m_checkUseSearchInSectionTables.Checked;
            System.Double value = GetDouble(m_txtTabeSectionGeometryTolerance.Text);
            m_txtTabeSectionGeometryTolerance.Text = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        
        private void FormSettings_Load(object sender, System.EventArgs e) {
            LoadOperationSettings();
            LoadUISettings();
        }
        
        /// <summary>
        /// Values from 0 to 100 inclusive pass, so the value saved after dividing by 100 stays
        /// between 0 and 1. Setting e.Cancel keeps the focus in the box until the value is valid.
        /// </summary>
        private void txtTabeSectionGeometryTolerance_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            System.Double val;
            if (!System.Double.TryParse(m_txtTabeSectionGeometryTolerance.Text, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out val) || val < 0 || val > 100) {
                System.Windows.Forms.MessageBox.Show(Bentley.Structural.Ism.IfcIO.Resources.Msg_GeometryToleranceNotValid, Bentley.Structural.Ism.IfcIO.Resources.DialogTitle_OperationSettings, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                e.Cancel = true;
            }
        }
        
        /// <summary>
        /// The enabled state of all the table-section controls depends on this checkbox.
        /// </summary>
        private void checkUseTableSectionsStandard_CheckedChanged(object sender, System.EventArgs e) {
            UpdateSectionsTabUI();
        }
        
        /// <summary>
        /// The button's DialogResult is OK, so the form closes after this handler saves.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e) {
            SaveOperationSettings();
        }
        
        /// <summary>
        /// If the user does not answer Yes, nothing changes.
        /// </summary>
        private void btnReset_Click(object sender, System.EventArgs e) {
            if (System.Windows.Forms.DialogResult.Yes != System.Windows.Forms.MessageBox.Show(Bentley.Structural.Ism.IfcIO.Resources.Msg_ResetSettings, Bentley.Structural.Ism.IfcIO.Resources.AppIdName,
                                                                                               System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation)) {
                return;
            }
            // Save file names, window sizes and positions, which are set by user.
            string importFileName = Settings.Default.ImportFromIfcFile;
            // FormOperationSettingsPosition and TemplateListColumnWidthsOnSettings are not kept
            // here, but SaveUISettings writes them again when the form closes.
            string exportFileName = Settings.Default.ImportToDgnFile;
            System.Drawing.Rectangle rectMaterialMaps = Settings.Default.FormMaterialMappingsPosition;
            System.Collections.ArrayList colWidthMaterials = Settings.Default.MaterialsListColumnWidth;
            System.Drawing.Rectangle rectMaterialMapTemp = Settings.Default.FormMaterialMappingTemplatesPosition;
            System.Collections.ArrayList colWidthMapsTempForm = Settings.Default.TemplateListColumnWidthsOnForm;
            System.Drawing.Rectangle rectProgress = Settings.Default.FormProgressPosition;
            System.Collections.ArrayList colWidthsProg = Settings.Default.LogListColumnWidth;

            // Reset settings.
            Settings.Default.Reset();

            // Restore saved values.
            Settings.Default.ImportFromIfcFile = importFileName;
            Settings.Default.ImportToDgnFile = exportFileName;
            Settings.Default.FormMaterialMappingsPosition = rectMaterialMaps;
            Settings.Default.MaterialsListColumnWidth = colWidthMaterials;
            Settings.Default.FormMaterialMappingTemplatesPosition = rectMaterialMapTemp;
            Settings.Default.TemplateListColumnWidthsOnForm = colWidthMapsTempForm;
            Settings.Default.FormProgressPosition = rectProgress;
            Settings.Default.LogListColumnWidth = colWidthsProg;
            Settings.Default.Save();

            // Reload mapping templates.
            m_session.Materials.LoadMaterialMappingTemplates();

            // The mapping templates are reloaded from storage before the controls are refilled, so
            // the templates list shows the reset state.
            LoadOperationSettings();
            // Setting Checked raises CheckedChanged only when the value actually changes, so the
            // enabled states are refreshed here explicitly.
            UpdateSectionsTabUI();
        }
        
        /// <summary>
        /// This handler looks only at the verify box. UpdateSectionsTabUI applies the combined rule
        /// that also needs the search checkbox.
        /// </summary>
        private void checkBoxVerifyGeometry_CheckedChanged(object sender, System.EventArgs e) {
            m_txtTabeSectionGeometryTolerance.Enabled = m_checkBoxTabeSectionVerifyGeometry.Checked;
        }
        
        /// <summary>
        /// This also fires when Cancel or the title bar closes the form.
        /// </summary>
        private void FormSettings_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e) {
            SaveUISettings();
        }
        
        /// <summary>
        /// The designer's components container is disposed only on an explicit dispose; the base
        /// form then releases the child controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Texts, positions and sizes come from the form's resources. Cancel and OK close the form
        /// through their DialogResult, and only OK, Reset, the two checkboxes, the tolerance box
        /// and the form's Load and FormClosing events are wired to handlers.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSettings));
            this.m_tabPageSections = new System.Windows.Forms.TabPage();
            this.m_groupTableSections = new System.Windows.Forms.GroupBox();
            this.m_listTableSectionsStandards = new System.Windows.Forms.CheckedListBox();
            this.m_checkBoxTabeSectionVerifyGeometry = new System.Windows.Forms.CheckBox();
            this.m_checkUseSearchInSectionTables = new System.Windows.Forms.CheckBox();
            this.m_lblTabeSectionGeometryToleranceUnit = new System.Windows.Forms.Label();
            this.m_lblTabeSectionGeometryTolerance = new System.Windows.Forms.Label();
            this.m_txtTabeSectionGeometryTolerance = new System.Windows.Forms.TextBox();
            this.m_tabPageGeneral = new System.Windows.Forms.TabPage();
            this.m_checkBoxImportCustomProperties = new System.Windows.Forms.CheckBox();
            this.m_checkBoxOpenSynchronizer = new System.Windows.Forms.CheckBox();
            this.m_tabControlSettings = new System.Windows.Forms.TabControl();
            this.m_tabPageMaterials = new System.Windows.Forms.TabPage();
            this.m_checkBoxShowMaterialMappings = new System.Windows.Forms.CheckBox();
            this.m_groupMappingTemplates = new System.Windows.Forms.GroupBox();
            this.m_materialMappingTemplatesCtrl = new Bentley.Structural.Ism.IfcIO.MaterialMappingTemplatesCtrl();
            this.m_btnReset = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnOK = new System.Windows.Forms.Button();
            this.m_tabPageSections.SuspendLayout();
            this.m_groupTableSections.SuspendLayout();
            this.m_tabPageGeneral.SuspendLayout();
            this.m_tabControlSettings.SuspendLayout();
            this.m_tabPageMaterials.SuspendLayout();
            this.m_groupMappingTemplates.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_tabPageSections
            // 
            this.m_tabPageSections.Controls.Add(this.m_groupTableSections);
            resources.ApplyResources(this.m_tabPageSections, "m_tabPageSections");
            this.m_tabPageSections.Name = "m_tabPageSections";
            this.m_tabPageSections.UseVisualStyleBackColor = true;
            // 
            // m_groupTableSections
            // 
            resources.ApplyResources(this.m_groupTableSections, "m_groupTableSections");
            this.m_groupTableSections.Controls.Add(this.m_listTableSectionsStandards);
            this.m_groupTableSections.Controls.Add(this.m_checkBoxTabeSectionVerifyGeometry);
            this.m_groupTableSections.Controls.Add(this.m_checkUseSearchInSectionTables);
            this.m_groupTableSections.Controls.Add(this.m_lblTabeSectionGeometryToleranceUnit);
            this.m_groupTableSections.Controls.Add(this.m_lblTabeSectionGeometryTolerance);
            this.m_groupTableSections.Controls.Add(this.m_txtTabeSectionGeometryTolerance);
            this.m_groupTableSections.Name = "m_groupTableSections";
            this.m_groupTableSections.TabStop = false;
            // 
            // m_listTableSectionsStandards
            // 
            resources.ApplyResources(this.m_listTableSectionsStandards, "m_listTableSectionsStandards");
            this.m_listTableSectionsStandards.FormattingEnabled = true;
            this.m_listTableSectionsStandards.MultiColumn = true;
            this.m_listTableSectionsStandards.Name = "m_listTableSectionsStandards";
            this.m_listTableSectionsStandards.Sorted = true;
            // 
            // m_checkBoxTabeSectionVerifyGeometry
            // 
            resources.ApplyResources(this.m_checkBoxTabeSectionVerifyGeometry, "m_checkBoxTabeSectionVerifyGeometry");
            this.m_checkBoxTabeSectionVerifyGeometry.Name = "m_checkBoxTabeSectionVerifyGeometry";
            this.m_checkBoxTabeSectionVerifyGeometry.UseVisualStyleBackColor = true;
            this.m_checkBoxTabeSectionVerifyGeometry.CheckedChanged += new System.EventHandler(this.checkBoxVerifyGeometry_CheckedChanged);
            // 
            // m_checkUseSearchInSectionTables
            // 
            resources.ApplyResources(this.m_checkUseSearchInSectionTables, "m_checkUseSearchInSectionTables");
            this.m_checkUseSearchInSectionTables.Name = "m_checkUseSearchInSectionTables";
            this.m_checkUseSearchInSectionTables.UseVisualStyleBackColor = true;
            this.m_checkUseSearchInSectionTables.CheckedChanged += new System.EventHandler(this.checkUseTableSectionsStandard_CheckedChanged);
            // 
            // m_lblTabeSectionGeometryToleranceUnit
            // 
            resources.ApplyResources(this.m_lblTabeSectionGeometryToleranceUnit, "m_lblTabeSectionGeometryToleranceUnit");
            this.m_lblTabeSectionGeometryToleranceUnit.Name = "m_lblTabeSectionGeometryToleranceUnit";
            // 
            // m_lblTabeSectionGeometryTolerance
            // 
            resources.ApplyResources(this.m_lblTabeSectionGeometryTolerance, "m_lblTabeSectionGeometryTolerance");
            this.m_lblTabeSectionGeometryTolerance.Name = "m_lblTabeSectionGeometryTolerance";
            // 
            // m_txtTabeSectionGeometryTolerance
            // 
            resources.ApplyResources(this.m_txtTabeSectionGeometryTolerance, "m_txtTabeSectionGeometryTolerance");
            this.m_txtTabeSectionGeometryTolerance.Name = "m_txtTabeSectionGeometryTolerance";
            this.m_txtTabeSectionGeometryTolerance.Validating += new System.ComponentModel.CancelEventHandler(this.txtTabeSectionGeometryTolerance_Validating);
            // 
            // m_tabPageGeneral
            // 
            this.m_tabPageGeneral.Controls.Add(this.m_checkBoxImportCustomProperties);
            this.m_tabPageGeneral.Controls.Add(this.m_checkBoxOpenSynchronizer);
            resources.ApplyResources(this.m_tabPageGeneral, "m_tabPageGeneral");
            this.m_tabPageGeneral.Name = "m_tabPageGeneral";
            this.m_tabPageGeneral.UseVisualStyleBackColor = true;
            // 
            // m_checkBoxImportCustomProperties
            // 
            resources.ApplyResources(this.m_checkBoxImportCustomProperties, "m_checkBoxImportCustomProperties");
            this.m_checkBoxImportCustomProperties.Name = "m_checkBoxImportCustomProperties";
            this.m_checkBoxImportCustomProperties.UseVisualStyleBackColor = true;
            // 
            // m_checkBoxOpenSynchronizer
            // 
            resources.ApplyResources(this.m_checkBoxOpenSynchronizer, "m_checkBoxOpenSynchronizer");
            this.m_checkBoxOpenSynchronizer.Checked = true;
            this.m_checkBoxOpenSynchronizer.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_checkBoxOpenSynchronizer.Name = "m_checkBoxOpenSynchronizer";
            this.m_checkBoxOpenSynchronizer.UseVisualStyleBackColor = true;
            // 
            // m_tabControlSettings
            // 
            resources.ApplyResources(this.m_tabControlSettings, "m_tabControlSettings");
            this.m_tabControlSettings.Controls.Add(this.m_tabPageGeneral);
            this.m_tabControlSettings.Controls.Add(this.m_tabPageSections);
            this.m_tabControlSettings.Controls.Add(this.m_tabPageMaterials);
            this.m_tabControlSettings.Name = "m_tabControlSettings";
            this.m_tabControlSettings.SelectedIndex = 0;
            // 
            // m_tabPageMaterials
            // 
            this.m_tabPageMaterials.Controls.Add(this.m_checkBoxShowMaterialMappings);
            this.m_tabPageMaterials.Controls.Add(this.m_groupMappingTemplates);
            resources.ApplyResources(this.m_tabPageMaterials, "m_tabPageMaterials");
            this.m_tabPageMaterials.Name = "m_tabPageMaterials";
            this.m_tabPageMaterials.UseVisualStyleBackColor = true;
            // 
            // m_checkBoxShowMaterialMappings
            // 
            resources.ApplyResources(this.m_checkBoxShowMaterialMappings, "m_checkBoxShowMaterialMappings");
            this.m_checkBoxShowMaterialMappings.Checked = true;
            this.m_checkBoxShowMaterialMappings.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_checkBoxShowMaterialMappings.Name = "m_checkBoxShowMaterialMappings";
            this.m_checkBoxShowMaterialMappings.UseVisualStyleBackColor = true;
            // 
            // m_groupMappingTemplates
            // 
            resources.ApplyResources(this.m_groupMappingTemplates, "m_groupMappingTemplates");
            this.m_groupMappingTemplates.Controls.Add(this.m_materialMappingTemplatesCtrl);
            this.m_groupMappingTemplates.Name = "m_groupMappingTemplates";
            this.m_groupMappingTemplates.TabStop = false;
            // 
            // m_materialMappingTemplatesCtrl
            // 
            resources.ApplyResources(this.m_materialMappingTemplatesCtrl, "m_materialMappingTemplatesCtrl");
            this.m_materialMappingTemplatesCtrl.Name = "m_materialMappingTemplatesCtrl";
            this.m_materialMappingTemplatesCtrl.Session = null;
            // 
            // m_btnReset
            // 
            resources.ApplyResources(this.m_btnReset, "m_btnReset");
            this.m_btnReset.Name = "m_btnReset";
            this.m_btnReset.UseVisualStyleBackColor = true;
            this.m_btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // m_btnCancel
            // 
            resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // m_btnOK
            // 
            resources.ApplyResources(this.m_btnOK, "m_btnOK");
            this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.UseVisualStyleBackColor = true;
            this.m_btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // FormSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.m_btnReset);
            this.Controls.Add(this.m_tabControlSettings);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormSettings_FormClosing);
            this.Load += new System.EventHandler(this.FormSettings_Load);
            this.m_tabPageSections.ResumeLayout(false);
            this.m_groupTableSections.ResumeLayout(false);
            this.m_groupTableSections.PerformLayout();
            this.m_tabPageGeneral.ResumeLayout(false);
            this.m_tabPageGeneral.PerformLayout();
            this.m_tabControlSettings.ResumeLayout(false);
            this.m_tabPageMaterials.ResumeLayout(false);
            this.m_tabPageMaterials.PerformLayout();
            this.m_groupMappingTemplates.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
