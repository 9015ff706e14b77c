/*
 * Runs the editor's main window: two identical panes, each a contents list plus property grid
 * driven by its own Controller over one shared DataManagement, and menu commands that open, save,
 * export, inspect and repair ISM data. Nearly every UI event is wrapped in an Operation and passed
 * to RunOperation, which hands it to Utilities.RunOperation, refreshes everything through
 * UpdateAll unless cancelled, and flags the menus for re-evaluation. The Application.Idle handler
 * recomputes menu enabled states whenever that flag is set. The constructor must configure and
 * start the ISM entry point before building controls and must build both controllers before
 * InitializeUnits runs its first operation.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Collections.Generic;

using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.Editor
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Assigned in the constructor after both controllers exist; Instance returns it as is,
        /// while ActiveController, TopController and BottomController dereference it and so throw
        /// NullReferenceException if used before that assignment.
        /// </summary>
        private static MainWindow s_instance;

        /// <summary>
        /// The four control properties hand out the designer-created controls themselves, so
        /// callers such as the controllers work on the live list and grid objects.
        /// </summary>
        public ListView TopContentsList
        {
            get { return m_topContentsList; }
        }

        public DataGridView TopPropertyTable
        {
            get { return m_topPropertyTable; }
        }

        public ListView BottomContentsList
        {
            get { return m_bottomContentsList; }
        }

        public DataGridView BottomPropertyTable
        {
            get { return m_bottomPropertyTable; }
        }

        public static MainWindow Instance
        {
            get { return s_instance; }
        }

        /// <summary>
        /// Null until a selection change in either contents list calls SetActiveController; the
        /// constructor never assigns m_activeController.
        /// </summary>
        public static Controller ActiveController
        {
            get { return Instance.m_activeController; }
        }

        public static Controller TopController
        {
            get { return Instance.m_topController; }
        }

        public static Controller BottomController
        {
            get { return Instance.m_bottomController; }
        }

        /// <summary>
        /// Both controllers are built over the same m_dataManagement, so the two panes show and
        /// edit one shared model.
        /// </summary>
        private Controller m_topController;
        private Controller m_bottomController;
        private Controller m_activeController;
        /// <summary>
        /// Created once in the constructor and never replaced; New, Open, ReadFsr and Close change
        /// what it holds, not which object the window uses.
        /// </summary>
        private DataManagement m_dataManagement;

        /// <summary>
        /// Order matters: the ISM_* variables and the entry-point path must be set before
        /// IsmEntryPoint.BackgroundStartup, controls must exist before the controllers wrap them,
        /// and both controllers must exist before InitializeUnits, whose RunOperation ends in
        /// UpdateAll and calls into each controller.
        /// </summary>
        public MainWindow()
        {
            // Needed not only for Editor when dealing with surface members without nodes,
            //    but also Designer when dealing with complex geometry without nodes
            Environment.SetEnvironmentVariable("ISM_FORCE_SURFACE_MEMBER_CORNER_NODES", "1");

            // Allow "negative" -Length rigid end offsets when user explicitly sets them
            Environment.SetEnvironmentVariable("ISM_ALLOW_RIGID_END_OFFSETS", "1");

            // Include surface members in all object collections
            Environment.SetEnvironmentVariable("ISM_INCLUDE_SURFACE_MEMBERS", "1");

            // When assigning edge nodes, also assign nodes at the centroid (for Surface Members only)
            Environment.SetEnvironmentVariable("ISM_USE_MEMBER_CENTROID_FOR_NODES", "1");

            // Need to pre-load the IsmEditor adapter before calling IsmEntryPoint.BackgroundStartup
            string assemblyDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // The adapter is sought in a Bin folder beside the assembly's own folder: with the
            // executable in C:\Root\Editor, topDir is C:\Root and adapterPath is
            // C:\Root\Bin\Bentley.Structural.Ism.EntryPoint.dll.
            string topDir = Path.GetDirectoryName(assemblyDir);
            string adapterPath = topDir + "\\Bin\\" + "Bentley.Structural.Ism.EntryPoint.dll";
            // When that file is absent the variable is left untouched, so any value already in the
            // process environment stays in effect.
            if (File.Exists(adapterPath))
            {
                Environment.SetEnvironmentVariable("ISM_ENTRYPOINT_PATH_5_0", adapterPath);
            }

            // Called after every environment variable above is set so the startup sees them, and
            // before InitializeComponent and before any DataManagement is created.
            IsmEntryPoint.BackgroundStartup("IsmEditor");
            InitializeComponent();

            this.Icon = GetApplicationIcon();
            m_dataManagement = new DataManagement();
            m_topController = new Controller(this, m_dataManagement, TopContentsList, TopPropertyTable);
            m_bottomController = new Controller(this, m_dataManagement, BottomContentsList, BottomPropertyTable);
            // Because s_instance is set only after both Controller constructors have returned,
            // MainWindow.Instance is still null (or an earlier window) while they run;
            // InitializeUnits comes after so its operation can use the static accessors.
            s_instance = this;
            InitializeUnits();
        }

        /// <summary>
        /// Passes every key straight to the base Form handling; no shortcut is intercepted here.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void quitPushButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The menu handlers below share one pattern: wrap the real work in an Operation and pass
        /// it to RunOperation, which refreshes the window afterwards unless the operation reports
        /// cancellation.
        /// </summary>
        private void NewMenuItem_Click(object sender, EventArgs e)
        {
            RunOperation(
                new Operation(
                    delegate
                    {
                        NewMenuItemClicked();
                    }
                )
            );
        }

        private void OpenMenuItem_Click(object sender, EventArgs e)
        {
            RunOperation(
                new Operation(
                    delegate
                    {
                        OpenMenuItemClicked(null);
                    }
                )
            );
        }

        private void SaveMenuItem_Click(object sender, EventArgs e)
        {
            // Commits any half-typed grid cell before the operation starts, so a value still being
            // edited reaches the model before it is saved; the same call precedes Save As, Update,
            // Update Other, Save FSR, Export IFC and View Open Repository.
            EnsureDataFullyValidated();
            RunOperation(
                new Operation(
                    delegate
                    {
                        SaveMenuItemClicked();
                    }
                )
            );
        }

        private void SaveAsMenuItem_Click(object sender, EventArgs e)
        {
            EnsureDataFullyValidated();
            RunOperation(
                new Operation(
                    delegate
                    {
                        SaveAsMenuItemClicked();
                    }
                )
            );
        }

        private void UpdateMenuItem_Click(object sender, EventArgs e)
        {
            EnsureDataFullyValidated();
            RunOperation(
                new Operation(
                    delegate
                    {
                        UpdateMenuItemClicked();
                    }
                )
            );
        }

        private void UpdateOtherMenuItem_Click(object sender, EventArgs e)
        {
            EnsureDataFullyValidated();
            RunOperation(
                new Operation(
                    delegate
                    {
                        UpdateOtherMenuItemClicked();
                    }
                )
            );
        }

        private void OpenFrsMenuItem_Click(object sender, EventArgs e)
        {
            RunOperation(
                new Operation(
                    delegate
                    {
                        OpenFsrMenuItemClicked(null);
                    }
                )
            );
        }

        private void SaveFsrMenuItem_Click(object sender, EventArgs e)
        {
            EnsureDataFullyValidated();
            RunOperation(
                new Operation(
                    delegate
                    {
                        SaveFsrMenuItemClicked();
                    }
                )
            );
        }

        private void ExportIfcMenuItem_Click(object sender, EventArgs e)
        {
            EnsureDataFullyValidated();
            RunOperation(
                new Operation(
                    delegate
                    {
                        ExportIfcMenuItemClicked();
                    }
                )
            );
        }

        /// <summary>
        /// Opens the help file beside the executable through the shell, so the system's default
        /// handler for .chm files shows it. With ErrorDialog set, Windows reports a start failure
        /// to the user itself, and the Win32Exception that Start then throws is caught and dropped.
        /// </summary>
        private void ManualMenuItem_Click(object sender, EventArgs e)
        {
            string path =  Application.StartupPath + "\\IsmEditor_en.chm"; 

            Process process = new Process();
            process.StartInfo.UseShellExecute = true;
            process.StartInfo.ErrorDialog = true;
            process.StartInfo.Verb = "Open";
            process.StartInfo.FileName = path;
            try
            {
                process.Start();
            }
            catch (Win32Exception)
            {
            }

        }

        /// <summary>
        /// The node commands all delegate to static methods of Nodes; UpdateMenus enables their
        /// items only when a model is open, except member-node alignment, which has its own test in
        /// Nodes.CanAlignMemberNodes.
        /// </summary>
        private void AddMissingNodesMenuItem_Click(object sender, EventArgs e)
        {
            RunOperation(
                new Operation(
                    delegate
                    {
                        Nodes.AddMissingNodesClicked();
                    }
                )
            );
        }

        private void RemoveAllNodesMenuItem_Click(object sender, EventArgs e)
        {
            RunOperation(
                new Operation(
                    delegate
                    {
                        Nodes.RemoveAllNodesClicked();
                    }
                )
            );
        }

        private void RemoveBadNodesMenuItem_Click(object sender, EventArgs e)
        {
            RunOperation(
                new Operation(
                    delegate
                    {
                        Nodes.RemoveBadNodesClicked();
                    }
                )
            );
        }

        private void FixNodesMenuItem_Click(object sender, EventArgs e)
        {
            RunOperation(
                new Operation(
                    delegate
                    {
                        Nodes.FixNodesClicked();
                    }
                )
            );
        }

        private void AlignNodesMenuItem_Click(object sender, EventArgs e)
        {
            RunOperation(
                new Operation(
                    delegate
                    {
                        Nodes.AlignNodesClicked();
                    }
                )
            );
        }

        private void AlignMemberNodesMenuItem_Click(object sender, EventArgs e)
        {
            RunOperation(
                new Operation(
                    delegate
                    {
                        Nodes.AlignMemberNodesClicked();
                    }
                )
            );
        }

        private void SimplifyNodePlanesMenuItem_Click(object sender, EventArgs e)
        {
            RunOperation(
                new Operation(
                    delegate
                    {
                        Nodes.SimplifyNodePlanesClicked();
                    }
                )
            );
        }

        /// <summary>
        /// Wired to both the Edit menu item and the toolbar button, so the two always run the same
        /// command.
        /// </summary>
        private void AddObject_Click(object sender, EventArgs e)
        {
            RunOperation(
                new Operation(
                    delegate
                    {
                        ObjectAddAndDelete.AddObjectClicked();
                    }
                )
            );
        }

        private void AddCustomProperty_Click(object sender, EventArgs e)
        {
            RunOperation(
                new Operation(
                    delegate
                    {
                        CustomProperties.AddCustomPropertyClicked();
                    }
                )
            );
        }

        private void DesignHistoryMenuItem_Click(object sender, EventArgs e)
        {
            RunOperation(
                new Operation(
                    delegate
                    {
                        DesignHistoryMenuItemClicked(null);
                    }
                )
            );
        }

        private void DesignHistoryOpenRepositoryMenuItem_Click(object sender, EventArgs e)
        {
            RunOperation(
                new Operation(
                    delegate
                    {
                        DesignHistoryOpenRepositoryMenuItemClicked();
                    }
                )
            );
        }

        /// <summary>
        /// Shared handler for every item MainWindow_Load adds under Add Special; each item's Text
        /// is the IsmObjectType name it was built from, so that text tells ObjectAddAndDelete which
        /// type to create.
        /// </summary>
        private void AddSpecialObject_Click(object sender, EventArgs e)
        {
            ToolStripItem menuItem = (ToolStripItem)sender;
            // Read before the delegate so the closure captures the string rather than the sender.
            string objectType = menuItem.Text;

            RunOperation(
                new Operation(
                    delegate
                    {
                        ObjectAddAndDelete.AddSpecialObjectClicked(objectType);
                    }
                )
            );
        }

        /// <summary>
        /// Like AddObject_Click, shared by the menu item and the toolbar button.
        /// </summary>
        private void DeleteObject_Click(object sender, EventArgs e)
        {
            RunOperation(
                new Operation(
                    delegate
                    {
                        ObjectAddAndDelete.DeleteObjectClicked();
                    }
                )
            );
        }

        /// <summary>
        /// Close runs inside an Operation like any other command, so UpdateAll (unless cancelled)
        /// and InvalidateMenus still follow once the close request returns.
        /// </summary>
        private void ExitMenuItem_Click(object sender, EventArgs e)
        {
            RunOperation(
                new Operation(
                    delegate
                    {
                        Close();
                    }
                )
            );
        }

        private void SiUnitsMenuItem_Click(object sender, EventArgs e)
        {
            // Check marks are set before the operations, so they show the chosen system even if an
            // operation is cancelled. Two separate operations follow: the first switches
            // DataManagement's display units, the second redraws both property grids in them; each
            // gets its own UpdateAll, and the second runs even when the first was cancelled.
            m_siUnitsMenuItem.CheckState = CheckState.Checked;
            m_metricUnitsMenuItem.CheckState = CheckState.Unchecked;
            m_imperialUnitsMenuItem.CheckState = CheckState.Unchecked;

            RunOperation(
                new Operation(
                    delegate
                    {
                        m_dataManagement.SetSiUiUnits();
                    }
                )
            );

            RunOperation(
                new Operation(
                    delegate
                    {
                        UpdatePropertyTables();
                    }
                )
            );

        }

        private void MetricUnitsMenuItem_Click(object sender, EventArgs e)
        {
            // Same sequence as SiUnitsMenuItem_Click, with metric as the checked and applied
            // system.
            m_siUnitsMenuItem.CheckState = CheckState.Unchecked;
            m_metricUnitsMenuItem.CheckState = CheckState.Checked;
            m_imperialUnitsMenuItem.CheckState = CheckState.Unchecked;

            RunOperation(
                new Operation(
                    delegate
                    {
                        m_dataManagement.SetMetricUiUnits();
                    }
                )
            );

            RunOperation(
                new Operation(
                    delegate
                    {
                        UpdatePropertyTables();
                    }
                )
            );

        }

        private void ImperialUnitsMenuItem_Click(object sender, EventArgs e)
        {
            // Same sequence as SiUnitsMenuItem_Click, with imperial as the checked and applied
            // system.
            m_siUnitsMenuItem.CheckState = CheckState.Unchecked;
            m_metricUnitsMenuItem.CheckState = CheckState.Unchecked;
            m_imperialUnitsMenuItem.CheckState = CheckState.Checked;

            RunOperation(
                new Operation(
                    delegate
                    {
                        m_dataManagement.SetImperialUiUnits();
                    }
                )
            );

            RunOperation(
                new Operation(
                    delegate
                    {
                        UpdatePropertyTables();
                    }
                )
            );

        }

        private void ViewRepositoryMenuItem_Click(object sender, EventArgs e)
        {
            RunOperation(
                new Operation(
                    delegate
                    {
                        ViewRepositoryMenuItemClicked(null);
                    }
                )
            );
        }

        private void ViewOpenRepositoryMenuItem_Click(object sender, EventArgs e)
        {
            EnsureDataFullyValidated();
            RunOperation(
                new Operation(
                    delegate
                    {
                        ViewOpenRepositoryMenuItemClicked();
                    }
                )
            );
        }

        /// <summary>
        /// Public entry points that run the view and design-history commands for a given path; an
        /// existing file skips the file dialog, anything else falls back to it as
        /// ValidateAndGetRepositoryPath describes.
        /// </summary>
        public void ViewRepository(string repositoryPath)
        {
            RunOperation(
                new Operation(
                    delegate
                    {
                        ViewRepositoryMenuItemClicked(repositoryPath);
                    }
                )
            );
        }

        public void ViewDesignHistory(string repositoryPath)
        {
            RunOperation(
                new Operation(
                    delegate
                    {
                        DesignHistoryMenuItemClicked(repositoryPath);
                    }
                )
            );
        }

        private void CheckStandardsOpenRepositoryMenuItem_Click(object sender, EventArgs e)
        {
            RunOperation(
                new Operation(
                    delegate
                    {
                        CheckStandardsOpenRepositoryMenuItemClicked();
                    }
                )
            );
        }

        private void CheckStandardsMenuItem_Click(object sender, EventArgs e)
        {
            RunOperation(
                new Operation(
                    delegate
                    {
                        CheckStandardsMenuItemClicked();
                    }
                )
            );
        }

        private void CustomDataMenuItem_Click(object sender, EventArgs e)
        {
            RunOperation(
                new Operation(
                    delegate
                    {
                        CustomDataMenuItemClicked();
                    }
                )
            );
        }

        private void TopContentsItem_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the single column as wide as the list minus 5 pixels, so a 300-pixel list gets
            // a 295-pixel column; Columns[0] relies on the designer having added exactly that one
            // column.
            ColumnHeader contents = m_topContentsList.Columns[0];
            contents.Width = m_topContentsList.Width - 5;
        }

        private void BottomContentsItem_SizeChanged(object sender, EventArgs e)
        {
            ColumnHeader contents = m_bottomContentsList.Columns[0];
            contents.Width = m_bottomContentsList.Width - 5;
        }

        /// <summary>
        /// ListView raises ItemSelectionChanged for the deselected item as well as the newly
        /// selected one, so moving the selection runs this twice. The grid is refreshed inside the
        /// operation and only then does this pane become active, so the UpdateAll inside
        /// RunOperation still sees the previous active controller; menus catch up at the next Idle
        /// because RunOperation leaves m_needsMenuUpdate set.
        /// </summary>
        private void TopContentsItem_Select(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            RunOperation(
                new Operation(
                    delegate
                    {
                        m_topController.UpdatePropertyTable();
                    }
                )
            );
            this.SetActiveController(m_topController);
        }

        /// <summary>
        /// Mirror of TopContentsItem_Select for the lower pane.
        /// </summary>
        private void BottomContentsItem_Select(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            RunOperation(
                new Operation(
                    delegate
                    {
                        m_bottomController.UpdatePropertyTable();
                    }
                )
            );
            this.SetActiveController(m_bottomController);
        }

        /// <summary>
        /// Grid mouse and drag events for each pane are forwarded to that pane's controller with
        /// the original sender and event args; because they go through RunOperation, each one,
        /// including every CellMouseMove, is followed by UpdateAll unless the operation reports
        /// cancellation.
        /// </summary>
        private void TopPropertyTable_CellDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            RunOperation(
                new Operation(
                    delegate
                    {
                        m_topController.PropertyTable_CellDoubleClick(sender, e);
                    }
                )
            );
        }

        private void BottomPropertyTable_CellDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            RunOperation(
                new Operation(
                    delegate
                    {
                        m_bottomController.PropertyTable_CellDoubleClick(sender, e);
                    }
                )
            );
        }

        private void TopPropertyTable_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            RunOperation(
                new Operation(
                    delegate
                    {
                        m_topController.PropertyTable_CellMouseDown(sender, e);
                    }
                )
            );
        }

        private void BottomPropertyTable_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            RunOperation(
                new Operation(
                    delegate
                    {
                        m_bottomController.PropertyTable_CellMouseDown(sender, e);
                    }
                )
            );
        }

        private void TopPropertyTable_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {
            RunOperation(
                new Operation(
                    delegate
                    {
                        m_topController.PropertyTable_CellMouseMove(sender, e);
                    }
                )
            );
        }

        private void BottomPropertyTable_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {
            RunOperation(
                new Operation(
                    delegate
                    {
                        m_bottomController.PropertyTable_CellMouseMove(sender, e);
                    }
                )
            );
        }

        private void TopPropertyTable_DragOver(object sender, DragEventArgs e)
        {
            RunOperation(
                new Operation(
                    delegate
                    {
                        m_topController.PropertyTable_DragOver(sender, e);
                    }
                )
            );
        }

        private void BottomPropertyTable_DragOver(object sender, DragEventArgs e)
        {
            RunOperation(
                new Operation(
                    delegate
                    {
                        m_bottomController.PropertyTable_DragOver(sender, e);
                    }
                )
            );
        }

        private void TopPropertyTable_DragDrop(object sender, DragEventArgs e)
        {
            RunOperation(
                new Operation(
                    delegate
                    {
                        m_topController.PropertyTable_DragDrop(sender, e);
                    }
                )
            );
        }

        private void BottomPropertyTable_DragDrop(object sender, DragEventArgs e)
        {
            RunOperation(
                new Operation(
                    delegate
                    {
                        m_bottomController.PropertyTable_DragDrop(sender, e);
                    }
                )
            );
        }

        /// <summary>
        /// Builds the window icon from the embedded bitmap by asking GDI+ for an icon handle and
        /// wrapping it; the standards-check form reuses it by copying this.Icon.
        /// </summary>
        public static Icon GetApplicationIcon()
        {
            Bitmap image = Properties.Resources.IsmCEIcon;
            IntPtr icon = image.GetHicon();
            Icon selectIcon = Icon.FromHandle(icon);
            return selectIcon;
        }


        private void RunOperation(Operation operation)
        {
            // The result, stored as cancelled, decides only whether UpdateAll runs.
            // InvalidateMenus runs in either case, so the next Idle recomputes menu states even
            // though UpdateAll's own UpdateMenus has just cleared the flag.
            bool cancelled = Utilities.RunOperation(operation, this);

            if (!cancelled)
            {
                UpdateAll();
            }
            InvalidateMenus();
        }

        private void EnsureDataFullyValidated()
        {
            // Setting CurrentCell to null makes the grid leave edit mode and commit the pending
            // value; setting it back restores the user's position. A grid whose current cell is
            // not dirty is left alone.
            if (TopPropertyTable.IsCurrentCellDirty)
            {
                DataGridViewCell cell = TopPropertyTable.CurrentCell;
                TopPropertyTable.CurrentCell = null;
                TopPropertyTable.CurrentCell = cell;
            }

            if (BottomPropertyTable.IsCurrentCellDirty)
            {
                DataGridViewCell cell = BottomPropertyTable.CurrentCell;
                BottomPropertyTable.CurrentCell = null;
                BottomPropertyTable.CurrentCell = cell;
            }

        }

        private void HandleException(Exception exception)
        {
            string message = "An error occurred (\"" + exception.Message + "\")";
            MessageBox.Show(message);
            UpdateAll();
        }

        public Controller OtherController(Controller thisController)
        {
            // The top controller yields the bottom one; any other argument, including the bottom
            // controller or null, yields the top one.
            if (thisController == m_topController)
            {
                return m_bottomController;
            }
            else
            {
                return m_topController;
            }
        }

        public void SetActiveController(Controller controller)
        {
            m_activeController = controller;
        }

        #region Menu updating

        /// <summary>
        /// Starts true so the first Idle after Load sets menu states even before any operation has
        /// run.
        /// </summary>
        private bool m_needsMenuUpdate = true;

        private void InvalidateMenus()
        {
            m_needsMenuUpdate = true;
        }

        /// <summary>
        /// Runs on every Application.Idle, deferring menu refresh until the message queue empties;
        /// the flag keeps idle passes cheap when nothing has changed.
        /// </summary>
        private void Idle(object sender, EventArgs e)
        {
            if ( m_needsMenuUpdate )
            {
                UpdateMenus();
            }
        }

        private void MainWindow_Load(object sender, System.EventArgs e)
        {
            // Subscribed at load time, so menu refresh on idle starts once the form is loaded.
            Application.Idle += new EventHandler(Idle);

            IList<IsmObjectType> specialAddNames = ObjectAddAndDelete.SpecialAddObjectTypeNames();
            foreach (IsmObjectType objName in specialAddNames)
            {
                // NoObject entries in the list mark group breaks and become separators; every
                // other value becomes an item whose text is the enum name, read back by
                // AddSpecialObject_Click. Items appear in list order.
                if (objName == IsmObjectType.NoObject)
                {
                    m_addSpecialMenuItem.DropDownItems.Add(new ToolStripSeparator());
                }
                else
                {
                    ToolStripItem item = m_addSpecialMenuItem.DropDownItems.Add(objName.ToString());
                    item.Click += new EventHandler(AddSpecialObject_Click);
                }
            }
        }

        private void InitializeUnits()
        {
            // Syncs the three check marks with DataManagement.UserUnits, then applies that system
            // to the display through the matching setter. A value outside the three cases leaves
            // every item unchecked and calls no setter.
            m_siUnitsMenuItem.CheckState = (DataManagement.UserUnits == IsmUserUnits.Si) ? CheckState.Checked : CheckState.Unchecked;
            m_metricUnitsMenuItem.CheckState = (DataManagement.UserUnits == IsmUserUnits.Metric) ? CheckState.Checked : CheckState.Unchecked;
            m_imperialUnitsMenuItem.CheckState = (DataManagement.UserUnits == IsmUserUnits.Imperial) ? CheckState.Checked : CheckState.Unchecked;
            switch (DataManagement.UserUnits)
            {
                case IsmUserUnits.Imperial:
                    RunOperation(
                        new Operation(
                            delegate
                            {
                                m_dataManagement.SetImperialUiUnits();
                            }
                        )
                    );
                    break;
                case IsmUserUnits.Metric:
                    RunOperation(
                        new Operation(
                            delegate
                            {
                                m_dataManagement.SetMetricUiUnits();
                            }
                        )
                    );
                    break;
                case IsmUserUnits.Si:
                    RunOperation(
                        new Operation(
                            delegate
                            {
                                m_dataManagement.SetSiUiUnits();
                            }
                        )
                    );
                    break;
            }
        }

        #endregion

        #region File menu actions

        /// <summary>
        /// Opens a given repository from outside the menu; an existing path opens directly, a
        /// missing one shows a not-found message and then the file dialog.
        /// </summary>
        public void OpenFile(string repositoryName)
        {
            RunOperation(
                new Operation(
                    delegate
                    {
                        OpenMenuItemClicked(repositoryName);
                    }
                )
            );
        }


        private void NewMenuItemClicked()
        {
            // SuggestSaveAndClose is consulted first so a false result would stop the command
            // before anything is closed.
            if ( !SuggestSaveAndClose() )
            {
                return;
            }
            using (BusyCursor busyCursor = new BusyCursor("New Model"))
            {
                // Close precedes New so the old model is released before the new one takes its
                // place; this UpdateAll refreshes inside the busy-cursor scope and RunOperation
                // refreshes once more afterwards.
                m_dataManagement.Close();
                m_dataManagement.New();

                UpdateAll();
            }
       }

        private void OpenMenuItemClicked(string repositoryPath)
        {
            if (!SuggestSaveAndClose())
            {
                return;
            }

            string dialogTitle = "ISM Repository to View in Editor";
            // A null path, as from the menu, goes straight to the file dialog; cancelling returns
            // null and the current model stays open, because Close runs only once a path is in
            // hand.
            repositoryPath = ValidateAndGetRepositoryPath(repositoryPath, dialogTitle);
            if (repositoryPath != null)
            {
                using (BusyCursor busyCursor = new BusyCursor("Open Repository"))
                {
                    m_dataManagement.Close();
                    m_dataManagement.Open(repositoryPath);

                    UpdateAll();
                }
            }
        }

        private void OpenFsrMenuItemClicked(string fsrPath)
        {
            if ( !SuggestSaveAndClose() )
            {
                return;
            }

            string dialogTitle = "ISM FSR to View in Editor";
            // An FSR is located as a directory rather than a file, so this path is resolved with
            // Directory.Exists and a folder browser; the current model is closed only after a
            // folder is chosen.
            fsrPath = ValidateAndGetFsrPath(fsrPath, dialogTitle);
            if ( fsrPath != null )
            {
                using ( BusyCursor busyCursor = new BusyCursor("Reading FSR") )
                {
                    m_dataManagement.Close();
                    m_dataManagement.ReadFsr(fsrPath);

                    UpdateAll();
                }
            }
        }

        private void SaveMenuItemClicked()
        {
            string caption = LocalizedStrings.SaveDialogCaption;
            string message = LocalizedStrings.SaveDialogMessage;
            // Two confirmations gate the save: this OK/Cancel box and the design-history comment
            // form; cancelling either leaves the repository untouched. The form starts with an
            // empty description and the major flag cleared.
            DialogResult result = MessageBox.Show(message, caption, MessageBoxButtons.OKCancel);
            if (result == DialogResult.Cancel)
            {
                return;
            }

            DesignHistoryCommentForm form = new DesignHistoryCommentForm();
            form.MajorChange = false;
            form.ChangeDescription = "";
            if (form.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            IsmChangeMagnitude changeMagnitude;
            // Only two magnitudes are produced: a set major flag maps to IsmMajorChange and
            // anything else to IsmMinorChange.
            if (form.MajorChange)
            {
                changeMagnitude = IsmChangeMagnitude.IsmMajorChange;                // Editor doesn't differentiate between major, normal, and minor
            }
            else
            {
                changeMagnitude = IsmChangeMagnitude.IsmMinorChange;
            }
            string changeDescription = form.ChangeDescription;

            using (BusyCursor busyCursor = new BusyCursor("Saving Repository"))
            {
                m_dataManagement.LiteralUpdateRepository(changeMagnitude, changeDescription);
            }
        }

        private void SaveAsMenuItemClicked()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "ISM files (*.ism.dgn)|*.ism.dgn";
            // Cancelling the dialog skips SaveAs but still refreshes the title bar and cursor;
            // after a save the title shows whatever RepositoryPath DataManagement then reports.
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                using (BusyCursor busyCursor = new BusyCursor("Save As"))
                {
                    m_dataManagement.SaveAs(saveFileDialog.FileName);
                }
            }
            UpdateTitleBar();
            UpdateCursor();
        }

        private void SaveFsrMenuItemClicked()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = "Location to Save FSR";
            // The dialog has no filter, so any name is accepted as the FSR location.
            if (saveFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            string path = saveFileDialog.FileName;

            // Existing files and existing directories at the chosen path are confirmed separately;
            // a Cancel on either aborts before WriteFsr is called.
            if (File.Exists(path))
            {
                string caption = LocalizedStrings.DeleteFileSaveFsrCaption;
                string message = LocalizedStrings.DeleteFileSaveFsrMessage;
                DialogResult result = MessageBox.Show(message, caption, MessageBoxButtons.OKCancel);
                if (result == DialogResult.Cancel)
                {
                    return;
                }
            }

            if (Directory.Exists(path))
            {
                string caption = LocalizedStrings.DeleteDirectorySaveFsrCaption;
                string message = LocalizedStrings.DeleteDirectorySaveFsrMessage;
                DialogResult result = MessageBox.Show(message, caption, MessageBoxButtons.OKCancel);
                if (result == DialogResult.Cancel)
                {
                    return;
                }
            }

            using (BusyCursor busyCursor = new BusyCursor("Save FSR"))
            {
                m_dataManagement.WriteFsr(path);
            }

            UpdateTitleBar();
            UpdateCursor();
        }

        private void ExportIfcMenuItemClicked()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "IFC files (*.ifc)|*.ifc";
            saveFileDialog.Title = "Location to Create IFC";
            // Suggests a name from the open repository: the 8-character ".ism.dgn" suffix is cut
            // and ".ifc" appended, so C:\Models\tower.ism.dgn becomes C:\Models\tower.ifc, while
            // C:\Models\tower.dgn becomes C:\Models\tower.dgn.ifc. With no repository path the
            // dialog starts without a name.
            if (m_dataManagement.RepositoryPath != null)
            {
                string newPath = m_dataManagement.RepositoryPath;
                // string.EndsWith with one argument is case-sensitive, so an upper-case ".ISM.DGN"
                // suffix is kept and ".ifc" is simply appended.
                if (newPath.EndsWith(".ism.dgn"))
                {
                    newPath = newPath.Substring(0, newPath.Length - 8);
                }
                newPath += ".ifc";
                saveFileDialog.FileName = newPath;
            }
            if (saveFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            string path = saveFileDialog.FileName;

            // Same file and directory confirmations as Save FSR, each able to abort the export.
            if (File.Exists(path))
            {
                string caption = LocalizedStrings.DeleteFileExportIfcCaption;
                string message = LocalizedStrings.DeleteFileExportIfcMessage;
                DialogResult result = MessageBox.Show(message, caption, MessageBoxButtons.OKCancel);
                if (result == DialogResult.Cancel)
                {
                    return;
                }
            }

            if (Directory.Exists(path))
            {
                string caption = LocalizedStrings.DeleteDirectoryExportIfcCaption;
                string message = LocalizedStrings.DeleteDirectoryExportIfcMessage;
                DialogResult result = MessageBox.Show(message, caption, MessageBoxButtons.OKCancel);
                if (result == DialogResult.Cancel)
                {
                    return;
                }
            }


            using (BusyCursor busyCursor = new BusyCursor("Export IFC"))
            {
                m_dataManagement.ExportIfc(path);
            }

            UpdateTitleBar();
            UpdateCursor();
        }

        private void UpdateMenuItemClicked()
        {
            // Passes null to Update, whereas UpdateOtherMenuItemClicked passes a chosen path; this
            // item is enabled only when a repository is open. Activate afterwards brings the
            // editor back to the foreground.
            using (new BusyCursor(null))
            {
                m_dataManagement.Update(null);
                this.Activate();
            }
        }

        private void UpdateOtherMenuItemClicked()
        {
            string dialogTitle = "ISM Repository to Update";
            string repositoryPath = ValidateAndGetRepositoryPath(null, dialogTitle);
            if (repositoryPath != null)
            {
                using (new BusyCursor(null))
                {
                    m_dataManagement.Update(repositoryPath);
                    this.Activate();
                }
            }
        }

        /// <summary>
        /// Three cases: a non-empty path to an existing file is returned as is; a non-empty path to
        /// a missing file shows a not-found message and then falls through to the dialog; a null or
        /// empty path goes straight to the dialog. Null is returned only when the dialog is
        /// cancelled, which every caller treats as doing nothing.
        /// </summary>
        private string ValidateAndGetRepositoryPath(string possibleRepositoryPath, string dialogTitle)
        {
            if (!string.IsNullOrEmpty(possibleRepositoryPath))
            {
                if (File.Exists(possibleRepositoryPath))
                {
                    return possibleRepositoryPath;
                }

                string message = string.Format(LocalizedStrings.CannotFindFileMessage, possibleRepositoryPath);
                string caption = LocalizedStrings.CannotFindFileCaption;
                MessageBox.Show(message, caption);
            }

            OpenFileDialog openFileDialog = new OpenFileDialog();
            if (!string.IsNullOrEmpty(dialogTitle))
            {
                openFileDialog.Title = dialogTitle;
            }
            openFileDialog.Filter = "ISM files (*.ism.dgn)|*.ism.dgn";
            // RestoreDirectory puts the process working directory back after browsing, so relative
            // paths elsewhere are not affected by where the user navigated.
            openFileDialog.RestoreDirectory = true;
            if (openFileDialog.ShowDialog() != DialogResult.OK)
            {
                return null;
            }

            return openFileDialog.FileName;
        }

        private string ValidateAndGetFsrPath(string possibleFsrPath, string dialogTitle)
        {
            // Same three cases as ValidateAndGetRepositoryPath, but for an FSR directory; the
            // choice is made in a folder browser whose description is the dialog title.
            if (!string.IsNullOrEmpty(possibleFsrPath))
            {
                if (Directory.Exists(possibleFsrPath))
                {
                    return possibleFsrPath;
                }

                string message = string.Format(LocalizedStrings.CannotFindDirectoryMessage, possibleFsrPath);
                string caption = LocalizedStrings.CannotFindDirectoryCaption;
                MessageBox.Show(message, caption);
            }

            FolderBrowserDialog openFolderDialog = new FolderBrowserDialog();
            if (!string.IsNullOrEmpty(dialogTitle))
            {
                openFolderDialog.Description = dialogTitle;
            }

            OpenFileDialog openFileDialog = new OpenFileDialog();
            if (!string.IsNullOrEmpty(dialogTitle))
            {
                openFileDialog.Title = dialogTitle;
            }

            if (openFolderDialog.ShowDialog() != DialogResult.OK)
            {
                return null;
            }

            return openFolderDialog.SelectedPath;
        }

        #endregion

        #region Tools menu actions

        private void DesignHistoryMenuItemClicked(string repositoryPath)
        {
            string dialogTitle = "ISM Repository History to View";
            // The closedInEditor result is not acted on here, unlike the open-repository variant,
            // since the chosen repository need not be the one loaded.
            repositoryPath = ValidateAndGetRepositoryPath(repositoryPath, dialogTitle);
            if (repositoryPath != null)
            {
                bool closedInEditor;
                DataManagement.IsmApi.ShowRevisionHistory(repositoryPath, out closedInEditor);
            }
        }

        private void DesignHistoryOpenRepositoryMenuItemClicked()
        {
            // Uses the loaded repository's path; the menu item is enabled only when HasRepository
            // is true. If the history viewer reports closedInEditor, a Yes answer closes and
            // reopens that same path and refreshes both panes.
            string repositoryPath = DataManagement.Instance.RepositoryPath;
            bool closedInEditor;
            DataManagement.IsmApi.ShowRevisionHistory(repositoryPath, out closedInEditor);
            if (closedInEditor)
            {
                string caption = LocalizedStrings.ReloadRepositoryCaption;
                string message = LocalizedStrings.ReloadRepositoryMessage;
                DialogResult result = MessageBox.Show(message, caption, MessageBoxButtons.YesNo);

                if (result == DialogResult.Yes)
                {
                    DataManagement.Instance.Close();
                    DataManagement.Instance.Open(repositoryPath);

                    UpdateAll();
                }
            }
        }

        private void ViewRepositoryMenuItemClicked(string repositoryPath)
        {
            string dialogTitle = "ISM Repository to View";
            repositoryPath = ValidateAndGetRepositoryPath(repositoryPath, dialogTitle);
            if (repositoryPath != null)
            {
                using (BusyCursor busyCursor = new BusyCursor("View Repository"))
                {
                    // The repository path doubles as the view's name.
                    string viewName = repositoryPath;
                    DataManagement.IsmApi.DisplayRepository(repositoryPath, viewName);
                    this.Activate();
                }
            }
        }

        private void ViewOpenRepositoryMenuItemClicked()
        {
            using ( BusyCursor busyCursor = new BusyCursor("View Open Repository"))
            {
                // The viewer works on an FSR, so the in-memory model is written to a random
                // temporary path first. The finally block removes that path even if writing or
                // display fails and reactivates the editor, so DisplayFsr must be done with the
                // data by the time it returns.
                string tempPath = null;
                try
                {
                    string viewName = "Current ISM Editor Data";
                    tempPath = Utilities.GenerateRandomTempPath();
                    DataManagement.Instance.WriteFsr(tempPath);
                    DataManagement.IsmApi.DisplayFsr(tempPath, viewName);
                }
                finally
                {
                    Utilities.RemoveFileIfExists(tempPath);
                    this.Activate();
                }
            }
        }

        private void CustomDataMenuItemClicked()
        {
            string dialogTitle = "ISM Repository for Custom Data";
            // Chooses a repository with the file dialog and opens the custom-data form on it
            // modally; cancelling the dialog does nothing.
            string repositoryPath = ValidateAndGetRepositoryPath(null, dialogTitle);
            if (repositoryPath != null)
            {
                CustomDataForm customDataForm = new CustomDataForm(repositoryPath);
                customDataForm.ShowDialog();
            }
        }

        private void CheckStandardsMenuItemClicked()
        {
            string dialogTitle = "ISM Repository to Check Standard";
            string repositoryPath = null;
            repositoryPath = ValidateAndGetRepositoryPath(repositoryPath, dialogTitle);
            if (repositoryPath != null)
            {
                // Reads the chosen repository into a separate model with every optional argument
                // null, so the editor's own model is not touched, then checks that model.
                IIsmModel model = DataManagement.IsmApi.ReadRepository(repositoryPath, null, null, null);
                IList<IIsmStandardsError> errors = model.StandardsCheck(null);
                DisplayStandardsCheckErrors(repositoryPath, errors);
            }
        }

        private void CheckStandardsOpenRepositoryMenuItemClicked()
        {
            // Checks the in-memory model, so unsaved edits are included, and labels the report
            // with a localized name instead of a path.
            IList<IIsmStandardsError> errors = DataManagement.Instance.Model.StandardsCheck(null);
            string repositoryName = LocalizedStrings.OpenRepository;
            DisplayStandardsCheckErrors(repositoryName, errors);
        }

        private void DisplayStandardsCheckErrors(string repositoryName, IList<IIsmStandardsError> errors)
        {
            // A null or empty list produces only a message box with the repository name formatted
            // into message and caption. Otherwise a plain modeless form is built; Show returns at
            // once, so the form outlives this method and the busy-cursor scope.
            if (errors == null || errors.Count == 0)
            {
                string message1 = LocalizedStrings.StandardCheckNoErrorsMessage;
                string message2 = string.Format(message1, repositoryName);
                string caption1 = LocalizedStrings.StandardsCheckCaption;
                string caption2 = string.Format(caption1, repositoryName);
                MessageBox.Show(message2, caption2);
                return;
            }

            using (BusyCursor busyCursor = new BusyCursor("View Repository"))
            {
                string title1 = LocalizedStrings.StandardsCheckCaption;
                string title2 = string.Format(title1, repositoryName);
                Form form = new Form();
                form.Text = title2;
                form.Size = new System.Drawing.Size(500, 400);
                form.Icon = this.Icon;

                ListView listView = new ListView();
                form.Controls.Add(listView);
                listView.Dock = DockStyle.Fill;
                listView.View = View.Details;
                listView.Show();
                // A width of -1 asks the ListView to size each column to its content rather than
                // to a fixed pixel width.
                int noWidth = -1;
                listView.Columns.Add(LocalizedStrings.StandardsCheckObjectColumn, noWidth);
                listView.Columns.Add(LocalizedStrings.StandardsCheckErrorColumn, noWidth);
                listView.Columns.Add(LocalizedStrings.StandardsCheckDetailColumn, noWidth);

                foreach (IIsmStandardsError error in errors )
                {
                    IIsmObject errorObject = error.ErrorObject;
                    // Row label: with type T, name "B1" and ShortId 42 the text is "T B1(ShortId =
                    // 42)"; a null name gives "T (ShortId = 42)".
                    string objName = errorObject.IsmType.ToString() + " " + (errorObject.Name ?? "") + "(ShortId = " + errorObject.ShortId + ")";
                    string errorName = error.ErrorName;
                    string errorDetails = error.ErrorDetails;

                    ListViewItem listViewItem = new ListViewItem(objName);
                    listViewItem.SubItems.Add(errorName);
                    listViewItem.SubItems.Add(errorDetails);
                    listView.Items.Add(listViewItem);
                }
                form.Show();
                // Maximized after Show, so the 500 by 400 size set above becomes the restored
                // size.
                form.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            }
        }

        #endregion

        private bool SuggestSaveAndClose()
        {
            // Returns true unconditionally, so New, Open and Open FSR always continue to their
            // dialogs.
            return true;
        }

        public void UpdateAll()
        {
            // Refresh order is title bar, both controllers, menus, cursor. Any exception is caught
            // and discarded, so a failure in one step skips the steps after it without reaching
            // the caller.
            try
            {
                UpdateTitleBar();
                m_topController.UpdateAll();
                m_bottomController.UpdateAll();
                UpdateMenus();
                UpdateCursor();
            }
            catch (Exception)
            {
            }
        }

        public void UpdatePropertyTables()
        {
            // Redraws only the two property grids; the contents lists are left as they are.
            m_topController.UpdatePropertyTable();
            m_bottomController.UpdatePropertyTable();
        }

        private void UpdateTitleBar()
        {
            try
            {
                string newText;
                // Three outcomes: no model gives "ISM Editor", a model with no repository path
                // gives "Untitled", and otherwise the full repository path becomes the title.
                if ( !m_dataManagement.HasModel )
                {
                    newText = "ISM Editor";
                }
                else
                {
                    newText = m_dataManagement.RepositoryPath ?? "Untitled";
                }
    
                this.Text = newText;
            }
            catch (Exception)
            {
            }
        }

        private void UpdateCursor()
        {
            try
            {
                // Restores the default arrow cursor on the form; UpdateAll and the file commands
                // call this after their work.
                this.Cursor = Cursors.Default;
            }
            catch (Exception)
            {
            }
        }

        private void UpdateMenus()
        {
            try
            {
                // New, Open and Open FSR are always enabled; commands that act on loaded data
                // follow HasModel, while Save, Update and the open-repository design history
                // follow HasRepository. The editing items ask ObjectAddAndDelete and
                // CustomProperties for their own answers.
                bool openData = m_dataManagement.HasModel;
                bool openRepository = m_dataManagement.HasRepository;

                m_newMenuItem.Enabled = true;
                m_openMenuItem.Enabled = true;
                m_saveAsMenuItem.Enabled = openData;
                m_saveMenuItem.Enabled = openRepository;
                m_updateMenuItem.Enabled = openRepository;
                m_updateOtherMenuItem.Enabled = openData;
                m_openFsrMenuItem.Enabled = true;
                m_saveToFsrMenuItem.Enabled = openData;
                m_exportIfcMenuItem.Enabled = openData;

                bool addObject = ObjectAddAndDelete.CanAddObject();
                bool addSpecialObject = ObjectAddAndDelete.CanAddSpecialObject();
                bool deleteObject = ObjectAddAndDelete.CanDeleteObject();
                bool activeObject = Utilities.ActiveIsmObject() != null;

                m_addObjectButton.Enabled = addObject;
                m_addObjectMenuItem.Enabled = addObject;
                m_addSpecialMenuItem.Enabled = addSpecialObject;
                m_deleteObjectButton.Enabled = deleteObject;
                m_deleteObjectMenuItem.Enabled = deleteObject;

                m_addCustomPropertyMenuItem.Enabled = CustomProperties.CanAddCustomProperty();

                m_fixNodesMenuItem.Enabled = openData;
                m_removeBadNodesMenuItem.Enabled = openData;
                m_removeAllNodesMenuItem.Enabled = openData;
                m_addMissingNodesMenuItem.Enabled = openData;
                m_alignNodesMenuItem.Enabled = openData;
                m_alignMemberNodesMenuItem.Enabled = Nodes.CanAlignMemberNodes();
                m_simplifyNodePlanesMenuItem.Enabled = openData;

                m_viewOpenRepositoryMenuItem.Enabled = openData;
                m_designHistoryOpenRepositoryMenuItem.Enabled = openRepository;
                m_checkStandardsOpenRepositoryMenuItem.Enabled = openData;
            }
            catch (Exception)
            {
            }
            finally
            {
                // Cleared in finally, so even when an update throws, Idle stops retrying until
                // something calls InvalidateMenus again.
                m_needsMenuUpdate = false;
            }
        }
    }
}
