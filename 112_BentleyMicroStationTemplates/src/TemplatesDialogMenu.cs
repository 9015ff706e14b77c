/*
 * Builds the template dialog's menu bar and maps each item to a manager call or a queued keyin.
 * Load must run before Synch or LoadDgnLibMenuItems, because it creates the File and Utilities
 * menus and the item fields they enable and disable. Synch sets which items are available from the
 * element template tree's current file, while the Utilities menu re-checks the selection set each
 * time it opens. LoadDgnLibMenuItems refills the File menu after its Import and Export entries
 * with one item per DGN library, whose text is the full path later queued as a command.
 */
namespace Bentley.MicroStation.Templates
{
    using System;
    using System.Windows.Forms;

    using Bentley.MicroStation;
    using Bentley.Internal.MicroStation;
    using Session = Bentley.Internal.MicroStation.Session;
    using Bentley.Internal.MicroStation.Elements;
    using Bentley.MicroStation.Templates.Support;
    using Bentley.ECObjects.Instance;
    using Bentley.ECObjects.Schema;
    using Bentley.ECXAttributes;
    using Bentley.UI.Drawing;

    class TemplatesDialogMenu : MenuStrip
        {

        #region Private instance fields of the MenuStrip.
        /// <summary>
        /// Kept as fields so Synch and LoadDgnLibMenuItems can reach these items after Load has
        /// created them.
        /// </summary>
        private ToolStripMenuItem FileMenuItem;
        private ToolStripMenuItem FileImportXMLMenu;
        private ToolStripMenuItem FileExportXMLMenu;
        private ToolStripMenuItem FileImportSettingMenu;
        private ToolStripMenuItem GenerateHTMLReportMenuItem;
        private ToolStripMenuItem ToolsRefreshElementsMenuItem;
        private ToolStripMenuItem ToolsRefreshTemplatesMenuItem;
        #endregion

        #region public TemplatesDialogMenu constructor
        /// <summary>
        /// Constructor for the menu strip
        /// </summary>
        internal TemplatesDialogMenu()
            : base()
        {
            //This sets the basic look of the Dialog box
            Renderer = BentleyToolStripProfessionalRenderer.SharedInstance;
        }
        #endregion

        #region private void GetLocalizedString(System.String key)
        /// <summary>
        /// Routes every menu caption through the manager's localized string lookup, keyed by
        /// resource name.
        /// </summary>
        private String GetLocalizedString(System.String key)
        {
            return TemplateManager.GetLocalizedString(key);
        }
        #endregion

        #region internal void Load()
        internal void Load()
        {
            FileMenuItem = new ToolStripMenuItem(GetLocalizedString("MENU_File"));
            Items.Add(FileMenuItem);

            // Import and Export become the first two File entries; LoadDgnLibMenuItems depends on
            // that order when it strips older library items.
            ToolStripMenuItem menuItem = new ToolStripMenuItem(GetLocalizedString("MENU_Import"));
            FileMenuItem.DropDownItems.Add(menuItem);
                
                menuItem.DropDownItems.Add(FileImportSettingMenu = new ToolStripMenuItem(GetLocalizedString("MENU_Import_Settings"), null, new EventHandler(FileImportSettingMenu_Click)));
                menuItem.DropDownItems.Add(FileImportXMLMenu = new ToolStripMenuItem(GetLocalizedString("MENU_Import_XML"), null, new EventHandler(FileImportXMLMenu_Click)));

            menuItem = new ToolStripMenuItem(GetLocalizedString ("MENU_Export"));
            FileMenuItem.DropDownItems.Add (menuItem);
                menuItem.DropDownItems.Add (FileExportXMLMenu = new ToolStripMenuItem(GetLocalizedString ("MENU_Export_XML"), null, new EventHandler(FileExportXMLMenu_Click)));

            ToolStripMenuItem utilitiesMenuItem = new ToolStripMenuItem(GetLocalizedString("MENU_Utilities"));
            // Whether Refresh Templated Elements is enabled is decided each time this menu opens,
            // not in Synch.
            utilitiesMenuItem.DropDownOpening += HandleUtilitiesMenuOpening;
            Items.Add(utilitiesMenuItem);
                utilitiesMenuItem.DropDownItems.Add(ToolsRefreshTemplatesMenuItem = new ToolStripMenuItem(GetLocalizedString("MENU_RefreshLocalTemplates"), null, new EventHandler(ToolsRefreshTemplatesMenuItem_Click)));
                utilitiesMenuItem.DropDownItems.Add(ToolsRefreshElementsMenuItem = new ToolStripMenuItem(GetLocalizedString("MENU_RefreshTemplatedElements"), null, new EventHandler(ToolsRefreshElementsMenuItem_Click)));
                utilitiesMenuItem.DropDownItems.Add (new ToolStripSeparator());
                utilitiesMenuItem.DropDownItems.Add(GenerateHTMLReportMenuItem = new ToolStripMenuItem(GetLocalizedString("MENU_GenerateHTMLReport"), null, new EventHandler(GenerateHTMLReportMenu_Click)));
            // Synch runs last because it reads the item fields assigned above.
            Synch ();
            }
        #endregion

