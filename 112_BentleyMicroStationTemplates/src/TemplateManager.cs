/*
 * Acts as a single shared manager for MicroStation templates, tasks and toolboxes. It answers
 * dialog and command requests by driving the static data trees and helpers of
 * TemplateExtensionManager and ToolBoxManager. The first read of Instance builds the object,
 * initializes TemplateExtensionManager, adds the built-in template and style extenders and
 * registers a schema locater. Later commands reuse that state: the Templates and Customize
 * dialogs, the element-template, task and toolbox trees, and undo marks around edits to the active
 * file. Several commands then call ProcessDependencies and RestartCurrentCommand. Path-based
 * commands resolve a string to a tree node first and do nothing, or clear the active item, when no
 * node is found.
 */
namespace Bentley.MicroStation.Templates
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;
    using Bentley.ECObjects.Instance;
    using Bentley.ECObjects.Schema;

    using Bentley.MicroStation.Templates.Support;

    using Bentley.Internal.MicroStation;
    using Bentley.Internal.MicroStation.Elements;
    using Bentley.MicroStation.Application;

    /// <summary>
    /// Implements IDialogManagerToTemplateManager; its instance methods are meant to be reached
    /// through the static Instance, which the static dialog properties and several int-returning
    /// wrappers below also use.
    /// </summary>
    public sealed class TemplateManager : Bentley.General.LongLivedMarshalByRefObject, IDialogManagerToTemplateManager
        {
        /// <summary>
        /// Null until the first read of Instance; once set it is never reset by this class.
        /// </summary>
        internal static TemplateManager s_TemplateManager = null;

        // Dgn Customize and Templates dialogs.
        private CustomizeDialog m_customizeDialog;
        /// <summary>
        /// Created on the first open-dialog command and reused afterwards; the static property can
        /// replace or clear it.
        /// </summary>
        private TemplatesDialog m_templatesDialog;

        /// <summary>
        /// The static CustomizeDialog and TemplatesDialog properties always read the fields of the
        /// Instance object, never those of an object built directly with this constructor.
        /// </summary>
        public TemplateManager()
            {
            // Initialize the dgnCustomize and dgnTemplates dialogs as null.
            m_templatesDialog = null;
            m_customizeDialog = null;
            }

        public static TemplateManager Instance
            {
            get
                {
                if (TemplateManager.s_TemplateManager == null)
                    {
                    // The field is assigned before the extension manager is initialized, so any
                    // read of Instance during the steps below returns this object instead of
                    // building a second one.
                    TemplateManager.s_TemplateManager = new TemplateManager();
                    // All of this setup runs only once, inside the null check, so the built-in
                    // extenders and the schema locater are each added a single time.
                    TemplateExtensionManager.Instance.Initialize();

                    // PreInstall any built-in (managed) template extenders
                    // we always want these...
                    TemplateExtensionManager.Instance.AddTemplateExtender(new BaseElementParamsExtender());
                    TemplateExtensionManager.Instance.AddTemplateExtender(new BaseUIExtender());

                    // PreInstall builtin (managed) style template extenders
                    // we always want these...
                    TemplateExtensionManager.Instance.AddStyleTemplateExtender(new DetailSymbolExtender());

                    // Register the template ECSchema locater...
                    Bentley.ECObjects.ECObjects.AddSchemaLocater(TemplateExtensionManager.Instance);
                    }
                return TemplateManager.s_TemplateManager;
                }
            }

        /// <summary>
        /// Delegates to AddIn.LoadAssemblyListByConfigVar, passing the MS_TEMPLATEEXTENDER_APPS
        /// variable name, a "TEMPLATEMANAGER" key and the InstanceOnLoadAttribute type; which
        /// assemblies load is decided by that call.
        /// </summary>
        public void LoadRegisteredExtenders()
            {
            // Load template and style extension assemblies...
            AddIn.LoadAssemblyListByConfigVar
                ("MS_TEMPLATEEXTENDER_APPS",
                 "TEMPLATEMANAGER",
                 typeof(Bentley.Properties.InstanceOnLoadAttribute));
            }

        /// <summary>
        /// Registers this manager as the named tool provider once graphics are initialized.
        /// </summary>
        public void Initialize()
            {
            // Without graphics the provider is not registered and the call does nothing, so
            // Initialize must be called again after graphics start if tools are needed.
            if (Session.Instance.IsGraphicsInitialized)
                {
                NamedTools.RegisterProvider(this);
                }
            }

        /// <summary>
        /// Returns ActiveFileAllowsExports unchanged; on false it also shows an error whose format
        /// string gets the active file name as its first argument, using the same text for both
        /// message parts.
        /// </summary>
        public static bool CurrentFileAllowExports()
            {
            if (!TemplateExtensionManager.ActiveFileAllowsExports)
                {
                String szMessage = String.Format(GetLocalizedString("MSG_FileDoesAllowExports"),
                                                 Session.Instance.GetActiveFileName());
                MessageCenter.ShowErrorMessage(szMessage, szMessage, false);
                return false;
                }

            return true;
            }

        /// <summary>
        /// This provides convenient access to the currently active DgnCustomize dialog.
        /// </summary>
        public static CustomizeDialog CustomizeDialog
            {
            get
                {
                // Reading or writing this property goes through Instance, so the first access also
                // runs the full one-time setup of the manager.
                return Instance.m_customizeDialog;
                }
            set
                {
                Instance.m_customizeDialog = value;
                }
            }

        public static TemplateExtensionManager ExtensionManager
            {
            get
                {
                // Returns TemplateExtensionManager.Instance directly without touching
                // TemplateManager.Instance, so reading it does not add the built-in extenders.
                return TemplateExtensionManager.Instance;
                }
            }

        #region IDialogManagerToTemplateManager Members

        /// <summary>
        /// Import settings from a Seed file, updating DGN library based on imported Element Templates.
        /// </summary>
        /// <param name="fileName">used for loading settings imported from a .dgnseed file on startup</param>
        public void ProcessImportStgMgrCommand(string fileName)
            {
            // Filled either from fileName or by the interactive picker through its ref parameter;
            // it is used only in the success message.
            String settingsFilePath = String.Empty;

            // A read-only current file ends the command before any undo mark exists, with no
            // message shown.
            if (TemplateExtensionManager.ElementTemplateDataTree.CurrentFile.IsReadOnly)
                {
                return;
                }

            // The mark is flagged Modified only after a successful import, and Clear is called on
            // every path once the mark exists.
            UndoMark importUndoMark = new UndoMark(TemplateExtensionManager.GetLocalizedString("UNDO_ImportSettingsFile"), false);
            SetmgrImporter importer = new SetmgrImporter();

            ReturnStatus status = ReturnStatus.Failure;
            // A non-empty fileName imports without prompting; on failure the error is shown only
            // when graphics are initialized, so an import at startup without graphics fails with
            // no message.
            if ((fileName != null) && (fileName.Length > 0))
                {
                status = importer.ImportSettingsFromFile(fileName);
                settingsFilePath = fileName;
                if (status != ReturnStatus.Success)
                    {
                    if (Session.Instance.IsGraphicsInitialized)
                        {
                        string message = String.Format(GetLocalizedString("Unable_To_Import_File"), fileName);
                        MessageCenter.ShowErrorMessage(message, message, true);
                        }
                    }
                }
            else
                {
                // A null or empty fileName asks the user for a file; the chosen path comes back
                // through settingsFilePath, and a failure here gets no message from this method.
                status = importer.ImportSettings(GetLocalizedString("Select_Settings_File_to_Import"), ref settingsFilePath);
                }

            if (status == ReturnStatus.Success)
                {
                importUndoMark.Modified = true;
                // File-based data is refreshed before the success message, so the imported
                // settings are already visible when the user reads it.
                TemplateExtensionManager.RefreshAllFileBasedData();

                string message = String.Format(GetLocalizedString("Import_File_Successful"), settingsFilePath);
                MessageCenter.ShowInfoMessage(message, message, false);
                }
            
            importUndoMark.Clear();
            }

        public void ProcessOpenTemplateDialogCommand()
            {
            // The PropertyManager add-in is loaded on demand before any dialog opens; the Detail
            // Styles and Customize commands repeat this check.
            if (!AddIn.IsAddInLoaded("PropertyManager"))
                {
                AddIn.LoadLibraryAddIn("Bentley.PropertyManager", "PropertyManager", "DefaultDomain", "");
                }

            // Only one Templates dialog exists at a time: a later command brings the same window
            // back instead of building a new one.
            if (m_templatesDialog == null)
                {
                m_templatesDialog = new TemplatesDialog();
                }

            if (m_templatesDialog != null)
                {
                // A minimized dialog is restored and any other is shown; in both cases it is then
                // activated to take focus.
                if (FormWindowState.Minimized == m_templatesDialog.WindowState)
                    {
                    m_templatesDialog.Restore();
                    }
                else
                    {
                    m_templatesDialog.Show();
                    }

                m_templatesDialog.Activate();
                }
            }

        public static TemplatesDialog TemplatesDialog
            {
            get
                {
                return Instance.m_templatesDialog;
                }
            set
                {
                // Setting this to null makes the next ProcessOpenTemplateDialogCommand build a
                // fresh dialog.
                Instance.m_templatesDialog = value;
                }
            }

        public void ProcessOpenDetailStylesDialogCommand()
            {
            if (!AddIn.IsAddInLoaded("PropertyManager"))
                {
                AddIn.LoadLibraryAddIn("Bentley.PropertyManager", "PropertyManager", "DefaultDomain", "");
                }

            // Opening the dialog is left to DetailSymbolExtender, which receives the
            // TemplateManager add-in object.
            DetailSymbolExtender.OpenDetailStylesDialog(TemplateManagerApp.TemplateManagerAddIn);
            }

        public void ProcessOpenCustomizeCommand()
            {
            if (!AddIn.IsAddInLoaded("PropertyManager"))
                {
                AddIn.LoadLibraryAddIn("Bentley.PropertyManager", "PropertyManager", "DefaultDomain", "");
                }

            // Same reuse rule as the Templates dialog: one Customize dialog, created on first use.
            if (m_customizeDialog == null)
                {
                m_customizeDialog = new CustomizeDialog();
                }

            if (m_customizeDialog != null)
                {
                if (FormWindowState.Minimized == m_customizeDialog.WindowState)
                    {
                    m_customizeDialog.Restore();
                    }
                else
                    {
                    m_customizeDialog.Show();
                    }

                m_customizeDialog.Activate();
                }
            }

        internal static string GetLocalizedString(string key)
            {
            // Every localized message in this class is looked up through TemplateExtensionManager
            // with the given key.
            return TemplateExtensionManager.GetLocalizedString(key);
            }

        public void ActivateElementTemplate(ECXDataTreeNode templateToActivate, bool fromDialogManager, bool applyToSelectedElements)
            {
            // Activation returns the node to associate, which is what gets applied to the
            // selection, not the node that was passed in.
            ECXDataTreeNode templateToAssociate = TemplateExtensionManager.ActivateElementTemplateInstance(templateToActivate, fromDialogManager);
            if (applyToSelectedElements)
                TemplateExtensionManager.ApplyTemplateToSelectedElements(templateToAssociate);

            return;
            }

        public void ProcessActivateTask(string path)
            {
            // Null or empty paths are ignored; unlike ProcessActivateTemplateCommand nothing
            // active is cleared.
            if ((path == null) || (path.Length < 1))
                {
                return;
                }

            // Only one leading backslash is removed, e.g. "\Drawing\Linear" becomes
            // "Drawing\Linear" while "\\Drawing" becomes "\Drawing".
            if (path.Substring(0, 1).Equals("\\"))
                {
                path = path.Substring(1);
                }

            ECXDataTreeNode taskNodeToActivate = TemplateExtensionManager.TaskDataTree.FindNodeByPath(path, null);
            if (taskNodeToActivate != null)
                {
                TemplateExtensionManager.ActivateTaskInstance(taskNodeToActivate);
                }
            }

        public void ProcessActivateTemplateCommand(string path, bool fromDialogManager)
            {
            // An empty path clears the active element template instead of being ignored.
            if ((null == path) || (path.Length < 1))
                {
                TemplateExtensionManager.ActiveElementTemplate = null;
                return;
                }

            // The "as" cast yields null when no node is found or the found node is not an
            // ECXDataTreeNode, and that null is still passed on with applyToSelectedElements set
            // to true.
            ECXDataTreeNode templateNodeToActivate = TemplateExtensionManager.ElementTemplateDataTree.FindNodeByPath(path, null) as ECXDataTreeNode;

            ActivateElementTemplate(templateNodeToActivate, fromDialogManager, true);
            }

        /// <summary>
        /// Walks the tree depth first: a node that allows children and has at least one child is
        /// only descended into, while leaves and empty groups are refreshed from their library;
        /// e.g. group G with leaves A and B refreshes A and B but not G.
        /// </summary>
        private void RefreshLocalTemplateNodes(ECXDataTreeNodeCollection nodes)
            {
            foreach (ECXDataTreeNode node in nodes)
                {
                if (node.AllowChildren && (node.GetNodeCount(false) > 0))
                    {
                    RefreshLocalTemplateNodes(node.Nodes);
                    }
                else
                    {
                    TemplateExtensionManager.Instance.RefreshTemplateFromDgnlib(node);
                    }
                }
            }

        public void ProcessUpdateLocalDetailingSymbolStylesCommand()
            {
            // Refreshing local detail symbol styles is done entirely by DetailSymbolExtender.
            DetailSymbolExtender.UpdateLocalDetailingSymbolStyles();
            return;
            }

        public void ProcessUpdateLocalTemplatesCommand()
            {
            // Only the first active file entry that has nodes is refreshed, under one undo mark;
            // the break stops the loop after it.
            foreach (DgnFileEntry fileEntry in TemplateExtensionManager.ElementTemplateDataTree.FileList)
                {
                if (fileEntry.IsActiveFile && (fileEntry.GetNodeCount(false) > 0))
                    {
                    UndoMark updateTemplateMark = new UndoMark(GetLocalizedString("UNDO_TemplateUpdate"), true);
                    RefreshLocalTemplateNodes(fileEntry.Nodes);
                    updateTemplateMark.Clear();

                    // Dependency processing and the command restart run only when some file was
                    // refreshed.
                    Session.Instance.ProcessDependencies();
                    Session.Instance.RestartCurrentCommand();

                    break;
                    }
                }

            // The open edit dialogs refresh their property grids in every case, even when no file
            // was refreshed.
            foreach (IECXDataTreeEditDialogs dialog in TemplateExtensionManager.ECXDataTreeEditDialogs)
                {
                dialog.RefreshPropertyGridData(TemplateExtensionManager.ElementTemplateDataTree);
                }

            return;
            }

        /// <summary>
        /// An element with a non-zero template reference gets that template's parameters applied
        /// and its children are not visited; an element with no reference is searched only if it is
        /// a cell other than a point cell. E.g. an unreferenced cell holding two lines, one
        /// referencing a template that exists, returns true after that line is updated.
        /// </summary>
        private bool UpdateTemplatedElements(ref Element element)
            {
            bool modified = false;

            ulong templateID = TemplateReferenceAttributes.GetTemplateReference(element.ElementRef);
            if (templateID != 0)
                {
                // A reference to a template missing from the tree leaves the element unchanged and
                // returns false.
                ECXDataTreeNode templateNode = TemplateExtensionManager.ElementTemplateDataTree.FindNodeByElementID(templateID, null);
                if (templateNode != null)
                    {
                    modified = TemplateExtensionManager.ApplyElementParams(ref element, templateNode, null, false);
                    }
                }
            else
                {
                Cell parentCell = element as Cell;
                if ((parentCell != null) && (parentCell.CellType != Cell.CellDisplayType.PointCell))
                    {
                    IIterator childIterator = parentCell.GetChildrenIterator();
                    if (childIterator == null)
                        {
                        // A cell with no child iterator counts as unchanged.
                        return false;
                        }
                    while (childIterator.MoveNextElement())
                        {
                        Element child = childIterator.CurrentElement;
                        if (null != child)
                            {
                            // Every child is visited even after one reports a change, so all
                            // templated children in the cell are updated.
                            if (UpdateTemplatedElements(ref child))
                                {
                                modified = true;
                                }
                            }
                        }
                    }
                }
            return modified;
            }

        public void ProcessUpdateSelectionCommand()
            {
            Bentley.Internal.MicroStation.Elements.List selectionSet;
            // The undo mark is created even when nothing is selected, and it is cleared on every
            // path.
            UndoMark updateUndoMark = new UndoMark(GetLocalizedString("UNDO_TemplateUpdateSelection"), false);

            if (null != (selectionSet = Bentley.Internal.MicroStation.Elements.List.FromSelectionSet()))
                {
                IIterator iterator = selectionSet.GetIterator();

                while (iterator.MoveNextElement())
                    {
                    Element element = iterator.CurrentElement;

                    // Short-circuiting means elements outside the active file or effectively
                    // locked never reach UpdateTemplatedElements.
                    if (element.IsInActiveFile && !element.IsEffectivelyLocked && UpdateTemplatedElements(ref element))
                        {
                        updateUndoMark.Modified = true;
                        }
                    }
                }

            updateUndoMark.Clear();

            // Dependencies are processed and the current command restarted even when nothing
            // changed.
            Session.Instance.ProcessDependencies();
            Session.Instance.RestartCurrentCommand();
            }

        public void ProcessTaskPathChangedCommand(string path)
            {
            // A null or empty path, or one not found in the task tree, activates a null task,
            // unlike ProcessActivateTask, which returns without activating anything.
            ECXDataTreeNode taskPathNode = null;

            if ((null != path) && (path.Length > 0))
                {
                taskPathNode = TemplateExtensionManager.TaskDataTree.FindNodeByPath(path, null);
                }

            TemplateExtensionManager.ActivateTaskInstance(taskPathNode);
            }

        public void ProcessActivateTaskCommand(string taskpath)
            {
            // The path is passed on as given, without the leading-backslash handling of
            // ProcessActivateTask.
            TemplateExtensionManager.ActivateToolByPath(taskpath);
            }

        /// <summary>
        /// Nodes outside the task tree are activated as they are; task nodes are first checked by
        /// their base UI type: ToolContainer does nothing, NamedToolRef with a ToolPath is
        /// redirected to the toolbox node at that path, and any other task node is activated
        /// itself.
        /// </summary>
        public void ActivateToolByNode(ECXDataTreeNode toolToActivate)
            {
            if (toolToActivate == null)
                {
                return;
                }

            if (toolToActivate.ParentTree == TemplateExtensionManager.TaskDataTree)
                {
                // A task node without the base UI instance is never activated.
                IECInstance baseInstance = toolToActivate.GetECInstanceByClassName(BaseUIExtender.BaseClassName);
                if (baseInstance == null)
                    {
                    return;
                    }

                IECPropertyValue uiTypeValue = baseInstance.GetPropertyValue("UIType");
                if (uiTypeValue.StringValue.Equals("ToolContainer"))
                    {
                    // Quit when clicking on Top level container...
                    return;
                    }
                else if (uiTypeValue.StringValue.Equals("NamedToolRef"))
                    {
                    // For toolbox specified and Toolbox 2, change to NamedToolRef Node and Activate that instead...
                    IECPropertyValue pathValue = baseInstance.GetPropertyValue("NamedToolRef.ToolPath");
                    // A NamedToolRef with no stored path falls through and activates the task node
                    // itself; a path that matches no toolbox node stops the command.
                    if ((null != pathValue) && (!pathValue.IsNull))
                        {
                        ECXDataTreeNode newNode = TemplateExtensionManager.ToolBoxDataTree.FindNodeByPath(pathValue.StringValue, null);
                        if (newNode == null)
                            {
                            return;
                            }

                        toolToActivate = newNode;
                        }
                    }
                }

            if (null != toolToActivate)
                {
                TemplateExtensionManager.ActivateToolInstance(toolToActivate);
                }
            }

        /// <summary>
        /// Resolves the node the same way as ActivateToolByNode but ends with
        /// PostActivateToolInstance; the three resolving methods share this logic, so a change in
        /// one must be copied to the others.
        /// </summary>
        public void ProcessNamedToolSettingsByPath(string path)
            {
            if ((path == null) || (path.Length < 1))
                {
                return;
                }

            // The node comes from ToolBoxManager.GetToolNodeToProcess, so the path format is
            // whatever that lookup accepts.
            ECXDataTreeNode toolToActivate = ToolBoxManager.GetToolNodeToProcess(path);
            if (toolToActivate == null)
                {
                return;
                }

            if (toolToActivate.ParentTree == TemplateExtensionManager.TaskDataTree)
                {
                IECInstance baseInstance = toolToActivate.GetECInstanceByClassName(BaseUIExtender.BaseClassName);
                if (baseInstance == null)
                    {
                    return;
                    }

                IECPropertyValue uiTypeValue = baseInstance.GetPropertyValue("UIType");
                if (uiTypeValue.StringValue.Equals("ToolContainer"))
                    {
                    // Quit when opening Top level container...
                    return;
                    }
                else if (uiTypeValue.StringValue.Equals("NamedToolRef"))
                    {
                    // For toolbox specified and Toolbox 2, change to NamedToolRef Node and Activate that instead...
                    IECPropertyValue pathValue = baseInstance.GetPropertyValue("NamedToolRef.ToolPath");
                    if ((null != pathValue) && (!pathValue.IsNull))
                        {
                        ECXDataTreeNode newNode = TemplateExtensionManager.ToolBoxDataTree.FindNodeByPath(pathValue.StringValue, null);
                        if (newNode == null)
                            {
                            return;
                            }

                        toolToActivate = newNode;
                        }
                    }
                }

            if (null != toolToActivate)
                {
                TemplateExtensionManager.PostActivateToolInstance(toolToActivate);
                }
            }

        /// <summary>
        /// Same resolution as ProcessNamedToolSettingsByPath, but the result goes to
        /// ActivateToolInstance.
        /// </summary>
        public void ProcessActivateToolCommand(string path)
            {
            if ((path == null) || (path.Length < 1))
                {
                return;
                }

            ECXDataTreeNode toolToActivate = ToolBoxManager.GetToolNodeToProcess(path);
            if (toolToActivate == null)
                {
                return;
                }

            if (toolToActivate.ParentTree == TemplateExtensionManager.TaskDataTree)
                {
                IECInstance baseInstance = toolToActivate.GetECInstanceByClassName(BaseUIExtender.BaseClassName);
                if (baseInstance == null)
                    {
                    return;
                    }

                IECPropertyValue uiTypeValue = baseInstance.GetPropertyValue("UIType");
                if (uiTypeValue.StringValue.Equals("ToolContainer"))
                    {
                    // Quit when opening Top level container...
                    return;
                    }
                else if (uiTypeValue.StringValue.Equals("NamedToolRef"))
                    {
                    // For toolbox specified and Toolbox 2, change to NamedToolRef Node and Activate that instead...
                    IECPropertyValue pathValue = baseInstance.GetPropertyValue("NamedToolRef.ToolPath");
                    if ((null != pathValue) && (!pathValue.IsNull))
                        {
                        ECXDataTreeNode newNode = TemplateExtensionManager.ToolBoxDataTree.FindNodeByPath(pathValue.StringValue, null);
                        if (newNode == null)
                            {
                            return;
                            }

                        toolToActivate = newNode;
                        }
                    }
                }

            if (null != toolToActivate)
                {
                TemplateExtensionManager.ActivateToolInstance(toolToActivate);
                }
            }

        public void ProcessDeleteLocalizeableDataCommand()
            {
            // Visits every data tree with a writable current file except the one stored under key
            // 256, which is left untouched; ProcessDeleteAllTemplateDataCommand does not make this
            // exception.
            foreach (KeyValuePair<int, ECXDataTree> entry in TemplateExtensionManager.DataTrees)
                {
                ECXDataTree dataTree = entry.Value;

                if ((dataTree.CurrentFile != null) && !dataTree.CurrentFile.IsReadOnly && (dataTree != TemplateExtensionManager.DataTrees[256]))
                    {
                    // Deleting from the last index down keeps the indices of nodes not yet visited
                    // unchanged while earlier ones are removed.
                    for (int nodex = dataTree.CurrentFile.GetNodeCount(false) - 1; nodex >= 0; nodex--)
                        {
                        ECXDataTreeNode node = dataTree.CurrentFile.Nodes[nodex];
                        if (null != node)
                            {
                            node.DeleteFromDesignFile(true);
                            }
                        }
                    }
                }

            // The active-file caches are emptied and reloaded after all deletions, so they reflect
            // the files as they are now.
            TemplateExtensionManager.EmptyActiveFileCaches();
            TemplateExtensionManager.ReLoadActiveFileCaches();
            }

        /// <summary>
        /// Delete data that is localized to a standards file
        /// </summary>
        public void ProcessDeleteAllTemplateDataCommand()
            {
            // Every tree whose current file is writable is emptied, including the one under key
            // 256.
            foreach (KeyValuePair<int, ECXDataTree> entry in TemplateExtensionManager.DataTrees)
                {
                ECXDataTree dataTree = entry.Value;

                if ((dataTree.CurrentFile != null) && !dataTree.CurrentFile.IsReadOnly)
                    {
                    for (int nodex = dataTree.CurrentFile.GetNodeCount(false) - 1; nodex >= 0; nodex--)
                        {
                        ECXDataTreeNode node = dataTree.CurrentFile.Nodes[nodex];
                        if (null != node)
                            {
                            node.DeleteFromDesignFile(true);
                            }
                        }
                    }
                }

            TemplateExtensionManager.EmptyActiveFileCaches();
            TemplateExtensionManager.ReLoadActiveFileCaches();
            }

        /// <summary>
        /// Update references to a context path in the selected node and all its child nodes.
        /// </summary>
        /// <param name="pathValue">The string value to update in the following format "\ContextFileName.db:NodeName.ini"</param>
        /// <param name="originalPath">The original path.</param>
        /// <param name="newPath">The new path.</param>
        /// <param name="pathSeparator">The path separator character.</param>
        /// <returns>Boolean value indicating whether the node value was updated or not.</returns>
        private bool UpdateStoredPath(IECPropertyValue pathValue, string originalPath, string newPath, string pathSeparator)
            {
            // A null, null-valued or empty stored path is never changed.
            if ((null == pathValue) || pathValue.IsNull)
                {
                return false;
                }
            string oldNodePath = pathValue.StringValue;
            if (0 == oldNodePath.Length)
                {
                return false;
                }

            // The original path must appear at index 0; a match only later in the string does not
            // count. An empty originalPath gives index 0, so any stored value starting with the
            // separator gets newPath prepended.
            int separatorIndex = oldNodePath.IndexOf(originalPath);
            if (0 != separatorIndex)
                {
                return false;   // no original path found
                }

            // An exact match is replaced whole, e.g. "\Tools" with original "\Tools" becomes
            // newPath.
            if (originalPath.Length == oldNodePath.Length)
                {
                // Un-named root node
                pathValue.StringValue = newPath;
                return true;
                }

            // A longer value changes only when the character after the prefix is the separator:
            // with original "\A" and new "\X", "\A\B" becomes "\X\B" but "\AB\C" is untouched.
            // Only a one-character separator can match this test.
            if (oldNodePath.Substring(originalPath.Length, 1).Equals(pathSeparator))
                {
                pathValue.StringValue = newPath + oldNodePath.Substring(originalPath.Length);
                return true;
                }

            return false;
            }

        /// <summary>
        /// Replace a source context path with a new path for updated reference file
        /// </summary>
        /// <param name="originalPath">The original path.</param>
        /// <param name="newPath">The new path.</param>
        /// <param name="nodes">The nodes to update, including their children.</param>
        public void UpdateExistingTemplatePathReferences(string originalPath, string newPath, ECXDataTreeNodeCollection nodes)
            {
            // Each node's two processing-data properties are rewritten under the prefix rule of
            // UpdateStoredPath, the node is written back once if either changed, and its children
            // are always visited.
            foreach (ECXDataTreeNode node in nodes)
                {
                bool needToWriteToFile = false;

                IECInstance baseInstance = node.GetECInstanceByClassName(BaseUIExtender.BaseClassName);
                if (null != baseInstance)
                    {
                    // Check the instance values
                    IECPropertyValue processorTemplatePathValue = baseInstance.GetPropertyValue("NamedTool.ProcessingData.TemplatePath");
                    IECPropertyValue processorTemplateIDValue = baseInstance.GetPropertyValue("NamedTool.ProcessingData.DefaultTemplate");

                    // Update the path for this node
                    if ((null != processorTemplatePathValue) && UpdateStoredPath(processorTemplatePathValue, originalPath, newPath, TemplateExtensionManager.ToolBoxDataTree.PathSeparator))
                        {
                        needToWriteToFile = true;
                        }
                    if ((null != processorTemplateIDValue) && UpdateStoredPath(processorTemplateIDValue, originalPath, newPath, TemplateExtensionManager.ToolBoxDataTree.PathSeparator))
                        {
                        needToWriteToFile = true;
                        }
                    }

                // Write the changes to the file...
                if (needToWriteToFile)
                    {
                    node.WriteToDesignFile(false);
                    }

                // Update any of this nodes children as well.
                if (node.GetNodeCount(false) > 0)
                    {
                    UpdateExistingTemplatePathReferences(originalPath, newPath, node.Nodes);
                    }
                }
            }

        /// <summary>
        /// Replace a source context path with a new path for updated reference file
        /// </summary>
        /// <param name="originalPath">The original path.</param>
        /// <param name="newPath">The new path.</param>
        /// <param name="nodes">The nodes to update, including their children.</param>
        /// <param name="processingMenus">Whether the nodes are menu items.</param>
        /// <returns>Boolean value indicating whether any node was updated or not.</returns>
        public bool UpdateExistingToolPathReferences(string originalPath, string newPath, ECXDataTreeNodeCollection nodes, bool processingMenus)
            {
            // Returns true when this node or any descendant was rewritten; menu items and tool
            // references keep the tool path in different properties, chosen by processingMenus.
            bool changedNodes = false;

            foreach (ECXDataTreeNode node in nodes)
                {
                IECInstance baseInstance = node.GetECInstanceByClassName(BaseUIExtender.BaseClassName);
                if (null != baseInstance)
                    {
                    // Check the instance value
                    IECPropertyValue toolPathValue = null;
                    if (processingMenus)
                        {
                        toolPathValue = baseInstance.GetPropertyValue("UserMenuItem.ToolMenuItem.ToolPath");
                        }
                    else
                        {
                        toolPathValue = baseInstance.GetPropertyValue("NamedToolRef.ToolPath");                        
                        }

                    // Update the path for this node, if it uses the tool path values...
                    if (null != toolPathValue)
                        {
                        if (UpdateStoredPath(toolPathValue, originalPath, newPath, TemplateExtensionManager.ToolBoxDataTree.PathSeparator))
                            {
                            string toolPath = toolPathValue.StringValue;

                            // After the rewrite the node is renamed to the last path segment, e.g.
                            // "\Main\Draw\Line" gives "Line"; if there is no separator or it is
                            // the final character, the name stays.
                            int lastIndex = toolPath.LastIndexOf(TemplateExtensionManager.ToolBoxDataTree.PathSeparator);
                            if ((lastIndex != -1) && ((lastIndex + 1) < toolPath.Length))
                                {
                                string updatedToolName = toolPath.Substring(lastIndex + 1);
                                node.Name = updatedToolName;
                                }

                            // The node is written back after any rewrite, whether or not it was
                            // renamed.
                            node.WriteToDesignFile(false);
                            changedNodes = true;
                            }
                        }
                    }

                // Update any of this nodes children as well...
                if ((node.GetNodeCount(false) > 0) &&
                    UpdateExistingToolPathReferences(originalPath, newPath, node.Nodes, processingMenus))
                    {
                    changedNodes = true;
                    }
                }

            return changedNodes;
            }

        public void GetEditMenuEntries(List<ManagedEditMenuData> menuEntries)
            {
            // The three menu-entry methods fill the caller's list by passing it to ToolBoxManager.
            ToolBoxManager.GetEditMenuEntries(menuEntries);
            }

        public void GetViewPopupMenuEntries(List<ManagedEditMenuData> menuEntries)
            {
            ToolBoxManager.GetViewPopupMenuEntries(menuEntries);
            }

        public void GetTentativePopupMenuEntries(List<ManagedEditMenuData> menuEntries)
            {
            ToolBoxManager.GetTentativePopupMenuEntries(menuEntries);
            }

        /// <summary>
        /// Initialize and/or refresh 2D Toolboxes
        /// </summary>
        public int InitializeToolBoxes2D()
            {
            // The flag picks the 2D tree model here and the 3D one in InitializeToolBoxes3D; both
            // report Success whatever happens.
            ToolBoxManager.ConstructTasksTreeModel(false);

            return (int)ReturnStatus.Success;
            }

        /// <summary>
        /// Initialize and/or refresh 3D Toolboxes
        /// </summary>
        public int InitializeToolBoxes3D()
            {
            ToolBoxManager.ConstructTasksTreeModel(true);

            return (int)ReturnStatus.Success;
            }

        public int ActivateNamedToolSettingsByPath(string path)
            {
            // A null path is skipped, but Success is returned in every case, including when no
            // tool is found.
            if (null != path)
                {
                Instance.ProcessNamedToolSettingsByPath(path);
                }

            return (int)ReturnStatus.Success;
            }

        public int ActivateToolByPath(string path)
            {
            // Also returns Success whether or not a tool was found or activated.
            if (null != path)
                {
                Instance.ProcessActivateToolCommand(path);
                }

            return (int)ReturnStatus.Success;
            }

        public int ActivateToolByHash(int hashValue)
            {
            // The toolbox tree is searched before the task tree; this is the only int-returning
            // activation method here that reports Failure when nothing is found.
            ECXDataTreeNode nodeToActivate = TemplateExtensionManager.ToolBoxDataTree.FindNodeByPathHash(hashValue, null);
            if (nodeToActivate != null)
                {
                ActivateToolByNode(nodeToActivate);
                return (int)ReturnStatus.Success;
                }
            nodeToActivate = TemplateExtensionManager.TaskDataTree.FindNodeByPathHash(hashValue, null);
            if (nodeToActivate != null)
                {
                ActivateToolByNode(nodeToActivate);
                return (int)ReturnStatus.Success;
                }

            return (int)ReturnStatus.Failure;
            }

        public int ActivateElementTemplate(string path)
            {
            // A null path does nothing, while an empty string reaches
            // ProcessActivateTemplateCommand and clears the active template.
            if (null != path)
                {
                Instance.ProcessActivateTemplateCommand(path, true);
                }

            return (int)ReturnStatus.Success;
            }

        public int LoadToolBoxIntoView(int iView, string path)
            {
            // Without graphics nothing is loaded, yet Success is reported.
            if (!Session.Instance.IsGraphicsInitialized)
                {
                return (int)ReturnStatus.Success;
                }

            // For "Active Task Path" and single click...
            Instance.ProcessActivateTask(path);

            // The loader gets the path as passed in; the backslash stripping inside
            // ProcessActivateTask does not change this caller's string.
            ToolBoxManager.LoadToolBoxTreeModel(path, iView, false);

            return (int)ReturnStatus.Success;
            }

        public int ShowToolBoxByPath(string path)
            {
            if (!Session.Instance.IsGraphicsInitialized)
                {
                return (int)ReturnStatus.Success;
                }

            // Passes -1 where LoadToolBoxIntoView passes a view number.
            ToolBoxManager.LoadToolBoxTreeModel(path, -1, false);

            return (int)ReturnStatus.Success;
            }

        public int ShowToolBoxByHash(int hashValue)
            {
            if (!Session.Instance.IsGraphicsInitialized)
                {
                return (int)ReturnStatus.Success;
                }

            // Unlike ShowToolBoxByPath, this returns the loader's own status.
            return ToolBoxManager.LoadToolBoxTreeModelByPathHash(hashValue, -1, false);
            }

        /// <summary>
        /// Get the path to a Toolbox by passing in its hash value.
        /// </summary>
        /// <param name="hashValue"></param>
        /// <returns></returns>
        public string GetToolBoxPathFromPathHash(int hashValue)
            {
            return ToolBoxManager.GetToolBoxPathFromPathHash(hashValue);
            }
        
        public int TemplateAssociationChanged(bool bValue)
            {
            // The argument is ignored and Success is always returned.
            return (int)ReturnStatus.Success;
            }

        public void ProcessOpenTaskToolBoxCommand(string taskToolBoxPath)
            {
            if (!Session.Instance.IsGraphicsInitialized)
                {
                return;
                }

            // TrimStart removes every leading backslash, e.g. "\\Tasks\Drawing" becomes
            // "Tasks\Drawing", unlike the single-character strip in ProcessActivateTask.
            ToolBoxManager.LoadTaskToolBoxTreeModel(taskToolBoxPath.TrimStart(new Char[] { '\\' }), -1, false);
            }

        public void ProcessOpenToolBoxAsMenuCommand(string path)
            {
            // Unlike the other toolbox commands, this one does not check whether graphics are
            // initialized.
            ECXDataTreeNode toolBoxToOpen = ToolBoxManager.GetToolNodeToProcess(path);
            if (toolBoxToOpen == null)
                {
                return;
                }

            ToolContextMenuStrip treeMenu = ToolContextMenuStrip.CreateFromDataNode(toolBoxToOpen, false);
            if (null != treeMenu)
                {
                // The menu opens at Control.MousePosition, the cursor position in screen
                // coordinates.
                treeMenu.Show(Control.MousePosition);
                }
            }

        public void ProcessOpenToolBoxCommand(string toolBoxPath, bool openAtCursor)
            {
            if (!Session.Instance.IsGraphicsInitialized)
                {
                return;
                }

            // openAtCursor is passed straight to the loader.
            ToolBoxManager.LoadToolBoxTreeModel(toolBoxPath, -1, openAtCursor);
            }

        #endregion
        }
    }
