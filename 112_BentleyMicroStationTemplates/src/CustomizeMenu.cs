/*
 * Builds a menu strip with File and Utilities menus for template customization, where each item
 * forwards its click to a host key-in or a template manager call. Load must run first: it creates
 * the items and stores them in fields that Synch and LoadDgnLibMenuItems later read, then calls
 * Synch. Synch enables or disables items based on whether the active file supports customization
 * data and whether it is read-only. LoadDgnLibMenuItems rebuilds the tail of the File menu from
 * configured file lists, and each entry it adds opens its file through FileOpenDgnlib_Click.
 */
using System;
using System.Windows.Forms;

using Bentley.MicroStation;
using Bentley.Internal.MicroStation;
using Bentley.ECObjects;

using Bentley.MicroStation.Templates.Support;

namespace Bentley.MicroStation.Templates
    {
        using Session = Bentley.Internal.MicroStation.Session;
    class CustomizeMenu : MenuStrip
        {
        /// <summary>
        /// Holds Import and Export as its first two drop-down entries, and LoadDgnLibMenuItems
        /// counts on that order when it trims the entries after them.
        /// </summary>
        ToolStripMenuItem FileMenuItem;
        ToolStripMenuItem FileImportXMLMenu;
        ToolStripMenuItem FileExportXMLMenu;
        ToolStripMenuItem FileImportSettingMenu;
        ToolStripMenuItem GenerateHTMLReportMenuItem;
        ToolStripMenuItem OpenNamedExpressionEditorMenuItem;
        ToolStripMenuItem OpenTemplateEditorMenuItem;

        /// <summary>
        /// Only the renderer is set here; no items exist until Load runs.
        /// </summary>
        internal CustomizeMenu()
            {
            // set up the neutral colour schemes
            Renderer = Bentley.UI.Drawing.BentleyToolStripProfessionalRenderer.SharedInstance;
            }

        private string GetLocalizedString (string key)
            {
            return TemplateManager.GetLocalizedString(key);
            }

        internal void Load()
            {
            FileMenuItem = new ToolStripMenuItem (GetLocalizedString ("MENU_File"));
            Items.Add (FileMenuItem);

            // Import is added before Export, so they take indexes 0 and 1 in the File drop-down.
            ToolStripMenuItem importMenu = new ToolStripMenuItem (GetLocalizedString ("MENU_Import"));
            FileMenuItem.DropDownItems.Add (importMenu);
            importMenu.DropDownItems.Add (FileImportSettingMenu = new ToolStripMenuItem (GetLocalizedString ("MENU_Import_Settings"), null, FileImportSettingMenu_Click));
            importMenu.DropDownItems.Add (FileImportXMLMenu = new ToolStripMenuItem (GetLocalizedString ("MENU_Import_XML"), null, FileImportXMLMenu_Click));

            ToolStripMenuItem exportMenu = new ToolStripMenuItem (GetLocalizedString ("MENU_Export"));
            FileMenuItem.DropDownItems.Add (exportMenu);
            exportMenu.DropDownItems.Add (FileExportXMLMenu = new ToolStripMenuItem (GetLocalizedString ("MENU_Export_XML"), null, FileExportXMLMenu_Click));

            // now setup utilities menu
            ToolStripMenuItem utilitiesMenu = new ToolStripMenuItem (GetLocalizedString ("MENU_Utilities"));
            Items.Add (utilitiesMenu);
            utilitiesMenu.DropDownItems.Add (GenerateHTMLReportMenuItem = new ToolStripMenuItem (GetLocalizedString ("MENU_GenerateHTMLReport"), null, this.GenerateHTMLReportMenu_Click));
            utilitiesMenu.DropDownItems.Add (new ToolStripSeparator());

            // The named expression editor item is created only when this feature aspect is
            // allowed; otherwise its field stays null, which is why Synch checks it before use.
            if (Bentley.PowerPlatform.FeatureAspects.IsAllowed (unchecked ((Bentley.PowerPlatform.AspectID) (-1867922896))))
                {
                utilitiesMenu.DropDownItems.Add (OpenNamedExpressionEditorMenuItem = new ToolStripMenuItem (GetLocalizedString ("MENU_OpenNamedExpressionEditor"), null, OpenNamedExpressionEditor_Click));
                }
            utilitiesMenu.DropDownItems.Add (OpenTemplateEditorMenuItem = new ToolStripMenuItem (GetLocalizedString ("MENU_OpenTemplateEditor"), null, this.OpenTemplateEditorMenuItem_Click));

            // now enable disable items as appropriate
            Synch();
            }

        /// <summary>
        /// Reads the active file's state on each call, so it can be run again whenever that state
        /// changes.
        /// </summary>
        internal void Synch()
            {
            // When the file holds no customization data, every item Load created is disabled and
            // the method returns early.
            if (!TemplateExtensionManager.ActiveFileSupportsCustomizationData)
                {
                FileImportXMLMenu.Enabled = false;
                FileExportXMLMenu.Enabled = false;
                FileImportSettingMenu.Enabled = false;
                GenerateHTMLReportMenuItem.Enabled = false;

                if (OpenNamedExpressionEditorMenuItem != null)
                    OpenNamedExpressionEditorMenuItem.Enabled = false;

                OpenTemplateEditorMenuItem.Enabled = false;
                return;
                }

            // Export and the HTML report stay enabled even for a read-only file, while the items
            // below follow the read-only flag.
            FileExportXMLMenu.Enabled = true;
            GenerateHTMLReportMenuItem.Enabled = true;

            FileImportXMLMenu.Enabled = !TemplateExtensionManager.ActiveFileIsReadOnly;
            FileImportSettingMenu.Enabled = !TemplateExtensionManager.ActiveFileIsReadOnly;

            if (OpenNamedExpressionEditorMenuItem != null)
                OpenNamedExpressionEditorMenuItem.Enabled = !TemplateExtensionManager.ActiveFileIsReadOnly;

            OpenTemplateEditorMenuItem.Enabled = !TemplateExtensionManager.ActiveFileIsReadOnly;
            }

        /// <summary>
        /// Each call starts by trimming the File drop-down back to Import and Export, so repeated
        /// calls replace the file entries rather than adding duplicates.
        /// </summary>
        internal void LoadDgnLibMenuItems (bool addDgnLibList, bool addGuiDgnLibList)
            {
            // remove old dgnlib items, keeping the first two entries (import and export)
            for (int i = FileMenuItem.DropDownItems.Count - 1; i > 1; i--)
                FileMenuItem.DropDownItems.RemoveAt (i);

            // Each list is read only when its flag is set, so with both flags false no file
            // entries are added.
            FileNameList fileList = new FileNameList();

            // if we are supposed to add them, load just in
            if (addDgnLibList)
                fileList.LoadUsingCfgVariable ("MS_DGNLIBLIST", true);
            if (addGuiDgnLibList)
                fileList.LoadUsingCfgVariable ("MS_GUIDGNLIBLIST", true);

            // if we are supposed to add guys remove system ones as well
            if (addDgnLibList)
                fileList.RemoveFromListUsingCfgVariable ("_USTN_SYSTEMDGNLIBLIST", true);
            if (addGuiDgnLibList)
                fileList.RemoveFromListUsingCfgVariable ("_USTN_SYSTEM_GUIDGNLIBLIST", true);

            // sort the list to make the menus consistently appear in same places
            fileList.Sort (true);

            // now process results
            foreach (FileName datafile in fileList)
                {
                // if active dgnlib dont show it at all
                if (String.Compare (datafile.FullName, Session.Instance.GetActiveFileName(), true) != 0)
                    FileMenuItem.DropDownItems.Add (new ToolStripMenuItem (datafile.FullName, null, FileOpenDgnlib_Click));
                }

            // Synch runs again so the rebuilt menu reflects the active file's current state.
            Synch();
            }

        #region Event Handlers

        void HandleUtilitiesMenuOpening (object sender, System.EventArgs e)
            {
            }

        private void FileImportSettingMenu_Click (object sender, System.EventArgs e)
            {
            // call the public API for this one since its the same
            TemplateManager.Instance.ProcessImportStgMgrCommand (null);
            }

        // opening a dgnlib from the file menu
        void FileOpenDgnlib_Click (object sender, System.EventArgs e)
            {
            // The item's text is the full path set in LoadDgnLibMenuItems, and it is passed on
            // unchanged as the command's argument.
            ToolStripMenuItem source = sender as ToolStripMenuItem;

            Session.Instance.EnqueueCmd (251658240u, "USTN", source.Text, true);
            }

        private void FileImportXMLMenu_Click (object sender, System.EventArgs e)
            {
            // The pipe-separated list names the data tree categories; export and the HTML report
            // pass the same list.
            Session.Instance.EnqueueKeyinFrom ("CUSTOMIZE IMPORT DATATREEXML ToolBoxes|Tasks|MainTasks|Menus|ContextMenus|ViewPopupMenus|TentativePopupMenus", Session.InputSource.CommandLine);
            }

        private void FileExportXMLMenu_Click (object sender, System.EventArgs e)
            {
            Session.Instance.EnqueueKeyinFrom ("CUSTOMIZE EXPORT DATATREEXML ToolBoxes|Tasks|MainTasks|Menus|ContextMenus|ViewPopupMenus|TentativePopupMenus", Session.InputSource.CommandLine);
            }

        private void GenerateHTMLReportMenu_Click (object sender, System.EventArgs e)
            {
            Session.Instance.EnqueueKeyinFrom ("CUSTOMIZE GENERATEDATATREEREPORT ToolBoxes|Tasks|MainTasks|Menus|ContextMenus|ViewPopupMenus|TentativePopupMenus", Session.InputSource.CommandLine);
            }

        private void OpenTemplateEditorMenuItem_Click (object sender, System.EventArgs e)
            {
            // Passes an empty string as the dialog argument.
            KeyinCommands.OpenTemplateDialog (String.Empty);
            }

        private void OpenNamedExpressionEditor_Click (object sender, System.EventArgs e)
            {
            TemplateExtensionManager.OpenNamedExpressionEditor();
            }

        private void ToolsRefreshItem_Click (object sender, System.EventArgs e)
            {
            TemplateExtensionManager.RefreshTaskTools();
            }

        private void ToolsReloadItem_Click (object sender, System.EventArgs e)
            {
            TemplateExtensionManager.ReLoadActiveFileCaches();
            }
        #endregion
        }
    }
