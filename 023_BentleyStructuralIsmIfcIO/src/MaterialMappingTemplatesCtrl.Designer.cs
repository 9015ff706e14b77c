namespace Bentley.Structural.Ism.IfcIO
{
    partial class MaterialMappingTemplatesCtrl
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

        private System.Windows.Forms.DataGridView m_dataGridViewTemplates;
        private System.Windows.Forms.DataGridViewTextBoxColumn m_colKeyword;
        private System.Windows.Forms.DataGridViewComboBoxColumn m_colMatchType;
        private System.Windows.Forms.DataGridViewComboBoxColumn m_colIsmMaterialType;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MaterialMappingTemplatesCtrl));
            this.m_dataGridViewTemplates = new System.Windows.Forms.DataGridView();
            this.m_colKeyword = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_colMatchType = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.m_colIsmMaterialType = new System.Windows.Forms.DataGridViewComboBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridViewTemplates)).BeginInit();
            this.SuspendLayout();
            // 
            // m_dataGridViewTemplates
            // 
            this.m_dataGridViewTemplates.AllowUserToOrderColumns = true;
            this.m_dataGridViewTemplates.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_dataGridViewTemplates.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.m_colKeyword,
            this.m_colMatchType,
            this.m_colIsmMaterialType});
            resources.ApplyResources(this.m_dataGridViewTemplates, "m_dataGridViewTemplates");
            this.m_dataGridViewTemplates.Name = "m_dataGridViewTemplates";
            this.m_dataGridViewTemplates.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dataGridViewTemplates_CellValidating);
            this.m_dataGridViewTemplates.RowValidating += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dataGridViewTemplates_RowValidating);
            // 
            // m_colKeyword
            // 
            this.m_colKeyword.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.m_colKeyword.DataPropertyName = "colKeyword";
            this.m_colKeyword.FillWeight = 1F;
            resources.ApplyResources(this.m_colKeyword, "m_colKeyword");
            this.m_colKeyword.Name = "m_colKeyword";
            // 
            // m_colMatchType
            // 
            this.m_colMatchType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.m_colMatchType.DataPropertyName = "colMatchType";
            this.m_colMatchType.FillWeight = 1F;
            resources.ApplyResources(this.m_colMatchType, "m_colMatchType");
            this.m_colMatchType.Name = "m_colMatchType";
            this.m_colMatchType.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.m_colMatchType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // m_colIsmMaterialType
            // 
            this.m_colIsmMaterialType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.m_colIsmMaterialType.DataPropertyName = "colIsmMaterialType";
            this.m_colIsmMaterialType.FillWeight = 1F;
            resources.ApplyResources(this.m_colIsmMaterialType, "m_colIsmMaterialType");
            this.m_colIsmMaterialType.Name = "m_colIsmMaterialType";
            this.m_colIsmMaterialType.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.m_colIsmMaterialType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // MaterialMappingTemplatesCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_dataGridViewTemplates);
            this.Name = "MaterialMappingTemplatesCtrl";
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridViewTemplates)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private readonly string m_colNameKeyword = "colKeyword";
        private readonly string m_colNameIsmType = "colIsmMaterialType";
        private readonly string m_colNameMatchType = "colSearchType";
    }
}
