using System;
using System.Windows.Forms;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// <see cref="SelectionControl"/> control definition, layout
    /// properties and event handlers.
    /// </summary>
    public partial class SelectionControl
        {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DetailsListBox m_listBox;
        private IECClassComboBox m_comboBox;
        private Panel m_panel;
        private Label m_label;
        private ToolStrip m_toolStrip;
        private ToolStripButton m_toolStripButtonPolymorphic;
        private ToolStripButton m_toolStripButtonProperties;
        private ToolStripButton m_toolStripButtonSortOrder;
        private ToolStripButton m_toolStripButtonCollapse;
        private ToolTip m_toolTip;
        private TableLayoutPanel m_tableLayoutPanel;

        private void InitializeComponent ()
            {
            this.components = new System.ComponentModel.Container ();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (SelectionControl));
            this.m_panel = new System.Windows.Forms.Panel ();
            this.m_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel ();
            this.m_label = new System.Windows.Forms.Label ();
            this.m_comboBox = new IECClassComboBox ();
            this.m_toolStrip = new System.Windows.Forms.ToolStrip ();
            this.m_toolStripButtonPolymorphic = new System.Windows.Forms.ToolStripButton ();
            this.m_toolStripButtonProperties = new System.Windows.Forms.ToolStripButton ();
            this.m_toolStripButtonSortOrder = new System.Windows.Forms.ToolStripButton ();
            this.m_toolStripButtonCollapse = new System.Windows.Forms.ToolStripButton ();
            this.m_listBox = new DetailsListBox ();
            this.m_toolTip = new System.Windows.Forms.ToolTip (this.components);
            this.m_panel.SuspendLayout ();
            this.m_tableLayoutPanel.SuspendLayout ();
            this.m_toolStrip.SuspendLayout ();
            this.SuspendLayout ();
            // 
            // m_panel
            // 
            this.m_panel.BackColor = System.Drawing.SystemColors.Control;
            this.m_panel.Controls.Add (this.m_tableLayoutPanel);
            resources.ApplyResources (this.m_panel, "m_panel");
            this.m_panel.Name = "m_panel";
            // 
            // m_tableLayoutPanel
            // 
            resources.ApplyResources (this.m_tableLayoutPanel, "m_tableLayoutPanel");
            this.m_tableLayoutPanel.Controls.Add (this.m_label, 0, 0);
            this.m_tableLayoutPanel.Controls.Add (this.m_comboBox, 1, 0);
            this.m_tableLayoutPanel.Controls.Add (this.m_toolStrip, 2, 0);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            // 
            // m_label
            // 
            resources.ApplyResources (this.m_label, "m_label");
            this.m_label.Name = "m_label";
            // 
            // m_comboBox
            // 
            resources.ApplyResources (this.m_comboBox, "m_comboBox");
            this.m_comboBox.CurrentItem = null;
            this.m_comboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_comboBox.FormattingEnabled = true;
            this.m_comboBox.Name = "m_comboBox";
            this.m_comboBox.PromptText = Bentley.EC.Controls.LocalizedStrings.SelectionControl_EnterItemTypeName;
            this.m_comboBox.SelectedClass = null;
            this.m_comboBox.ShowToolTip = true;
            this.m_comboBox.MouseClick += new System.Windows.Forms.MouseEventHandler (this.ComboBox_MouseClick);
            this.m_comboBox.SelectionChangeCommitted += new System.EventHandler (this.comboBox_SelectionChangeCommitted);
            this.m_comboBox.SelectedIndexChanged += new System.EventHandler (this.comboBox_SelectedIndexChanged);
            this.m_comboBox.MouseEnter += new System.EventHandler (this.ComboBox_MouseEnter);
            this.m_comboBox.MouseLeave += new System.EventHandler (this.ComboBox_MouseLeave);
            this.m_comboBox.KeyDown += new System.Windows.Forms.KeyEventHandler (this.comboBox_KeyDown);
            this.m_comboBox.TextUpdate += new System.EventHandler (this.comboBox_TextUpdate);
            this.m_comboBox.ImageDisplaying += new IECClassComboBox.ImageDisplayingEventArgsHandler (this.m_comboBox_ImageDisplaying);
            // 
            // m_toolStrip
            // 
            resources.ApplyResources (this.m_toolStrip, "m_toolStrip");
            this.m_toolStrip.BackColor = System.Drawing.Color.Transparent;
            this.m_toolStrip.CanOverflow = false;
            this.m_toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_toolStrip.Items.AddRange (new System.Windows.Forms.ToolStripItem[] {
            this.m_toolStripButtonPolymorphic,
            this.m_toolStripButtonProperties,
            this.m_toolStripButtonSortOrder,
            this.m_toolStripButtonCollapse});
            this.m_toolStrip.Name = "m_toolStrip";
            // 
            // m_toolStripButtonPolymorphic
            // 
            this.m_toolStripButtonPolymorphic.CheckOnClick = true;
            this.m_toolStripButtonPolymorphic.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources (this.m_toolStripButtonPolymorphic, "m_toolStripButtonPolymorphic");
            this.m_toolStripButtonPolymorphic.Name = "m_toolStripButtonPolymorphic";
            this.m_toolStripButtonPolymorphic.Click += new System.EventHandler (this.polymorphic_Click);
            // 
            // m_toolStripButtonProperties
            // 
            this.m_toolStripButtonProperties.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources (this.m_toolStripButtonProperties, "m_toolStripButtonProperties");
            this.m_toolStripButtonProperties.Name = "m_toolStripButtonProperties";
            this.m_toolStripButtonProperties.Click += new System.EventHandler (this.properties_Click);
            // 
            // m_toolStripButtonSortOrder
            // 
            this.m_toolStripButtonSortOrder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources (this.m_toolStripButtonSortOrder, "m_toolStripButtonSortOrder");
            this.m_toolStripButtonSortOrder.Name = "m_toolStripButtonSortOrder";
            this.m_toolStripButtonSortOrder.Click += new System.EventHandler (this.sortOrder_Click);
            // 
            // m_toolStripButtonCollapse
            // 
            this.m_toolStripButtonCollapse.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources (this.m_toolStripButtonCollapse, "m_toolStripButtonCollapse");
            this.m_toolStripButtonCollapse.Name = "m_toolStripButtonCollapse";
            this.m_toolStripButtonCollapse.Click += new System.EventHandler (this.collapse_Click);
            // 
            // m_listBox
            // 
            this.m_listBox.BackColor = System.Drawing.SystemColors.Window;
            this.m_listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_listBox.DetailsColor = System.Drawing.Color.FromArgb (((int)(((byte)(77)))), ((int)(((byte)(93)))), ((int)(((byte)(131)))));
            this.m_listBox.DetailsFont = new System.Drawing.Font (Bentley.UI.Controls.WinForms.ControlDefaults.Font.FontFamily, 8F);
            resources.ApplyResources (this.m_listBox, "m_listBox");
            this.m_listBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_listBox.FormattingEnabled = true;
            this.m_listBox.HoverSelection = false;
            this.m_listBox.Name = "m_listBox";
            this.m_listBox.ShowDetails = false;
            this.m_listBox.TitleColor = System.Drawing.Color.FromArgb (((int)(((byte)(35)))), ((int)(((byte)(45)))), ((int)(((byte)(80)))));
            this.m_listBox.TitleFont = new System.Drawing.Font (Bentley.UI.Controls.WinForms.ControlDefaults.Font.FontFamily, 8F);
            this.m_listBox.ToolTipAlwaysShown = true;
            this.m_listBox.ToolTipEnabled = true;
            this.m_listBox.SelectedIndexChanged += new System.EventHandler (this.listBox_SelectedIndexChanged);
            this.m_listBox.DoubleClick += new System.EventHandler (this.listBox_Click);
            this.m_listBox.MouseDown += new System.Windows.Forms.MouseEventHandler (this.listBox_MouseDown);
            this.m_listBox.KeyDown += new System.Windows.Forms.KeyEventHandler (this.listBox_KeyDown);
            this.m_listBox.ItemDisplaying += new DetailsListBox.ItemDisplayingEventHandler (this.m_listBox_ItemDisplaying);
            // 
            // m_toolTip
            // 
            this.m_toolTip.ShowAlways = true;
            this.m_toolTip.ToolTipTitle = "\"Enter an item name or select from the list\"";
            // 
            // SelectionControl
            // 
            resources.ApplyResources (this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.VisibleChanged += new System.EventHandler (this.SelectionControl_VisibleChanged);
            this.Controls.Add (this.m_listBox);
            this.Controls.Add (this.m_panel);
            this.Name = "SelectionControl";
            this.m_panel.ResumeLayout (false);
            this.m_tableLayoutPanel.ResumeLayout (false);
            this.m_tableLayoutPanel.PerformLayout ();
            this.m_toolStrip.ResumeLayout (false);
            this.m_toolStrip.PerformLayout ();
            this.ResumeLayout (false);

            }

        }
    }
