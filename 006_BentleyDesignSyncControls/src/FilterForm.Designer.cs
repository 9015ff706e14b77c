namespace Bentley.DesignSync.Controls
    {
    partial class FilterForm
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
            {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterForm));
            this.OKButton = new System.Windows.Forms.Button();
            this.TypesListBox = new System.Windows.Forms.CheckedListBox();
            this.ShowRelationshipsCheckBox = new System.Windows.Forms.CheckBox();
            this.CancelBttn = new System.Windows.Forms.Button();
            this.ShowItemsChkBox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // OKButton
            // 
            resources.ApplyResources(this.OKButton, "OKButton");
            this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKButton.Name = "OKButton";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // TypesListBox
            // 
            resources.ApplyResources(this.TypesListBox, "TypesListBox");
            this.TypesListBox.CheckOnClick = true;
            this.TypesListBox.FormattingEnabled = true;
            this.TypesListBox.Items.AddRange(new object[] {
            resources.GetString("TypesListBox.Items"),
            resources.GetString("TypesListBox.Items1"),
            resources.GetString("TypesListBox.Items2"),
            resources.GetString("TypesListBox.Items3"),
            resources.GetString("TypesListBox.Items4")});
            this.TypesListBox.Name = "TypesListBox";
            this.TypesListBox.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.TypesCheckedListBox_ItemCheck);
            // 
            // ShowRelationshipsCheckBox
            // 
            resources.ApplyResources(this.ShowRelationshipsCheckBox, "ShowRelationshipsCheckBox");
            this.ShowRelationshipsCheckBox.Name = "ShowRelationshipsCheckBox";
            this.ShowRelationshipsCheckBox.UseVisualStyleBackColor = true;
            // 
            // CancelBttn
            // 
            resources.ApplyResources(this.CancelBttn, "CancelBttn");
            this.CancelBttn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBttn.Name = "CancelBttn";
            this.CancelBttn.UseVisualStyleBackColor = true;
            this.CancelBttn.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // ShowItemsChkBox
            // 
            resources.ApplyResources(this.ShowItemsChkBox, "ShowItemsChkBox");
            this.ShowItemsChkBox.Name = "ShowItemsChkBox";
            this.ShowItemsChkBox.UseVisualStyleBackColor = true;
            // 
            // FilterForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ShowItemsChkBox);
            this.Controls.Add(this.CancelBttn);
            this.Controls.Add(this.ShowRelationshipsCheckBox);
            this.Controls.Add(this.TypesListBox);
            this.Controls.Add(this.OKButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "FilterForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Load += new System.EventHandler(this.FilterForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

            }

        #endregion

        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.CheckedListBox TypesListBox;
        private System.Windows.Forms.CheckBox ShowRelationshipsCheckBox;
        private System.Windows.Forms.Button CancelBttn;
        private System.Windows.Forms.CheckBox ShowItemsChkBox;
        }
    }
