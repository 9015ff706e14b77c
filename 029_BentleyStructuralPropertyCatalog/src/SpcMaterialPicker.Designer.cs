namespace Bentley.Structural.PropertyCatalog.UI
{
    partial class SpcMaterialPicker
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
            this.MaterialLayOutControl = new DevExpress.XtraLayout.LayoutControl();
            this.comboBoxEdit_MaterialType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.searchMaterial = new DevExpress.XtraEditors.SimpleButton();
            this.addMaterialButton = new DevExpress.XtraEditors.SimpleButton();
            this.gridControl2 = new DevExpress.XtraGrid.GridControl();
            this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.material_comboBoxEditMaterialSpecification = new DevExpress.XtraEditors.ComboBoxEdit();
            this.material_comboBoxEditCountry = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.material_comboBoxEditMaterial = new DevExpress.XtraEditors.ComboBoxEdit();
            this.layoutControlGroup2 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.material_MaterialSelection = new DevExpress.XtraLayout.LayoutControlItem();
            this.material_CountrySelection = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem11 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem12 = new DevExpress.XtraLayout.LayoutControlItem();
            this.addMaterialLayoutControl = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItemBeforeAddMaterial = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem9 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
            this.groupControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MaterialLayOutControl)).BeginInit();
            this.MaterialLayOutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_MaterialType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.material_comboBoxEditMaterialSpecification.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.material_comboBoxEditCountry.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.material_comboBoxEditMaterial.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.material_MaterialSelection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.material_CountrySelection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.addMaterialLayoutControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItemBeforeAddMaterial)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            this.SuspendLayout();
            // 
            // groupControl2
            // 
            this.groupControl2.Controls.Add(this.MaterialLayOutControl);
            this.groupControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupControl2.Location = new System.Drawing.Point(0, 0);
            this.groupControl2.Name = "groupControl2";
            this.groupControl2.ShowCaption = false;
            this.groupControl2.Size = new System.Drawing.Size(271, 368);
            this.groupControl2.TabIndex = 1;
            this.groupControl2.Text = "Material";
            // 
            // MaterialLayOutControl
            // 
            this.MaterialLayOutControl.Appearance.DisabledLayoutGroupCaption.ForeColor = System.Drawing.SystemColors.GrayText;
            this.MaterialLayOutControl.Appearance.DisabledLayoutGroupCaption.Options.UseForeColor = true;
            this.MaterialLayOutControl.Appearance.DisabledLayoutItem.ForeColor = System.Drawing.SystemColors.GrayText;
            this.MaterialLayOutControl.Appearance.DisabledLayoutItem.Options.UseForeColor = true;
            this.MaterialLayOutControl.Controls.Add(this.comboBoxEdit_MaterialType);
            this.MaterialLayOutControl.Controls.Add(this.searchMaterial);
            this.MaterialLayOutControl.Controls.Add(this.addMaterialButton);
            this.MaterialLayOutControl.Controls.Add(this.gridControl2);
            this.MaterialLayOutControl.Controls.Add(this.material_comboBoxEditMaterialSpecification);
            this.MaterialLayOutControl.Controls.Add(this.material_comboBoxEditCountry);
            this.MaterialLayOutControl.Controls.Add(this.material_comboBoxEditMaterial);
            this.MaterialLayOutControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MaterialLayOutControl.Location = new System.Drawing.Point(2, 2);
            this.MaterialLayOutControl.Name = "MaterialLayOutControl";
            this.MaterialLayOutControl.Root = this.layoutControlGroup2;
            this.MaterialLayOutControl.Size = new System.Drawing.Size(267, 364);
            this.MaterialLayOutControl.TabIndex = 4;
            this.MaterialLayOutControl.Text = "layoutControl2";
            // 
            // comboBoxEdit_MaterialType
            // 
            this.comboBoxEdit_MaterialType.Location = new System.Drawing.Point(7, 7);
            this.comboBoxEdit_MaterialType.Name = "comboBoxEdit_MaterialType";
            this.comboBoxEdit_MaterialType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_MaterialType.Size = new System.Drawing.Size(254, 20);
            this.comboBoxEdit_MaterialType.StyleController = this.MaterialLayOutControl;
            this.comboBoxEdit_MaterialType.TabIndex = 13;
            this.comboBoxEdit_MaterialType.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit_MaterialType_SelectedIndexChanged);
            // 
            // searchMaterial
            // 
            this.searchMaterial.Location = new System.Drawing.Point(158, 87);
            this.searchMaterial.Name = "searchMaterial";
            this.searchMaterial.Size = new System.Drawing.Size(105, 23);
            this.searchMaterial.StyleController = this.MaterialLayOutControl;
            this.searchMaterial.TabIndex = 11;
            this.searchMaterial.Text = "Search";
            this.searchMaterial.Click += new System.EventHandler(this.searchMaterial_Click);
            // 
            // addMaterialButton
            // 
            this.addMaterialButton.Location = new System.Drawing.Point(163, 336);
            this.addMaterialButton.Name = "addMaterialButton";
            this.addMaterialButton.Size = new System.Drawing.Size(98, 22);
            this.addMaterialButton.StyleController = this.MaterialLayOutControl;
            this.addMaterialButton.TabIndex = 9;
            this.addMaterialButton.Text = "Add Material";
            this.addMaterialButton.Click += new System.EventHandler(this.addMaterialButton_Click);
            // 
            // gridControl2
            // 
            this.gridControl2.Location = new System.Drawing.Point(7, 119);
            this.gridControl2.MainView = this.gridView2;
            this.gridControl2.Name = "gridControl2";
            this.gridControl2.Size = new System.Drawing.Size(254, 206);
            this.gridControl2.TabIndex = 8;
            this.gridControl2.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView2});
            // 
            // gridView2
            // 
            this.gridView2.GridControl = this.gridControl2;
            this.gridView2.Name = "gridView2";
            this.gridView2.OptionsBehavior.Editable = false;
            this.gridView2.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView2.OptionsSelection.MultiSelect = true;
            // 
            // material_comboBoxEditMaterialSpecification
            // 
            this.material_comboBoxEditMaterialSpecification.Location = new System.Drawing.Point(77, 90);
            this.material_comboBoxEditMaterialSpecification.Name = "material_comboBoxEditMaterialSpecification";
            this.material_comboBoxEditMaterialSpecification.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.material_comboBoxEditMaterialSpecification.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.material_comboBoxEditMaterialSpecification.Size = new System.Drawing.Size(74, 20);
            this.material_comboBoxEditMaterialSpecification.StyleController = this.MaterialLayOutControl;
            this.material_comboBoxEditMaterialSpecification.TabIndex = 7;
            // 
            // material_comboBoxEditCountry
            // 
            this.material_comboBoxEditCountry.Location = new System.Drawing.Point(77, 63);
            this.material_comboBoxEditCountry.Name = "material_comboBoxEditCountry";
            this.material_comboBoxEditCountry.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.material_comboBoxEditCountry.Size = new System.Drawing.Size(74, 20);
            this.material_comboBoxEditCountry.StyleController = this.MaterialLayOutControl;
            this.material_comboBoxEditCountry.TabIndex = 6;
            this.material_comboBoxEditCountry.SelectedIndexChanged += new System.EventHandler(this.material_comboBoxEditCountry_SelectedIndexChanged);
            // 
            // material_comboBoxEditMaterial
            // 
            this.material_comboBoxEditMaterial.AllowDrop = true;
            this.material_comboBoxEditMaterial.Location = new System.Drawing.Point(77, 36);
            this.material_comboBoxEditMaterial.Name = "material_comboBoxEditMaterial";
            this.material_comboBoxEditMaterial.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.material_comboBoxEditMaterial.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.material_comboBoxEditMaterial.Size = new System.Drawing.Size(74, 20);
            this.material_comboBoxEditMaterial.StyleController = this.MaterialLayOutControl;
            this.material_comboBoxEditMaterial.TabIndex = 5;
            this.material_comboBoxEditMaterial.SelectedIndexChanged += new System.EventHandler(this.material_comboBoxEditMaterial_SelectedIndexChanged);
            // 
            // layoutControlGroup2
            // 
            this.layoutControlGroup2.CustomizationFormText = "layoutControlGroup2";
            this.layoutControlGroup2.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.material_MaterialSelection,
            this.material_CountrySelection,
            this.layoutControlItem11,
            this.layoutControlItem12,
            this.addMaterialLayoutControl,
            this.emptySpaceItemBeforeAddMaterial,
            this.layoutControlItem9,
            this.layoutControlItem1,
            this.emptySpaceItem1});
            this.layoutControlGroup2.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup2.Name = "layoutControlGroup2";
            this.layoutControlGroup2.Size = new System.Drawing.Size(267, 364);
            this.layoutControlGroup2.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup2.Text = "layoutControlGroup2";
            this.layoutControlGroup2.TextVisible = false;
            // 
            // material_MaterialSelection
            // 
            this.material_MaterialSelection.Control = this.material_comboBoxEditMaterial;
            this.material_MaterialSelection.CustomizationFormText = "Material :";
            this.material_MaterialSelection.Location = new System.Drawing.Point(0, 31);
            this.material_MaterialSelection.Name = "material_MaterialSelection";
            this.material_MaterialSelection.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 3);
            this.material_MaterialSelection.Size = new System.Drawing.Size(153, 27);
            this.material_MaterialSelection.Text = "Material :";
            this.material_MaterialSelection.TextLocation = DevExpress.Utils.Locations.Left;
            this.material_MaterialSelection.TextSize = new System.Drawing.Size(67, 20);
            // 
            // material_CountrySelection
            // 
            this.material_CountrySelection.Control = this.material_comboBoxEditCountry;
            this.material_CountrySelection.CustomizationFormText = "Country :";
            this.material_CountrySelection.Location = new System.Drawing.Point(0, 58);
            this.material_CountrySelection.Name = "material_CountrySelection";
            this.material_CountrySelection.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 3);
            this.material_CountrySelection.Size = new System.Drawing.Size(153, 27);
            this.material_CountrySelection.Text = "Country :";
            this.material_CountrySelection.TextLocation = DevExpress.Utils.Locations.Left;
            this.material_CountrySelection.TextSize = new System.Drawing.Size(67, 20);
            // 
            // layoutControlItem11
            // 
            this.layoutControlItem11.Control = this.material_comboBoxEditMaterialSpecification;
            this.layoutControlItem11.CustomizationFormText = "Specification :";
            this.layoutControlItem11.Location = new System.Drawing.Point(0, 85);
            this.layoutControlItem11.Name = "layoutControlItem11";
            this.layoutControlItem11.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 3);
            this.layoutControlItem11.Size = new System.Drawing.Size(153, 27);
            this.layoutControlItem11.Text = "Specification :";
            this.layoutControlItem11.TextLocation = DevExpress.Utils.Locations.Left;
            this.layoutControlItem11.TextSize = new System.Drawing.Size(67, 20);
            // 
            // layoutControlItem12
            // 
            this.layoutControlItem12.Control = this.gridControl2;
            this.layoutControlItem12.CustomizationFormText = "layoutControlItem12";
            this.layoutControlItem12.Location = new System.Drawing.Point(0, 112);
            this.layoutControlItem12.Name = "layoutControlItem12";
            this.layoutControlItem12.Size = new System.Drawing.Size(265, 217);
            this.layoutControlItem12.Text = "layoutControlItem12";
            this.layoutControlItem12.TextLocation = DevExpress.Utils.Locations.Left;
            this.layoutControlItem12.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem12.TextToControlDistance = 0;
            this.layoutControlItem12.TextVisible = false;
            // 
            // addMaterialLayoutControl
            // 
            this.addMaterialLayoutControl.Control = this.addMaterialButton;
            this.addMaterialLayoutControl.CustomizationFormText = "layoutControlItem14";
            this.addMaterialLayoutControl.Location = new System.Drawing.Point(156, 329);
            this.addMaterialLayoutControl.MaxSize = new System.Drawing.Size(109, 33);
            this.addMaterialLayoutControl.MinSize = new System.Drawing.Size(109, 33);
            this.addMaterialLayoutControl.Name = "addMaterialLayoutControl";
            this.addMaterialLayoutControl.Size = new System.Drawing.Size(109, 33);
            this.addMaterialLayoutControl.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.addMaterialLayoutControl.Text = "addMaterialLayoutControl";
            this.addMaterialLayoutControl.TextLocation = DevExpress.Utils.Locations.Left;
            this.addMaterialLayoutControl.TextSize = new System.Drawing.Size(0, 0);
            this.addMaterialLayoutControl.TextToControlDistance = 0;
            this.addMaterialLayoutControl.TextVisible = false;
            // 
            // emptySpaceItemBeforeAddMaterial
            // 
            this.emptySpaceItemBeforeAddMaterial.CustomizationFormText = "emptySpaceItem4";
            this.emptySpaceItemBeforeAddMaterial.Location = new System.Drawing.Point(0, 329);
            this.emptySpaceItemBeforeAddMaterial.Name = "emptySpaceItemBeforeAddMaterial";
            this.emptySpaceItemBeforeAddMaterial.Size = new System.Drawing.Size(156, 33);
            this.emptySpaceItemBeforeAddMaterial.Text = "emptySpaceItemBeforeAddMaterial";
            this.emptySpaceItemBeforeAddMaterial.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem9
            // 
            this.layoutControlItem9.Control = this.searchMaterial;
            this.layoutControlItem9.CustomizationFormText = "layoutControlItem9";
            this.layoutControlItem9.Location = new System.Drawing.Point(153, 82);
            this.layoutControlItem9.MaxSize = new System.Drawing.Size(112, 30);
            this.layoutControlItem9.MinSize = new System.Drawing.Size(112, 30);
            this.layoutControlItem9.Name = "layoutControlItem9";
            this.layoutControlItem9.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 3);
            this.layoutControlItem9.Size = new System.Drawing.Size(112, 30);
            this.layoutControlItem9.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem9.Text = "layoutControlItem9";
            this.layoutControlItem9.TextLocation = DevExpress.Utils.Locations.Left;
            this.layoutControlItem9.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem9.TextToControlDistance = 0;
            this.layoutControlItem9.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.comboBoxEdit_MaterialType;
            this.layoutControlItem1.CustomizationFormText = "Type :";
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(265, 31);
            this.layoutControlItem1.Text = "Type :";
            this.layoutControlItem1.TextLocation = DevExpress.Utils.Locations.Left;
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextToControlDistance = 0;
            this.layoutControlItem1.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.CustomizationFormText = "emptySpaceItem1";
            this.emptySpaceItem1.Location = new System.Drawing.Point(153, 31);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(112, 51);
            this.emptySpaceItem1.Text = "emptySpaceItem1";
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // SpcMaterialPicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupControl2);
            this.Name = "SpcMaterialPicker";
            this.Size = new System.Drawing.Size(271, 368);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
            this.groupControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.MaterialLayOutControl)).EndInit();
            this.MaterialLayOutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_MaterialType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.material_comboBoxEditMaterialSpecification.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.material_comboBoxEditCountry.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.material_comboBoxEditMaterial.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.material_MaterialSelection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.material_CountrySelection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.addMaterialLayoutControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItemBeforeAddMaterial)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.GroupControl groupControl2;
        private DevExpress.XtraLayout.LayoutControl MaterialLayOutControl;
        private DevExpress.XtraEditors.SimpleButton searchMaterial;
        private DevExpress.XtraEditors.SimpleButton addMaterialButton;
        private DevExpress.XtraGrid.GridControl gridControl2;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
        private DevExpress.XtraEditors.ComboBoxEdit material_comboBoxEditMaterialSpecification;
        private DevExpress.XtraEditors.ImageComboBoxEdit material_comboBoxEditCountry;
        private DevExpress.XtraEditors.ComboBoxEdit material_comboBoxEditMaterial;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup2;
        private DevExpress.XtraLayout.LayoutControlItem material_MaterialSelection;
        private DevExpress.XtraLayout.LayoutControlItem material_CountrySelection;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem11;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem12;
        private DevExpress.XtraLayout.LayoutControlItem addMaterialLayoutControl;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItemBeforeAddMaterial;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem9;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_MaterialType;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
    }
}
