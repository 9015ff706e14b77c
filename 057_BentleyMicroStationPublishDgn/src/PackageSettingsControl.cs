/*
 * Hosts the package-publishing options and keeps them consistent: which protection type applies,
 * the access rights, the expiry, the package file name, and whether an iModel and a personal share
 * are produced. The checkbox and combo box handlers enable, hide or clear dependent controls, then
 * call ValidatePackageSetttings, which reports its result through the ValidPackageSettings event.
 * Load, and the settings manager's LoadingSettings and ResetUISettings events, refresh the
 * controls through Init. Only Load sets m_loading, so changes made while it refreshes do not mark
 * the settings manager dirty. PopulatePackageSettingsFromUI copies the current control state back
 * into a PackageSettings object.
 */
namespace Bentley.MicroStation.PublishDgn
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using Bentley.MicroStation.WinForms.Controls;

    public partial class PackageSettingsControl : UserControl
    {
        /// <summary>
        /// Source of the current package settings and of message strings, and the target of the
        /// IsDirty flag; its events are subscribed in the constructor and in the
        /// CurrentSettingsManager setter.
        /// </summary>
        private SettingsManager m_settingsManager;
        private System.Windows.Forms.CheckBox chkBoxShowPassword;
        /// <summary>
        /// Full package path taken from the current settings in UpdatePackageFileName; only its
        /// directory part is used by validation and tooltips.
        /// </summary>
        private string m_currentPackageFileFullPath;
        /// <summary>
        /// Must exist before InitializeComponent runs, because the designer code registers help
        /// text with it for many controls.
        /// </summary>
        private HelpTextController m_helpTextController;
        /// <summary>
        /// True only while PackageSettingsControl_Load runs, so handlers fired by Init there leave
        /// IsDirty unchanged.
        /// </summary>
        private bool m_loading;
        private System.Windows.Forms.Label lblEmbedDoc;
        private System.Windows.Forms.Button btnDocBrowse;
        private System.Windows.Forms.CheckBox checkBoximodel;
        /// <summary>
        /// Recipient passed with the certificate text to SetCertificate; the constructor starts it
        /// as an empty string.
        /// </summary>
        private string m_chosenCertificateRecipient;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelTop;
        private System.Windows.Forms.Label labelBlank;
        /// <summary>
        /// This and the next flag are read once in the constructor and decide whether the iModel
        /// and personal-share checkboxes can ever be enabled.
        /// </summary>
        private bool m_IsDgnDbImporterAvailable;
        private bool m_IsDgnDbImporterProgramSupported;
        private System.Windows.Forms.CheckBox checkBoxPersonalShare;
        /// <summary>
        /// False until IsBentleyConnectSupported runs in Load, so ValidateBentleyConnect disables
        /// personal sharing if it is called before then.
        /// </summary>
        private bool m_IsBentleyConnectSupported;
        /// <summary>
        /// Once a password check fails this becomes true, and later checks pass false for the
        /// second argument of protectApp_checkValidPassword; Load resets it.
        /// </summary>
        private bool m_alreadyShowedPasswordError;
        private System.Windows.Forms.CheckBox chkBoxExpires;
        private System.Windows.Forms.Label labelProtection;
        private System.Windows.Forms.DateTimePicker dateTimePicker;
        private System.Windows.Forms.Label lblCertificate;
        private System.Windows.Forms.Label labelDateString;
        private System.Windows.Forms.Button btnChooseCertificateFile;
        private System.Windows.Forms.Button btnChooseCertificate;
        private System.Windows.Forms.TextBox txtCertificate;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.CheckBox chkBoxPrint;
        private System.Windows.Forms.CheckBox chkBoxExport;
        private System.Windows.Forms.ComboBox cmbBoxProtection;
        private System.Windows.Forms.CheckBox chkBoxEdit;
        private System.Windows.Forms.CheckBox chkBoxView;
        private System.Windows.Forms.Label lblRights;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private System.Windows.Forms.Label lblidgn;
        private System.Windows.Forms.TextBox textBoxPackageFileDisplayName;
        private System.Windows.Forms.Label lblpackage;
        private System.Windows.Forms.CheckBox checkBoxRemoveAll;
        private System.Windows.Forms.Button btnFolderBrowser;
        private System.Windows.Forms.ToolTip toolTipPackageFileFullPath;
        private System.Windows.Forms.CheckBox checkBoxCreatePackage;
        /// <summary>
        /// Static reference set in InitializeComponent, so it always points at the checkbox of the
        /// most recently constructed instance.
        /// </summary>
        internal static System.Windows.Forms.CheckBox CheckBoxCreatePackage;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Maps a combo box position to a license type: 0 hides password and certificate fields, 1
        /// is password, 2 is certificate. Every lookup indexes it with SelectedIndex.
        /// </summary>
        private int[] m_index;

        #region Methods

        /// <summary>
        /// Sets the personal-share checkbox from importer and connect support and returns whether
        /// sharing is possible. Without importer availability and OS support, or without connect
        /// support, the box is cleared, disabled and given an explanatory tooltip, and the result
        /// is false. Otherwise it is enabled only while a package is being created, and checked to
        /// connectChecked only if the iModel box is checked.
        /// </summary>
        private Boolean ValidateBentleyConnect(Boolean connectChecked)
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PackageSettingsControl));
            if (this.m_IsDgnDbImporterAvailable && this.m_IsDgnDbImporterProgramSupported)
            {
                if (!m_IsBentleyConnectSupported)
                {
                    checkBoxPersonalShare.Checked = false;
                    checkBoxPersonalShare.Enabled = false;
                    this.toolTipPackageFileFullPath.SetToolTip(this.checkBoxPersonalShare, resources.GetString("checkBoxPersonalShare.ToolTipTextNotAvailableWithoutConnect"));
                    return false;
                }

                // Enabling follows the create-package box, but the checked state is set separately
                // below, so a disabled box can still stay checked when an iModel is requested.
                checkBoxPersonalShare.Enabled = checkBoxCreatePackage.Checked;
           
                if (checkBoximodel.Checked)
                    checkBoxPersonalShare.Checked = connectChecked;
                else checkBoxPersonalShare.Checked = false;

                // The help text is updated only when the box is usable; the disabled case changes
                // just the tooltip, which groupBox_MouseHover shows for disabled controls.
                if (checkBoxCreatePackage.Checked)
                {
                    toolTipPackageFileFullPath.SetToolTip(this.checkBoxPersonalShare, resources.GetString("checkBoxPersonalShare.ToolTipText"));
                    m_helpTextController.SetHelpTextForControl(checkBoxPersonalShare, resources.GetString("checkBoxPersonalShare.ToolTipText"));
                }
                else if (!checkBoxCreatePackage.Checked)
                {
                    toolTipPackageFileFullPath.SetToolTip(this.checkBoxPersonalShare, resources.GetString("checkBoxPersonalShare.ToolTipTextNotAvailableWithoutPackagedIModel"));
                }
                return true;
            }
            else
            {
                checkBoxPersonalShare.Checked = false;
                checkBoxPersonalShare.Enabled = false;
                this.toolTipPackageFileFullPath.SetToolTip(this.checkBoxPersonalShare, resources.GetString("checkBoximodel.ToolTipTextNotAvailable"));
                return false;
            } 
        }

        /// <summary>
        /// Caches the result of Module1.uv in m_IsBentleyConnectSupported, which
        /// ValidateBentleyConnect reads.
        /// </summary>
        private bool IsBentleyConnectSupported()
        {
            m_IsBentleyConnectSupported = Module1.uv();
            return m_IsBentleyConnectSupported;
        }

        /// <summary>
        /// Probes importer availability, builds the designer controls, then subscribes to the
        /// settings manager's events. If any step throws, the finally block disposes the base
        /// control so a partly built control is released before the exception propagates.
        /// </summary>
        public PackageSettingsControl(SettingsManager settingsManager)
        {
            Boolean allocCompleted = false;
            try
            {
                {

                    // These probes run once per instance; later code only reads the cached flags.
                    m_IsDgnDbImporterAvailable = Module1.isDgnDbImporterAvailable();
                    m_IsDgnDbImporterProgramSupported = Module1.isCurrentOSSupportsDgnDbImporter();

                    m_settingsManager = settingsManager;

                    m_helpTextController = new HelpTextController();

                    // Update Certificate Selection
                    m_chosenCertificateRecipient = string.Empty;

                    m_alreadyShowedPasswordError = false;

                    // Runs after m_helpTextController is created, because the designer code calls
                    // SetHelpTextForControl on it.
                    InitializeComponent();

                    // setup events for applying saved package settings
                    m_settingsManager.LoadingSettings += new SettingsManager.SettingsEventHandler(this.SettingsManager_LoadingSettings);
                    m_settingsManager.ResetUISettings += new SettingsManager.ResetUISettingsEventHandler(this.SettingsManager_ResetUISettings);
                }
                allocCompleted = true;
            }
            finally
            {
                if (!allocCompleted)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Replacing the manager subscribes this control's handlers to the new manager's
        /// LoadingSettings and ResetUISettings events.
        /// </summary>
        public SettingsManager CurrentSettingsManager
        {
            get { return m_settingsManager; }
            set {
                m_settingsManager = value;
                // setup events for applying saved package settings
                m_settingsManager.LoadingSettings += new SettingsManager.SettingsEventHandler(this.SettingsManager_LoadingSettings);
                m_settingsManager.ResetUISettings += new SettingsManager.ResetUISettingsEventHandler(this.SettingsManager_ResetUISettings);
            }
        }

        /// <summary>
        /// When disposing, the components container is released first, and base.Dispose runs in a
        /// finally block so the base cleanup still happens if that release throws.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if(disposing)
            {
                try 
                {
                    DisposeClassComponents();
                } 
                finally 
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        /// <summary>
        /// Disposes the container that owns the tooltip component; a null container is skipped.
        /// </summary>
        private void DisposeClassComponents()
        {
            System.ComponentModel.IContainer components = this.components;
            if (components != null)
            {
                components.Dispose();
            }
        }
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PackageSettingsControl));
            this.chkBoxExpires = new System.Windows.Forms.CheckBox();
            this.labelProtection = new System.Windows.Forms.Label();
            this.dateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.chkBoxShowPassword = new System.Windows.Forms.CheckBox();
            this.lblCertificate = new System.Windows.Forms.Label();
            this.labelDateString = new System.Windows.Forms.Label();
            this.btnChooseCertificateFile = new System.Windows.Forms.Button();
            this.btnChooseCertificate = new System.Windows.Forms.Button();
            this.txtCertificate = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.chkBoxPrint = new System.Windows.Forms.CheckBox();
            this.chkBoxExport = new System.Windows.Forms.CheckBox();
            this.cmbBoxProtection = new System.Windows.Forms.ComboBox();
            this.chkBoxEdit = new System.Windows.Forms.CheckBox();
            this.chkBoxView = new System.Windows.Forms.CheckBox();
            this.lblRights = new System.Windows.Forms.Label();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.lblidgn = new System.Windows.Forms.Label();
            this.textBoxPackageFileDisplayName = new System.Windows.Forms.TextBox();
            this.lblpackage = new System.Windows.Forms.Label();
            this.checkBoxRemoveAll = new System.Windows.Forms.CheckBox();
            this.btnFolderBrowser = new System.Windows.Forms.Button();
            this.toolTipPackageFileFullPath = new System.Windows.Forms.ToolTip(this.components);
            this.checkBoxCreatePackage = new System.Windows.Forms.CheckBox();
            CheckBoxCreatePackage = this.checkBoxCreatePackage;
            this.lblEmbedDoc = new System.Windows.Forms.Label();
            this.btnDocBrowse = new System.Windows.Forms.Button();
            this.checkBoximodel = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelTop = new System.Windows.Forms.TableLayoutPanel();
            this.labelBlank = new System.Windows.Forms.Label();
            this.checkBoxPersonalShare = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanelMain.SuspendLayout();
            this.tableLayoutPanelTop.SuspendLayout();
            this.SuspendLayout();
            this.MouseHover += new System.EventHandler(this.groupBox_MouseHover);
            // 
            // chkBoxExpires
            // 
            resources.ApplyResources(this.chkBoxExpires, "chkBoxExpires");
            this.chkBoxExpires.Name = "chkBoxExpires";
            this.chkBoxExpires.UseVisualStyleBackColor = true;
            this.m_helpTextController.SetHelpTextForControl(this.chkBoxExpires, resources.GetString("chkBoxExpires.ToolTipText"));
            this.chkBoxExpires.Click += new System.EventHandler(this.chkBoxExpires_CheckedChanged);
            // 
            // labelProtection
            // 
            resources.ApplyResources(this.labelProtection, "labelProtection");
            this.labelProtection.Name = "labelProtection";
            // 
            // dateTimePicker
            // 
            resources.ApplyResources(this.dateTimePicker, "dateTimePicker");
            this.dateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker.Name = "dateTimePicker";
            this.dateTimePicker.Value = new System.DateTime(2010, 2, 16, 0, 0, 0, 0);
            this.m_helpTextController.SetHelpTextForControl(this.dateTimePicker, resources.GetString("dateTimePicker.ToolTipText"));
            // 
            // chkBoxShowPassword
            // 
            resources.ApplyResources(this.chkBoxShowPassword, "chkBoxShowPassword");
            this.tableLayoutPanelMain.SetColumnSpan(this.chkBoxShowPassword, 2);
            this.chkBoxShowPassword.Name = "chkBoxShowPassword";
            this.chkBoxShowPassword.UseVisualStyleBackColor = true;
            this.m_helpTextController.SetHelpTextForControl(this.chkBoxShowPassword, resources.GetString("chkBoxShowPassword.ToolTipText"));
            this.chkBoxShowPassword.CheckedChanged += new System.EventHandler(this.chkBoxShowPassword_CheckedChanged);
            // 
            // lblCertificate
            // 
            resources.ApplyResources(this.lblCertificate, "lblCertificate");
            this.lblCertificate.Name = "lblCertificate";
            // 
            // labelDateString
            // 
            resources.ApplyResources(this.labelDateString, "labelDateString");
            this.tableLayoutPanelMain.SetColumnSpan(this.labelDateString, 2);
            this.labelDateString.Name = "labelDateString";
            // 
            // btnChooseCertificateFile
            // 
            resources.ApplyResources(this.btnChooseCertificateFile, "btnChooseCertificateFile");
            this.btnChooseCertificateFile.Image = global::Bentley.MicroStation.WinForms.Controls.MSWinFormUtilities.GetMSIconFromNameAsBitmap("File", new System.Drawing.Size(16, 16));
            this.btnChooseCertificateFile.Name = "btnChooseCertificateFile";
            this.btnChooseCertificateFile.UseVisualStyleBackColor = true;
            this.m_helpTextController.SetHelpTextForControl(this.btnChooseCertificateFile, resources.GetString("btnChooseCertificateFile.ToolTipText"));
            this.btnChooseCertificateFile.Click += new System.EventHandler(this.btnChooseCertificateFile_Click);
            // 
            // btnChooseCertificate
            // 
            resources.ApplyResources(this.btnChooseCertificate, "btnChooseCertificate");
            this.btnChooseCertificate.Image = global::Bentley.MicroStation.WinForms.Controls.MSWinFormUtilities.GetMSIconFromNameAsBitmap("Browse", new System.Drawing.Size(16, 16));
            this.btnChooseCertificate.Name = "btnChooseCertificate";
            this.btnChooseCertificate.UseVisualStyleBackColor = true;
            this.m_helpTextController.SetHelpTextForControl(this.btnChooseCertificate, resources.GetString("btnChooseCertificate.ToolTipText"));
            this.btnChooseCertificate.Click += new System.EventHandler(this.btnChooseCertificate_Click);
            // 
            // txtCertificate
            // 
            this.tableLayoutPanelMain.SetColumnSpan(this.txtCertificate, 2);
            resources.ApplyResources(this.txtCertificate, "txtCertificate");
            this.txtCertificate.Name = "txtCertificate";
            // 
            // lblPassword
            // 
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            // 
            // txtPassword
            // 
            this.tableLayoutPanelMain.SetColumnSpan(this.txtPassword, 2);
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.MaxLength = 80;
            this.txtPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
            this.txtPassword.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtPassword_KeyUp);
            // 
            // chkBoxPrint
            // 
            resources.ApplyResources(this.chkBoxPrint, "chkBoxPrint");
            this.chkBoxPrint.Name = "chkBoxPrint";
            this.chkBoxPrint.UseVisualStyleBackColor = true;
            this.m_helpTextController.SetHelpTextForControl(this.chkBoxPrint, resources.GetString("chkBoxPrint_StatusText"));
            // 
            // chkBoxExport
            // 
            resources.ApplyResources(this.chkBoxExport, "chkBoxExport");
            this.chkBoxExport.Name = "chkBoxExport";
            this.chkBoxExport.UseVisualStyleBackColor = true;
            this.m_helpTextController.SetHelpTextForControl(this.chkBoxExport, resources.GetString("chkBoxExport_StatusText"));
            // 
            // cmbBoxProtection
            // 
            this.tableLayoutPanelMain.SetColumnSpan(this.cmbBoxProtection, 2);
            this.cmbBoxProtection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBoxProtection.FormattingEnabled = true;
            resources.ApplyResources(this.cmbBoxProtection, "cmbBoxProtection");
            this.cmbBoxProtection.Name = "cmbBoxProtection";
            this.m_helpTextController.SetHelpTextForControl(this.cmbBoxProtection, resources.GetString("cmbBoxProtection.ToolTipText"));
            this.cmbBoxProtection.SelectedIndexChanged += new System.EventHandler(this.cmbBoxProtection_SelectedIndexChanged);
            // 
            // chkBoxEdit
            // 
            resources.ApplyResources(this.chkBoxEdit, "chkBoxEdit");
            this.chkBoxEdit.Name = "chkBoxEdit";
            this.chkBoxEdit.UseVisualStyleBackColor = true;
            this.m_helpTextController.SetHelpTextForControl(this.chkBoxEdit, resources.GetString("chkBoxEdit_StatusText"));
            // 
            // chkBoxView
            // 
            resources.ApplyResources(this.chkBoxView, "chkBoxView");
            this.chkBoxView.Name = "chkBoxView";
            this.chkBoxView.UseVisualStyleBackColor = true;
            this.m_helpTextController.SetHelpTextForControl(this.chkBoxView, resources.GetString("chkBoxView_StatusText"));
            // 
            // lblRights
            // 
            resources.ApplyResources(this.lblRights, "lblRights");
            this.lblRights.Name = "lblRights";
            // 
            // lblidgn
            // 
            resources.ApplyResources(this.lblidgn, "lblidgn");
            this.lblidgn.Name = "lblidgn";
            // 
            // textBoxPackageFileDisplayName
            // 
            this.tableLayoutPanelMain.SetColumnSpan(this.textBoxPackageFileDisplayName, 2);
            resources.ApplyResources(this.textBoxPackageFileDisplayName, "textBoxPackageFileDisplayName");
            this.textBoxPackageFileDisplayName.Name = "textBoxPackageFileDisplayName";
            this.textBoxPackageFileDisplayName.MouseLeave += new System.EventHandler(this.textBoxPackageFileDisplayName_MouseLeave);
            this.textBoxPackageFileDisplayName.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxPackageFileDisplayName_KeyUp);
            // 
            // lblpackage
            // 
            resources.ApplyResources(this.lblpackage, "lblpackage");
            this.lblpackage.Name = "lblpackage";
            // 
            // checkBoxRemoveAll
            // 
            resources.ApplyResources(this.checkBoxRemoveAll, "checkBoxRemoveAll");
            this.tableLayoutPanelMain.SetColumnSpan(this.checkBoxRemoveAll, 5);
            this.checkBoxRemoveAll.Name = "checkBoxRemoveAll";
            this.checkBoxRemoveAll.UseVisualStyleBackColor = true;
            this.m_helpTextController.SetHelpTextForControl(this.checkBoxRemoveAll, resources.GetString("checkBoxRemoveAll_StatusText"));
            // 
            // btnFolderBrowser
            // 
            resources.ApplyResources(this.btnFolderBrowser, "btnFolderBrowser");
            this.btnFolderBrowser.Image = global::Bentley.MicroStation.WinForms.Controls.MSWinFormUtilities.GetMSIconFromNameAsBitmap("Browse", new System.Drawing.Size(16, 16));
            this.btnFolderBrowser.Name = "btnFolderBrowser";
            this.btnFolderBrowser.UseCompatibleTextRendering = true;
            this.btnFolderBrowser.UseVisualStyleBackColor = true;
            this.m_helpTextController.SetHelpTextForControl(this.btnFolderBrowser, resources.GetString("btnFolderBrowser.ToolTipText"));
            this.btnFolderBrowser.TextChanged += new System.EventHandler(this.btnFolderBrowser_Click);
            this.btnFolderBrowser.Click += new System.EventHandler(this.btnFolderBrowser_Click);
            // 
            // checkBoxCreatePackage
            // 
            resources.ApplyResources(this.checkBoxCreatePackage, "checkBoxCreatePackage");
            this.checkBoxCreatePackage.Checked = true;
            this.checkBoxCreatePackage.CheckState = global::System.Windows.Forms.CheckState.Checked;
            this.tableLayoutPanelMain.SetColumnSpan(this.checkBoxCreatePackage, 2);
            this.checkBoxCreatePackage.Name = "checkBoxCreatePackage";
            this.checkBoxCreatePackage.UseVisualStyleBackColor = true;
            this.checkBoxCreatePackage.CheckedChanged += new System.EventHandler(this.checkBoxCreatePackage_CheckedChanged);
            this.m_helpTextController.SetHelpTextForControl(this.checkBoxCreatePackage, resources.GetString("checkBoxCreatePackage_StatusText"));
            // 
            // lblEmbedDoc
            // 
            resources.ApplyResources(this.lblEmbedDoc, "lblEmbedDoc");
            this.lblEmbedDoc.Name = "lblEmbedDoc";
            // 
            // btnDocBrowse
            // 
            resources.ApplyResources(this.btnDocBrowse, "btnDocBrowse");
            this.btnDocBrowse.Image = global::Bentley.MicroStation.WinForms.Controls.MSWinFormUtilities.GetMSIconFromNameAsBitmap("Browse", new System.Drawing.Size(16, 16));
            this.btnDocBrowse.Name = "btnDocBrowse";
            this.btnDocBrowse.UseCompatibleTextRendering = true;
            this.btnDocBrowse.UseVisualStyleBackColor = true;
            this.m_helpTextController.SetHelpTextForControl(this.btnDocBrowse, resources.GetString("btnDocBrowse.ToolTipText"));
            this.btnDocBrowse.Click += new System.EventHandler(this.btnEmbedFilesBrowser_Click);
            // 
            // checkBoximodel
            // 
            resources.ApplyResources(this.checkBoximodel, "checkBoximodel");
            this.tableLayoutPanelMain.SetColumnSpan(this.checkBoximodel, 5);
            this.checkBoximodel.Name = "checkBoximodel";
            this.checkBoximodel.UseVisualStyleBackColor = true;
            this.checkBoximodel.CheckedChanged += new System.EventHandler(this.checkBoximodel_CheckedChanged);
            // 
            // tableLayoutPanelMain
            // 
            resources.ApplyResources(this.tableLayoutPanelMain, "tableLayoutPanelMain");
            this.tableLayoutPanelMain.Controls.Add(this.lblPassword, 0, 6);
            this.tableLayoutPanelMain.Controls.Add(this.txtPassword, 1, 6);
            this.tableLayoutPanelMain.Controls.Add(this.checkBoxCreatePackage, 1, 0);
            this.tableLayoutPanelMain.Controls.Add(this.labelDateString, 3, 9);
            this.tableLayoutPanelMain.Controls.Add(this.txtCertificate, 1, 5);
            this.tableLayoutPanelMain.Controls.Add(this.chkBoxShowPassword, 3, 6);
            this.tableLayoutPanelMain.Controls.Add(this.checkBoximodel, 1, 12);
            this.tableLayoutPanelMain.Controls.Add(this.chkBoxExpires, 1, 9);
            this.tableLayoutPanelMain.Controls.Add(this.lblCertificate, 0, 5);
            this.tableLayoutPanelMain.Controls.Add(this.lblpackage, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.dateTimePicker, 2, 9);
            this.tableLayoutPanelMain.Controls.Add(this.checkBoxRemoveAll, 1, 11);
            this.tableLayoutPanelMain.Controls.Add(this.btnDocBrowse, 1, 2);
            this.tableLayoutPanelMain.Controls.Add(this.labelProtection, 0, 4);
            this.tableLayoutPanelMain.Controls.Add(this.chkBoxPrint, 2, 8);
            this.tableLayoutPanelMain.Controls.Add(this.textBoxPackageFileDisplayName, 1, 1);
            this.tableLayoutPanelMain.Controls.Add(this.chkBoxExport, 2, 7);
            this.tableLayoutPanelMain.Controls.Add(this.lblEmbedDoc, 0, 2);
            this.tableLayoutPanelMain.Controls.Add(this.cmbBoxProtection, 1, 4);
            this.tableLayoutPanelMain.Controls.Add(this.lblRights, 0, 7);
            this.tableLayoutPanelMain.Controls.Add(this.chkBoxView, 1, 7);
            this.tableLayoutPanelMain.Controls.Add(this.chkBoxEdit, 1, 8);
            this.tableLayoutPanelMain.Controls.Add(this.btnChooseCertificateFile, 4, 5);
            this.tableLayoutPanelMain.Controls.Add(this.btnChooseCertificate, 3, 5);
            this.tableLayoutPanelMain.Controls.Add(this.tableLayoutPanelTop, 3, 1);
            this.tableLayoutPanelMain.Controls.Add(this.checkBoxPersonalShare, 1, 13);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.MouseHover += new System.EventHandler(this.groupBox_MouseHover);
            // 
            // tableLayoutPanelTop
            // 
            resources.ApplyResources(this.tableLayoutPanelTop, "tableLayoutPanelTop");
            this.tableLayoutPanelMain.SetColumnSpan(this.tableLayoutPanelTop, 3);
            this.tableLayoutPanelTop.Controls.Add(this.lblidgn, 0, 0);
            this.tableLayoutPanelTop.Controls.Add(this.btnFolderBrowser, 1, 0);
            this.tableLayoutPanelTop.Controls.Add(this.labelBlank, 2, 0);
            this.tableLayoutPanelTop.Name = "tableLayoutPanelTop";
            // 
            // labelBlank
            // 
            resources.ApplyResources(this.labelBlank, "labelBlank");
            this.labelBlank.Name = "labelBlank";
            // 
            // checkBoxPersonalShare
            // 
            resources.ApplyResources(this.checkBoxPersonalShare, "checkBoxPersonalShare");
            this.tableLayoutPanelMain.SetColumnSpan(this.checkBoxPersonalShare, 5);
            this.checkBoxPersonalShare.Name = "checkBoxPersonalShare";
            this.checkBoxPersonalShare.UseVisualStyleBackColor = true;
            this.checkBoxPersonalShare.Checked = false;
            this.checkBoxPersonalShare.Click += new System.EventHandler(this.checkBoxPersonalShare_CheckedChanged);
            // 
            // PackageSettingsControl
            // 
            this.Controls.Add(this.tableLayoutPanelMain);
            resources.ApplyResources(this, "$this");
            this.Name = "PackageSettingsControl";
            this.Load += new System.EventHandler(this.PackageSettingsControl_Load);
            this.MouseMove += new MouseEventHandler(this.PackageSettingsControl_MouseMove);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            this.tableLayoutPanelTop.ResumeLayout(false);
            this.tableLayoutPanelTop.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Writes the control state into packageSettings. Only the credential that matches the
        /// license type is written: a certificate for type 2, a password for type 1, neither for
        /// type 0. ExpiryTime is written only when the expiry box is checked; otherwise the object
        /// keeps whatever value it already had.
        /// </summary>
        public void PopulatePackageSettingsFromUI(PackageSettings packageSettings) {
            packageSettings.CreatePackage = checkBoxCreatePackage.Checked;
            // Comes from m_currentPackageFileFullPath, so it reflects the last
            // UpdatePackageFileName call and not the text box.
            packageSettings.PackageFileFullPath = m_currentPackageFileFullPath;
            packageSettings.PackageFileDisplayName = textBoxPackageFileDisplayName.Text;
            int sel_item_index = m_index[cmbBoxProtection.SelectedIndex];
            packageSettings.License_type = sel_item_index;
            if (sel_item_index == 2)
                packageSettings.SetCertificate(txtCertificate.Text, m_chosenCertificateRecipient);
            else if(sel_item_index == 1)
                packageSettings.SetPassword(txtPassword.Text);

            packageSettings.RightExport = chkBoxExport.Checked;
            packageSettings.RightView = chkBoxView.Checked;
            packageSettings.RightEdit = chkBoxEdit.Checked;
            packageSettings.RightPrint = chkBoxPrint.Checked;
            packageSettings.RemoveIModelsAfterPackaging = checkBoxRemoveAll.Checked;
            packageSettings.CreateIModel = checkBoximodel.Checked;
            packageSettings.PublishShared = checkBoxPersonalShare.Checked;
            if (chkBoxExpires.Checked){
                DateTime expiryDt = dateTimePicker.Value;
                packageSettings.ExpiryTime = expiryDt;
            }
        }

        /// <summary>
        /// Collects each character of invalidName that is not allowed in a file name, once each and
        /// in order of first appearance. For example, "a?b?c*" yields "?*". If any are found,
        /// message 63 from the settings manager's string list is formatted with them and set as the
        /// name box tooltip; otherwise the tooltip is left unchanged.
        /// </summary>
        public void SetInvalidPackageFileFullPathToolTip(string invalidName){
            char[] invalid_chars = Path.GetInvalidFileNameChars();
            string uniqueInvalidChars = string.Empty;
            if (0 < invalidName.Length){
                for (int i = 0; i < invalidName.Length; i++) {
                    char invalid_ch = invalidName[i];
                    if (-1 != Array.IndexOf<char>(invalid_chars, invalid_ch)) {
                        if (-1 == uniqueInvalidChars.IndexOf(invalid_ch))
                            uniqueInvalidChars = uniqueInvalidChars + invalid_ch;
                    }
                }
            }

            if (0 != uniqueInvalidChars.Length){
                string tooltipMessage = String.Format(m_settingsManager.GetMessageFromStringList(63), uniqueInvalidChars);
                toolTipPackageFileFullPath.SetToolTip(this.textBoxPackageFileDisplayName, tooltipMessage);
            }
        }

        /// <summary>
        /// Reports validity through IsValidPackageSettings, which raises ValidPackageSettings. When
        /// no package is being created the settings always count as valid. Otherwise the credential
        /// for the selected protection type is checked first and the file name second, and the
        /// method stops at the first failure.
        /// </summary>
        public unsafe void ValidatePackageSetttings() {
            if (!checkBoxCreatePackage.Checked){
                IsValidPackageSettings = true;
                return;
            }
            bool isValid;
            // check password
            if (1 == m_index[cmbBoxProtection.SelectedIndex]) {
                IntPtr pwdPtr;
                // The password is copied into unmanaged ANSI memory for the native check; the
                // block below frees that memory after the call.
                sbyte* pwd = (sbyte*)Marshal.StringToHGlobalAnsi(txtPassword.Text).ToPointer();
                // A return value of 1 counts as valid. After the first failure the second argument
                // becomes false for the remaining calls until Load resets the flag.
                if (1 == Module1.protectApp_checkValidPassword(pwd, !m_alreadyShowedPasswordError))
                    isValid = true;
                else{
                    isValid = false;
                    m_alreadyShowedPasswordError = true;
                }
                // The buffer is freed whether or not the password passed.
                if(null != pwd) {
                    pwdPtr = new IntPtr((void*)pwd);
                    Marshal.FreeHGlobal(pwdPtr);
                }
            }
            else if((2 == m_index[cmbBoxProtection.SelectedIndex])
                && String.IsNullOrEmpty(txtCertificate.Text))
                isValid = false;
            else isValid = true;
            if (!isValid) {
                IsValidPackageSettings = false;
                return;
            }

            // check package file name
            do {
                // The name is trimmed before both checks, so a name made only of spaces counts as
                // empty.
                string fileName = textBoxPackageFileDisplayName.Text.Trim();
                if (String.IsNullOrEmpty(fileName)){
                    isValid = false;
                    break;
                }

                char[] invalidPathChars = (Path.GetInvalidFileNameChars() as char[]);
                // A name with no invalid characters refreshes the tooltip from the package
                // directory; otherwise SetInvalidPackageFileFullPathToolTip lists the invalid
                // characters.
                if (fileName.IndexOfAny(invalidPathChars) == -1) {  
                    string dirName = Path.GetDirectoryName(m_currentPackageFileFullPath);
                    updatePackageFileFullPathToolTip(dirName);
                    isValid = true;
                }
                else {
                    SetInvalidPackageFileFullPathToolTip(fileName);
                    isValid = false;
                }
            } while (false);
            IsValidPackageSettings = isValid;
        }

        /// <summary>
        /// Sets the iModel checkbox and its tooltip and help text. While creating a package, the
        /// box is enabled and set to IsCreateIModel only if the importer is available and the OS is
        /// supported; otherwise it is disabled and cleared. Without package creation it is always
        /// disabled but keeps IsCreateIModel. The tooltip reports an unsupported OS before an
        /// unavailable importer.
        /// </summary>
        public void ValidateCreateIModelSettings(Boolean IsCreateIModel) {
            string tooltipMessage;
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PackageSettingsControl));
            if (checkBoxCreatePackage.Checked){ // create package and create model
                if (m_IsDgnDbImporterAvailable && m_IsDgnDbImporterProgramSupported){
                    tooltipMessage = resources.GetString("checkBoximodel.ToolTipText");
                    checkBoximodel.Enabled = true;
                    checkBoximodel.Checked = IsCreateIModel;
                }
                else{
                    if (!m_IsDgnDbImporterProgramSupported) {
                        tooltipMessage = resources.GetString("checkBoximodel.ToolTipTextOSNotSupported");
                    }
                    else {
                        tooltipMessage = resources.GetString("checkBoximodel.ToolTipTextNotAvailable");
                    }
                    checkBoximodel.Enabled = false;
                    checkBoximodel.Checked = false;
                }
            }
            else {  // create package only
                if (!m_IsDgnDbImporterProgramSupported) {
                    tooltipMessage = resources.GetString("checkBoximodel.ToolTipTextOSNotSupported");
                }
                else {
                    tooltipMessage = resources.GetString("checkBoximodel.ToolTipTextNotAvailableWithoutPackagedIModel");
                }
                checkBoximodel.Enabled = false;
                checkBoximodel.Checked = IsCreateIModel;
            }
            this.toolTipPackageFileFullPath.SetToolTip(this.checkBoximodel, tooltipMessage);
            m_helpTextController.SetHelpTextForControl(checkBoximodel, tooltipMessage);
        }

        /// <summary>
        /// Raised each time ValidatePackageSetttings finishes, carrying the validity result.
        /// </summary>
        public event ValidPackageSettingsEventHandler ValidPackageSettings;
        protected virtual void OnValidPackageSettings(ValidPackageSettingsEventArgs e) {
            if (null != ValidPackageSettings)
                ValidPackageSettings(this, e);
        }

        /// <summary>
        /// Shows only the fields for the selected license type (none for 0, password for 1,
        /// certificate for 2), then revalidates, because the rules for the credential depend on the
        /// type.
        /// </summary>
        private void On_cmbBoxProtection_SelectedIndexChanged(object sender, System.EventArgs e) {
            int sel_item_index = m_index[cmbBoxProtection.SelectedIndex];
            if (sel_item_index == 0) {
                lblPassword.Visible = false;
                txtPassword.Visible = false;
                chkBoxShowPassword.Visible = false;

                lblCertificate.Visible = false;
                txtCertificate.Visible = false;
                btnChooseCertificate.Visible = false;
                btnChooseCertificateFile.Visible = false;
            }
            else if (sel_item_index == 1) {
                lblPassword.Visible = true;
                txtPassword.Visible = true;
                chkBoxShowPassword.Visible = true;

                lblCertificate.Visible = false;
                txtCertificate.Visible = false;
                btnChooseCertificate.Visible = false;
                btnChooseCertificateFile.Visible = false;
            }
            else if (sel_item_index == 2) {
                lblPassword.Visible = false;
                txtPassword.Visible = false;
                chkBoxShowPassword.Visible = false;

                lblCertificate.Visible = true;
                txtCertificate.Visible = true;
                btnChooseCertificate.Visible = true;
                btnChooseCertificateFile.Visible = true;
            }
            ValidatePackageSetttings();
        }

        /// <summary>
        /// Write-only; each assignment raises ValidPackageSettings, even when the value has not
        /// changed.
        /// </summary>
        private Boolean IsValidPackageSettings {
            set {
                if (value)
                    OnValidPackageSettings(new ValidPackageSettingsEventArgs(true));
                else
                    OnValidPackageSettings(new ValidPackageSettingsEventArgs(false));
            }
        }

        /// <summary>
        /// Revalidates on every edit; while loading, it revalidates but leaves IsDirty unchanged.
        /// </summary>
        private void txtPassword_TextChanged(object sender, System.EventArgs e) {
            ValidatePackageSetttings();
            if (!m_loading)
                m_settingsManager.IsDirty = true;
        }

        private void txtPassword_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
            ValidatePackageSetttings();
        }

        /// <summary>
        /// Wired to Click rather than CheckedChanged, so it runs only on user clicks and not when
        /// Checked is set in code.
        /// </summary>
        private void chkBoxExpires_CheckedChanged(object sender, System.EventArgs e) {
            dateTimePicker.Enabled = chkBoxExpires.Checked;
            if (!m_loading)
                m_settingsManager.IsDirty = true;
        }

        /// <summary>
        /// Wired to Click, so setting this box's Checked in code does not run it. Requesting a
        /// personal share forces the iModel box on.
        /// </summary>
        private void checkBoxPersonalShare_CheckedChanged(object sender, EventArgs e) {
            if (checkBoxPersonalShare.Checked) {
                checkBoximodel.Checked = true;
            }
            if (!m_loading)
                m_settingsManager.IsDirty = true;
        }

        /// <summary>
        /// Keeps the rule that a personal share needs an iModel: clearing the iModel box also
        /// clears the share. Because the share box uses Click, this change does not re-enter its
        /// handler.
        /// </summary>
        private void checkBoximodel_CheckedChanged(object sender, EventArgs e) {
            if (!checkBoximodel.Checked && checkBoxPersonalShare.Checked) {
                checkBoxPersonalShare.Checked = false;
            }
        }
        /// <summary>
        /// Refreshes the name tooltip from the directory of the current package path.
        /// </summary>
        private void textBoxPackageFileDisplayName_Leave(object sender, System.EventArgs e)
        {
            string dirName = Path.GetDirectoryName(m_currentPackageFileFullPath);
            updatePackageFileFullPathToolTip(dirName);
        }

        /// <summary>
        /// Applies the visibility and validation for the new type, then marks the settings dirty
        /// unless Load is running.
        /// </summary>
        private void cmbBoxProtection_SelectedIndexChanged(object sender, System.EventArgs e) {
            On_cmbBoxProtection_SelectedIndexChanged(sender, e);
            if (!m_loading)
                m_settingsManager.IsDirty = true;
        }

        /// <summary>
        /// This button and the next both call certificateSelection; the flag selects the file-based
        /// path (true) or the other path (false).
        /// </summary>
        private void btnChooseCertificate_Click(object sender, System.EventArgs e) {
            certificateSelection(false);
        }

        private void btnChooseCertificateFile_Click(object sender, System.EventArgs e) {
            certificateSelection(true);
        }

        /// <summary>
        /// Enables or disables every package option to match the create-package box. The expiry
        /// date picker is enabled only if both boxes are checked. It then re-derives the iModel and
        /// personal-share boxes, in that order, because ValidateBentleyConnect reads the iModel box
        /// that ValidateCreateIModelSettings has just set. It revalidates last.
        /// </summary>
        private void checkBoxCreatePackage_CheckedChanged(object sender, System.EventArgs e) {
            this.chkBoxExpires.Enabled = checkBoxCreatePackage.Checked;
            this.labelProtection.Enabled = checkBoxCreatePackage.Checked; 
            this.dateTimePicker.Enabled = chkBoxExpires.Checked && checkBoxCreatePackage.Checked;       
            this.chkBoxShowPassword.Enabled = checkBoxCreatePackage.Checked;
            this.lblCertificate.Enabled = checkBoxCreatePackage.Checked;
            this.labelDateString.Enabled = checkBoxCreatePackage.Checked;
            this.btnChooseCertificateFile.Enabled = checkBoxCreatePackage.Checked;
            this.btnChooseCertificate.Enabled = checkBoxCreatePackage.Checked;
            this.lblPassword.Enabled = checkBoxCreatePackage.Checked;
            this.txtPassword.Enabled = checkBoxCreatePackage.Checked;
            this.chkBoxPrint.Enabled = checkBoxCreatePackage.Checked;
            this.chkBoxExport.Enabled = checkBoxCreatePackage.Checked;
            this.cmbBoxProtection.Enabled = checkBoxCreatePackage.Checked;
            this.lblRights.Enabled = checkBoxCreatePackage.Checked;
            this.lblidgn.Enabled = checkBoxCreatePackage.Checked;
            this.textBoxPackageFileDisplayName.Enabled = checkBoxCreatePackage.Checked;
            this.lblpackage.Enabled = checkBoxCreatePackage.Checked;
            this.checkBoxRemoveAll.Enabled = checkBoxCreatePackage.Checked;
            this.btnFolderBrowser.Enabled = checkBoxCreatePackage.Checked;
            ComponentResourceManager resources;
            resources = new ComponentResourceManager(typeof(PackageSettingsControl));
            string tooltipMessage = resources.GetString("btnDocBrowse.ToolTipText");

            this.toolTipPackageFileFullPath.SetToolTip(this.btnDocBrowse, tooltipMessage);
            m_helpTextController.SetHelpTextForControl(btnDocBrowse, tooltipMessage);

            this.lblEmbedDoc.Enabled = checkBoxCreatePackage.Checked;
            this.btnDocBrowse.Enabled = checkBoxCreatePackage.Checked;

            ValidateCreateIModelSettings(this.checkBoximodel.Checked);
            ValidateBentleyConnect(this.checkBoxPersonalShare.Checked);
            ValidatePackageSetttings();
            if (!m_loading)
                m_settingsManager.IsDirty = true;
        }

        /// <summary>
        /// Load sequence: set m_loading, refresh controls through Init and validate, then cache
        /// connect support before ValidateBentleyConnect reads it, seeding the share box from the
        /// saved PublishShared value.
        /// </summary>
        private void PackageSettingsControl_Load(object sender, System.EventArgs e)
        {
            m_alreadyShowedPasswordError = false;
            m_loading = true;
            Init();
            ValidatePackageSetttings();
            IsBentleyConnectSupported();
            ValidateBentleyConnect(m_settingsManager.CurrentPackageSettings.PublishShared);
            m_loading = false;
        }

        /// <summary>
        /// Reloaded settings are pushed into the controls and then revalidated; m_loading is not
        /// set here.
        /// </summary>
        private void SettingsManager_LoadingSettings(object sender, SettingsEventArgs e)
        {
            Init();
            ValidatePackageSetttings();
        }

        /// <summary>
        /// Refreshes the controls from the settings without revalidating.
        /// </summary>
        private void SettingsManager_ResetUISettings(object sender, EventArgs e)
        {
            Init();
        }

        /// <summary>
        /// Copies the saved display name and full path into the control and limits the name length
        /// so that directory plus name plus extension fits. For example, a directory of 6
        /// characters gives a MaxLength of 253 - 15 - 6 = 232. The tooltip then shows the full
        /// path.
        /// </summary>
        public void UpdatePackageFileName()
        {
            textBoxPackageFileDisplayName.Text = m_settingsManager.CurrentPackageSettings.PackageFileDisplayName;
             string tmpPath = m_settingsManager.CurrentPackageSettings.PackageFileFullPath;
             m_currentPackageFileFullPath = tmpPath;
             string name1 = Path.GetDirectoryName(tmpPath);
             textBoxPackageFileDisplayName.MaxLength = 253 - ((int)GetMaxExtensionLength()) - name1.Length;
             toolTipPackageFileFullPath.SetToolTip(this.textBoxPackageFileDisplayName, m_currentPackageFileFullPath);
        }

        private void textBoxPackageFileDisplayName_KeyUp(object sender, KeyEventArgs e){
            ValidatePackageSetttings();
        }

        private void textBoxPackageFileDisplayName_MouseLeave(object sender, EventArgs e){
            ValidatePackageSetttings();
        }

        /// <summary>
        /// Hides the package tooltip when the pointer is over none of this control's direct
        /// children.
        /// </summary>
        private void PackageSettingsControl_MouseMove(object sender, MouseEventArgs e)
        {
            Cursor.ToString();
            Point mouseLocation = Cursor.Position;
            Point controlLocation = this.PointToClient(mouseLocation);
            Control control = this.GetChildAtPoint(controlLocation);
            if (control == null) 
            {
                this.toolTipPackageFileFullPath.Hide(this);
            }
            return;

        }

        /// <summary>
        /// Disabled controls do not get their own hover events, so the hovered container looks up
        /// the child under the pointer and, if that child is disabled, shows its tooltip at the
        /// child's centre. Over no child, the tooltip is hidden.
        /// </summary>
        private void groupBox_MouseHover(object sender, System.EventArgs e)
        {
            Control group = (Control)sender;
            Cursor.ToString();
            Point mouseLocation = Cursor.Position;
            Point controlLocation = group.PointToClient(mouseLocation);
            Control control = group.GetChildAtPoint(controlLocation);
            if (control != null) {
                if (!control.Enabled) {
                    string tooltipString = this.toolTipPackageFileFullPath.GetToolTip(control);
                    toolTipPackageFileFullPath.Show(tooltipString, control, control.Width / 2, control.Height / 2);
                }
            } 
           else this.toolTipPackageFileFullPath.Hide(this);
        }

        /// <summary>
        /// Fixed length reserved for the file extension when UpdatePackageFileName limits the name
        /// length.
        /// </summary>
        private uint GetMaxExtensionLength() {
            return 15;
        }

        private void chkBoxShowPassword_CheckedChanged(object sender, EventArgs e) {
            // A PasswordChar of '\0' shows the text unmasked; '*' masks each character.
            this.txtPassword.PasswordChar = chkBoxShowPassword.Checked ? (char)'\x0' : (char)'*';
        }

        #endregion
    }
}
