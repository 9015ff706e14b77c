namespace Bentley.Structural.PropertyCatalog.UI
{
    partial class SpcUserDefinedMaterialCreator
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraLayout.LayoutControl profileLayoutControl;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup2;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditTemplate;
        private PropertyList propertyList1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemFieldList;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraEditors.SimpleButton Add;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_Template;
        private DevExpress.XtraEditors.SimpleButton simpleButtonDelete;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem6;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;

        #region Component Designer generated code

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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.profileLayoutControl = new DevExpress.XtraLayout.LayoutControl();
            this.comboBoxEditTemplate = new DevExpress.XtraEditors.ComboBoxEdit();
            this.propertyList1 = new Bentley.Structural.PropertyCatalog.UI.PropertyList();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.Add = new DevExpress.XtraEditors.SimpleButton();
            this.layoutControlGroup2 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItemFieldList = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem_Template = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem6 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.simpleButtonDelete = new DevExpress.XtraEditors.SimpleButton();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            DevExpress.XtraEditors.SimpleButton simpleButtonAddMaterial;
            simpleButtonAddMaterial = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.profileLayoutControl)).BeginInit();
            this.profileLayoutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditTemplate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.propertyList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemFieldList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_Template)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // simpleButtonAddMaterial
            // 
            simpleButtonAddMaterial.Location = new System.Drawing.Point(183, 463);
            simpleButtonAddMaterial.Name = "simpleButtonAddMaterial";
            simpleButtonAddMaterial.Size = new System.Drawing.Size(70, 22);
            simpleButtonAddMaterial.StyleController = this.profileLayoutControl;
            simpleButtonAddMaterial.TabIndex = 22;
            simpleButtonAddMaterial.Text = "AddMaterial";
            simpleButtonAddMaterial.Click += new System.EventHandler(this.simpleButtonAddMaterial_Click);
            // 
            // profileLayoutControl
            // 
            this.profileLayoutControl.Appearance.DisabledLayoutGroupCaption.ForeColor = System.Drawing.SystemColors.GrayText;
            this.profileLayoutControl.Appearance.DisabledLayoutGroupCaption.Options.UseForeColor = true;
            this.profileLayoutControl.Appearance.DisabledLayoutItem.ForeColor = System.Drawing.SystemColors.GrayText;
            this.profileLayoutControl.Appearance.DisabledLayoutItem.Options.UseForeColor = true;
            this.profileLayoutControl.Controls.Add(simpleButtonAddMaterial);
            this.profileLayoutControl.Controls.Add(this.Add);
            this.profileLayoutControl.Controls.Add(this.simpleButtonDelete);
            this.profileLayoutControl.Controls.Add(this.comboBoxEditTemplate);
            this.profileLayoutControl.Controls.Add(this.propertyList1);
            this.profileLayoutControl.Controls.Add(this.gridControl1);
            this.profileLayoutControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.profileLayoutControl.Location = new System.Drawing.Point(2, 20);
            this.profileLayoutControl.Name = "profileLayoutControl";
            this.profileLayoutControl.Root = this.layoutControlGroup2;
            this.profileLayoutControl.Size = new System.Drawing.Size(259, 491);
            this.profileLayoutControl.TabIndex = 2;
            this.profileLayoutControl.Text = "layoutControl1";
            // 
            // comboBoxEditTemplate
            // 
            this.comboBoxEditTemplate.AllowDrop = true;
            this.comboBoxEditTemplate.Location = new System.Drawing.Point(48, 7);
            this.comboBoxEditTemplate.Name = "comboBoxEditTemplate";
            this.comboBoxEditTemplate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEditTemplate.Properties.PopupSizeable = true;
            this.comboBoxEditTemplate.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditTemplate.Size = new System.Drawing.Size(205, 20);
            this.comboBoxEditTemplate.StyleController = this.profileLayoutControl;
            this.comboBoxEditTemplate.TabIndex = 12;
            // 
            // propertyList1
            // 
            this.propertyList1.IsPropertyWindowParent = true;
            this.propertyList1.Location = new System.Drawing.Point(7, 38);
            this.propertyList1.Name = "propertyList1";
            this.propertyList1.Size = new System.Drawing.Size(246, 104);
            this.propertyList1.TabIndex = 16;
            // 
            // gridControl1
            // 
            this.gridControl1.Location = new System.Drawing.Point(7, 186);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new System.Drawing.Size(246, 266);
            this.gridControl1.TabIndex = 18;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsView.ColumnAutoWidth = false;
            // 
            // Add
            // 
            this.Add.Location = new System.Drawing.Point(212, 153);
            this.Add.Name = "Add";
            this.Add.Size = new System.Drawing.Size(41, 22);
            this.Add.StyleController = this.profileLayoutControl;
            this.Add.TabIndex = 12;
            this.Add.Text = "Add";
            this.Add.Click += new System.EventHandler(this.Add_Click);
            // 
            // layoutControlGroup2
            // 
            this.layoutControlGroup2.CustomizationFormText = "layoutControlGroup1";
            this.layoutControlGroup2.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItemFieldList,
            this.layoutControlItem_Template,
            this.layoutControlItem2,
            this.layoutControlItem3,
            this.layoutControlItem6,
            this.emptySpaceItem1,
            this.emptySpaceItem2,
            this.layoutControlItem1});
            this.layoutControlGroup2.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup2.Name = "layoutControlGroup1";
            this.layoutControlGroup2.Size = new System.Drawing.Size(259, 491);
            this.layoutControlGroup2.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup2.Text = "layoutControlGroup1";
            this.layoutControlGroup2.TextVisible = false;
            // 
            // layoutControlItemFieldList
            // 
            this.layoutControlItemFieldList.Control = this.propertyList1;
            this.layoutControlItemFieldList.CustomizationFormText = "layoutControlItemFieldList";
            this.layoutControlItemFieldList.Location = new System.Drawing.Point(0, 31);
            this.layoutControlItemFieldList.MinSize = new System.Drawing.Size(111, 31);
            this.layoutControlItemFieldList.Name = "layoutControlItemFieldList";
            this.layoutControlItemFieldList.Size = new System.Drawing.Size(257, 115);
            this.layoutControlItemFieldList.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemFieldList.Text = "layoutControlItemFieldList";
            this.layoutControlItemFieldList.TextLocation = DevExpress.Utils.Locations.Top;
            this.layoutControlItemFieldList.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemFieldList.TextToControlDistance = 0;
            this.layoutControlItemFieldList.TextVisible = false;
            // 
            // layoutControlItem_Template
            // 
            this.layoutControlItem_Template.Control = this.comboBoxEditTemplate;
            this.layoutControlItem_Template.CustomizationFormText = "Types :";
            this.layoutControlItem_Template.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem_Template.Name = "layoutControlItem_Template";
            this.layoutControlItem_Template.Size = new System.Drawing.Size(257, 31);
            this.layoutControlItem_Template.Text = "Types :";
            this.layoutControlItem_Template.TextLocation = DevExpress.Utils.Locations.Top;
            this.layoutControlItem_Template.TextSize = new System.Drawing.Size(36, 20);
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.gridControl1;
            this.layoutControlItem2.CustomizationFormText = "layoutControlItem2";
            this.layoutControlItem2.Location = new System.Drawing.Point(0, 179);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Size = new System.Drawing.Size(257, 277);
            this.layoutControlItem2.Text = "layoutControlItem2";
            this.layoutControlItem2.TextLocation = DevExpress.Utils.Locations.Top;
            this.layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem2.TextToControlDistance = 0;
            this.layoutControlItem2.TextVisible = false;
            // 
            // layoutControlItem3
            // 
            this.layoutControlItem3.Control = this.Add;
            this.layoutControlItem3.CustomizationFormText = "layoutControlItem3";
            this.layoutControlItem3.Location = new System.Drawing.Point(205, 146);
            this.layoutControlItem3.Name = "layoutControlItem3";
            this.layoutControlItem3.Size = new System.Drawing.Size(52, 33);
            this.layoutControlItem3.Text = "layoutControlItem3";
            this.layoutControlItem3.TextLocation = DevExpress.Utils.Locations.Top;
            this.layoutControlItem3.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem3.TextToControlDistance = 0;
            this.layoutControlItem3.TextVisible = false;
            // 
            // layoutControlItem6
            // 
            this.layoutControlItem6.Control = this.simpleButtonDelete;
            this.layoutControlItem6.CustomizationFormText = "layoutControlItem6";
            this.layoutControlItem6.Location = new System.Drawing.Point(0, 456);
            this.layoutControlItem6.Name = "layoutControlItem6";
            this.layoutControlItem6.Size = new System.Drawing.Size(51, 33);
            this.layoutControlItem6.Text = "layoutControlItem6";
            this.layoutControlItem6.TextLocation = DevExpress.Utils.Locations.Top;
            this.layoutControlItem6.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem6.TextToControlDistance = 0;
            this.layoutControlItem6.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.CustomizationFormText = "emptySpaceItem1";
            this.emptySpaceItem1.Location = new System.Drawing.Point(51, 456);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(125, 33);
            this.emptySpaceItem1.Text = "emptySpaceItem1";
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.CustomizationFormText = "emptySpaceItem2";
            this.emptySpaceItem2.Location = new System.Drawing.Point(0, 146);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(205, 33);
            this.emptySpaceItem2.Text = "emptySpaceItem2";
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = simpleButtonAddMaterial;
            this.layoutControlItem1.CustomizationFormText = "layoutControlItem1";
            this.layoutControlItem1.Location = new System.Drawing.Point(176, 456);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(81, 33);
            this.layoutControlItem1.Text = "layoutControlItem1";
            this.layoutControlItem1.TextLocation = DevExpress.Utils.Locations.Top;
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextToControlDistance = 0;
            this.layoutControlItem1.TextVisible = false;
            // 
            // simpleButtonDelete
            // 
            this.simpleButtonDelete.Appearance.Font = new System.Drawing.Font("Tahoma", 7F);
            this.simpleButtonDelete.Appearance.Options.UseFont = true;
            this.simpleButtonDelete.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.simpleButtonDelete.Location = new System.Drawing.Point(7, 463);
            this.simpleButtonDelete.Name = "simpleButtonDelete";
            this.simpleButtonDelete.Size = new System.Drawing.Size(40, 20);
            this.simpleButtonDelete.StyleController = this.profileLayoutControl;
            this.simpleButtonDelete.TabIndex = 21;
            this.simpleButtonDelete.Text = "Delete";
            this.simpleButtonDelete.Click += new System.EventHandler(this.simpleButtonDelete_Click);
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.profileLayoutControl);
            this.groupControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupControl1.Location = new System.Drawing.Point(0, 0);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(263, 513);
            this.groupControl1.TabIndex = 1;
            this.groupControl1.Text = "Material Type Details - ";
            // 
            // SpcUserDefinedMaterialCreator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupControl1);
            this.Name = "SpcUserDefinedMaterialCreator";
            this.Size = new System.Drawing.Size(263, 513);
            ((System.ComponentModel.ISupportInitialize)(this.profileLayoutControl)).EndInit();
            this.profileLayoutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditTemplate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.propertyList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemFieldList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_Template)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
