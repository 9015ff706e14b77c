using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Bentley.ECObjects.Schema;
using System.Drawing;
using System.Resources;

namespace Bentley.EC.Controls
    {
    public partial class SearchBar
        {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private System.Windows.Forms.Panel m_contentPanel;
        private DoubleBufferedTableLayoutPanel m_tableLayoutPanel;
        private RibbonButton m_buttonAddCriteria;
        private DoubleBufferedFlowLayoutPanel m_flowLayoutPanel;
        private Label m_label;
        private TableLayoutPanel m_tableLayoutPanelButtons;
        private ToolStrip m_toolStrip;
        private ToolStripButton m_toolStripButtonSearch;
        private ToolStripButton m_toolStripButtonClear;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose (bool disposing)
            {
            if (disposing && (components != null))
                {
                components.Dispose ();
                }
            base.Dispose (disposing);
            }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent ()
        {
            ResourceManager resources = new ResourceManager (typeof (SearchBar));
            this.m_contentPanel = new System.Windows.Forms.Panel ();
            this.m_tableLayoutPanel = new Bentley.EC.Controls.DoubleBufferedTableLayoutPanel ();
            this.m_buttonAddCriteria = new RibbonButton ();
            this.m_flowLayoutPanel = new Bentley.EC.Controls.DoubleBufferedFlowLayoutPanel ();
            this.m_label = new System.Windows.Forms.Label ();
            this.m_toolStrip = new System.Windows.Forms.ToolStrip ();
            this.m_toolStripButtonSearch = new System.Windows.Forms.ToolStripButton ();
            this.m_toolStripButtonClear = new System.Windows.Forms.ToolStripButton ();
            this.m_tableLayoutPanelButtons = new System.Windows.Forms.TableLayoutPanel ();
            this.m_tableLayoutPanel.SuspendLayout ();
            this.m_tableLayoutPanelButtons.SuspendLayout ();
            this.m_toolStrip.SuspendLayout ();
                this.SuspendLayout ();
                // 
                // m_contentPanel
                // 
                this.m_contentPanel.BackColor = System.Drawing.SystemColors.Window;
                this.m_contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
                this.m_contentPanel.Location = new System.Drawing.Point (0, 32);
                this.m_contentPanel.Margin = new System.Windows.Forms.Padding (0);
                this.m_contentPanel.Name = "m_contentPanel";
                this.m_contentPanel.Size = new System.Drawing.Size (673, 431);
                this.m_contentPanel.TabIndex = 7;
                // 
                // m_tableLayoutPanel
                // 
                this.m_tableLayoutPanel.BackColor = System.Drawing.Color.FromArgb (((int) (((byte) (227)))), ((int) (((byte) (239)))), ((int) (((byte) (255)))));
                this.m_tableLayoutPanel.ColumnCount = 1;
                this.m_tableLayoutPanel.ColumnStyles.Add (new System.Windows.Forms.ColumnStyle (System.Windows.Forms.SizeType.Percent, 100F));
                this.m_tableLayoutPanel.Controls.Add (this.m_contentPanel, 0, 3);
                this.m_tableLayoutPanel.Controls.Add (this.m_tableLayoutPanelButtons, 0, 1);
                this.m_tableLayoutPanel.Controls.Add (this.m_label, 0, 2);
                this.m_tableLayoutPanel.Controls.Add (this.m_flowLayoutPanel, 0, 0);
                this.m_tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
                this.m_tableLayoutPanel.Location = new System.Drawing.Point (0, 0);
                this.m_tableLayoutPanel.Margin = new System.Windows.Forms.Padding (0);
                this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
                this.m_tableLayoutPanel.RowCount = 4;
                this.m_tableLayoutPanel.RowStyles.Add (new System.Windows.Forms.RowStyle ());
                this.m_tableLayoutPanel.RowStyles.Add (new System.Windows.Forms.RowStyle ());
                this.m_tableLayoutPanel.RowStyles.Add (new System.Windows.Forms.RowStyle ());
                this.m_tableLayoutPanel.RowStyles.Add (new System.Windows.Forms.RowStyle (System.Windows.Forms.SizeType.Percent, 100F));
                this.m_tableLayoutPanel.Size = new System.Drawing.Size (673, 463);
                this.m_tableLayoutPanel.TabIndex = 0;
                this.m_tableLayoutPanel.Paint += new System.Windows.Forms.PaintEventHandler (this.TableLayoutPanel_Paint);
                // 
                // m_tableLayoutPanelButtons
                // 
                this.m_tableLayoutPanelButtons.Visible = false;
                this.m_tableLayoutPanelButtons.AutoSize = true;
                this.m_tableLayoutPanelButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
                this.m_tableLayoutPanelButtons.ColumnCount = 2;
                this.m_tableLayoutPanelButtons.ColumnStyles.Add (new System.Windows.Forms.ColumnStyle ());
                this.m_tableLayoutPanelButtons.ColumnStyles.Add (new System.Windows.Forms.ColumnStyle ());
                this.m_tableLayoutPanelButtons.Controls.Add (this.m_buttonAddCriteria, 0, 0);
                this.m_tableLayoutPanelButtons.Controls.Add (this.m_toolStrip, 1, 0);
                this.m_tableLayoutPanelButtons.Location = new System.Drawing.Point (179, 112);
                this.m_tableLayoutPanelButtons.Margin = new System.Windows.Forms.Padding (1, 5, 1, 1);
                this.m_tableLayoutPanelButtons.Name = "m_tableLayoutPanelButtons";
                this.m_tableLayoutPanelButtons.RowCount = 1;
                this.m_tableLayoutPanelButtons.RowStyles.Add (new System.Windows.Forms.RowStyle (System.Windows.Forms.SizeType.Percent, 100F));
                this.m_tableLayoutPanelButtons.Size = new System.Drawing.Size (207, 29);
                this.m_tableLayoutPanelButtons.TabIndex = 10;
                // 
                // m_toolStrip
                // 
                this.m_toolStrip.AllowMerge = false;
                this.m_toolStrip.Anchor = System.Windows.Forms.AnchorStyles.Left;
                this.m_toolStrip.BackColor = System.Drawing.Color.Transparent;
                this.m_toolStrip.CanOverflow = false;
                this.m_toolStrip.Dock = System.Windows.Forms.DockStyle.None;
                this.m_toolStrip.GripMargin = new System.Windows.Forms.Padding (0);
                this.m_toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
                this.m_toolStrip.Items.AddRange (new System.Windows.Forms.ToolStripItem[] {
            this.m_toolStripButtonSearch,
            this.m_toolStripButtonClear});
                this.m_toolStrip.Location = new System.Drawing.Point (146, 2);
                this.m_toolStrip.Name = "m_toolStrip";
                this.m_toolStrip.Padding = new System.Windows.Forms.Padding (10, 0, 0, 0);
                this.m_toolStrip.Size = new System.Drawing.Size (61, 25);
                this.m_toolStrip.TabIndex = 1;
                this.m_toolStrip.Text = "m_toolStrip";
                // 
                // m_toolStripButtonSearch
                // 
                this.m_toolStripButtonSearch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
                this.m_toolStripButtonSearch.Enabled = false;
                this.m_toolStripButtonSearch.Image = ((System.Drawing.Image) (resources.GetObject ("Search")));
                this.m_toolStripButtonSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
                this.m_toolStripButtonSearch.Name = "m_toolStripButtonSearch";
                this.m_toolStripButtonSearch.Size = new System.Drawing.Size (23, 22);
                this.m_toolStripButtonSearch.Text = "m_toolStripButtonSearch";
                this.m_toolStripButtonSearch.ToolTipText = ((string) (resources.GetObject ("ToolTip_Search")));
                this.m_toolStripButtonSearch.Click += new System.EventHandler (this.Search_Click);
                // 
                // m_toolStripButtonClear
                // 
                this.m_toolStripButtonClear.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
                this.m_toolStripButtonClear.Enabled = false;
                this.m_toolStripButtonClear.Image = ((System.Drawing.Image) (resources.GetObject ("Clear")));
                this.m_toolStripButtonClear.ImageTransparentColor = System.Drawing.Color.Magenta;
                this.m_toolStripButtonClear.Name = "m_toolStripButtonClear";
                this.m_toolStripButtonClear.Size = new System.Drawing.Size (23, 22);
                this.m_toolStripButtonClear.Text = "m_toolStripButtonClear";
                this.m_toolStripButtonClear.Click += new System.EventHandler (this.ToolStripButtonClear_Click);
                this.m_toolStripButtonClear.ToolTipText = ((string) (resources.GetObject ("ToolTip_ClearSearch")));
                // 
                // m_buttonAddCriteria
                // 
                this.m_buttonAddCriteria.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
                this.m_buttonAddCriteria.Arrow = RibbonButton.ArrowStyle.ToDown;
                this.m_buttonAddCriteria.AutoSize = true;
                this.m_buttonAddCriteria.BackColor = System.Drawing.Color.Transparent;
                this.m_buttonAddCriteria.ColorBase = System.Drawing.Color.FromArgb (((int) (((byte) (186)))), ((int) (((byte) (209)))), ((int) (((byte) (240)))));
                this.m_buttonAddCriteria.ColorBaseStroke = System.Drawing.Color.FromArgb (((int) (((byte) (152)))), ((int) (((byte) (187)))), ((int) (((byte) (213)))));
                this.m_buttonAddCriteria.ColorOn = System.Drawing.Color.FromArgb (((int) (((byte) (255)))), ((int) (((byte) (214)))), ((int) (((byte) (78)))));
                this.m_buttonAddCriteria.ColorOnStroke = System.Drawing.Color.FromArgb (((int) (((byte) (196)))), ((int) (((byte) (177)))), ((int) (((byte) (118)))));
                this.m_buttonAddCriteria.ColorPress = System.Drawing.Color.FromArgb (((int) (((byte) (255)))), ((int) (((byte) (128)))), ((int) (((byte) (0)))));
                this.m_buttonAddCriteria.ColorPressStroke = System.Drawing.Color.FromArgb (((int) (((byte) (128)))), ((int) (((byte) (64)))), ((int) (((byte) (0)))));
                this.m_buttonAddCriteria.Cursor = System.Windows.Forms.Cursors.Hand;
                this.m_buttonAddCriteria.FadingSpeed = 20;
                this.m_buttonAddCriteria.FlatAppearance.BorderSize = 0;
                this.m_buttonAddCriteria.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
                this.m_buttonAddCriteria.Font = new System.Drawing.Font ("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
                this.m_buttonAddCriteria.ForeColor = System.Drawing.SystemColors.ControlText;
                this.m_buttonAddCriteria.GroupPos = RibbonButton.GroupPosition.None;
                this.m_buttonAddCriteria.Image = ((System.Drawing.Image) (resources.GetObject ("AddCriteria")));
                this.m_buttonAddCriteria.ImageLocation = RibbonButton.ImageLocationPosition.Left;
                this.m_buttonAddCriteria.ImageOffset = 2;
                this.m_buttonAddCriteria.IsPressed = false;
                this.m_buttonAddCriteria.KeepPress = false;
                this.m_buttonAddCriteria.Location = new System.Drawing.Point (3, 8);
                this.m_buttonAddCriteria.MaxImageSize = new System.Drawing.Point (0, 0);
                this.m_buttonAddCriteria.MenuPos = new System.Drawing.Point (0, 0);
                this.m_buttonAddCriteria.Name = "m_buttonAddCriteria";
                this.m_buttonAddCriteria.Radius = 2;
                this.m_buttonAddCriteria.ShowBase = RibbonButton.ShowBaseStyle.Yes;
                this.m_buttonAddCriteria.Size = new System.Drawing.Size (115, 21);
                this.m_buttonAddCriteria.SplitButton = RibbonButton.SplitButtonStyle.No;
                this.m_buttonAddCriteria.SplitDistance = 14;
                this.m_buttonAddCriteria.TabIndex = 3;
                this.m_buttonAddCriteria.Text = ((string) (resources.GetObject ("AddCriteriaButtonText")));
                this.m_buttonAddCriteria.Title = "";
                this.m_buttonAddCriteria.UseVisualStyleBackColor = false;
                this.m_buttonAddCriteria.Click += new System.EventHandler (this.AddCriteria_Click);
                // 
                // m_label
                // 
                this.m_label.Visible = false;
                this.m_label.Anchor = ((System.Windows.Forms.AnchorStyles) (((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                            | System.Windows.Forms.AnchorStyles.Left)
                            | System.Windows.Forms.AnchorStyles.Right))));
                this.m_label.AutoSize = true;
                this.m_label.BackColor = System.Drawing.SystemColors.Info;
                this.m_label.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                this.m_label.ForeColor = System.Drawing.SystemColors.GrayText;
                this.m_label.Location = new System.Drawing.Point (3, 35);
                this.m_label.Margin = new System.Windows.Forms.Padding (3);
                this.m_label.Name = "m_label";
                this.m_label.Padding = new System.Windows.Forms.Padding (0, 2, 0, 2);
                this.m_label.Size = new System.Drawing.Size (667, 20);
                this.m_label.TabIndex = 8;
                this.m_label.Text = "";
                this.m_label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                // 
                // m_flowLayoutPanel
                // 
                this.m_flowLayoutPanel.Visible = false;
                this.m_flowLayoutPanel.AutoSize = true;
                this.m_flowLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
                this.m_flowLayoutPanel.BackColor = System.Drawing.Color.Transparent;
                this.m_flowLayoutPanel.Location = new System.Drawing.Point (0, 0);
                this.m_flowLayoutPanel.Margin = new System.Windows.Forms.Padding (0);
                this.m_flowLayoutPanel.Name = "m_flowLayoutPanel";
                this.m_flowLayoutPanel.Size = new System.Drawing.Size (0, 0);
                this.m_flowLayoutPanel.TabIndex = 2;
                this.m_flowLayoutPanel.ControlAdded += new System.Windows.Forms.ControlEventHandler (this.FlowLayoutPanel_ControlAdded);
                this.m_flowLayoutPanel.ControlRemoved += new System.Windows.Forms.ControlEventHandler (this.FlowLayoutPanel_ControlRemoved);
                // 
                // SearchBar
                // 
                this.AutoScaleDimensions = new System.Drawing.SizeF (6F, 13F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.Controls.Add (this.m_tableLayoutPanel);
                this.Name = "SearchBar";
                this.Size = new System.Drawing.Size (673, 463);
        this.m_tableLayoutPanelButtons.ResumeLayout (false);
        this.m_tableLayoutPanelButtons.PerformLayout ();
        this.m_tableLayoutPanel.ResumeLayout (false);
        this.m_tableLayoutPanel.PerformLayout ();
        this.m_toolStrip.ResumeLayout (false);
        this.m_toolStrip.PerformLayout ();
                this.ResumeLayout (false);

            }

        #endregion
        }
    }
