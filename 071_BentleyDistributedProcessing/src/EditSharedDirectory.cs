/*
 * Modal dialog for entering a directory path. The browse button opens a folder picker that starts
 * at the current text and copies the chosen folder back. When the user closes with OK, the
 * FormClosing handler checks the path with Util.DirectoryExistsAndIsWriteable. If the check fails,
 * it cancels the close and shows a message. If it passes and Util.GetUNCPath yields a different
 * path that also passes, it asks whether to use that path instead. Any close other than OK skips
 * all checks, and the caller reads the result from the public text box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Bentley.DistributedProcessing.Localization;
using Bentley.DistributedProcessing;

namespace Bentley.DistributedProcessing
    {
    public class EditSharedDirectory : System.Windows.Forms.Form
        {
        /// <summary>
        /// Container disposed in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public EditSharedDirectory ()
            {
            InitializeComponent ();
            }

        private System.Windows.Forms.Button sharedDirOkButton;
        private System.Windows.Forms.Button sharedDirCancelButton;
        private System.Windows.Forms.Label sharedDirPathLabel;
        private System.Windows.Forms.Button sharedDirBrowseButton;
        private System.Windows.Forms.FolderBrowserDialog sharedDirBrowseDialog;

        /// <summary>
        /// Public so the caller can preset the path before showing the dialog and read the accepted
        /// path afterwards.
        /// </summary>
        public System.Windows.Forms.TextBox sharedDirTextBox;
        private void sharedDirBrowseButton_Click (object sender, System.EventArgs e)
            {
            // Starts the picker at whatever is typed, so the user can browse from the current
            // path.
            sharedDirBrowseDialog.SelectedPath = sharedDirTextBox.Text;
            if (sharedDirBrowseDialog.ShowDialog (this) == DialogResult.OK)
                {
                sharedDirTextBox.Text = sharedDirBrowseDialog.SelectedPath;
                }
            }

        /// <summary>
        /// Runs on every close attempt; the button that was pressed has already set DialogResult
        /// through its own DialogResult property.
        /// </summary>
        private void EditSharedDirectory_closing (System.Object sender, System.Windows.Forms.FormClosingEventArgs e)
            {
            // Only check if the dialog result was ok
            if (DialogResult != DialogResult.OK)
                return;

            // A valid path lets the close go ahead, possibly after a UNC prompt; an invalid one
            // keeps the dialog open.
            if (Util.DirectoryExistsAndIsWriteable (sharedDirTextBox.Text))
                {
                // Substitute the UNC path if connected to a network drive
                string uncDir = Util.GetUNCPath (sharedDirTextBox.Text);
                // The compare ignores case, so for example S:\Jobs and s:\jobs count as equal and
                // no prompt appears.
                if (!uncDir.ToLower ().Equals (sharedDirTextBox.Text.ToLower ()))
                    {
                    // Only prompt when user's selection was a network drive
                    if (Util.DirectoryExistsAndIsWriteable (uncDir))
                        {
                        // Yes replaces the text with the UNC path and No keeps the typed path;
                        // either way the dialog then closes with OK.
                        if (DialogResult.Yes ==
                            System.Windows.Forms.MessageBox.Show (uncDir + " " +
                            I18N.GetString ("DETAIL_AskUseUNCPath"), I18N.GetString ("BRIEF_AskUseUNCPath"),
                            MessageBoxButtons.YesNo))
                            {
                            sharedDirTextBox.Text = uncDir;
                            }

                        }
                    }
                }
            else
                {
                // Cancelling the close leaves the dialog open with the text unchanged, so the user
                // can correct it and press OK again.
                e.Cancel = true;

                MessageBox.Show (I18N.GetString ("DETAIL_InvalidSharedDirectoryEditDialog"),
                    I18N.GetString ("BRIEF_InvalidSharedDirectory"));
                }
            }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose (bool disposing)
            {
            // Managed components are released only on an explicit dispose, not during
            // finalization.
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
            // Text, size and position of each control come from the form's resources, looked up by
            // the names passed to ApplyResources.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (EditSharedDirectory));
            this.sharedDirOkButton = new System.Windows.Forms.Button ();
            this.sharedDirCancelButton = new System.Windows.Forms.Button ();
            this.sharedDirPathLabel = new System.Windows.Forms.Label ();
            this.sharedDirBrowseButton = new System.Windows.Forms.Button ();
            this.sharedDirTextBox = new System.Windows.Forms.TextBox ();
            this.sharedDirBrowseDialog = new System.Windows.Forms.FolderBrowserDialog ();
            // Layout is suspended while controls are configured and resumed once at the end.
            this.SuspendLayout ();
            // 
            // sharedDirOkButton
            // 
            this.sharedDirOkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            // Because the OK button carries DialogResult.OK, clicking it starts a close with OK,
            // which triggers the path check.
            resources.ApplyResources (this.sharedDirOkButton, "sharedDirOkButton");
            this.sharedDirOkButton.Name = "sharedDirOkButton";
            this.sharedDirOkButton.UseVisualStyleBackColor = true;
            // 
            // sharedDirCancelButton
            // 
            this.sharedDirCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources (this.sharedDirCancelButton, "sharedDirCancelButton");
            this.sharedDirCancelButton.Name = "sharedDirCancelButton";
            this.sharedDirCancelButton.UseVisualStyleBackColor = true;
            // 
            // sharedDirPathLabel
            // 
            resources.ApplyResources (this.sharedDirPathLabel, "sharedDirPathLabel");
            this.sharedDirPathLabel.Name = "sharedDirPathLabel";
            // 
            // sharedDirBrowseButton
            // 
            resources.ApplyResources (this.sharedDirBrowseButton, "sharedDirBrowseButton");
            this.sharedDirBrowseButton.Name = "sharedDirBrowseButton";
            this.sharedDirBrowseButton.UseVisualStyleBackColor = true;
            // Wires the browse button to the folder picker handler.
            this.sharedDirBrowseButton.Click += new System.EventHandler (this.sharedDirBrowseButton_Click);
            // 
            // sharedDirTextBox
            // 
            resources.ApplyResources (this.sharedDirTextBox, "sharedDirTextBox");
            this.sharedDirTextBox.Name = "sharedDirTextBox";
            // 
            // EditSharedDirectory
            // 
            this.AcceptButton = this.sharedDirOkButton;
            resources.ApplyResources (this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.sharedDirCancelButton;
            // Removes the title-bar buttons, so the dialog is closed through OK or Cancel.
            this.ControlBox = false;
            this.Controls.Add (this.sharedDirTextBox);
            this.Controls.Add (this.sharedDirBrowseButton);
            this.Controls.Add (this.sharedDirPathLabel);
            this.Controls.Add (this.sharedDirCancelButton);
            this.Controls.Add (this.sharedDirOkButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "EditSharedDirectory";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            // Hooks the validation into closing, so an invalid path can veto the close.
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler (this.EditSharedDirectory_closing);
            this.ResumeLayout (false);
            this.PerformLayout ();

            }

        #endregion
        }
    }
