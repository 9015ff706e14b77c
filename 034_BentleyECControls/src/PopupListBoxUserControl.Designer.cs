namespace Bentley.EC.Controls
{
    partial class PopupListBoxUserControl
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
            this.m_listBox = new Bentley.EC.Controls.GroupListBox();
            this.SuspendLayout();
            // 
            // m_listBox
            // 
            this.m_listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_listBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_listBox.IntegralHeight = false;
            this.m_listBox.Location = new System.Drawing.Point(0, 0);
            this.m_listBox.Name = "m_listBox";
            this.m_listBox.Size = new System.Drawing.Size(251, 150);
            this.m_listBox.TabIndex = 0;
            this.m_listBox.ShowToolTips = false;
            // 
            // PopupListBoxUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.m_listBox);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "PopupListBoxUserControl";
            this.Size = new System.Drawing.Size(251, 150);
            this.ResumeLayout(false);

        }

        #endregion

        private GroupListBox m_listBox;
    }
}
