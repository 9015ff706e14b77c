namespace Bentley.DgnNavigator
    {
    partial class MessageCenterControl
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
            if ( disposing && (components != null) )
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
            this.m_listBox = new Bentley.DgnNavigator.HoverListBox();
            this.m_label = new System.Windows.Forms.Label();
            this.m_toolStrip = new System.Windows.Forms.ToolStrip();
            this.m_toolStripButtonClose = new System.Windows.Forms.ToolStripButton();
            this.m_toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_listBox
            // 
            this.m_listBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_listBox.FormattingEnabled = true;
            this.m_listBox.IntegralHeight = false;
            this.m_listBox.ItemHeight = 20;
            this.m_listBox.Location = new System.Drawing.Point(7, 23);
            this.m_listBox.Name = "m_listBox";
            this.m_listBox.Size = new System.Drawing.Size(298, 134);
            this.m_listBox.TabIndex = 0;
            // 
            // m_label
            // 
            this.m_label.AutoSize = true;
            this.m_label.Location = new System.Drawing.Point(4, 4);
            this.m_label.Name = "m_label";
            this.m_label.Size = new System.Drawing.Size(84, 13);
            this.m_label.TabIndex = 1;
            // 
            // m_toolStrip
            // 
            this.m_toolStrip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_toolStrip.BackColor = System.Drawing.Color.Transparent;
            this.m_toolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.m_toolStrip.GripMargin = new System.Windows.Forms.Padding(0);
            this.m_toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_toolStripButtonClose});
            this.m_toolStrip.Location = new System.Drawing.Point(307, 0);
            this.m_toolStrip.Name = "m_toolStrip";
            this.m_toolStrip.Padding = new System.Windows.Forms.Padding(0);
            this.m_toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.m_toolStrip.Renderer = new BorderlessToolStripProfessionalRenderer();
            this.m_toolStrip.Size = new System.Drawing.Size(25, 25);
            this.m_toolStrip.TabIndex = 2;
            this.m_toolStrip.Text = "m_toolStrip";
            // 
            // m_toolStripButtonClose
            // 
            this.m_toolStripButtonClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_toolStripButtonClose.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_toolStripButtonClose.Name = "m_toolStripButtonClose";
            this.m_toolStripButtonClose.Size = new System.Drawing.Size(23, 22);
            this.m_toolStripButtonClose.Text = "m_toolStripButtonClose";
            this.m_toolStripButtonClose.Click += new System.EventHandler(this.m_toolStripButtonClose_Click);
            // 
            // MessageCenterControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.m_toolStrip);
            this.Controls.Add(this.m_label);
            this.Controls.Add(this.m_listBox);
            this.Name = "MessageCenter";
            this.Size = new System.Drawing.Size(332, 165);
            this.MinimumSize = new System.Drawing.Size(200, 100);
            this.m_toolStrip.ResumeLayout(false);
            this.m_toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
            }

        #endregion

        private HoverListBox m_listBox;
        private System.Windows.Forms.Label m_label;
        private System.Windows.Forms.ToolStrip m_toolStrip;
        private System.Windows.Forms.ToolStripButton m_toolStripButtonClose;
        }
    }
