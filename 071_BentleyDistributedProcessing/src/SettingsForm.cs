/*
 * Dialog for choosing a group and how a workspace is chosen. The constructor fills the group list
 * with the localized all-groups entry followed by Groups.AvailableGroups, and selects the first
 * entry. It shows the given workspace root in a read-only box and loads three localized workspace
 * modes. Changing the mode switches which workspace controls are visible. The Group, WorkspaceMode
 * and Workspace properties let the caller preset and read the choices. The Group and WorkspaceMode
 * setters ignore values that are absent or out of range, so they only work after construction has
 * filled the lists.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Bentley.DistributedProcessing.Localization;
using Bentley.DistributedProcessing;

namespace Bentley.DistributedProcessing
    {
    public class SettingsForm : System.Windows.Forms.Form
        {
        /// <summary>
        /// Container disposed in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label m_groupLabel;
        private System.Windows.Forms.Label m_workspaceModeLabel;
        private System.Windows.Forms.Label m_workspaceLabel;
        private System.Windows.Forms.Button m_okButton;
        private System.Windows.Forms.ComboBox m_groupComboBox;
        private System.Windows.Forms.ComboBox m_workspaceModeComboBox;
        /// <summary>
        /// Read-only display of the workspace root passed to the constructor; visible only in mode
        /// 0.
        /// </summary>
        private System.Windows.Forms.TextBox m_workspaceTextBox;
        private System.Windows.Forms.Button m_browseButton;
        /// <summary>
        /// Editable path used in mode 1; the Workspace property reads and writes this box, not the
        /// read-only one.
        /// </summary>
        private System.Windows.Forms.TextBox m_selectedWorkspaceTextBox;
        private System.Windows.Forms.FolderBrowserDialog m_folderBrowserDialog;

        public SettingsForm (string workspaceRoot)
            {
            InitializeComponent ();

            // The all-groups entry always sits at index 0, so the SelectedIndex of 0 below selects
            // it by default.
            m_groupComboBox.Items.Add (Constants.AllGroup);
            // With no available groups, the list holds only the all-groups entry.
            if (Groups.AvailableGroups != null)
                m_groupComboBox.Items.AddRange (Groups.AvailableGroups);
            m_groupComboBox.SelectedIndex = 0;

            // A null root leaves the box with whatever text the resources gave it.
            if (null != workspaceRoot)
                m_workspaceTextBox.Text = workspaceRoot;

            // The item order fixes what each index means: 0 uses the current workspace, 1 uses a
            // specified one, 2 uses none. SynchWorkspaceTextBox and WorkspaceMode rely on this
            // order. No mode is selected here, so WorkspaceMode reads -1 until the caller or the
            // user picks one.
            m_workspaceModeComboBox.Items.AddRange (new string[3]{I18N.GetString ("MESSAGE_UseCurrentWorkspace"),
                                                                  I18N.GetString ("MESSAGE_SpecifyWorkspace"),
                                                                  I18N.GetString 
                                                                  ("MESSAGE_DoNotSpecifyWorkspace")});
            }

        private void browseButton_Click (object sender, System.EventArgs e)
            {
            // Starts the picker at the path already typed.
            m_folderBrowserDialog.SelectedPath = m_selectedWorkspaceTextBox.Text;
            if (DialogResult.OK == m_folderBrowserDialog.ShowDialog ())
                {
                m_selectedWorkspaceTextBox.Text = m_folderBrowserDialog.SelectedPath;
                }
            }

        public string Group 
            { 
            // Returns null if nothing is selected; the constructor selects index 0, so there is
            // normally a value.
            get { return (string)(m_groupComboBox.SelectedItem); }
            set 
                { 
                // Linear search using case-sensitive string equality; the first match wins. If
                // nothing matches, including a null value, the current selection stays. Example:
                // "Design" stored at index 3 selects index 3.
                for (int i=0; i<m_groupComboBox.Items.Count; i++)
                    {
                    if (((string)(m_groupComboBox.Items[i])).Equals (value))
                        {
                        m_groupComboBox.SelectedIndex = i;
                        
                        break;
                        }
                    }
                }
            }

        public int WorkspaceMode 
            {
            // -1 when no mode has been chosen.
            get { return m_workspaceModeComboBox.SelectedIndex; }
            set 
                { 
                // With three items, only 0 to 2 are applied; -1 or 3 leave the selection as it
                // was. A change raises SelectedIndexChanged, which updates which controls are
                // visible.
                if ((value >= 0) && (value < m_workspaceModeComboBox.Items.Count))
                    {
                    m_workspaceModeComboBox.SelectedIndex = value;
                    }
                }
            }

        public string Workspace
            {
            // Returns the typed path even when the current mode hides this box.
            get { return m_selectedWorkspaceTextBox.Text; }
            set { m_selectedWorkspaceTextBox.Text = value; }
            }

        /// <summary>
        /// Keeps control visibility in step with the chosen mode.
        /// </summary>
        private void workspaceModeComboBox_SelectedIndexChanged (object sender, System.EventArgs e)
            {
            SynchWorkspaceTextBox ();
            }

        private void SynchWorkspaceTextBox ()
            {
            // Mode 0 shows the fixed workspace root with its label, and no browse button because
            // that box cannot be edited.
            if (m_workspaceModeComboBox.SelectedIndex == 0)
                {
                m_workspaceTextBox.Visible = true;
                m_selectedWorkspaceTextBox.Visible = false;
                m_workspaceLabel.Visible = true;
                m_browseButton.Visible = false;
                }
            else if (1 == m_workspaceModeComboBox.SelectedIndex)
                {
                // Mode 1 shows the editable path, its label and the browse button.
                m_workspaceTextBox.Visible = false;
                m_selectedWorkspaceTextBox.Visible = true;
                m_workspaceLabel.Visible = true;
                m_browseButton.Visible = true;
                }
            else
                {
                // Reached for mode 2 and for -1 (no selection), hiding every workspace control.
                m_workspaceTextBox.Visible = false;
                m_selectedWorkspaceTextBox.Visible = false;
                m_workspaceLabel.Visible = false;
                m_browseButton.Visible = false;
                }
            }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose (bool disposing)
            {
            // Managed components are released only on an explicit dispose.
            if (disposing)
                {
                if (components != null)
                    {
                    components.Dispose ();
                    }
                }
            base.Dispose (disposing);
            }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent ()
            {
            // Text, size and position come from the form's resources, looked up by the names
            // passed to ApplyResources.
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager (typeof (SettingsForm));
            this.m_groupLabel = new System.Windows.Forms.Label ();
            this.m_workspaceModeLabel = new System.Windows.Forms.Label ();
            this.m_workspaceLabel = new System.Windows.Forms.Label ();
            this.m_okButton = new System.Windows.Forms.Button ();
            this.m_groupComboBox = new System.Windows.Forms.ComboBox ();
            this.m_workspaceModeComboBox = new System.Windows.Forms.ComboBox ();
            this.m_workspaceTextBox = new System.Windows.Forms.TextBox ();
            this.m_browseButton = new System.Windows.Forms.Button ();
            this.m_selectedWorkspaceTextBox = new System.Windows.Forms.TextBox ();
            this.m_folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog ();
            this.SuspendLayout ();
            // 
            // m_groupLabel
            // 
            resources.ApplyResources (this.m_groupLabel, "m_groupLabel");
            this.m_groupLabel.Name = "m_groupLabel";
            // 
            // m_workspaceModeLabel
            // 
            resources.ApplyResources (this.m_workspaceModeLabel, "m_workspaceModeLabel");
            this.m_workspaceModeLabel.Name = "m_workspaceModeLabel";
            // 
            // m_workspaceLabel
            // 
            resources.ApplyResources (this.m_workspaceLabel, "m_workspaceLabel");
            this.m_workspaceLabel.Name = "m_workspaceLabel";
            // 
            // m_okButton
            // 
            this.m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            // OK closes the form with DialogResult.OK. The form has no Cancel button and no
            // closing check, so the values are read as they stand.
            resources.ApplyResources (this.m_okButton, "m_okButton");
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.UseVisualStyleBackColor = true;
            // 
            // m_groupComboBox
            // 
            this.m_groupComboBox.FormattingEnabled = true;
            resources.ApplyResources (this.m_groupComboBox, "m_groupComboBox");
            this.m_groupComboBox.Name = "m_groupComboBox";
            // 
            // m_workspaceModeComboBox
            // 
            this.m_workspaceModeComboBox.FormattingEnabled = true;
            resources.ApplyResources (this.m_workspaceModeComboBox, "m_workspaceModeComboBox");
            this.m_workspaceModeComboBox.Name = "m_workspaceModeComboBox";
            // Without this handler, visibility would not follow the mode selection.
            this.m_workspaceModeComboBox.SelectedIndexChanged += new System.EventHandler (this.workspaceModeComboBox_SelectedIndexChanged);
            // 
            // m_workspaceTextBox
            // 
            resources.ApplyResources (this.m_workspaceTextBox, "m_workspaceTextBox");
            this.m_workspaceTextBox.Name = "m_workspaceTextBox";
            // Read-only because mode 0 shows a root that is fixed by the caller.
            this.m_workspaceTextBox.ReadOnly = true;
            // 
            // m_browseButton
            // 
            resources.ApplyResources (this.m_browseButton, "m_browseButton");
            this.m_browseButton.Name = "m_browseButton";
            this.m_browseButton.UseVisualStyleBackColor = true;
            this.m_browseButton.Click += new System.EventHandler (this.browseButton_Click);
            // 
            // m_selectedWorkspaceTextBox
            // 
            resources.ApplyResources (this.m_selectedWorkspaceTextBox, "m_selectedWorkspaceTextBox");
            this.m_selectedWorkspaceTextBox.Name = "m_selectedWorkspaceTextBox";
            // 
            // SettingsForm
            // 
            resources.ApplyResources (this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add (this.m_selectedWorkspaceTextBox);
            this.Controls.Add (this.m_browseButton);
            this.Controls.Add (this.m_workspaceTextBox);
            this.Controls.Add (this.m_workspaceModeComboBox);
            this.Controls.Add (this.m_groupComboBox);
            this.Controls.Add (this.m_okButton);
            this.Controls.Add (this.m_workspaceLabel);
            this.Controls.Add (this.m_workspaceModeLabel);
            this.Controls.Add (this.m_groupLabel);
            // Fixed border and no maximize box keep the dialog at its resource-defined size.
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "SettingsForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.ResumeLayout (false);
            this.PerformLayout ();

            }

        #endregion
        }
    }
