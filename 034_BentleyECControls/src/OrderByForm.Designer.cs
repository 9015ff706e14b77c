namespace Bentley.EC.Controls
    {
    partial class OrderByForm
        {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose ( bool disposing )
            {
            if ( disposing && (components != null) )
                {
                components.Dispose ();
                }
            base.Dispose ( disposing );
            }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent ()
            {
           this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OrderByForm));
            this.m_imageList = new System.Windows.Forms.ImageList(this.components);
            this.m_tableLayoutPanelGroup1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_radioButtonDesc1 = new System.Windows.Forms.RadioButton();
            this.m_comboBox1 = new Bentley.EC.Controls.IECPropertyComboBox();
            this.m_radioButtonAsc1 = new System.Windows.Forms.RadioButton();
            this.m_tableLayoutPanelGroup2 = new System.Windows.Forms.TableLayoutPanel();
            this.m_radioButtonDesc2 = new System.Windows.Forms.RadioButton();
            this.m_comboBox2 = new Bentley.EC.Controls.IECPropertyComboBox();
            this.m_radioButtonAsc2 = new System.Windows.Forms.RadioButton();
            this.m_tableLayoutPanelGroup3 = new System.Windows.Forms.TableLayoutPanel();
            this.m_radioButtonDesc3 = new System.Windows.Forms.RadioButton();
            this.m_comboBox3 = new Bentley.EC.Controls.IECPropertyComboBox();
            this.m_radioButtonAsc3 = new System.Windows.Forms.RadioButton();
            this.m_tableLayoutPanelGroup4 = new System.Windows.Forms.TableLayoutPanel();
            this.m_radioButtonDesc4 = new System.Windows.Forms.RadioButton();
            this.m_comboBox4 = new Bentley.EC.Controls.IECPropertyComboBox();
            this.m_radioButtonAsc4 = new System.Windows.Forms.RadioButton();
            this.m_buttonOk = new System.Windows.Forms.Button();
            this.m_buttonCancel = new System.Windows.Forms.Button();
            this.m_headerPanel = new Bentley.EC.Controls.HeaderPanel();
            this.m_tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_groupBox3 = new System.Windows.Forms.GroupBox();
            this.m_groupBox4 = new System.Windows.Forms.GroupBox();
            this.m_tableLayoutPanelGroup1.SuspendLayout();
            this.m_tableLayoutPanelGroup2.SuspendLayout();
            this.m_tableLayoutPanelGroup3.SuspendLayout();
            this.m_tableLayoutPanelGroup4.SuspendLayout();
            this.m_tableLayoutPanel1.SuspendLayout();
            this.m_tableLayoutPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.m_groupBox1.SuspendLayout();
            this.m_groupBox2.SuspendLayout();
            this.m_groupBox3.SuspendLayout();
            this.m_groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.m_imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.m_imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(Resource.ResourceManager.GetObject("imageList.ImageStream")));
            this.m_imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // tableLayoutPanelGroup1
            // 
            resources.ApplyResources(this.m_tableLayoutPanelGroup1, "m_tableLayoutPanelGroup1");
            this.m_tableLayoutPanelGroup1.Controls.Add(this.m_radioButtonDesc1, 1, 1);
            this.m_tableLayoutPanelGroup1.Controls.Add(this.m_comboBox1, 0, 0);
            this.m_tableLayoutPanelGroup1.Controls.Add(this.m_radioButtonAsc1, 1, 0);
            this.m_tableLayoutPanelGroup1.Name = "m_tableLayoutPanelGroup1";
            // 
            // radioButtonDesc1
            // 
            resources.ApplyResources(this.m_radioButtonDesc1, "m_radioButtonDesc1");
            this.m_radioButtonDesc1.Name = "m_radioButtonDesc1";
            this.m_radioButtonDesc1.TabStop = true;
            this.m_radioButtonDesc1.UseVisualStyleBackColor=true;
            // 
            // comboBox1
            // 
            this.m_comboBox1.AllowItemTextWrapping=true;
            resources.ApplyResources(this.m_comboBox1, "m_comboBox1");
            this.m_comboBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBox1.FormattingEnabled = true;
            this.m_comboBox1.ImageList = m_imageList;
            this.m_comboBox1.Name = "m_comboBox1";
            this.m_tableLayoutPanelGroup1.SetRowSpan(this.m_comboBox1, 2);
            this.m_comboBox1.SelectedProperty = null;
            this.m_comboBox1.ShowDisplayLabel=true;
            this.m_comboBox1.ShowToolTip=true;
            this.m_comboBox1.SelectionChangeCommitted += new System.EventHandler(this.ComboBox_SelectedIndexChanged);
            // 
            // radioButtonAsc1
            // 
            resources.ApplyResources(this.m_radioButtonAsc1, "m_radioButtonAsc1");
            this.m_radioButtonAsc1.Checked = true;
            this.m_radioButtonAsc1.Name = "m_radioButtonAsc1";
            this.m_radioButtonAsc1.TabStop = true;
            this.m_radioButtonAsc1.UseVisualStyleBackColor=true;
            // 
            // tableLayoutPanelGroup2
            // 
            resources.ApplyResources(this.m_tableLayoutPanelGroup2, "m_tableLayoutPanelGroup2");
            this.m_tableLayoutPanelGroup2.Controls.Add(this.m_radioButtonDesc2, 1, 1);
            this.m_tableLayoutPanelGroup2.Controls.Add(this.m_comboBox2, 0, 0);
            this.m_tableLayoutPanelGroup2.Controls.Add(this.m_radioButtonAsc2, 1, 0);
            this.m_tableLayoutPanelGroup2.Name = "m_tableLayoutPanelGroup2";
            // 
            // radioButtonDesc2
            // 
            resources.ApplyResources(this.m_radioButtonDesc2, "m_radioButtonDesc2");
            this.m_radioButtonDesc2.Name = "m_radioButtonDesc2";
            this.m_radioButtonDesc2.TabStop = true;
            this.m_radioButtonDesc2.UseVisualStyleBackColor=true;
            // 
            // comboBox2
            // 
            this.m_comboBox2.AllowItemTextWrapping=true;
            resources.ApplyResources(this.m_comboBox2, "m_comboBox2");
            this.m_comboBox2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_comboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBox2.FormattingEnabled = true;
            this.m_comboBox2.ImageList = m_imageList;
            this.m_comboBox2.Name = "m_comboBox2";
            this.m_tableLayoutPanelGroup2.SetRowSpan(this.m_comboBox2, 2);
            this.m_comboBox2.SelectedProperty = null;
            this.m_comboBox2.ShowDisplayLabel=true;
            this.m_comboBox2.ShowToolTip=true;
            this.m_comboBox2.SelectionChangeCommitted += new System.EventHandler(this.ComboBox_SelectedIndexChanged);
            // 
            // radioButtonAsc2
            // 
            resources.ApplyResources(this.m_radioButtonAsc2, "m_radioButtonAsc2");
            this.m_radioButtonAsc2.Checked = true;
            this.m_radioButtonAsc2.Name = "m_radioButtonAsc2";
            this.m_radioButtonAsc2.TabStop = true;
            this.m_radioButtonAsc2.UseVisualStyleBackColor=true;
            // 
            // tableLayoutPanelGroup3
            // 
            resources.ApplyResources(this.m_tableLayoutPanelGroup3, "m_tableLayoutPanelGroup3");
            this.m_tableLayoutPanelGroup3.Controls.Add(this.m_radioButtonDesc3, 1, 1);
            this.m_tableLayoutPanelGroup3.Controls.Add(this.m_comboBox3, 0, 0);
            this.m_tableLayoutPanelGroup3.Controls.Add(this.m_radioButtonAsc3, 1, 0);
            this.m_tableLayoutPanelGroup3.Name = "m_tableLayoutPanelGroup3";
            // 
            // radioButtonDesc3
            // 
            resources.ApplyResources(this.m_radioButtonDesc3, "m_radioButtonDesc3");
            this.m_radioButtonDesc3.Name = "m_radioButtonDesc3";
            this.m_radioButtonDesc3.TabStop = true;
            this.m_radioButtonDesc3.UseVisualStyleBackColor=true;
            // 
            // comboBox3
            // 
            this.m_comboBox3.AllowItemTextWrapping=true;
            resources.ApplyResources(this.m_comboBox3, "m_comboBox3");
            this.m_comboBox3.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_comboBox3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBox3.FormattingEnabled = true;
            this.m_comboBox3.ImageList = m_imageList;
            this.m_comboBox3.Name = "m_comboBox3";
            this.m_tableLayoutPanelGroup3.SetRowSpan(this.m_comboBox3, 2);
            this.m_comboBox3.SelectedProperty = null;
            this.m_comboBox3.ShowDisplayLabel=true;
            this.m_comboBox3.ShowToolTip=true;
            this.m_comboBox3.SelectionChangeCommitted += new System.EventHandler(this.ComboBox_SelectedIndexChanged);
            // 
            // radioButtonAsc3
            // 
            resources.ApplyResources(this.m_radioButtonAsc3, "m_radioButtonAsc3");
            this.m_radioButtonAsc3.Checked = true;
            this.m_radioButtonAsc3.Name = "m_radioButtonAsc3";
            this.m_radioButtonAsc3.TabStop = true;
            this.m_radioButtonAsc3.UseVisualStyleBackColor=true;
            // 
            // tableLayoutPanelGroup4
            // 
            resources.ApplyResources(this.m_tableLayoutPanelGroup4, "m_tableLayoutPanelGroup4");
            this.m_tableLayoutPanelGroup4.Controls.Add(this.m_radioButtonDesc4, 1, 1);
            this.m_tableLayoutPanelGroup4.Controls.Add(this.m_comboBox4, 0, 0);
            this.m_tableLayoutPanelGroup4.Controls.Add(this.m_radioButtonAsc4, 1, 0);
            this.m_tableLayoutPanelGroup4.Name = "m_tableLayoutPanelGroup4";
            // 
            // radioButtonDesc4
            // 
            resources.ApplyResources(this.m_radioButtonDesc4, "m_radioButtonDesc4");
            this.m_radioButtonDesc4.Name = "m_radioButtonDesc4";
            this.m_radioButtonDesc4.TabStop = true;
            this.m_radioButtonDesc4.UseVisualStyleBackColor=true;
            // 
            // comboBox4
            // 
            this.m_comboBox4.AllowItemTextWrapping=true;
            resources.ApplyResources(this.m_comboBox4, "m_comboBox4");
            this.m_comboBox4.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_comboBox4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBox4.FormattingEnabled = true;
            this.m_comboBox4.ImageList = m_imageList;
            this.m_comboBox4.Name = "m_comboBox4";
            this.m_tableLayoutPanelGroup4.SetRowSpan(this.m_comboBox4, 2);
            this.m_comboBox4.SelectedProperty = null;
            this.m_comboBox4.ShowDisplayLabel=true;
            this.m_comboBox4.ShowToolTip=true;
            this.m_comboBox4.SelectionChangeCommitted += new System.EventHandler(this.ComboBox_SelectedIndexChanged);
            // 
            // radioButtonAsc4
            // 
            resources.ApplyResources(this.m_radioButtonAsc4, "m_radioButtonAsc4");
            this.m_radioButtonAsc4.Checked = true;
            this.m_radioButtonAsc4.Name = "m_radioButtonAsc4";
            this.m_radioButtonAsc4.TabStop = true;
            this.m_radioButtonAsc4.UseVisualStyleBackColor=true;
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.m_buttonOk, "m_buttonOk");
            this.m_buttonOk.Name = "m_buttonOk";
            this.m_buttonOk.UseVisualStyleBackColor=true;
            this.m_buttonOk.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.m_buttonCancel, "m_buttonCancel");
            this.m_buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_buttonCancel.Name = "m_buttonCancel";
            this.m_buttonCancel.UseVisualStyleBackColor=true;
            // 
            // headerPanel
            // 
            this.m_headerPanel.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.m_headerPanel, "m_headerPanel");
            this.m_headerPanel.Image = ((System.Drawing.Image)(resources.GetObject("m_headerPanel.Image")));
            this.m_headerPanel.LinkLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_headerPanel.LinkLabel.Anchor")));
            this.m_headerPanel.LinkLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_headerPanel.LinkLabel.LinkArea = ((System.Windows.Forms.LinkArea)(resources.GetObject("m_headerPanel.LinkLabel.LinkArea")));
            this.m_headerPanel.LinkLabel.Location = ((System.Drawing.Point)(resources.GetObject("m_headerPanel.LinkLabel.Location")));
            this.m_headerPanel.LinkLabel.MinimumSize = new System.Drawing.Size(0, 31);
            this.m_headerPanel.LinkLabel.Name = "m_label";
            this.m_headerPanel.LinkLabel.Padding = ((System.Windows.Forms.Padding)(resources.GetObject("m_headerPanel.LinkLabel.Padding")));
            this.m_headerPanel.LinkLabel.Size = ((System.Drawing.Size)(resources.GetObject("m_headerPanel.LinkLabel.Size")));
            this.m_headerPanel.LinkLabel.TabIndex = ((int)(resources.GetObject("m_headerPanel.LinkLabel.TabIndex")));
            this.m_headerPanel.LinkLabel.Text = resources.GetString("m_headerPanel.LinkLabel.Text");
            this.m_headerPanel.LinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.Header_LinkClicked);
            this.m_headerPanel.Name = "m_headerPanel";
            this.m_headerPanel.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.m_tableLayoutPanel1, "m_tableLayoutPanel1");
            this.m_tableLayoutPanel1.Controls.Add(this.m_tableLayoutPanel, 0, 1);
            this.m_tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.m_tableLayoutPanel1.Name = "m_tableLayoutPanel1";
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.m_tableLayoutPanel, "m_tableLayoutPanel");
            this.m_tableLayoutPanel.Controls.Add(this.m_buttonOk, 0, 0);
            this.m_tableLayoutPanel.Controls.Add(this.m_buttonCancel, 1, 0);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.m_groupBox1);
            this.panel1.Controls.Add(this.m_groupBox2);
            this.panel1.Controls.Add(this.m_groupBox3);
            this.panel1.Controls.Add(this.m_groupBox4);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.m_groupBox1, "m_groupBox1");
            this.m_groupBox1.Controls.Add(this.m_tableLayoutPanelGroup1);
            this.m_groupBox1.Name = "m_groupBox1";
            this.m_groupBox1.TabStop = false;
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.m_groupBox2, "m_groupBox2");
            this.m_groupBox2.Controls.Add(this.m_tableLayoutPanelGroup2);
            this.m_groupBox2.Name = "m_groupBox2";
            this.m_groupBox2.TabStop = false;
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.m_groupBox3, "m_groupBox3");
            this.m_groupBox3.Controls.Add(this.m_tableLayoutPanelGroup3);
            this.m_groupBox3.Name = "m_groupBox3";
            this.m_groupBox3.TabStop = false;
            // 
            // groupBox4
            // 
            resources.ApplyResources(this.m_groupBox4, "m_groupBox4");
            this.m_groupBox4.Controls.Add(this.m_tableLayoutPanelGroup4);
            this.m_groupBox4.Name = "m_groupBox4";
            this.m_groupBox4.TabStop = false;
            // 
            // OrderByForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_tableLayoutPanel1);
            this.Controls.Add(this.m_headerPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OrderByForm";
            this.ShowIcon = false;
            this.m_tableLayoutPanelGroup1.ResumeLayout(false);
            this.m_tableLayoutPanelGroup1.PerformLayout();
            this.m_tableLayoutPanelGroup2.ResumeLayout(false);
            this.m_tableLayoutPanelGroup2.PerformLayout();
            this.m_tableLayoutPanelGroup3.ResumeLayout(false);
            this.m_tableLayoutPanelGroup3.PerformLayout();
            this.m_tableLayoutPanelGroup4.ResumeLayout(false);
            this.m_tableLayoutPanelGroup4.PerformLayout();
            this.m_tableLayoutPanel1.ResumeLayout(false);
            this.m_tableLayoutPanel1.PerformLayout();
            this.m_tableLayoutPanel.ResumeLayout(false);
            this.m_tableLayoutPanel.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.m_groupBox1.ResumeLayout(false);
            this.m_groupBox2.ResumeLayout(false);
            this.m_groupBox3.ResumeLayout(false);
            this.m_groupBox4.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private HeaderPanel m_headerPanel;
        private System.Windows.Forms.Button m_buttonOk;
        private System.Windows.Forms.Button m_buttonCancel;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel;
        private System.Windows.Forms.GroupBox m_groupBox1;
        private System.Windows.Forms.RadioButton m_radioButtonDesc1;
        private System.Windows.Forms.RadioButton m_radioButtonAsc1;
        private Bentley.EC.Controls.IECPropertyComboBox m_comboBox1;
        private System.Windows.Forms.GroupBox m_groupBox2;
        private System.Windows.Forms.RadioButton m_radioButtonDesc2;
        private System.Windows.Forms.RadioButton m_radioButtonAsc2;
        private Bentley.EC.Controls.IECPropertyComboBox m_comboBox2;
        private System.Windows.Forms.GroupBox m_groupBox3;
        private System.Windows.Forms.RadioButton m_radioButtonDesc3;
        private System.Windows.Forms.RadioButton m_radioButtonAsc3;
        private Bentley.EC.Controls.IECPropertyComboBox m_comboBox3;
        private System.Windows.Forms.GroupBox m_groupBox4;
        private System.Windows.Forms.RadioButton m_radioButtonDesc4;
        private System.Windows.Forms.RadioButton m_radioButtonAsc4;
        private Bentley.EC.Controls.IECPropertyComboBox m_comboBox4;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ImageList m_imageList;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanelGroup1;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanelGroup2;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanelGroup3;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanelGroup4;
        }
    }
