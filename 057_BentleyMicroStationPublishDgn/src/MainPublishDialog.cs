/*
 * Hosts three child controls (publish, transform and package) that share one SettingsManager, and
 * routes the toolbar commands, the button clicks and the closing of the form to that manager.
 * Before every save, cancel or publish, the package control copies its UI values into the current
 * package settings. Validity events from the package and publish controls turn the Publish, Save
 * and Save As buttons on or off. Callers can add or remove collapsible group panels at run time,
 * and each change recomputes the container height, the form height and the button positions.
 * CurrentSettingsManager must be set before the form loads, because Load reads the manager's
 * SettingsFileName.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using Bentley.EC.Persistence.Operations;
using Bentley.MicroStation.WinForms;
using Bentley.Windowing;
using Bentley.Exceptions;
using Bentley.UI.Controls.WinForms.GroupPanel;

namespace Bentley.MicroStation.PublishDgn
{
    /// <summary>
    /// Main Publish dialog form
    /// </summary>
    public partial class MainPublishDialog : Adapter
    {
        #region Properties

        /// <summary>
        /// Property to access or change the current Settings Manager
        /// </summary>
        public SettingsManager CurrentSettingsManager
            {
            get
                {
                return m_settingsManager;
                }
            set
                {
                // The same manager instance goes to the form and to all three child controls, so
                // settings edited in any control are visible to the others and to the save and
                // close logic here.
                m_settingsManager = value;
                publishControl.CurrentSettingsManager = value;
                transformControl.CurrentSettingsManager = m_settingsManager;
                packageControl.CurrentSettingsManager = m_settingsManager;
                }
            }

        #endregion // Properties

        #region Methods

        /// <summary>
        /// Add a dynamic group panel to the Configuration dialog.
        /// </summary>
        /// <param name="title">Title for the panel</param>
        /// <param name="control">Control to use in the panel</param>
        public void AddGroupPanel(string title, Control control)
        {
            // Make sure the group panel doesn't already exist
            foreach (GroupPanel panel in m_dynamicGroupPanels)
            {
                // String.Compare here is case-sensitive, so "Output" and "output" count as
                // different titles. A duplicate throws before anything is added, so the dialog is
                // left unchanged.
                if (0 == String.Compare(title, panel.Title))
                    throw new ApplicationException("Group Panel with the same title already exists");
            }

            // The panel goes into the tracking list and the container before it is configured.
            // RemoveGroupPanel finds panels only through this list.
            GroupPanel newGroupPanel = new GroupPanel();

            m_dynamicGroupPanels.Add(newGroupPanel);

            this.groupPanelContainer.Controls.Add(newGroupPanel);

            // The panel starts expanded while it is configured and filled, and it is collapsed at
            // the end.
            newGroupPanel.AutoOpenOptions = GroupAutoOpenOptions.Off;
            newGroupPanel.DisplayState = GroupDisplayState.Expanded;
            newGroupPanel.Icon = null;
            newGroupPanel.MinimumSize = new Size(52, 39);
            // control must not be null, because its Name is read here to build the panel's name.
            newGroupPanel.Name = "groupPanelFor" + control.Name;
            newGroupPanel.PersistentSettingsKey = title;
            newGroupPanel.Renderer = m_standardGroupPanelRenderer;
            newGroupPanel.Title = title;
            // The hosted control is placed at (1, 0) inside the content panel, whatever location
            // it had before.
            Point pt = control.Location;
            pt.X = 1;
            pt.Y = 0;
            control.Location = pt;
            newGroupPanel.ContentPanel.Controls.Add(control);
            // The handler is attached before the panel is collapsed. Later expands and collapses
            // resize the form through ResizeAfterGroupPanelChange.
            newGroupPanel.GroupDisplayStateChanged += new GroupDisplayStateChangedDelegate(groupPanel_DisplayStateChanged);

            newGroupPanel.DisplayState = GroupDisplayState.Collapsed;

            int calcHeight = this.groupPanelContainer.Size.Height;
            // The panel ends collapsed, so only its header and a 10 pixel gap are added. For
            // example, a 200 high container with a 25 high header becomes 235.
            calcHeight = newGroupPanel.Header.Size.Height + calcHeight + 10;            
            this.groupPanelContainer.Size = new Size(this.groupPanelContainer.Size.Width, calcHeight);

            // The form's client area is the container height plus 80 pixels for the toolbar and
            // buttons. With the example above it becomes 315.
            int calcHeightForm = this.groupPanelContainer.Size.Height + 80;
            this.ClientSize = new Size(this.ClientSize.Width, calcHeightForm);

            int xPadding = this.groupPanelContainer.Location.X;
            // The buttons are bottom-aligned, using the container's left X as the bottom margin.
            // With X = 12 and a 23 high button, Y = 315 - 12 - 23 = 280.
            this.btnPublish.Location = new Point(this.btnPublish.Location.X, ClientSize.Height - xPadding - this.btnPublish.Height);
            this.btnCancel.Location = new Point(this.btnCancel.Location.X, ClientSize.Height - xPadding - this.btnCancel.Height);
        }

        /// <summary>
        /// Remove a dynamic group panel from the Configuration dialog.
        /// </summary>
        /// <param name="title">Title of panel to remove</param>
        public void RemoveGroupPanel(string title)
        {
            // Only the first panel whose title matches is removed. An unknown title does nothing
            // and, unlike AddGroupPanel, throws no exception.
            GroupPanel match = null;
            foreach (GroupPanel panel in m_dynamicGroupPanels)
            {                
                if (0 == String.Compare(title, panel.Title))
                {
                    match = panel;
                    break;
                }
            }

            if (null != match)
            {
                // Remove from the dialog and calculate resize height
                this.groupPanelContainer.Controls.Remove(match);
                m_dynamicGroupPanels.Remove(match);

                int calcHeight = this.groupPanelContainer.Size.Height;
                // This mirrors AddGroupPanel. An expanded panel gives back its full height plus
                // the 10 pixel gap, and a collapsed one gives back only its header plus 10. For
                // example, a 235 high container losing a collapsed panel with a 25 high header
                // becomes 200.
                if (GroupDisplayState.Expanded == match.DisplayState)
                    calcHeight -= 10 + match.Size.Height;
                else
                    calcHeight -= 10 + match.Header.Size.Height;

                this.groupPanelContainer.Size = new Size(this.groupPanelContainer.Size.Width, calcHeight);

                int calcHeightForm = this.groupPanelContainer.Size.Height + 80;
                this.ClientSize = new Size(this.ClientSize.Width, calcHeightForm);

                int xPadding = this.groupPanelContainer.Location.X;
                this.btnPublish.Location = new Point(this.btnPublish.Location.X, ClientSize.Height - xPadding - this.btnPublish.Height);
                this.btnCancel.Location = new Point(this.btnCancel.Location.X, ClientSize.Height - xPadding - this.btnCancel.Height);
            }
        }
        
        // Cancel button selected, save any configurations to the settings manager
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The UI values are written into CurrentPackageSettings even on cancel, so the values
            // on screen are still in the settings after the dialog closes.
            packageControl.PopulatePackageSettingsFromUI(m_settingsManager.CurrentPackageSettings);
            this.DialogResult = DialogResult.Cancel;
        }

        // Publish button selected, save any configurations to the settings manager.
        private void btnPublish_Click(object sender, EventArgs e)
        {
            packageControl.PopulatePackageSettingsFromUI(m_settingsManager.CurrentPackageSettings);
            // DialogResult.None keeps the form open when AreDialogSettingsValid returns false.
            // Only valid settings close it with OK.
            this.DialogResult = AreDialogSettingsValid() ? DialogResult.OK : DialogResult.None ;            
        }

        private void MainPublishDialog_Load(object sender, EventArgs e)
        {    
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainPublishDialog));
            if (!String.IsNullOrEmpty(m_settingsManager.SettingsFileName))
            {
                // Only the file name is shown, not the folder. For example, "C:\work\pub.xml"
                // gives the base title followed by " - pub.xml".
                this.Text = resources.GetString("$this.Text") + " - " + Path.GetFileName(m_settingsManager.SettingsFileName);
            }
            else
            {
                this.Text = resources.GetString("$this.Text");
            }
        }

        // Dialog closed, release the repository connection after publishing
        private void MainPublishDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The repository connection and session are closed only after a successful publish
            // (OK). A cancelled dialog leaves them open.
            if (this.DialogResult == DialogResult.OK)
                TransformUtility.CloseRepositoryConnectionAndSession();
        }

        // Dialog about to be closed, ask if they want to save any changes if the base filename is present
        private void MainPublishDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Check if our settings are dirty, they have altered transform settings, save the old transform settings on close, only if a settings file exists.
            SettingsManager settingsManager = m_settingsManager;
            // The user is asked to save only when the settings are dirty and already have a file
            // name. Unnamed settings close without a prompt, and e.Cancel is never set, so the
            // form closes whatever the answer.
            if (settingsManager.IsDirty && !String.IsNullOrEmpty(settingsManager.SettingsFileName))
            {
                string message = String.Format(m_settingsManager.GetMessageFromStringList((int)StringId.DialogSaveSettingsYesNoMessage), m_settingsManager.SettingsFileName);
                string caption = m_settingsManager.GetMessageFromStringList((int)StringId.DialogSaveSettingsYesNoCaption);

                if (MessageBox.Show(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // Perform the save of the file                    
                    packageControl.PopulatePackageSettingsFromUI(m_settingsManager.CurrentPackageSettings);
                    // Save passes false here, while Save As passes true. The UI is copied into the
                    // settings first so that the saved file matches the screen.
                    m_settingsManager.SaveSettings(false);
                }
            }
        }

        // Save command from UI
        private void saveToolStripButton_Click(object sender, EventArgs e)
        {
            packageControl.PopulatePackageSettingsFromUI(m_settingsManager.CurrentPackageSettings);
            m_settingsManager.SaveSettings(false);
            // The title is refreshed only when the manager has a file name after the save.
            if (!String.IsNullOrEmpty(m_settingsManager.SettingsFileName))
            {
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainPublishDialog));
                this.Text = resources.GetString("$this.Text") + " - " + Path.GetFileName(m_settingsManager.SettingsFileName);
            }
        }

        // Open command from UI
        private void openToolStripButton_Click(object sender, EventArgs e)
        {
            XMLSettingFileOpenDialog();
        }

        // Clear All command from UI
        private void clearAllToolStripButton_Click(object sender, EventArgs e)
        {
            // Clears the settings without first copying the UI into them and without changing the
            // title.
            m_settingsManager.ClearSettings();
        }

        // Save As command from UI
        private void saveAsToolStripButton_Click(object sender, EventArgs e)
        {
            packageControl.PopulatePackageSettingsFromUI(m_settingsManager.CurrentPackageSettings);
            m_settingsManager.SaveSettings(true);
            if (!String.IsNullOrEmpty(m_settingsManager.SettingsFileName))
            {
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainPublishDialog));
                this.Text = resources.GetString("$this.Text") + " - " + Path.GetFileName(m_settingsManager.SettingsFileName);
            }
        }

        // Package has changed.  See if it's valid
        private void packageControl_ValidPackageSettings(object sender, ValidPackageSettingsEventArgs e)
        {
            // Handle UI related stuff when package is invalid
            bool valid = e.IsValidPackageSettings;
            // An invalid package disables publishing and both save buttons at once. Only a valid
            // package goes on to check the publish settings, and that check can still leave these
            // buttons disabled.
            this.btnPublish.Enabled = valid;
            this.saveToolStripButton.Enabled = valid;
            this.saveAsToolStripButton.Enabled = valid;
            if (valid)
                publishControl.ValidatePublishSettings();
        }

        // Publish info has changed.  See if it's valid
        private void packageControl_ValidPublishSettings(object sender, PublishSettingsEventArgs e)
        {
            // Handle UI related stuff when package is invalid
            bool valid = e.IsValidPublishSettings;
            // The same three buttons follow the publish validity, so the last validity event
            // received decides their state.
            this.btnPublish.Enabled = valid;
            this.saveToolStripButton.Enabled = valid;
            this.saveAsToolStripButton.Enabled = valid;
        }

        // Resize the window after a Group Panel has been expanded or collapsed.
        private void ResizeAfterGroupPanelChange(GroupDisplayState state, int heightDelta)
        {
            // The form, the container and both buttons move by the same amount, so the buttons
            // keep their distance from the bottom edge. Collapsing shrinks and moves up, and
            // expanding grows and moves down.
            if (GroupDisplayState.Collapsed == state)
            {
                this.ClientSize = new Size(this.ClientSize.Width, this.ClientSize.Height - heightDelta);
                this.groupPanelContainer.Size = new Size(this.groupPanelContainer.Size.Width, this.groupPanelContainer.Size.Height - heightDelta);
                this.btnPublish.Location = new Point(this.btnPublish.Location.X, this.btnPublish.Location.Y - heightDelta);
                this.btnCancel.Location = new Point(this.btnCancel.Location.X, this.btnCancel.Location.Y - heightDelta);
            }
            else
            {
                this.ClientSize = new Size(this.ClientSize.Width, this.ClientSize.Height + heightDelta);
                this.groupPanelContainer.Size = new Size(this.groupPanelContainer.Size.Width, this.groupPanelContainer.Size.Height + heightDelta);
                this.btnPublish.Location = new Point(this.btnPublish.Location.X, this.btnPublish.Location.Y + heightDelta);
                this.btnCancel.Location = new Point(this.btnCancel.Location.X, this.btnCancel.Location.Y + heightDelta);
            }
        }

        private void groupPanel_DisplayStateChanged(GroupPanel sender, GroupDisplayStateChangedEventArgs e)
        {
            // The change in height is the first hosted control's height plus the 10 pixel gap, for
            // example 150 + 10 = 160. This relies on the content panel's first control being the
            // hosted control, as AddGroupPanel arranges it.
            ResizeAfterGroupPanelChange(e.NewDisplayState, sender.ContentPanel.Controls[0].Size.Height + 10);
        }

        /// <summary>
        /// Only asks the package control to refresh its package file name. Nothing else in the
        /// dialog is updated.
        /// </summary>
        public void UpdateSettings()
        {
            packageControl.UpdatePackageFileName();
        }

        #endregion // Methods
    }
}
