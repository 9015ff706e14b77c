namespace Bentley.MicroStation.Templates
{
    using Session = Bentley.Internal.MicroStation.Session;
    using MSDocumentOpenMode = Bentley.Ustn.MSDocumentOpenMode;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    using Bentley.Internal.MicroStation;
    using Bentley.Internal.MicroStation.Interop;
    using Bentley.MicroStation.Application;
    using Bentley.MicroStation.Templates.Support;

    /// <summary>
    /// These are all the keyins which the Platform/Template code allows.
    /// These also need to meet the signature defined by the MicroStation
    /// KeyinEntryPoints ...
    /// 
    /// public static void MethodName(string unparsed)
    /// 
    /// In addition each method must have an entry in the application
    /// configuration file MSDir\Mdlapps\<appname>.ma.  Ex. for Customize, the file
    /// is  DgnDir\Mdlapps\Customize.ma.
    /// 
    /// Each method will have an entry like the following ...

    /// &APP
    /// public mdlEntryPointName enter_keyinHandler (int unparsed)
    /// 
    /// So, for MethodName the entry would look like
    /// public mdlEntryPointName enter_methodName (int unparsed)
    /// 
    /// Case should be equivalent.
    /// </summary>
    public class KeyinCommands
    {
        #region Methods

        /// <summary>
        /// EXAMPLE:  CUSTOMIZE UPDATEEXISTINGDGNFILES
        /// EXAMPLE:  CUSTOMIZE UPDATEEXISTINGDGNFILES <filenamefilter>
        /// filter should be in a fileExtensions form such as the following
        ///  *.dgn
        ///  SomeName*.dgn
        ///  s*.dgn|t*.dgn
        /// </summary>
        /// <param name="fileFilter"></param>
        public static void UpdateExistingDgnFiles(string fileFilter)
        {
            // An empty filter defaults to every .dgn file in the directory given by the _DGNDIR
            // configuration variable.
            if (string.IsNullOrEmpty(fileFilter))
            {
                fileFilter = Path.Combine(MdlConfigVar.GetExpandedConfigVar("_DGNDIR"), "*.dgn");
            }

            VectorIconHelper.UpdateAllVectorIconDgns(fileFilter);
        }

        /// <summary>
        /// EXAMPLE:  CUSTOMIZE LOADVECTORICONRENDERXML
        /// EXAMPLE:  CUSTOMIZE LOADVECTORICONRENDERXML <filename>
        /// xmlFile should be a native path.
        /// </summary>
        /// <param name="xmlSettingsFileName"></param>
        public static void LoadVectorIconRenderSettingsFile(string xmlSettingsFileName)
        {
            // An empty name falls back to the MS_VECTORICONSETTINGS configuration variable,
            // written in unexpanded form so the helper can resolve it.
            if (string.IsNullOrEmpty(xmlSettingsFileName))
                xmlSettingsFileName = "$(MS_VECTORICONSETTINGS)";

            VectorIconHelper.LoadRenderSettingsFile(xmlSettingsFileName);
        }

        /// <summary>
        /// Helper method to create shapes from icon in MDL resource file.
        /// </summary>
        /// <param name="iconSource"></param>
        /// <param name="icoImageSize"></param>
        /// <param name="rscImageSize"></param>
        private static void CreateShapesFromMdlResourceIcon(
            IconSources iconSource,
            int icoImageSize,
            int rscImageSize,
            bool useActiveModel)
        {
            // Picking a file, storing its directory, and then choosing icons in ImportIcon is the
            // same pattern used by the dgnlib and application helpers.
            string resourceFileName = null;
            using (MSDocumentOpenDialogParams dialogParams = new MSDocumentOpenDialogParams())
            {
                dialogParams.SetDialogTitle(TemplateManager.GetLocalizedString("TITLE_SelectFileToExtractIconsFrom"));
                dialogParams.SetOpenCreate(FileListAttr.NoStateDrawingSheetMultiSelect);
                dialogParams.SetFilterInfoString("*.ma;*.rsc;*.m01;*.r01;*.p01," + TemplateManager.GetLocalizedString("FILTER_MDLRscFiles"));
                dialogParams.SetPreIncludeCADFileOpenFilters(false);
                dialogParams.SetSuggestedFileName("");
                dialogParams.SetDefaultDir(TemplateExtensionManager.ApplicationState.ImportIconShapesRscDirectory);
                dialogParams.SetDefFileId((int)FindFileType.AppIconRscSym);
                dialogParams.SetDefaultFilter(".ma");

                using (MSDocument doc = MSDocumentManager.GetInstance().OpenDocumentDialog(dialogParams, FileListAttr.SingleSelect, MSDocumentOpenMode.ReadOnly))
                {
                    if (null == doc)
                        return;

                    resourceFileName = doc.GetFileName();
                }
            }

            if (string.IsNullOrEmpty(resourceFileName))
            {
                return;
            }

            // The folder is remembered so that the next icon import opens in it.
            TemplateExtensionManager.ApplicationState.ImportIconShapesRscDirectory = Path.GetDirectoryName(resourceFileName);

            using (ImportIcon iconDlg = new ImportIcon(resourceFileName))
            {
                iconDlg.AttachAsTopLevelForm(TemplateManagerApp.TemplateManagerAddIn, true, "Customize_ImportDll_Dialog");
                iconDlg.ShowIcon = false;
                iconDlg.MinimizeBox = false;
                iconDlg.MaximizeBox = false;
                // AllowImporting is off, so the dialog only selects icons. The shapes are created
                // here, one for each selected entry that has IconListEntryData as its tag.
                iconDlg.AllowImporting = false;

                if (DialogResult.OK == iconDlg.ShowDialog())
                {
                    foreach (ListViewItem item in iconDlg.SelectedListViewItems)
                    {
                        IconListEntryData entryData = item.Tag as IconListEntryData;
                        if (null != entryData)
                        {
                            // A null bitmap means the icon could not be rendered at the requested
                            // sizes, and that entry is skipped.
                            Bitmap bitmap = IconUtils.GetBitMapForIconListEntry(entryData, iconSource, icoImageSize, rscImageSize);
                            if (null != bitmap)
                                VectorIconHelper.CreateShapesFromBitMap(bitmap, entryData.name, useActiveModel);
                        }
                    }
                }

                iconDlg.DetachFromMicroStation();
            }
        }

        /// <summary>
        /// Helper method to create shapes from icon in .ICO file.
        /// </summary>
        /// <param name="iconSource"></param>
        /// <param name="icoImageSize"></param>
        /// <param name="rscImageSize"></param>
        private static void CreateShapesFromIcoFile(IconSources iconSource, int icoImageSize, int rscImageSize, bool useActiveModel)
        {
            List<string> icoFiles = new List<string>();

            using (MSDocumentOpenDialogParams dialogParams = new MSDocumentOpenDialogParams())
            {
                MSDocumentList collection = null;
                string suggestedICoFileName = string.Empty;
                FileListAttr multiselectFlags = FileListAttr.MultiSelect;
                dialogParams.SetDialogTitle(TemplateExtensionManager.GetLocalizedString("TITLE_SelectIcoFilesToImport"));
                dialogParams.SetOpenCreate(FileListAttr.NoStateDrawingSheetMultiSelect);
                dialogParams.SetFilterInfoString("*.ico," + TemplateManager.GetLocalizedString("FILTER_IcoFiles"));
                dialogParams.SetPreIncludeCADFileOpenFilters(false);
                dialogParams.SetDefaultDir(TemplateExtensionManager.ApplicationState.ImportIconShapesIcoDirectory);
                dialogParams.SetDefFileId((int)FindFileType.IconIco);
                dialogParams.SetDefaultFilter(".ico");

                using (collection = MSDocumentManager.GetInstance().OpenDocumentListEditDialog(dialogParams,
                        null, multiselectFlags, null, suggestedICoFileName, MSDocumentOpenMode.ReadWrite))
                {
                    if (null == collection)
                        return;

                    int count = collection.GetCount();
                    for (int docIndex = 0; docIndex < count; docIndex++)
                    {
                        using (MSDocument doc = collection.GetEntry(docIndex))
                        {
                            icoFiles.Add(doc.GetFileName());
                        }
                    }
                }
            }

            if (0 == icoFiles.Count)
            {
                return;
            }

            // Only the first file's folder is remembered, and the dialog lets the user pick
            // several files.
            bool firstPass = true;
            foreach (string icoFile in icoFiles)
            {
                if (firstPass)
                {
                    TemplateExtensionManager.ApplicationState.ImportIconShapesIcoDirectory = Path.GetDirectoryName(icoFile);
                    firstPass = false;
                }

                // Each .ico file is wrapped in a file-format entry so that the shared bitmap
                // helper can be used. The shape name is the file name without its extension.
                Bitmap bitmap = IconUtils.GetBitMapForIconListEntry(
                                      new IconListEntryData()
                                      {
                                          file = icoFile,
                                          iconFormat = IconFormatType.IconFormatFile
                                      },
                                      iconSource,
                                      icoImageSize,
                                      rscImageSize);

                if (null != bitmap)
                {
                    VectorIconHelper.CreateShapesFromBitMap(bitmap, Path.GetFileNameWithoutExtension(icoFile), useActiveModel);
                }
            }
        }

        /// <summary>
        /// Helper method to create shapes from icon in DLibrary file.
        /// </summary>
        /// <param name="iconSource"></param>
        /// <param name="icoImageSize"></param>
        /// <param name="rscImageSize"></param>
        private static void CreateShapesFromDgnlibIcon(IconSources iconSource, int icoImageSize, int rscImageSize, bool useActiveModel)
        {
            string dlibPath = null;
            using (MSDocumentOpenDialogParams dialogParams = new MSDocumentOpenDialogParams())
            {
                dialogParams.SetDialogTitle(TemplateManager.GetLocalizedString("TITLE_SelectFileToExtractIconsFrom"));
                dialogParams.SetOpenCreate(Internal.MicroStation.FileListAttr.NoStateDrawingSheetMultiSelect);
                dialogParams.SetFilterInfoString("*.dgnlib;*.dgn," + TemplateManager.GetLocalizedString("FILTER_DgnDgnlibFiles"));
                dialogParams.SetPreIncludeCADFileOpenFilters(false);
                dialogParams.SetSuggestedFileName("");
                dialogParams.SetDefaultDir(TemplateExtensionManager.ApplicationState.ImportIconShapesDgnlibDirectory);
                dialogParams.SetDefFileId((int)FindFileType.IconDgnlib);
                dialogParams.SetDefaultFilter(".dgnlib");

                using (MSDocument doc = MSDocumentManager.GetInstance().OpenDocumentDialog(dialogParams, FileListAttr.SingleSelect, MSDocumentOpenMode.ReadOnly))
                {
                    if (null == doc)
                        return;

                    dlibPath = doc.GetFileName();
                }
            }

            if (string.IsNullOrEmpty(dlibPath))
                return;

            // Icons cannot be extracted from the active file itself, so choosing it ends the keyin
            // without a message.
            if (dlibPath.Equals(Session.Instance.GetActiveFileName(), StringComparison.CurrentCultureIgnoreCase))
                return;

            TemplateExtensionManager.ApplicationState.ImportIconShapesDgnlibDirectory = Path.GetDirectoryName(dlibPath);

            using (ImportIcon iconDlg = new ImportIcon(dlibPath))
            {
                if (null != iconDlg)
                {
                    iconDlg.AllowImporting = false;
                    iconDlg.AttachAsTopLevelForm(TemplateManagerApp.TemplateManagerAddIn, true, "Customize_ImportDll_Dialog");
                    iconDlg.ShowIcon = false;
                    iconDlg.MinimizeBox = false;
                    iconDlg.MaximizeBox = false;

                    if (DialogResult.OK == iconDlg.ShowDialog() && iconDlg.SelectedListViewItems.Count > 0)
                    {
                        // Get the bitmap for the top level icon and the SubIconSelected.  Then call the method to create the shapes
                        foreach (ListViewItem item in iconDlg.SelectedListViewItems)
                        {
                            IconListEntryData entryData = item.Tag as IconListEntryData;
                            if (null != entryData)
                            {
                                Bitmap bitmap = IconUtils.GetBitMapForIconListEntry(entryData, iconSource, icoImageSize, rscImageSize);
                                if (null != bitmap)
                                    VectorIconHelper.CreateShapesFromBitMap(bitmap, entryData.name, useActiveModel);
                            }
                        }
                    }
                }

                iconDlg.DetachFromMicroStation();
            }
        }

        /// <summary>
        /// Helper method to create shapes from icon in application.
        /// </summary>
        /// <param name="iconSource"></param>
        /// <param name="icoImageSize"></param>
        /// <param name="rscImageSize"></param>
        private static void CreateShapesFromApplicationIcon(IconSources iconSource, int icoImageSize, int rscImageSize, bool useActiveModel)
        {
            string dllPath = null;
            using (MSDocumentOpenDialogParams dialogParams = new MSDocumentOpenDialogParams())
            {
                dialogParams.SetDialogTitle(TemplateManager.GetLocalizedString("TITLE_SelectFileToExtractIconsFrom"));
                dialogParams.SetOpenCreate(Internal.MicroStation.FileListAttr.NoStateDrawingSheetMultiSelect);
                dialogParams.SetFilterInfoString("*.dll;*.exe," + TemplateManager.GetLocalizedString("FILTER_DllExeFiles"));
                dialogParams.SetPreIncludeCADFileOpenFilters(false);
                dialogParams.SetSuggestedFileName("");
                dialogParams.SetDefFileId((int)FindFileType.AppIconDllExe);
                dialogParams.SetDefaultFilter(".dll");

                using (MSDocument doc = MSDocumentManager.GetInstance().OpenDocumentDialog(dialogParams, FileListAttr.SingleSelect, MSDocumentOpenMode.ReadOnly))
                {
                    if (null == doc)
                        return;

                    dllPath = doc.GetFileName();
                }
            }

            if (string.IsNullOrEmpty(dllPath))
                return;

            using (ImportIcon iconDlg = new ImportIcon(dllPath))
            {
                if (null != iconDlg)
                {
                    iconDlg.AllowImporting = false;
                    iconDlg.AttachAsTopLevelForm(TemplateManagerApp.TemplateManagerAddIn, true, "Customize_ImportDll_Dialog");
                    iconDlg.ShowIcon = false;
                    iconDlg.MinimizeBox = false;
                    iconDlg.MaximizeBox = false;

                    if (DialogResult.OK == iconDlg.ShowDialog() && iconDlg.SelectedListViewItems.Count > 0)
                    {
                        // Get the bitmap for the top level icon and the SubIconSelected.  Then call the method to create the shapes
                        foreach (ListViewItem item in iconDlg.SelectedListViewItems)
                        {
                            IconListEntryData entryData = item.Tag as IconListEntryData;
                            if (null == entryData)
                                return;

                            Bitmap bitmap = IconUtils.GetBitMapForIconListEntry(entryData, iconSource, icoImageSize, rscImageSize);
                            if (null != bitmap)
                                VectorIconHelper.CreateShapesFromBitMap(bitmap, entryData.name, useActiveModel);
                        }
                    }
                }

                iconDlg.DetachFromMicroStation();
            }
        }


        /// <summary>
        /// Keyin to process existing DLL, RSC, ICO file based icon definitions, as ShapeElements into current file,
        /// or into a Generated Icons Model in a seed file.
        /// @group "Icon"
        /// </summary>
        /// <param name="unparsed">Not used.</param>
        public static void CreateShapesFromIcon(string unparsed)
        {
            // Every dialog in this flow needs graphics, so the keyin ends without a message when
            // graphics are not initialized.
            if (!Session.Instance.IsGraphicsInitialized)
                return;

            using (CreateIconShapesDialog iconDlg = new CreateIconShapesDialog())
            {
                // The dialog opens with the source used last time, and the new choice is saved
                // only when the user presses OK.
                iconDlg.IconSource = (IconSources)TemplateExtensionManager.ApplicationState.ImportIconShapesSource;
                iconDlg.AttachAsTopLevelForm(TemplateManagerApp.TemplateManagerAddIn, true, "Customize_CreateIconShapes_Dialog");

                if (DialogResult.OK != iconDlg.ShowDialog())
                {
                    return;
                }

                TemplateExtensionManager.ApplicationState.ImportIconShapesSource = (int)iconDlg.IconSource;

                // Each source has its own file picker. An IconSources value that matches none of
                // these branches does nothing.
                if (iconDlg.IconSource == IconSources.SourceDlibs)
                {
                    CreateShapesFromDgnlibIcon(iconDlg.IconSource, iconDlg.IcoSize, iconDlg.RscSize, iconDlg.UseActiveModel);
                }
                else if (iconDlg.IconSource == IconSources.SourceDll)
                {
                    CreateShapesFromApplicationIcon(iconDlg.IconSource, iconDlg.IcoSize, iconDlg.RscSize, iconDlg.UseActiveModel);
                }
                else if (iconDlg.IconSource == IconSources.SourceMdlResourceFile)
                {
                    CreateShapesFromMdlResourceIcon(iconDlg.IconSource, iconDlg.IcoSize, iconDlg.RscSize, iconDlg.UseActiveModel);
                }
                else if (iconDlg.IconSource == IconSources.SourceIcoFile)
                {
                    CreateShapesFromIcoFile(iconDlg.IconSource, iconDlg.IcoSize, iconDlg.RscSize, iconDlg.UseActiveModel);
                }
            }
        }

        /// <summary>
        /// CUSTOMIZE GENERATEICON
        /// Keyin to generate icons from the active icon model for the sizes chosen in the icon size dialog.
        /// @group "Icon"
        /// </summary>
        /// <param name="unparsed">Not used.</param>
        public static void GenerateIcon(string unparsed)
        {
            if (!Session.Instance.IsGraphicsInitialized)
                return;

            string fileName;
            bool doAll  = false;
            List<IconSizeInfo> iconSizeInfoList = new List<IconSizeInfo>();

            using (IconSizeForm dlg = new IconSizeForm(VectorIconHelper.IconRenderSizes))
            {
                // The last output directory is stored only when it changed or none was stored yet.
                // The directory is also used as the destination for the generated icons.
                string destDir = TemplateExtensionManager.ApplicationState.VectorIconOuputDir;
                if (!string.IsNullOrEmpty(destDir))
                {
                    dlg.OutputDirectory = destDir;
                }

                dlg.WriteIconsToSpecifiedDirectory = TemplateExtensionManager.ApplicationState.WriteVectorIconsToSpecifiedDirectory;
                dlg.AttachAsTopLevelForm(TemplateManagerApp.TemplateManagerAddIn, true, "Customize_GenerateIcon_Dialog");
                if (DialogResult.OK != dlg.ShowDialog())
                    return;

                TemplateExtensionManager.ApplicationState.WriteVectorIconsToSpecifiedDirectory = dlg.WriteIconsToSpecifiedDirectory;
                if (null == destDir || !destDir.Equals(dlg.OutputDirectory))
                    TemplateExtensionManager.ApplicationState.VectorIconOuputDir = dlg.OutputDirectory;

                dlg.PopulateIconSizes(ref iconSizeInfoList);

                // When no sizes are selected, nothing is generated.
                if (iconSizeInfoList.Count < 1)
                    return;

                fileName = dlg.OutputDirectory;

                dlg.DetachFromMicroStation();
            }

            if (doAll)
            {
                VectorIconHelper.BatchGenerateIcon(iconSizeInfoList, fileName);
            }
            else
            {
                // The message is passed in for the helper to show when the active model cannot be
                // confirmed as a vector icon.
                VectorIconHelper.GenerateIcon(iconSizeInfoList, fileName, TemplateExtensionManager.GetLocalizedString("MSG_UnableToConfirmActiveModelIsAVectorIcon"));
            }

            // Force a refresh of the data we show if the dialog is open...
            if (null != TemplateManager.CustomizeDialog)
            {
                TemplateManager.CustomizeDialog.IconEditorUserControl.RefreshListView();
            }
        }

        /// <summary>
        /// VECTORICON SAVEICONVIEW
        /// Use the active view attributes to save the active file view settings.
        /// @group "Icon"
        /// </summary>
        /// <param name="unparsed">Not used.</param>
        public static void SaveIconView(string unparsed)
        {
            VectorIconHelper.CreateNamedView();
        }

        /// <summary>
        /// VECTORICON RENDERVIEW
        /// Render the active model to a temp bitmap using saved icon view and render settings.
        /// @group "Icon"
        /// </summary>
        /// <param name="unparsed">Not used.</param>        
        public static void RenderView(string unparsed)
        {
            VectorIconHelper.RenderView();
        }

        /// <summary>
        /// VECTORICON APPLYVIEWATTRIBUTES
        /// Use the saved icon view attributes to display the current model in an active view.
        /// @group "Icon"
        /// </summary>
        /// <param name="unparsed">Not used.</param>
        public static void ApplyViewAttributes(string unparsed)
        {
            VectorIconHelper.ApplyNamedView();
        }        

        /// <summary>
        /// VECTORICON CREATE
        /// Create the model for creating this icon : prompt user for icon name if one is not provided.
        ///  Python - mstn.ExecuteCommand("VECTORICON CREATE myNewNextIcon")
        /// @group "Icon"
        /// </summary>
        /// <param name="unparsed">Icon name to use. Prompts the user for a name if left blank.</param>
        public static void VectorIconCreate(string unparsed)
        {
            string newIconName = "newIcon";
            
            // A name given on the keyin is used as it is. Only a name typed in the dialog is
            // checked against models that already exist in the active file.
            if (!string.IsNullOrEmpty(unparsed))
            {
                newIconName = unparsed;
            }
            else
            {
                using (CreateIconModelForm dlg = new CreateIconModelForm())
                {
                    dlg.AttachAsTopLevelForm(TemplateManagerApp.TemplateManagerAddIn, true, "Customize_CreateIconModel_Dialog");

                    if (DialogResult.OK != dlg.ShowDialog())
                        return;

                    newIconName = dlg.NewIconName;

                    if (VectorIconHelper.ModelExistsInActiveFile(newIconName))
                    {
                        string message = string.Format(TemplateManager.GetLocalizedString("MSG_ModelAlreadyExistsFormat"), newIconName);
                        MessageCenter.ShowInfoMessage(message, message, Session.Instance.IsGraphicsInitialized);
                        return;
                    }

                    // An empty name from the dialog stops the keyin without creating a model.
                    if (string.IsNullOrEmpty(newIconName))
                        return;

                    dlg.DetachFromMicroStation();
                }
            }

            // A return value of 0 from each helper means success. The placeholder icon is imported
            // only after the model was created, and the cache and icons tab are refreshed only
            // after both steps succeed.
            if (VectorIconHelper.GenerateIconModelFromSeed(newIconName) == 0)
            {
                if (VectorIconHelper.ImportPlaceHolderIcon(newIconName) == 0)
                {
                    // The cached image for this name is removed so that the tab shows the new
                    // placeholder rather than an earlier icon with the same name.
                    TemplateExtensionManager.RemoveCachedIcon(newIconName);
                    // Update the icons tab dialog if it is open
                    Session.Instance.EnqueueKeyinFrom("VECTORICON REFRESHICONSTAB",
                                           Session.InputSource.InSourceUserInterface, false);
                }
            }
        }

        /// <summary>
        /// Open the stand alone Customize Detailing Symbol Styles dialog.
        /// @group "Dialog"
        /// </summary>
        /// <param name="unparsed">Not used.</param>
        public static void OpenDetailStylesDialog(string unparsed)
        {
            if (!Session.Instance.IsGraphicsInitialized)
                return;

            TemplateManager.Instance.ProcessOpenDetailStylesDialogCommand();
        }

        /// <summary>
        /// Open the stand alone Customize Template dialog.
        /// @group "Dialog"
        /// </summary>
        /// <param name="unparsed">Not used.</param>
        public static void OpenTemplateDialog(string unparsed)
        {
            if (!Session.Instance.IsGraphicsInitialized)
                return;

            TemplateManager.Instance.ProcessOpenTemplateDialogCommand();
        }

        /// <summary>
        /// Open the main Customize dialog.
        /// CUSTOMIZE
        /// @group "Dialog"
        /// </summary>
        /// <param name="unparsed">Not used.</param>
        public static void OpenDialog(string unparsed)
        {
            if (!Session.Instance.IsGraphicsInitialized)
                return;

            TemplateManager.Instance.ProcessOpenCustomizeCommand();
        }

        /// <summary>
        /// EXAMPLE:  CUSTOMIZE IMPORTSETTINGS
        /// EXAMPLE:  CUSTOMIZE IMPORTSETTINGS <filename>
        /// </summary>
        /// <param name="unparsed"></param>
        private static string GetFileNameFromParameter(string parameter)
        {
            // An empty parameter returns an empty string, which callers use to mean "prompt the
            // user" or "give up". A null parameter throws here.
            if (parameter.Length == 0)
            {
                return string.Empty;
            }

            string fileName = string.Empty;

            // Check for quotation marks
            if (parameter.StartsWith("\"") && parameter.EndsWith("\""))
            {
                // if they are just quotation marks then ignore
                if (parameter.Length > 2)
                {
                    fileName = parameter.Substring(1, parameter.Length - 2);
                }
                else
                {
                    return string.Empty;
                }
            }
            else
            {
                fileName = parameter;
            }

            // A relative name is resolved against the process's current directory.
            // Path.GetFullPath throws on names with invalid characters.
            return Path.GetFullPath(fileName);
        }

        /// <summary>
        /// Import settings from old .STG files.
        /// @group "Data"
        /// </summary>
        /// <param name="fileName">STG file to import. Prompts the user for name if blank.</param>
        public static void ImportSettings(string fileName)
        {
            // A missing current file is treated as an active file that cannot hold customization
            // data, and the user is told so. A read-only file is left unchanged without a message.
            if (null == TemplateExtensionManager.ElementTemplateDataTree.CurrentFile)
            {
                string message = TemplateManager.GetLocalizedString("Unable_To_ProcessRequest_NonV8File");
                MessageCenter.ShowErrorMessage(message, message, Session.Instance.IsGraphicsInitialized);
                return;
            }

            if (TemplateExtensionManager.ElementTemplateDataTree.CurrentFile.IsReadOnly)
                return;

            string parameter = GetFileNameFromParameter(fileName);

            // Without graphics there is no dialog that can ask for the file, so an empty name ends
            // the keyin.
            if (!Session.Instance.IsGraphicsInitialized && parameter.Length == 0)
                return;

            // Only a name given on the keyin is checked here. An empty name goes through
            // unchanged, and the import command is expected to prompt for one.
            if (0 != parameter.Length)
            {
                if (!File.Exists(parameter))
                {
                    string msg = string.Format(TemplateManager.GetLocalizedString("Unable_To_Import_File"), parameter);
                    // Without graphics, errors go to the console because the message center
                    // dialogs cannot be shown.
                    if (!Session.Instance.IsGraphicsInitialized)
                    {
                        Console.WriteLine(msg);
                        return;
                    }
                    else
                    {
                        MessageCenter.ShowErrorMessage(msg, msg, true);
                        return;
                    }
                }
            }

            TemplateManager.Instance.ProcessImportStgMgrCommand(parameter);

            // The LibDataManager gets/sets the data only from the current session and file, so we need to force a refresh..
            TemplateExtensionManager.RefreshAllFileBasedData();
        }

        /// <summary>
        /// EXAMPLE:  CUSTOMIZE IMPORTXML
        /// EXAMPLE:  CUSTOMIZE IMPORTXML <filename>
        /// </summary>
        /// <param name="unparsed"></param>
        public static void ImportXml(string fileName)
        {
            // The read-only test comes before the argument is parsed, so a read-only file never
            // reaches the prompt. A null current file is reported further down, but only once
            // graphics are up or a name was given.
            if (null != TemplateExtensionManager.ElementTemplateDataTree.CurrentFile &&
                TemplateExtensionManager.ElementTemplateDataTree.CurrentFile.IsReadOnly)
                return;

            string parameter = GetFileNameFromParameter(fileName);

            if (!Session.Instance.IsGraphicsInitialized && parameter.Length == 0)
                return;

            if (null == TemplateExtensionManager.ElementTemplateDataTree.CurrentFile)
            {
                string message = TemplateManager.GetLocalizedString("Unable_To_ProcessRequest_NonV8File");
                MessageCenter.ShowErrorMessage(message, message, true);
                return;
            }

            if (0 == parameter.Length)
            {
                using (MSDocumentOpenDialogParams openDocumentDialogParams = new MSDocumentOpenDialogParams())
                {
                    openDocumentDialogParams.SetDialogTitle(TemplateManager.GetLocalizedString("Define_XML_Import_File"));
                    openDocumentDialogParams.SetOpenCreate(Bentley.Internal.MicroStation.FileListAttr.NoStateDrawingSheetMultiSelect);
                    openDocumentDialogParams.SetFilterInfoString("*.xml," + TemplateManager.GetLocalizedString("FILTER_XMLFiles"));
                    openDocumentDialogParams.SetPreIncludeCADFileOpenFilters(false);
                    openDocumentDialogParams.SetDefaultFilter(".xml");
                    openDocumentDialogParams.SetSuggestedFileName("");
                    openDocumentDialogParams.SetDefFileId((int)FindFileType.XmlFile);
                    using (MSDocument file = MSDocumentManager.GetInstance().OpenDocumentDialog(openDocumentDialogParams, FileListAttr.SingleSelect, MSDocumentOpenMode.ReadOnly))
                    {
                        if (null != file)
                            parameter = file.GetFileName();
                    }
                }
            }

            if (0 == parameter.Length)
                return;

            if (!File.Exists(parameter))
            {
                string msg = string.Format(TemplateManager.GetLocalizedString("Unable_To_Import_File"), parameter);
                if (!Session.Instance.IsGraphicsInitialized)
                {
                    Console.WriteLine(msg);
                    return;
                }
                else
                {
                    MessageCenter.ShowErrorMessage(msg, msg, true);
                    return;
                }
            }

            ImportXML.ProcessImportFile(parameter, null);
            TemplateExtensionManager.RefreshAllFileBasedData();
            // If this was the seed file then we will need to refresh more..
            if (TemplateExtensionManager.ElementTemplateDataTree.CurrentFile.IsDgnLib)
                TemplateExtensionManager.RefreshAllSessionBasedData();
        }

        /// <summary>
        /// EXAMPLE:  CUSTOMIZE EXPORTLOCALIZABLEXML
        /// EXAMPLE:  CUSTOMIZE EXPORTLOCALIZABLEXML <filename>
        /// </summary>
        /// <param name="unparsed"></param>
        public static void ExportLocalizableXml(string fileName)
        {
            MSDocument doc = null;

            string parameter = GetFileNameFromParameter(fileName);

            if (!TemplateManager.CurrentFileAllowExports())
                return;

            if (!Session.Instance.IsGraphicsInitialized && parameter.Length == 0)
                return;

            if (null == TemplateExtensionManager.ElementTemplateDataTree.CurrentFile)
            {
                string message = TemplateManager.GetLocalizedString("Unable_To_ProcessRequest_NonV8File");
                MessageCenter.ShowErrorMessage(message, message, true);
                return;
            }

            string suggestedName;
            if (string.IsNullOrEmpty(parameter))
            {
                suggestedName = Path.ChangeExtension(Session.Instance.GetActiveFileName(), ".xml");

                using (MSDocumentOpenDialogParams openDocumentDialogParams = new MSDocumentOpenDialogParams())
                {
                    openDocumentDialogParams.SetDialogTitle(TemplateManager.GetLocalizedString("Define_XML_Export_File"));
                    openDocumentDialogParams.SetOpenCreate(FileListAttr.NoStateDrawingSheetMultiSelect);
                    openDocumentDialogParams.SetFilterInfoString("*.xml," + TemplateManager.GetLocalizedString("FILTER_XMLFiles"));
                    openDocumentDialogParams.SetPreIncludeCADFileOpenFilters(false);
                    openDocumentDialogParams.SetDefaultFilter(".xml");
                    openDocumentDialogParams.SetSuggestedFileName(suggestedName);
                    openDocumentDialogParams.SetDefFileId((int)FindFileType.XmlFile);

                    // With NoOpen, the dialog only picks a name for the new file. OnNewFileCreated
                    // is called after the export writes the file, and only then is the document
                    // disposed.
                    doc = MSDocumentManager.GetInstance().CreateNewDocumentDialog(openDocumentDialogParams, MSDocumentCreateOptions.NoOpen);
                    if (null == doc)
                        return;

                    parameter = doc.GetFileName();
                    if (string.IsNullOrEmpty(parameter))
                    {
                        // The document has to be disposed on this early return, because the
                        // dispose at the end of the method is never reached.
                        doc.Dispose();
                        return;
                    }
                }
            }

            List<ECXDataTree> dataTreeList = new List<ECXDataTree>();
            foreach (KeyValuePair<int, ECXDataTree> pair in TemplateExtensionManager.DataTrees)
            {
                ECXDataTree dataTree = pair.Value;
                // The tree stored under key 256 is left out of the localizable export, and every
                // other tree is exported. The indexer throws if no tree is stored under 256.
                if (dataTree == TemplateExtensionManager.DataTrees[256])
                    continue;

                dataTreeList.Add(dataTree);
            }

            ExportXML.ProcessExportFile(parameter, dataTreeList);

            // doc is only set when the user picked a file in the dialog. When the file name came
            // from the keyin, there is no document to notify.
            if (null != doc)
            {
                doc.OnNewFileCreated();
                doc.Dispose();
            }
        }

        /// <summary>
        /// EXAMPLE:  CUSTOMIZE EXPORTXML
        /// EXAMPLE:  CUSTOMIZE EXPORTXML <filename>
        /// </summary>
        /// <param name="unparsed"></param>
        public static void ExportXml(string fileName)
        {
            string parameter = GetFileNameFromParameter(fileName);
            MSDocument doc = null;

            if (!TemplateManager.CurrentFileAllowExports())
                return;

            if (!Session.Instance.IsGraphicsInitialized && parameter.Length == 0)
                return;

            if (null == TemplateExtensionManager.ElementTemplateDataTree.CurrentFile)
            {
                string message = TemplateManager.GetLocalizedString("Unable_To_ProcessRequest_NonV8File");
                MessageCenter.ShowErrorMessage(message, message, true);
                return;
            }

            if (string.IsNullOrEmpty(parameter))
            {
                string suggestedName = Path.ChangeExtension(Session.Instance.GetActiveFileName(), ".xml");

                using (MSDocumentOpenDialogParams openDocumentDialogParams = new MSDocumentOpenDialogParams())
                {
                    openDocumentDialogParams.SetDialogTitle(TemplateManager.GetLocalizedString("Define_XML_Export_File"));
                    openDocumentDialogParams.SetOpenCreate(FileListAttr.NoStateDrawingSheetMultiSelect);
                    openDocumentDialogParams.SetFilterInfoString("*.xml," + TemplateManager.GetLocalizedString("FILTER_XMLFiles"));
                    openDocumentDialogParams.SetPreIncludeCADFileOpenFilters(false);
                    openDocumentDialogParams.SetDefaultFilter(".xml");
                    openDocumentDialogParams.SetSuggestedFileName(suggestedName);
                    openDocumentDialogParams.SetDefFileId((int)FindFileType.XmlFile);                                        

                    doc = MSDocumentManager.GetInstance().CreateNewDocumentDialog(openDocumentDialogParams, MSDocumentCreateOptions.NoOpen);
                    if (null == doc)
                        return;

                    parameter = doc.GetFileName();
                    if (string.IsNullOrEmpty(parameter))
                    {
                        doc.Dispose();
                        return;
                    }
                }
            }

            // Passing null as the tree list is the whole-file export, unlike ExportLocalizableXml,
            // which passes a filtered list.
            ExportXML.ProcessExportFile(parameter, null);

            if (null != doc)
            {
                doc.OnNewFileCreated();
                doc.Dispose();
            }
        }

        /// <summary>
        /// This method returns the dataTrees whose names are in the passed in list of names.
        /// </summary>
        /// <param name="dataTreeNames"></param>
        /// <returns></returns>
        private static List<ECXDataTree> GetDataTreesFromTreeNames(string dataTreeNames)
        {
            List<ECXDataTree> dataTrees = new List<ECXDataTree>();

            // Tree names are separated by '|' and empty segments are dropped. For example, "a||B|"
            // gives ["a", "B"]. A null argument throws here, so callers must pass at least an
            // empty string.
            string[] names = dataTreeNames.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string name in names)
            {
                foreach (KeyValuePair<int, ECXDataTree> pair in TemplateExtensionManager.DataTrees)
                {
                    ECXDataTree dataTree = pair.Value;
                    // The match ignores case, and the inner loop stops at the first tree with that
                    // name. A name that appears twice in the input is only added once. A name that
                    // matches no tree is skipped and nothing is reported.
                    if (string.Compare(dataTree.TreeName, name, StringComparison.CurrentCultureIgnoreCase) == 0)
                    {
                        if (dataTrees.Contains(dataTree))
                            break;  // already included

                        dataTrees.Add(dataTree);
                        break;
                    }
                }
            }
            return dataTrees;
        }

        /// <summary>
        /// This method updates the parameter string to be the fileName (quotation marks removed)
        /// and then returns the dataTrees whose names are in the passed in unparsed string.
        /// </summary>
        /// <param name="unparsed"></param>
        /// <returns></returns>
        private static List<ECXDataTree> GetTreesAndFileName(ref string outfileName, string unparsed)
        {
            // TrimStart(null) removes all leading white space, so the space search below cannot
            // find an index of 0 caused by a leading blank.
            unparsed = unparsed.TrimStart(null);
            string fileName = string.Empty;
            string dataTreeNames = unparsed;
            // Only the first space splits the tree list from the file name. For example, " a|b
            // \"c d.xml\"" is trimmed to "a|b  \"c d.xml\"", which gives the tree list "a|b" and
            // the file part " \"c d.xml\"". This is why tree names cannot contain spaces. When
            // there is no space, the whole argument is the tree list and the file name stays
            // empty.
            int locOfSpace = unparsed.IndexOf(" ");
            if (locOfSpace > 0)
            {
                dataTreeNames = unparsed.Substring(0, locOfSpace);
                fileName = GetFileNameFromParameter(unparsed.Substring(locOfSpace + 1));
            }

            outfileName = fileName;

            return GetDataTreesFromTreeNames(dataTreeNames);
        }

        /// <summary>
        /// This method updates the parameter string to be the fileName (quotation marks removed)
        /// and returns the passed in data tree. (returns false if the data tree wasn't found)
        /// </summary>
        /// <param name="unparsed"></param>
        /// <returns></returns>
        private static bool GetTreeAndFileName(ref ECXDataTree treeToProcess, ref string outfileName, string unparsed)
        {
            unparsed = unparsed.TrimStart(null);
            string fileName = string.Empty;
            string treeName = unparsed;
            // This uses the same split as GetTreesAndFileName: the text before the first space is
            // a single tree name and the rest is the file name.
            int locOfSpace = unparsed.IndexOf(" ");
            if (locOfSpace > 0)
            {
                treeName = unparsed.Substring(0, locOfSpace);
                fileName = GetFileNameFromParameter(unparsed.Substring(locOfSpace + 1));
            }

            foreach (KeyValuePair<int, ECXDataTree> pair in TemplateExtensionManager.DataTrees)
            {
                ECXDataTree dataTree = pair.Value;
                if (string.Compare(dataTree.TreeName, treeName, StringComparison.CurrentCultureIgnoreCase) == 0)
                {
                    treeToProcess = dataTree;
                    break;
                }
            }

            outfileName = fileName;

            // The result is true only when a tree was found here or treeToProcess was already set
            // by the caller, because the reference is never cleared first.
            return (null != treeToProcess);
        }

        /// <summary>
        /// EXAMPLE:  CUSTOMIZE EXPORTDATATREEXML
        /// EXAMPLE:  CUSTOMIZE EXPORTDATATREEXML  <tree1>|<tree2>...|<treeN>
        /// EXAMPLE:  CUSTOMIZE EXPORTDATATREEXML  <tree1>|<tree2>...|<treeN> <filename>
        /// Note that the tree names are not case sensitive, but should not have spaces in them...
        /// </summary>
        /// <param name="unparsed"></param>
        public static void ExportDataTreeXml(string unparsed)
        {
            if (!TemplateManager.CurrentFileAllowExports())
                return;

            if (null == TemplateExtensionManager.ElementTemplateDataTree.CurrentFile)
            {
                if (Session.Instance.IsGraphicsInitialized)
                {
                    string message = TemplateManager.GetLocalizedString("Unable_To_ProcessRequest_NonV8File");
                    MessageCenter.ShowErrorMessage(message, message, true);
                }
                return;
            }

            string fileName = string.Empty;
            List<ECXDataTree> dataTreesToProcess = GetTreesAndFileName(ref fileName, unparsed);
            // The dialog is shown when no trees were named, when no file was given, or both.
            // Without graphics there is no way to prompt, so the keyin does nothing.
            if (dataTreesToProcess == null || dataTreesToProcess.Count < 1 || string.IsNullOrEmpty(fileName))
            {
                if (!Session.Instance.IsGraphicsInitialized)
                    return;

                if (string.IsNullOrEmpty(fileName))
                {
                    fileName = Path.ChangeExtension(Session.Instance.GetActiveFileName(), ".xml");
                }

                List<XmlProcessingData> listData = new List<XmlProcessingData>();
                foreach (KeyValuePair<int, ECXDataTree> pair in TemplateExtensionManager.DataTrees)
                {
                    ECXDataTree dataTree = pair.Value;
                    // Each tree's display label is looked up as "TREE_" plus its tree name. A tree
                    // is pre-checked when it was named on the keyin.
                    listData.Add(new XmlProcessingData(TemplateManager.GetLocalizedString("TREE_" + dataTree.TreeName),
                        dataTree.TreeName, dataTreesToProcess == null || dataTreesToProcess.Contains(dataTree)));
                }

                using (XmlProcessingDialog xmlDialog = new XmlProcessingDialog())
                {
                    // IsImporting false puts the dialog in export mode. CheckFileExists is off so
                    // that a new file name can be entered.
                    xmlDialog.IsImporting = false;
                    xmlDialog.DataListToProcess = listData;
                    xmlDialog.Title = TemplateManager.GetLocalizedString("TITLE_ExportXMLData");
                    xmlDialog.FileLabel = TemplateManager.GetLocalizedString("LABEL_FileToExport");
                    xmlDialog.AttachAsTopLevelForm(TemplateManagerApp.TemplateManagerAddIn, true, "Customize_ExportXml_Dialog");
                    xmlDialog.OverwritePrompt = false;
                    xmlDialog.Filter = "*.xml," + TemplateManager.GetLocalizedString("FILTER_XMLFiles");
                    xmlDialog.FileName = fileName;
                    xmlDialog.DefaultExt = "*.xml";
                    xmlDialog.AddExtension = true;
                    xmlDialog.CheckFileExists = false;
                    xmlDialog.CheckPathExists = true;
                    xmlDialog.BrowseDialogTitle = TemplateManager.GetLocalizedString("Define_XML_Export_File");
                    xmlDialog.ValidateNames = true;                    

                    if (DialogResult.OK == xmlDialog.ShowDialog())
                    {
                        // The dialog's checked entries replace any trees named on the keyin.
                        // Matching by Name is case sensitive here, unlike the keyin parsing.
                        dataTreesToProcess.Clear();
                        fileName = xmlDialog.FileName;
                        foreach (KeyValuePair<int, ECXDataTree> pair in TemplateExtensionManager.DataTrees)
                        {
                            ECXDataTree dataTree = pair.Value;
                            foreach (XmlProcessingData data in xmlDialog.DataListToProcess)
                            {
                                if (string.Compare(data.Name, dataTree.TreeName) == 0)
                                {
                                    dataTreesToProcess.Add(dataTree);
                                }
                            }
                        }
                    }

                    // The dialog may have created a document for a new export file. It is
                    // signalled and disposed here whether or not the user pressed OK.
                    if (null != xmlDialog.Document)
                    {
                        xmlDialog.Document.OnNewFileCreated();
                        xmlDialog.Document.Dispose();
                        xmlDialog.Document = null;
                    }

                    xmlDialog.DetachFromMicroStation();
                }
            }

            // OverwritePrompt is off in the dialog, so this is the only overwrite check. It also
            // covers a file name typed on the keyin. Without graphics, an existing file is
            // overwritten without asking.
            if (Session.Instance.IsGraphicsInitialized && File.Exists(fileName))
            {
                string msg = string.Format(TemplateManager.GetLocalizedString("PROMPT_OverwriteExistingFile"), fileName);
                if (DialogResult.Yes != MessageBox.Show(msg, TemplateManager.GetLocalizedString("Title_OverwriteExistingFile"), MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    return;
                }
            }

            // This check runs again because a cancelled dialog leaves the keyin's list and file
            // name in place, and either one may still be empty.
            if (dataTreesToProcess == null || dataTreesToProcess.Count < 1 || string.IsNullOrEmpty(fileName))
                return;

            ExportXML.ProcessExportFile(fileName, dataTreesToProcess);
        }

        /// <summary>
        /// EXAMPLE:  CUSTOMIZE IMPORTDATATREEXML  
        /// EXAMPLE:  CUSTOMIZE IMPORTDATATREEXML  <tree1>|<tree2>...|<treeN>
        /// EXAMPLE:  CUSTOMIZE IMPORTDATATREEXML <tree1>|<tree2>...|<treeN> <filename>
        /// Note that the tree names are not case sensitive, but should not have spaces in them...
        /// </summary>
        /// <param name="unparsed"></param>
        public static void ImportDataTreeXml(string unparsed)
        {
            string fileName = string.Empty;
            if (null == TemplateExtensionManager.ElementTemplateDataTree.CurrentFile)
            {
                if (Session.Instance.IsGraphicsInitialized)
                {
                    string message = TemplateManager.GetLocalizedString("Unable_To_ProcessRequest_NonV8File");
                    MessageCenter.ShowErrorMessage(message, message, true);
                }
                return;
            }

            List<ECXDataTree> dataTreesToProcess = GetTreesAndFileName(ref fileName, unparsed);
            if (dataTreesToProcess == null || dataTreesToProcess.Count < 1 || string.IsNullOrEmpty(fileName))
            {
                if (!Session.Instance.IsGraphicsInitialized)
                    return;

                if (string.IsNullOrEmpty(fileName))
                {
                    fileName = Path.ChangeExtension(Session.Instance.GetActiveFileName(), ".xml");
                }

                List<XmlProcessingData> listData = new List<XmlProcessingData>();
                foreach (KeyValuePair<int, ECXDataTree> pair in TemplateExtensionManager.DataTrees)
                {
                    ECXDataTree dataTree = pair.Value;
                    listData.Add(new XmlProcessingData(TemplateManager.GetLocalizedString("TREE_" + dataTree.TreeName),
                        dataTree.TreeName, dataTreesToProcess == null || dataTreesToProcess.Contains(dataTree)));
                }

                using (XmlProcessingDialog xmlDialog = new XmlProcessingDialog())
                {
                    xmlDialog.IsImporting = true;
                    xmlDialog.DataListToProcess = listData;
                    xmlDialog.Title = TemplateManager.GetLocalizedString("TITLE_ImportXMLData");
                    xmlDialog.FileLabel = TemplateManager.GetLocalizedString("LABEL_FileToImport");
                    // This dialog key is different from the one used for export, so the import and
                    // export dialogs keep separate saved placement.
                    xmlDialog.AttachAsTopLevelForm(TemplateManagerApp.TemplateManagerAddIn, true, "Customize_ImportExportXml_Dialog");
                    xmlDialog.OverwritePrompt = false;
                    xmlDialog.Filter = "*.xml," + TemplateManager.GetLocalizedString("FILTER_XMLFiles");
                    xmlDialog.FileName = fileName;
                    xmlDialog.DefaultExt = "*.xml";
                    xmlDialog.AddExtension = true;
                    // For import, the chosen file must already exist.
                    xmlDialog.CheckFileExists = true;
                    xmlDialog.BrowseDialogTitle = TemplateManager.GetLocalizedString("Define_XML_Import_File");
                    xmlDialog.ValidateNames = true;                    

                    // For import, cancelling the dialog ends the keyin. The export path instead
                    // goes on with whatever the keyin supplied.
                    if (DialogResult.OK != xmlDialog.ShowDialog())
                    {
                        return;
                    }

                    dataTreesToProcess.Clear();
                    fileName = xmlDialog.FileName;
                    foreach (KeyValuePair<int, ECXDataTree> pair in TemplateExtensionManager.DataTrees)
                    {
                        ECXDataTree dataTree = pair.Value;
                        foreach (XmlProcessingData data in xmlDialog.DataListToProcess)
                        {
                            if (string.Compare(data.Name, dataTree.TreeName) == 0)
                            {
                                dataTreesToProcess.Add(dataTree);
                            }
                        }
                    }

                    xmlDialog.DetachFromMicroStation();
                }
            }

            // A missing file is skipped without a message. Only the imported trees have their
            // external data refreshed.
            if (dataTreesToProcess.Count > 0 && File.Exists(fileName))
            {
                ImportXML.ProcessImportFile(fileName, dataTreesToProcess);
                TemplateExtensionManager.RefreshExternalData(dataTreesToProcess);
            }
        }

        /// <summary>
        /// EXAMPLE:  CUSTOMIZE GENERATEDATATREEREPORT
        /// EXAMPLE:  CUSTOMIZE GENERATEDATATREEREPORT  <tree1>|<tree2>...|<treeN>
        /// EXAMPLE:  CUSTOMIZE GENERATEDATATREEREPORT  <tree1>|<tree2>...|<treeN> <filename>
        /// Note that the tree names are not case sensitive, but should not have spaces in them...
        /// </summary>
        /// <param name="unparsed"></param>
        public static void GenerateDataTreeReport(string unparsed)
        {
            if (!TemplateManager.CurrentFileAllowExports())
                return;

            string fileName = string.Empty;
            List<ECXDataTree> dataTreesToProcess = GetTreesAndFileName(ref fileName, unparsed);
            // A report is only produced when at least one known tree was named. An empty or
            // unknown tree list does nothing, even with graphics.
            if (dataTreesToProcess.Count < 1)
                return;

            // When a file name is given, the report is written straight to it. Otherwise
            // ProcessGenerateReport is called with the localized prompt title.
            if (!string.IsNullOrEmpty(fileName))
            {
                ExportXML.GenerateHTMLReport(fileName, dataTreesToProcess);
                return;
            }

            ExportXML.ProcessGenerateReport(TemplateManager.GetLocalizedString("Define_HtmlReport_File"), dataTreesToProcess);
        }

        /// <summary>
        /// EXAMPLE:  CUSTOMIZE GENERATEHTMLREPORT
        /// EXAMPLE:  CUSTOMIZE GENERATEHTMLREPORT  <htmlfilename>
        /// </summary>
        /// <param name="unparsed"></param>
        public static void GenerateHTMLReport(string htmlFileName)
        {
            if (!Session.Instance.IsGraphicsInitialized)
                return;

            // A null argument throws here. An empty argument means the user is asked for the
            // report location.
            if (htmlFileName.Length > 0)
            {
                string parameter = GetFileNameFromParameter(htmlFileName);
                // A null tree list reports on all data.
                ExportXML.GenerateHTMLReport(parameter, null);
                return;
            }

            ExportXML.ProcessGenerateReport(TemplateManager.GetLocalizedString("Define_HtmlReport_File"), null);
        }

        /// <summary>
        /// Activate a template.  The template name should be quoted to allow correct parsing.
        /// Python - mstn.ExecuteCommand("CUSTOMIZE ACTIVATETEMPLATE \"detail symbol template\"")
        /// 
        /// @internal 
        /// </summary>
        /// <param name="unparsed">The template name.</param>
        public static void ActivateTemplate(string unparsed)
        {
            TemplateManager.Instance.ProcessActivateTemplateCommand(unparsed, false);
        }

        /// <summary>
        /// Activate a tool.  The tool name should be quoted to allow correct parsing.
        /// Python - mstn.ExecuteCommand("CUSTOMIZE ACTIVATETOOL \"section1.cmd1\"")
        /// 
        /// @internal 
        /// </summary>
        /// <param name="unparsed">The tool name.</param>
        public static void ActivateTool(string unparsed)
        {
            TemplateManager.Instance.ProcessActivateToolCommand(unparsed);
        }

        /// <summary>
        /// Activate a task.  The task name should be quoted to allow correct parsing.
        /// Python - mstn.ExecuteCommand("CUSTOMIZE ACTIVATETASK \"section1.task1\"")
        /// 
        /// @internal 
        /// </summary>
        /// <param name="unparsed">The task name.</param>
        public static void ActivateTask(string unparsed)
        {
            TemplateManager.Instance.ProcessActivateTaskCommand(unparsed);
        }

        /// <summary>
        /// Reset Cache.  (Assume caches for all the data is the same file.)
        /// 
        /// @internal 
        /// </summary>
        /// <param name="unparsed">Not used.</param>
        public static void ReloadUICaches(string unparsed)
        {
            // Both flags are false. Their meaning is defined in
            // TemplateExtensionManager.ReloadUICaches.
            TemplateExtensionManager.ReloadUICaches(false, false);
        }

        /// <summary>
        /// This method empties and reloads all the caches of the active file.
        /// 
        /// @internal 
        /// </summary>
        /// <param name="unparsed">Not used.</param>
        public static void ReloadAllCaches(string unparsed)
        {
            // The caches are emptied first so that the reload cannot mix old entries with newly
            // loaded ones.
            TemplateExtensionManager.EmptyActiveFileCaches();
            TemplateExtensionManager.ReLoadActiveFileCaches();
        }

        public static void ReloadActiveFileCaches(string unparsed)
        {
            // When there is no current file there are no file caches to reload, so the keyin does
            // nothing.
            if (null == TemplateExtensionManager.ElementTemplateDataTree.CurrentFile)
                return;

            Dictionary<int, bool> processReload = new Dictionary<int, bool>();

            // See if there is a list of dataTrees to process
            List<ECXDataTree> dataTreesToProcess = GetDataTreesFromTreeNames(unparsed);

            foreach (KeyValuePair<int, ECXDataTree> pair in TemplateExtensionManager.DataTrees)
            {
                ECXDataTree dataTree = pair.Value;

                // A null or empty argument produces an empty list rather than null, so the null
                // test here never passes. Only trees named in the argument are added, and an empty
                // argument reloads nothing. The key is the tree's minor handler id, and adding a
                // duplicate key would throw.
                if (dataTreesToProcess == null ||
                    dataTreesToProcess.Contains(dataTree))
                    processReload.Add((int)dataTree.HandlerIdMinor, true);
            }

            TemplateExtensionManager.Instance.ReLoadActiveFileCaches(processReload);
        }

        /// <summary>
        /// @internal
        /// </summary>
        /// <param name="unparsed"></param>
        public static void DeleteLocalizeableData(string unparsed)
        {
            TemplateManager.Instance.ProcessDeleteLocalizeableDataCommand();
        }

        /// <summary>
        /// @internal
        /// </summary>
        /// <param name="unparsed"></param>
        public static void DeleteAllTemplateData(string unparsed)
        {
            TemplateManager.Instance.ProcessDeleteAllTemplateDataCommand();
        }

        /// <summary>
        /// Open the selected toolbox as a popup at the current mouse location.  If no toolbox provided,
        /// default will be edit.toolbox.  If a task has toolboxes defined for its toolbox, that context takes precedence.
        /// CUSTOMIZE POPUPTOOLBOX:toolname
        /// 
        /// @group "ToolBox"
        /// </summary>
        /// <param name="unparsed"></param>
        public static void OpenPopupToolBox(string unparsed)
        {
            if (!Session.Instance.IsGraphicsInitialized)
                return;

            // The second argument is true for the popup at the mouse location and false for the
            // standalone toolbox below.
            TemplateManager.Instance.ProcessOpenToolBoxCommand(unparsed, true);
        }

        /// <summary>
        /// Open the selected toolbox as a dialog not matching the current session size and location.  If no toolbox provided,
        /// default will be edit.toolbox.  If a task has toolboxes defined for its toolbox, that context takes precedence.
        /// CUSTOMIZE OPENTOOLBOX:toolname
        /// 
        /// @group "ToolBox"
        /// </summary>
        /// <param name="unparsed"></param>
        public static void OpenToolBox(string unparsed)
        {
            if (!Session.Instance.IsGraphicsInitialized)
                return;

            TemplateManager.Instance.ProcessOpenToolBoxCommand(unparsed, false);
        }

        /// <summary>
        /// Open the main task toolbox as specified by a task toolbox if one is specified
        /// or the current context main task toolbox or, if both of the first two condidtions
        /// don't exist, a specified main task toolbox...
        /// @group "ToolBox"
        /// </summary>
        /// <param name="unparsed">
        /// Advanced Parameter Usage:  This is an internal keyin and cannot be used effectively by the end user due
        /// to the advanced parameter(s) to this method.  However it can be used with appropriate knowledge
        /// of the parameters defined in TaskProgram(reference) and specifically the MainTask Class defining
        /// MainTaskToolBox.
        ///  
        /// Example:
        ///     mainTaskToolBoxUnderlineParameter="Customize_Main"           // mainTask MainTaskToolBox property
        ///     
        ///    The parameter is the MainTaskToolBox property defined for a main task.
        /// </param>
        public static void OpenTaskToolBox(string unparsed)
        {
            if (!Session.Instance.IsGraphicsInitialized)
                return;

            TemplateManager.Instance.ProcessOpenTaskToolBoxCommand(unparsed);
        }

        /// <summary>
        /// @group "ToolBox"
        /// </summary>
        /// <param name="unparsed"></param>
        public static void UpdateSelection(string unparsed)
        {
            TemplateManager.Instance.ProcessUpdateSelectionCommand();
        }

        /// <summary>
        /// Update the local templates.
        /// @group "File"
        /// </summary>
        /// <param name="unparsed">Not used.</param>
        public static void UpdateLocalTemplates(string unparsed)
        {
            TemplateManager.Instance.ProcessUpdateLocalTemplatesCommand();
        }

        /// <summary>
        /// @Group "File"
        /// </summary>
        /// <param name="unparsed"></param>
        public static void UpdateLocalDetailingSymbolStyles(string unparsed)
        {
            TemplateManager.Instance.ProcessUpdateLocalDetailingSymbolStylesCommand();
        }

        /// <summary>
        /// This method exports all the icons from the current file and exports them into the unparsed dir
        /// if they don't have a script or they have a script but don't have an export file.  If they have
        /// a script and an export file and the exported file is older or doesn't match the script then the icons
        /// are regenerated as long as the regenerate "ALL" flag is on.
        /// 
        /// This method never writes .ICO files in the exported icons directory...
        /// Python - mstn.ExecuteCommand("VECTORICON EXPORTICONS DirectoryOfIcons")
        /// @group "Icon"
        /// </summary>
        /// <param name="unparsed">Path to the directory to export the icons. Defaults to the Icons subdirectory of the current file.</param>
        public static void ExportIconsFromCurrentFile(string unparsed)
        {
            int iconCount = 0;

            // Quotes are stripped anywhere in the path, and a trailing separator is added. The
            // trailing separator makes GetDirectoryName return the full path rather than its
            // parent. For example, "C:\\out\\icons" becomes "C:\\out\\icons\\", which gives the
            // directory "C:\\out\\icons".
            if (null != unparsed && unparsed.Length > 0)
            {
                if (null != unparsed && unparsed.Length > 0)
                {
                    unparsed = unparsed.Replace(@"""", string.Empty);
                }

                if (!unparsed.EndsWith(@"\") && !unparsed.EndsWith(@"/"))
                {
                    unparsed += @"\";
                }
                try
                {
                    string directory = Path.GetDirectoryName(unparsed);
                    if (!Directory.Exists(directory))
                    {
                        Directory.CreateDirectory(directory);
                    }
                    // A trailing separator is added back so the export method receives a directory
                    // path ending in a separator.
                    directory += Path.DirectorySeparatorChar;
                    iconCount = ToolBoxManager.ExportIconsFromCurrentFile(directory);
                }
                catch (ArgumentException argException)
                {
                    if (Session.Instance.IsGraphicsInitialized)
                    {
                        string message = argException.Message;
                        MessageCenter.ShowInfoMessage(message, message, false);
                    }
                    else
                    {
                        Console.WriteLine(argException.Message);
                    }
                }
            }
            else
            {
                // A null directory lets the export choose its default location, which the summary
                // describes as the Icons subdirectory of the current file.
                iconCount = ToolBoxManager.ExportIconsFromCurrentFile(null);
            }

            // The count is reported through the message center only when graphics are not
            // initialized.
            if (!Session.Instance.IsGraphicsInitialized)
            {
                string msg = string.Format(TemplateManager.GetLocalizedString("MSG_NumIconsExported"), iconCount.ToString());
                MessageCenter.ShowInfoMessage(msg, msg, false);
            }
        }

        /// <summary>
        /// This method imports icons that were extracted from another file.  The icons and the file
        /// they were extracted from by this method have been "exported" from that file.
        /// The second segement of this method determines if the export file is still needed or if it can/should be deleted
        /// after it has been imported...
        /// CUSTOMIZE:IMPORTICONS <file1>|<nowFile2>. .
        /// </summary>
        /// <param name="listOfIcons"></param>
        public static void ImportIconsToCurrentFile(string listOfIcons)
        {
            // These checks use ActiveFile* flags rather than the element template tree used by the
            // other data keyins.
            if (!TemplateExtensionManager.ActiveFileSupportsCustomizationData)
            {
                string message = TemplateManager.GetLocalizedString("Unable_To_ProcessRequest_NonV8File");
                MessageCenter.ShowErrorMessage(message, message, Session.Instance.IsGraphicsInitialized);
                return;
            }

            if (TemplateExtensionManager.ActiveFileIsReadOnly)
                return;

            // A null or empty icon list is ignored without a message. The text is passed unchanged
            // to ImportIcons, which does the '|' splitting.
            if (null != listOfIcons && listOfIcons.Length > 0)
            {
                int cntOfIcons = ToolBoxManager.ImportIcons(listOfIcons);
                if (Session.Instance.IsGraphicsInitialized)
                {
                    // This message is not localized, and the count is shown only when graphics are
                    // available.
                    string msg = string.Format("{0} .ICO files imported", cntOfIcons.ToString());
                    MessageCenter.ShowInfoMessage(msg, msg, false);
                    if (null != TemplateManager.CustomizeDialog)
                    {
                        TemplateManager.CustomizeDialog.IconEditorUserControl.RefreshListView();
                    }
                }
            }
        }

        /// <summary>
        /// @internal
        /// </summary>
        /// <param name="unparsed"></param>
        public static void WriteSchemaFiles(string unparsed)
        {
            // Schemas are written to TMP, or to TEMP when TMP is not set. An existing file with
            // the same name is overwritten because of FileMode.Create.
            string directory = MdlConfigVar.GetExpandedConfigVar("TMP");
            if (string.IsNullOrEmpty(directory))
                directory = MdlConfigVar.GetExpandedConfigVar("TEMP");

            // Base Element Schema Classes ...
            Bentley.ECObjects.Schema.IECSchema xmlSchema = TemplateExtensionManager.GetSchemaByClassName(BaseUIExtender.BaseClassName);
            if (null != xmlSchema)
            {
                string fileName = Path.Combine(directory, string.Format("{0}-schema.xml", BaseUIExtender.BaseClassName));
                FileStream stream = new FileStream(fileName, FileMode.Create);
                Bentley.ECObjects.XML.ECSchemaXmlStreamWriter streamWriter = new Bentley.ECObjects.XML.ECSchemaXmlStreamWriter(stream);
                streamWriter.Serialize(xmlSchema);
                streamWriter.Close();

                string msg = string.Format("Schema {0} exported", fileName);
                MessageCenter.ShowInfoMessage(msg, msg, false);
            }

            // Base Parameter Schema Classes ...
            xmlSchema = TemplateExtensionManager.GetSchemaByClassName(BaseElementParamsExtender.BaseClassName);
            if (null != xmlSchema)
            {
                string fileName = Path.Combine(directory, string.Format("{0}-schema.xml", BaseElementParamsExtender.BaseClassName));
                FileStream stream = new FileStream(fileName, FileMode.Create);
                Bentley.ECObjects.XML.ECSchemaXmlStreamWriter streamWriter = new Bentley.ECObjects.XML.ECSchemaXmlStreamWriter(stream);
                streamWriter.Serialize(xmlSchema);
                streamWriter.Close();

                string msg = string.Format("Schema {0} exported", fileName);
                MessageCenter.ShowInfoMessage(msg, msg, false);
            }

            // Base Style Schema Classes ...
            xmlSchema = TemplateExtensionManager.GetStyleSchemaByClassName(DetailSymbolExtender.BaseClassName);
            if (null != xmlSchema)
            {
                string fileName = Path.Combine(directory, string.Format("{0}-schema.xml", DetailSymbolExtender.BaseClassName));
                FileStream stream = new FileStream(fileName, FileMode.Create);
                Bentley.ECObjects.XML.ECSchemaXmlStreamWriter streamWriter = new Bentley.ECObjects.XML.ECSchemaXmlStreamWriter(stream);
                streamWriter.Serialize(xmlSchema);
                streamWriter.Close();

                string msg = string.Format("Schema {0} exported", fileName);
                MessageCenter.ShowInfoMessage(msg, msg, false);
            }
        }

        public static void DebugContextMenus(string unparsed)
        {
            // Only "off" (any case) turns debugging off. Any other argument, including an empty
            // one, turns it on.
            if (string.Equals(unparsed, "off", StringComparison.CurrentCultureIgnoreCase))
                ToolBoxManager.SetContextMenuDebug(false);
            else
                ToolBoxManager.SetContextMenuDebug(true);
        }

        /// <summary>
        /// Open the toolbox as a root level menu context menu.  
        /// If a toolbox name isn't passed in then edit.toolbox is assumed.  
        /// Toolbox names can be delimited with the vertical bar "|".
        /// EXAMPLE:  CUSTOMIZE OPENTOOLBOXASMENU
        /// EXAMPLE:  CUSTOMIZE OPENTOOLBOXASMENU editTools|taskTools|otherTools
        /// </summary>
        /// <param name="path"></param>
        public static void OpenToolBoxAsMenu(string path)
        {
            if (!Session.Instance.IsGraphicsInitialized)
                return;

            TemplateManager.Instance.ProcessOpenToolBoxAsMenuCommand(path);
        }

        /// <summary>
        /// This keyin is queued by VectorIconCreate after a new icon is added.
        /// </summary>
        public static void RefreshIconsTab(string unparsed)
        {
            if (!Session.Instance.IsGraphicsInitialized)
                return;

            // The cached icon data is cleared first, so the refreshes below load icons again
            // instead of reusing old images.
            TemplateExtensionManager.EmptyMdlIconDataFromCache();

            // wherever the icon was used if it was in an open form we need to refresh the icons on those forms...
            TemplateExtensionManager.RefreshOpenTools();
            TemplateExtensionManager.RefreshTaskTools();

            // Just in case they were worrying about the custom icon being used or not in their modifications..
            if (null != TemplateManager.CustomizeDialog)
            {
                TemplateManager.CustomizeDialog.IconEditorUserControl.RefreshListView();
                // Refresh the listing of tools and tasks as the icons might have changed and we need
                // to signal that to the user interface....
                TemplateManager.CustomizeDialog.EditToolsUserControl.RefreshTreeData(TemplateExtensionManager.ToolBoxDataTree);
                TemplateManager.CustomizeDialog.EditToolsUserControl.RefreshTreeData(TemplateExtensionManager.TaskDataTree);
                TemplateManager.CustomizeDialog.EditToolsUserControl.RefreshTreeData(TemplateExtensionManager.MainTaskDataTree);
                TemplateManager.CustomizeDialog.EditToolsUserControl.RefreshTreeData(TemplateExtensionManager.MenuDataTree);
                TemplateManager.CustomizeDialog.EditToolsUserControl.RefreshTreeData(TemplateExtensionManager.ContextMenuDataTree);
            }
        }
        #endregion
    }
}
