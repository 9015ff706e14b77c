using System.Windows.Forms;

namespace Bentley.MicroStation.Templates
    {
    /// <summary>
    /// Element Template Management Dialog
    /// </summary>
    public class TemplatesDialog : Bentley.MicroStation.WinForms.Adapter , Bentley.MicroStation.Templates.Support.IECXDataTreeEditDialogs
        {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Bentley.MicroStation.Templates.TemplatesDialogMenu m_MenuStrip;
        private System.Windows.Forms.Panel m_MainPanel;
        private System.Windows.Forms.SplitContainer m_SplitContainer;
        internal ElementTemplateTree TemplatesTree;
        internal ElementTemplatesToolBar m_ToolBar;
        internal System.Windows.Forms.Panel TemplatePropertiesPanel;
        private System.Windows.Forms.GroupBox TemplatePropertiesGroupBox;
        
        #region IECXDataTreeEditDialogs implementation

        public void DesignFileOpened ()
            {
            m_MenuStrip.LoadDgnLibMenuItems (true, false);

            Bentley.Internal.MicroStation.Session.Instance.EnqueueKeyinFrom ("TEMPLATE DIALOG", Bentley.Internal.MicroStation.Session.InputSource.Command, false);
            }

        public void DesignFileClosing ()
            {
            Hide ();
            TemplatesTree.ClearPropertyGrid ();
            }

        public void DialogClosing ()
            {
            TemplatesTree.ClearPropertyGrid ();
            Support.TemplateExtensionManager.ECXDataTreeEditDialogs.Remove (this);
            }

        public void ClearPropertyGridInstanceChangeProcessing (Support.ECXDataTree dataTree)
            {
            if (dataTree == Support.TemplateExtensionManager.ElementTemplateDataTree)
                TemplatesTree.ClearPropertyGrid ();
            }

        public void RefreshTreeData(Support.ECXDataTree dataTree)
            {
            if (dataTree != Support.TemplateExtensionManager.ElementTemplateDataTree)
                return;
            string SelPath = string.Empty;
            if (TemplatesTree.SelectedNodes.Count > 0 && TemplatesTree.SelectedNodes[0].TreeView != null)
                SelPath = TemplatesTree.SelectedNodes[0].FullPath;

            TemplatesTree.Load(true);
            if (!TemplatesTree.Visible)
                return;
            TreeNode match = null;
            if ((SelPath.Length > 0) && (TemplatesTree.GetNodeCount(false) > 0))
                match = Bentley.MicroStation.Templates.CustomizeDialog.FindNodeByPath(SelPath, TemplatesTree.Nodes);

            if (match == null)
                {
                if (TemplatesTree.GetNodeCount(false) > 0)
                    TemplatesTree.SelectNode(TemplatesTree.Nodes[0], false, false);
                return;
                }

            match.EnsureVisible ();
            if (match.GetNodeCount(false) > 0)
                match.Expand();

            TemplatesTree.SelectNode(match, false, false);
            }
        
        public void SelectNodeToEdit (Support.ECXDataTreeNode dataNode)
            {
            if ((null == dataNode) || (dataNode.ParentTree != Support.TemplateExtensionManager.ElementTemplateDataTree))
                return;
            TemplatesTree.SelectNodeInMultiSelectTreeView (dataNode);
            }

        public void RefreshPropertyGridData (Support.ECXDataTree dataTree)
            {
            if (dataTree == Support.TemplateExtensionManager.ElementTemplateDataTree)
                TemplatesTree.SyncyPropertyGridData ();
            }

        public void EnablePropertyGridInstanceChangeProcessing (Support.ECXDataTree dataTree, bool enable, Bentley.ECObjects.Instance.IECPropertyValue changedProperty)
            {
            if ((dataTree == Support.TemplateExtensionManager.ElementTemplateDataTree) && (null != TemplatesTree.PropertyGrid))
                {
                TemplatesTree.PropertyGrid.AllowRefreshes = enable;
                if (enable && (null != changedProperty))
                    {
            // issue the PropertyValueChanged event to force the property grid to update
            // any property displays with custom editors
                    Bentley.ECObjects.Instance.ECPropertyValueChangedEventArgs eventArgs = new Bentley.ECObjects.Instance.ECPropertyValueChangedEventArgs (changedProperty);
                    TemplatesTree.PropertyGrid.InstanceDataChanged (null, eventArgs);
                    }
                }
            }
        #endregion IECXDataTreeEditDialogs implementation

        public TemplatesDialog ()
            {
            InitializeComponent ();
            MaximizeBox = false;
            Text = TemplateManager.GetLocalizedString ("TITLE_DefineElementTemplates");
            TemplatePropertiesGroupBox.Text = TemplateManager.GetLocalizedString ("LABEL_Properties");
            TemplatesTree.Initialize (m_ToolBar);
            TemplatesTree.Load (false);
            m_MenuStrip.Load ();
            m_MenuStrip.LoadDgnLibMenuItems(true, false);

            Closing += new System.ComponentModel.CancelEventHandler (HandleDialogClosing);
            HandleDestroyed += new System.EventHandler (HandleDialogDestroyed);

            this.AttachAsTopLevelForm (TemplateManagerApp.TemplateManagerAddIn, true, "Customize-Templates");
            this.SetHelpInfo (Internal.MicroStation.Interop.MdlConfigVar.GetExpandedConfigVar ("_USTN_HELPNAMESPACE"),
                Internal.MicroStation.Interop.MdlConfigVar.GetExpandedConfigVar ("_USTN_HELPTAG_TEMPLATES"));
            Support.TemplateExtensionManager.ECXDataTreeEditDialogs.Add (this);
            }

        private void HandleDialogClosing (object sender, System.ComponentModel.CancelEventArgs e)
            {
            DialogClosing ();
            }

        private void HandleDialogDestroyed (object sender, System.EventArgs e)
            {
            TemplateManager.TemplatesDialog = null;
            }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
            {
            if( disposing )
                {
                if (components != null) 
                    {
                    components.Dispose();
                    }
                }
            base.Dispose (disposing);
            }

        private void InitializeComponent( )
            {
            this.m_MenuStrip = new Bentley.MicroStation.Templates.TemplatesDialogMenu ();
            this.m_MainPanel = new System.Windows.Forms.Panel ();
            this.m_SplitContainer = new System.Windows.Forms.SplitContainer ();
            this.TemplatePropertiesPanel = new System.Windows.Forms.Panel ();
            this.TemplatePropertiesGroupBox = new System.Windows.Forms.GroupBox ();
            this.TemplatesTree = new Bentley.MicroStation.Templates.ElementTemplateTree (this.TemplatePropertiesPanel);
            this.m_ToolBar = new Bentley.MicroStation.Templates.ElementTemplatesToolBar (TemplatesTree);

            TemplatePropertiesPanel.SuspendLayout ();
            TemplatePropertiesGroupBox.SuspendLayout ();
            m_MainPanel.SuspendLayout ();
            m_SplitContainer.SuspendLayout ();
            this.SuspendLayout();
            // 
            // m_ToolBar
            // 
            m_ToolBar.Location = new System.Drawing.Point (0, 0);
            m_ToolBar.Size = new System.Drawing.Size (215, 25);
            m_ToolBar.TabIndex = 0;
            // 
            // m_MenuStrip
            // 
            this.m_MenuStrip.BackColor = System.Drawing.SystemColors.MenuBar;
            this.m_MenuStrip.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.m_MenuStrip.Location = new System.Drawing.Point (0, 0);
            this.m_MenuStrip.Name = "m_MenuStrip";
            this.m_MenuStrip.Size = new System.Drawing.Size (807, 24);
            this.m_MenuStrip.TabIndex = 0;
            //
            // m_MainPanel
            //
            this.m_MainPanel.Controls.Add (this.m_SplitContainer);
            this.m_MainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_MainPanel.DockPadding.All = 3;
            this.m_MainPanel.Location = new System.Drawing.Point (0, 24);
            this.m_MainPanel.Name = "m_MainPanel";
            this.m_MainPanel.Size = new System.Drawing.Size (807, 554);
            this.m_MainPanel.TabIndex = 1;
            // 
            // m_SplitContainer
            // 
            this.m_SplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_SplitContainer.Location = new System.Drawing.Point (0, 24);
            this.m_SplitContainer.Name =  "m_SplitContainer";
            this.m_SplitContainer.Size = new System.Drawing.Size (807, 554);
            this.m_SplitContainer.SplitterDistance = 269;
            this.m_SplitContainer.TabIndex = 2;
            // 
            // TemplatePropertiesGroupBox
            // 
            this.TemplatePropertiesGroupBox.Controls.Add (this.TemplatePropertiesPanel);
            this.TemplatePropertiesGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TemplatePropertiesGroupBox.Location = new System.Drawing.Point (6, 6);
            this.TemplatePropertiesGroupBox.Name = "TemplatePropertiesGroupBox";
            this.TemplatePropertiesGroupBox.Size = new System.Drawing.Size (438, 443);
            this.TemplatePropertiesGroupBox.TabIndex = 0;
            this.TemplatePropertiesGroupBox.TabStop = false;
            //
            // TemplatePropertiesPanel
            //
            this.TemplatePropertiesPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TemplatePropertiesPanel.DockPadding.All = 6;
            this.TemplatePropertiesPanel.Location = new System.Drawing.Point (3, 16);
            this.TemplatePropertiesPanel.Name = "TemplatePropertiesPanel";
            this.TemplatePropertiesPanel.Size = new System.Drawing.Size (432, 424);
            this.TemplatePropertiesPanel.TabIndex = 0;
            // 
            // TemplatesTree
            // 
            this.TemplatesTree.Location = new System.Drawing.Point (6, 32);
            this.TemplatesTree.Size = new System.Drawing.Size (218, 380);
            this.TemplatesTree.TabIndex = 1;

            this.m_SplitContainer.Panel1.Controls.Add (this.TemplatesTree);
            this.m_SplitContainer.Panel1.Controls.Add (this.m_ToolBar);
            this.m_SplitContainer.Panel2.Controls.Add (this.TemplatePropertiesGroupBox);
            // 
            // TemplatesDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size (807, 578);
            this.Controls.Add (this.m_MainPanel);
            this.DockPadding.All = 3;
            this.Controls.Add (this.m_MenuStrip);
            this.MainMenuStrip = this.m_MenuStrip;
            this.Name = "TemplatesDialog";

            TemplatePropertiesPanel.ResumeLayout (false);
            TemplatePropertiesGroupBox.ResumeLayout (false);
            m_SplitContainer.ResumeLayout (false);
            m_MainPanel.ResumeLayout (false);
            m_MainPanel.PerformLayout ();
            this.ResumeLayout(false);
            this.PerformLayout ();
            }

        #endregion
        }
    }
