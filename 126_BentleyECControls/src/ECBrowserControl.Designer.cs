using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Bentley.EC.Presentation.View;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Schema.Controls;
using Bentley.ECSystem.Session;
using Bentley.UI.Controls.WinForms;
using Bentley.UI.Controls.WinForms.GroupPanel;

namespace Bentley.EC.Controls
    {
    partial class ECBrowserControl
        {
        private IContainer m_components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
            {
            if (disposing)
                {
                HandleECBrowserClosing();
                }
            if (disposing && m_components != null)
                {
                m_components.Dispose();
                }
            base.Dispose(disposing);
            EventHookManager.UnregisterEventHook(this);
            }

        #region Component Designer generated code

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
            {
            this.AutoScaleMode = AutoScaleMode.Font;
            m_components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ECBrowser));
            m_toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            m_ecbToolStrip = new System.Windows.Forms.ToolStrip();
            m_manageTreesButton = new System.Windows.Forms.ToolStripButton();
            m_toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            m_treeDefinitionRefreshButton = new System.Windows.Forms.ToolStripButton();
            m_splitContainer = new SplitContainer();
            m_toolStripContainer.TopToolStripPanel.SuspendLayout();
            m_toolStripContainer.SuspendLayout();
            m_ecbToolStrip.SuspendLayout();
            m_splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer
            // 
            this.m_toolStripContainer.BottomToolStripPanelVisible = false;
            // 
            // toolStripContainer.ContentPanel
            // 
            resources.ApplyResources(this.m_toolStripContainer.ContentPanel, "m_toolStripContainer.ContentPanel");
            resources.ApplyResources(this.m_toolStripContainer, "m_toolStripContainer");
            this.m_toolStripContainer.LeftToolStripPanelVisible = false;
            this.m_toolStripContainer.Name = "m_toolStripContainer";
            this.m_toolStripContainer.RightToolStripPanelVisible = false;
            // 
            // toolStripContainer.TopToolStripPanel
            // 
            this.m_toolStripContainer.TopToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.m_toolStripContainer.TopToolStripPanel.Controls.Add(this.m_ecbToolStrip);
            // 
            // ecbToolStrip
            // 
            resources.ApplyResources(this.m_ecbToolStrip, "m_ecbToolStrip");
            this.m_ecbToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_manageTreesButton,
            this.m_toolStripSeparator,
            this.m_treeDefinitionRefreshButton});
            this.m_ecbToolStrip.Name = "m_ecbToolStrip";
            // 
            // ManageTreesButton
            // 
            this.m_manageTreesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.m_manageTreesButton, "m_manageTreesButton");
            this.m_manageTreesButton.Name = "m_manageTreesButton";
            this.m_manageTreesButton.Click += new System.EventHandler(this.ManageTreesButton_OnClick);
            // 
            // toolStripSeparator
            // 
            this.m_toolStripSeparator.Name = "toolStripSeparator";
            resources.ApplyResources(this.m_toolStripSeparator, "toolStripSeparator");
            // 
            // TreeDefinitionRefreshButton
            // 
            this.m_treeDefinitionRefreshButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.m_treeDefinitionRefreshButton, "m_treeDefinitionRefreshButton");
            this.m_treeDefinitionRefreshButton.Name = "m_treeDefinitionRefreshButton";
            this.m_treeDefinitionRefreshButton.Click += new System.EventHandler(this.TreeDefinitionRefreshButtonOnClick);
            // 
            // m_splitContainer
            // 

            resources.ApplyResources(this.m_splitContainer, "m_splitContainer");
            this.m_splitContainer.Name = "m_splitContainer";
            this.m_splitContainer.Size = this.Size;

            // 
            // self
            // 
            resources.ApplyResources(this,"$this");
            this.Controls.Add(this.m_toolStripContainer);
            this.Name = "ECBrowser";
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Load += new System.EventHandler(this.ECBrowser_Load);
            this.VisibleChanged += new System.EventHandler(this.ECBrowser_VisibleChanged);
            this.Resize += new System.EventHandler(this.ECBrowserControl_Resize);
            this.m_toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this.m_toolStripContainer.TopToolStripPanel.PerformLayout();
            this.m_toolStripContainer.ResumeLayout(false);
            this.m_toolStripContainer.PerformLayout();
            this.m_ecbToolStrip.ResumeLayout(false);
            this.m_ecbToolStrip.PerformLayout();
            this.m_splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);

            }

        #endregion

        private System.Windows.Forms.ToolStripContainer m_toolStripContainer;
        private System.Windows.Forms.ToolStrip m_ecbToolStrip;
        private System.Windows.Forms.ToolStripButton m_manageTreesButton;
        private SplitContainer m_splitContainer;
        private System.Windows.Forms.ToolStripSeparator m_toolStripSeparator;
        private System.Windows.Forms.ToolStripButton m_treeDefinitionRefreshButton;
        }
    }
