/*
 * Dialog that edits a working copy of the persistent markup settings: the search path mode and the
 * folders picked in the dialog, the page layout file and template name, the markup name expression
 * and sequence digit count, and the view resolution. The constructor builds the controls, swaps
 * three buttons for icon toggles, applies localized text, loads the settings and then fills the
 * name combos. Selecting items in those combos fires handlers that write back into the working
 * copy, so this order matters. Nothing reaches storage until OK is clicked or Yes is answered
 * before a template edit. Controls whose configuration variable is locked are disabled, and
 * browser mode hides all but the search path group and the OK and Cancel buttons.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

using Bentley.Markup;
using Bentley.UI.Controls.WinForms;

using Bentley.Internal.MicroStation;
using Bentley.Internal.MicroStation.Interop;

using Bentley.MicroStation.WinForms;

using Timer = System.Threading.Timer;

namespace Bentley.MarkupManager
{
    /// <summary>
    /// Every control handler writes straight into m_settings, and it is written to storage only in
    /// okButton_Click and in HandleUnsavedSettings when Yes is chosen.
    /// </summary>
    public class MarkupSettingsForm : Adapter
    {
        /// <summary>
        /// Kept as fields because LoadPaths enables or disables them whenever the search path mode
        /// changes; the designer buttons they replace are no longer on the form.
        /// </summary>
        private IconToggle markupsPathBrowseIconToggle;
        private IconToggle markupsPathDeleteIconToggle;
        /// <summary>
        /// Working copy built from the persistent settings in LoadSettings; it is null until then,
        /// so no handler that reads it may run earlier.
        /// </summary>
        private MarkupSettings m_settings;

        private IContainer components;
        /// <summary>
        /// P/Invoke into the host's native library, using the cdecl convention and an ANSI string;
        /// by default the bool result is marshalled as a four-byte Win32 BOOL. A true result is
        /// used throughout to disable the control bound to that variable.
        /// </summary>
        [DllImport("ustation.dll", EntryPoint="mdlSystem_isCfgVarLocked", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)] public static extern bool mdlSystem_isCfgVarLocked(string cfgVarName);

        private Button markupsPathBrowseButton;
        private Button okButton;
        private Button cancelButton;
        private Button pageLayoutFileBrowseButton;
        private Label m_templateFileLabel;
        private Panel pageLayoutFilePanel;
        private TextBox pageLayoutFileTextBox;
        private Label m_templateNameLabel;
        private GroupBox m_markupsPathGroupBox;
        private TemplateComboBox pageLayoutNameComboBox;
        private Button markupsPathDeleteButton;
        private ComboBox searchPathComboBox;
        private ListBox markupsPathListBox;
        private FlowLayoutPanel searchPathButtonsPanel;
        private Panel pageLayoutNamePanel;
        private Button m_editTemplateButton;
        private TrackBar m_resolutionSlider;
        private Label m_lowResolutionLabel;
        private Label m_resolutionValueLabel;
        private Label m_highResolutionLabel;
        private Label m_viewResolutionLabel;
        private FlowLayoutPanel buttonPanel;
        private Panel searchPathPanel;
        private Panel sliderPanel;
        private Panel sliderWithLabel;
        private TableLayoutPanel table;
        private GroupBox markupNameGroupBox;
        private ComboBox markupBaseNameExpressionComboBox;
        private ComboBox markupNameSequenceComboBox;
        private TextBox markupNameExampleTextBox;

        public MarkupSettingsForm()
        {
            this.InitializeComponent();

            // Images must be set first, since ReplaceButtonWithIconToggle copies btn.Image into
            // the toggle.
            this.markupsPathBrowseButton.Image = MarkupManagerAddIn.GetIconBitmapByName("Browse", new Size(16, 16));
            this.markupsPathDeleteButton.Image = MarkupManagerAddIn.GetIconBitmapByName("Delete", new Size(16, 16));
            this.pageLayoutFileBrowseButton.Image = MarkupManagerAddIn.GetIconBitmapByName("Browse", new Size(16, 16));

            // Each button is replaced by a toggle carrying the same click handler, and only the
            // toggle stays on the form.
            this.markupsPathBrowseIconToggle = ReplaceButtonWithIconToggle(this.markupsPathBrowseButton, this.markupsPathBrowseButton_Click);
            this.markupsPathBrowseIconToggle.CustomToolTipText = MarkupManagerAddIn.GetLocalizedString("TOOLTIP_MarkupsPathBrowseButton");
            this.markupsPathDeleteIconToggle = ReplaceButtonWithIconToggle(this.markupsPathDeleteButton, this.markupsPathDeleteButton_Click);
            this.markupsPathDeleteIconToggle.CustomToolTipText = MarkupManagerAddIn.GetLocalizedString("TOOLTIP_MarkupsPathDeleteButton");
            var pageLayoutFileBrowseIconToggle = ReplaceButtonWithIconToggle(this.pageLayoutFileBrowseButton, this.pageLayoutFileBrowseButton_Click);
            pageLayoutFileBrowseIconToggle.CustomToolTipText = MarkupManagerAddIn.GetLocalizedString("TOOLTIP_PageLayoutFileBrowseButton");
            // Browser mode hides the page layout, naming and resolution controls, leaving the
            // search path group and the OK and Cancel buttons.
            if (MarkupManagerAddIn.IsMarkupBrowserMode)
            {
                this.pageLayoutFileBrowseButton.Visible = false;
                this.m_templateFileLabel.Visible = false;
                this.pageLayoutNamePanel.Visible = false;
                this.m_templateNameLabel.Visible = false;
                this.pageLayoutFilePanel.Visible = false;
                this.markupNameGroupBox.Visible = false;
                this.m_viewResolutionLabel.Visible = false;
                this.sliderPanel.Visible = false;
            }
            else
            {
                // files used for rendering
                if (mdlSystem_isCfgVarLocked("MS_MARKUPSHEETSEED"))
                {
                    // Only the browse toggle is disabled; the file text box is read-only, so the
                    // browse dialog is the one way the file is changed here.
                    pageLayoutFileBrowseIconToggle.Enabled = false;
                }

                if (mdlSystem_isCfgVarLocked("MS_MARKUPSHEETSEEDNAME"))
                {
                    this.pageLayoutNameComboBox.Enabled = false;
                }

                if (mdlSystem_isCfgVarLocked("MS_MARKUPVIEWRESOLUTION"))
                {
                    // Disabling the panel disables both the slider and its value label.
                    this.sliderWithLabel.Enabled = false;
                }
            }

            // These match the range set in InitializeComponent, 200 to 1200 pixels.
            this.m_resolutionSlider.Maximum = 1200;
            this.m_resolutionSlider.Minimum = 200;

            // ApplyLocalization must run before LoadSettings, because it replaces the search path
            // combo items that LoadSettings then selects by index; LoadSettings must run before
            // the two Fill calls, which read m_settings and trigger handlers that write to it.
            ApplyLocalization();
            this.LoadSettings();
            FillMarkupNameExpressionCombo();
            FillMarkupNameDigitCombo();
            SelectMarkupSequenceComboBoxItem();

            // Help namespace and tag come from expanded configuration variables.
            base.SetHelpInfo(MdlConfigVar.GetExpandedConfigVar("_USTN_HELPNAMESPACE"), MdlConfigVar.GetExpandedConfigVar("_USTN_HELPTAG_MARKUP_SETTINGS"));
        }

        /// <summary>
        /// Maps NameDigits to a combo index clamped to the list; the resulting SelectedIndexChanged
        /// writes NameDigits back from the item text length. Example: NameDigits 3 gives index 2,
        /// item "001", length 3; NameDigits 7 is clamped to index 3, item "0001", so NameDigits
        /// becomes 4.
        /// </summary>
        private void SelectMarkupSequenceComboBoxItem()
        {
            int digits = this.m_settings.NameDigits - 1;

            if (digits < 0)
            {
                digits = 0; // something went wrong, Settings.NameDigits should alway be positiv.
            }
            else if (digits >= this.markupNameSequenceComboBox.Items.Count)
            {
                digits = this.markupNameSequenceComboBox.Items.Count - 1;
            }
            this.markupNameSequenceComboBox.SelectedIndex = digits;
        }

        /// <summary>
        /// Separator items are skipped by the type test, so only ExpressionInfo entries can match.
        /// </summary>
        private void SelectNameExpression(string expression)
        {
            foreach (object o in this.markupBaseNameExpressionComboBox.Items)
            {
                if (o is ExpressionInfo)
                {
                    ExpressionInfo info = (ExpressionInfo)o;
                    // string.Equals on two strings is an ordinal, case-sensitive comparison.
                    if (string.Equals(this.m_settings.NameExpression, info.Name))
                    {
                        this.markupBaseNameExpressionComboBox.SelectedItem = info;
                        return;
                    }
                }
            }

            // expression not found set index to 0
            if (this.markupBaseNameExpressionComboBox.Items.Count > 0)
            {
                // The selection change runs the index handler, which stores this first expression
                // in m_settings when it is an ExpressionInfo; with an empty list nothing is
                // selected and m_settings keeps its value.
                this.markupBaseNameExpressionComboBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Rebuilds the expression list from MarkupNameExpressions, turning separator entries into
        /// separator items, then selects the stored expression. BeginUpdate and EndUpdate suppress
        /// redraw while the items are added.
        /// </summary>
        private void FillMarkupNameExpressionCombo()
        {
            this.markupBaseNameExpressionComboBox.BeginUpdate();
            this.markupBaseNameExpressionComboBox.Items.Clear();
            
            foreach (ExpressionInfo exp in Markup.MarkupAddin.MarkupNameExpressions)
            {
                if (!exp.IsSeperator)
                {
                    this.markupBaseNameExpressionComboBox.Items.Add(exp);
                }
                else
                {
                    // add a non-focusable separator
                    SeparatorListBoxItem line = new SeparatorListBoxItem();
                    line.DrawHotOnMouseOver = false;
                    this.markupBaseNameExpressionComboBox.Items.Add(line);
                }
            }

            // make sure nameExpression initial not null
            string nameExpression = this.m_settings.NameExpression;
            if (nameExpression == null)
                nameExpression = string.Empty;
            
            this.SelectNameExpression(nameExpression);

            // A locked expression variable leaves the selection visible but disabled.
            if (mdlSystem_isCfgVarLocked("MS_MARKUPNAMEEXPRESSION"))
            {
                this.markupBaseNameExpressionComboBox.Enabled = false;
            }
            this.markupBaseNameExpressionComboBox.EndUpdate();
        }

        /// <summary>
        /// Replaces the four designer items with generated ones. The item text length is what
        /// markupNameSequenceComboBox_SelectedIndexChanged stores as NameDigits, so the items must
        /// stay in order of increasing length for index plus one to equal the digit count.
        /// </summary>
        private void FillMarkupNameDigitCombo()
        {
            this.markupNameSequenceComboBox.Items.Clear();
            for (int i = 1; i <= 4; ++i)
            {
                // The doubled braces give a literal pattern: for i = 3 the format string is
                // "{0:000}", which formats 1 as "001".
                string formatString = string.Format("{{0:{0}}}", new string('0', i));
                this.markupNameSequenceComboBox.Items.Add(string.Format(formatString, 1));
            }

            if (mdlSystem_isCfgVarLocked("MS_MARKUPNAMESEQUENCEDIGITS"))
            {
                this.markupNameSequenceComboBox.Enabled = false;
            }
        }

        /// <summary>
        /// Set by refreshMarkupNameExample; it starts true, so before the first example is built OK
        /// depends only on templates being available.
        /// </summary>
        private bool isMarkupNameValid = true;

        /// <summary>
        /// OK needs at least one template and a name expression that produced an example name;
        /// HandleUnsavedSettings reuses this state to decide whether saving is offered.
        /// </summary>
        private void SetOkButtonEnableState()
        {
            this.okButton.Enabled = ((this.pageLayoutNameComboBox.Items.Count > 0) && this.isMarkupNameValid);
        }

        /// <summary>
        /// Builds the working copy, then pushes each value into its control; the control events
        /// that follow write the values back, so afterwards m_settings reflects any snapping or
        /// fallback the controls applied.
        /// </summary>
        private void LoadSettings()
        {
            this.m_settings = new MarkupSettings(Markup.MarkupAddin.PersistentSettings);

            // ResolutionChanged is also called directly, because setting the slider to a value it
            // already holds raises no ValueChanged. A PreviewSize outside 200 to 1200 makes the
            // TrackBar throw.
            this.m_resolutionSlider.Value = this.m_settings.PreviewSize;
            this.ResolutionChanged(this, null);

            // Setting SelectedIndex raises SelectedIndexChanged, which runs LoadPaths and fills
            // the path list; that needs the icon toggles, already created in the constructor. Any
            // other PathSource value leaves the combo without a selection and the list empty.
            switch (this.m_settings.SearchPathSource)
            {
                case PathSource.CfgVar:
                    this.searchPathComboBox.SelectedIndex = 0; break;
                case PathSource.CfgVarAndDialog:
                    this.searchPathComboBox.SelectedIndex = 1; break;
                case PathSource.Dialog:
                    this.searchPathComboBox.SelectedIndex = 2; break;
            }

            this.pageLayoutFileTextBox.Text = this.m_settings.DgnLib;
            // The combo is loaded from the stored library before UpdateTemplate picks the template
            // in it.
            this.pageLayoutNameComboBox.Load(this.m_settings.DgnLib);

            this.UpdateTemplate(this.m_settings.TemplateName);
        }

        /// <summary>
        /// Replaces every label text with its localized string; the search path items are rebuilt
        /// in the order LoadSettings and LoadPaths map PathSource to indices: configured,
        /// configured plus selected, selected.
        /// </summary>
        private void ApplyLocalization()
        {
            this.m_templateFileLabel.Text = MarkupManagerAddIn.GetLocalizedString("LABEL_PageLayoutFile");
            this.m_templateNameLabel.Text = MarkupManagerAddIn.GetLocalizedString("LABEL_PageLayoutName");
            this.m_viewResolutionLabel.Text = MarkupManagerAddIn.GetLocalizedString("LABEL_MarkupViewResolution");
            this.m_lowResolutionLabel.Text = MarkupManagerAddIn.GetLocalizedString("LABEL_Low");
            this.m_highResolutionLabel.Text = MarkupManagerAddIn.GetLocalizedString("LABEL_High");

            this.Text = MarkupManagerAddIn.GetLocalizedString("LABEL_MarkupSettings");
            this.okButton.Text = MarkupManagerAddIn.GetLocalizedString("LABEL_OK");
            this.cancelButton.Text = MarkupManagerAddIn.GetLocalizedString("LABEL_Cancel");
            this.m_markupsPathGroupBox.Text = MarkupManagerAddIn.GetLocalizedString("LABEL_MarkupsSearchPath");
            this.m_editTemplateButton.Text = MarkupManagerAddIn.GetLocalizedString("LABEL_EditTemplate");
            this.markupNameGroupBox.Text = MarkupManagerAddIn.GetLocalizedString("LABEL_MarkupName");

            this.searchPathComboBox.Items.Clear();
            this.searchPathComboBox.Items.AddRange(new object[] {
                    MarkupManagerAddIn.GetLocalizedString("LABEL_ConfiguredPath"),
                    MarkupManagerAddIn.GetLocalizedString("LABEL_ConfiguredPathAndSelectedPaths"),
                    MarkupManagerAddIn.GetLocalizedString("LABEL_SelectedPaths")});
        }

        /// <summary>
        /// Builds an IconToggle with the button's size, name, image, tab index, location and
        /// anchor, attaches clickHandler, adds it to the button's parent and then removes the
        /// button. The button must already have a parent, and its image must be set beforehand.
        /// </summary>
        public static IconToggle ReplaceButtonWithIconToggle(Button btn, EventHandler clickHandler)
        {
            var toggle = new IconToggle(btn.Size);

            toggle.Name = btn.Name;
            toggle.ButtonIcon = btn.Image as Bitmap;
            toggle.Click += clickHandler;
            toggle.AutoCheck = false;
            toggle.AutoSize = true;
            toggle.CheckedPresentationMode = CheckedPresentationMode.Full;
            toggle.BorderDrawOption = BorderDrawOption.HoverOnly;
            toggle.TabIndex = btn.TabIndex;

            var parent = btn.Parent;
            parent.Controls.Add(toggle);
            toggle.Location = btn.Location;
            toggle.Anchor = btn.Anchor;
            parent.Controls.Remove(btn);

            return toggle;
        }

        /// <summary>
        /// Tries to select the named template; if it is absent and the list has items, the first is
        /// selected. Any selection change runs pageLayoutNameComboBox_SelectedValueChanged, so
        /// m_settings.TemplateName then holds the shown name. hasTemplates is read before selecting
        /// and also drives OK and Edit Template.
        /// </summary>
        private void UpdateTemplate(string strPageLayoutName)
        {
            bool hasTemplates = (this.pageLayoutNameComboBox.Items.Count > 0);
            if (!this.pageLayoutNameComboBox.SelectTemplate(strPageLayoutName, false))
            {
                if (hasTemplates)
                {
                    this.pageLayoutNameComboBox.SelectedIndex = 0;
                }
            }
            this.SetOkButtonEnableState();

            this.m_editTemplateButton.Enabled = hasTemplates;
        }

        /// <summary>
        /// The button's DialogResult is OK, so the form closes once this returns.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            // OK saves, as does Yes before a template edit. Cancel or closing the dialog discards
            // m_settings.
            this.m_settings.WriteToStorage(Markup.MarkupAddin.PersistentSettings);
        }

        /// <summary>
        /// Separator items are not ExpressionInfo; picking one puts the selection back to the
        /// stored expression, so a separator never stays selected and NameExpression never takes
        /// its value.
        /// </summary>
        private void markupBaseNameExpressionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.markupBaseNameExpressionComboBox.SelectedItem is ExpressionInfo)
            {
                this.m_settings.NameExpression = ((ExpressionInfo)this.markupBaseNameExpressionComboBox.SelectedItem).Name;
                refreshMarkupNameExample();
            }
            else
            {
                this.SelectNameExpression(this.m_settings.NameExpression);
            }
        }

        /// <summary>
        /// NameDigits is the length of the item text, so "0001" gives 4.
        /// </summary>
        private void markupNameSequenceComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.m_settings.NameDigits = this.markupNameSequenceComboBox.Text.Length;
            refreshMarkupNameExample();
        }

        /// <summary>
        /// Asks the add-in to build a sample name from the current expression and digit count; a
        /// nonzero result shows a localized error in place of the example and disables OK until a
        /// valid combination is chosen.
        /// </summary>
        private void refreshMarkupNameExample()
        {
            string name;
            int exampleError = Markup.MarkupAddin.GenerateNewMarkupName(out name, this.m_settings.NameExpression, this.m_settings.NameDigits);
            if (exampleError != 0)
            {
                this.markupNameExampleTextBox.Text = MarkupManagerAddIn.GetLocalizedString("MSG_BadMarkupName");
                this.isMarkupNameValid = false;
            }
            else
            {
                this.markupNameExampleTextBox.Text = name;
                this.isMarkupNameValid = true;
            }
            this.SetOkButtonEnableState();
        }

        private delegate void markupsPathBrowseButton_ClickDelegate();

        private void markupsPathBrowseButton_Click(object sender, EventArgs e)
        {
            // BeginInvoke posts the handler to this form's message queue, so the folder dialog
            // opens after the toggle's Click event has returned.
            this.BeginInvoke(new markupsPathBrowseButton_ClickDelegate(markupsPathBrowseButton_ClickHandler));
        }

        /// <summary>
        /// The chosen folder is appended to DialogPaths under its display name and the list is
        /// reloaded. The moniker and the dialog parameters are disposed after the try block on both
        /// paths.
        /// </summary>
        private void markupsPathBrowseButton_ClickHandler()
        {
            MSDocumentManager mgr = MSDocumentManager.GetInstance();
            MSFolderMoniker path = null;
            MSDocumentOpenDialogParams opts = null;
            try
            {
                opts = new MSDocumentOpenDialogParams();
                opts.SetOpenCreate(FileListAttr.ONLY_DIRECTORIES);
                opts.SetDialogTitle(MarkupManagerAddIn.GetLocalizedString("LABEL_DialogTitleSelectMarkupsPath"));
                path = mgr.OpenFolderDialog(opts, FileListAttr.ONLY_DIRECTORIES,
                                            null, Bentley.Ustn.MSDocumentOpenMode.ReadOnly);
                if (path != null)
                {
                    this.m_settings.DialogPaths.Add(path.GetDisplayName());
                    this.LoadPaths();
                }
            }
            catch { }

            if (path != null)
            {
                path.Dispose();
            }
            if (opts != null)
            {
                opts.Dispose();
            }
        }

        /// <summary>
        /// Loops on the document dialog until a usable library is chosen or the dialog is
        /// cancelled, which returns null and leaves the settings unchanged. A managed document
        /// whose fetch fails, or a file with no templates, shows an error and reopens the dialog.
        /// </summary>
        private void pageLayoutFileBrowseButton_Click(object sender, EventArgs e)
        {
            MSDocumentManager mgr = MSDocumentManager.GetInstance();
            bool valid = false;

            using (MSDocumentOpenDialogParams options = new MSDocumentOpenDialogParams())
            {
                options.SetDialogTitle(MarkupManagerAddIn.GetLocalizedString("LABEL_DialogTitleSelectPageLayoutFile"));
                options.SetFilterInfoString(MarkupManagerAddIn.GetLocalizedString("FILTER_PageLayoutFile"));
                options.SetDefFileId(-101);
                options.SetOpenCreate(FileListAttr.WITH_NON_DGNLIB_EXTENSION);
                if (!string.IsNullOrEmpty(this.m_settings.DgnLib))
                {
                    // Starts the dialog in the folder of the current library when one is set.
                    options.SetDefaultDir(System.IO.Path.GetDirectoryName(this.m_settings.DgnLib));
                }

                do
                {
                    FileListAttr dialogOption = FileListAttr.WITH_DGN_EXTENSION | FileListAttr.IGNORE_EXTENSION |
                            FileListAttr.WITH_NON_DGNLIB_EXTENSION | FileListAttr.INCLUDE_OUTSIDE_SPECIFIED_DIRECTORY;

                    MSDocument selectedDoc = mgr.OpenDocumentDialog(options, dialogOption, Bentley.Ustn.MSDocumentOpenMode.ReadWrite);
                    if (selectedDoc == null)
                    {
                        return;
                    }

                    using (selectedDoc) // dispose even if we fail below
                    {
                        // IsDMSDocument short-circuits, so Fetch runs only for managed documents,
                        // and a nonzero result is treated as failure.
                        if (selectedDoc.IsDMSDocument() && selectedDoc.Fetch(MSDocumentFetchMode.ForceWithWorkspaceCheck) != 0)
                        {
                            MessageBox.Show(MarkupManagerAddIn.GetLocalizedString("ERR_PageLayoutNotAvailable"),
                                            MarkupManagerAddIn.GetLocalizedString("STR_Error"),
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                            // continue leaves the using block, disposing selectedDoc, and reopens
                            // the dialog because valid is still false.
                            continue;
                        }

                        using (MSDocumentMoniker selectedDocMoniker = selectedDoc.GetMoniker())
                        {
                            string dgnLibName = selectedDocMoniker.GetDisplayName();

                            IList<TemplateInfo> templates = TemplateControlHelper.GetTemplates(dgnLibName);
                            if (templates == null || templates.Count == 0)
                            {
                                MessageBox.Show(MarkupManagerAddIn.GetLocalizedString("ERR_TemplateDGNlibContainsNoTemplates"),
                                                MarkupManagerAddIn.GetLocalizedString("STR_Error"),
                                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                                continue;
                            }

                            // The combo is filled before UpdateTemplate, so the previous
                            // TemplateName is kept when the new library has it and the first
                            // template is selected otherwise.
                            this.pageLayoutNameComboBox.Load(templates);

                            this.pageLayoutFileTextBox.Text = dgnLibName;
                            this.m_settings.DgnLib = this.pageLayoutFileTextBox.Text;

                            this.UpdateTemplate(this.m_settings.TemplateName);

                            valid = true;
                        }
                    }
                } while (!valid);
            }
        }

        /// <summary>
        /// With nothing selected the button clears every dialog path; otherwise each selected entry
        /// is removed by its text. The list box allows several selections, and the loop changes
        /// only DialogPaths, not the items it iterates.
        /// </summary>
        private void markupsPathDeleteButton_Click(object sender, EventArgs e)
        {
            if (this.markupsPathListBox.SelectedItems.Count == 0)
            {
                this.m_settings.DialogPaths.Clear();
            }
            else
            {
                foreach (object obj in this.markupsPathListBox.SelectedItems)
                    this.m_settings.DialogPaths.Remove(obj.ToString());
            }
            this.LoadPaths();
        }

        private void searchPathComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.LoadPaths();
        }

        /// <summary>
        /// Syncs SearchPathSource with the combo index, then shows either the configured paths or
        /// the dialog paths; an index of -1 leaves SearchPathSource as it was. Switching modes does
        /// not clear DialogPaths, so selected folders come back when a dialog mode is chosen again.
        /// </summary>
        private void LoadPaths()
        {
            IEnumerable<string> paths;

            int index = this.searchPathComboBox.SelectedIndex;
            switch (index)
            {
                case 0:
                    this.m_settings.SearchPathSource = PathSource.CfgVar; break;
                case 1:
                    this.m_settings.SearchPathSource = PathSource.CfgVarAndDialog; break;
                case 2:
                    this.m_settings.SearchPathSource = PathSource.Dialog; break;
            }

            // Get paths to load
            if (this.m_settings.SearchPathSource == PathSource.CfgVar)
            {
                // Configured paths are only shown, so browse and delete, which act on DialogPaths,
                // are disabled in this mode.
                paths = this.m_settings.CfgVarPaths;
                this.markupsPathBrowseIconToggle.Enabled = false;
                this.markupsPathDeleteIconToggle.Enabled = false;
            }
            else
            {
                paths = this.m_settings.DialogPaths;
                this.markupsPathBrowseIconToggle.Enabled = true;
                this.markupsPathDeleteIconToggle.Enabled = true;
            }

            // Load Paths
            this.markupsPathListBox.Items.Clear();
            foreach (string path in paths)
                this.markupsPathListBox.Items.Add(path);
        }

        /// <summary>
        /// Keeps TemplateName equal to the shown text, including selections made in code by
        /// UpdateTemplate.
        /// </summary>
        private void pageLayoutNameComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            this.m_settings.TemplateName = this.pageLayoutNameComboBox.Text;
        }

        /// <summary>
        /// Result of HandleUnsavedSettings that tells editTemplateButton_Click whether to open the
        /// template.
        /// </summary>
        enum ContinueStatus { Continue, Cancel };
        /// <summary>
        /// Compares the dialog state with the stored settings before a template is opened. Cancel
        /// stops the edit, while any other answer continues, including No and the OK shown when
        /// saving is impossible. Yes writes the dialog settings before continuing.
        /// </summary>
        private ContinueStatus HandleUnsavedSettings()
        {
            // A fresh copy read from storage is compared with the working copy through
            // MarkupSettings.Equals; when they match no prompt is shown.
            MarkupSettings oldSettings = new MarkupSettings(Markup.MarkupAddin.PersistentSettings);

            if (oldSettings.Equals(this.m_settings))
            {
                return ContinueStatus.Continue;
            }

            DialogResult result;
            // The enabled state of OK stands for whether the current settings may be saved; when
            // it is false only OK and Cancel are offered.
            if (this.okButton.Enabled)
            {
                string title = MarkupManagerAddIn.GetLocalizedString("TITLE_SaveSettingsBeforeEdit");
                string message = MarkupManagerAddIn.GetLocalizedString("MSG_SaveSettingsBeforeEdit");

                result = MessageBox.Show(message, title, MessageBoxButtons.YesNoCancel);
                if (DialogResult.Yes == result)
                {
                    this.m_settings.WriteToStorage(Markup.MarkupAddin.PersistentSettings);
                }
            }
            else
            {
                string title = MarkupManagerAddIn.GetLocalizedString("TITLE_CannotSaveSettingsBeforeEdit");
                string message = MarkupManagerAddIn.GetLocalizedString("MSG_CannotSaveSettingsBeforeEdit");

                result = MessageBox.Show(message, title, MessageBoxButtons.OKCancel);
            }

            if (DialogResult.Cancel != result)
            {
                return ContinueStatus.Continue;
            }

            return ContinueStatus.Cancel;
        }

        /// <summary>
        /// Opens the template using the dialog's library and template name, even when the user
        /// declined to save them. The dialog closes only if OpenTemplate returns true, and closing
        /// this way does not run okButton_Click.
        /// </summary>
        private void editTemplateButton_Click(object sender, EventArgs e)
        {
            if (ContinueStatus.Cancel == HandleUnsavedSettings())
            {
                return;
            }

            if (Markup.MarkupAddin.OpenTemplate(this.m_settings.DgnLib, this.m_settings.TemplateName))
            {
                this.Close();
            }
        }

        /// <summary>
        /// Whatever PreviewSize stores is written back to the slider; that assignment raises
        /// ValueChanged again only if the value differs, and the second pass changes nothing, so
        /// the handler stops. The label text comes from the localized LABEL_Pixels format filled
        /// with PreviewSize. LoadSettings calls this directly with null arguments.
        /// </summary>
        private void ResolutionChanged(object sender, EventArgs e)
        {
            this.m_settings.PreviewSize = this.m_resolutionSlider.Value;
            this.m_resolutionSlider.Value = this.m_settings.PreviewSize; // Snap to nearest tick
            this.m_resolutionValueLabel.Text = string.Format(MarkupManagerAddIn.GetLocalizedString("LABEL_Pixels"),
                                                             this.m_settings.PreviewSize);
        }

        /// <summary>
        /// Disposes the designer container, if any, before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a one-column table holding the path group, name group, page layout
        /// labels and panels, resolution label and slider, and the button row. The placeholder
        /// search path items are replaced by ApplyLocalization and the sequence items by
        /// FillMarkupNameDigitCombo. The slider's ValueChanged is hooked after its Value is set to
        /// 200, so ResolutionChanged does not run here while m_settings is still null. OK and
        /// Cancel carry DialogResult values and are the form's Accept and Cancel buttons.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MarkupSettingsForm));
            this.buttonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.searchPathPanel = new System.Windows.Forms.Panel();
            this.markupsPathListBox = new System.Windows.Forms.ListBox();
            this.searchPathButtonsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.markupsPathBrowseButton = new System.Windows.Forms.Button();
            this.markupsPathDeleteButton = new System.Windows.Forms.Button();
            this.sliderPanel = new System.Windows.Forms.Panel();
            this.sliderWithLabel = new System.Windows.Forms.Panel();
            this.m_resolutionValueLabel = new System.Windows.Forms.Label();
            this.m_resolutionSlider = new System.Windows.Forms.TrackBar();
            this.m_lowResolutionLabel = new System.Windows.Forms.Label();
            this.m_highResolutionLabel = new System.Windows.Forms.Label();
            this.table = new System.Windows.Forms.TableLayoutPanel();
            this.pageLayoutNamePanel = new System.Windows.Forms.Panel();
            this.m_editTemplateButton = new System.Windows.Forms.Button();
            this.pageLayoutNameComboBox = new Bentley.MarkupManager.TemplateComboBox((string)null);
            this.pageLayoutFilePanel = new System.Windows.Forms.Panel();
            this.pageLayoutFileBrowseButton = new System.Windows.Forms.Button();
            this.pageLayoutFileTextBox = new System.Windows.Forms.TextBox();
            this.m_markupsPathGroupBox = new System.Windows.Forms.GroupBox();
            this.searchPathComboBox = new System.Windows.Forms.ComboBox();
            this.m_templateFileLabel = new System.Windows.Forms.Label();
            this.m_templateNameLabel = new System.Windows.Forms.Label();
            this.m_viewResolutionLabel = new System.Windows.Forms.Label();
            this.markupNameGroupBox = new System.Windows.Forms.GroupBox();
            this.markupBaseNameExpressionComboBox = new Bentley.UI.Controls.WinForms.ImageComboBox();
            this.markupNameSequenceComboBox = new System.Windows.Forms.ComboBox();
            this.markupNameExampleTextBox = new System.Windows.Forms.TextBox();
            this.buttonPanel.SuspendLayout();
            this.searchPathPanel.SuspendLayout();
            this.searchPathButtonsPanel.SuspendLayout();
            this.sliderPanel.SuspendLayout();
            this.sliderWithLabel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_resolutionSlider)).BeginInit();
            this.table.SuspendLayout();
            this.pageLayoutNamePanel.SuspendLayout();
            this.pageLayoutFilePanel.SuspendLayout();
            this.m_markupsPathGroupBox.SuspendLayout();
            this.markupNameGroupBox.SuspendLayout();
            this.SuspendLayout();
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            this.buttonPanel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonPanel.Controls.Add(this.cancelButton);
            this.buttonPanel.Controls.Add(this.okButton);
            this.buttonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            resources.ApplyResources(this.searchPathPanel, "searchPathPanel");
            this.searchPathPanel.Controls.Add(this.markupsPathListBox);
            this.searchPathPanel.Controls.Add(this.searchPathButtonsPanel);
            this.searchPathPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            resources.ApplyResources(this.markupsPathListBox, "markupsPathListBox");
            this.markupsPathListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.markupsPathListBox.HorizontalScrollbar = true;
            this.markupsPathListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            resources.ApplyResources(this.searchPathButtonsPanel, "searchPathButtonsPanel");
            this.searchPathButtonsPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.searchPathButtonsPanel.Controls.Add(this.markupsPathBrowseButton);
            this.searchPathButtonsPanel.Controls.Add(this.markupsPathDeleteButton);
            this.searchPathButtonsPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.searchPathButtonsPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            resources.ApplyResources(this.markupsPathBrowseButton, "markupsPathBrowseButton");
            this.markupsPathBrowseButton.Enabled = false;
            this.markupsPathBrowseButton.UseVisualStyleBackColor = true;
            this.markupsPathBrowseButton.Click += new System.EventHandler(this.markupsPathBrowseButton_Click);
            resources.ApplyResources(this.markupsPathDeleteButton, "markupsPathDeleteButton");
            this.markupsPathDeleteButton.Enabled = false;
            this.markupsPathDeleteButton.UseVisualStyleBackColor = true;
            this.markupsPathDeleteButton.Click += new System.EventHandler(this.markupsPathDeleteButton_Click);
            resources.ApplyResources(this.sliderPanel, "sliderPanel");
            this.sliderPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right))));
            this.sliderPanel.Controls.Add(this.sliderWithLabel);
            this.sliderPanel.Controls.Add(this.m_lowResolutionLabel);
            this.sliderPanel.Controls.Add(this.m_highResolutionLabel);
            this.sliderPanel.Margin = new System.Windows.Forms.Padding(0);
            this.sliderPanel.MinimumSize = new System.Drawing.Size(200, 45);
            resources.ApplyResources(this.sliderWithLabel, "sliderWithLabel");
            this.sliderWithLabel.Controls.Add(this.m_resolutionValueLabel);
            this.sliderWithLabel.Controls.Add(this.m_resolutionSlider);
            this.sliderWithLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.sliderWithLabel.Margin = new System.Windows.Forms.Padding(0);
            this.sliderWithLabel.MinimumSize = new System.Drawing.Size(100, 45);
            resources.ApplyResources(this.m_resolutionValueLabel, "m_resolutionValueLabel");
            this.m_resolutionValueLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_resolutionValueLabel.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.m_resolutionValueLabel.Margin = new System.Windows.Forms.Padding(0);
            this.m_resolutionValueLabel.MinimumSize = new System.Drawing.Size(80, 13);
            this.m_resolutionValueLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            resources.ApplyResources(this.m_resolutionSlider, "m_resolutionSlider");
            this.m_resolutionSlider.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_resolutionSlider.LargeChange = 100;
            this.m_resolutionSlider.Maximum = 1200;
            this.m_resolutionSlider.Minimum = 200;
            this.m_resolutionSlider.MinimumSize = new System.Drawing.Size(100, 45);
            this.m_resolutionSlider.SmallChange = 50;
            this.m_resolutionSlider.TickFrequency = 100;
            this.m_resolutionSlider.Value = 200;
            this.m_resolutionSlider.ValueChanged += new System.EventHandler(this.ResolutionChanged);
            resources.ApplyResources(this.m_lowResolutionLabel, "m_lowResolutionLabel");
            this.m_lowResolutionLabel.Dock = System.Windows.Forms.DockStyle.Left;
            resources.ApplyResources(this.m_highResolutionLabel, "m_highResolutionLabel");
            this.m_highResolutionLabel.Dock = System.Windows.Forms.DockStyle.Right;
            resources.ApplyResources(this.table, "table");
            this.table.ColumnCount = 1;
            this.table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.table.Controls.Add(this.sliderPanel, 0, 7);
            this.table.Controls.Add(this.pageLayoutNamePanel, 0, 5);
            this.table.Controls.Add(this.pageLayoutFilePanel, 0, 3);
            this.table.Controls.Add(this.m_markupsPathGroupBox, 0, 0);
            this.table.Controls.Add(this.m_templateFileLabel, 0, 2);
            this.table.Controls.Add(this.buttonPanel, 0, 8);
            this.table.Controls.Add(this.m_templateNameLabel, 0, 4);
            this.table.Controls.Add(this.m_viewResolutionLabel, 0, 6);
            this.table.Controls.Add(this.markupNameGroupBox, 0, 1);
            this.table.Dock = System.Windows.Forms.DockStyle.Fill;
            this.table.RowCount = 8;
            this.table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.table.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.table.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.table.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.table.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.table.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.table.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.table.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.table.RowStyles.Add(new System.Windows.Forms.RowStyle());
            resources.ApplyResources(this.pageLayoutNamePanel, "pageLayoutNamePanel");
            this.pageLayoutNamePanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.pageLayoutNamePanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pageLayoutNamePanel.Controls.Add(this.m_editTemplateButton);
            this.pageLayoutNamePanel.Controls.Add(this.pageLayoutNameComboBox);
            this.pageLayoutNamePanel.Margin = new System.Windows.Forms.Padding(0);
            resources.ApplyResources(this.m_editTemplateButton, "m_editTemplateButton");
            this.m_editTemplateButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_editTemplateButton.UseVisualStyleBackColor = true;
            this.m_editTemplateButton.Click += new System.EventHandler(this.editTemplateButton_Click);
            resources.ApplyResources(this.pageLayoutNameComboBox, "pageLayoutNameComboBox");
            this.pageLayoutNameComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pageLayoutNameComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.pageLayoutNameComboBox.FormattingEnabled = true;
            this.pageLayoutNameComboBox.Sorted = true;
            this.pageLayoutNameComboBox.SelectedValueChanged += new System.EventHandler(this.pageLayoutNameComboBox_SelectedValueChanged);
            resources.ApplyResources(this.pageLayoutFilePanel, "pageLayoutFilePanel");
            this.pageLayoutFilePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pageLayoutFilePanel.Controls.Add(this.pageLayoutFileBrowseButton);
            this.pageLayoutFilePanel.Controls.Add(this.pageLayoutFileTextBox);
            resources.ApplyResources(this.pageLayoutFileBrowseButton, "pageLayoutFileBrowseButton");
            this.pageLayoutFileBrowseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pageLayoutFileBrowseButton.UseVisualStyleBackColor = true;
            this.pageLayoutFileBrowseButton.Click += new System.EventHandler(this.pageLayoutFileBrowseButton_Click);
            resources.ApplyResources(this.pageLayoutFileTextBox, "pageLayoutFileTextBox");
            this.pageLayoutFileTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pageLayoutFileTextBox.BackColor = System.Drawing.SystemColors.ControlLight;
            this.pageLayoutFileTextBox.MaxLength = 255;
            this.pageLayoutFileTextBox.ReadOnly = true;
            resources.ApplyResources(this.m_markupsPathGroupBox, "m_markupsPathGroupBox");
            this.m_markupsPathGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_markupsPathGroupBox.Controls.Add(this.searchPathPanel);
            this.m_markupsPathGroupBox.Controls.Add(this.searchPathComboBox);
            this.m_markupsPathGroupBox.TabStop = false;
            resources.ApplyResources(this.searchPathComboBox, "searchPathComboBox");
            this.searchPathComboBox.AllowDrop = true;
            this.searchPathComboBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.searchPathComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.searchPathComboBox.FormattingEnabled = true;
            this.searchPathComboBox.Items.AddRange(new object[] {
            "xx-Configured Path-xx",
            "xx-Configured Path and Selected Paths-xx",
            "xx-Selected Paths-xx"});
            this.searchPathComboBox.SelectedIndexChanged += new System.EventHandler(this.searchPathComboBox_SelectedIndexChanged);
            resources.ApplyResources(this.m_templateFileLabel, "m_templateFileLabel");
            resources.ApplyResources(this.m_templateNameLabel, "m_templateNameLabel");
            resources.ApplyResources(this.m_viewResolutionLabel, "m_viewResolutionLabel");
            resources.ApplyResources(this.markupNameGroupBox, "markupNameGroupBox");
            this.markupNameGroupBox.Controls.Add(this.markupBaseNameExpressionComboBox);
            this.markupNameGroupBox.Controls.Add(this.markupNameSequenceComboBox);
            this.markupNameGroupBox.Controls.Add(this.markupNameExampleTextBox);
            this.markupNameGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.markupNameGroupBox.TabStop = false;
            resources.ApplyResources(this.markupBaseNameExpressionComboBox, "markupBaseNameExpressionComboBox");
            this.markupBaseNameExpressionComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.markupBaseNameExpressionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.markupBaseNameExpressionComboBox.FormattingEnabled = true;
            this.markupBaseNameExpressionComboBox.SelectedIndexChanged += new System.EventHandler(this.markupBaseNameExpressionComboBox_SelectedIndexChanged);
            resources.ApplyResources(this.markupNameSequenceComboBox, "markupNameSequenceComboBox");
            this.markupNameSequenceComboBox.AllowDrop = true;
            this.markupNameSequenceComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.markupNameSequenceComboBox.DropDownHeight = 150;
            this.markupNameSequenceComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.markupNameSequenceComboBox.FormattingEnabled = true;
            this.markupNameSequenceComboBox.IntegralHeight = false;
            this.markupNameSequenceComboBox.Items.AddRange(new object[] {
            "1",
            "01",
            "001",
            "0001"});
            this.markupNameSequenceComboBox.SelectedIndexChanged += new System.EventHandler(this.markupNameSequenceComboBox_SelectedIndexChanged);
            resources.ApplyResources(this.markupNameExampleTextBox, "markupNameExampleTextBox");
            this.markupNameExampleTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.markupNameExampleTextBox.BackColor = System.Drawing.SystemColors.ControlLight;
            this.markupNameExampleTextBox.MaxLength = 1024;
            this.markupNameExampleTextBox.ReadOnly = true;
            resources.ApplyResources(this, "$this");
            this.AcceptButton = this.okButton;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.table);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(350, 475);
            this.ShowIcon = false;
            this.buttonPanel.ResumeLayout(false);
            this.searchPathPanel.ResumeLayout(false);
            this.searchPathPanel.PerformLayout();
            this.searchPathButtonsPanel.ResumeLayout(false);
            this.searchPathButtonsPanel.PerformLayout();
            this.sliderPanel.ResumeLayout(false);
            this.sliderPanel.PerformLayout();
            this.sliderWithLabel.ResumeLayout(false);
            this.sliderWithLabel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_resolutionSlider)).EndInit();
            this.table.ResumeLayout(false);
            this.table.PerformLayout();
            this.pageLayoutNamePanel.ResumeLayout(false);
            this.pageLayoutNamePanel.PerformLayout();
            this.pageLayoutFilePanel.ResumeLayout(false);
            this.pageLayoutFilePanel.PerformLayout();
            this.m_markupsPathGroupBox.ResumeLayout(false);
            this.m_markupsPathGroupBox.PerformLayout();
            this.markupNameGroupBox.ResumeLayout(false);
            this.markupNameGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
