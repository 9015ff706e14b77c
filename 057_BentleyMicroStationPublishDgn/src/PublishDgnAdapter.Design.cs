/*
 * Builds the dialog's fields, constructor, disposal and designer layout. The constructor stores
 * the settings manager before InitializeComponent, because the child controls are created with it
 * and the transform panel is included only when transformations are available. After layout it
 * collapses an expanded transform panel, using the same content-height-plus-10 rule as the expand
 * and collapse handler. Disposal closes the repository connection and session.
 */
using System.Collections.Generic;

using Bentley.MicroStation.WinForms.Controls;
using Bentley.UI.Controls.WinForms;
using Bentley.UI.Controls.WinForms.GroupPanel;

namespace Bentley.MicroStation.PublishDgn
{
    partial class MainPublishDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Built in the constructor before InitializeComponent, because the designer code registers
        /// toolbar help text on it.
        /// </summary>
        private HelpTextController                          m_helpTextController;
        private SettingsManager                             m_settingsManager = null;
        /// <summary>
        /// Tracks only the panels added at run time through AddGroupPanel; the three designer
        /// panels are not in it.
        /// </summary>
        private List<GroupPanel>                            m_dynamicGroupPanels = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    if (null != components)
                        components.Dispose();

                    // The repository connection and session are closed on every disposing path,
                    // whatever the dialog result was.
                    TransformUtility.CloseRepositoryConnectionAndSession();
                }
                finally
                {
                    // Running in finally means base disposal still happens if the close call above
                    // throws.
                    base.Dispose(true);
                }
            }
            else
                base.Dispose(false);
        }

        /// <summary>
        /// Constructs new dialog.
        /// </summary>
        /// <param name="settingsManager">Settings Manager object</param>
        public MainPublishDialog(SettingsManager settingsManager)
        {
            // Must be set before InitializeComponent, which reads it to build the child controls
            // and to decide on the transform panel.
            m_settingsManager = settingsManager;
            m_helpTextController = new HelpTextController();
            m_dynamicGroupPanels = new List<GroupPanel>();
            InitializeComponent();
        
            // The help namespace comes from the expanded configuration variable, with a fixed
            // topic for this dialog.
            SetHelpInfo(Bentley.Internal.MicroStation.Interop.MdlConfigVar.GetExpandedConfigVar("_USTN_HELPNAMESPACE"), "PublishIModel");

            // Set up the initial appearance of the dialog
            if (!m_settingsManager.TransformationsAvailable)
                return;
            // Nothing is done when there is no transform panel or it is already collapsed, so the
            // delta below is never subtracted twice.
            if (GroupDisplayState.Expanded != groupPanelTransformSettings.DisplayState)
                return;

            // Arbitrary extra padding so there isn't anything directly abutting the dialog border
            int heightDelta = groupPanelTransformSettings.ContentPanel.Controls[0].Size.Height + 10;

            // Collapse the transform group panel and resize the dialog appropriately
            groupPanelTransformSettings.DisplayState = GroupDisplayState.Collapsed;
            // The layout is shrunk directly with the collapse delta, in case the panel does not
            // raise its state-change event for this assignment.
            ResizeAfterGroupPanelChange(GroupDisplayState.Collapsed, heightDelta);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainPublishDialog));
            this.m_standardGroupPanelRenderer = new Bentley.UI.Controls.WinForms.GroupPanel.StandardGroupPanelRenderer();
            this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.clearAllToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.openToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.saveToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.saveAsToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripMain = new Bentley.UI.Controls.WinForms.ToolBoxToolStrip();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnPublish = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.mainDialogToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.groupPanelContainer = new GroupPanelContainer();
            this.groupPanelPackageSettings = new GroupPanel();
            this.groupPanelPublishSettings = new GroupPanel();
            this.groupPanelTransformSettings = new GroupPanel();
            this.CancelButton = this.btnCancel;
            // Member objects need to be created here because they are used in InitializeComponent
            this.publishControl = new PublishSettingsControl(m_settingsManager);
            this.transformControl = new Bentley.MicroStation.PublishDgn.TransformSettingsControl(m_settingsManager);
            this.packageControl = new Bentley.MicroStation.PublishDgn.PackageSettingsControl(m_settingsManager);
            // 
            // toolStripMain
            // 
            this.toolStripMain.SuspendLayout();
            this.groupPanelContainer.SuspendLayout();
            this.SuspendLayout();

            // Wire up event handlers for any custom events.
            this.packageControl.ValidPackageSettings += new ValidPackageSettingsEventHandler(packageControl_ValidPackageSettings);
            this.publishControl.ValidPublishSettings += packageControl_ValidPublishSettings;

            // 
            // toolStripSeparator
            // 
            this.toolStripSeparator.Name = "toolStripSeparator";
            resources.ApplyResources(this.toolStripSeparator, "toolStripSeparator");
            // 
            // clearAllToolStripButton
            // 
            this.clearAllToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.clearAllToolStripButton.Image = MSWinFormUtilities.GetMSIconFromNameAsBitmap("Delete", new System.Drawing.Size(24, 24));
            resources.ApplyResources(this.clearAllToolStripButton, "clearAllToolStripButton");
            this.clearAllToolStripButton.Name = "clearAllToolStripButton";
            this.clearAllToolStripButton.Click += new System.EventHandler(this.clearAllToolStripButton_Click);
            this.m_helpTextController.SetHelpTextForControl(this.clearAllToolStripButton, resources.GetString("clearAllToolStripButton_StatusText"));
            // 
            // openToolStripButton
            // 
            this.openToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.openToolStripButton.Image = MSWinFormUtilities.GetMSIconFromNameAsBitmap("Open", new System.Drawing.Size(24, 24));
            resources.ApplyResources(this.openToolStripButton, "openToolStripButton");
            this.openToolStripButton.Name = "openToolStripButton";
            this.openToolStripButton.Click += new System.EventHandler(this.openToolStripButton_Click);
            this.m_helpTextController.SetHelpTextForControl(this.openToolStripButton, resources.GetString("openToolStripButton_StatusText"));
            // 
            // saveToolStripButton
            // 
            this.saveToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.saveToolStripButton.Image = MSWinFormUtilities.GetMSIconFromNameAsBitmap("Save", new System.Drawing.Size(24, 24));
            resources.ApplyResources(this.saveToolStripButton, "saveToolStripButton");
            this.saveToolStripButton.Name = "saveToolStripButton";
            this.saveToolStripButton.Click += new System.EventHandler(this.saveToolStripButton_Click);
            this.m_helpTextController.SetHelpTextForControl(this.saveToolStripButton, resources.GetString("saveToolStripButton_StatusText"));
            // 
            // saveAsToolStripButton
            // 
            this.saveAsToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.saveAsToolStripButton.Image = MSWinFormUtilities.GetMSIconFromNameAsBitmap("SaveAs", new System.Drawing.Size(24, 24));
            resources.ApplyResources(this.saveAsToolStripButton, "saveAsToolStripButton");
            this.saveAsToolStripButton.Name = "saveAsToolStripButton";
            this.saveAsToolStripButton.Click += new System.EventHandler(this.saveAsToolStripButton_Click);
            this.m_helpTextController.SetHelpTextForControl(this.saveAsToolStripButton, resources.GetString("saveAsToolStripButton_StatusText"));
            // 
            // toolStripMain
            // 
            this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { toolStripSeparator, openToolStripButton, saveToolStripButton, saveAsToolStripButton, clearAllToolStripButton, toolStripSeparator1});
            this.toolStripMain.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolStripMain.ImageScalingSize = new System.Drawing.Size(Bentley.Internal.MicroStation.Session.Instance.PreferredIconWidth, Bentley.Internal.MicroStation.Session.Instance.PreferredIconHeight);
            this.toolStripMain.AllowMerge = true;
            this.toolStripMain.Name = "toolStripMain";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // btnPublish
            // 
            this.btnPublish.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnPublish.Image = MicroStation.WinForms.Controls.MSWinFormUtilities.GetMSIconFromNameAsBitmap("PublishProtectedFile", new System.Drawing.Size(16, 16));
            resources.ApplyResources(this.btnPublish, "btnPublish");
            this.btnPublish.Name = "btnPublish";
            this.btnPublish.UseVisualStyleBackColor = true;
            this.btnPublish.Click += new System.EventHandler(this.btnPublish_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // groupPanelContainer
            //            
            this.groupPanelContainer.AllowDrop = true;
            this.groupPanelContainer.AllowGroupHeaderContextMenuManagement = false;
            this.groupPanelContainer.AllowGroupPanelReordering = false;
            this.groupPanelContainer.AllowGroupPanelShowHide = false;
            this.groupPanelContainer.AllowMultipleOpenGroups = true;
            this.groupPanelContainer.AutoOpenOptions = Bentley.UI.Controls.WinForms.GroupPanel.GroupAutoOpenOptions.Off;
            this.groupPanelContainer.Controls.Add(this.groupPanelPackageSettings);
            this.groupPanelContainer.Controls.Add(this.groupPanelPublishSettings);
            if (m_settingsManager.TransformationsAvailable)
                this.groupPanelContainer.Controls.Add(this.groupPanelTransformSettings);
            this.groupPanelContainer.InterGroupPadding = 4;
            this.groupPanelContainer.LayoutPreset = Bentley.UI.Controls.WinForms.GroupPanel.GroupLayoutPreset.SingleColumn;
            resources.ApplyResources(this.groupPanelContainer, "groupPanelContainer");
            this.groupPanelContainer.MinimumColumnWidthOverride = null;
            this.groupPanelContainer.MinimumSize = new System.Drawing.Size(200, 0);
            this.groupPanelContainer.Name = "groupPanelContainer";
            this.groupPanelContainer.PersistentSettingsKey = null;
            // 
            // groupPanelTransformSettings            
            //            
            if (m_settingsManager.TransformationsAvailable)
            {
                this.groupPanelTransformSettings.AutoOpenOptions = Bentley.UI.Controls.WinForms.GroupPanel.GroupAutoOpenOptions.Off;
                this.groupPanelTransformSettings.DisplayState = Bentley.UI.Controls.WinForms.GroupPanel.GroupDisplayState.Expanded;
                this.groupPanelTransformSettings.Icon = null;
                resources.ApplyResources(this.groupPanelTransformSettings, "groupPanelTransformSettings");
                this.groupPanelTransformSettings.MinimumSize = new System.Drawing.Size(52, 39);
                this.groupPanelTransformSettings.Name = "groupPanelTransformSettings";
                this.groupPanelTransformSettings.PersistentSettingsKey = "Transform Settings";
                this.groupPanelTransformSettings.Renderer = m_standardGroupPanelRenderer;               
                this.groupPanelTransformSettings.ContentPanel.Controls.Add(this.transformControl);
                this.groupPanelTransformSettings.GroupDisplayStateChanged += new GroupDisplayStateChangedDelegate(groupPanel_DisplayStateChanged);
            }
            // 
            // groupPanelPublishSettings            
            //            
            this.groupPanelPublishSettings.AutoOpenOptions = Bentley.UI.Controls.WinForms.GroupPanel.GroupAutoOpenOptions.Off;
            this.groupPanelPublishSettings.DisplayState = Bentley.UI.Controls.WinForms.GroupPanel.GroupDisplayState.Expanded;
            this.groupPanelPublishSettings.Icon = null;
            resources.ApplyResources(this.groupPanelPublishSettings, "groupPanelPublishSettings");
            this.groupPanelPublishSettings.MinimumSize = new System.Drawing.Size(52, 39);
            this.groupPanelPublishSettings.Name = "groupPanelPublishSettings";
            this.groupPanelPublishSettings.PersistentSettingsKey = "Publish Settings";
            this.groupPanelPublishSettings.Renderer = m_standardGroupPanelRenderer;            
            this.groupPanelPublishSettings.ContentPanel.Controls.Add(this.publishControl);
            this.groupPanelPublishSettings.GroupDisplayStateChanged += new GroupDisplayStateChangedDelegate(groupPanel_DisplayStateChanged);
            //
            // groupPanelPackageSettings            
            //            
            this.groupPanelPackageSettings.AutoOpenOptions = Bentley.UI.Controls.WinForms.GroupPanel.GroupAutoOpenOptions.Off;
            this.groupPanelPackageSettings.DisplayState = Bentley.UI.Controls.WinForms.GroupPanel.GroupDisplayState.Expanded;
            this.groupPanelPackageSettings.Icon = null;
            resources.ApplyResources(this.groupPanelPackageSettings, "groupPanelPackageSettings");
            this.groupPanelPackageSettings.MinimumSize = new System.Drawing.Size(52, 39);
            this.groupPanelPackageSettings.Name = "groupPanelPackageSettings";
            this.groupPanelPackageSettings.PersistentSettingsKey = "Package Settings";
            this.groupPanelPackageSettings.Renderer = m_standardGroupPanelRenderer;                
            this.groupPanelPackageSettings.ContentPanel.Controls.Add(this.packageControl);
            this.groupPanelPackageSettings.GroupDisplayStateChanged += new GroupDisplayStateChangedDelegate(groupPanel_DisplayStateChanged);

            // 
            // MainPublishDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.groupPanelContainer);
            this.Controls.Add(this.btnPublish);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.toolStripMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ControlBox = false;
            this.Name = "MainPublishDialog";
            this.ShowInTaskbar = false;
            int heightFormula = 0;
            if (m_settingsManager.TransformationsAvailable)
                heightFormula = groupPanelTransformSettings.Header.Size.Height + groupPanelPublishSettings.Header.Size.Height + groupPanelPackageSettings.Header.Size.Height + 40;
            else
                heightFormula = groupPanelPublishSettings.Header.Size.Height + groupPanelPackageSettings.Header.Size.Height + 30;                
            if (m_settingsManager.TransformationsAvailable && groupPanelTransformSettings.DisplayState == GroupDisplayState.Expanded)
                heightFormula += this.transformControl.Size.Height;
            if (groupPanelPackageSettings.DisplayState == GroupDisplayState.Expanded)
                heightFormula += this.packageControl.Size.Height;
            if (groupPanelPublishSettings.DisplayState == GroupDisplayState.Expanded)
                heightFormula += this.publishControl.Size.Height;

            heightFormula = (int)((heightFormula / base.AutoScaleFactor.Height) + 1);    
              
            int panelWidth = this.groupPanelContainer.Size.Width;
            if (panelWidth < this.packageControl.Size.Width)
                panelWidth = this.packageControl.Size.Width;

            this.groupPanelContainer.Size = new System.Drawing.Size(panelWidth, heightFormula);            

            this.ClientSize = new System.Drawing.Size(this.groupPanelContainer.Location.X * 2 + this.groupPanelContainer.Size.Width, this.groupPanelContainer.Size.Height + 80);
            this.btnCancel.Location = new System.Drawing.Point(this.ClientSize.Width - this.groupPanelContainer.Location.X - this.btnCancel.Width, this.ClientSize.Height - this.groupPanelContainer.Location.X - this.btnCancel.Height);
            this.btnPublish.Location = new System.Drawing.Point(this.btnCancel.Location.X - this.groupPanelContainer.Location.X - this.btnPublish.Width, this.btnCancel.Location.Y);
            this.Load += new System.EventHandler(this.MainPublishDialog_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainPublishDialog_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainPublishDialog_FormClosing);
            this.toolStripMain.ResumeLayout(false);
            this.toolStripMain.PerformLayout();            
            this.groupPanelContainer.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// One renderer instance is shared by the designer panels and by every panel AddGroupPanel
        /// creates.
        /// </summary>
        private StandardGroupPanelRenderer     m_standardGroupPanelRenderer;
        private System.Windows.Forms.ToolTip mainDialogToolTip;
        private GroupPanelContainer groupPanelContainer;
        private GroupPanel groupPanelTransformSettings;
        private GroupPanel groupPanelPublishSettings;
        private GroupPanel groupPanelPackageSettings;
        /// <summary>
        /// Created and placed in a panel only when transformations are available; the settings
        /// manager setter still assigns to it in every case.
        /// </summary>
        private TransformSettingsControl transformControl;
        private PublishSettingsControl publishControl;
        private PackageSettingsControl packageControl;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator;
        private System.Windows.Forms.ToolStripButton clearAllToolStripButton;
        private System.Windows.Forms.ToolStripButton openToolStripButton;
        private System.Windows.Forms.ToolStripButton saveToolStripButton;
        private System.Windows.Forms.ToolStripButton saveAsToolStripButton;
        private ToolBoxToolStrip toolStripMain;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnPublish;
    }
}
