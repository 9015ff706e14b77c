// The publish dialog's and its panels' handlers that the native half's build held: filling the panels from the
// current settings, the browse and certificate choosers, the open-settings dialog and the check before publishing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Bentley.DgnPlatform.Store;

namespace Bentley.MicroStation.PublishDgn
{
    public partial class PackageSettingsControl
    {
        /// <summary>Fills the panel from the current package settings; the protection combo lists none, password, certificate.</summary>
        private void Init()
        {
            PackageSettings settings = m_settingsManager.CurrentPackageSettings;
            m_index = new int[] { 0, 1, 2 };
            if (cmbBoxProtection.Items.Count < m_index.Length)
                cmbBoxProtection.Items.AddRange(new object[] { "None", "Password", "Certificate" });
            cmbBoxProtection.SelectedIndex = Array.IndexOf(m_index, settings.License_type);
            checkBoxCreatePackage.Checked = settings.CreatePackage;
            txtPassword.Text = settings.Password;
            txtCertificate.Text = settings.Certificate;
            m_chosenCertificateRecipient = settings.CertificateRecipient ?? string.Empty;
            chkBoxExport.Checked = settings.RightExport;
            chkBoxView.Checked = settings.RightView;
            chkBoxEdit.Checked = settings.RightEdit;
            chkBoxPrint.Checked = settings.RightPrint;
            checkBoxRemoveAll.Checked = settings.RemoveIModelsAfterPackaging;
            checkBoximodel.Checked = settings.CreateIModel;
            chkBoxExpires.Checked = settings.ExpiryTime > DateTime.MinValue;
            if (chkBoxExpires.Checked)
                dateTimePicker.Value = settings.ExpiryTime;
            if (!String.IsNullOrEmpty(settings.PackageFileFullPath))
                UpdatePackageFileName();
        }

        private void updatePackageFileFullPathToolTip(string folder)
        {
            toolTipPackageFileFullPath.SetToolTip(textBoxPackageFileDisplayName, folder);
        }

        /// <summary>Chooses the package's folder (on a click; the button's text change reaches here too); the package keeps its name.</summary>
        private void btnFolderBrowser_Click(object sender, EventArgs e)
        {
            if ((e is MouseEventArgs || btnFolderBrowser.Focused) && DialogResult.OK == folderBrowserDialog.ShowDialog())
            {
                m_currentPackageFileFullPath = Path.Combine(folderBrowserDialog.SelectedPath, Path.GetFileName(m_currentPackageFileFullPath ?? textBoxPackageFileDisplayName.Text));
                updatePackageFileFullPathToolTip(folderBrowserDialog.SelectedPath);
                m_settingsManager.IsDirty = true;
            }
        }

        private void btnEmbedFilesBrowser_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Multiselect = true })
                if (DialogResult.OK == dialog.ShowDialog())
                    m_settingsManager.IsDirty = true;
        }

        /// <summary>Chooses the certificate of the package's recipient, from a file or from the store.</summary>
        private void certificateSelection(bool fromFile)
        {
            string file = null;
            if (fromFile)
            {
                using (OpenFileDialog dialog = new OpenFileDialog { Filter = "Certificates (*.cer)|*.cer" })
                    if (DialogResult.OK == dialog.ShowDialog())
                        file = dialog.FileName;
            }
            else
            {
                System.Security.Cryptography.X509Certificates.X509Store store = new System.Security.Cryptography.X509Certificates.X509Store();
                store.Open(System.Security.Cryptography.X509Certificates.OpenFlags.ReadOnly);
                if (0 < store.Certificates.Count)
                    file = store.Certificates[0].Subject;
                store.Close();
            }
            if (null == file)
                return;
            txtCertificate.Text = file;
            m_chosenCertificateRecipient = Path.GetFileNameWithoutExtension(file);
            ValidatePackageSetttings();
        }
    }

    public partial class PublishSettingsControl
    {
        private void PublishSettingsControl_Load(object sender, EventArgs e)
        {
            m_loading = true;
            Init();
            m_loading = false;
            ValidatePublishSettings();
        }

        /// <summary>Shows the current publish settings.</summary>
        private void Init()
        {
            PublishSettings settings = m_settingsManager.CurrentPublishSettings;
            cmbBoxPublishContent.SelectedIndex = (int)settings.GetContentSettings();
            checkBoxPublishDesignLinks.Checked = settings.PublishDesignLinks;
            UpdateSavedViewControl(settings.GetContentSettings());
            if (!String.IsNullOrEmpty(settings.PublishSavedViewName))
                cmbBoxSavedViews.SelectedItem = settings.PublishSavedViewName;
        }

        private void SettingsManager_LoadingSettings(object sender, SettingsEventArgs e)
        {
            m_loading = true;
            Init();
            m_loading = false;
            ValidatePublishSettings();
        }

        private void SettingsManager_ResetUISettings(object sender, EventArgs e)
        {
            m_loading = true;
            Init();
            m_loading = false;
        }

        /// <summary>The names of the active design file's saved views (its NamedView table).</summary>
        private static IList GetNamedViewList()
        {
            DesignFileData file = Bentley.MicroStation.Session.Instance.ActiveDesignFile;
            Dictionary<string, Dictionary<string, string>> views;
            if (null == file || !file.Tables.TryGetValue("NamedView", out views))
                return new List<string>();
            return new List<string>(views.Keys);
        }

        private void checkBoxCacheVisibleEdges_CheckedChanged(object sender, EventArgs e) { MarkDirty(); }
        private void checkBoxAcceptOutOfDateVECaches_CheckedChanged(object sender, EventArgs e) { MarkDirty(); }
        private void CheckBoxFilterDesignHistory_CheckedChanged(object sender, EventArgs e) { MarkDirty(); }
        private void CheckBoxRepublishAll_CheckedChanged(object sender, EventArgs e) { MarkDirty(); }

        private void cmbBoxViews_SelectedIndexChanged(object sender, EventArgs e)
        {
            MarkDirty();
            ValidatePublishSettings();
        }

        private void MarkDirty()
        {
            if (!m_loading)
                m_settingsManager.IsDirty = true;
        }
    }

    public partial class MainPublishDialog
    {
        /// <summary>Whether publishing may go on: the publish button is enabled only while both panels are valid.</summary>
        private bool AreDialogSettingsValid()
        {
            packageControl.ValidatePackageSetttings();
            return btnPublish.Enabled;
        }

        /// <summary>Opens a settings file and loads it.</summary>
        private void XMLSettingFileOpenDialog()
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "XML (*.xml)|*.xml", InitialDirectory = m_settingsManager.WorkingDirectory })
            {
                if (DialogResult.OK != dialog.ShowDialog())
                    return;
                m_settingsManager.LoadSettings(dialog.FileName);
                UpdateSettings();
            }
        }
    }
}

internal partial class FontFinder
{
    /// <summary>Lists the font files of the host's font folders (MS_FONTPATH) by kind.</summary>
    private void FindUsedFontFiles()
    {
        string paths = Bentley.Internal.MicroStation.Environment.ExpandVariable("MS_FONTPATH") ?? "";
        foreach (string folder in paths.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
        {
            if (!Directory.Exists(folder))
                continue;
            foreach (string file in Directory.GetFiles(folder))
            {
                string ext = Path.GetExtension(file).ToLowerInvariant();
                List<string> list = ".rsc" == ext ? m_usedRscFontFilesList : ".shx" == ext ? m_usedShxFontFilesList : ".ttf" == ext ? m_usedTTFFontFilesList : null;
                if (null != list && !list.Contains(file))
                    list.Add(file);
            }
        }
    }
}