        #region internal void Synch()
        /// <summary>
        /// Enables/Disables the menus depending on the state of the diaglog
        /// </summary>
        internal void Synch()
        {
            // With no current file, every file-dependent item is disabled. With a file, export and
            // report stay available even when it is read-only, while import and template refresh
            // follow IsReadOnly. ToolsRefreshElementsMenuItem is not touched here.
            if (TemplateExtensionManager.ElementTemplateDataTree.CurrentFile == null)
                {
                FileImportXMLMenu.Enabled = false;
                FileExportXMLMenu.Enabled = false;
                FileImportSettingMenu.Enabled = false;
                GenerateHTMLReportMenuItem.Enabled = false;
                ToolsRefreshTemplatesMenuItem.Enabled = false;
                }
            else
                {
                FileExportXMLMenu.Enabled = true;
                GenerateHTMLReportMenuItem.Enabled = true;
                FileImportXMLMenu.Enabled = !TemplateExtensionManager.ElementTemplateDataTree.CurrentFile.IsReadOnly;
                FileImportSettingMenu.Enabled = !TemplateExtensionManager.ElementTemplateDataTree.CurrentFile.IsReadOnly;
                ToolsRefreshTemplatesMenuItem.Enabled = !TemplateExtensionManager.ElementTemplateDataTree.CurrentFile.IsReadOnly;
                }
            }
        #endregion

        #region internal void LoadDgnLibMenuItems(System.Boolean addDgnLibList, System.Boolean addGuiDgnLibList)
        internal void LoadDgnLibMenuItems(System.Boolean addDgnLibList, System.Boolean addGuiDgnLibList)
            {
            // Counts down to index 2, so each removal leaves lower indices valid and the Import
            // and Export submenus at 0 and 1 survive. Example: with 5 entries, indices 4, 3 and 2
            // are removed.
            for (int i = FileMenuItem.DropDownItems.Count - 1; i > 1; i--)
                {
                FileMenuItem.DropDownItems.RemoveAt(i);
                }

            FileNameList list = new FileNameList();
            if (addDgnLibList)
                {
                list.LoadUsingCfgVariable("MS_DGNLIBLIST", true);
                }

            if (addGuiDgnLibList)
                {
                list.LoadUsingCfgVariable("MS_GUIDGNLIBLIST", true);
                }

            // System lists are taken out only for the kinds of list that were loaded above.
            if (addDgnLibList)
                {
                list.RemoveFromListUsingCfgVariable("_USTN_SYSTEMDGNLIBLIST", true);
                }

            if (addGuiDgnLibList)
                {
                list.RemoveFromListUsingCfgVariable("_USTN_SYSTEM_GUIDGNLIBLIST", true);
                }

            list.Sort(true);

            foreach (Bentley.Internal.MicroStation.FileName fileNameInfo in list)
                {
                // The case-insensitive compare skips the active file, so it is not offered as a
                // library to open.
                if (String.Compare(fileNameInfo.FullName, Session.Instance.GetActiveFileName(), true) != 0)
                    {
                    FileMenuItem.DropDownItems.Add(new ToolStripMenuItem(fileNameInfo.FullName, null, new System.EventHandler(FileOpenDgnlib_Click)));
                    }
                }
            // Enabled states are synchronized again after the rebuild.
            Synch();
            }
        #endregion

