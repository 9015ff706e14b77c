namespace Bentley.Structural.Ism.Editor
    {
    partial class TableSectionForm
        {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent ()
            {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TableSectionForm));
            this.m_addButton = new System.Windows.Forms.Button();
            this.m_cancelButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.m_standardsOrganization = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.m_sectionName = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // m_addButton
            // 
            this.m_addButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_addButton.Location = new System.Drawing.Point(30, 172);
            this.m_addButton.Name = "m_addButton";
            this.m_addButton.Size = new System.Drawing.Size(88, 30);
            this.m_addButton.TabIndex = 4;
            this.m_addButton.Text = "Add Section";
            this.m_addButton.UseVisualStyleBackColor = true;
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cancelButton.Location = new System.Drawing.Point(145, 172);
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.Size = new System.Drawing.Size(88, 30);
            this.m_cancelButton.TabIndex = 5;
            this.m_cancelButton.Text = "Cancel";
            this.m_cancelButton.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(200, 26);
            this.label1.TabIndex = 0;
            this.label1.Text = "Standards Organization\r\n(\"AISC\", \"AISCM\", \"NORLANIA\", \"BIS\", \"CEN\")";
            // 
            // m_standardsOrganization
            // 
            this.m_standardsOrganization.Location = new System.Drawing.Point(13, 64);
            this.m_standardsOrganization.Name = "m_standardsOrganization";
            this.m_standardsOrganization.Size = new System.Drawing.Size(259, 20);
            this.m_standardsOrganization.TabIndex = 1;
            this.m_standardsOrganization.Text = "AISC";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 106);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(148, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Section Name (\"W14x38\", ...)";
            // 
            // m_sectionName
            // 
            this.m_sectionName.Location = new System.Drawing.Point(13, 129);
            this.m_sectionName.Name = "m_sectionName";
            this.m_sectionName.Size = new System.Drawing.Size(259, 20);
            this.m_sectionName.TabIndex = 3;
            // 
            // TableSectionForm
            // 
            this.AcceptButton = this.m_addButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_cancelButton;
            this.ClientSize = new System.Drawing.Size(284, 217);
            this.Controls.Add(this.m_sectionName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.m_standardsOrganization);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_cancelButton);
            this.Controls.Add(this.m_addButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "TableSectionForm";
            this.Text = "TableSectionForm";
            this.ResumeLayout(false);
            this.PerformLayout();
            }

        #endregion

        private System.Windows.Forms.Button m_addButton;
        private System.Windows.Forms.Button m_cancelButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox m_standardsOrganization;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox m_sectionName;
        }
    }
