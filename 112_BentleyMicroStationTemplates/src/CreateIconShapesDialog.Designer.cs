using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

using Bentley.MicroStation.WinForms;

namespace Bentley.MicroStation.Templates
    {
    public class CreateIconShapesDialog : Adapter
        {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        public CreateIconShapesDialog ()
            {
            m_IconShapesSource = Support.IconSources.dgnlib;
            InitializeComponent();
            useCurrentModelCheckBox.Checked = true;
            icoSizeComboBox.SelectedIndex = 2;
            }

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
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateIconShapesDialog));
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.sourceGroupBox = new System.Windows.Forms.GroupBox();
            this.icoFileRadioButton = new System.Windows.Forms.RadioButton();
            this.applicationIconsRadioButton = new System.Windows.Forms.RadioButton();
            this.mdlResourceIconsRadioButton = new System.Windows.Forms.RadioButton();
            this.dgnlibRadioButton = new System.Windows.Forms.RadioButton();
            this.icoSizeComboBox = new System.Windows.Forms.ComboBox();
            this.icoSizeLabel = new System.Windows.Forms.Label();
            this.useCurrentModelCheckBox = new System.Windows.Forms.CheckBox();
            this.buttonPanel.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.sourceGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.cancelButton);
            this.buttonPanel.Controls.Add(this.okButton);
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            this.buttonPanel.Name = "buttonPanel";
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.sourceGroupBox);
            this.mainPanel.Controls.Add(this.icoSizeComboBox);
            this.mainPanel.Controls.Add(this.icoSizeLabel);
            this.mainPanel.Controls.Add(this.useCurrentModelCheckBox);
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.Name = "mainPanel";
            // 
            // sourceGroupBox
            // 
            this.sourceGroupBox.Controls.Add(this.icoFileRadioButton);
            this.sourceGroupBox.Controls.Add(this.applicationIconsRadioButton);
            this.sourceGroupBox.Controls.Add(this.mdlResourceIconsRadioButton);
            this.sourceGroupBox.Controls.Add(this.dgnlibRadioButton);
            resources.ApplyResources(this.sourceGroupBox, "sourceGroupBox");
            this.sourceGroupBox.Name = "sourceGroupBox";
            this.sourceGroupBox.TabStop = false;
            // 
            // icoFileRadioButton
            // 
            resources.ApplyResources(this.icoFileRadioButton, "icoFileRadioButton");
            this.icoFileRadioButton.Name = "icoFileRadioButton";
            this.icoFileRadioButton.TabStop = true;
            this.icoFileRadioButton.UseVisualStyleBackColor = true;
            this.icoFileRadioButton.CheckedChanged += new System.EventHandler(this.RadioButtonCheckedChanged);
            // 
            // applicationIconsRadioButton
            // 
            resources.ApplyResources(this.applicationIconsRadioButton, "applicationIconsRadioButton");
            this.applicationIconsRadioButton.Name = "applicationIconsRadioButton";
            this.applicationIconsRadioButton.TabStop = true;
            this.applicationIconsRadioButton.UseVisualStyleBackColor = true;
            this.applicationIconsRadioButton.CheckedChanged += new System.EventHandler(this.RadioButtonCheckedChanged);
            // 
            // mdlResourceIconsRadioButton
            // 
            resources.ApplyResources(this.mdlResourceIconsRadioButton, "mdlResourceIconsRadioButton");
            this.mdlResourceIconsRadioButton.Name = "mdlResourceIconsRadioButton";
            this.mdlResourceIconsRadioButton.TabStop = true;
            this.mdlResourceIconsRadioButton.UseVisualStyleBackColor = true;
            this.mdlResourceIconsRadioButton.CheckedChanged += new System.EventHandler(this.RadioButtonCheckedChanged);
            // 
            // dgnlibRadioButton
            // 
            resources.ApplyResources(this.dgnlibRadioButton, "dgnlibRadioButton");
            this.dgnlibRadioButton.Checked = true;
            this.dgnlibRadioButton.Name = "dgnlibRadioButton";
            this.dgnlibRadioButton.TabStop = true;
            this.dgnlibRadioButton.UseVisualStyleBackColor = true;
            this.dgnlibRadioButton.CheckedChanged += new System.EventHandler(this.RadioButtonCheckedChanged);
            // 
            // icoSizeComboBox
            // 
            this.icoSizeComboBox.FormattingEnabled = true;
            this.icoSizeComboBox.Items.AddRange(new object[] {
            resources.GetString("icoSizeComboBox.Items"),
            resources.GetString("icoSizeComboBox.Items1"),
            resources.GetString("icoSizeComboBox.Items2")});
            resources.ApplyResources(this.icoSizeComboBox, "icoSizeComboBox");
            this.icoSizeComboBox.Name = "icoSizeComboBox";
            // 
            // icoSizeLabel
            // 
            resources.ApplyResources(this.icoSizeLabel, "icoSizeLabel");
            this.icoSizeLabel.Name = "icoSizeLabel";
            // 
            // useCurrentModelCheckBox
            // 
            resources.ApplyResources(this.useCurrentModelCheckBox, "useCurrentModelCheckBox");
            this.useCurrentModelCheckBox.Name = "useCurrentModelCheckBox";
            this.useCurrentModelCheckBox.UseVisualStyleBackColor = true;
            // 
            // CreateIconShapesDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainPanel);
            this.Controls.Add(this.buttonPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateIconShapesDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.buttonPanel.ResumeLayout(false);
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.sourceGroupBox.ResumeLayout(false);
            this.sourceGroupBox.PerformLayout();
            this.ResumeLayout(false);
            }
        #endregion

        private Panel buttonPanel;
        private Panel mainPanel;
        private void RadioButtonCheckedChanged (object sender, System.EventArgs args)
            {
            if (icoFileRadioButton.Checked)
                m_IconShapesSource = Support.IconSources.icofile;
            else if (applicationIconsRadioButton.Checked)
                m_IconShapesSource = Support.IconSources.XA;
            else if (mdlResourceIconsRadioButton.Checked)
                m_IconShapesSource = Support.IconSources.InBitGraphics;
            else
                m_IconShapesSource = Support.IconSources.dgnlib;
            }

        public Support.IconSources IconSource
            {
            get { return m_IconShapesSource; }
            set
                {
                m_IconShapesSource = value;
                icoFileRadioButton.Checked = (Support.IconSources.icofile == m_IconShapesSource);
                applicationIconsRadioButton.Checked = (Support.IconSources.XA == m_IconShapesSource);
                mdlResourceIconsRadioButton.Checked = (Support.IconSources.InBitGraphics == m_IconShapesSource);
                dgnlibRadioButton.Checked = (Support.IconSources.dgnlib == m_IconShapesSource);
                }
            }

        public int IcoSize
            {
            get
                {
                switch (icoSizeComboBox.SelectedIndex)
                    {
                    case 0:  return 16;
                    case 1:  return 24;
                    case 2:  return 32;
                    default: return 32;
                    }
                }
            }

        public int RscSize
            {
            get
                {
                switch (icoSizeComboBox.SelectedIndex)
                    {
                    case 0:  return 15;
                    case 1:  return 23;
                    case 2:  return 31;
                    default: return 31;
                    }
                }
            }

        public bool UseActiveModel
            {
            get { return useCurrentModelCheckBox.Checked; }
            set { useCurrentModelCheckBox.Checked = value; }
            }

        private Support.IconSources m_IconShapesSource;
        private ComboBox icoSizeComboBox;
        private Label icoSizeLabel;
        private CheckBox useCurrentModelCheckBox;
        private Button cancelButton;
        private Button okButton;
        private GroupBox sourceGroupBox;
        private RadioButton icoFileRadioButton;
        private RadioButton applicationIconsRadioButton;
        private RadioButton mdlResourceIconsRadioButton;
        private RadioButton dgnlibRadioButton;
        }
    }