        #region private void HandleUtilitiesMenuOpening(Object sender, System.EventArgs e)
        private void HandleUtilitiesMenuOpening (Object sender, System.EventArgs e)
            {
            // Enabled only while a selection set is active.
            ToolsRefreshElementsMenuItem.Enabled = Session.Instance.IsSelectionSetActive;
            }
        #endregion

        #region private void FileImportSettingMenu_Click(Object sender, System.EventArgs e)
        private void FileImportSettingMenu_Click(Object sender, System.EventArgs e)
            {
            TemplateManager.Instance.ProcessImportStgMgrCommand(null);
            }
        #endregion

        #region private void FileOpenDgnlib_Click(Object sender, System.EventArgs e)
        private void FileOpenDgnlib_Click(Object sender, System.EventArgs e)
            {
            // The clicked item's text is the full library path set in LoadDgnLibMenuItems, and
            // that path is queued as the command argument.
            ToolStripMenuItem originatingButton = sender as ToolStripMenuItem;
            Bentley.Internal.MicroStation.Session.Instance.EnqueueCmd(0x0F000000u, "USTN", originatingButton.Text, true);
            }

        #endregion

        #region private void FileImportXMLMenu_Click(Object sender, System.EventArgs e)
        private void FileImportXMLMenu_Click(Object sender, System.EventArgs e)
            {
            // Import, export and report are all queued CUSTOMIZE keyins aimed at the
            // ElementTemplates data tree rather than direct calls.
            Session.Instance.EnqueueKeyinFrom("CUSTOMIZE IMPORT DATATREEXML ElementTemplates", Session.InputSource.PrimitiveAddin);
            }
        #endregion
        #region private void FileExportXMLMenu_Click(Object sender, System.EventArgs e)
        private void FileExportXMLMenu_Click(Object sender, System.EventArgs e)
            {
            Session.Instance.EnqueueKeyinFrom("CUSTOMIZE EXPORT DATATREEXML ElementTemplates", Session.InputSource.PrimitiveAddin);
            }
        #endregion

        #region private void GenerateHTMLReportMenu_Click(Object sender, System.EventArgs e)
        private void GenerateHTMLReportMenu_Click(Object sender, System.EventArgs e)
        {
            Session.Instance.EnqueueKeyinFrom("CUSTOMIZE GENERATEDATATREEREPORT ElementTemplates", Session.InputSource.PrimitiveAddin);
        }
        #endregion

        #region private void OpenCustomizeEditor_Click(Object sender, System.EventArgs e)
        private void OpenCustomizeEditor_Click(Object sender, System.EventArgs e)
            {
            Session.Instance.EnqueueKeyinFrom("CUSTOMIZE DIALOG", Session.InputSource.PrimitiveAddin);
            }

        #endregion

        #region private void OpenNamedExpressionEditor_Click(Object sender, System.EventArgs e)
        private void OpenNamedExpressionEditor_Click(Object sender, System.EventArgs e)
            {
            Session.Instance.EnqueueKeyinFrom("NAMEDEXPRESSION EDIT", Session.InputSource.PrimitiveAddin);
            }

        #endregion

        #region private void ToolsRefreshItem_Click(Object sender, System.EventArgs e)
        private void ToolsRefreshItem_Click(Object sender, System.EventArgs e)
            {
            TemplateExtensionManager.RefreshTaskTools();
            }
        #endregion

        #region private void ToolsReloadItem_Click(Object sender, System.EventArgs e)
        private void ToolsReloadItem_Click(Object sender, System.EventArgs e)
            {
            TemplateExtensionManager.ReLoadActiveFileCaches();
            }
        #endregion

        #region private void ToolsRefreshElementsMenuItem_Click(Object sender, System.EventArgs e)
        private void ToolsRefreshElementsMenuItem_Click(Object sender, System.EventArgs e)
            {
             // Reachable only while a selection set is active, as set in
             // HandleUtilitiesMenuOpening.
             TemplateManager.Instance.ProcessUpdateSelectionCommand();
            }
        #endregion

        #region private void ToolsRefreshTemplatesMenuItem_Click(Object sender, System.EventArgs e)
        private void ToolsRefreshTemplatesMenuItem_Click(Object sender, System.EventArgs e)
            {
             // Synch disables this item when there is no current file or the file is read-only.
             TemplateManager.Instance.ProcessUpdateLocalTemplatesCommand();
            }
        #endregion
        }
}
