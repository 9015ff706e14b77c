/*
 * Shows the Filter/Rename schema dialog, which hosts a FilterOrRenameSchemaControl with OK and
 * Cancel buttons. The connection, source schemas, mapping settings list, working directory and
 * hide flag passed to the constructor are stored in fields, and InitializeComponent then hands
 * them to the control's constructor. IsDirty and PopulateMapSchemaSettingsListFromUI pass straight
 * through to the control. Pressing OK sets the dialog result and has the control build the target
 * schemas.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Bentley.MicroStation.WinForms;
using Bentley.MicroStation.PublishDgn.TransformationControls;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;

namespace Bentley.MicroStation.PublishDgn
{
    /// <summary>
    /// Summary description for FilterOrRenameSchemaDialog.
    /// </summary>
    public class FilterOrRenameSchemaDialog : Bentley.MicroStation.WinForms.Adapter
    {
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private FilterOrRenameSchemaControl filterOrRenameSchemaControl1;
        private List<MapSchemaSettings> m_MappingSettingsList = null;
        private List<IECSchema> m_sourceSchemas = null;
        private string m_WorkingDirectory;
        private RepositoryConnection m_currentECConnection = null;
        private bool m_hideItemTypesWithNoItems;

        public bool IsDirty
        {
            get
            {
                return filterOrRenameSchemaControl1.IsDirty;
            }
        }

        public FilterOrRenameSchemaDialog(RepositoryConnection currentECConnection, List<IECSchema> sourceScehmas, List<MapSchemaSettings> mapSchemaSettingsList, string workingDirectory, bool hideItemTypesWithNoItems)
        {
            // The fields must be assigned before InitializeComponent, because it reads them to
            // construct the embedded control; if the order were reversed, the control would
            // receive nulls and false. If any step throws, the partly built form is disposed and
            // the exception is rethrown.
            try 
            {
                this.m_MappingSettingsList = mapSchemaSettingsList; 
                this.m_sourceSchemas = sourceScehmas;
                this.m_WorkingDirectory = workingDirectory;
                this.m_currentECConnection = currentECConnection;
                this.m_hideItemTypesWithNoItems = hideItemTypesWithNoItems;
                InitializeComponent();
                SetHelpInfo(Bentley.Internal.MicroStation.Interop.MdlConfigVar.GetExpandedConfigVar("_USTN_HELPNAMESPACE"), "FilterRename");
            }
            catch
            {
                Dispose();
                throw;
            }
        }




        public void PopulateMapSchemaSettingsListFromUI(List<MapSchemaSettings> mapSchemaSettingsList)
        {
            filterOrRenameSchemaControl1.PopulateMapSchemaSettingsListFromUI(mapSchemaSettingsList);
        }



        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterOrRenameSchemaDialog));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.filterOrRenameSchemaControl1 = new Bentley.MicroStation.PublishDgn.TransformationControls.FilterOrRenameSchemaControl(m_currentECConnection, m_sourceSchemas, m_MappingSettingsList, m_WorkingDirectory, m_hideItemTypesWithNoItems);
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.None;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // filterOrRenameSchemaControl1
            // 
            resources.ApplyResources(this.filterOrRenameSchemaControl1, "filterOrRenameSchemaControl1");
            this.filterOrRenameSchemaControl1.Name = "filterOrRenameSchemaControl1";
            this.filterOrRenameSchemaControl1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            // 
            // FilterOrRenameSchemaDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.filterOrRenameSchemaControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            this.MinimumSize = new System.Drawing.Size(350, 280);
            this.MinimizeBox = false;
            this.Name = "FilterOrRenameSchemaDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);

        }



        private void btnOK_Click(System.Object sender, System.EventArgs e)
        {
            // The result is set first and the target schemas are generated afterwards, in the same
            // click.
            this.DialogResult = DialogResult.OK;
            this.filterOrRenameSchemaControl1.GenerateTargetSchemasFromUI();
        }

        private void btnCancel_Click(System.Object sender, System.EventArgs e)
        {
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
                finally
                {
                    // Runs in finally, so the base form is still disposed even if disposing the
                    // components throws.
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
