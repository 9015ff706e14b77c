namespace Bentley.EC.Controls
    {
    partial class OptionsForm
        {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose (bool disposing)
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
        private void InitializeComponent ()
            {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (OptionsForm));
            this.m_groupBox = new System.Windows.Forms.GroupBox();
            this.m_radioButtonAnd = new System.Windows.Forms.RadioButton();
            this.m_radioButtonOr = new System.Windows.Forms.RadioButton();
            this.m_checkBoxShowClassesWithInstances = new System.Windows.Forms.CheckBox();
            this.m_checkBoxShowHiddenComponentTypes = new System.Windows.Forms.CheckBox();
            this.m_buttonOk = new System.Windows.Forms.Button();
            this.m_buttonCancel = new System.Windows.Forms.Button();
            this.m_checkBoxCaseSensitive = new System.Windows.Forms.CheckBox();
            this.m_groupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_groupBox
            // 
            this.m_groupBox.Controls.Add (this.m_radioButtonAnd);
            this.m_groupBox.Controls.Add (this.m_radioButtonOr);
            resources.ApplyResources (this.m_groupBox, "m_groupBox");
            this.m_groupBox.Name = "m_groupBox";
            this.m_groupBox.TabStop = false;
            // 
            // m_radioButtonAnd
            // 
            resources.ApplyResources (this.m_radioButtonAnd, "m_radioButtonAnd");
            this.m_radioButtonAnd.Checked = true;
            this.m_radioButtonAnd.Name = "m_radioButtonAnd";
            this.m_radioButtonAnd.TabStop = true;
            this.m_radioButtonAnd.UseVisualStyleBackColor = true;
            // 
            // m_radioButtonOr
            // 
            resources.ApplyResources (this.m_radioButtonOr, "m_radioButtonOr");
            this.m_radioButtonOr.Name = "m_radioButtonOr";
            this.m_radioButtonOr.TabStop = true;
            this.m_radioButtonOr.UseVisualStyleBackColor = true;
            // 
            // m_checkBoxShowClassesWithInstances
            // 
            this.m_checkBoxShowClassesWithInstances.Checked = true;
            this.m_checkBoxShowClassesWithInstances.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources (this.m_checkBoxShowClassesWithInstances, "m_checkBoxShowClassesWithInstances");
            this.m_checkBoxShowClassesWithInstances.Name = "m_checkBoxShowClassesWithInstances";
            // 
            // m_checkBoxShowHiddenComponentTypes
            // 
            this.m_checkBoxShowHiddenComponentTypes.Checked = true;
            this.m_checkBoxShowHiddenComponentTypes.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources (this.m_checkBoxShowHiddenComponentTypes, "m_checkBoxShowHiddenComponentTypes");
            this.m_checkBoxShowHiddenComponentTypes.Name = "m_checkBoxShowHiddenComponentTypes";
            // 
            // m_buttonOk
            // 
            this.m_buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources (this.m_buttonOk, "m_buttonOk");
            this.m_buttonOk.Name = "m_buttonOk";
            // 
            // m_buttonCancel
            // 
            this.m_buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources (this.m_buttonCancel, "m_buttonCancel");
            this.m_buttonCancel.Name = "m_buttonCancel";
            // 
            // m_checkBoxCaseSensitive
            // 
            resources.ApplyResources (this.m_checkBoxCaseSensitive, "m_checkBoxCaseSensitive");
            this.m_checkBoxCaseSensitive.Name = "m_checkBoxCaseSensitive";
            this.m_checkBoxCaseSensitive.UseVisualStyleBackColor = true;
            // 
            // OptionsForm
            // 
            resources.ApplyResources (this, "$this");
            this.Controls.Add (this.m_checkBoxCaseSensitive);
            this.Controls.Add (this.m_buttonCancel);
            this.Controls.Add (this.m_buttonOk);
            this.Controls.Add (this.m_groupBox);
            this.Controls.Add (this.m_checkBoxShowClassesWithInstances);
            this.Controls.Add (this.m_checkBoxShowHiddenComponentTypes);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionsForm";
            this.m_groupBox.ResumeLayout (false);
            this.m_groupBox.PerformLayout();
            this.ResumeLayout (false);
            this.PerformLayout();
            }

        #endregion

        private System.Windows.Forms.Button m_buttonOk;
        private System.Windows.Forms.Button m_buttonCancel;
        private System.Windows.Forms.GroupBox m_groupBox;
        private System.Windows.Forms.RadioButton m_radioButtonAnd;
        private System.Windows.Forms.RadioButton m_radioButtonOr;
        private System.Windows.Forms.CheckBox m_checkBoxShowClassesWithInstances;
        private System.Windows.Forms.CheckBox m_checkBoxShowHiddenComponentTypes;
        private System.Windows.Forms.CheckBox m_checkBoxCaseSensitive;

        }
    }
