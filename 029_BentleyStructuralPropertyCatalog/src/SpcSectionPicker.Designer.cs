namespace Bentley.Structural.PropertyCatalog.UI
{
    partial class SpcSectionPicker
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
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.profileLayoutControl = new DevExpress.XtraLayout.LayoutControl();
            this.SearchButton = new DevExpress.XtraEditors.SimpleButton();
            this.checkEdit1 = new DevExpress.XtraEditors.CheckEdit();
            this.sectionPicture = new DevExpress.XtraEditors.PictureEdit();
            this.comboBoxEditShapeType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.profile_comboBoxEditSectionType = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.profile_comboBoxEditSpecification = new DevExpress.XtraEditors.ComboBoxEdit();
            this.profile_comboBoxEditCountry = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.profile_comboBoxEditSubCategory = new DevExpress.XtraEditors.ComboBoxEdit();
            this.profileGrid = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.profile_comboBoxEditMaterial = new DevExpress.XtraEditors.ComboBoxEdit();
            this.addProfileButton = new DevExpress.XtraEditors.SimpleButton();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem5 = new DevExpress.XtraLayout.LayoutControlItem();
            this.addProfileLayoutControl = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem13 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem7 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItemBeforeAddProfile = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem8 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem6 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem10 = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.profileLayoutControl)).BeginInit();
            this.profileLayoutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sectionPicture.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditShapeType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.profile_comboBoxEditSectionType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.profile_comboBoxEditSpecification.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.profile_comboBoxEditCountry.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.profile_comboBoxEditSubCategory.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.profileGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.profile_comboBoxEditMaterial.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.addProfileLayoutControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItemBeforeAddProfile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem10)).BeginInit();
            this.SuspendLayout();
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.profileLayoutControl);
            this.groupControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupControl1.Location = new System.Drawing.Point(0, 0);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.ShowCaption = false;
            this.groupControl1.Size = new System.Drawing.Size(270, 392);
            this.groupControl1.TabIndex = 1;
            // 
            // profileLayoutControl
            // 
            this.profileLayoutControl.Appearance.DisabledLayoutGroupCaption.ForeColor = System.Drawing.SystemColors.GrayText;
            this.profileLayoutControl.Appearance.DisabledLayoutGroupCaption.Options.UseForeColor = true;
            this.profileLayoutControl.Appearance.DisabledLayoutItem.ForeColor = System.Drawing.SystemColors.GrayText;
            this.profileLayoutControl.Appearance.DisabledLayoutItem.Options.UseForeColor = true;
            this.profileLayoutControl.Controls.Add(this.SearchButton);
            this.profileLayoutControl.Controls.Add(this.checkEdit1);
            this.profileLayoutControl.Controls.Add(this.sectionPicture);
            this.profileLayoutControl.Controls.Add(this.comboBoxEditShapeType);
            this.profileLayoutControl.Controls.Add(this.profile_comboBoxEditSectionType);
            this.profileLayoutControl.Controls.Add(this.profile_comboBoxEditSpecification);
            this.profileLayoutControl.Controls.Add(this.profile_comboBoxEditCountry);
            this.profileLayoutControl.Controls.Add(this.profile_comboBoxEditSubCategory);
            this.profileLayoutControl.Controls.Add(this.profileGrid);
            this.profileLayoutControl.Controls.Add(this.profile_comboBoxEditMaterial);
            this.profileLayoutControl.Controls.Add(this.addProfileButton);
            this.profileLayoutControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.profileLayoutControl.Location = new System.Drawing.Point(2, 2);
            this.profileLayoutControl.Name = "profileLayoutControl";
            this.profileLayoutControl.Root = this.layoutControlGroup1;
            this.profileLayoutControl.Size = new System.Drawing.Size(266, 388);
            this.profileLayoutControl.TabIndex = 2;
            this.profileLayoutControl.Text = "layoutControl1";
            // 
            // SearchButton
            // 
            this.SearchButton.Location = new System.Drawing.Point(165, 148);
            this.SearchButton.Name = "SearchButton";
            this.SearchButton.Size = new System.Drawing.Size(95, 19);
            this.SearchButton.StyleController = this.profileLayoutControl;
            this.SearchButton.TabIndex = 16;
            this.SearchButton.Text = "Search";
            this.SearchButton.Click += new System.EventHandler(this.SearchButton_Click);
            // 
            // checkEdit1
            // 
            this.checkEdit1.Location = new System.Drawing.Point(160, 128);
            this.checkEdit1.Name = "checkEdit1";
            this.checkEdit1.Properties.Caption = "Show Input Cols.";
            this.checkEdit1.Size = new System.Drawing.Size(105, 19);
            this.checkEdit1.StyleController = this.profileLayoutControl;
            this.checkEdit1.TabIndex = 15;
            this.checkEdit1.CheckedChanged += new System.EventHandler(this.checkEdit1_CheckedChanged);
            // 
            // sectionPicture
            // 
            this.sectionPicture.Location = new System.Drawing.Point(160, 33);
            this.sectionPicture.Name = "sectionPicture";
            this.sectionPicture.Properties.ReadOnly = true;
            this.sectionPicture.Properties.ShowMenu = false;
            this.sectionPicture.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
            this.sectionPicture.Size = new System.Drawing.Size(105, 94);
            this.sectionPicture.StyleController = this.profileLayoutControl;
            this.sectionPicture.TabIndex = 14;
            // 
            // comboBoxEditShapeType
            // 
            this.comboBoxEditShapeType.Location = new System.Drawing.Point(7, 7);
            this.comboBoxEditShapeType.Name = "comboBoxEditShapeType";
            this.comboBoxEditShapeType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEditShapeType.Size = new System.Drawing.Size(253, 20);
            this.comboBoxEditShapeType.StyleController = this.profileLayoutControl;
            this.comboBoxEditShapeType.TabIndex = 17;
            this.comboBoxEditShapeType.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditShapeType_SelectedIndexChanged);
            // 
            // profile_comboBoxEditSectionType
            // 
            this.profile_comboBoxEditSectionType.Location = new System.Drawing.Point(77, 144);
            this.profile_comboBoxEditSectionType.Name = "profile_comboBoxEditSectionType";
            this.profile_comboBoxEditSectionType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.profile_comboBoxEditSectionType.Size = new System.Drawing.Size(79, 20);
            this.profile_comboBoxEditSectionType.StyleController = this.profileLayoutControl;
            this.profile_comboBoxEditSectionType.TabIndex = 8;
            this.profile_comboBoxEditSectionType.SelectedIndexChanged += new System.EventHandler(this.profile_comboBoxEditSectionType_SelectedIndexChanged);
            // 
            // profile_comboBoxEditSpecification
            // 
            this.profile_comboBoxEditSpecification.Location = new System.Drawing.Point(77, 117);
            this.profile_comboBoxEditSpecification.Name = "profile_comboBoxEditSpecification";
            this.profile_comboBoxEditSpecification.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.profile_comboBoxEditSpecification.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.profile_comboBoxEditSpecification.Size = new System.Drawing.Size(79, 20);
            this.profile_comboBoxEditSpecification.StyleController = this.profileLayoutControl;
            this.profile_comboBoxEditSpecification.TabIndex = 7;
            this.profile_comboBoxEditSpecification.SelectedIndexChanged += new System.EventHandler(this.profile_comboBoxEditSpecification_SelectedIndexChanged);
            // 
            // profile_comboBoxEditCountry
            // 
            this.profile_comboBoxEditCountry.Location = new System.Drawing.Point(77, 90);
            this.profile_comboBoxEditCountry.Name = "profile_comboBoxEditCountry";
            this.profile_comboBoxEditCountry.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.profile_comboBoxEditCountry.Size = new System.Drawing.Size(79, 20);
            this.profile_comboBoxEditCountry.StyleController = this.profileLayoutControl;
            this.profile_comboBoxEditCountry.TabIndex = 6;
            this.profile_comboBoxEditCountry.SelectedIndexChanged += new System.EventHandler(this.profile_comboBoxEditCountry_SelectedIndexChanged);
            // 
            // profile_comboBoxEditSubCategory
            // 
            this.profile_comboBoxEditSubCategory.Location = new System.Drawing.Point(77, 63);
            this.profile_comboBoxEditSubCategory.Name = "profile_comboBoxEditSubCategory";
            this.profile_comboBoxEditSubCategory.Properties.Appearance.BackColor = System.Drawing.Color.WhiteSmoke;
            this.profile_comboBoxEditSubCategory.Properties.Appearance.Options.UseBackColor = true;
            this.profile_comboBoxEditSubCategory.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.profile_comboBoxEditSubCategory.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.profile_comboBoxEditSubCategory.Size = new System.Drawing.Size(79, 20);
            this.profile_comboBoxEditSubCategory.StyleController = this.profileLayoutControl;
            this.profile_comboBoxEditSubCategory.TabIndex = 5;
            this.profile_comboBoxEditSubCategory.SelectedIndexChanged += new System.EventHandler(this.profile_comboBoxEditSubCategory_SelectedIndexChanged);
            // 
            // profileGrid
            // 
            this.profileGrid.Location = new System.Drawing.Point(7, 173);
            this.profileGrid.MainView = this.gridView1;
            this.profileGrid.Name = "profileGrid";
            this.profileGrid.Size = new System.Drawing.Size(253, 176);
            this.profileGrid.TabIndex = 13;
            this.profileGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Appearance.Row.Options.UseTextOptions = true;
            this.gridView1.Appearance.Row.TextOptions.Trimming = DevExpress.Utils.Trimming.Character;
            this.gridView1.GridControl = this.profileGrid;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView1.OptionsSelection.MultiSelect = true;
            this.gridView1.OptionsView.ColumnAutoWidth = false;
            // 
            // profile_comboBoxEditMaterial
            // 
            this.profile_comboBoxEditMaterial.AllowDrop = true;
            this.profile_comboBoxEditMaterial.Location = new System.Drawing.Point(77, 36);
            this.profile_comboBoxEditMaterial.Name = "profile_comboBoxEditMaterial";
            this.profile_comboBoxEditMaterial.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.profile_comboBoxEditMaterial.Properties.PopupSizeable = true;
            this.profile_comboBoxEditMaterial.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.profile_comboBoxEditMaterial.Size = new System.Drawing.Size(79, 20);
            this.profile_comboBoxEditMaterial.StyleController = this.profileLayoutControl;
            this.profile_comboBoxEditMaterial.TabIndex = 4;
            this.profile_comboBoxEditMaterial.SelectedIndexChanged += new System.EventHandler(this.profile_comboBoxEditMaterial_SelectedIndexChanged);
            // 
            // addProfileButton
            // 
            this.addProfileButton.Location = new System.Drawing.Point(162, 360);
            this.addProfileButton.Name = "addProfileButton";
            this.addProfileButton.Size = new System.Drawing.Size(98, 22);
            this.addProfileButton.StyleController = this.profileLayoutControl;
            this.addProfileButton.TabIndex = 11;
            this.addProfileButton.Text = "Add Profile";
            this.addProfileButton.Click += new System.EventHandler(this.addProfileButton_Click);
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.CustomizationFormText = "layoutControlGroup1";
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1,
            this.layoutControlItem2,
            this.layoutControlItem3,
            this.layoutControlItem4,
            this.layoutControlItem5,
            this.addProfileLayoutControl,
            this.layoutControlItem13,
            this.layoutControlItem7,
            this.emptySpaceItemBeforeAddProfile,
            this.layoutControlItem8,
            this.layoutControlItem6,
            this.layoutControlItem10});
            this.layoutControlGroup1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup1.Name = "layoutControlGroup1";
            this.layoutControlGroup1.Size = new System.Drawing.Size(266, 388);
            this.layoutControlGroup1.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup1.Text = "layoutControlGroup1";
            this.layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.profile_comboBoxEditMaterial;
            this.layoutControlItem1.CustomizationFormText = "Material :";
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 31);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 3);
            this.layoutControlItem1.Size = new System.Drawing.Size(158, 27);
            this.layoutControlItem1.Text = "Material :";
            this.layoutControlItem1.TextLocation = DevExpress.Utils.Locations.Left;
            this.layoutControlItem1.TextSize = new System.Drawing.Size(67, 20);
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.profile_comboBoxEditSubCategory;
            this.layoutControlItem2.CustomizationFormText = "Category :";
            this.layoutControlItem2.Location = new System.Drawing.Point(0, 58);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 3);
            this.layoutControlItem2.Size = new System.Drawing.Size(158, 27);
            this.layoutControlItem2.Text = "Category :";
            this.layoutControlItem2.TextLocation = DevExpress.Utils.Locations.Left;
            this.layoutControlItem2.TextSize = new System.Drawing.Size(67, 20);
            // 
            // layoutControlItem3
            // 
            this.layoutControlItem3.Control = this.profile_comboBoxEditCountry;
            this.layoutControlItem3.CustomizationFormText = "Country :";
            this.layoutControlItem3.Location = new System.Drawing.Point(0, 85);
            this.layoutControlItem3.Name = "layoutControlItem3";
            this.layoutControlItem3.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 3);
            this.layoutControlItem3.Size = new System.Drawing.Size(158, 27);
            this.layoutControlItem3.Text = "Country :";
            this.layoutControlItem3.TextLocation = DevExpress.Utils.Locations.Left;
            this.layoutControlItem3.TextSize = new System.Drawing.Size(67, 20);
            // 
            // layoutControlItem4
            // 
            this.layoutControlItem4.Control = this.profile_comboBoxEditSpecification;
            this.layoutControlItem4.CustomizationFormText = "Specification :";
            this.layoutControlItem4.Location = new System.Drawing.Point(0, 112);
            this.layoutControlItem4.Name = "layoutControlItem4";
            this.layoutControlItem4.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 3);
            this.layoutControlItem4.Size = new System.Drawing.Size(158, 27);
            this.layoutControlItem4.Text = "Specification :";
            this.layoutControlItem4.TextLocation = DevExpress.Utils.Locations.Left;
            this.layoutControlItem4.TextSize = new System.Drawing.Size(67, 20);
            // 
            // layoutControlItem5
            // 
            this.layoutControlItem5.Control = this.profile_comboBoxEditSectionType;
            this.layoutControlItem5.CustomizationFormText = "Section Type :";
            this.layoutControlItem5.Location = new System.Drawing.Point(0, 139);
            this.layoutControlItem5.Name = "layoutControlItem5";
            this.layoutControlItem5.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 3);
            this.layoutControlItem5.Size = new System.Drawing.Size(158, 27);
            this.layoutControlItem5.Text = "Profile Type :";
            this.layoutControlItem5.TextLocation = DevExpress.Utils.Locations.Left;
            this.layoutControlItem5.TextSize = new System.Drawing.Size(67, 20);
            // 
            // addProfileLayoutControl
            // 
            this.addProfileLayoutControl.Control = this.addProfileButton;
            this.addProfileLayoutControl.CustomizationFormText = "layoutControlItem13";
            this.addProfileLayoutControl.Location = new System.Drawing.Point(155, 353);
            this.addProfileLayoutControl.MaxSize = new System.Drawing.Size(109, 33);
            this.addProfileLayoutControl.MinSize = new System.Drawing.Size(109, 33);
            this.addProfileLayoutControl.Name = "addProfileLayoutControl";
            this.addProfileLayoutControl.Size = new System.Drawing.Size(109, 33);
            this.addProfileLayoutControl.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.addProfileLayoutControl.Text = "addProfileLayoutControl";
            this.addProfileLayoutControl.TextLocation = DevExpress.Utils.Locations.Left;
            this.addProfileLayoutControl.TextSize = new System.Drawing.Size(0, 0);
            this.addProfileLayoutControl.TextToControlDistance = 0;
            this.addProfileLayoutControl.TextVisible = false;
            // 
            // layoutControlItem13
            // 
            this.layoutControlItem13.Control = this.profileGrid;
            this.layoutControlItem13.CustomizationFormText = "layoutControlItem13";
            this.layoutControlItem13.Location = new System.Drawing.Point(0, 166);
            this.layoutControlItem13.Name = "layoutControlItem13";
            this.layoutControlItem13.Size = new System.Drawing.Size(264, 187);
            this.layoutControlItem13.Text = "layoutControlItem13";
            this.layoutControlItem13.TextLocation = DevExpress.Utils.Locations.Left;
            this.layoutControlItem13.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem13.TextToControlDistance = 0;
            this.layoutControlItem13.TextVisible = false;
            // 
            // layoutControlItem7
            // 
            this.layoutControlItem7.Control = this.sectionPicture;
            this.layoutControlItem7.CustomizationFormText = "layoutControlItem7";
            this.layoutControlItem7.Location = new System.Drawing.Point(158, 31);
            this.layoutControlItem7.Name = "layoutControlItem7";
            this.layoutControlItem7.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlItem7.Size = new System.Drawing.Size(106, 95);
            this.layoutControlItem7.Text = "layoutControlItem7";
            this.layoutControlItem7.TextLocation = DevExpress.Utils.Locations.Left;
            this.layoutControlItem7.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem7.TextToControlDistance = 0;
            this.layoutControlItem7.TextVisible = false;
            // 
            // emptySpaceItemBeforeAddProfile
            // 
            this.emptySpaceItemBeforeAddProfile.CustomizationFormText = "emptySpaceItem3";
            this.emptySpaceItemBeforeAddProfile.Location = new System.Drawing.Point(0, 353);
            this.emptySpaceItemBeforeAddProfile.Name = "emptySpaceItemBeforeAddProfile";
            this.emptySpaceItemBeforeAddProfile.Size = new System.Drawing.Size(155, 33);
            this.emptySpaceItemBeforeAddProfile.Text = "emptySpaceItemBeforeAddProfile";
            this.emptySpaceItemBeforeAddProfile.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem8
            // 
            this.layoutControlItem8.Control = this.checkEdit1;
            this.layoutControlItem8.CustomizationFormText = "layoutControlItem8";
            this.layoutControlItem8.Location = new System.Drawing.Point(158, 126);
            this.layoutControlItem8.Name = "layoutControlItem8";
            this.layoutControlItem8.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlItem8.Size = new System.Drawing.Size(106, 20);
            this.layoutControlItem8.Text = "layoutControlItem8";
            this.layoutControlItem8.TextLocation = DevExpress.Utils.Locations.Left;
            this.layoutControlItem8.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem8.TextToControlDistance = 0;
            this.layoutControlItem8.TextVisible = false;
            // 
            // layoutControlItem6
            // 
            this.layoutControlItem6.Control = this.SearchButton;
            this.layoutControlItem6.CustomizationFormText = "layoutControlItem6";
            this.layoutControlItem6.Location = new System.Drawing.Point(158, 146);
            this.layoutControlItem6.MaxSize = new System.Drawing.Size(106, 20);
            this.layoutControlItem6.MinSize = new System.Drawing.Size(106, 20);
            this.layoutControlItem6.Name = "layoutControlItem6";
            this.layoutControlItem6.Padding = new DevExpress.XtraLayout.Utils.Padding(5, 5, 0, 0);
            this.layoutControlItem6.ShowInCustomizationForm = false;
            this.layoutControlItem6.Size = new System.Drawing.Size(106, 20);
            this.layoutControlItem6.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem6.Text = "layoutControlItem6";
            this.layoutControlItem6.TextLocation = DevExpress.Utils.Locations.Left;
            this.layoutControlItem6.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem6.TextToControlDistance = 0;
            this.layoutControlItem6.TextVisible = false;
            // 
            // layoutControlItem10
            // 
            this.layoutControlItem10.Control = this.comboBoxEditShapeType;
            this.layoutControlItem10.CustomizationFormText = "Type :";
            this.layoutControlItem10.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem10.Name = "layoutControlItem10";
            this.layoutControlItem10.Size = new System.Drawing.Size(264, 31);
            this.layoutControlItem10.Text = "Type :";
            this.layoutControlItem10.TextLocation = DevExpress.Utils.Locations.Left;
            this.layoutControlItem10.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem10.TextToControlDistance = 0;
            this.layoutControlItem10.TextVisible = false;
            // 
            // SpcSectionPicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupControl1);
            this.Name = "SpcSectionPicker";
            this.Size = new System.Drawing.Size(270, 392);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.profileLayoutControl)).EndInit();
            this.profileLayoutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sectionPicture.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditShapeType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.profile_comboBoxEditSectionType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.profile_comboBoxEditSpecification.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.profile_comboBoxEditCountry.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.profile_comboBoxEditSubCategory.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.profileGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.profile_comboBoxEditMaterial.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.addProfileLayoutControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItemBeforeAddProfile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem10)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraLayout.LayoutControl profileLayoutControl;
        private DevExpress.XtraEditors.PictureEdit sectionPicture;
        private DevExpress.XtraEditors.ImageComboBoxEdit profile_comboBoxEditSectionType;
        private DevExpress.XtraEditors.ComboBoxEdit profile_comboBoxEditSpecification;
        private DevExpress.XtraEditors.ImageComboBoxEdit profile_comboBoxEditCountry;
        private DevExpress.XtraEditors.ComboBoxEdit profile_comboBoxEditSubCategory;
        private DevExpress.XtraGrid.GridControl profileGrid;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraEditors.ComboBoxEdit profile_comboBoxEditMaterial;
        private DevExpress.XtraEditors.SimpleButton addProfileButton;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem5;
        private DevExpress.XtraLayout.LayoutControlItem addProfileLayoutControl;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItemBeforeAddProfile;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem13;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem7;
        private DevExpress.XtraEditors.CheckEdit checkEdit1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem8;
        private DevExpress.XtraEditors.SimpleButton SearchButton;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem6;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditShapeType;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem10;
    }
}
