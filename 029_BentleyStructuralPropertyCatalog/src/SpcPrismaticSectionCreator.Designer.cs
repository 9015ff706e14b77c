namespace Bentley.Structural.PropertyCatalog.UI
{
    partial class SpcPrismaticSectionCreator
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.layoutControlItem_Template = new DevExpress.XtraLayout.LayoutControlItem();
            this.comboBoxEditTemplate = new DevExpress.XtraEditors.ComboBoxEdit();
            this.profileLayoutControl = new DevExpress.XtraLayout.LayoutControl();
            this.textEdit1 = new DevExpress.XtraEditors.TextEdit();
            this.AddProfile = new DevExpress.XtraEditors.SimpleButton();
            this.Add = new DevExpress.XtraEditors.SimpleButton();
            this.pictureEdit1 = new DevExpress.XtraEditors.PictureEdit();
            this.propertyList1 = new Bentley.Structural.PropertyCatalog.UI.PropertyList();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItemFieldList = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem5 = new DevExpress.XtraLayout.LayoutControlItem();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.simpleButtonDelete = new DevExpress.XtraEditors.SimpleButton();
            this.layoutControlItem6 = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_Template)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditTemplate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.profileLayoutControl)).BeginInit();
            this.profileLayoutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.propertyList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemFieldList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem6)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControlItem_Template
            // 
            this.layoutControlItem_Template.Control = this.comboBoxEditTemplate;
            this.layoutControlItem_Template.CustomizationFormText = "Template :";
            this.layoutControlItem_Template.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem_Template.Name = "layoutControlItem_Template";
            this.layoutControlItem_Template.Size = new System.Drawing.Size(271, 31);
            this.layoutControlItem_Template.Text = "Shape :";
            this.layoutControlItem_Template.TextLocation = DevExpress.Utils.Locations.Left;
            this.layoutControlItem_Template.TextSize = new System.Drawing.Size(37, 20);
            // 
            // comboBoxEditTemplate
            // 
            this.comboBoxEditTemplate.AllowDrop = true;
            this.comboBoxEditTemplate.Location = new System.Drawing.Point(49, 7);
            this.comboBoxEditTemplate.Name = "comboBoxEditTemplate";
            this.comboBoxEditTemplate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEditTemplate.Properties.PopupSizeable = true;
            this.comboBoxEditTemplate.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.comboBoxEditTemplate.Size = new System.Drawing.Size(218, 20);
            this.comboBoxEditTemplate.StyleController = this.profileLayoutControl;
            this.comboBoxEditTemplate.TabIndex = 12;
            // 
            // profileLayoutControl
            // 
            this.profileLayoutControl.Appearance.DisabledLayoutGroupCaption.ForeColor = System.Drawing.SystemColors.GrayText;
            this.profileLayoutControl.Appearance.DisabledLayoutGroupCaption.Options.UseForeColor = true;
            this.profileLayoutControl.Appearance.DisabledLayoutItem.ForeColor = System.Drawing.SystemColors.GrayText;
            this.profileLayoutControl.Appearance.DisabledLayoutItem.Options.UseForeColor = true;
            this.profileLayoutControl.Controls.Add(this.textEdit1);
            this.profileLayoutControl.Controls.Add(this.AddProfile);
            this.profileLayoutControl.Controls.Add(this.Add);
            this.profileLayoutControl.Controls.Add(this.pictureEdit1);
            this.profileLayoutControl.Controls.Add(this.simpleButtonDelete);
            this.profileLayoutControl.Controls.Add(this.comboBoxEditTemplate);
            this.profileLayoutControl.Controls.Add(this.propertyList1);
            this.profileLayoutControl.Controls.Add(this.gridControl1);
            this.profileLayoutControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.profileLayoutControl.Location = new System.Drawing.Point(2, 20);
            this.profileLayoutControl.Name = "profileLayoutControl";
            this.profileLayoutControl.Root = this.layoutControlGroup1;
            this.profileLayoutControl.Size = new System.Drawing.Size(273, 459);
            this.profileLayoutControl.TabIndex = 2;
            this.profileLayoutControl.Text = "layoutControl1";
            // 
            // textEdit1
            // 
            this.textEdit1.EditValue = "";
            this.textEdit1.Enabled = false;
            this.textEdit1.Location = new System.Drawing.Point(7, 151);
            this.textEdit1.Name = "textEdit1";
            this.textEdit1.Properties.Appearance.ForeColor = System.Drawing.Color.Maroon;
            this.textEdit1.Properties.Appearance.Options.UseForeColor = true;
            this.textEdit1.Size = new System.Drawing.Size(187, 20);
            this.textEdit1.StyleController = this.profileLayoutControl;
            this.textEdit1.TabIndex = 20;
            // 
            // AddProfile
            // 
            this.AddProfile.Location = new System.Drawing.Point(205, 431);
            this.AddProfile.Name = "AddProfile";
            this.AddProfile.Size = new System.Drawing.Size(62, 22);
            this.AddProfile.StyleController = this.profileLayoutControl;
            this.AddProfile.TabIndex = 19;
            this.AddProfile.Text = "AddProfile";
            this.AddProfile.Click += new System.EventHandler(this.AddProfile_Click);
            // 
            // Add
            // 
            this.Add.Location = new System.Drawing.Point(205, 151);
            this.Add.Name = "Add";
            this.Add.Size = new System.Drawing.Size(62, 22);
            this.Add.StyleController = this.profileLayoutControl;
            this.Add.TabIndex = 12;
            this.Add.Text = "Add";
            this.Add.Click += new System.EventHandler(this.OK_Click);
            // 
            // pictureEdit1
            // 
            this.pictureEdit1.Location = new System.Drawing.Point(160, 38);
            this.pictureEdit1.Name = "pictureEdit1";
            this.pictureEdit1.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
            this.pictureEdit1.Size = new System.Drawing.Size(107, 102);
            this.pictureEdit1.StyleController = this.profileLayoutControl;
            this.pictureEdit1.TabIndex = 17;
            // 
            // propertyList1
            // 
            this.propertyList1.IsPropertyWindowParent = true;
            this.propertyList1.Location = new System.Drawing.Point(7, 38);
            this.propertyList1.Name = "propertyList1";
            this.propertyList1.Size = new System.Drawing.Size(142, 102);
            this.propertyList1.TabIndex = 16;
            // 
            // gridControl1
            // 
            this.gridControl1.Location = new System.Drawing.Point(7, 184);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new System.Drawing.Size(260, 236);
            this.gridControl1.TabIndex = 18;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.CustomizationFormText = "layoutControlGroup1";
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItemFieldList,
            this.layoutControlItem_Template,
            this.layoutControlItem1,
            this.layoutControlItem2,
            this.layoutControlItem3,
            this.layoutControlItem4,
            this.layoutControlItem5,
            this.layoutControlItem6,
            this.emptySpaceItem1});
            this.layoutControlGroup1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup1.Name = "layoutControlGroup1";
            this.layoutControlGroup1.Size = new System.Drawing.Size(273, 459);
            this.layoutControlGroup1.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup1.Text = "layoutControlGroup1";
            this.layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItemFieldList
            // 
            this.layoutControlItemFieldList.Control = this.propertyList1;
            this.layoutControlItemFieldList.CustomizationFormText = "layoutControlItemFieldList";
            this.layoutControlItemFieldList.Location = new System.Drawing.Point(0, 31);
            this.layoutControlItemFieldList.MinSize = new System.Drawing.Size(111, 31);
            this.layoutControlItemFieldList.Name = "layoutControlItemFieldList";
            this.layoutControlItemFieldList.Size = new System.Drawing.Size(153, 113);
            this.layoutControlItemFieldList.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemFieldList.Text = "layoutControlItemFieldList";
            this.layoutControlItemFieldList.TextLocation = DevExpress.Utils.Locations.Left;
            this.layoutControlItemFieldList.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemFieldList.TextToControlDistance = 0;
            this.layoutControlItemFieldList.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.pictureEdit1;
            this.layoutControlItem1.CustomizationFormText = "layoutControlItem1";
            this.layoutControlItem1.Location = new System.Drawing.Point(153, 31);
            this.layoutControlItem1.MaxSize = new System.Drawing.Size(118, 113);
            this.layoutControlItem1.MinSize = new System.Drawing.Size(118, 113);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(118, 113);
            this.layoutControlItem1.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem1.Text = "layoutControlItem1";
            this.layoutControlItem1.TextLocation = DevExpress.Utils.Locations.Left;
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextToControlDistance = 0;
            this.layoutControlItem1.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.gridControl1;
            this.layoutControlItem2.CustomizationFormText = "layoutControlItem2";
            this.layoutControlItem2.Location = new System.Drawing.Point(0, 177);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Size = new System.Drawing.Size(271, 247);
            this.layoutControlItem2.Text = "layoutControlItem2";
            this.layoutControlItem2.TextLocation = DevExpress.Utils.Locations.Left;
            this.layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem2.TextToControlDistance = 0;
            this.layoutControlItem2.TextVisible = false;
            // 
            // layoutControlItem3
            // 
            this.layoutControlItem3.Control = this.Add;
            this.layoutControlItem3.CustomizationFormText = "layoutControlItem3";
            this.layoutControlItem3.Location = new System.Drawing.Point(198, 144);
            this.layoutControlItem3.Name = "layoutControlItem3";
            this.layoutControlItem3.Size = new System.Drawing.Size(73, 33);
            this.layoutControlItem3.Text = "layoutControlItem3";
            this.layoutControlItem3.TextLocation = DevExpress.Utils.Locations.Left;
            this.layoutControlItem3.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem3.TextToControlDistance = 0;
            this.layoutControlItem3.TextVisible = false;
            // 
            // layoutControlItem4
            // 
            this.layoutControlItem4.Control = this.AddProfile;
            this.layoutControlItem4.CustomizationFormText = "layoutControlItem4";
            this.layoutControlItem4.Location = new System.Drawing.Point(198, 424);
            this.layoutControlItem4.Name = "layoutControlItem4";
            this.layoutControlItem4.Size = new System.Drawing.Size(73, 33);
            this.layoutControlItem4.Text = "layoutControlItem4";
            this.layoutControlItem4.TextLocation = DevExpress.Utils.Locations.Left;
            this.layoutControlItem4.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem4.TextToControlDistance = 0;
            this.layoutControlItem4.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.CustomizationFormText = "emptySpaceItem1";
            this.emptySpaceItem1.Location = new System.Drawing.Point(51, 424);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(147, 33);
            this.emptySpaceItem1.Text = "emptySpaceItem1";
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem5
            // 
            this.layoutControlItem5.Control = this.textEdit1;
            this.layoutControlItem5.CustomizationFormText = "layoutControlItem5";
            this.layoutControlItem5.Location = new System.Drawing.Point(0, 144);
            this.layoutControlItem5.Name = "layoutControlItem5";
            this.layoutControlItem5.Size = new System.Drawing.Size(198, 33);
            this.layoutControlItem5.Text = "layoutControlItem5";
            this.layoutControlItem5.TextLocation = DevExpress.Utils.Locations.Left;
            this.layoutControlItem5.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem5.TextToControlDistance = 0;
            this.layoutControlItem5.TextVisible = false;
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.profileLayoutControl);
            this.groupControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupControl1.Location = new System.Drawing.Point(0, 0);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(277, 481);
            this.groupControl1.TabIndex = 1;
            this.groupControl1.Text = "Prismatic Section Details - ";
            // 
            // simpleButtonDelete
            // 
            this.simpleButtonDelete.Appearance.Font = new System.Drawing.Font("Tahoma", 7F);
            this.simpleButtonDelete.Appearance.Options.UseFont = true;
            this.simpleButtonDelete.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.simpleButtonDelete.Location = new System.Drawing.Point(7, 431);
            this.simpleButtonDelete.Name = "simpleButtonDelete";
            this.simpleButtonDelete.Size = new System.Drawing.Size(40, 20);
            this.simpleButtonDelete.StyleController = this.profileLayoutControl;
            this.simpleButtonDelete.TabIndex = 21;
            this.simpleButtonDelete.Text = "Delete";
            this.simpleButtonDelete.Click += new System.EventHandler(this.simpleButtonDelete_Click);
            // 
            // layoutControlItem6
            // 
            this.layoutControlItem6.Control = this.simpleButtonDelete;
            this.layoutControlItem6.CustomizationFormText = "layoutControlItem6";
            this.layoutControlItem6.Location = new System.Drawing.Point(0, 424);
            this.layoutControlItem6.Name = "layoutControlItem6";
            this.layoutControlItem6.Size = new System.Drawing.Size(51, 33);
            this.layoutControlItem6.Text = "layoutControlItem6";
            this.layoutControlItem6.TextLocation = DevExpress.Utils.Locations.Left;
            this.layoutControlItem6.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem6.TextToControlDistance = 0;
            this.layoutControlItem6.TextVisible = false;
            // 
            // SpcPrismaticSectionCreator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupControl1);
            this.Name = "SpcPrismaticSectionCreator";
            this.Size = new System.Drawing.Size(277, 481);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_Template)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditTemplate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.profileLayoutControl)).EndInit();
            this.profileLayoutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.propertyList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemFieldList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem6)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraLayout.LayoutControl profileLayoutControl;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditTemplate;
        private PropertyList propertyList1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemFieldList;
        private DevExpress.XtraEditors.PictureEdit pictureEdit1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraEditors.SimpleButton AddProfile;
        private DevExpress.XtraEditors.SimpleButton Add;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_Template;
        private DevExpress.XtraEditors.TextEdit textEdit1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem5;
        private DevExpress.XtraEditors.SimpleButton simpleButtonDelete;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem6;
    }
}
