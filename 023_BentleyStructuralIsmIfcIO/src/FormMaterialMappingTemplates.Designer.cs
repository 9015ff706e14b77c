namespace Bentley.Structural.Ism.IfcIO
{
    partial class FormMaterialMappingTemplates
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.Windows.Forms.Button m_btnClose;
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.Button m_btnApply;
        private MaterialMappingTemplatesCtrl m_materialMappingTemplatesCtrl;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMaterialMappingTemplates));
            this.m_btnClose = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnApply = new System.Windows.Forms.Button();
            this.m_materialMappingTemplatesCtrl = new Bentley.Structural.Ism.IfcIO.MaterialMappingTemplatesCtrl();
            this.SuspendLayout();
            // 
            // m_btnClose
            // 
            resources.ApplyResources(this.m_btnClose, "m_btnClose");
            this.m_btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.UseVisualStyleBackColor = true;
            this.m_btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // m_btnCancel
            // 
            resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // m_btnApply
            // 
            resources.ApplyResources(this.m_btnApply, "m_btnApply");
            this.m_btnApply.Name = "m_btnApply";
            this.m_btnApply.UseVisualStyleBackColor = true;
            // 
            // m_materialMappingTemplatesCtrl
            // 
            resources.ApplyResources(this.m_materialMappingTemplatesCtrl, "m_materialMappingTemplatesCtrl");
            this.m_materialMappingTemplatesCtrl.Name = "m_materialMappingTemplatesCtrl";
            this.m_materialMappingTemplatesCtrl.Session = null;
            // 
            // FormMaterialMappingTemplates
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_materialMappingTemplatesCtrl);
            this.Controls.Add(this.m_btnApply);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMaterialMappingTemplates";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMaterialMappingTemplates_FormClosing);
            this.Load += new System.EventHandler(this.FormMaterialMappingTemplates_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
