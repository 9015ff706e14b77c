/*
 * Shows the import dialog that picks an IFC file to read and an ISM repository file to write, and
 * keeps both paths and the window bounds in application settings between runs. On load it fills
 * the path boxes from settings, loads the session's material mapping templates and restores the
 * window. If settings held no IFC path, it opens a file browser straight away. OK validates, saves
 * the paths and closes with an OK result, and closing by any route saves the window bounds. The
 * Settings button opens FormSettings on the same import session.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using Bentley.Structural.Ism.SynchronizerSupport;
using System.Windows.Forms.VisualStyles;

namespace Bentley.Structural.Ism.IfcIO
{
    /// <summary>
    /// Dialog showing main import settings
    /// </summary>
    class FormImport : Form
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="session">IFC import/export process</param>
        public FormImport(ImportSession session)
        {
            m_session = session;

            //This call is required by the Windows Form Designer.
            InitializeComponent();

            Icon = SynchronizerUiUtils.GetIsmIcon();

            IsmHelpManager.RegisterForm(this, IsmHelpManager.Topic.ImportIfcForm);
        }

        /// <summary>
        /// Form Load
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Additional data</param>
        private void FormImport_Load(object sender, EventArgs e)
        {
            // set initial values from settings
            LoadOperationSettings();
            LoadUISettings();

            // Must run after LoadOperationSettings, because it checks the IFC box that method
            // filled and prompts only when settings supplied no path.
            CheckInitFileNames();
        }

        /// <summary>
        /// Load operation settings
        /// </summary>
        private void LoadOperationSettings()
        {
            // get files
            m_txtIfcFilePath.Text = Settings.Default.ImportFromIfcFile;
            // Paths are taken from settings without any existence check; ValidateData checks them
            // only when OK is pressed.
            m_txtIsmFilePath.Text = Settings.Default.ImportToDgnFile;

            // load material mapping templates
            m_session.Materials.LoadMaterialMappingTemplates();
        }

        /// <summary>
        /// Load UI settings
        /// </summary>
        private void LoadUISettings()
        {
            // form position
            System.Drawing.Rectangle rect = Settings.Default.FormImportPosition;
            // A zero or negative width or height, as in a rectangle never saved, keeps the
            // designer's default placement and size.
            if (0 >= rect.Width || 0 >= rect.Height)
                return;

            // workaround in case user unplugs monitor
            bool visibleOnSomeMonitor = Array.Exists(Screen.AllScreens, (screen) => screen.Bounds.Contains(rect));
            // Contains needs the whole saved rectangle inside a single screen's bounds. If it fits
            // on none, for example after a monitor is removed, only the size is restored so the
            // window cannot open off-screen.
            if (visibleOnSomeMonitor)
                DesktopBounds = rect;
            else
                Size = new System.Drawing.Size(rect.Width, rect.Height);
        }

        /// <summary>
        /// Save operation settings
        /// </summary>
        private void SaveOperationSettings()
        {
            // get files
            Settings.Default.ImportFromIfcFile = m_txtIfcFilePath.Text;
            // Reached only from the OK path after validation, so a cancelled dialog leaves the
            // previous paths in settings.
            Settings.Default.ImportToDgnFile = m_txtIsmFilePath.Text;

            Settings.Default.Save();
        }

        /// <summary>
        /// Save UI settings
        /// </summary>
        private void SaveUISettings()
        {
            // DesktopBounds holds both position and size, which LoadUISettings restores next time.
            Settings.Default.FormImportPosition = DesktopBounds;

            Settings.Default.Save();
        }

        /// <summary>
        /// Save settings on Form closing
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Additional data</param>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // FormClosing fires for OK, Cancel and the title bar alike, so the window bounds are
            // saved on every close.
            SaveUISettings();
        }

        /// <summary>
        /// Handle OK button click
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Additional data</param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // A failed check leaves the dialog open with focus on the offending box.
            if (!ValidateData())
                return;

            // Paths are persisted only after every check has passed.
            SaveOperationSettings();

            Close();

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Validate Data
        /// </summary>
        /// <returns>result of validation</returns>
        private bool ValidateData()
        {
            // The trimmed text is written back to the boxes, so the checks below, the saved
            // settings and any later reader of the boxes all see the same trimmed paths.
            m_txtIfcFilePath.Text = m_txtIfcFilePath.Text.Trim();
            m_txtIsmFilePath.Text = m_txtIsmFilePath.Text.Trim();

            // The IFC source must already exist, while the ISM target may be a new file.
            if (!File.Exists(m_txtIfcFilePath.Text))
            {
                // Focus moves before the message so the box is active once the message is
                // dismissed.
                m_txtIfcFilePath.Focus();
                MessageBox.Show(Resources.Msg_IFCFileNotExist, Resources.DialogTitle_SelectIfcFile, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if (String.IsNullOrEmpty(m_txtIsmFilePath.Text))
            {
                m_txtIsmFilePath.Focus();
                MessageBox.Show(Resources.Msg_SelectIsmFile, Resources.DialogTitle_SelectIsmRepository, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // An existing ISM file is not an error, but the user must answer Yes to replace it;
            // any other answer returns false and keeps the dialog open.
            if (File.Exists(m_txtIsmFilePath.Text))
            {
                m_txtIsmFilePath.Focus();
                string message = String.Format(Resources.Msg_FileExistReplace, m_txtIsmFilePath.Text);
                if (DialogResult.Yes != MessageBox.Show(message, Resources.DialogTitle_SelectIsmRepository, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Ask user to browse for IFC file
        /// </summary>
        private void BrowseIfcFile()
        {
            // The using block disposes the dialog whether or not a file is chosen.
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Title                     = Resources.DialogTitle_SelectIfcFile;
                dlg.SupportMultiDottedExtensions = true;
                dlg.DefaultExt                   = Resources.FileExtension_IfcFile;
                dlg.Filter                       = Resources.FileFilter_IfcFile;
                dlg.CheckFileExists              = true;

                // Starts in the user's documents folder unless the box already has a path;
                // RestoreDirectory puts the process's current directory back after the dialog
                // closes.
                dlg.InitialDirectory          = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                dlg.RestoreDirectory          = true;

                string path = m_txtIfcFilePath.Text;
                // With a path in the box, the dialog opens in that path's folder with the name
                // preselected.
                if (!String.IsNullOrEmpty(path))
                {
                    dlg.InitialDirectory = Path.GetDirectoryName(path);
                    dlg.FileName         = path;
                }

                // Cancelling the dialog leaves the text box unchanged.
                if (DialogResult.OK != dlg.ShowDialog())
                    return;

                m_txtIfcFilePath.Text = dlg.FileName;
            }
        }

        /// <summary>
        /// Ask user to browse for ISM file
        /// </summary>
        private void BrowseIsmFile()
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Title                     = Resources.DialogTitle_SelectIsmRepository;
                dlg.SupportMultiDottedExtensions = true;
                dlg.DefaultExt                   = Resources.FileExtension_IsmRepository;
                dlg.Filter                       = Resources.FileFilter_IsmRepository;
                // No overwrite prompt here, because ValidateData asks about replacing an existing
                // file when OK is pressed.
                dlg.OverwritePrompt              = false;

                dlg.RestoreDirectory          = true;
                dlg.InitialDirectory          = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

                string path = m_txtIsmFilePath.Text;
                if (!String.IsNullOrEmpty(path))
                {
                    // With a path in the box, the dialog opens in its folder with that name
                    // preselected.
                    dlg.InitialDirectory = Path.GetDirectoryName(path);
                    dlg.FileName         = path;
                }

                if (DialogResult.OK != dlg.ShowDialog())
                    return;

                m_txtIsmFilePath.Text = dlg.FileName;
            }
        }

        /// <summary>
        /// Check initial names
        /// </summary>
        private void CheckInitFileNames()
        {
            // Prompts only when settings gave no IFC path; a stored path is kept as is, even if
            // that file is gone.
            if (String.IsNullOrEmpty(m_txtIfcFilePath.Text))
            {
                BrowseIfcFile();
                // If the user cancels the browse and the box is still empty, the form is closed.
                if (String.IsNullOrEmpty(m_txtIfcFilePath.Text))
                    Close();

                // Derives the repository path from the chosen IFC path by keeping its folder and
                // base name and swapping the extension for the repository extension from
                // resources, so a file named bridge.ifc yields bridge with that extension.
                m_txtIsmFilePath.Text = Path.ChangeExtension(m_txtIfcFilePath.Text, Resources.FileExtension_IsmRepository);
            }
        }

        /// <summary>
        /// Browse for IFC file
        /// </summary>
        private void btnIfcFilePath_Click(object sender, EventArgs e)
        {
            BrowseIfcFile();
        }

        /// <summary>
        /// Browse for ISM file
        /// </summary>
        private void btnIsmFilePath_Click(object sender, EventArgs e)
        {
            BrowseIsmFile();
        }

        /// <summary>
        /// Handle Settings button click
        /// </summary>
        private void btnSettings_Click(object sender, EventArgs e)
        {
            // Passes this form's session so that changes made in the settings dialog act on the
            // same import.
            FormSettings dlg = new FormSettings(m_session);
            dlg.ShowDialog();
        }

        /// <summary>
        /// Clean resources being used
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if ( disposing && (components != null) )
            {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormImport));
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnOK = new System.Windows.Forms.Button();
            this.m_btnSettings = new System.Windows.Forms.Button();
            this.m_btnIsmFilePath = new System.Windows.Forms.Button();
            this.m_btnIfcFilePath = new System.Windows.Forms.Button();
            this.m_txtIsmFilePath = new System.Windows.Forms.TextBox();
            this.m_txtIfcFilePath = new System.Windows.Forms.TextBox();
            this.m_labelISMPath = new System.Windows.Forms.Label();
            this.m_labelIFCPath = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_btnCancel
            // 
            resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // m_btnOK
            // 
            resources.ApplyResources(this.m_btnOK, "m_btnOK");
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.UseVisualStyleBackColor = true;
            this.m_btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // m_btnSettings
            // 
            this.m_btnSettings.AutoEllipsis = true;
            resources.ApplyResources(this.m_btnSettings, "m_btnSettings");
            this.m_btnSettings.Name = "m_btnSettings";
            this.m_btnSettings.UseVisualStyleBackColor = true;
            this.m_btnSettings.Click += new System.EventHandler(this.btnSettings_Click);
            // 
            // m_btnIsmFilePath
            // 
            resources.ApplyResources(this.m_btnIsmFilePath, "m_btnIsmFilePath");
            this.m_btnIsmFilePath.Name = "m_btnIsmFilePath";
            this.m_btnIsmFilePath.UseVisualStyleBackColor = true;
            this.m_btnIsmFilePath.Click += new System.EventHandler(this.btnIsmFilePath_Click);
            // 
            // m_btnIfcFilePath
            // 
            resources.ApplyResources(this.m_btnIfcFilePath, "m_btnIfcFilePath");
            this.m_btnIfcFilePath.Name = "m_btnIfcFilePath";
            this.m_btnIfcFilePath.UseVisualStyleBackColor = true;
            this.m_btnIfcFilePath.Click += new System.EventHandler(this.btnIfcFilePath_Click);
            // 
            // m_txtIsmFilePath
            // 
            resources.ApplyResources(this.m_txtIsmFilePath, "m_txtIsmFilePath");
            this.m_txtIsmFilePath.Name = "m_txtIsmFilePath";
            // 
            // m_txtIfcFilePath
            // 
            resources.ApplyResources(this.m_txtIfcFilePath, "m_txtIfcFilePath");
            this.m_txtIfcFilePath.Name = "m_txtIfcFilePath";
            // 
            // m_labelISMPath
            // 
            resources.ApplyResources(this.m_labelISMPath, "m_labelISMPath");
            this.m_labelISMPath.Name = "m_labelISMPath";
            // 
            // m_labelIFCPath
            // 
            resources.ApplyResources(this.m_labelIFCPath, "m_labelIFCPath");
            this.m_labelIFCPath.Name = "m_labelIFCPath";
            // 
            // FormImport
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.m_btnSettings);
            this.Controls.Add(this.m_btnIsmFilePath);
            this.Controls.Add(this.m_btnIfcFilePath);
            this.Controls.Add(this.m_txtIsmFilePath);
            this.Controls.Add(this.m_txtIfcFilePath);
            this.Controls.Add(this.m_labelISMPath);
            this.Controls.Add(this.m_labelIFCPath);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormImport";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.Load += new System.EventHandler(this.FormImport_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.Button m_btnOK;
        private System.Windows.Forms.Button m_btnSettings;
        private System.Windows.Forms.Button m_btnIsmFilePath;
        private System.Windows.Forms.Button m_btnIfcFilePath;
        private System.Windows.Forms.TextBox m_txtIsmFilePath;
        private System.Windows.Forms.TextBox m_txtIfcFilePath;
        private System.Windows.Forms.Label m_labelISMPath;
        private System.Windows.Forms.Label m_labelIFCPath;

        /// <summary>
        /// Import session given by the caller; this form loads its material mapping templates and
        /// hands the session to FormSettings.
        /// </summary>
        private ImportSession m_session = null;
    }
}
