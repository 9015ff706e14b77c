/*
 * Static entry points that each take one string and drive the ribbon, plus routines that move
 * ribbon definitions between an XML file and a design library. Most methods hand their argument,
 * or nothing, straight to RibbonUserControl, CustomRibbonTab or RibbonManager. The import, both
 * export and the revert routines share one way of choosing a target file: the active file if it
 * appears in a FileNameList loaded through LoadUsingDgnLibSelector, otherwise the personal dgnlib,
 * and they stop quietly if neither exists. Import and revert make a personal dgnlib writable only
 * around their change and then restore its earlier read-only state. ExportRibbonECXml writes
 * sections in the same order and with the same names that ProcessImportFile reads back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.Instance;
using Bentley.MstnPlatformNET;
using Bentley.MstnPlatformNET.Ribbon.Views;
using System.Xml;
using Bentley.Internal.MstnPlatformNET;
using Bentley.RibbonView.Views;
using DgnlibToolType = Bentley.MstnPlatformNET.Ribbon.DgnlibToolType;
using DgnPlatformSession = Bentley.MstnPlatformNET.Session;

namespace Bentley.RibbonView
    {
    /// <summary>
    /// Holds only static members, so nothing here keeps state between calls; any ribbon state lives
    /// in RibbonUserControl, RibbonManager and the ribbon cache.
    /// </summary>
    class Keyins
        {
        /// <summary>
        /// Passes the raw argument through without parsing or checking it; RibbonUserControl
        /// decides what an empty or malformed string means.
        /// </summary>
        public static void RebuildRibbon (string unparsed)
        {
        RibbonUserControl.RebuildRibbon (unparsed);
        }
        public static void SetWorkflow (string interfaceName)
        {
        RibbonUserControl.SetWorkflowKeyin (interfaceName);
        }
        /// <summary>
        /// The argument is ignored here and in CloseBackstage, ShowWorkflowMenu and ShowTabMenu; it
        /// exists only so every entry point takes one string.
        /// </summary>
        public static void OpenBackstage (string unparsed)
        {
        RibbonUserControl.ProcessOpenBackstageKeyin ();
        }
        public static void CloseBackstage (string unparsed)
        {
        RibbonUserControl.ProcessCloseBackstageKeyin ();
        }
        /// <summary>
        /// The tab path goes through unchanged, so its format is whatever SetActiveTabKeyin
        /// expects.
        /// </summary>
        public static void SetActiveTab (string tabPath)
        {
        RibbonUserControl.SetActiveTabKeyin (tabPath);
        }
        public static void ShowWorkflowMenu (string unparsed)
        {
        RibbonUserControl.ShowWorkflowMenu ();
        }
        public static void ShowTabMenu (string unparsed)
        {
        RibbonUserControl.ShowTabMenu ();
        }
        public static void SetRibbon (string unparsed)
        {
        RibbonUserControl.SetRibbonKeyin (unparsed);
        }
        public static void SetTitle (string unparsed)
        {
        RibbonUserControl.SetTitleKeyin (unparsed);
        }
        /// <summary>
        /// Custom tabs are added and removed through CustomRibbonTab rather than RibbonUserControl,
        /// with the argument passed through unchanged in both directions.
        /// </summary>
        public static void AddCustomTab (string unparsed)
        {
        CustomRibbonTab.AddMyself (unparsed);
        }
        public static void RemoveCustomTab (string unparsed)
        {
        CustomRibbonTab.RemoveMyself (unparsed);
        }
        /// <summary>
        /// Ignores its argument and calls RibbonUserControl.ExportRibbonXml, which is a different
        /// method from this class's ExportRibbonXml, the one that accepts a file path.
        /// </summary>
        public static void ExportRibbon (string unparsed)
        {
        RibbonUserControl.ExportRibbonXml ();
        }
        /// <summary>
        /// PopupGroup and PopupGroupAbove make the same call and differ only in the popup position,
        /// Right versus Above.
        /// </summary>
        public static void PopupGroup (string groupPath)
        {
        RibbonUserControl.PopupGroup (groupPath, RibbonGroupPopupPosition.Right);
        }
        public static void PopupGroupAbove (string groupPath)
        {
        RibbonUserControl.PopupGroup (groupPath, RibbonGroupPopupPosition.Above);
        }
        /// <summary>
        /// The groupPath argument is not passed on here or in PopupAttributesGroup; each of them
        /// pops up one fixed group.
        /// </summary>
        public static void PopupPrimaryGroup (string groupPath)
        {
        RibbonUserControl.PopupPrimaryGroup ();
        }
        public static void PopupAttributesGroup (string groupPath)
        {
        RibbonUserControl.PopupAttributesGroup ();
        }
        /// <summary>
        /// These three handlers share one call and differ only in the DgnlibToolType they pass:
        /// Toolbox, Task or MainTask. The task path goes through unchanged.
        /// </summary>
        public static void PopupToolboxAsGroup (string taskPath)
        {
        RibbonUserControl.PopupDgnlibToolContainerAsGroup (taskPath, DgnlibToolType.Toolbox);
        }
        public static void PopupTaskAsGroup (string taskPath)
        {
        RibbonUserControl.PopupDgnlibToolContainerAsGroup (taskPath, DgnlibToolType.Task);
        }
        public static void PopupMainTaskAsGroup (string taskPath)
        {
        RibbonUserControl.PopupDgnlibToolContainerAsGroup (taskPath, DgnlibToolType.MainTask);
        }
        public static void  RibbonCustomizeClose(string unparsed)
            {
            RibbonUserControl.CloseRibbonCustomize();
            }
        /// <summary>
        /// Opens customization on the RibbonCustomization category and passes null as the second
        /// argument; the key-in text itself is not used.
        /// </summary>
        public static void RibbonCustomizeOpen(string unparsed)
            {
            RibbonUserControl.OpenRibbonCustomize(RibbonCustomize.OptionsCategory.RibbonCustomization, null);
            }
        public static void FocusToSearch(string unparsed)
            {
            RibbonUserControl.FocusToSearch();
            }

        /// <summary>
        /// Wraps every instance of one EC class in an element named after its collection. For
        /// example, ("Tabs", "Tab") gives a Tabs element that holds each serialized Tab instance in
        /// turn. When the host returns no instances of the class, an empty element is still
        /// written. The caller owns both writers and must already have an element open, so these
        /// sections become children of it.
        /// </summary>
        private static void WriteECXmlData(string collectionName, string className, XmlTextWriter xwriter, ECInstanceXmlStringWriter instanceWriter,
            Bentley.DgnPlatformNET.RibbonDataHost host)
            {
            xwriter.WriteStartElement(collectionName);
            var instances = ((host.RetrieveAvailableInstances(className)));
            foreach (var instance in instances)
                {
                // WriteRaw copies the serializer's string into the output without escaping, so
                // each instance goes in as XML markup rather than as text.
                xwriter.WriteRaw(instanceWriter.Serialize(instance));
                }
            xwriter.WriteEndElement();
            }
        public static void Validate(string unparsed)
            {
            RibbonUserControl.Validate(unparsed);
            }
        /// <summary>
        /// Returns Success only when the file has an ECRibbonItems root and at least one of the
        /// sections below imports more than zero items. A null host, a blank name, a missing root,
        /// any exception, or a file whose sections import nothing all return Error.
        /// </summary>
        public static Bentley.DgnPlatformNET.BentleyStatus ProcessImportFile (Bentley.DgnPlatformNET.RibbonDataHost host, string ecxmlFileName)
            {
            const string backstageItemsPath = "Workflows";
            const string quickAccessCollectionItemsPath = "QuickAccessCollections";
            const string tabCollectionitemsPath = "TabCollections";
            const string tabItemsPath = "Tabs";
            const string groupItemsPath = "Groups";
            const string groupPanelItemsPath = "GroupPanels";
            const string buttonGroupItemsPath = "ButtonGroups";
            const string buttonItemsPath = "Buttons";
            const string radioButtonItemsPath = "RadioButtons";
            const string splitButtonItemsPath = "SplitButtons";
            const string toggleButtonItemsPath = "ToggleButtons";
            const string dropDownButtonItemsPath = "DropDownButtons";
            const string dropDownPanelItemsPath = "DropDownPanels";
            const string menuItemCollectionItemsPath = "MenuItemCollections";
            // These are the same collection names, in the same order, that ExportRibbonECXml
            // writes, so a file it produced is read back section by section. A name that is absent
            // from the file is skipped, not treated as an error.
            string[] groupPaths = new string[] 
                    {
                    backstageItemsPath,
                    quickAccessCollectionItemsPath,tabCollectionitemsPath,tabItemsPath,groupItemsPath,groupPanelItemsPath,
                    buttonGroupItemsPath,buttonItemsPath,radioButtonItemsPath,splitButtonItemsPath,toggleButtonItemsPath,
                    dropDownButtonItemsPath,dropDownPanelItemsPath,menuItemCollectionItemsPath
                    };
            // Blank or whitespace-only names are rejected before any file access is tried.
            if ((null == host) || string.IsNullOrWhiteSpace (ecxmlFileName))
                {
                return Bentley.DgnPlatformNET.BentleyStatus.Error;
                }
            bool importedSomething = false;
            try
                {
                XmlDocument xdoc = new XmlDocument ();
                xdoc.Load (ecxmlFileName);
                // Because the query runs on the document node, it matches only a root element with
                // this exact name. A file with any other root returns Error before the host is
                // touched.
                var ecRibbonItemsNode = xdoc.SelectSingleNode ("ECRibbonItems");
                if (null == ecRibbonItemsNode)
                    {
                    return Bentley.DgnPlatformNET.BentleyStatus.Error;
                    }
                XmlNode ecRibbonChildNode = null;
                foreach (string groupNodePath in groupPaths)
                    {
                    // SelectSingleNode takes only the first child with each name, so a repeated
                    // section after the first one is never imported.
                    ecRibbonChildNode = ecRibbonItemsNode.SelectSingleNode (groupNodePath);
                    // A section that is present but imports zero items leaves the flag unchanged.
                    // Sections imported before a later failure stay in the host; this method does
                    // not undo them.
                    if ((null != ecRibbonChildNode) && (host.ImportRibbonItemsFromXMLNode (ecRibbonChildNode) > 0))
                        importedSomething = true;
                    }
                }
            catch (Exception ex)
                {
                // Load errors, XPath errors and any exception thrown by the host during import all
                // end here. The user sees the file name, and the caller gets Error rather than an
                // exception.
                string msg = string.Format (Bentley.RibbonView.Properties.Resources.FMT_ErrorImportingECXml, ecxmlFileName);
                MessageCenter.Instance.ShowErrorMessage (msg, ex.Message, false);
                return Bentley.DgnPlatformNET.BentleyStatus.Error;
                }
            // Example: Tabs imports 3 items and Buttons imports 0, which gives Success. If every
            // present section imports 0, the result is Error even though the XML was valid.
            return importedSomething ? Bentley.DgnPlatformNET.BentleyStatus.Success : Bentley.DgnPlatformNET.BentleyStatus.Error;
            }
        /// <summary>
        /// Chooses the target file, obtains a source path either by confirming the argument or
        /// through an open dialog, imports through the file's RibbonDataHost, and reloads the
        /// ribbon only when the import reported Success.
        /// </summary>
        public static void ImportRibbonECXml (string ecxmlFile)
            {
            //write definitions to personal dgnlib
            Bentley.DgnPlatformNET.DgnFile outputFile = null;
            bool outputIsActiveFile = false;
            bool wasReadOnly = true;
            //we want to write to the personal dgnlib while it is active, write to the active dgnlib
            FileNameList dgnFiles = new FileNameList ();
            // This list is used only to test whether the active file is one of the files it
            // loaded. That test decides whether the active file or the personal dgnlib receives
            // the import.
            dgnFiles.LoadUsingDgnLibSelector ((DgnLibSelector)0x20, true); //search personal dgnlib too
            DgnPlatformNET.DgnFile activeFile = DgnPlatformSession.Instance.GetActiveDgnFile ();
            // With no active file the lookup uses an empty name, and a null result sends the
            // method to the personal dgnlib branch.
            string activeFileName = null != activeFile ? activeFile.GetFileName () : string.Empty;
            FileName activeFileInCache = dgnFiles.FindByName (activeFileName);
            if (null != activeFileInCache)
                {
                outputIsActiveFile = true;
                }
            if (outputIsActiveFile)
                {
                outputFile = DgnPlatformSession.Instance.GetActiveDgnFile ();
                }
            else //write to the personal dgnlib, if it exists
                {
                // A personal dgnlib that exists but is not active goes on as the target; it is
                // made writable later, only after a source file has been chosen.
                outputFile = DgnPlatformSession.Instance.GetPersonalDgnlib ();
                if (null == outputFile)
                    return; //the default personal dgnlib doesn't exist and is not active, can't write a thing
                }
            //import ecxml into the output file
            //show a file browser dialog otherwise
            string dgnlibFileName = outputFile.GetFileName ();
            string filePath = ecxmlFile;
            // A non-empty argument that names an existing file needs a Yes confirmation showing
            // both paths, and any other answer aborts. An empty argument, or one naming a file
            // that does not exist, falls through to the browse dialog instead.
            if ((0 < filePath.Length) && File.Exists (filePath))
                {
                string msg = string.Format (Bentley.RibbonView.Properties.Resources.FMT_ImportECXml, filePath, dgnlibFileName);
                if (MessageBoxResult.Yes != MessageBox.Show (msg, Bentley.RibbonView.Properties.Resources.TITLE_ImportRibbonECXml, MessageBoxButton.YesNo))
                    {
                    return;
                    }
                }
            else
                {
                using (MSDocumentOpenDialogParams dlgParams = new MSDocumentOpenDialogParams ())
                    {
                    //content view: ECXml files
                    filePath = string.Empty;
                    // The dialog title carries only the target dgnlib's file name, without its
                    // directory.
                    string dlgTitle = string.Format (Bentley.RibbonView.Properties.Resources.FMT_ImportRibbonECXml, Path.GetFileName (dgnlibFileName));
                    dlgParams.SetDialogTitle (dlgTitle);
                    // The dialog may allow several selections, but only the FileName of the single
                    // returned document is used below.
                    dlgParams.SetOpenCreate (FileListAttr.ExistingFile | FileListAttr.AllowMultiple | FileListAttr.NoSourceCheck);
                    dlgParams.SetFilterInfoString ("*.xml," + Bentley.RibbonView.Properties.Resources.Filter_XmlFiles);
                    dlgParams.SetPreIncludeCADFileOpenFilters (false);
                    dlgParams.SetDefaultFilter (".xml");
                    dlgParams.SetSuggestedFileName ("");
                    dlgParams.SetDefFileId (-324);
                    // The returned document is disposed when this block ends, so only its file
                    // name string is kept. A cancelled dialog returns null and leaves filePath
                    // empty.
                    using (DgnPlatformNET.DgnDocument ecXmlFileToImport = MSDocumentManager.Manager.OpenDocumentDialog (dlgParams, FileListAttr.ExistingFile, DgnPlatformNET.DgnDocument.FetchMode.AddRef))
                        {
                        if (null != ecXmlFileToImport)
                            {
                            filePath = ecXmlFileToImport.FileName;
                            }
                        }
                    }
                }            
            // This check catches a cancelled dialog and a file that disappeared after it was
            // chosen, and returns before the target is made writable.
            if ((0 == filePath.Length) || !File.Exists (filePath))
                {
                return;
                }
            //make the output file writable, if necessary
            if (!outputIsActiveFile)
                {
                // Only the personal dgnlib branch changes writability; the active file is written
                // in place. wasReadOnly receives the earlier state so MakeDgnlibReadOnly can
                // restore it exactly.
                if ((DgnPlatformNET.StatusInt)DgnPlatformSession.Instance.MakeDgnlibWriteable (ref wasReadOnly, outputFile)
                    != DgnPlatformNET.StatusInt.Success)
                    return;
                }
            var host = DgnPlatformNET.RibbonDataHost.GetForFile (outputFile, true);
            if (null == host)
                return;
            // ProcessImportFile catches its own exceptions, so the read-only restore below still
            // runs when the XML fails to load or import.
            var status = ProcessImportFile(host, filePath);
            if (!outputIsActiveFile)
                {
                DgnPlatformSession.Instance.MakeDgnlibReadOnly (outputFile, wasReadOnly);
                }
            // The ribbon reloads only when at least one item was imported; a failed or empty
            // import leaves the displayed ribbon as it was.
            if (Bentley.DgnPlatformNET.BentleyStatus.Success == status)
                {
                RibbonManager.Manager.ReloadRibbon (null);
                }
            }
        /// <summary>
        /// Collects, by item type, the definitions owned by the named file. For each new one it
        /// calls GatherDefinitionToExportToXml with the same dictionary. The Contains check before
        /// Add means a definition met more than once, whether from several cache loops or again
        /// during gathering, is added and gathered only once.
        /// </summary>
        static void AddOwnerSpecificDefinitions (Dictionary<RibbonItemType, List<Bentley.MstnPlatformNET.Ribbon.Models.IRibbonItem>> definitionsToWrite,Bentley.MstnPlatformNET.Ribbon.Models.IRibbonItem def,string ownerName)
            {
            // Owner names are compared ignoring case in the current culture, so
            // "C:\Libs\Personal.dgnlib" matches "c:\libs\PERSONAL.DGNLIB". A definition owned by
            // any other file is skipped together with its gather step.
            if (def.Owner.FullFileName.Equals (ownerName, StringComparison.CurrentCultureIgnoreCase))
                {
                // Each item type gets its list when its first matching definition arrives, so
                // types with no owned definitions never appear in the dictionary.
                if (!definitionsToWrite.ContainsKey (def.ItemType))
                    definitionsToWrite[def.ItemType] = new List<Bentley.MstnPlatformNET.Ribbon.Models.IRibbonItem> ();
                if (!definitionsToWrite [def.ItemType].Contains (def))
                    {
                    definitionsToWrite [def.ItemType].Add (def);
                    def.GatherDefinitionToExportToXml (definitionsToWrite);
                    }
                }
            }
        /// <summary>
        /// Writes the cached ribbon model definitions owned by the target file to XML through
        /// RibbonHelper. ExportRibbonECXml instead serializes the host's EC instances. The target
        /// is chosen the same way as in import, but it is only read, so its writability is never
        /// changed.
        /// </summary>
        public static void ExportRibbonXml (string unparsed)
        {
        DgnPlatformNET.DgnFile outputFile = null;
        bool outputIsActiveFile = false;
        FileNameList dgnFiles = new FileNameList ();
        dgnFiles.LoadUsingDgnLibSelector ((DgnLibSelector)0x20, true); //search personal dgnlib too
        DgnPlatformNET.DgnFile activeFile = DgnPlatformSession.Instance.GetActiveDgnFile ();
        string activeFileName = null != activeFile ? activeFile.GetFileName () : string.Empty;
        FileName activeFileInCache = dgnFiles.FindByName (activeFileName);
        if (null != activeFileInCache)
            {
            outputIsActiveFile = true;
            }
        if (outputIsActiveFile)
            {
            outputFile = DgnPlatformSession.Instance.GetActiveDgnFile ();
            }
        else //write to the personal dgnlib, if it exists
            {
            outputFile = DgnPlatformSession.Instance.GetPersonalDgnlib ();
            if (null == outputFile)
                return; //the default personal dgnlib doesn't exist and is not active, can't write a thing
            }
        //write ribbon settings to ECXml file, default name [dgnlib name minus extension]_Ribbon.xml in temp directory
        string dgnlibFileName=outputFile.GetFileName ();
        // Every definition collection in the cache is scanned, and AddOwnerSpecificDefinitions
        // keeps only those owned by dgnlibFileName, bucketed by item type.
        RibbonDefinitionsCache cache = RibbonViewApp.Instance.RibbonCache;
        Dictionary<RibbonItemType, List<Bentley.MstnPlatformNET.Ribbon.Models.IRibbonItem>> definitionsToWrite;
        definitionsToWrite = new Dictionary<RibbonItemType, List<Bentley.MstnPlatformNET.Ribbon.Models.IRibbonItem>>();
        foreach (var d in cache.WorkflowDefinitions)
            {
            AddOwnerSpecificDefinitions (definitionsToWrite, d.Value, dgnlibFileName);
            }
        foreach (var d in cache.TabCollectionDefinitions)
            {
            AddOwnerSpecificDefinitions (definitionsToWrite, d.Value, dgnlibFileName);
            }
        foreach (var d in cache.TabDefinitions)
            {
            AddOwnerSpecificDefinitions (definitionsToWrite, d.Value, dgnlibFileName);
            }
        foreach (var d in cache.GroupDefinitions)
            {
            AddOwnerSpecificDefinitions (definitionsToWrite, d.Value, dgnlibFileName);
            }
        foreach (var d in cache.GroupPanelDefinitions)
            {
            AddOwnerSpecificDefinitions (definitionsToWrite, d.Value, dgnlibFileName);
            }
        foreach (var d in cache.QuickAccessCollectionDefinitions)
            {
            AddOwnerSpecificDefinitions (definitionsToWrite, d.Value, dgnlibFileName);
            }
        foreach (var d in cache.ButtonGroupDefinitions)
            {
            AddOwnerSpecificDefinitions (definitionsToWrite, d.Value, dgnlibFileName);
            }
        foreach (var d in cache.ButtonDefinitions)
            {
            AddOwnerSpecificDefinitions (definitionsToWrite, d.Value, dgnlibFileName);
            }
        foreach (var d in cache.RadioButtonDefinitions)
            {
            AddOwnerSpecificDefinitions (definitionsToWrite, d.Value, dgnlibFileName);
            }
        foreach (var d in cache.SplitButtonDefinitions)
            {
            AddOwnerSpecificDefinitions (definitionsToWrite, d.Value, dgnlibFileName);
            }
        foreach (var d in cache.ToggleButtonDefinitions)
            {
            AddOwnerSpecificDefinitions (definitionsToWrite, d.Value, dgnlibFileName);
            }
        foreach (var d in cache.DropDownButtonDefinitions)
            {
            AddOwnerSpecificDefinitions (definitionsToWrite, d.Value, dgnlibFileName);
            }
        foreach (var d in cache.DropDownPanelDefinitions)
            {
            AddOwnerSpecificDefinitions (definitionsToWrite, d.Value, dgnlibFileName);
            }
        foreach (var d in cache.MenuItemDefinitions)
            {
            AddOwnerSpecificDefinitions (definitionsToWrite, d.Value, dgnlibFileName);
            }
        // The default name comes from the target file. For example, "Personal.dgnlib" becomes
        // "Personal_Ribbon.xml" in the user's temp directory, and it is used only as the dialog's
        // suggested name.
        string defaultFileName = string.Format ("{0}_Ribbon.xml", Path.GetFileNameWithoutExtension (dgnlibFileName));
        string tempDir = Path.GetTempPath ();
        string tempPath = Path.Combine (tempDir, defaultFileName);

        string filePath = unparsed;
        // A non-empty argument is used after a Yes confirmation without checking that it exists,
        // since the file is created or overwritten below.
        if (0 < filePath.Length)
            {
            string msg = string.Format (Bentley.RibbonView.Properties.Resources.FMT_ConfirmExportRibbonECXML, dgnlibFileName, filePath);
            if (MessageBoxResult.Yes != MessageBox.Show (msg, Bentley.RibbonView.Properties.Resources.TITLE_ExportRibbonECXml, MessageBoxButton.YesNo))
                {
                return;
                }
            }
        else //show file save dialog   
            {
            filePath = string.Empty;

            using (MSDocumentOpenDialogParams dlgParams = new MSDocumentOpenDialogParams ())
                {
                //content view: xml files
                string dlgTitle = string.Format (Bentley.RibbonView.Properties.Resources.FMT_ExportRibbonECXml, Path.GetFileName (dgnlibFileName));
                dlgParams.SetDialogTitle (dlgTitle);
                // These flags let the save dialog accept either a new file or an existing one to
                // overwrite.
                dlgParams.SetOpenCreate (FileListAttr.WriteFiles | FileListAttr.ExistingFile | FileListAttr.NewFile | FileListAttr.Overwrite);
                dlgParams.SetFilterInfoString ("*.xml," + Bentley.RibbonView.Properties.Resources.Filter_XmlFiles);
                dlgParams.SetPreIncludeCADFileOpenFilters (false);
                dlgParams.SetDefaultFilter (".xml");
                dlgParams.SetSuggestedFileName (tempPath);
                dlgParams.SetDefFileId (-324);
                using (DgnPlatformNET.DgnDocument ecXmlFileToWriteTo = MSDocumentManager.Manager.CreateNewDocumentDialog (dlgParams, DgnPlatformNET.DgnDocument.OverwriteMode.EnableOverwrite))
                    {
                    if (null != ecXmlFileToWriteTo)
                        {
                        filePath = ecXmlFileToWriteTo.FileName;
                        }
                    }
                }
            }
        // A cancelled dialog leaves filePath empty, so nothing is created.
        if (string.IsNullOrEmpty (filePath))
            return;

        try
            {
            // File.Create truncates an existing file, so a confirmed path loses its old contents
            // even if writing fails later.
            using (FileStream fStream = File.Create (filePath))
                {
                XmlTextWriter xmlWriter = new XmlTextWriter(fStream,System.Text.Encoding.UTF8);
                if (null != xmlWriter)
                    {
                    // Output is indented with four spaces per level. The ECXml export does not set
                    // this and writes unindented XML.
                    xmlWriter.Formatting = Formatting.Indented;
                    xmlWriter.Indentation = 4;
                    xmlWriter.IndentChar = ' ';
                    RibbonHelper.WriteRibbonDefinitionsToXML (definitionsToWrite, xmlWriter);
                    // Closing the writer flushes it before the stream is disposed, and the success
                    // message is shown only after the whole write has finished.
                    xmlWriter.Close ();
                    MessageCenter.Instance.ShowInfoMessage (Bentley.RibbonView.Properties.Resources.Label_RibbonDataExported, string.Format (Bentley.RibbonView.Properties.Resources.Format_Generated, filePath), false);
                    }
                }
            }
        catch (SystemException ex)
            {
            // Only SystemException is caught, which covers I/O and access errors; the message
            // names the path that could not be written.
            MessageCenter.Instance.ShowErrorMessage (string.Format (Bentley.RibbonView.Properties.Resources.Format_UnableToExportRibbonECXml, filePath), ex.Message, false);
            }
        }

        /// <summary>
        /// Writes the target file's ribbon EC instances under an ECRibbonItems root, one section
        /// per class, in the order ProcessImportFile reads them. This makes the output suitable for
        /// ImportRibbonECXml. The target file is only read, so it is never made writable.
        /// </summary>
        public static void ExportRibbonECXml (string unparsed)
            {
            DgnPlatformNET.DgnFile outputFile = null;
            bool outputIsActiveFile = false;
            FileNameList dgnFiles = new FileNameList ();
            dgnFiles.LoadUsingDgnLibSelector ((DgnLibSelector)0x20, true); //search personal dgnlib too
            DgnPlatformNET.DgnFile activeFile = DgnPlatformSession.Instance.GetActiveDgnFile ();
            string activeFileName = null != activeFile ? activeFile.GetFileName () : string.Empty;
            FileName activeFileInCache = dgnFiles.FindByName (activeFileName);
            if (null != activeFileInCache)
                {
                outputIsActiveFile = true;
                }
            if (outputIsActiveFile)
                {
                outputFile = DgnPlatformSession.Instance.GetActiveDgnFile ();
                }
            else //use the default personal dgnlib, if it exists
                {
                outputFile = DgnPlatformSession.Instance.GetPersonalDgnlib ();
                if (null == outputFile)
                    return; //the default personal dgnlib doesn't exist and is not active, write nothing
                }
            //write ribbon settings to new ECXml file 
            //default file name and location: [dgnlib name minus extension]_Ribbon.xml in temp user directory
            //show a file save dialog to confirm location and name
            string dgnlibFileName=outputFile.GetFileName ();
            string defaultFileName = string.Format ("{0}_Ribbon.xml", Path.GetFileNameWithoutExtension (dgnlibFileName));
            string tempDir = Path.GetTempPath ();
            string tempPath = Path.Combine (tempDir, defaultFileName);

            string filePath = unparsed;
            // As in ExportRibbonXml, a non-empty argument is used as the output path after a Yes
            // confirmation, and an empty one opens a save dialog.
            if (0 < filePath.Length)
                {
                string msg = string.Format (Bentley.RibbonView.Properties.Resources.FMT_ConfirmExportRibbonECXML, dgnlibFileName, filePath);
                if (MessageBoxResult.Yes != MessageBox.Show (msg, Bentley.RibbonView.Properties.Resources.TITLE_ExportRibbonECXml, MessageBoxButton.YesNo))
                    {
                    return;
                    }
                }
            else //show file save dialog   
                {
                filePath = string.Empty;

                using (MSDocumentOpenDialogParams dlgParams = new MSDocumentOpenDialogParams ())
                    {
                    //content view: xml files
                    string dlgTitle = string.Format (Bentley.RibbonView.Properties.Resources.FMT_ExportRibbonECXml, Path.GetFileName (dgnlibFileName));
                    dlgParams.SetDialogTitle (dlgTitle);
                    dlgParams.SetOpenCreate (FileListAttr.WriteFiles | FileListAttr.ExistingFile | FileListAttr.NewFile | FileListAttr.Overwrite);
                    dlgParams.SetFilterInfoString ("*.xml," + Bentley.RibbonView.Properties.Resources.Filter_XmlFiles);
                    dlgParams.SetPreIncludeCADFileOpenFilters (false);
                    dlgParams.SetDefaultFilter (".xml");
                    dlgParams.SetSuggestedFileName (tempPath);
                    dlgParams.SetDefFileId (-324);
                    using (DgnPlatformNET.DgnDocument ecXmlFileToWriteTo = MSDocumentManager.Manager.CreateNewDocumentDialog (dlgParams, DgnPlatformNET.DgnDocument.OverwriteMode.EnableOverwrite))
                        {
                        if (null != ecXmlFileToWriteTo)
                            {
                            filePath = ecXmlFileToWriteTo.FileName;
                            }
                        }
                    }
                }            
            // An empty path after a cancelled dialog returns before any file is created.
            if (string.IsNullOrEmpty (filePath))
                return;

            try
                {
                using (FileStream fStream = File.Create (filePath))
                    {
                    XmlTextWriter xmlWriter = new XmlTextWriter(fStream,System.Text.Encoding.UTF8);
                    if (null != xmlWriter)
                        {
                        // The root element is opened before the host is looked up, so a file whose
                        // host is null still gets an empty ECRibbonItems element and the success
                        // message.
                        xmlWriter.WriteStartElement ("ECRibbonItems");
                        ECInstanceXmlStringWriter instanceWriter = new ECInstanceXmlStringWriter();
                        // A single serializer is shared by every section, and the host is
                        // requested with false, as in RevertAllCustomizations.
                        DgnPlatformNET.RibbonDataHost host = DgnPlatformNET.RibbonDataHost.GetForFile(outputFile, false);
                        if (null != host)
                            {
                            // Each pair joins a collection element name to its EC class name. The
                            // collection names must stay identical to the groupPaths list in
                            // ProcessImportFile, or re-import will skip the section.
                            WriteECXmlData(
                                    "Workflows"                 ,"Workflow"             ,xmlWriter,instanceWriter,host);
                            WriteECXmlData(
                                    "QuickAccessCollections"    ,"QuickAccessCollection",xmlWriter,instanceWriter,host);
                            WriteECXmlData(
                                    "TabCollections"            ,"TabCollection"        ,xmlWriter,instanceWriter,host);
                            WriteECXmlData(
                                    "Tabs"                      ,"Tab"                  ,xmlWriter,instanceWriter,host);
                            WriteECXmlData(
                                    "Groups"                    ,"Group"                ,xmlWriter,instanceWriter,host);
                            WriteECXmlData(
                                    "GroupPanels"               ,"GroupPanel"           ,xmlWriter,instanceWriter,host);
                            WriteECXmlData(
                                    "ButtonGroups"              ,"ButtonGroup"          ,xmlWriter,instanceWriter,host);
                            WriteECXmlData(
                                    "Buttons"                   ,"Button"               ,xmlWriter,instanceWriter,host);
                            WriteECXmlData(
                                    "RadioButtons"              ,"RadioButton"          ,xmlWriter,instanceWriter,host);
                            WriteECXmlData(
                                    "SplitButtons"              ,"SplitButton"          ,xmlWriter,instanceWriter,host);
                            WriteECXmlData(
                                    "ToggleButtons"             ,"ToggleButton"         ,xmlWriter,instanceWriter,host);
                            WriteECXmlData(
                                    "DropDownButtons"           ,"DropDownButton"       ,xmlWriter,instanceWriter,host);
                            WriteECXmlData(
                                    "DropDownPanels"            ,"DropDownPanel"        ,xmlWriter,instanceWriter,host);
                            WriteECXmlData(
                                    "MenuItemCollections"       ,"MenuItemCollection"   ,xmlWriter,instanceWriter,host);

                            }
                        // This closes the ECRibbonItems root; Close then flushes everything to the
                        // stream before the using block disposes it.
                        xmlWriter.WriteEndElement ();
                        xmlWriter.Close ();
                        MessageCenter.Instance.ShowInfoMessage (Bentley.RibbonView.Properties.Resources.Label_RibbonDataExported, string.Format (Bentley.RibbonView.Properties.Resources.Format_Generated, filePath), false);
                        }
                    }
                }
            catch (SystemException ex)
                {
                MessageCenter.Instance.ShowErrorMessage (string.Format (Bentley.RibbonView.Properties.Resources.Format_UnableToExportRibbonECXml, filePath), ex.Message, false);
                }
            }
        /// <summary>
        /// Asks for confirmation and then deletes the target file's ribbon host element, which
        /// drops its stored customizations, restores the read-only state and reloads the ribbon.
        /// </summary>
        public static void RevertAllCustomizations (string unparsed)
            {
            //delete the ribbon element in the dgnlib
            //reload the ribbon

            //target personal dgnlib
            DgnPlatformNET.DgnFile outputFile = null;
            bool outputIsActiveFile = false;
            bool wasReadOnly = true;
            //we want to write to the personal dgnlib while it is active, write Ribbon Settings changes to the active dgnlib
            FileNameList dgnFiles = new FileNameList ();
            dgnFiles.LoadUsingDgnLibSelector ((DgnLibSelector)0x20, true); //search personal dgnlib too
            DgnPlatformNET.DgnFile activeFile = DgnPlatformSession.Instance.GetActiveDgnFile ();
            string activeFileName = null != activeFile ? activeFile.GetFileName () : string.Empty;
            FileName activeFileInCache = dgnFiles.FindByName (activeFileName);
            if (null != activeFileInCache)
                {
                outputIsActiveFile = true;
                }
            if (outputIsActiveFile)
                {
                outputFile = DgnPlatformSession.Instance.GetActiveDgnFile ();
                }
            else //alter the personal dgnlib, if it exists
                {
                // Unlike import, the personal dgnlib is made writable here before the user is
                // asked to confirm.
                outputFile = DgnPlatformSession.Instance.GetPersonalDgnlib ();
                if (null == outputFile)
                    return; //the default personal dgnlib doesn't exist and is not active, can't delete anything in it
                //make personal dgnlib writeable
                if ((DgnPlatformNET.StatusInt)DgnPlatformSession.Instance.MakeDgnlibWriteable (ref wasReadOnly, outputFile)
                    != DgnPlatformNET.StatusInt.Success)
                    return;
                }

            // Revert goes ahead only if the file already has a host; with null the method returns
            // before showing the dialog.
            var host = DgnPlatformNET.RibbonDataHost.GetForFile (outputFile, false);
            if (null == host)
                return;
            // Only an OK answer continues; Cancel or closing the box returns without deleting.
            if (MessageBoxResult.OK != MessageBox.Show (string.Format (
                                        Bentley.RibbonView.Properties.Resources.Format_RemoveAllRibbonCustomizations,
                                        Path.GetFileName (outputFile.GetFileName ())
                                        ),
                                        Bentley.RibbonView.Properties.Resources.Title_RemoveRibbonChanges,
                                        MessageBoxButton.OKCancel,
                                        MessageBoxImage.Asterisk)
                )
                return;
            else
                {
                // The deletion happens before the read-only restore and the reload, so the reload
                // no longer sees this file's ribbon data.
                host.DeleteHostElement ();
                if (!outputIsActiveFile)
                    DgnPlatformSession.Instance.MakeDgnlibReadOnly (outputFile, wasReadOnly);
                RibbonManager.Manager.ReloadRibbon (null);
                }
            }
    /// <summary>
    /// The argument is ignored by this and the following display and size handlers; each makes one
    /// parameterless RibbonUserControl call.
    /// </summary>
    public static void ActiveTabKeyTips(string unparsed)
        {
        RibbonUserControl.ActiveTabKeyTips();
        }
    public static void ActiveBackstageItemKeyTips(string unparsed)
        {
        RibbonUserControl.ActiveBackstageItemKeyTips();
        }
    public static void ActiveTabDisplay(string unparsed)
        {
        RibbonUserControl.ActiveTabDisplay();
        }
    public static void UpdateRibbonSize(string unparsed)
        {
        RibbonUserControl.UpdateRibbonSize();
        }
    /// <summary>
    /// The item path goes through unchanged, so its format and lookup are decided entirely by
    /// RibbonUserControl.RunTool.
    /// </summary>
    public static void RunTool(string itemPath)
        {
        RibbonUserControl.RunTool(itemPath);
        }
        }
    }
