namespace Bentley.EC.Controls
	{
	partial class SearchBar
		{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel m_contentPanel;
		private DoubleBufferedTableLayoutPanel m_tableLayoutPanel;
		private RibbonButton m_buttonAddCriteria;
		private DoubleBufferedFlowLayoutPanel m_flowLayoutPanel;
		private System.Windows.Forms.Label m_label;
		private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanelButtons;

		#region Component Designer generated code

		private void InitializeComponent()
			{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SearchBar));
			this.m_contentPanel = new System.Windows.Forms.Panel();
			this.m_tableLayoutPanel = new DoubleBufferedTableLayoutPanel();
			this.m_buttonAddCriteria = new RibbonButton();
			this.m_flowLayoutPanel = new DoubleBufferedFlowLayoutPanel();
			this.m_label = new System.Windows.Forms.Label();
			this.m_tableLayoutPanelButtons = new System.Windows.Forms.TableLayoutPanel();
			this.m_tableLayoutPanel.SuspendLayout();
			this.m_tableLayoutPanelButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_contentPanel
			// 
			this.m_contentPanel.BackColor = System.Drawing.SystemColors.Window;
			this.m_contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_contentPanel.Location = new System.Drawing.Point(0, 32);
			this.m_contentPanel.Margin = new System.Windows.Forms.Padding(0);
			this.m_contentPanel.Name = "m_contentPanel";
			this.m_contentPanel.Size = new System.Drawing.Size(673, 0);
			this.m_contentPanel.TabIndex = 7;
			// 
			// m_tableLayoutPanel
			// 
			this.m_tableLayoutPanel.BackColor = System.Drawing.Color.FromArgb(227, 239, 255);
			this.m_tableLayoutPanel.ColumnCount = 1;
			this.m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.m_tableLayoutPanel.Controls.Add(this.m_contentPanel, 0, 3);
			this.m_tableLayoutPanel.Controls.Add(this.m_tableLayoutPanelButtons, 0, 1);
			this.m_tableLayoutPanel.Controls.Add(this.m_label, 0, 2);
			this.m_tableLayoutPanel.Controls.Add(this.m_flowLayoutPanel, 0, 0);
			this.m_tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this.m_tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
			this.m_tableLayoutPanel.RowCount = 4;
			this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.m_tableLayoutPanel.Size = new System.Drawing.Size(673, 40);
			this.m_tableLayoutPanel.TabIndex = 0;
			this.m_tableLayoutPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.TableLayoutPanel_Paint);
			// 
			// m_tableLayoutPanelButtons
			// 
			this.m_tableLayoutPanelButtons.Visible = false;
			this.m_tableLayoutPanelButtons.AutoSize = true;
			this.m_tableLayoutPanelButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.m_tableLayoutPanelButtons.ColumnCount = 2;
			this.m_tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.m_tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.m_tableLayoutPanelButtons.Controls.Add(this.m_buttonAddCriteria, 0, 0);
			this.m_tableLayoutPanelButtons.Location = new System.Drawing.Point(179, 25);
			this.m_tableLayoutPanelButtons.Margin = new System.Windows.Forms.Padding(1, 5, 1, 1);
			this.m_tableLayoutPanelButtons.Name = "m_tableLayoutPanelButtons";
			this.m_tableLayoutPanelButtons.RowCount = 1;
			this.m_tableLayoutPanelButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.m_tableLayoutPanelButtons.Size = new System.Drawing.Size(207, 29);
			this.m_tableLayoutPanelButtons.TabIndex = 10;
			// 
			// m_buttonAddCriteria
			// 
			this.m_buttonAddCriteria.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.m_buttonAddCriteria.Arrow = RibbonButton.ArrowStyle.ToDown;
			this.m_buttonAddCriteria.AutoSize = true;
			this.m_buttonAddCriteria.BackColor = System.Drawing.Color.Transparent;
			this.m_buttonAddCriteria.ColorBase = System.Drawing.Color.FromArgb(186, 209, 240);
			this.m_buttonAddCriteria.ColorBaseStroke = System.Drawing.Color.FromArgb(152, 187, 213);
			this.m_buttonAddCriteria.ColorOn = System.Drawing.Color.FromArgb(255, 214, 78);
			this.m_buttonAddCriteria.ColorOnStroke = System.Drawing.Color.FromArgb(196, 177, 118);
			this.m_buttonAddCriteria.ColorPress = System.Drawing.Color.FromArgb(255, 128, 0);
			this.m_buttonAddCriteria.ColorPressStroke = System.Drawing.Color.FromArgb(128, 64, 0);
			this.m_buttonAddCriteria.Cursor = System.Windows.Forms.Cursors.Hand;
			this.m_buttonAddCriteria.FadingSpeed = 20;
			this.m_buttonAddCriteria.FlatAppearance.BorderSize = 0;
			this.m_buttonAddCriteria.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_buttonAddCriteria.Font = new System.Drawing.Font(Bentley.UI.Controls.WinForms.ControlDefaults.Font.FontFamily, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_buttonAddCriteria.ForeColor = System.Drawing.SystemColors.ControlText;
			this.m_buttonAddCriteria.GroupPos = RibbonButton.GroupPosition.None;
			this.m_buttonAddCriteria.Image = (System.Drawing.Image)resources.GetObject("AddCriteria");
			this.m_buttonAddCriteria.ImageLocation = RibbonButton.ImageLocationPosition.Left;
			this.m_buttonAddCriteria.ImageOffset = 2;
			this.m_buttonAddCriteria.IsPressed = false;
			this.m_buttonAddCriteria.KeepPress = false;
			this.m_buttonAddCriteria.Location = new System.Drawing.Point(3, 8);
			this.m_buttonAddCriteria.MaxImageSize = new System.Drawing.Point(0, 0);
			this.m_buttonAddCriteria.MenuPos = new System.Drawing.Point(0, 0);
			this.m_buttonAddCriteria.Name = "m_buttonAddCriteria";
			this.m_buttonAddCriteria.Radius = 2;
			this.m_buttonAddCriteria.ShowBase = RibbonButton.ShowBaseStyle.Yes;
			this.m_buttonAddCriteria.Size = new System.Drawing.Size(115, 21);
			this.m_buttonAddCriteria.SplitButton = RibbonButton.SplitButtonStyle.No;
			this.m_buttonAddCriteria.SplitDistance = 14;
			this.m_buttonAddCriteria.TabIndex = 3;
			this.m_buttonAddCriteria.Text = (string)resources.GetObject("AddCriteriaButtonText");
			this.m_buttonAddCriteria.Title = "";
			this.m_buttonAddCriteria.UseVisualStyleBackColor = false;
			this.m_buttonAddCriteria.Click += new System.EventHandler(this.AddCriteria_Click);
			// 
			// m_label
			// 
			this.m_label.Visible = false;
			this.m_label.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.m_label.AutoSize = true;
			this.m_label.BackColor = System.Drawing.SystemColors.Info;
			this.m_label.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_label.ForeColor = System.Drawing.SystemColors.GrayText;
			this.m_label.Location = new System.Drawing.Point(3, 35);
			this.m_label.Margin = new System.Windows.Forms.Padding(3);
			this.m_label.Name = "m_label";
			this.m_label.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
			this.m_label.Size = new System.Drawing.Size(667, 20);
			this.m_label.TabIndex = 8;
			this.m_label.Text = "";
			this.m_label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_flowLayoutPanel
			// 
			this.m_flowLayoutPanel.Visible = false;
			this.m_flowLayoutPanel.AutoSize = true;
			this.m_flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_flowLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.m_flowLayoutPanel.BackColor = System.Drawing.Color.Transparent;
			this.m_flowLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this.m_flowLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			this.m_flowLayoutPanel.Name = "m_flowLayoutPanel";
			this.m_flowLayoutPanel.Size = new System.Drawing.Size(0, 0);
			this.m_flowLayoutPanel.TabIndex = 2;
			this.m_flowLayoutPanel.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.FlowLayoutPanel_ControlAdded);
			this.m_flowLayoutPanel.ControlRemoved += new System.Windows.Forms.ControlEventHandler(this.FlowLayoutPanel_ControlRemoved);
			// 
			// SearchBar
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_tableLayoutPanel);
			this.Name = "SearchBar";
			this.Size = new System.Drawing.Size(673, 40);
			this.m_tableLayoutPanel.Height = 0;
			this.Height = 0;
			this.Resize += new System.EventHandler(this.SearchBar_Resize);
			this.m_tableLayoutPanelButtons.ResumeLayout(false);
			this.m_tableLayoutPanelButtons.PerformLayout();
			this.m_tableLayoutPanel.ResumeLayout(false);
			this.m_tableLayoutPanel.PerformLayout();
			this.ResumeLayout(false);
			}

		#endregion
		}
	}
