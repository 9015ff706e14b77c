/*
 * Hosts the dialog for customizing the ribbon and the quick access toolbar, plus a template
 * selector that picks the editing template for a ribbon component. RibbonOptionsWindow keeps a
 * single instance in s_window: OpenWindow creates it on first use, selects a category page, shows
 * it, and then optionally selects a named ribbon item on that page. The constructor builds one
 * page per allowed feature, and all pages share one view model that is also the window's
 * DataContext. OnClosed releases the interop helper and clears s_window, so the next OpenWindow
 * builds a fresh window and view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Bentley.DgnPlatformNET;
using Bentley.MstnPlatformNET.WPF;
using Bentley.PowerPlatform;
using Bentley.UI.Attributes;



namespace Bentley.RibbonView.RibbonCustomize
    {
    #region ItemEditTemplateSelector

    /// <summary>
    /// Tab components get EditTabTemplate and every other RibbonComponentSpec gets
    /// EditItemTemplate; items of any other type get null.
    /// </summary>
    public class ItemEditTemplateSelector : DataTemplateSelector
        {
        public DataTemplate EditItemTemplate { get; set; }
        public DataTemplate EditTabTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
            {
            RibbonComponentSpec ribbonSpec = item as RibbonComponentSpec;
            if (ribbonSpec == null)
                {
                return null;
                }

            if (ribbonSpec.RibbonComponentType == RibbonComponentType.Tab)
                {
                return this.EditTabTemplate;
                }

            return this.EditItemTemplate;
            }
        }

    #endregion



    /// <summary>
    /// Interaction logic for RibbonOptionsWindow.xaml
    /// </summary>
    [DialogInformation (OpenKeyin="RIBBON CUSTOMIZE OPEN", CloseKeyin = "RIBBON CUSTOMIZE CLOSE", EnglishTitle = "Ribbon Customize", FeatureTrackingId = "b7e798e2-c579-11e3-9fd4-6894231a2840", SourceFile = "$Source: mstn/clrapps/RibbonView/RibbonCustomize/Views/RibbonOptionsWindow.xaml.cs $")]
    public partial class RibbonOptionsWindow : Window
        {
        /// <summary>
        /// Reference to the static instance of this dialog
        /// </summary>
        private static RibbonOptionsWindow s_window = null;

        WPFInteropHelper                        m_wndHelper;                    // WPF/WinForms interop helper
        OptionsWindowViewModel                  m_viewModel;                    // This window's view model


        /// <summary>
        /// Looks the resource up through the most recently constructed window, so it returns null
        /// only before any window has been built; FindResource throws rather than returning null
        /// when the key is not found.
        /// </summary>
        public static DataTemplate GetDataTemplate(string dataTemplateName)
            {
            if (s_RibbonOptionsWindow != null)
                {
                return (DataTemplate)s_RibbonOptionsWindow.FindResource(dataTemplateName);
                }
            else
                {
                return null;
                }
            }

        /// <summary>
        /// Set in the constructor and not cleared in OnClosed, so unlike s_window it keeps
        /// referring to the last window constructed after that window closes.
        /// </summary>
        private static RibbonOptionsWindow s_RibbonOptionsWindow = null;
        /// <summary>
        /// Constructor for the WPF options window
        /// </summary>
        public RibbonOptionsWindow ()
            {
            InitializeComponent();
            // Assigned before the pages below are created, so GetDataTemplate already resolves
            // this window's resources while their constructors run.
            s_RibbonOptionsWindow = this;

            // Title of the window and name of config file loaded
            if (RibbonViewApp.Instance.RibbonCustomizationsFile != null)
                {
                this.Title = string.Format ("{0} - {1}", RibbonView.Properties.Resources.RibbonCustomizeDialog_Label, System.IO.Path.GetFileName (RibbonViewApp.Instance.RibbonCustomizationsFile.GetFileName ()));
                }
            else
                {
                this.Title = string.Format ("{0} - {1}", RibbonView.Properties.Resources.RibbonCustomizeDialog_Label, RibbonView.Properties.Resources.RibbonCustomizationsFile_NotFound);
                }

            m_viewModel = new OptionsWindowViewModel();
            // Each page is added only if its feature aspect is allowed; if neither is, Items stays
            // empty and every SelectCategory call leaves SelectedItem null.
            if (FeatureAspects.IsAllowed (AspectID.RibbonCustomization))
                {
                // Both page controls receive the same view model, so changes made on either page
                // share one IsDirty state and one ApplyChanges call.
                m_viewModel.Items.Add (new CustomizeItem ()
                    {
                    Category = OptionsCategory.RibbonCustomization,
                    Title = RibbonView.Properties.Resources.RibbonOptions_CustomizeRibbon,
                    Content = new RibbonCustomize.RibbonCustomizeControl (m_viewModel)
                    });
                }

            if (FeatureAspects.IsAllowed (AspectID.QAT))
                {
                m_viewModel.Items.Add (new CustomizeItem ()
                    {
                    Category = OptionsCategory.QAT,
                    Title = RibbonView.Properties.Resources.RibbonOptions_CustomizeQAT,
                    Content = new QATCustomizeControl (m_viewModel)
                    });
                }
            

            this.DataContext = m_viewModel;

            // The helper gets the help topic and is attached to the host application under the
            // name "RibbonOptions"; Escape is then not forwarded through it.
            m_wndHelper = new WPFInteropHelper (this);
            m_wndHelper.SetHelpInfo (ConfigurationManager.GetVariable ("_USTN_HELPNAMESPACE"), "CustomizeRibbon");
            m_wndHelper.Attach (RibbonViewApp.Instance, true, "RibbonOptions");
            m_wndHelper.ForwardEscapeKey = false;
            }

        /// <summary>
        /// Runs for both Cancel and CloseWindow, since both call Close; clearing s_window here is
        /// what lets OpenWindow detect that no window is open.
        /// </summary>
        protected override void OnClosed (EventArgs e)
            {
            base.OnClosed (e);
            m_wndHelper.Detach ();
            m_wndHelper.Dispose ();
            s_window = null;
            }

        /// <summary>
        /// The category is selected before Show, so a newly created window first appears on the
        /// requested page. When a window is already open it is reused and only the selection
        /// changes; for example, OpenWindow(QAT) on an open window just switches pages without
        /// calling Show again.
        /// </summary>
        public static void OpenWindow (OptionsCategory category, string ribbonItemNameToNavigateTo = null)
            {
            bool windowOpen = true;
            if (s_window == null)
                {
                windowOpen = false;
                s_window = new RibbonOptionsWindow ();
                }

            if (ribbonItemNameToNavigateTo == null)
                {
                s_window.SelectCategory (category);
                }
            else
                {
                // This overload also passes the item name to the page as its item to expand.
                s_window.SelectCategory (category, ribbonItemNameToNavigateTo);
                }

            if (!windowOpen)
                {
                s_window.Show ();
                }

            // The item is selected only after Show, and only after the page has already been given
            // the same name as its expand hint.
            if (ribbonItemNameToNavigateTo != null)
                {
                s_window.SelectRibbonItem (ribbonItemNameToNavigateTo);
                }
            }

        /// <summary>
        /// Does nothing when no window is open.
        /// </summary>
        public static void CloseWindow()
            {
            if (s_window != null)
                {
                s_window.Close();
                }
            }

        private void OnCancelClick (object sender, RoutedEventArgs e)
            {
            this.Close ();
            }

        /// <summary>
        /// Applies changes without closing, so the user can apply several times; Cancel closes
        /// without calling ApplyChanges.
        /// </summary>
        private void OnApplyClick (object sender, RoutedEventArgs e)
            {
            m_viewModel.ApplyChanges();
            }

        public void SelectCategory (OptionsCategory category)
            {
            // Find returns null when the category has no page, which clears the selection.
            m_viewModel.SelectedItem = m_viewModel.Items.Find (x => x.Category == category);
            }

        /// <summary>
        /// Clears the selection if the category is missing; throws if its page does not implement
        /// IOptionsDialog, because the cast result is used without a null check.
        /// </summary>
        internal void SelectCategory (OptionsCategory category, string ribbonItemNameToExpand)
            {
            m_viewModel.SelectedItem = m_viewModel.Items.Find (x => x.Category == category);
            if (m_viewModel.SelectedItem == null)
                return;
            IOptionsDialog optionsDialog = m_viewModel.SelectedItem.Content as IOptionsDialog;
            optionsDialog.NameOfRibbonItemToExpand = ribbonItemNameToExpand;
            }

        /// <summary>
        /// The button's Tag holds the current icon name. A DgnLib icon name from the editor takes
        /// precedence over a named icon. The view model is marked dirty only when the chosen name
        /// differs; for example, Tag "A" and a result of "A" changes nothing, while a result of "B"
        /// stores "B" in Tag and sets IsDirty.
        /// </summary>
        private void OnIconSelectorButtonClicked (object sender, RoutedEventArgs e)
            {
            Button currBtn = sender as Button;
            if (null != currBtn)
                {
                string iconMoniker = currBtn.Tag as string;
                string newIconNameFromEditor = null;
                TemplateExtensionManager.ApplicationState.IconSelectorComboIndex = 2;
                // A Windows Forms dialog shown modally; the using block disposes it once its
                // result and properties have been read.
                using (IconSpecificationEditorDialog iconSelectorDlg = new IconSpecificationEditorDialog ())
                    {
                    var result = iconSelectorDlg.ShowDialog ();
                    if (result == System.Windows.Forms.DialogResult.OK)
                        {
                        // we get what we want from IconSpecificationEditorDialog using properties
                        if (!String.IsNullOrEmpty (iconSelectorDlg.DgnLibIconName))
                            {
                            newIconNameFromEditor = iconSelectorDlg.DgnLibIconName;
                            }
                        else if (null != iconSelectorDlg.NamedIcon)
                            {
                            newIconNameFromEditor = iconSelectorDlg.NamedIcon.Name;
                            }
                        if (null != newIconNameFromEditor && !newIconNameFromEditor.Equals (iconMoniker))
                            {
                            currBtn.Tag = newIconNameFromEditor;
                            m_viewModel.IsDirty = true;
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Select a ribbon item in the UI.
        /// </summary>
        /// <param name="ribbonItemName">The name of the ribbon item to select</param>
        private void SelectRibbonItem (string ribbonItemName)
            {
            // Assumes the selected page implements IOptionsDialog; does nothing if no page is
            // selected.
            if (m_viewModel.SelectedItem == null)
                return;
            IOptionsDialog optionsDialog = m_viewModel.SelectedItem.Content as IOptionsDialog;
            optionsDialog.SelectRibbonItem (ribbonItemName);
            // Blocks the calling thread for 200 ms after the page selects the item.
            System.Threading.Thread.Sleep (200);
            }
        }
    }
