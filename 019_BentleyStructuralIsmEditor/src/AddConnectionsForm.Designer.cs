namespace Bentley.Structural.Ism.Editor
{
    partial class AddConnectionsForm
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
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(AddConnectionsForm));
            this.m_addButton = new System.Windows.Forms.Button();
            this.m_cancelButton = new System.Windows.Forms.Button();
            this.m_prompt = new System.Windows.Forms.Label();
            this.m_tolerance = new System.Windows.Forms.TextBox();
            this.m_unitsLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_addButton
            // 
            this.m_addButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.m_addButton, "m_addButton");
            this.m_addButton.Name = "m_addButton";
            this.m_addButton.UseVisualStyleBackColor = true;
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.CausesValidation = false;
            this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.m_cancelButton, "m_cancelButton");
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.UseVisualStyleBackColor = true;
            // 
            // m_prompt
            // 
            resources.ApplyResources(this.m_prompt, "m_prompt");
            this.m_prompt.Name = "m_prompt";
            // 
            // m_tolerance
            // 
            resources.ApplyResources(this.m_tolerance, "m_tolerance");
            this.m_tolerance.Name = "m_tolerance";
            this.m_tolerance.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateTolerance);
            // 
            // m_unitsLabel
            // 
            resources.ApplyResources(this.m_unitsLabel, "m_unitsLabel");
            this.m_unitsLabel.Name = "m_unitsLabel";
            // 
            // AddConnectionsForm
            // 
            this.AcceptButton = this.m_addButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_cancelButton;
            this.Controls.Add(this.m_unitsLabel);
            this.Controls.Add(this.m_tolerance);
            this.Controls.Add(this.m_prompt);
            this.Controls.Add(this.m_cancelButton);
            this.Controls.Add(this.m_addButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "AddConnectionsForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button m_addButton;
        private System.Windows.Forms.Button m_cancelButton;
        private System.Windows.Forms.Label m_prompt;
        private System.Windows.Forms.TextBox m_tolerance;
        private System.Windows.Forms.Label m_unitsLabel;
    }
}
