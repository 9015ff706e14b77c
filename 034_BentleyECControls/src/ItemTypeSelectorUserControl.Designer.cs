namespace Bentley.EC.Controls
{
    partial class ItemTypeSelectorUserControl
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ItemTypeSelectorUserControl));
            this.m_iconGroupComboBox = new Bentley.EC.Controls.GroupComboBox();
            this.SuspendLayout();
            // 
            // m_iconGroupComboBox
            // 
            resources.ApplyResources(this.m_iconGroupComboBox, "m_iconGroupComboBox");
            this.m_iconGroupComboBox.DropDownHeight = 400;
            this.m_iconGroupComboBox.FormattingEnabled = true;
            this.m_iconGroupComboBox.Name = "m_iconGroupComboBox";
            this.m_iconGroupComboBox.Font = new System.Drawing.Font(Bentley.UI.Controls.WinForms.ControlDefaults.Font.FontFamily, 9.0f);
            this.m_iconGroupComboBox.PromptText = LocalizedStrings.ItemSelector_PromptText;
            this.m_iconGroupComboBox.ShowMatchesForTextInput = true;
            this.m_iconGroupComboBox.ShowToolTips = true;
            // 
            // ItemTypeSelectorUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_iconGroupComboBox);
            this.Name = "ItemTypeSelectorUserControl";
            this.ResumeLayout(false);

        }

        #endregion

        private GroupComboBox m_iconGroupComboBox;
    }
}
