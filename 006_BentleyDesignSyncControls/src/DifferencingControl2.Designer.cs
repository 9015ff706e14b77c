using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem.Logging;
using Bentley.DesignSync.Interfaces;
using Bentley.EC.Persistence.Query;
using Bentley.Geometry;

namespace Bentley.DesignSync.Controls
    {
    /// <summary>
    /// The DifferencingControl is a cross applications control that allows to view/provide input to the different aspects of the Difference set.
    /// </summary>
    public partial class DifferencingControl2 : IDifferencingControlBase
        {
        #region Member Variables

        /// <summary>
        /// Static, so every instance shares this one logger.
        /// </summary>
        private static Bentley.Logging.ILogger s_logger = LoggerManager.CreateLogger("Bentley.DesignSync.Controls.DifferencingControl2");

        #endregion

        #region Public Utilities

        /// <summary>
        /// bool flag indicator whether overwritten properties (inherited from parent properties) of a relationship instance are
        /// displayed as property of that instance in the property grid.
        /// </summary>
        private bool DisplayRelationshipsAsProperties
            {
            // Queried from the host application on every read; nothing is cached here.
            get { return Utilities.GetDisplayRelationshipsAsProperties(m_hostApplication); }
            }

        protected override void Dispose(bool disposing)
            {
            // Managed components are released only on an explicit Dispose, not from the finalizer,
            // and components stays null when the designer added none.
            if (disposing && (components != null))
                {
                components.Dispose();
                }

            // Runs on both paths so the base control still releases its own resources.
            base.Dispose(disposing);
            }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Form control 2629 coupling")]
        private void InitializeComponent()
            {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Bentley.DesignSync.Controls.DifferencingControl2));
            this.UpdateButton = new System.Windows.Forms.Button();
            this.RejectButton = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.ObjectsRadGrid = new Telerik.WinControls.UI.RadGridView();
            this.AcceptedStateToolStrip2 = new System.Windows.Forms.ToolStrip();
            this.toolStripSelectAllButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripClearAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparatorAcceptState = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripAccept = new System.Windows.Forms.ToolStripButton();
            this.toolStripReject = new System.Windows.Forms.ToolStripButton();
            this.toolStripUndecide = new System.Windows.Forms.ToolStripButton();
            this.labelObjectCount = new System.Windows.Forms.ToolStripLabel();
            this.toolStripFilters = new System.Windows.Forms.ToolStrip();
            this.toolStripLabelObjects = new System.Windows.Forms.ToolStripLabel();
            this.SettingsToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparatorStatusChange = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonLoadEqual = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonLoadModified = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonLoadDeleted = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonLoadNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripHierarchy = new System.Windows.Forms.ToolStripButton();
            this.toolStripSearchRow = new System.Windows.Forms.ToolStripButton();
            this.toolStripGroupBy = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonBack = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonHome = new System.Windows.Forms.ToolStripButton();
            this.PluginTabControl = new System.Windows.Forms.TabControl();
            this.PreviewButton = new System.Windows.Forms.Button();
            this.DisplayModelButton = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.buttonsPanel = new System.Windows.Forms.Panel();
            this.StatusPanel = new System.Windows.Forms.Panel();
            this.StatusStrip = new System.Windows.Forms.StatusStrip();
            this.StatusLabelHostText = new System.Windows.Forms.ToolStripStatusLabel();
            this.StatusLabelModifiedCount = new System.Windows.Forms.ToolStripStatusLabel();
            this.StatusLabelAddedCount = new System.Windows.Forms.ToolStripStatusLabel();
            this.StatusLabelDeletedCount = new System.Windows.Forms.ToolStripStatusLabel();
            this.StatusLabelUnchangedCount = new System.Windows.Forms.ToolStripStatusLabel();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ObjectsRadGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ObjectsRadGrid.MasterTemplate)).BeginInit();
            this.AcceptedStateToolStrip2.SuspendLayout();
            this.toolStripFilters.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.StatusPanel.SuspendLayout();
            this.StatusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // UpdateButton
            // 
            resources.ApplyResources(this.UpdateButton, "AcceptedButton");
            this.UpdateButton.Name = "AcceptedButton";
            this.UpdateButton.UseVisualStyleBackColor = true;
            this.UpdateButton.Click += new System.EventHandler(this.AcceptedButton_Click);
            // 
            // RejectButton
            // 
            resources.ApplyResources(this.RejectButton, "RejectButton");
            this.RejectButton.Name = "RejectButton";
            this.RejectButton.UseVisualStyleBackColor = true;
            this.RejectButton.Click += new System.EventHandler(this.RejectButton_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.ObjectsRadGrid);
            this.splitContainer1.Panel1.Controls.Add(this.AcceptedStateToolStrip2);
            this.splitContainer1.Panel1.Controls.Add(this.toolStripFilters);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.PluginTabControl);
            // 
            // ObjectsRadGrid
            // 
            this.ObjectsRadGrid.BackColor = System.Drawing.SystemColors.ControlLightLight;
            resources.ApplyResources(this.ObjectsRadGrid, "ObjectsRadGrid");
            this.ObjectsRadGrid.Name = "ObjectsRadGrid";
            this.ObjectsRadGrid.RootElement.AccessibleDescription = resources.GetString("ObjectsRadGrid.RootElement.AccessibleDescription");
            this.ObjectsRadGrid.RootElement.AccessibleName = resources.GetString("ObjectsRadGrid.RootElement.AccessibleName");
            this.ObjectsRadGrid.RootElement.Alignment = ((System.Drawing.ContentAlignment)(resources.GetObject("ObjectsRadGrid.RootElement.Alignment")));
            this.ObjectsRadGrid.RootElement.AngleTransform = ((float)(resources.GetObject("ObjectsRadGrid.RootElement.AngleTransform")));
            this.ObjectsRadGrid.RootElement.ControlBounds = new System.Drawing.Rectangle(0, 27, 642, 231);
            this.ObjectsRadGrid.RootElement.FlipText = ((bool)(resources.GetObject("ObjectsRadGrid.RootElement.FlipText")));
            this.ObjectsRadGrid.RootElement.Margin = ((System.Windows.Forms.Padding)(resources.GetObject("ObjectsRadGrid.RootElement.Margin")));
            this.ObjectsRadGrid.RootElement.Text = resources.GetString("ObjectsRadGrid.RootElement.Text");
            this.ObjectsRadGrid.RootElement.TextOrientation = ((System.Windows.Forms.Orientation)(resources.GetObject("ObjectsRadGrid.RootElement.TextOrientation")));

            // 
            // AcceptedStateToolStrip2
            // 
            resources.ApplyResources(this.AcceptedStateToolStrip2, "AcceptedStateToolStrip2");
            this.AcceptedStateToolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.AcceptedStateToolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSelectAllButton,
            this.toolStripClearAll,
            this.toolStripSeparatorAcceptState,
            this.toolStripAccept,
            this.toolStripReject,
            this.toolStripUndecide,
            this.labelObjectCount});
            this.AcceptedStateToolStrip2.Name = "AcceptedStateToolStrip2";
            // 
            // toolStripSelectAllButton
            // 
            this.toolStripSelectAllButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripSelectAllButton, "toolStripSelectAllButton");
            this.toolStripSelectAllButton.Name = "toolStripSelectAllButton";
            this.toolStripSelectAllButton.Click += new System.EventHandler(this.toolStripSelectAllButton_Click);
            // 
            // toolStripClearAll
            // 
            this.toolStripClearAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripClearAll, "toolStripClearAll");
            this.toolStripClearAll.Name = "toolStripClearAll";
            this.toolStripClearAll.Click += new System.EventHandler(this.toolStripClearAll_Click);
            // 
            // toolStripSeparatorAcceptState
            // 
            this.toolStripSeparatorAcceptState.Name = "toolStripSeparatorAcceptState";
            resources.ApplyResources(this.toolStripSeparatorAcceptState, "toolStripSeparatorAcceptState");
            // 
            // toolStripAccept
            // 
            this.toolStripAccept.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripAccept, "toolStripAccept");
            this.toolStripAccept.Name = "toolStripAccept";
            this.toolStripAccept.Click += new System.EventHandler(this.toolStripAccept_Click);
            // 
            // toolStripReject
            // 
            this.toolStripReject.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripReject, "toolStripReject");
            this.toolStripReject.Name = "toolStripReject";
            this.toolStripReject.Click += new System.EventHandler(this.toolStripReject_Click);
            // 
            // toolStripUndecide
            // 
            this.toolStripUndecide.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripUndecide, "toolStripUndecide");
            this.toolStripUndecide.Name = "toolStripUndecide";
            this.toolStripUndecide.Click += new System.EventHandler(this.toolStripUndecide_Click);
            // 
            // labelObjectCount
            // 
            this.labelObjectCount.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.labelObjectCount.BackColor = System.Drawing.SystemColors.Control;
            this.labelObjectCount.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.labelObjectCount.Name = "labelObjectCount";
            resources.ApplyResources(this.labelObjectCount, "labelObjectCount");

            // 
            // toolStripFilters
            // 
            this.toolStripFilters.GripMargin = new System.Windows.Forms.Padding(0);
            this.toolStripFilters.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripFilters.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelObjects,
            this.SettingsToolStripButton,
            this.toolStripSeparatorStatusChange,
            this.toolStripButtonLoadEqual,
            this.toolStripButtonLoadModified,
            this.toolStripButtonLoadDeleted,
            this.toolStripButtonLoadNew,
            this.toolStripSeparator3,
            this.toolStripHierarchy,
            this.toolStripSearchRow,
            this.toolStripGroupBy,
            this.toolStripSeparator2,
            this.toolStripButtonBack,
            this.toolStripButtonHome});
            resources.ApplyResources(this.toolStripFilters, "toolStripFilters");
            this.toolStripFilters.Name = "toolStripFilters";
            // 
            // toolStripLabelObjects
            // 
            this.toolStripLabelObjects.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripLabelObjects, "toolStripLabelObjects");
            this.toolStripLabelObjects.Name = "toolStripLabelObjects";
            // 
            // SettingsToolStripButton
            // 
            this.SettingsToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.SettingsToolStripButton, "SettingsToolStripButton");
            this.SettingsToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.SettingsToolStripButton.Name = "SettingsToolStripButton";
            this.SettingsToolStripButton.Click += new System.EventHandler(this.SettingsToolStripButton_Click);
            // 
            // toolStripSeparatorStatusChange
            // 
            this.toolStripSeparatorStatusChange.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparatorStatusChange.Name = "toolStripSeparatorStatusChange";
            resources.ApplyResources(this.toolStripSeparatorStatusChange, "toolStripSeparatorStatusChange");
            // 
            // toolStripButtonLoadEqual
            // 
            this.toolStripButtonLoadEqual.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.toolStripButtonLoadEqual, "toolStripButtonLoadEqual");
            this.toolStripButtonLoadEqual.CheckOnClick = true;
            this.toolStripButtonLoadEqual.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonLoadEqual.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.toolStripButtonLoadEqual.Name = "toolStripButtonLoadEqual";
            this.toolStripButtonLoadEqual.Padding = new System.Windows.Forms.Padding(2);
            this.toolStripButtonLoadEqual.Click += new System.EventHandler(this.toolStripButtonLoadEqual_Click);
            
            // 
            // toolStripButtonLoadModified
            // 
            this.toolStripButtonLoadModified.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.toolStripButtonLoadModified, "toolStripButtonLoadModified");
            this.toolStripButtonLoadModified.Checked = true;
            this.toolStripButtonLoadModified.CheckOnClick = true;
            this.toolStripButtonLoadModified.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripButtonLoadModified.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonLoadModified.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.toolStripButtonLoadModified.Name = "toolStripButtonLoadModified";
            this.toolStripButtonLoadModified.Padding = new System.Windows.Forms.Padding(2);
            this.toolStripButtonLoadModified.Click += new System.EventHandler(this.toolStripButtonLoadModified_Click);
            // 
            // toolStripButtonLoadDeleted
            // 
            this.toolStripButtonLoadDeleted.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.toolStripButtonLoadDeleted, "toolStripButtonLoadDeleted");
            this.toolStripButtonLoadDeleted.Checked = true;
            this.toolStripButtonLoadDeleted.CheckOnClick = true;
            this.toolStripButtonLoadDeleted.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripButtonLoadDeleted.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonLoadDeleted.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.toolStripButtonLoadDeleted.Name = "toolStripButtonLoadDeleted";
            this.toolStripButtonLoadDeleted.Padding = new System.Windows.Forms.Padding(2);
            this.toolStripButtonLoadDeleted.Click += new System.EventHandler(this.toolStripButtonLoadDeleted_Click);
           
            // 
            // toolStripButtonLoadNew
            // 
            this.toolStripButtonLoadNew.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.toolStripButtonLoadNew, "toolStripButtonLoadNew");
            this.toolStripButtonLoadNew.Checked = true;
            this.toolStripButtonLoadNew.CheckOnClick = true;
            this.toolStripButtonLoadNew.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripButtonLoadNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonLoadNew.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.toolStripButtonLoadNew.Name = "toolStripButtonLoadNew";
            this.toolStripButtonLoadNew.Padding = new System.Windows.Forms.Padding(2);
            this.toolStripButtonLoadNew.Click += new System.EventHandler(this.toolStripButtonLoadNew_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // toolStripHierarchy
            // 
            this.toolStripHierarchy.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripHierarchy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripHierarchy, "toolStripHierarchy");
            this.toolStripHierarchy.Name = "toolStripHierarchy";
            this.toolStripHierarchy.Click += new System.EventHandler(this.toolStripHierarchy_Click);
            // 
            // toolStripSearchRow
            // 
            this.toolStripSearchRow.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSearchRow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripSearchRow, "toolStripSearchRow");
            this.toolStripSearchRow.Name = "toolStripSearchRow";
            this.toolStripSearchRow.Click += new System.EventHandler(this.toolStripSearchRow_Click);
            // 
            // toolStripGroupBy
            // 
            this.toolStripGroupBy.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripGroupBy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripGroupBy, "toolStripGroupBy");
            this.toolStripGroupBy.Name = "toolStripGroupBy";
            this.toolStripGroupBy.Click += new System.EventHandler(this.toolStripGroupBy_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripButtonBack
            // 
            this.toolStripButtonBack.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonBack.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonBack, "toolStripButtonBack");
            this.toolStripButtonBack.Name = "toolStripButtonBack";
            this.toolStripButtonBack.Click += new System.EventHandler(this.toolStripButtonBack_Click);
            // 
            // toolStripButtonHome
            // 
            this.toolStripButtonHome.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonHome.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonHome, "toolStripButtonHome");
            this.toolStripButtonHome.Name = "toolStripButtonHome";
            this.toolStripButtonHome.Click += new System.EventHandler(this.toolStripButtonHome_Click);
            // 
            // PluginTabControl
            // 
            resources.ApplyResources(this.PluginTabControl, "PluginTabControl");
            this.PluginTabControl.Name = "PluginTabControl";
            this.PluginTabControl.SelectedIndex = 0;
            // 
            // PreviewButton
            // 
            resources.ApplyResources(this.PreviewButton, "PreviewButton");
            this.PreviewButton.Name = "PreviewButton";
            this.PreviewButton.UseVisualStyleBackColor = true;
            this.PreviewButton.Click += new System.EventHandler(this.PreviewButton_Click);
            // 
            // DisplayModelButton
            // 
            resources.ApplyResources(this.DisplayModelButton, "btnDisplayModel");
            this.DisplayModelButton.Name = "btnDisplayModel";
            this.DisplayModelButton.UseVisualStyleBackColor = true;
            this.DisplayModelButton.Click += new System.EventHandler(this.btnDisplayModel_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.splitContainer1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttonsPanel, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Controls.Add(this.StatusPanel);
            this.buttonsPanel.Controls.Add(this.PreviewButton);
            this.buttonsPanel.Controls.Add(this.UpdateButton);
            this.buttonsPanel.Controls.Add(this.RejectButton);
            this.buttonsPanel.Controls.Add(this.DisplayModelButton);
            resources.ApplyResources(this.buttonsPanel, "buttonsPanel");
            this.buttonsPanel.Name = "buttonsPanel";
            // 
            // StatusPanel
            // 
            resources.ApplyResources(this.StatusPanel, "StatusPanel");
            this.StatusPanel.Controls.Add(this.StatusStrip);
            this.StatusPanel.Name = "StatusPanel";
            // 
            // StatusStrip
            // 
            resources.ApplyResources(this.StatusStrip, "StatusStrip");
            this.StatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StatusLabelHostText,
            this.StatusLabelModifiedCount,
            this.StatusLabelAddedCount,
            this.StatusLabelDeletedCount,
            this.StatusLabelUnchangedCount});
            this.StatusStrip.Name = "StatusStrip";
            this.StatusStrip.SizingGrip = false;
            // 
            // StatusLabelHostText
            // 
            this.StatusLabelHostText.Name = "StatusLabelHostText";
            resources.ApplyResources(this.StatusLabelHostText, "StatusLabelHostText");
            // 
            // StatusLabelModifiedCount
            // 
            this.StatusLabelModifiedCount.Name = "StatusLabelModifiedCount";
            resources.ApplyResources(this.StatusLabelModifiedCount, "StatusLabelModifiedCount");
            // 
            // StatusLabelAddedCount
            // 
            this.StatusLabelAddedCount.Name = "StatusLabelAddedCount";
            resources.ApplyResources(this.StatusLabelAddedCount, "StatusLabelAddedCount");
            // 
            // StatusLabelDeletedCount
            // 
            this.StatusLabelDeletedCount.Name = "StatusLabelDeletedCount";
            resources.ApplyResources(this.StatusLabelDeletedCount, "StatusLabelDeletedCount");
            // 
            // StatusLabelUnchangedCount
            // 
            this.StatusLabelUnchangedCount.Name = "StatusLabelUnchangedCount";
            resources.ApplyResources(this.StatusLabelUnchangedCount, "StatusLabelUnchangedCount");
            //
            // DifferencingControl2
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "DifferencingControl2";
            this.Load += new System.EventHandler(this.DifferencingControl_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ObjectsRadGrid.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ObjectsRadGrid)).EndInit();
            this.AcceptedStateToolStrip2.ResumeLayout(false);
            this.AcceptedStateToolStrip2.PerformLayout();
            this.toolStripFilters.ResumeLayout(false);
            this.toolStripFilters.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.buttonsPanel.ResumeLayout(false);
            this.StatusPanel.ResumeLayout(false);
            this.StatusPanel.PerformLayout();
            this.StatusStrip.ResumeLayout(false);
            this.StatusStrip.PerformLayout();
            this.ResumeLayout(false);

            }

        #endregion


        #region Enums

        /// <summary>
        /// The acceptance states we want to show in the status bar (can't show 'n/a')
        /// </summary>
        private enum AcceptStateDisplay
            {
            /// <summary>
            /// Numbering starts at 1, so a zero value, which is also the enum's default, matches
            /// none of the named states.
            /// </summary>
            Undecided = 1,
            Accepted = 2,
            Rejected = 3,
            AlwaysRejected = 4
            };
        #endregion
        }
    }
