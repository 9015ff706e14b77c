/*
 * Hosts a Telerik RadRibbonView inside a WPF user control and builds ribbon controls such as tabs,
 * button groups, split buttons, galleries and wrap panels from ribbon item view models. The
 * constructor wires the ribbon to the host's RibbonManager, main window, RibbonBar singleton and
 * key tip services, and restores the saved minimized state and quick access toolbar position.
 * Populate turns a workflow view model into its tab collection and fills the ribbon while
 * RibbonManager.LoadingRibbon is set. It then records the workflow as active and either selects a
 * tab or, when minimized, only remembers one. UI sync events for contextual tab set deactivation
 * let the control reselect the regular tab that was selected before a contextual tab appeared.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Shapes;
using System.Xml;

using Bentley.UI.Controls.Wpf;
using Bentley.UI.Vendor.Wpf;
using Bentley.UI.WpfComponents;

using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

using Bentley.RibbonView.ViewModels;
using Bentley.RibbonView.Properties;

using BMI = Bentley.Internal.MstnPlatformNET;
using BMSN = Bentley.MstnPlatformNET;
using BMSNGUI = Bentley.MstnPlatformNET.GUI;
using BMSNKT = Bentley.MstnPlatformNET.Ribbon.KeyTips;
using BMSNRV = Bentley.MstnPlatformNET.Ribbon.Views;
using BMSNV = Bentley.MstnPlatformNET.Ribbon;
using BMSNVM = Bentley.MstnPlatformNET.Ribbon.ViewModels;
using BMSNVMM = Bentley.MstnPlatformNET.Ribbon.Models;
using BMWC = Bentley.MstnPlatformNET.WPF;
using ISupportsParentControl = Bentley.MstnPlatformNET.Ribbon.ISupportsParentControl;

namespace Bentley.RibbonView.Views
    {
    /// <summary>
    /// Interaction logic for RibbonUserControl.xaml
    /// </summary>
    public partial class RibbonUserControl : UserControl, BMSNV.IRibbonActionProvider, BMSN.IUISyncEventMonitor
        {

        public const string TaskNavigationWorkflowName = "TaskNavigation";

        /// <summary>
        /// Instance that the static PopulateRibbon forwards to; while it is null, PopulateRibbon
        /// does nothing.
        /// </summary>
        static RibbonUserControl s_ribbonUserControl = null;

        RibbonViewModel m_viewModel = null;
        BMSNVM.QuickAccessToolbarViewModel m_QuickAccessCollectionViewModels = null;


        private BMWC.MstnRelayCommand m_HelpContentsCmd = null;

        private BMI.RibbonSize m_ribbonSize;
        private BMSNKT.PositionMappingHintService m_PositionMappingHintService = null;

        private TaskPickerButton m_taskPicker;
        private RadComboBox m_workflowPicker;
        private System.Windows.Threading.DispatcherTimer m_initialFocusTimer;
        private IList<BMSN.Ribbon.PinnedGroupEntry> m_PinnedGroups;
        private IList<BMSN.Ribbon.ButtonSizeOverrideEntry> m_OverriddenGroups;

        private ICommand m_showQATCustomize;
        private BMWC.MstnRelayCommand m_openBackStageCmd;

        private IList<BMSNVM.IRibbonItemViewModel> m_contextualTabViewModels = new List<BMSNVM.IRibbonItemViewModel>();
        private Dictionary<string, RadRibbonTab> m_cachedRibbonTabs = new Dictionary<string, RadRibbonTab>();


        /// <summary>
        /// OnUserInterfaceSyncEvent reselects m_previousTab after a contextual tab set is
        /// deactivated, but only while m_currentContextualTab is null.
        /// </summary>
        private RadRibbonTab m_previousTab;
        private RadRibbonTab m_currentContextualTab;

        public RibbonUserControl ()
            {
            // Runs before InitializeComponent, so the XAML controls are created after the small
            // icon size has been capped.
            InitializeSmallIconSize();
            InitializeComponent();
            // The view model receives this control and becomes the DataContext, so XAML bindings
            // resolve against it.
            m_viewModel = new RibbonViewModel(this);
            DataContext = m_viewModel;
            // The main window from GetMainWindow(0) is stored on RibbonManager. Both that window
            // and RibbonBar.Instance are then given this control's RadRibbonView and one shared
            // RibbonForMainWindow helper, so all of these refer to the same ribbon objects.
            BMSNV.RibbonManager.Manager.MainWindow = BMI.WpfMainWindow.GetMainWindow(0);
            BMSNV.RibbonManager.Manager.MainWindow.SetRibbonControl(this);
            BMSNRV.RibbonBar.Instance.MainWindowForRibbon = BMSNV.RibbonManager.Manager.MainWindow;
            BMSNRV.RibbonBar.Instance.RibbonView = m_ribbonView as RadRibbonView;
            BMSNV.RibbonManager.Manager.MainWindow.SetRibbonView(m_ribbonView as RadRibbonView);
            BMSNV.RibbonManager.Manager.RibbonViewHelper = new BMSNV.RibbonForMainWindow(m_ribbonView as RadRibbonView);
            BMSNV.RibbonManager.Manager.MainWindow.SetRibbonForMainWindow(BMSNV.RibbonManager.Manager.RibbonViewHelper);
            BMSNRV.RibbonBar.Instance.RibbonForMainWindow = BMSNV.RibbonManager.Manager.RibbonViewHelper;

            // Key tips are shown when Alt is pressed, and the access key gesture is set to F24.
            Telerik.Windows.Controls.RibbonView.KeyTipService.SetIsKeyTipsEnabled(m_ribbonView, true);
            Telerik.Windows.Controls.RibbonView.KeyTipService.SetActivationMode(m_ribbonView, ActivationMode.AltKey);
            Telerik.Windows.Controls.RibbonView.KeyTipService.SetAccessKey(m_ribbonView, new KeyGesture(Key.F24));
            BMSNKT.BentleyKeyTipKeyboardHelper keyboardHelper = new BMSNKT.BentleyKeyTipKeyboardHelper();
            // The keyboard helper is assigned to the static KeyTipService, so it applies
            // process-wide; PopupKeyTipService gets its own separate instance below.
            Telerik.Windows.Controls.RibbonView.KeyTipService.KeyboardHelper = keyboardHelper;


            BMSNKT.PopupKeyTipService.KeyboardHelper = new BMSNKT.BentleyKeyTipKeyboardHelper();

            // Restores the saved state: QatAtTop true puts the quick access toolbar above the
            // ribbon, false puts it below.
            m_ribbonView.IsMinimized = RibbonViewState.StateData.RibbonMinimizedState;
            m_ribbonView.QuickAccessToolBarPosition = RibbonViewState.StateData.QatAtTop ? QuickAccessToolBarPosition.AboveRibbon : QuickAccessToolBarPosition.BelowRibbon;
            m_ribbonView.PreviewSelectionChanged += new Telerik.Windows.Controls.RadSelectionChangedEventHandler(ribbonView_PreviewTabSelectionChanged);
            m_ribbonView.ApplicationMenuOpenStateChanged += new System.EventHandler<Telerik.Windows.RadRoutedEventArgs>(ribbonView_ApplicationMenuOpenStateChanged);
            m_ribbonView.HelpRequested += new EventHandler<RadRoutedEventArgs>(ribbonView_HelpRequested);
            m_ribbonView.Loaded += ribbonView_Loaded;
            m_ribbonView.SelectionChanged += ribbonView_SelectionChanged;
            m_ribbonView.MouseMove += new MouseEventHandler(ribbonView_MouseMove);
            m_backStage.Loaded += new RoutedEventHandler(backstage_Loaded);

            // For backward compatibility support added a context menu for the ribbon.
            // Suggested solution instead of using context menu was to override ContextMenu method passing in the UIElement to the generic method.

            var contextMenu = new RadContextMenu();
            // The Tag holds this control, and the menu is attached to the whole user control
            // rather than only to the ribbon view.
            contextMenu.Opening += new RadRoutedEventHandler(RibbonContextMenu_Opening);
            contextMenu.Tag = this;
            RadContextMenu.SetContextMenu(this, contextMenu);

            // The ribbon size starts as RibbonSize.All on every construction.
            m_ribbonSize = BMI.RibbonSize.All;
            // Assumption is that by the time it gets here the height of the ribbon is computed.
            BMSNV.RibbonManager.Manager.DefaultRibbonHeight = m_ribbonView.ContentHeight;
            // The key tip position hint service is built around this ribbon view.
            m_PositionMappingHintService = new BMSNKT.PositionMappingHintService(m_ribbonView);

            // Preview (tunneling) handler, so it sees backstage presses before the pressed child
            // handles them.
            m_backStage.PreviewMouseDown += BackStage_PreviewMouseDown;

            // Registers this control as a UI sync monitor; OnUserInterfaceSyncEvent then receives
            // event masks that are tested against the interests built in SyncInterestList.
            BMSNVM.RibbonViewModelHelper.RegisterForUISyncEvents(this);
            }

        /// <summary>
        /// A press anywhere in the backstage closes the drop button popup of the
        /// BackstageButtonList named "buttonList". Presses that land directly on a
        /// BackstageButtonList, or anywhere under a BackstageDropDownButton, return early and leave
        /// the popup open.
        /// </summary>
        private void BackStage_PreviewMouseDown(object sender, MouseButtonEventArgs e)
            {
            if (e.OriginalSource is BMSNRV.BackstageButtonList)
                return;

            DependencyObject orginalSource = e.OriginalSource as DependencyObject;
            var dropDownitem = WpfUtilities.FindFirstParentOfType<BMSNRV.BackstageDropDownButton>(orginalSource);
            if (dropDownitem != null)
                return;

            // The list is searched for by name among the backstage's visual children on each
            // press; if none is found, nothing happens.
            var buttonList = WpfUtilities.FindVisualChildByName<BMSNRV.BackstageButtonList>(m_backStage, "buttonList");
            if (buttonList != null)
                buttonList.CloseDropButtonPopup();
            }

        public RadRibbonView RibbonView
            {
            get { return m_ribbonView; }
            }

        /// <summary>
        /// Builds a validator that writes to outpath and checks against RibbonViewApp's ribbon
        /// cache; when CreateValidator returns null nothing is validated, otherwise key tip
        /// validation runs.
        /// </summary>
        internal static void Validate(string outpath)
            {
            var validator = RibbonValidator.CreateValidator(outpath, RibbonViewApp.Instance.RibbonCache);
            if (null == validator)
                {
                return;
                }
            validator.DoKeyTipValidation();
            }

        void ribbonView_Loaded (object sender, RoutedEventArgs e)
            {

            }

        void backstage_Loaded (object sender, RoutedEventArgs e)
            {
            // Runs each time the backstage raises Loaded, telling the GUI interop layer that the
            // backstage is opening.
            BMSNGUI.GuiInteropHelper.NotifyRibbonBackstageOpening();
            }


        /// <summary>
        /// Caps the shared SystemParameters2.Current small icon size at 20x20 by writing its
        /// private field smallIconSize through reflection.
        /// </summary>
        void InitializeSmallIconSize ()
            {
            // The default small icon size (16x16) on WPF is never used because of the docking on the ribbon code
            // and the latter is never really observable unless you go in a theme and explicitly change it there.
            // Because of this the sizes that themes and also our Framework needs don't match so this currently has to be done.
            // Final resolution must factor in Telerik as well since the issue is not a WPF issue.
            SystemParameters2 param = SystemParameters2.Current;
            Size smallSize = param.SmallIconSize;
            // Both dimensions must exceed 20: a reported 24x24 becomes 20x20, while 20x20 or 24x16
            // is left unchanged.
            if (smallSize.Width > 20 && smallSize.Height > 20)
                {
                // Need to do a workaround here until the we know how to resolve this Telerik/WPF issue,
                // because the SmallIconSize property does not update anywhere in the framework even if its internal setter is public.
                Type t = typeof (SystemParameters2);
                FieldInfo fieldInfo = t.GetField("smallIconSize", BindingFlags.NonPublic | BindingFlags.Instance);
                smallSize = (Size) fieldInfo.GetValue(param);
                fieldInfo.SetValue(param, new Size(20, 20));
                // Now get the final computed value, that will be the size of the icon we support.
                smallSize = param.SmallIconSize;
                }
            }

        internal RibbonViewModel ViewModel
            {
            get
                {
                return m_viewModel;
                }
            }

        /// <summary>
        /// Writes the active tab collection as indented UTF-8 XML to "&lt;collection name&gt;.xml"
        /// in the temp directory, replacing any existing file of that name; for a collection named
        /// Drawing the file is Drawing.xml there. Does nothing when the view model or its current
        /// tab collection is null.
        /// </summary>
        public void ExportActiveRibbonXml ()
            {
            if (m_viewModel == null || m_viewModel.CurrentTabCollectionVm == null)
                return;

            string filename = System.IO.Path.Combine(System.IO.Path.GetTempPath(), m_viewModel.CurrentTabCollectionVm.Name + ".xml");
            var settings = new XmlWriterSettings()
                {
                NewLineOnAttributes = false,
                Indent = true,
                Encoding = System.Text.Encoding.UTF8
                };
            using (XmlWriter writer = XmlWriter.Create(filename, settings))
                {
                // Any exception from the exporter or from showing the message is caught and
                // ignored, and the writer is still closed afterwards.
                try
                    {
                    var exporter = BMSNVM.RibbonViewModelExporter.Create(RibbonViewApp.Instance.WorkflowData.ActiveWorkflow, m_viewModel.CurrentTabCollectionVm, null);
                    // When Create returns null nothing is exported, yet the info message naming
                    // the file is still shown.
                    if (exporter != null)
                        exporter.ExportToXml(writer);
                    string message = string.Format(Properties.Resources.FMT_ExportWorkflowToXML, m_viewModel.CurrentTabCollectionVm.Name, filename);
                    BMSN.MessageCenter.Instance.ShowInfoMessage(message, message, false);
                    }
                catch
                    {
                    }
                writer.Close();
                }
            }

        #region Selection
        /// <summary>
        /// Set by Populate only when the ribbon is minimized, instead of selecting a tab.
        /// </summary>
        RadRibbonTab LastSelectedTab { get; set; }
        #endregion

        #region IUISyncEvent


        /// <summary>
        /// A preview-deactivated mask sets m_isTabDeactivating and a deactivated mask clears it
        /// again. When both arrive in one call, the flag is set and then cleared in the same pass.
        /// </summary>
        public void OnUserInterfaceSyncEvent (uint[] eventMasks)
            {
            if (m_previewSyncInterest.IsSpecifiedInEventMasks(eventMasks))
                m_isTabDeactivating = true;

            if (m_deactivatedSyncInterest.IsSpecifiedInEventMasks(eventMasks))
                {
                // After returning from the contextual tab, reselect the previous tab if it is still available,
                // because the deactivation of the contextual tab occurs after the event is processed in the application.
                if (m_previousTab != null && m_ribbonView.Items.Contains(m_previousTab) && String.IsNullOrWhiteSpace(m_previousTab.ContextualGroupName) && m_currentContextualTab == null)
                    m_previousTab.IsSelected = true;

                m_isTabDeactivating = false;
                }
            }

        /// <summary>
        /// Built on first read of SyncInterestList; the two interest fields below are filled at the
        /// same time and then tested by OnUserInterfaceSyncEvent.
        /// </summary>
        BMSN.UISyncInterestList m_UISyncMaskData = null;
        BMSN.UISyncInterest m_deactivatedSyncInterest = null;
        BMSN.UISyncInterest m_previewSyncInterest = null;
        bool m_isTabDeactivating;

        public BMSN.UISyncInterestList SyncInterestList
            {
            get
                {
                // The list is created once, on first read; after that the getter returns the same
                // instance until the setter replaces it.
                if (null == m_UISyncMaskData)
                    {
                    // Ask to be notified immediately when the contextual tab group
                    // is deactivated so we can activate the previous tab.
                    m_UISyncMaskData = new BMSN.UISyncInterestList();
                    // The assignments inside the calls keep each interest in a field, so later
                    // event masks can be tested against them one by one.
                    m_UISyncMaskData.AddSyncInterest(m_deactivatedSyncInterest = BMI.UMDialogManager.GetSyncInterest("ContextualTabSet.ContextualTabSetDeactivated"));
                    m_UISyncMaskData.AddSyncInterest(m_previewSyncInterest = BMI.UMDialogManager.GetSyncInterest("ContextualTabSet.ContextualTabSetPreviewDeactivated"));
                    }
                return m_UISyncMaskData;
                }
            set
                {
                m_UISyncMaskData = value;
                }
            }


        #endregion

        /// <summary>
        /// find first visible tab 
        /// </summary>
        internal RadRibbonTab GetFirstVisibleTab ()
            {
            BMSNVM.RibbonTabViewModel tabVm = null;
            foreach (var item in this.RibbonView.Items)
                {
                RadRibbonTab tab = item as RadRibbonTab;
                if (tab == null)
                    continue;
                tabVm = tab.DataContext as BMSNVM.RibbonTabViewModel;
                if (tabVm == null)
                    continue;
                // first visible.
                if (tabVm.Visibility == System.Windows.Visibility.Visible)
                    return tab;
                }
            return null;
            }


        /// <summary>
        /// Find a visible RadRibbonTab in the current view by the name of RibbonTabVm. 
        /// If no tab has that name, return the first visible tab. 
        /// Otherwise return null.
        /// </summary>
        /// <param name="tabNameToFind">Name of the tab view model to look for.</param>
        internal RadRibbonTab GetTabByName (string tabNameToFind)
            {
            RadRibbonTab ribbonTabToReturn = null;
            BMSNVM.RibbonTabViewModel tabVm = null;
            foreach (var item in this.RibbonView.Items)
                {
                RadRibbonTab tab = item as RadRibbonTab;
                if (tab == null)
                    continue;
                tabVm = tab.DataContext as BMSNVM.RibbonTabViewModel;
                if (tabVm == null)
                    continue;

                // exclude invisible tab
                if (tabVm.Visibility == System.Windows.Visibility.Visible)
                    {
                    // exact match
                    if (tabVm.Name.Equals(tabNameToFind))
                        return tab;

                    // the first visible
                    if (ribbonTabToReturn == null)
                        ribbonTabToReturn = tab;
                    }
                }
            return ribbonTabToReturn;
            }

        /// <summary>
        /// Resolves the workflow to its tab collection, builds the ribbon from it and records the
        /// workflow as active. It then selects the saved tab for that workflow, or the first
        /// visible tab; when the ribbon is minimized, it only stores that tab in LastSelectedTab. A
        /// null workflow, or one without a tab collection, returns before any state changes.
        /// </summary>
        public void Populate (BMSNVM.WorkflowViewModel workflowVm)
            {
            if (workflowVm == null)
                return;

            BMSNVM.TabCollectionViewModel tabCollectionVm = null;
            // The tab collection comes back through the out parameter; a null result means the
            // workflow cannot be shown.
            WorkflowViewModelManager.Manager.GetViewModelsForWorkflow(
                workflowVm,
                out tabCollectionVm
                );

            if (tabCollectionVm == null)
                {
                string unableToActivateWorkflow = string.Format(Properties.Resources.FMT_UnableToActivateWorkflow, workflowVm.Name);
                BMSN.MessageCenter.Instance.ShowInfoMessage(unableToActivateWorkflow, unableToActivateWorkflow, false);
                return;
                }

            {
                // Read before the population call, because that call clears the minimized state;
                // the saved value decides below whether a tab is selected.
                bool bMinimized = this.RibbonView.IsMinimized; // TR#158709, to get past the DynamicMinimize issue keep track if it was originally in a minimize mode or not

                // the next call will change the state to not minimized even if it is minimized.
                BMSNV.RibbonManager.Manager.LoadingRibbon = true;
                try
                    {
                    PopulateRibbonComponents(tabCollectionVm, BMSNRV.RibbonBar.Instance.RibbonView, workflowVm);
                    }
                catch
                    {
                    }
                BMSNV.RibbonManager.Manager.LoadingRibbon = false;

                // The name goes into the persisted view state and the view model into the shared
                // workflow data, which ExportActiveRibbonXml reads as the active workflow.
                RibbonViewState.StateData.ActiveWorkFlowName = workflowVm.Name;
                RibbonViewApp.Instance.WorkflowData.ActiveWorkflow = workflowVm;

                ResetQATKeyTips();

                // The tab name saved for this workflow; it may be empty if none was recorded.
                string workflowTabName = RibbonViewState.StateData.GetWorkflowTabName(workflowVm.Name);

                if (!bMinimized)
                    {
                    BMSNVM.RibbonTabViewModel tabToActivateVM = null;
                    // A saved name is looked up through the view model; when it is empty or not
                    // found, the first visible tab is selected, and if no tab is visible nothing
                    // is selected.
                    if (!String.IsNullOrEmpty(workflowTabName))
                        {
                        tabToActivateVM = this.ViewModel.GetTabToActivateByName(workflowTabName);
                        }
                    if (tabToActivateVM != null)
                        {
                        this.ActivateTabByViewModel(tabToActivateVM);
                        }
                    else
                        {
                        var firstVisibleRadRibbonTab = GetFirstVisibleTab();
                        if (firstVisibleRadRibbonTab != null)
                            {
                            firstVisibleRadRibbonTab.IsSelected = true;
                            }
                        }
                    }
                else
                    {
                    // Fallback for a saved last active tab name that cannot be found in the view.
                    if (String.IsNullOrEmpty(workflowTabName))
                        {
                        // With the ribbon minimized no tab is selected. A saved name such as
                        // Annotate that is no longer present still yields the first visible tab
                        // through GetTabByName, and LastSelectedTab is null when no tab is
                        // visible.
                        LastSelectedTab = GetFirstVisibleTab();
                        }
                    else
                        {
                        LastSelectedTab = GetTabByName(workflowTabName);
                        }
                    }
                }
            }

        /// <summary>
        /// Static entry point that forwards to the instance held in s_ribbonUserControl.
        /// </summary>
        public static void PopulateRibbon (BMSNVM.WorkflowViewModel workflowVm)
            {
            if (s_ribbonUserControl == null)
                return;

            s_ribbonUserControl.Populate(workflowVm);
            }

        /// <summary>
        /// The header is the label when it has non-blank text, otherwise the tab name; a label of "
        /// " gives a header equal to tabname.
        /// </summary>
        internal static RadRibbonTab CreateNewTab (RadRibbonView ribbon, string tabname, string label)
            {
            RadRibbonTab retTab = new RadRibbonTab();
            if (String.IsNullOrWhiteSpace(label))
                retTab.Header = tabname;
            else
                retTab.Header = label;
            return retTab;
            }

        /// <summary>
        /// Dispatches on ItemType to one of five button builders; every other item type returns
        /// null, which CreateButtonGroupFromData reports as an error.
        /// </summary>
        static private object CreateButton (BMSNVM.IRibbonItemViewModel item, object parentSplitButtonControl, BMSNV.RibbonButtonSize overrideBtnSize)
            {
            switch (item.ItemType)
                {
                case BMSNV.RibbonItemType.Button:
                    return GetOrCreateButtonFromData(item, parentSplitButtonControl, overrideBtnSize);

                case BMSNV.RibbonItemType.ToggleButton:
                    return GetOrCreateToggleButtonFromData(item, parentSplitButtonControl, overrideBtnSize);

                case BMSNV.RibbonItemType.RadioButton:
                    return GetOrCreateRadioButtonFromData(item, parentSplitButtonControl, overrideBtnSize);

                case BMSNV.RibbonItemType.DropDownButton:
                    return GetOrCreateDropDownButtonFromData(item, parentSplitButtonControl, overrideBtnSize);

                case BMSNV.RibbonItemType.SplitButton:
                    return GetOrCreateSplitButtonFromData(item, parentSplitButtonControl, overrideBtnSize);
                }
            return null;
            }

        /// <summary>
        /// Only application-generated galleries are created, through RibbonManager, which also
        /// hears their open and close changes; any other view model returns null.
        /// </summary>
        private static RadRibbonGallery CreateGalleryFromData (BMSNVM.IRibbonItemViewModel itemVm)
            {
            if (itemVm.IsApplicationGenerated)
                {
                var newGallery = BMSNV.RibbonManager.Manager.CreateApplicationProvidedGallery(itemVm);
                if (newGallery != null)
                    newGallery.IsOpenChanged += BMSNV.RibbonManager.Manager.RibbonGalleryIsOpenChanged;

                return newGallery;
                }

            return null;
            }

        /// <summary>
        /// Returns null for a null view model, and for a container whose items
        /// RibbonViewModelHelper does not allow. Application-generated groups are built entirely by
        /// RibbonManager. A view model that is not an ISupportsRibbonItems yields an empty group.
        /// </summary>
        static RadButtonGroup CreateButtonGroupFromData (BMSNVM.IRibbonItemViewModel itemVm, object parentSplitButtonControl, BMSNV.RibbonButtonSize overrideBtnSize)
            {
            if (null == itemVm)
                return null;

            if (itemVm.IsApplicationGenerated)
                {
                return BMSNV.RibbonManager.Manager.CreateApplicationProvidedButtonGroup(itemVm);
                }

            if (itemVm is BMSNVM.ISupportsRibbonItems && !BMSNVM.RibbonViewModelHelper.ContainsAllowableItems(itemVm as BMSNVM.ISupportsRibbonItems))
                return null;

            RadButtonGroup retGroup = new RadButtonGroup();
            if (null == retGroup)
                return null;

            BMSNVM.ISupportsRibbonItems ribbonItems = itemVm as BMSNVM.ISupportsRibbonItems;
            if (null != ribbonItems)
                {
                foreach (var item in ribbonItems.Items)
                    {
                    // Each child goes through CreateButton with the same parent and size override.
                    // A child that yields null is reported in the message center and skipped, so
                    // the group can hold fewer items than the view model.
                    var control = CreateButton(item, parentSplitButtonControl, overrideBtnSize);
                    if (control != null)
                        retGroup.Items.Add(control);
                    else
                        {
                        string error = string.Format(Properties.Resources.FMT_UnableToCreateRibbonControl, item.ItemType.ToString(), item.Name);
                        BMSN.MessageCenter.Instance.ShowErrorMessage(error, error, false);
                        }
                    }
                }
            return retGroup;
            }

        /// <summary>
        /// pass a reference to the itemVm as the parentSlitButtonControl.  Since can't set these all up in a control template just pass the pointer back up the creation process into the object.
        /// </summary>
        static RadRibbonSplitButton GetOrCreateSplitButtonFromData (BMSNVM.IRibbonItemViewModel itemVm, object parentSplitButtonControl, BMSNV.RibbonButtonSize overrideBtnSize)
            {
            // The size override and the ParentControl link are applied before the
            // application-generated branch, so they also reach split buttons built by
            // RibbonManager.
            ApplyButtonSizeOverride(itemVm, overrideBtnSize);

            // Problem with Telerik where they don't provide a public way to get back to the RadRibbonSplitButton from the drop down context menu.
            ISupportsParentControl parentControl = itemVm as ISupportsParentControl;
            if (null != parentControl)
                parentControl.ParentControl = parentSplitButtonControl;


            if (itemVm.IsApplicationGenerated)
                {
                RadRibbonSplitButton newSplitButton = BMSNV.RibbonManager.Manager.CreateApplicationProvidedSplitButton(itemVm);
                if (newSplitButton != null)
                    {
                    newSplitButton.DropDownOpened += BMSNV.RibbonManager.Manager.RibbonDropDownOpened;
                    newSplitButton.DropDownClosed += BMSNV.RibbonManager.Manager.RibbonDropDownClosed;
                    }

                return newSplitButton;
                }

            // A blank label is reported as an error and no button is created.
            if (string.IsNullOrWhiteSpace(itemVm.Label))
                {
                string error = string.Format(Properties.Resources.FMT_UnableToCreateSplitButton, itemVm.Name);
                BMSN.MessageCenter.Instance.ShowErrorMessage(error, error, false);
                return null;
                }

            RadRibbonSplitButton retSplitButton = new RadRibbonSplitButton();
            if (null == retSplitButton)
                return null;

            // DataContext and properties are set before the view model type and drop-down
            // container are checked, so a button that fails those checks is built and then
            // discarded with a null result.
            retSplitButton.DataContext = itemVm;
            BMSNV.RibbonComponentHelper.SetRadRibbonSplitButtonPropertiesFromVM(retSplitButton, itemVm);

            BMSNVM.RibbonSplitButtonViewModel splitButtonVM = itemVm as BMSNVM.RibbonSplitButtonViewModel;
            if (null == splitButtonVM)
                return null;

            BMSNVM.IDropDownContainer dropDownContainer = splitButtonVM.DropDownContainer;
            if (null == dropDownContainer)
                return null;
            // When UpdateCommandToSelected is true, the split button itself is passed to the
            // drop-down builders; otherwise they get null.
            object relayCommand = splitButtonVM.UpdateCommandToSelected ? retSplitButton : null;
            switch (dropDownContainer.ContainerType)
                {
                // RadContextMenu
                case BMSNV.RibbonDropDownContainerType.RadMenu:
                    {
                    BMSNVM.RibbonMenuItemCollectionViewModel menuItemCollectionVm = dropDownContainer as BMSNVM.RibbonMenuItemCollectionViewModel;
                    retSplitButton.DropDownContent = BMSNV.RibbonComponentHelper.CreateRadContextMenuFromCollection(menuItemCollectionVm, relayCommand, false);
                    break;
                    }

                // RadButtonGroup
                case BMSNV.RibbonDropDownContainerType.ButtonGroup:
                    {
                    BMSNVM.RibbonDropDownPanelViewModel panelVm = dropDownContainer as BMSNVM.RibbonDropDownPanelViewModel;
                    retSplitButton.DropDownContent = PopulateButtonDropDownPanelFromData(panelVm, relayCommand);

                    // With a panel drop-down, the button's own command and look come from the
                    // first visible command item: its command runs through ProcessRibbonCommand,
                    // and its images, label and description are copied onto the button. No such
                    // item, or one without a relay command, returns null.
                    BMSNVM.IRibbonItemViewModel firstVisible = BMSNVM.RibbonItemViewModel.GetFirstVisibleCommandItemFromItemList(panelVm.Items);
                    if (firstVisible == null)
                        return null;

                    var firstVisibleButton = firstVisible as BMSNV.ISupportsMstnRelayCommand;
                    if (firstVisibleButton == null)
                        return null;

                    retSplitButton.Command = BMSNV.RibbonManager.Manager.ProcessRibbonCommand;
                    retSplitButton.CommandParameter = firstVisible;
                    retSplitButton.SmallImage = firstVisibleButton.Command.SmallImage;
                    retSplitButton.LargeImage = firstVisibleButton.Command.LargeImage;
                    retSplitButton.Text = firstVisible.Label;
                    ScreenTip.SetTitle(retSplitButton, firstVisible.Label);
                    ISupportsDescription descriptionItem = firstVisible as ISupportsDescription;
                    if (descriptionItem != null)
                        {
                        ScreenTip.SetDescription(retSplitButton, descriptionItem.Description);
                        }
                    else
                        {
                        ScreenTip.SetDescription(retSplitButton, "");  //Workaround for the TR#285192 - KeyTipService adds RadToolTip even if it doesn't exist
                        }
                    }
                    break;
                }

            // Reached for the RadMenu and ButtonGroup container types and for any other container
            // type; other types leave DropDownContent unset.
            retSplitButton.DropDownOpened += BMSNV.RibbonManager.Manager.RibbonDropDownOpened;
            retSplitButton.DropDownClosed += BMSNV.RibbonManager.Manager.RibbonDropDownClosed;
            retSplitButton.PreviewMouseDown += new MouseButtonEventHandler(previewMouseDown_PreventDoubleClick);

            // Auto sizing is turned off when ImageHelper uses the medium size for the mode.
            retSplitButton.IsAutoSize = !BMSNV.ImageHelper.UseMediumSizeForMode;

            return retSplitButton;
            }

        /// <summary>
        /// Applies the panel properties from the view model and adds each child built by
        /// CreateRibbonItemFromData. The parent split button is always null here, and children that
        /// are null or not a UIElement are skipped without any message, unlike in button groups.
        /// </summary>
        static RadOrderedWrapPanel PopulateOrderedWrapPanelFromData (BMSNVM.RibbonGroupPanelViewModel itemVm, BMSNV.RibbonButtonSize overrideBtnSize)
            {
            RadOrderedWrapPanel retPanel = new RadOrderedWrapPanel();
            if (null == retPanel)
                return null;

            BMSNV.RibbonComponentHelper.SetPanelPropertiesFromVM(retPanel, itemVm);

            foreach (var item in itemVm.Items)
                {
                UIElement control = CreateRibbonItemFromData(item, null, overrideBtnSize) as UIElement;
                if (control != null)
                    retPanel.Children.Add(control);
                }
            return retPanel;
            }
        }
    }
