/*
 * Collects i-model publishing options from the user and exposes them as read-only properties that
 * the caller reads after the dialog closes with OK. The options cover the output folder, the
 * package name, .i.dgn rights with an optional password and expiry, embedded documents, and an
 * optional CONNECT upload. The constructor takes the initial folder and package name from a source
 * path, checks once whether the CONNECT desktop client is installed, and then calls
 * RefreshPublishState. The handlers for inputs that affect validity all call RefreshPublishState,
 * which alone decides whether Publish is enabled. Publishing only sets DialogResult to OK and
 * closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using Bentley.Structural.Ism.SynchronizerSupport;
using System.Linq;
using Bentley.Connect.Client.API.V1;
using System.Diagnostics;

namespace Bentley.Structural.Ism.Engine
{
    public partial class ImodelPublisherForm : Form
    {
        /// <summary>
        /// Set from the source path's directory, from the Personal folder, or from the folder
        /// browser. It stays null if setInitialPath is true but the path yields no directory, and
        /// that keeps Publish disabled.
        /// </summary>
        private string m_imodelOutputDirectory;
        /// <summary>
        /// Null until the user first picks files, so EmbedDocuments returns null rather than an
        /// empty array in that case.
        /// </summary>
        private string[] m_filesToEmbed;
        /// <summary>
        /// Cached result of the client-install check made once in the constructor; it is not
        /// re-checked while the form is open.
        /// </summary>
        private bool m_isConnectPublishingEnabled;

        public String OutputFolder
        {
            get { return this.m_imodelOutputDirectory; }
        }

        public bool EnableIdgnPublish
        {
            get { return this.checkBoxIDgn.Checked; }
        }

        public bool EnableImodelPublish
        {
            get { return this.checkBoxMobileImodel.Checked; }
        }

        public bool PublishToConnect
        {
            get { return this.m_isConnectPublishingEnabled && this.checkBoxPublishConnect.Checked; }
        }

        public String PackageName
        {
            get
            {
                // Trimmed, so a name of only spaces counts as empty in RefreshPublishState.
                return this.textBoxPackage.Text.Trim();
            }
        }

        public bool EnableExport
        {
            get
            {
                return this.checkBoxExport.Checked;
            }
        }

        public bool EnablePrint
        {
            get
            {
                return this.checkBoxPrint.Checked;
            }
        }

        public bool EnablePassword
        {
            get
            {
                return this.checkBoxPassword.Checked;
            }
        }

        public bool EnableExpiry
        {
            get
            {
                return this.checkBoxExpires.Checked;
            }
        }

        public String Password
        {
            get
            {
                // Not trimmed: a password of only spaces passes the non-empty check in
                // RefreshPublishState.
                return this.textBoxPassword.Text;
            }
        }

        public DateTime Expiry
        {
            get
            {
                // Returns the picker value whether or not expiry is enabled, so callers must test
                // EnableExpiry first.
                return this.dateTimePicker.Value;
            }
        }

        public string[] EmbedDocuments
        {
            get
            {
                return this.m_filesToEmbed;
            }
        }

        /// <summary>
        /// When setInitialPath is false, sourcePath is ignored and the folder defaults to the
        /// Personal folder, leaving the package name empty.
        /// </summary>
        public ImodelPublisherForm(string sourcePath, bool setInitialPath)
        {
            InitializeComponent();
            this.Icon = SynchronizerUiUtils.GetIsmIcon();
            // Form.ActiveForm is null when no form of this application is active, so the dialog
            // then has no owner.
            this.Owner = Form.ActiveForm;

            IsmHelpManager.RegisterForm(this, IsmHelpManager.Topic.PublishingIModel);

            // set initial published directory
            if (setInitialPath == true)
            {
                if (!string.IsNullOrEmpty(sourcePath))
                {
                    // GetDirectoryName yields null for a root path and empty for a bare file name;
                    // in both cases the folder stays unset.
                    string dir = Path.GetDirectoryName(sourcePath);
                    if (!string.IsNullOrEmpty(dir))
                    {
                        this.m_imodelOutputDirectory = dir;
                    }

                    string file = Path.GetFileName(sourcePath);
                    if (!string.IsNullOrEmpty(file))
                    {
                        // Double extension handled by hand: "Beam.ISM.DGN" gives "Beam" because
                        // the test ignores case, whereas GetFileNameWithoutExtension would give
                        // "Beam.ISM".
                        string extension = ".ism.dgn";

                        string fileNamePart;

                        if (file.EndsWith(extension, StringComparison.CurrentCultureIgnoreCase))
                        {
                            fileNamePart = file.Substring(0, file.Length - extension.Length);
                        }
                        else
                        {
                            // For other names only the last extension goes: "frame.dgn" gives
                            // "frame".
                            fileNamePart = Path.GetFileNameWithoutExtension(file);
                        }

                        // Setting Text raises TextChanged, so RefreshPublishState already runs
                        // here, before the CONNECT check below.
                        this.textBoxPackage.Text = fileNamePart;
                    }
                }
            }
            else
            {
                this.m_imodelOutputDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            m_isConnectPublishingEnabled = IsConnectPublishingEnabled();
            // The designer starts this checkbox disabled; it becomes usable only when the client
            // is installed.
            checkBoxPublishConnect.Enabled = m_isConnectPublishingEnabled;

            // Brings Publish in line with the initial values; for example, an empty package name
            // leaves it disabled.
            RefreshPublishState();
        }

        private bool IsConnectPublishingEnabled()
        {
            ConnectClientAPI connectApi = new ConnectClientAPI();
            return connectApi.IsDesktopClientApiInstalled();
        }

        private void Exit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void textBoxPackage_TextChanged(object sender, EventArgs e)
        {
            this.RefreshPublishState();
        }

        private void Expires_CheckedChanged(object sender, EventArgs e)
        {
            dateTimePicker.Enabled = checkBoxExpires.Checked;
        }

        private void locationBtn_Click(object sender, EventArgs e)
        {
            var folderDialog = new FolderBrowserDialog();
            folderDialog.Description = "Select folder to publish i-model(s)";
            // With no new-folder button the user can only choose an existing folder.
            folderDialog.ShowNewFolderButton = false;

            if (!string.IsNullOrEmpty(m_imodelOutputDirectory))
            {
                folderDialog.SelectedPath = m_imodelOutputDirectory;
            }

            // Cancelling keeps the previous folder.
            if (folderDialog.ShowDialog() == DialogResult.OK)
            {
                m_imodelOutputDirectory = folderDialog.SelectedPath;
            }

            RefreshPublishState();
        }

        private void passwordCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            textBoxPassword.Enabled = checkBoxPassword.Checked;
            checkBoxShowPassw.Enabled = checkBoxPassword.Checked;

            RefreshPublishState();
        }

        private void textBoxPassword_TextChanged(object sender, EventArgs e)
        {
            RefreshPublishState();
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking "Show password" masks the text again.
            textBoxPassword.UseSystemPasswordChar = !checkBoxShowPassw.Checked;
        }

        private void mobileImodelCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            mobileImodelGroupBox.Enabled = checkBoxMobileImodel.Checked;
            // CONNECT upload is offered only when mobile i-model output is on and the client is
            // installed.
            checkBoxPublishConnect.Enabled = (checkBoxMobileImodel.Checked && m_isConnectPublishingEnabled);
            RefreshPublishState();
        }

        private void checkBoxIdgn_CheckedChanged(object sender, EventArgs e)
        {
            groupBoxidgn.Enabled = checkBoxIDgn.Checked;
            RefreshPublishState();
        }

        private void attachFilesButton_Click(object sender, EventArgs e)
        {
            var dialog = new OpenFileDialog();
            dialog.Title = "Select Documents to Embed";
            dialog.Multiselect = true;

            // Defaults to No, so a first selection replaces rather than appends.
            DialogResult appendFilesQuestionResult = DialogResult.No;

            if (m_filesToEmbed != null && m_filesToEmbed.Length > 0)
            {
                appendFilesQuestionResult = MessageBox.Show(
                    "Do you want to append files to the currently attached files?",
                    "Append files?",
                    MessageBoxButtons.YesNoCancel);
            }

            // Cancel here aborts before the file dialog opens, leaving the list unchanged.
            if (appendFilesQuestionResult == DialogResult.Cancel)
            {
                return;
            }

            if (DialogResult.OK != dialog.ShowDialog())
            {
                return;
            }

            // No replaces the list entirely with the new selection.
            if (appendFilesQuestionResult == DialogResult.No)
            {
                    m_filesToEmbed = dialog.FileNames;
            }
            else if (appendFilesQuestionResult == DialogResult.Yes)
            {
                //Added, otherwise duplicated elements are added to m_filesToEmbed
                var newlyAddedFilenames = dialog.FileNames;
                // Except compares the strings ordinally and case-sensitively: existing {a.pdf,
                // b.pdf} plus picked {b.pdf, c.pdf} gives {a.pdf, b.pdf, c.pdf}, but "B.pdf" would
                // be added beside "b.pdf".
                m_filesToEmbed = m_filesToEmbed.Concat(newlyAddedFilenames.Except(m_filesToEmbed)).ToArray(); ;
            }

            // Reached only after a confirmed file dialog, so the count reflects the stored list.
            this.attachedFilesCountLabel.Text = string.Format("{0} file(s) selected", m_filesToEmbed.Length);
        }

        /// <summary>
        /// Checks run in order and the first failing one disables Publish and returns. At least one
        /// format must be selected, and the folder and trimmed package name must be non-empty.
        /// </summary>
        private void RefreshPublishState()
        {
            if (!EnableIdgnPublish && !EnableImodelPublish)
            {
                this.publishBtn.Enabled = false;
                return;
            }

            if (string.IsNullOrEmpty(this.OutputFolder))
            {
                this.publishBtn.Enabled = false;
                return;
            }

            if (string.IsNullOrEmpty(this.PackageName))
            {
                this.publishBtn.Enabled = false;
                return;
            }

            // An empty password blocks publishing only while password protection is checked.
            if (this.EnablePassword && string.IsNullOrEmpty(this.Password))
            {
                this.publishBtn.Enabled = false;
                return;
            }

            this.publishBtn.Enabled = true;
        }

        private void publishBtn_Click(object sender, EventArgs e)
        {
            // The caller detects publishing through this result and then reads the properties.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void checkBoxPublishConnect_CheckedChanged(object sender, EventArgs e)
        {
            // Only checking does anything; unchecking needs no client interaction.
            if (checkBoxPublishConnect.Checked)
            {
                try
                {
                    ConnectClientAPI clientApi = new ConnectClientAPI();
                    if (!clientApi.IsRunning())
                    {
                        clientApi.StartClientApp(true);
                    }

                    if (!clientApi.IsLoggedIn())
                    {
                        // The login window is owned by the process's main window rather than by
                        // this dialog's handle.
                        Process currentProcess = Process.GetCurrentProcess();
                        IntPtr currentProcessMainWindowHandle = currentProcess.MainWindowHandle;
                        clientApi.ShowLoginWindow(currentProcessMainWindowHandle);
                    }
                }
                catch (Exception ex)
                {
                    // Unchecking re-enters this handler with Checked false, which does nothing, so
                    // no loop occurs.
                    checkBoxPublishConnect.Checked = false;
                    SynchronizerUiUtils.ShowExceptionMessageBox(ex);
                }
            }
        }

        private void OnLoad(object sender, EventArgs e)
        {
            // Brings the dialog to the front and gives it focus once it loads.
            this.Activate();
            this.Focus();
        }

    }
}
