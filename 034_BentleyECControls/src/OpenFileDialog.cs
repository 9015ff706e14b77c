/*
 * An open-file dialog built on FileDialog that adds a read-only checkbox and a collapsible panel
 * listing the files picked so far. InitializeComponent takes the sizes, positions and text from
 * this type's resources, and the constructor then fits the main panel and starts the form at its
 * minimum size. The Add and Remove buttons go through the base AddSelectedFile and
 * RemoveSelectedItem, and the list box changes only when the base reports success. The show and
 * hide pictures call Expand and Shrink, which grow or cut the form height and minimum height by
 * the panel height plus 5.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;
using Bentley.EC.AbstractUI;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.Presentation.View;
using Bentley.UI.Controls.WinForms;
using Bentley.ECObjects.Schema;

namespace Bentley.EC.Controls
    {
    public class OpenFileDialog : FileDialog
        {
        #region Class Members

        protected Panel m_multiSelectPanel;
        protected GroupBox m_multiSelectGroup;
        protected Button m_multiSelectAddButton;
        protected Button m_multiSelectRemoveButton;
        protected ListBox m_multiSelectList;
        protected CheckBox m_openReadOnlyCheckbox;
        private ImageList imageList1;
        private PictureBox m_showOptionsPicture;
        private PictureBox m_hideOptionsPicture;
        private IContainer components;

        #endregion

        #region Constructor\Initialization

        /// <summary>
        /// Each SetChildIndex call with 0 moves that control to the front of the z-order, so the
        /// last control in each run ends frontmost. Docking is resolved from this order.
        /// </summary>
        private void InitializeComponent()
            {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(OpenFileDialog));
            this.m_openReadOnlyCheckbox = new System.Windows.Forms.CheckBox();
            this.m_multiSelectPanel = new System.Windows.Forms.Panel();
            this.m_multiSelectGroup = new System.Windows.Forms.GroupBox();
            this.m_multiSelectRemoveButton = new System.Windows.Forms.Button();
            this.m_multiSelectAddButton = new System.Windows.Forms.Button();
            this.m_multiSelectList = new System.Windows.Forms.ListBox();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.m_showOptionsPicture = new System.Windows.Forms.PictureBox();
            this.m_hideOptionsPicture = new System.Windows.Forms.PictureBox();
            this.m_mainPanel.SuspendLayout();
            this.m_multiSelectPanel.SuspendLayout();
            this.m_multiSelectGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_providerToolbox
            // 
            this.m_providerToolbox.Name = "m_providerToolbox";
            this.m_providerToolbox.Size = ((System.Drawing.Size)(resources.GetObject("m_providerToolbox.Size")));
            // 
            // m_contentPanel
            // 
            this.m_contentPanel.Name = "m_contentPanel";
            this.m_contentPanel.Size = ((System.Drawing.Size)(resources.GetObject("m_contentPanel.Size")));
            // 
            // m_fileTypeLabel
            // 
            this.m_fileTypeLabel.Location = ((System.Drawing.Point)(resources.GetObject("m_fileTypeLabel.Location")));
            this.m_fileTypeLabel.Name = "m_fileTypeLabel";
            // 
            // m_lookInLabel
            // 
            this.m_lookInLabel.Name = "m_lookInLabel";
            // 
            // m_openButton
            // 
            this.m_openButton.Location = ((System.Drawing.Point)(resources.GetObject("m_openButton.Location")));
            this.m_openButton.Name = "m_openButton";
            this.m_openButton.Text = resources.GetString("m_openButton.Text");
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.Location = ((System.Drawing.Point)(resources.GetObject("m_cancelButton.Location")));
            this.m_cancelButton.Name = "m_cancelButton";
            // 
            // m_fileNameTextBox
            // 
            this.m_fileNameTextBox.Location = ((System.Drawing.Point)(resources.GetObject("m_fileNameTextBox.Location")));
            this.m_fileNameTextBox.Name = "m_fileNameTextBox";
            // 
            // m_fileTypeComboBox
            // 
            this.m_fileTypeComboBox.Location = ((System.Drawing.Point)(resources.GetObject("m_fileTypeComboBox.Location")));
            this.m_fileTypeComboBox.Name = "m_fileTypeComboBox";
            this.m_fileTypeComboBox.Size = ((System.Drawing.Size)(resources.GetObject("m_fileTypeComboBox.Size")));
            // 
            // m_fileNameLabel
            // 
            this.m_fileNameLabel.Location = ((System.Drawing.Point)(resources.GetObject("m_fileNameLabel.Location")));
            this.m_fileNameLabel.Name = "m_fileNameLabel";
            // 
            // m_mainPanel
            // 
            this.m_mainPanel.Controls.Add(this.m_showOptionsPicture);
            this.m_mainPanel.Controls.Add(this.m_openReadOnlyCheckbox);
            this.m_mainPanel.Controls.Add(this.m_hideOptionsPicture);
            this.m_mainPanel.Name = "m_mainPanel";
            this.m_mainPanel.Size = ((System.Drawing.Size)(resources.GetObject("m_mainPanel.Size")));
            this.m_mainPanel.Controls.SetChildIndex(this.m_hideOptionsPicture, 0);
            this.m_mainPanel.Controls.SetChildIndex(this.m_openReadOnlyCheckbox, 0);
            this.m_mainPanel.Controls.SetChildIndex(this.m_showOptionsPicture, 0);
            this.m_mainPanel.Controls.SetChildIndex(this.m_fileNameTextBox, 0);
            this.m_mainPanel.Controls.SetChildIndex(this.m_fileTypeLabel, 0);
            this.m_mainPanel.Controls.SetChildIndex(this.m_fileNameLabel, 0);
            this.m_mainPanel.Controls.SetChildIndex(this.m_cancelButton, 0);
            this.m_mainPanel.Controls.SetChildIndex(this.m_openButton, 0);
            this.m_mainPanel.Controls.SetChildIndex(this.m_fileTypeComboBox, 0);
            this.m_mainPanel.Controls.SetChildIndex(this.m_contentPanel, 0);
            this.m_mainPanel.Controls.SetChildIndex(this.m_providerToolbox, 0);
            // 
            // m_openReadOnlyCheckbox
            // 
            this.m_openReadOnlyCheckbox.AccessibleDescription = resources.GetString("m_openReadOnlyCheckbox.AccessibleDescription");
            this.m_openReadOnlyCheckbox.AccessibleName = resources.GetString("m_openReadOnlyCheckbox.AccessibleName");
            this.m_openReadOnlyCheckbox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_openReadOnlyCheckbox.Anchor")));
            this.m_openReadOnlyCheckbox.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_openReadOnlyCheckbox.Appearance")));
            this.m_openReadOnlyCheckbox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_openReadOnlyCheckbox.BackgroundImage")));
            this.m_openReadOnlyCheckbox.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_openReadOnlyCheckbox.CheckAlign")));
            this.m_openReadOnlyCheckbox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_openReadOnlyCheckbox.Dock")));
            this.m_openReadOnlyCheckbox.Enabled = ((bool)(resources.GetObject("m_openReadOnlyCheckbox.Enabled")));
            this.m_openReadOnlyCheckbox.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_openReadOnlyCheckbox.FlatStyle")));
            this.m_openReadOnlyCheckbox.Font = Bentley.UI.Controls.WinForms.ControlDefaults.Font;
            this.m_openReadOnlyCheckbox.Image = ((System.Drawing.Image)(resources.GetObject("m_openReadOnlyCheckbox.Image")));
            this.m_openReadOnlyCheckbox.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_openReadOnlyCheckbox.ImageAlign")));
            this.m_openReadOnlyCheckbox.ImageIndex = ((int)(resources.GetObject("m_openReadOnlyCheckbox.ImageIndex")));
            this.m_openReadOnlyCheckbox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_openReadOnlyCheckbox.ImeMode")));
            this.m_openReadOnlyCheckbox.Location = ((System.Drawing.Point)(resources.GetObject("m_openReadOnlyCheckbox.Location")));
            this.m_openReadOnlyCheckbox.Name = "m_openReadOnlyCheckbox";
            this.m_openReadOnlyCheckbox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_openReadOnlyCheckbox.RightToLeft")));
            this.m_openReadOnlyCheckbox.Size = ((System.Drawing.Size)(resources.GetObject("m_openReadOnlyCheckbox.Size")));
            this.m_openReadOnlyCheckbox.TabIndex = ((int)(resources.GetObject("m_openReadOnlyCheckbox.TabIndex")));
            this.m_openReadOnlyCheckbox.Text = resources.GetString("m_openReadOnlyCheckbox.Text");
            this.m_openReadOnlyCheckbox.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_openReadOnlyCheckbox.TextAlign")));
            this.m_openReadOnlyCheckbox.Visible = ((bool)(resources.GetObject("m_openReadOnlyCheckbox.Visible")));
            // 
            // m_multiSelectPanel
            // 
            this.m_multiSelectPanel.AccessibleDescription = resources.GetString("m_multiSelectPanel.AccessibleDescription");
            this.m_multiSelectPanel.AccessibleName = resources.GetString("m_multiSelectPanel.AccessibleName");
            this.m_multiSelectPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_multiSelectPanel.Anchor")));
            this.m_multiSelectPanel.AutoScroll = ((bool)(resources.GetObject("m_multiSelectPanel.AutoScroll")));
            this.m_multiSelectPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_multiSelectPanel.AutoScrollMargin")));
            this.m_multiSelectPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_multiSelectPanel.AutoScrollMinSize")));
            this.m_multiSelectPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_multiSelectPanel.BackgroundImage")));
            this.m_multiSelectPanel.Controls.Add(this.m_multiSelectGroup);
            this.m_multiSelectPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_multiSelectPanel.Dock")));
            this.m_multiSelectPanel.Enabled = ((bool)(resources.GetObject("m_multiSelectPanel.Enabled")));
            this.m_multiSelectPanel.Font = Bentley.UI.Controls.WinForms.ControlDefaults.Font;
            this.m_multiSelectPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_multiSelectPanel.ImeMode")));
            this.m_multiSelectPanel.Location = ((System.Drawing.Point)(resources.GetObject("m_multiSelectPanel.Location")));
            this.m_multiSelectPanel.Name = "m_multiSelectPanel";
            this.m_multiSelectPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_multiSelectPanel.RightToLeft")));
            this.m_multiSelectPanel.Size = ((System.Drawing.Size)(resources.GetObject("m_multiSelectPanel.Size")));
            this.m_multiSelectPanel.TabIndex = ((int)(resources.GetObject("m_multiSelectPanel.TabIndex")));
            this.m_multiSelectPanel.Text = resources.GetString("m_multiSelectPanel.Text");
            this.m_multiSelectPanel.Visible = ((bool)(resources.GetObject("m_multiSelectPanel.Visible")));
            // 
            // m_multiSelectGroup
            // 
            this.m_multiSelectGroup.AccessibleDescription = resources.GetString("m_multiSelectGroup.AccessibleDescription");
            this.m_multiSelectGroup.AccessibleName = resources.GetString("m_multiSelectGroup.AccessibleName");
            this.m_multiSelectGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_multiSelectGroup.Anchor")));
            this.m_multiSelectGroup.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_multiSelectGroup.BackgroundImage")));
            this.m_multiSelectGroup.Controls.Add(this.m_multiSelectRemoveButton);
            this.m_multiSelectGroup.Controls.Add(this.m_multiSelectAddButton);
            this.m_multiSelectGroup.Controls.Add(this.m_multiSelectList);
            this.m_multiSelectGroup.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_multiSelectGroup.Dock")));
            this.m_multiSelectGroup.Enabled = ((bool)(resources.GetObject("m_multiSelectGroup.Enabled")));
            this.m_multiSelectGroup.Font = Bentley.UI.Controls.WinForms.ControlDefaults.Font;
            this.m_multiSelectGroup.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_multiSelectGroup.ImeMode")));
            this.m_multiSelectGroup.Location = ((System.Drawing.Point)(resources.GetObject("m_multiSelectGroup.Location")));
            this.m_multiSelectGroup.Name = "m_multiSelectGroup";
            this.m_multiSelectGroup.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_multiSelectGroup.RightToLeft")));
            this.m_multiSelectGroup.Size = ((System.Drawing.Size)(resources.GetObject("m_multiSelectGroup.Size")));
            this.m_multiSelectGroup.TabIndex = ((int)(resources.GetObject("m_multiSelectGroup.TabIndex")));
            this.m_multiSelectGroup.TabStop = false;
            this.m_multiSelectGroup.Text = resources.GetString("m_multiSelectGroup.Text");
            this.m_multiSelectGroup.Visible = ((bool)(resources.GetObject("m_multiSelectGroup.Visible")));
            // 
            // m_multiSelectRemoveButton
            // 
            this.m_multiSelectRemoveButton.AccessibleDescription = resources.GetString("m_multiSelectRemoveButton.AccessibleDescription");
            this.m_multiSelectRemoveButton.AccessibleName = resources.GetString("m_multiSelectRemoveButton.AccessibleName");
            this.m_multiSelectRemoveButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_multiSelectRemoveButton.Anchor")));
            this.m_multiSelectRemoveButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_multiSelectRemoveButton.BackgroundImage")));
            this.m_multiSelectRemoveButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_multiSelectRemoveButton.Dock")));
            this.m_multiSelectRemoveButton.Enabled = ((bool)(resources.GetObject("m_multiSelectRemoveButton.Enabled")));
            this.m_multiSelectRemoveButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_multiSelectRemoveButton.FlatStyle")));
            this.m_multiSelectRemoveButton.Font = Bentley.UI.Controls.WinForms.ControlDefaults.Font;
            this.m_multiSelectRemoveButton.Image = ((System.Drawing.Image)(resources.GetObject("m_multiSelectRemoveButton.Image")));
            this.m_multiSelectRemoveButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_multiSelectRemoveButton.ImageAlign")));
            this.m_multiSelectRemoveButton.ImageIndex = ((int)(resources.GetObject("m_multiSelectRemoveButton.ImageIndex")));
            this.m_multiSelectRemoveButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_multiSelectRemoveButton.ImeMode")));
            this.m_multiSelectRemoveButton.Location = ((System.Drawing.Point)(resources.GetObject("m_multiSelectRemoveButton.Location")));
            this.m_multiSelectRemoveButton.Name = "m_multiSelectRemoveButton";
            this.m_multiSelectRemoveButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_multiSelectRemoveButton.RightToLeft")));
            this.m_multiSelectRemoveButton.Size = ((System.Drawing.Size)(resources.GetObject("m_multiSelectRemoveButton.Size")));
            this.m_multiSelectRemoveButton.TabIndex = ((int)(resources.GetObject("m_multiSelectRemoveButton.TabIndex")));
            this.m_multiSelectRemoveButton.Text = resources.GetString("m_multiSelectRemoveButton.Text");
            this.m_multiSelectRemoveButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_multiSelectRemoveButton.TextAlign")));
            this.m_multiSelectRemoveButton.Visible = ((bool)(resources.GetObject("m_multiSelectRemoveButton.Visible")));
            this.m_multiSelectRemoveButton.Click += new System.EventHandler(this.m_multiSelectRemoveButton_Click);
            // 
            // m_multiSelectAddButton
            // 
            this.m_multiSelectAddButton.AccessibleDescription = resources.GetString("m_multiSelectAddButton.AccessibleDescription");
            this.m_multiSelectAddButton.AccessibleName = resources.GetString("m_multiSelectAddButton.AccessibleName");
            this.m_multiSelectAddButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_multiSelectAddButton.Anchor")));
            this.m_multiSelectAddButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_multiSelectAddButton.BackgroundImage")));
            this.m_multiSelectAddButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_multiSelectAddButton.Dock")));
            this.m_multiSelectAddButton.Enabled = ((bool)(resources.GetObject("m_multiSelectAddButton.Enabled")));
            this.m_multiSelectAddButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_multiSelectAddButton.FlatStyle")));
            this.m_multiSelectAddButton.Font = Bentley.UI.Controls.WinForms.ControlDefaults.Font;
            this.m_multiSelectAddButton.Image = ((System.Drawing.Image)(resources.GetObject("m_multiSelectAddButton.Image")));
            this.m_multiSelectAddButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_multiSelectAddButton.ImageAlign")));
            this.m_multiSelectAddButton.ImageIndex = ((int)(resources.GetObject("m_multiSelectAddButton.ImageIndex")));
            this.m_multiSelectAddButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_multiSelectAddButton.ImeMode")));
            this.m_multiSelectAddButton.Location = ((System.Drawing.Point)(resources.GetObject("m_multiSelectAddButton.Location")));
            this.m_multiSelectAddButton.Name = "m_multiSelectAddButton";
            this.m_multiSelectAddButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_multiSelectAddButton.RightToLeft")));
            this.m_multiSelectAddButton.Size = ((System.Drawing.Size)(resources.GetObject("m_multiSelectAddButton.Size")));
            this.m_multiSelectAddButton.TabIndex = ((int)(resources.GetObject("m_multiSelectAddButton.TabIndex")));
            this.m_multiSelectAddButton.Text = resources.GetString("m_multiSelectAddButton.Text");
            this.m_multiSelectAddButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_multiSelectAddButton.TextAlign")));
            this.m_multiSelectAddButton.Visible = ((bool)(resources.GetObject("m_multiSelectAddButton.Visible")));
            this.m_multiSelectAddButton.Click += new System.EventHandler(this.m_multiSelectAddButton_Click);
            // 
            // m_multiSelectList
            // 
            this.m_multiSelectList.AccessibleDescription = resources.GetString("m_multiSelectList.AccessibleDescription");
            this.m_multiSelectList.AccessibleName = resources.GetString("m_multiSelectList.AccessibleName");
            this.m_multiSelectList.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_multiSelectList.Anchor")));
            this.m_multiSelectList.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_multiSelectList.BackgroundImage")));
            this.m_multiSelectList.ColumnWidth = ((int)(resources.GetObject("m_multiSelectList.ColumnWidth")));
            this.m_multiSelectList.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_multiSelectList.Dock")));
            this.m_multiSelectList.Enabled = ((bool)(resources.GetObject("m_multiSelectList.Enabled")));
            this.m_multiSelectList.Font = Bentley.UI.Controls.WinForms.ControlDefaults.Font;
            this.m_multiSelectList.HorizontalExtent = ((int)(resources.GetObject("m_multiSelectList.HorizontalExtent")));
            this.m_multiSelectList.HorizontalScrollbar = ((bool)(resources.GetObject("m_multiSelectList.HorizontalScrollbar")));
            this.m_multiSelectList.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_multiSelectList.ImeMode")));
            this.m_multiSelectList.IntegralHeight = ((bool)(resources.GetObject("m_multiSelectList.IntegralHeight")));
            this.m_multiSelectList.ItemHeight = ((int)(resources.GetObject("m_multiSelectList.ItemHeight")));
            this.m_multiSelectList.Location = ((System.Drawing.Point)(resources.GetObject("m_multiSelectList.Location")));
            this.m_multiSelectList.Name = "m_multiSelectList";
            this.m_multiSelectList.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_multiSelectList.RightToLeft")));
            this.m_multiSelectList.ScrollAlwaysVisible = ((bool)(resources.GetObject("m_multiSelectList.ScrollAlwaysVisible")));
            this.m_multiSelectList.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.m_multiSelectList.Size = ((System.Drawing.Size)(resources.GetObject("m_multiSelectList.Size")));
            this.m_multiSelectList.TabIndex = ((int)(resources.GetObject("m_multiSelectList.TabIndex")));
            this.m_multiSelectList.Visible = ((bool)(resources.GetObject("m_multiSelectList.Visible")));
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = ((System.Drawing.Size)(resources.GetObject("imageList1.ImageSize")));
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // m_showOptionsPicture
            // 
            this.m_showOptionsPicture.AccessibleDescription = resources.GetString("m_showOptionsPicture.AccessibleDescription");
            this.m_showOptionsPicture.AccessibleName = resources.GetString("m_showOptionsPicture.AccessibleName");
            this.m_showOptionsPicture.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_showOptionsPicture.Anchor")));
            this.m_showOptionsPicture.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_showOptionsPicture.BackgroundImage")));
            this.m_showOptionsPicture.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_showOptionsPicture.Dock")));
            this.m_showOptionsPicture.Enabled = ((bool)(resources.GetObject("m_showOptionsPicture.Enabled")));
            this.m_showOptionsPicture.Font = Bentley.UI.Controls.WinForms.ControlDefaults.Font;
            this.m_showOptionsPicture.Image = ((System.Drawing.Image)(resources.GetObject("m_showOptionsPicture.Image")));
            this.m_showOptionsPicture.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_showOptionsPicture.ImeMode")));
            this.m_showOptionsPicture.Location = ((System.Drawing.Point)(resources.GetObject("m_showOptionsPicture.Location")));
            this.m_showOptionsPicture.Name = "m_showOptionsPicture";
            this.m_showOptionsPicture.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_showOptionsPicture.RightToLeft")));
            this.m_showOptionsPicture.Size = ((System.Drawing.Size)(resources.GetObject("m_showOptionsPicture.Size")));
            this.m_showOptionsPicture.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("m_showOptionsPicture.SizeMode")));
            this.m_showOptionsPicture.TabIndex = ((int)(resources.GetObject("m_showOptionsPicture.TabIndex")));
            this.m_showOptionsPicture.TabStop = false;
            this.m_showOptionsPicture.Text = resources.GetString("m_showOptionsPicture.Text");
            this.m_showOptionsPicture.Visible = ((bool)(resources.GetObject("m_showOptionsPicture.Visible")));
            this.m_showOptionsPicture.Click += new System.EventHandler(this.m_showOptionsPicture_Click);
            // 
            // m_hideOptionsPicture
            // 
            this.m_hideOptionsPicture.AccessibleDescription = resources.GetString("m_hideOptionsPicture.AccessibleDescription");
            this.m_hideOptionsPicture.AccessibleName = resources.GetString("m_hideOptionsPicture.AccessibleName");
            this.m_hideOptionsPicture.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_hideOptionsPicture.Anchor")));
            this.m_hideOptionsPicture.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_hideOptionsPicture.BackgroundImage")));
            this.m_hideOptionsPicture.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_hideOptionsPicture.Dock")));
            this.m_hideOptionsPicture.Enabled = ((bool)(resources.GetObject("m_hideOptionsPicture.Enabled")));
            this.m_hideOptionsPicture.Font = Bentley.UI.Controls.WinForms.ControlDefaults.Font;
            this.m_hideOptionsPicture.Image = ((System.Drawing.Image)(resources.GetObject("m_hideOptionsPicture.Image")));
            this.m_hideOptionsPicture.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_hideOptionsPicture.ImeMode")));
            this.m_hideOptionsPicture.Location = ((System.Drawing.Point)(resources.GetObject("m_hideOptionsPicture.Location")));
            this.m_hideOptionsPicture.Name = "m_hideOptionsPicture";
            this.m_hideOptionsPicture.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_hideOptionsPicture.RightToLeft")));
            this.m_hideOptionsPicture.Size = ((System.Drawing.Size)(resources.GetObject("m_hideOptionsPicture.Size")));
            this.m_hideOptionsPicture.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("m_hideOptionsPicture.SizeMode")));
            this.m_hideOptionsPicture.TabIndex = ((int)(resources.GetObject("m_hideOptionsPicture.TabIndex")));
            this.m_hideOptionsPicture.TabStop = false;
            this.m_hideOptionsPicture.Text = resources.GetString("m_hideOptionsPicture.Text");
            this.m_hideOptionsPicture.Visible = ((bool)(resources.GetObject("m_hideOptionsPicture.Visible")));
            this.m_hideOptionsPicture.Click += new System.EventHandler(this.m_hideOptionsPicture_Click);
            // 
            // OpenFileDialog
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.m_multiSelectPanel);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = Bentley.UI.Controls.WinForms.ControlDefaults.Font;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "OpenFileDialog";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.Controls.SetChildIndex(this.m_multiSelectPanel, 0);
            this.Controls.SetChildIndex(this.m_lookInLabel, 0);
            this.Controls.SetChildIndex(this.m_mainPanel, 0);
            this.m_mainPanel.ResumeLayout(false);
            this.m_multiSelectPanel.ResumeLayout(false);
            this.m_multiSelectGroup.ResumeLayout(false);
            this.ResumeLayout(false);

            }

        /// <summary>
        /// Constructor
        /// </summary>
        public OpenFileDialog (ECSession session)
            : this (session, null)
            {}

        /// <summary>
        /// Constructor
        /// </summary>
        public OpenFileDialog(ECSession session, IExtendedParameters extendedParameters)
            : base (session, extendedParameters)
            {
            InitializeComponent();

            // Stretches the main panel down to 15 pixels above the bottom of the client area.
            m_mainPanel.Height = ClientRectangle.Height - m_mainPanel.Location.Y - 15;
            // Expand and Shrink raise and lower MinimumSize from this starting value.
            this.Size = this.MinimumSize;
            }
        #endregion

        #region public methods
        /// <summary>
        /// Size changes happen only while the panel is visible, so a second call does not shrink
        /// the form again. The pictures are toggled on every call.
        /// </summary>
        private void Shrink ()
            {
            if (m_multiSelectPanel.Visible)
                {
                this.SuspendLayout();
                AnchorStyles srcPanelAnchor = m_mainPanel.Anchor;
                // Anchoring to Top alone keeps the main panel from stretching while the form
                // height changes. The saved anchor is restored after ResumeLayout.
                m_mainPanel.Anchor = AnchorStyles.Top;

                // The minimum is lowered before the height so the smaller height is not clamped.
                // With a panel 100 high, both values drop by 105.
                this.MinimumSize = new Size (MinimumSize.Width, MinimumSize.Height - (m_multiSelectPanel.Height + 5));
                this.Height -= m_multiSelectPanel.Height + 5;
                m_multiSelectPanel.Visible = false;
                this.ResumeLayout();
                m_mainPanel.Anchor = srcPanelAnchor;
                }
            m_showOptionsPicture.Visible = true;
            m_hideOptionsPicture.Visible = false;
            }

        private void Expand ()
            {
            this.SuspendLayout();
            AnchorStyles srcPanelAnchor = m_mainPanel.Anchor;

            m_mainPanel.Anchor = AnchorStyles.Top;
            m_showOptionsPicture.Visible = false;
            m_hideOptionsPicture.Visible = true;
            // Height and minimum grow only when the panel was hidden, so repeated calls add
            // nothing. The panel is still moved to 5 pixels below the main panel on every call.
            if (!m_multiSelectPanel.Visible)
                {
                this.Height += m_multiSelectPanel.Height + 5;
                }
            m_multiSelectPanel.Location = new Point (m_multiSelectPanel.Location.X, m_mainPanel.Location.Y + m_mainPanel.Height + 5);
            if (!m_multiSelectPanel.Visible)
                {
                this.MinimumSize = new Size (MinimumSize.Width, MinimumSize.Height + m_multiSelectPanel.Height + 5);
                m_multiSelectPanel.Visible = true;
                }
            this.ResumeLayout();
            m_mainPanel.Anchor = srcPanelAnchor;
            }
        #endregion

        #region Button Event Handlers

        /// <summary>
        /// Add the files selected in the grid to the multi-select list.
        /// </summary>
        private void m_multiSelectAddButton_Click (object sender, EventArgs e)
            {
            NavNode[] nodes = m_contentControl.SelectedNodes;
            // With nothing selected, the method returns before the wait cursor is set.
            if (null == nodes || 0 == nodes.Length)
                {
                return;
                }

            // Show the wait cursor while the files are added.
            Cursor.Current = Cursors.WaitCursor;
            try
                {
                // Build a path appropriate for adding to the multi-select listbox.
                string basePath = NavigationServiceFactory.GetService().GetDisplayPath (m_contentControl.BaseNodeRepositoryConnection, m_contentControl.BaseNode);
                foreach (NavNode node in nodes)
                    {
                    // The list shows the base node's display path, a backslash, then the node
                    // label. The two-argument overload shows only the label.
                    AddSelectedFile (m_contentControl.BaseNodeRepositoryConnection, node, basePath + @"\" + node.Label);
                    }
                }
            finally
                {
                Cursor.Current = Cursors.Default;
                }
            }

        private void m_multiSelectRemoveButton_Click(object sender, EventArgs e)
            {
            // Going from the last item down keeps removals from shifting the indices still to be
            // checked.
            for (int iter = m_multiSelectList.Items.Count - 1; iter >= 0; iter--)
                {
                if (m_multiSelectList.GetSelected (iter))
                    RemoveSelectedItem (iter);
                }
            }

        public bool AddSelectedFile(RepositoryConnection connection, NavNode node, string label)
            {
            if (base.AddSelectedFile (connection, node))
                {
                // New entries go at the top, so index 0 is the most recent add.
                m_multiSelectList.Items.Insert (0, label);
                return true;
                }

            return false;
            }

        public override bool AddSelectedFile(RepositoryConnection connection, NavNode node)
            {
            if (base.AddSelectedFile (connection, node))
                {
                m_multiSelectList.Items.Insert (0, node.Label);
                return true;
                }

            return false;
            }

        public override bool RemoveSelectedItem(int index)
            {
            if (base.RemoveSelectedItem (index))
                {
                // The list item is removed at the same index the base used, so the list order must
                // match the base's order.
                m_multiSelectList.Items.RemoveAt (index);
                return true;
                }

            return false;
            }

        private void m_showOptionsPicture_Click (object sender, EventArgs e)
            {
            Expand ();
            }

        private void m_hideOptionsPicture_Click (object sender, EventArgs e)
            {
            Shrink ();
            }
        #endregion

        #region public properties
        public bool MultiSelect
            {
            get { return m_contentControl.MultiSelect; }
            set
                {
                // Setting the current value does nothing. Otherwise the panel is hidden, and the
                // show picture appears only when multi-select is turned on.
                if (value == m_contentControl.MultiSelect)
                    return;

                // multiselect only shows when need it
                m_contentControl.MultiSelect = value;
                m_multiSelectPanel.Visible = false;
                m_showOptionsPicture.Visible = value;
                m_hideOptionsPicture.Visible = false;
                }
            }

        public bool ReadOnlyChecked
            {
            get { return m_openReadOnlyCheckbox.Checked; }
            set { m_openReadOnlyCheckbox.Checked = value; }
            }

        /// <summary>
        /// Only the checkbox visibility changes. ReadOnlyChecked still reads the checkbox while it
        /// is hidden.
        /// </summary>
        public bool ShowReadOnly
            {
            get { return m_openReadOnlyCheckbox.Visible; }
            set { m_openReadOnlyCheckbox.Visible = value; }
            }
        #endregion
        }
    }
