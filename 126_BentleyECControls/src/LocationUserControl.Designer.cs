namespace Bentley.EC.Controls
{
    partial class LocationUserControl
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
            this.m_locationCombo = new Bentley.UI.Controls.WinForms.HoverComboBox();
            this.m_buttonBrowse = new System.Windows.Forms.Button();

            this.SuspendLayout();
            // 
            // m_locationCombo
            // 
            this.m_locationCombo.FormattingEnabled = true;
            this.m_locationCombo.Location = new System.Drawing.Point(3, 3);
            this.m_locationCombo.Name = "m_locationCombo";
            this.m_locationCombo.Size = new System.Drawing.Size(205, 21);
            this.m_locationCombo.TabIndex = 0;
            this.m_locationCombo.Anchor = (((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // m_buttonBrowse
            // 
            this.m_buttonBrowse.Font = new System.Drawing.Font("Arial", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_buttonBrowse.Location = new System.Drawing.Point(213, 3);
            this.m_buttonBrowse.Name = "m_buttonBrowse";
            this.m_buttonBrowse.Size = new System.Drawing.Size(20, 21);
            this.m_buttonBrowse.TabIndex = 1;
            this.m_buttonBrowse.Text = Bentley.EC.Controls.LocalizedStrings.LocationUserControl_BrowseButton;
            this.m_buttonBrowse.UseVisualStyleBackColor = true;
            this.m_buttonBrowse.Anchor = (System.Windows.Forms.AnchorStyles.Right);
            // 
            // LocationUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_buttonBrowse);
            this.Controls.Add(this.m_locationCombo);
            this.Size = new System.Drawing.Size(236, 27);
            this.Name = "LocationUserControl";

            this.ResumeLayout(false);

        }

        #endregion

        private Bentley.UI.Controls.WinForms.HoverComboBox m_locationCombo;
        private System.Windows.Forms.Button m_buttonBrowse;
    }
}
