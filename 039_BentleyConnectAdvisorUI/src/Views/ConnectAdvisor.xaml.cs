using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.UI;
using Bentley.Connect.Advisor.UI.Controls;
using Bentley.Connect.SmartAdvisor.UI;
using Common.Logging;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.FeatureTracking;

namespace Bentley.Connect.Advisor.UI.Views
{
    public partial class ConnectAdvisor
    {
        /// <summary>
        ///     Disabling navigation sounds constant
        /// </summary>
        private const int FEATURE_DISABLE_NAVIGATION_SOUNDS = 21;

        /// <summary>
        ///     Enable on process constant
        /// </summary>
        private const int SET_FEATURE_ON_PROCESS = 0x00000002;

#pragma warning disable SA1300
        /// <summary>
        /// DLL Import method
        /// </summary>
        [DllImport("urlmon.dll")]
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.Error)]
        static extern int CoInternetSetFeatureEnabled(int FeatureEntry,
            [MarshalAs(UnmanagedType.U4)] int dwFlags,
            bool fEnable);

        /// <summary>
        /// Moves and resizes a window
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool MoveWindow(IntPtr hwnd, int X, int Y, int nWidth, int nHeight, bool bRepaint);
#pragma warning restore SA1300

        public bool IsExpanderCalled = false;

        /// <summary>
        ///     Logger instance
        /// </summary>
        private static ILog Logger = LogManager.GetLogger(typeof(ConnectAdvisor));

        /// <summary>
        ///     Occurs when a status bar message is raised.
        /// </summary>
        public static event EventHandler<string> StatusBarMessage;

        /// <summary>
        ///     Gets or sets the ViewModel current property.
        /// </summary>
        public ViewModels.ConnectAdvisorViewModel ViewModel { get; set; }

        /// <summary>Initializes a new instance of the <see cref="ConnectAdvisor"/> class.</summary>
        public ConnectAdvisor()
        {
            // Navigation sounds are switched off process-wide before the web browser controls
            // inside the XAML are created.
            CoInternetSetFeatureEnabled(FEATURE_DISABLE_NAVIGATION_SOUNDS, SET_FEATURE_ON_PROCESS, true);
            InitializeComponent();
            // Handlers are unhooked when the dispatcher shuts down, because the static
            // OnThemeChanged event would otherwise keep this view reachable.
            this.Dispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;
        }

        /// <summary>Handles the ShutdownStarted event of the Dispatcher control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void Dispatcher_ShutdownStarted(object sender, EventArgs e)
        {
            // This assumes Initialize has already set the DataContext to the view model.
            var vm = (ViewModels.ConnectAdvisorViewModel) DataContext;
            vm.StatusBarMessage -= ConnectAdvisorViewModel_StatusBarMessage;

            ViewModels.UserSettingsViewModel.OnThemeChanged -= userSettings_OnThemeChanged;
            vm.UnsubscribeEvents();
        }

        /// <summary>Initializes the specified grid.</summary>
        /// <param name="search">The search item.</param>
        public void Initialize(string search = null, string guids = null)
        {
            // Initialize must be called before the view is used, because the handlers below cast
            // DataContext to this view model.
            ViewModel = new ViewModels.ConnectAdvisorViewModel(search);
            ViewModel.guids = guids;
            ViewModel.StatusBarMessage += ConnectAdvisorViewModel_StatusBarMessage;
            DataContext = ViewModel;
        }

        /// <summary>Handles the StatusBarMessage event of the ConnectAdvisorViewModel control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="string" /> value of the content to display in the status bar, if any.</param>
        private void ConnectAdvisorViewModel_StatusBarMessage(object sender, string message)
        {
            // The view-model message is forwarded through a static event, so subscribers get null
            // as the sender.
            StatusBarMessage?.Invoke(null, message);
        }

        /// <summary>Event handler for ConnectAdvisor window size change action.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">SizeChangedEventArgs instance containing event data.</param>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // A size change caused by the expander is consumed once here. The flag is reset so
            // that the next change, such as a user resize, is handled normally.
            if (IsExpanderCalled) {
                IsExpanderCalled = false;
                return;
            }
            double relmsHeight;
            // Only a real width change recomputes the minimum, because a narrower panel can wrap
            // the tab headers and need more room. PreviousSize.Width is 0 on the first layout
            // pass, so that pass and height-only changes reuse the stored minimum instead.
            if (e.NewSize.Width != e.PreviousSize.Width && e.PreviousSize.Width > 0) {
                relmsHeight = CalculateMinimumSize();
            } else {
                relmsHeight = Globals.CASessionInformation.ExpandScreenMinHeight;
            }
            UIController.ConnectAdvisorMainWindow.window_main.MinHeight = relmsHeight;
            // Heights are compared after Math.Ceiling so sub-pixel differences do not flip the
            // arrow. A stored minimum of 0 means it has not been calculated yet, so the panel
            // shows the expand arrow in that case.
            if (Math.Ceiling(UIController.ConnectAdvisorMainWindow.ActualHeight) > Math.Ceiling(relmsHeight) && relmsHeight != 0.0)
            {
                Expand_button.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameArrowUp), UriKind.RelativeOrAbsolute));
                Expand_button.ToolTip = SmartAdvisor.UI.Properties.Resources.Collapse_ToolTip;
            }
            else
            {
                Expand_button.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameArrowDown), UriKind.RelativeOrAbsolute));
                Expand_button.ToolTip = SmartAdvisor.UI.Properties.Resources.Expand_ToolTip;
            }
        }
        /// <summary>
        /// ConnectAdvisor OnLoaded event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void ConnectAdvisor_OnLoaded(object sender, RoutedEventArgs e) {
            double relmsHeight = CalculateMinimumSize();
            if (Math.Ceiling(UIController.ConnectAdvisorMainWindow.ActualHeight) > Math.Ceiling(relmsHeight))
            {
                Expand_button.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameArrowUp), UriKind.RelativeOrAbsolute));
                Expand_button.ToolTip = SmartAdvisor.UI.Properties.Resources.Collapse_ToolTip;
            }
            else
            {
                Expand_button.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameArrowDown), UriKind.RelativeOrAbsolute));
                Expand_button.ToolTip = SmartAdvisor.UI.Properties.Resources.Expand_ToolTip;
            }
            // An ExpandScreenHeight of 0 means the panel has not been placed in this session. Only
            // on that first load is it docked and its expanded height recorded.
            if (Globals.CASessionInformation.ExpandScreenHeight == 0.0)
            {
                // EnsureHandle creates the native window if it does not exist yet, so that
                // MoveWindow has a valid handle.
                var hwnd = new WindowInteropHelper(UIController.ConnectAdvisorMainWindow).EnsureHandle();
                foreach (var scrn in System.Windows.Forms.Screen.AllScreens)
                {
                    // The panel is placed only on the screen that holds the host application's
                    // window.
                    if (System.Object.Equals(scrn, Screen.FromHandle(UIController.s_parentWindowHandle)))
                    {
                        // The panel is docked to the right quarter of that screen's working area,
                        // at the collapsed height. For example, with X = 0 and a width of 1920, it
                        // goes to x = 1440 with a width of 480.
                        MoveWindow(hwnd, Convert.ToInt32((scrn.WorkingArea.X + (scrn.WorkingArea.Width * 0.75))), scrn.WorkingArea.Y, Convert.ToInt32(scrn.WorkingArea.Width * .25), Convert.ToInt32(relmsHeight), true);
                    }
                }
                // The full working-area height becomes the expand target.
                Globals.CASessionInformation.ExpandScreenHeight = CalculateMaximumSize();
            }
        }

        /// <summary>Event handler for "About" button click action.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">RoutedEventArgs instance containing event data.</param>
        private void button_AboutSA_Click(object sender, RoutedEventArgs e)
        {
            FeatureTrackingAPIWrapper.StartFeature(SmartAdvisor.UI.Properties.Constants.AboutButtonClicked, string.Empty, FeatureTrackingAPIWrapper.AboutButtonClicked);
            AboutBoxSA objAbout = new AboutBoxSA();
            objAbout.Owner = Window.GetWindow(this);
            objAbout.ShowDialog();
        }

        /// <summary>
        /// on Feedback click event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void button_Feedback_Click(object sender, RoutedEventArgs e)
        {
            FeedbackForm objFeedback = new FeedbackForm();
            objFeedback.Owner = Window.GetWindow(this);
            objFeedback.ShowDialog();
        }

        /// <summary>Event handler for "Help" button click action.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">RoutedEventArgs instance containing event data.</param>
        private void button_HelpSA_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FeatureTrackingAPIWrapper.MarkFeature(SmartAdvisor.UI.Properties.Constants.HelpIconClicked,
                SmartAdvisor.UI.Properties.Constants.HelpIconClicked, FeatureTrackingAPIWrapper.HelpIconClicked);

                Utilities.ShowCAHelp();
            }
            catch (Exception ex)
            {
                Logger.Error("CA Help failed with exception.", ex);
            }
        }

        /// <summary>Event handler for "Settings" button click action.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">RoutedEventArgs instance containing event data.</param>
        private void button_UserSettings_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                UserSettings objUserSetting = new UserSettings();
                objUserSetting.Owner = Window.GetWindow(this);
                // The handler is removed before it is added, so that opening the settings dialog
                // many times leaves only one subscription.
                ViewModels.UserSettingsViewModel.OnThemeChanged -= userSettings_OnThemeChanged;
                ViewModels.UserSettingsViewModel.OnThemeChanged += userSettings_OnThemeChanged;
                // ShowDialog blocks, so the click is tracked only after the dialog closes, unless
                // opening it throws.
                objUserSetting.ShowDialog();
                FeatureTrackingAPIWrapper.MarkFeature(SmartAdvisor.UI.Properties.Constants.SettingsButtonClicked,
                    SmartAdvisor.UI.Properties.Constants.SettingsButtonClicked, FeatureTrackingAPIWrapper.SettingsButtonClicked);
            }
            catch (Exception ex)
            {
                Logger.Error("CA Settings failed with exception.", ex);
            }
        }

        /// <summary>Event handler for "User Settings changed" action.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">EventArgs instance containing event data.</param>
        private void userSettings_OnThemeChanged(object sender, string featureName)
        {
            try
            {
                var viewModel = (ViewModels.ConnectAdvisorViewModel)DataContext;

                // The Contextual tab is shown only when the feature is enabled and the user's
                // channel setting allows it.
                var visibility = Globals.CASessionInformation.IsEnabledContextual && Globals.CASessionInformation.SessionComData.ShowContextualChannel;

                viewModel.ContextualVisibility = visibility ? Visibility.Visible : Visibility.Collapsed;
                viewModel.UpdateGeneralFeaturesVisibility();

                // If the Contextual tab is open while it is being hidden, the view falls back to
                // the Recent feature on the first tab.
                if (viewModel.SelectedTabItem.Name == SmartAdvisor.UI.Properties.Constants.ContextualTab &&
                    !visibility)
                {
                    viewModel.GeneralSelectedFeature = viewModel.GeneralFeatures.FirstOrDefault(f => f.Tag.Equals(SmartAdvisor.UI.Properties.Constants.Feature_Recent));
                    viewModel.SelectedTabIndex = 0;
                }
                else if (viewModel.SelectedTabItem.Name == SmartAdvisor.UI.Properties.Constants.General)
                {
                    // A General-tab feature whose channel was just disabled is likewise replaced
                    // by Recent.
                    if ((viewModel.GeneralSelectedFeature == viewModel.GeneralFeatures.FirstOrDefault(f => f.Tag.Equals(SmartAdvisor.UI.Properties.Constants.Feature_QuickStarts)) &&
                               (!Globals.CASessionInformation.IsEnabledQuickStarts || !Globals.CASessionInformation.SessionComData.ShowQuickStartsChannel))
                       || (viewModel.GeneralSelectedFeature == viewModel.GeneralFeatures.FirstOrDefault(f => f.Tag.Equals(SmartAdvisor.UI.Properties.Constants.Feature_Events)) &&
                               (!Globals.CASessionInformation.IsEnabledEvents || !Globals.CASessionInformation.SessionComData.ShowEventsChannel))
                       || (viewModel.GeneralSelectedFeature == viewModel.GeneralFeatures.FirstOrDefault(f => f.Tag.Equals(SmartAdvisor.UI.Properties.Constants.Feature_NewsAndAnnouncements)) &&
                               (!Globals.CASessionInformation.IsEnabledNews || !Globals.CASessionInformation.SessionComData.ShowNewsChannel)))
                    {
                        viewModel.GeneralSelectedFeature = viewModel.GeneralFeatures.FirstOrDefault(f => f.Tag.Equals(SmartAdvisor.UI.Properties.Constants.Feature_Recent));
                        viewModel.SelectedTabIndex = 0;
                    }
                }
                // This requires GeneralSelectedFeature to be non-null. A null value throws here,
                // and the exception is logged by the catch below.
                viewModel.UpdateCurrentUI(viewModel.GeneralSelectedFeature.FeatureName);
                viewModel.RefreshCA(true);
            }
            catch (Exception ex)
            {
                Logger.Error("objusersettings_OnThemeChanged()", ex);
            }
        }

        /// <summary>
        /// ConnectAdvisor OnUnLoaded event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void ConnectAdvisor_OnUnloaded(object sender, RoutedEventArgs e)
        {
            // runs when connect advisor is closed.
        }

        /// <summary>
        /// Calculates the minimum size
        /// </summary>
        /// <returns>min Height</returns>
        public double CalculateMinimumSize()
        {
            // The minimum is the window height without the tab content, plus the collapse strip.
            // For example, a window of 800, a tab control of 700 and a strip of 30 give 800 + (30
            // - 700) = 130.
            var height = UIController.ConnectAdvisorMainWindow.ActualHeight + (Grid_CollapseButton.ActualHeight - ConnectAdvisorTabControl.ActualHeight);
            var tabCollecttiveWidth = General.ActualWidth + LearnPersonal.ActualWidth + Contextual.ActualWidth + Favorites.ActualWidth;

            // When the combined tab header widths reach the tab control width, the headers may
            // wrap onto another row. One more strip height is added for it, so the 130 above
            // becomes 160.
            if (tabCollecttiveWidth >= ConnectAdvisorTabControl.ActualWidth)
            {
                height = height + Grid_CollapseButton.ActualHeight;
            }
            // This method stores its result in the shared session value as well as returning it.
            // Callers that only read ExpandScreenMinHeight depend on this side effect.
            Globals.CASessionInformation.ExpandScreenMinHeight = height;
            
            return height;
        }

        /// <summary>
        /// Calculates Maximum Height of connectAdvisor
        /// </summary>
        /// <returns>max Height</returns>
        public double CalculateMaximumSize()
        {
            //Get the actual pixel size and scaling
            var source = PresentationSource.FromVisual(this);
            // TransformToDevice holds the DPI scale. PresentationSource is null until the control
            // is connected to a window, so this is only called after load.
            var matrix = source.CompositionTarget.TransformToDevice;
            //Now get the monitor the User has CAD session on and find that measurement.
            var mon = System.Windows.Forms.Screen.FromHandle((new System.Windows.Interop.WindowInteropHelper(Window.GetWindow(this))).Handle);
            double pixelscale = matrix.M22;
            // This converts the monitor's device-pixel working area to WPF units. For example,
            // 1040 pixels at a 1.25 scale (M22) gives 832.
            return (mon.WorkingArea.Height / pixelscale);
        }

        /// <summary>Event handler for Expand button control Click action.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">RoutedEventArgs instance containing event data.</param>
        private void Button_Expander_Click(object sender, RoutedEventArgs e)
        {
            // Set before the animation starts so that the size changes it causes skip the
            // min-height recalculation in Window_SizeChanged. The flag is cleared by the first
            // size change that follows.
            IsExpanderCalled = true;
            var relmsHeight = Globals.CASessionInformation.ExpandScreenMinHeight;
            // MinHeight is lowered before animating, so the collapse is not clamped by an older
            // and larger minimum.
            UIController.ConnectAdvisorMainWindow.window_main.MinHeight = relmsHeight; //As we are resizing window not window_main
            // If the stored expanded height equals the minimum, expanding would not change the
            // size. In that case the target is reset to the full monitor height.
            if (Math.Ceiling(relmsHeight) == Math.Ceiling(Globals.CASessionInformation.ExpandScreenHeight))
            {
                Globals.CASessionInformation.ExpandScreenHeight = CalculateMaximumSize();
            }
            var animation = new DoubleAnimation();
            // The animation starts from this control's height but is applied to the main window's
            // Height.
            animation.From = this.ActualHeight;

            // When the window is taller than the minimum, this click collapses it. Otherwise it
            // expands it.
            if (Math.Ceiling(UIController.ConnectAdvisorMainWindow.ActualHeight) > Math.Ceiling(relmsHeight))
            {
                FeatureTrackingAPIWrapper.MarkFeature(SmartAdvisor.UI.Properties.Constants.CAExpand, false.ToString(), FeatureTrackingAPIWrapper.ExpandClicked);
                animation.To = relmsHeight;
                // The current height is remembered before collapsing, so that the next expand
                // returns to the height the user had.
                Globals.CASessionInformation.ExpandScreenHeight = UIController.ConnectAdvisorMainWindow.ActualHeight;
                Globals.CASessionInformation.ExpandScreenHeight = UIController.ConnectAdvisorMainWindow.ActualHeight;
                Expand_button.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameArrowDown), UriKind.RelativeOrAbsolute));
            }
            else
            {
                FeatureTrackingAPIWrapper.MarkFeature(SmartAdvisor.UI.Properties.Constants.CAExpand, true.ToString(), FeatureTrackingAPIWrapper.ExpandClicked);
                animation.To = Globals.CASessionInformation.ExpandScreenHeight;
                Expand_button.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameArrowUp), UriKind.RelativeOrAbsolute));
            }
            animation.Duration = TimeSpan.FromSeconds(0.2);
            // Height is animated on the hosting window. The animation holds the final value on the
            // Height property afterwards.
            UIController.ConnectAdvisorMainWindow.BeginAnimation(Window.HeightProperty, animation);
        }

        /// <summary>
        /// on Filter button drop down opening event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void button_Filter_DropDownOpening(object sender, RoutedEventArgs e)
        {
            // Category filter items are refreshed each time the drop-down opens, so that it shows
            // the current list.
            var viewModel = this.DataContext as ViewModels.ConnectAdvisorViewModel;
            viewModel?.RaiseCategoryFilterItemsChanged();
        }

        /// <summary>Event handler for "Relevance Manager" button click action.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">RoutedEventArgs instance containing event data.</param>
        private void button_RelevanceManager_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FeatureTrackingAPIWrapper.StartFeature(SmartAdvisor.UI.Properties.Constants.RelevanceManagerButtonClicked,
                    string.Empty, FeatureTrackingAPIWrapper.RelevanceManagerButtonClicked);
                RelevanceManagerWindow relevanceManager = new RelevanceManagerWindow();
                relevanceManager.Owner = Window.GetWindow(this);
                relevanceManager.Show();
            }
            catch (Exception ex)
            {
                Logger.Error("button_RelevanceManager_Click()", ex);
            }
        }

        /// <summary>
        /// TextBox_Search Populated event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void textBox_Search_Populated(object sender, System.EventArgs e)
        {
            // After the suggestion list is populated, a mouse capture still held by the
            // auto-complete box is released so that other controls keep getting clicks.
            if (Mouse.Captured is RadAutoCompleteBox)
            {
                textBox_Search.ReleaseMouseCapture();
            }
        }

        /// <summary>
        /// On PART_Icon click event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void PART_Icon_Click(object sender, RoutedEventArgs e)
        {
            if (Mouse.Captured is RadAutoCompleteBox)
            {
                textBox_Search.ReleaseMouseCapture();
            }

            if (textBox_Search != null)
            {
                // The inner watermark text box exists only after the template is applied. When it
                // is not found, nothing is cleared.
                var textBox = textBox_Search.ChildrenOfType<RadWatermarkTextBox>().FirstOrDefault();
                if (textBox != null)
                {
                    textBox.Text = string.Empty;
                }
            }
        }

        /// <summary>Event handler for search text box loaded action.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">RoutedEventArgs instance containing event data.</param>
        private void textBox_Search_Loaded(object sender, RoutedEventArgs e)
        {

            if (sender is RadAutoCompleteBox autoCompleter)
            {
                var textBox = autoCompleter.ChildrenOfType<RadWatermarkTextBox>().FirstOrDefault();
                    if (textBox != null)
                    {
                        // The key handler is attached to the inner text box, because key-up events
                        // are read there rather than on the auto-complete box.
                        textBox.PreviewKeyUp += watermark_PreviewKeyUp;
                    }
            }
        }
        /// <summary>
        /// watermark PreviewKeyUp event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void watermark_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Any key typed into the box turns suggestions off. Only Return turns them back on for
            // the search it starts.
            ViewModels.ConnectAdvisorViewModel.IsDisplaySuggestions = false;
            if (e.Key == System.Windows.Input.Key.Return)
            {
                var context = this.DataContext as ViewModels.ConnectAdvisorViewModel;
                // The search runs off the UI thread so that the key handler returns at once.
                System.Threading.Tasks.Task.Run(() =>
                {
                    if (context != null) {
                        context.AutoCompleteList = null;
                        ViewModels.ConnectAdvisorViewModel.IsDisplaySuggestions = true;
                        context.Searchbox_EnterPressed(null);
                    }
                });
                // Handled stops Return from reaching the auto-complete box's own key handling.
                e.Handled = true;
            }
            
        }
    }
}
