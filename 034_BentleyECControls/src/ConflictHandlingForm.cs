using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Bentley.Exceptions;
using Bentley.UI.Controls.WinForms;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Shows a dialog to resolve any conflicts that arise from attempting to open 
    /// a document (usually a StreamDocument) that exists in an archive.
    /// </summary>
    [Bentley.UI.Attributes.DialogInformation 
        (OpenKeyin = "NEEDSWORK_OPENKEYIN",
        CloseKeyin = "", EnglishTitle = "EC Conflict Handling", FeatureTrackingId = "b8a8e275-3aa8-11e4-a35a-6894231a2840", SourceFile = "$Source: ecservices/controls/document/ConflictHandlingForm.cs $")]
    public class ConflictHandlingForm : System.Windows.Forms.Form
    {
        internal const string LSID_EXTFiles = "EXTFILES";
        internal const string LSID_AllFiles = "AllFiles";
        internal const string LSID_CopyLocalChanges = "CopyLocalChanges";

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        
        // Visual components.
        private System.Windows.Forms.Label fileNameLabel;
        private System.Windows.Forms.Label selectLabel;
        private System.Windows.Forms.Label label_header;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.Button button_Cancel;

        // Data members.
        private Bentley.EC.Persistence.Operations.ResourceConflictHandling m_selected;
        private int m_radioIndex;
        private System.Windows.Forms.RadioButton m_saveLocalButton;
        private string m_filePath;

        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="filePath">Path to native file to obtain/open.</param>
        /// <param name="label">Label with context information, usually an exception message.</param>
        /// <param name="displayStrings">Choices for the user to pick from.  The length and ordering of this list must 
        /// correspond to the resolutionChoices list below.</param>
        /// <param name="choices">Choices for the user to pick from.  The length and ordering of this list must 
        /// correspond to the displayStrings list.  Only one of each type of choice is acceptible.</param>
        /// 
        /// <exception cref="T:System.ArgumentNullException">Thrown if any of the arguments is null.</exception>
        /// <exception cref="T:System.ArgumentException">Thrown if the displayStrings and choices lists do not agree with respect to count.</exception>
        public ConflictHandlingForm(
            string filePath, string label, 
            IList<string> displayStrings, IList<Persistence.Operations.ResourceConflictHandling> choices)
        {
            // All arguments are checked, and the file must exist, before any control is built.
            if (filePath == null)
                throw new ArgumentNullException("filePath").Apply();
            else if (!File.Exists(filePath))
                throw new FileNotFoundException(filePath);
            if (label == null)
                throw new ArgumentNullException("label").Apply();
            if (displayStrings == null)
                throw new ArgumentNullException("displayStrings").Apply();
            if (choices == null)
                throw new ArgumentNullException("choices").Apply();
            if (displayStrings.Count == 0)
                throw new ArgumentException("At least one conflict handling option must be available.").Apply();
            if (displayStrings.Count != choices.Count)
                throw new ArgumentException("Display strings list and choices list must have same count and be ordered respectively.").Apply();

            // Parameter checked.
            InitializeComponent();

            m_filePath = filePath;
            this.fileNameLabel.Text = Path.GetFileName(filePath);
            this.label_header.Text = label;

            // The extra save-a-copy button goes right after the first UseLocal choice only. It is
            // also tagged UseLocal, so Selected reads the same for either button; only the extra
            // one triggers the copy on OK.
            for (int ix = 0; ix < displayStrings.Count; ix++)
            {
                this.AddRadioChoice(displayStrings[ix], choices[ix]);
                if (choices[ix] == Persistence.Operations.ResourceConflictHandling.KeepLocalChanges && this.m_saveLocalButton == null)
                    this.m_saveLocalButton = this.AddRadioChoice(LocalizedStrings.CopyLocalChanges, Persistence.Operations.ResourceConflictHandling.KeepLocalChanges);
            }

            // Leaves 80 pixels below the last radio slot. For example, selectLabel at Y 100 and
            // height 20 with three buttons gives 100 + 20 + 20 + 3 * 40 + 80 = 340.
            Size = new System.Drawing.Size(this.Width, selectLabel.Location.Y + selectLabel.Height + 20 + this.m_radioIndex * 40 + 80); // resize based on number of radio buttons added

            // Track feature usage for TFS 460425
            Bentley.UI.Attributes.DialogInformation.FeatureTrackOpen(this);
        }

        /// <summary>
        /// Stacks radio buttons 40 pixels apart below selectLabel, in the order added. m_radioIndex
        /// counts every button added, so it must rise after each placement.
        /// </summary>
        private RadioButton AddRadioChoice(string label, Persistence.Operations.ResourceConflictHandling choice)
        {
            RadioButton radioButton = new RadioButton();
            radioButton.Size = new System.Drawing.Size(352, 32);
            radioButton.Location = new System.Drawing.Point(40, selectLabel.Location.Y + selectLabel.Height + 20 + this.m_radioIndex * 40);
            radioButton.Name = choice.ToString();
            // Tab order starts at 1 and follows the order buttons are added.
            radioButton.TabIndex = m_radioIndex + 1;
            // The tag carries the choice back to radioButton_CheckedChanged.
            radioButton.Tag = choice;
            radioButton.Text = label;
            radioButton.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            this.Controls.Add(radioButton);
            this.m_radioIndex++;

            return radioButton;
        }

        /// <summary>
        /// Convenience constructor for creating the form if you already know that a
        /// FileRetrievalConflictException has been caught.
        /// </summary>
        /// <param name="conflictException">File retrieval conflict exception.</param>
        public ConflictHandlingForm(Persistence.Operations.FileRetrievalConflictException conflictException) 
            : this(conflictException.FilePath, conflictException.Message, conflictException.DisplayStrings, conflictException.ResolutionChoices)
        {
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }
		
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConflictHandlingForm));
            this.label_header = new System.Windows.Forms.Label();
            this.button_OK = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.fileNameLabel = new System.Windows.Forms.Label();
            this.selectLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label_header
            // 
            resources.ApplyResources(this.label_header, "label_header");
            this.label_header.Name = "label_header";
            // 
            // button_OK
            // 
            resources.ApplyResources(this.button_OK, "button_OK");
            this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_OK.Name = "button_OK";
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // button_Cancel
            // 
            resources.ApplyResources(this.button_Cancel, "button_Cancel");
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Name = "button_Cancel";
            // 
            // fileNameLabel
            // 
            resources.ApplyResources(this.fileNameLabel, "fileNameLabel");
            this.fileNameLabel.Name = "fileNameLabel";
            // 
            // selectLabel
            // 
            resources.ApplyResources(this.selectLabel, "selectLabel");
            this.selectLabel.Name = "selectLabel";
            // 
            // ConflictHandlingForm
            // 
            this.AcceptButton = this.button_OK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.button_Cancel;
            this.Controls.Add(this.selectLabel);
            this.Controls.Add(this.fileNameLabel);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.label_header);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConflictHandlingForm";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        
        /// <summary>
        /// Gets the resolution option selected by the user.
        /// </summary>
        public Persistence.Operations.ResourceConflictHandling Selected
        {
            get { return m_selected; }
        }

        /// <summary>
        /// Gets and sets text displayed to describe conflict displayed in this dialog.
        /// </summary>
        public string ConflictLabel
        {
            get { return this.label_header.Text; }
            set 
            {
                if (value == null)
                    throw new ArgumentNullException().Apply();
                this.label_header.Text = value;
            }
        }

        /// <summary>
        /// Called when the checked state changes on a radio button.
        /// </summary>
        /// <param name="sender">Radio button generating event.</param>
        /// <param name="e">Event arguments.</param>
        private void radioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            // Fires for the button being unchecked as well as the one being checked. The tag is
            // stored either way, and OK is enabled after any change.
            RadioButton radioButton = (RadioButton)sender;
            this.m_selected = (Persistence.Operations.ResourceConflictHandling)radioButton.Tag;
            this.button_OK.Enabled = true;
        }

        /// <summary>
        /// Saves a copy of the local file to a user-specified location.
        /// </summary>
        /// <returns>True if the copy succeeds, false if the user cancels.</returns>
        /// 
        /// <exception cref="T:System.Exception">Any exceptions propagate to the caller.</exception>
        private bool SaveLocalChanges()
        {
            SaveFileDialog saveLocalDialog = new SaveFileDialog();

            // Set default filename and filter.
            // Extract extension and convert to upper case for display.
            string fileName = Path.GetFileName(this.m_filePath);
            // The filter entries take the form "description (*.ext)|*.ext|all files|*.*". For
            // "plan.txt" the pattern is "*.txt" and the displayed extension is "TXT".
            string saveFilter = "*" + Path.GetExtension(fileName);
            string extension = Path.GetExtension(fileName).TrimStart(".".ToCharArray()).ToUpper();

            string extensionUpper = string.Format(LocalizedStrings.EXTFILES, extension) + " (" + saveFilter + ")";
            string extension2 = extensionUpper + "|" + saveFilter;
            saveLocalDialog.Filter = extension2 + "|" + LocalizedStrings.AllFiles + "|*.*";
            // FilterIndex is 1-based, so this selects the file's own extension first.
            saveLocalDialog.FilterIndex = 1;
            string tempPath = System.Environment.GetEnvironmentVariable("TEMP");
            // Falls back from TEMP to TMP to the desktop. An unset variable fails the
            // Directory.Exists test and also falls through.
            if (!System.IO.Directory.Exists(tempPath))
            {
                tempPath = System.Environment.GetEnvironmentVariable("TMP");
                if (!System.IO.Directory.Exists(tempPath))
                    tempPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
            }
            fileName = System.IO.Path.Combine(tempPath, fileName);
            saveLocalDialog.FileName = fileName;
            saveLocalDialog.RestoreDirectory = false;

            if (saveLocalDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // Overwrite is allowed because the target is the path the user picked in the
                    // dialog.
                    File.Copy(this.m_filePath, saveLocalDialog.FileName, true);
                    return true;
                }
                catch (Exception e)
                {
                    // A failed copy is reported here and returns false, which keeps the dialog
                    // open.
                    RightToLeftAwareMessageBox.Show(e.Message, LocalizedStrings.ErrorBoxTitle);
                }
            }

            return false;
        }

        /// <summary>
        /// Handles clicks on the OK button, usually by making sure a copy of the local file
        /// is saved if the user picked the Save Local Changes button.
        /// </summary>
        /// <param name="sender">OK button.</param>
        /// <param name="e">Event arguments.</param>
        private void button_OK_Click(object sender, System.EventArgs e)
        {
            if (this.m_saveLocalButton != null && this.m_saveLocalButton.Checked)
            {
                // If we fail to save the local file, don't close the dialog.
                if (!this.SaveLocalChanges())
                    this.DialogResult = DialogResult.None;
            }
        }
    }
}
