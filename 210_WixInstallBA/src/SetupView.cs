/*
 * Hosts the bootstrapper's setup UI as a WPF window whose pages are Grids inside user controls,
 * loaded from assemblies in the extracted temp folder and stacked in SetupPanel. EndInit loads the
 * standard and custom pages. When the view model's PlannedAction changes, through the binding made
 * in Window_DataContextChanged, the dependency property callback picks the matching UI sequence.
 * UpdateUISequenceItems fills a forward stack that ends with the progress page, and
 * FindNextDisplayPage pops pages whose engine conditions pass. Next and Back move pages between
 * the forward and backward stacks and slide them with storyboards, while modal pages such as
 * cancel remember the page they covered. ShowAndWait blocks until Window_Loaded shows the
 * initializing page, and close requests from the system menu or the close command are sent to the
 * cancel page instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using WixInstallBA.Utils;
using WixInstallBA.LayoutUtil;
using System.Windows.Interop;
using System.Threading;

namespace WixInstallBA
{
    /// <summary>
    /// Interaction logic for SetupView.xaml
    /// </summary>
    public partial class SetupView : Window
    {
        // The setup's model and view model, which the bootstrapper application holds.
        static SetupModel SetupModel => WixInstallBA.SetupModel;
        static SetupViewModel SetupViewModel => WixInstallBA.SetupViewModel;
        /// <summary>
        /// Error code passed to SetInstallFailedWithMessage when a named UI sequence cannot be
        /// found.
        /// </summary>
        private const int ERROR_INVALID_PARAMETER = 87;

        /// <summary>
        /// Pages still to come, with the next page on top; UpdateUISequenceItems rebuilds it so the
        /// progress page sits at the bottom.
        /// </summary>
        Stack<Grid> _uiSequencForward = new Stack<Grid>();
        /// <summary>
        /// Pages left behind while moving forward, with the most recent on top; Back pops from here
        /// and Next pushes onto it.
        /// </summary>
        Stack<Grid> _uiSequencBackward = new Stack<Grid>();

        /// <summary>
        /// Set by ButtonClick_PageChange_Modal and read by ButtonClick_PageChange_ModalBack to
        /// return from a modal page such as cancel.
        /// </summary>
        Grid _pageBeforeModalPage = null;
        Grid _currentPage = null;
        Grid _cancelPage = null;
        Grid _progressPage = null;
        Grid _finishPage = null;
        Grid _initializingPage = null;

        /// <summary>
        /// Created and reset by ShowAndWait and set by Window_Loaded, so ShowAndWait returns only
        /// once the window has loaded.
        /// </summary>
        ManualResetEvent _uiWindowLoadThread = null;

        // Map of content Grid and user control
        Dictionary<Grid, UserControlBase> _gridToUserControlMap = new Dictionary<Grid, UserControlBase>();
            
        /// <summary>
        /// Bound to the view model's PlannedAction in Window_DataContextChanged; each change of
        /// value runs IsPlannedActionChangeOccuredCallBack, with LaunchAction.Unknown as the
        /// starting value.
        /// </summary>
        public static readonly DependencyProperty SetupViewModelPlannedActionProperty = DependencyProperty.Register("PlannedAction", typeof(LaunchAction), typeof(SetupView), new PropertyMetadata(LaunchAction.Unknown, new PropertyChangedCallback(IsPlannedActionChangeOccuredCallBack)));

        public bool IsUISequenceContainsBackPage
        {
            get
            {
                // True once a page has been left by moving forward, or pushed back by a failed
                // condition.
                return _uiSequencBackward.Count > 0;
            }
        }

        public Grid CurrentPage
        {
            get { return _currentPage; }
        }

        public Grid ProgressPage
        {
            get { return _progressPage; }
        }

        /// <summary>
        /// The four standard page fields start as EmptyPage and are replaced in EndInit. The Closed
        /// handler shuts down the bootstrapper's UI dispatcher, which ends the UI thread's message
        /// loop.
        /// </summary>
        public SetupView()
        {
            _cancelPage = EmptyPage;
            _progressPage = EmptyPage;
            _finishPage = EmptyPage;
            _initializingPage = EmptyPage;

            this.Closed += new EventHandler((object sender, EventArgs e) => {
                WixInstallBA.WixInstallBADispatcher.InvokeShutdown();
            });
            InitializeComponent();
        }

        /// <summary>
        /// Runs at the end of XAML initialisation, so all pages are in SetupPanel before
        /// base.EndInit completes. Standard pages come from SetupPagesLib.dll and custom pages from
        /// the assemblies listed in LayoutSettings.Pages, both in the WixExtractedTempFolder
        /// directory.
        /// </summary>
        public override void EndInit()
        {
            // Intercept this so we can plug in our content here.
            string[] standardPagesList = { "Cancel", "Progress", "Finish", "Initializing" };

            const string achAssemblyFileName = "SetupPagesLib.dll";
            // A standard page that fails to load throws, so the window cannot be built without all
            // four standard pages.
            var setupPageAsm = System.Reflection.Assembly.LoadFrom(System.IO.Path.Combine(WixInstallBA.SetupModel.SafeStringVariable("WixExtractedTempFolder"), achAssemblyFileName));
            if(setupPageAsm == null)
            {
                throw new Exception(string.Format("Cannot Load {0}", achAssemblyFileName));
            }
            var asmName = setupPageAsm.GetName();
            foreach (string pageComponent in standardPagesList)
            {
                // Builds a pack URI from the assembly's name and version, for example
                // "/{name};v{version};component/ProgressUserControl.xaml" for the Progress entry,
                // so the XAML resolves from that loaded assembly.
                var userControl = System.Windows.Application.LoadComponent(new Uri(string.Format("/{0};v{1};component/{2}", asmName.Name, asmName.Version, string.Format("{0}UserControl.xaml", pageComponent)), UriKind.RelativeOrAbsolute)) as UserControl;
                if (userControl == null)
                {
                    throw new Exception("User Control not found: " + pageComponent);
                }
                // Each standard control must contain a Grid named after the entry plus "Page",
                // such as ProgressPage, or construction throws.
                var grid = userControl.FindName(string.Format("{0}Page", pageComponent)) as Grid;
                if (grid == null)
                {
                    throw new Exception("Page not found : " + pageComponent);
                }
                // The whole user control is added to the panel, but its page Grid stays hidden
                // until navigation makes it visible.
                grid.Visibility = Visibility.Hidden;
                SetupPanel.Children.Add(userControl);
                // Matches the entry against the array by position to decide which standard page
                // field receives the Grid.
                if (pageComponent == standardPagesList[0])
                {
                    _cancelPage = grid;
                }
                else if (pageComponent == standardPagesList[1])
                {
                    _progressPage = grid;
                }
                else if (pageComponent == standardPagesList[2])
                {
                    _finishPage = grid;
                }
                else if (pageComponent == standardPagesList[3])
                {
                    _initializingPage = grid;
                }
            }

            // Custom UI pages (activated from UISequence items in LayoutSettings.xml) are loaded
            // from the assemblies named by each page, located in the setup temp directory.
            foreach (var dialog in WixInstallBA.SetupModel.LayoutSettings.Pages)
            {
                // Unlike the standard pages, a custom page whose assembly or XAML fails to load is
                // skipped and setup goes on without it.
                System.Reflection.Assembly asmModule = null;
                try
                {
                    // The assembly that holds the page
                    asmModule = System.Reflection.Assembly.LoadFrom(System.IO.Path.Combine(WixInstallBA.SetupModel.SafeStringVariable("WixExtractedTempFolder"), dialog.Source));
                }
                catch 
                {
                    // The assembly could not be loaded; the page is skipped.
                }
                if (asmModule == null)
                {
                    continue;
                }
                var asmNameModule = asmModule.GetName();

                var userControlPage = null as UserControl;
                try
                {
                    // Logs the component URI before loading so a failure can be traced to a
                    // specific page.
                    WixInstallBA.SetupModel.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Error, string.Format("Loading component /{0};v{1};component/{2}", asmNameModule.Name, asmNameModule.Version, dialog.Xaml));
                    userControlPage = System.Windows.Application.LoadComponent(new Uri(string.Format("/{0};v{1};component/{2}", asmNameModule.Name, asmNameModule.Version, dialog.Xaml), UriKind.RelativeOrAbsolute)) as UserControl;
                }
                catch (Exception e)
                {
                    WixInstallBA.SetupModel.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Error, string.Format("{0}\r\n{1}", e.Message, e.StackTrace));
                    WixInstallBA.SetupModel.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Error, string.Format("Cannot load component /{0};v{1};component/{2}", asmNameModule.Name, asmNameModule.Version, dialog.Xaml));
                    continue;
                }
                if (userControlPage != null)
                {
                    // The page Grid must carry the dialog's Name; otherwise the control is neither
                    // added to the panel nor registered.
                    var gridPage = userControlPage.FindName(dialog.Name) as Grid;
                    if (gridPage != null)
                    {
                        gridPage.Visibility = Visibility.Hidden;
                        SetupPanel.Children.Add(userControlPage);
                        // Register this with the mapping
                        _gridToUserControlMap.Add(gridPage, userControlPage as UserControlBase);
                    }
                }
            }

            // Called last so the base initialisation sees the panel with all pages added.
            base.EndInit();
        }

        /// <summary>
        /// Searches the panel's user controls in the order they were added and returns the first
        /// Grid with that name, or null when none matches.
        /// </summary>
        public Grid GetPageByName(string pageName)
        {
            Grid requestedGrid = null;
            foreach (var setupPanelComponent in WixInstallBA.SetupView.SetupPanel.Children)
            {
                var userControl = setupPanelComponent as UserControl;
                if (userControl != null)
                {
                    requestedGrid = userControl.FindName(pageName) as Grid;
                    if (requestedGrid != null)
                    {
                        break;
                    }
                }
            }

            return requestedGrid;
        }

        /// <summary>
        /// Switches to the UI sequence whose Action string equals the given name exactly. It
        /// rebuilds the forward stack, hides the current page and shows the first page that
        /// qualifies. If no sequence matches, it logs the name and marks the install as failed with
        /// ERROR_INVALID_PARAMETER.
        /// </summary>
        public void UpdateCurrentPageAndUISequence(string uiSequenceName)
        {
            UISequence newSequence = WixInstallBA.SetupModel.LayoutSettings.UISequences.Find(uiSeq => uiSeq.Action == uiSequenceName);
            if (newSequence == null)
            {
                WixInstallBA.SetupModel.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Error, string.Format("Cannot find UI sequence with name {0}. Contact vendor for more details.", uiSequenceName));
                WixInstallBA.SetupViewModel.SetInstallFailedWithMessage(ERROR_INVALID_PARAMETER, global::WixInstallBA.Properties.Resources.Error_InvalidParameter, WixInstallBA.SetupViewModel.InstallState);
                return;
            }

            // The forward stack must be rebuilt before FindNextDisplayPage walks it.
            UpdateUISequenceItems(newSequence);

            // Move the current UI page to repository where we hold all the pages.
            if (_currentPage != null)
            {
                _currentPage.Visibility = Visibility.Hidden;
            }
            // FindNextDisplayPage can return null if no page qualifies; the current page is then
            // shown again.
            Grid nextDisplayPage = FindNextDisplayPage();
            if (nextDisplayPage != null)
            {
                _currentPage = nextDisplayPage;
            }
            if (_currentPage != null)
            {
                _currentPage.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Jumps straight to a named page without animation and without touching either stack; an
        /// unknown name throws.
        /// </summary>
        public void ShowPage(string pageName)
        {
            Grid requestedGrid = GetPageByName(pageName);
            
            if (requestedGrid == null)
            {
                throw new Exception(string.Format("Not page with name {0} is found", pageName));
            }

            if (_currentPage != null)
            {
                _currentPage.Visibility = Visibility.Hidden;
            }

            // Display this grid
            _currentPage = requestedGrid;
            _currentPage.Visibility = Visibility.Visible;
        }

        # region Button Click Event Handling to transition between Grids
        // Event Handling for Page Button Click

        /// <summary>
        /// Find the next eligible display page. 
        /// 
        /// Pre-Condition: Upon call _currentPage is the page being displayed and _uiSecuencForward/_uiSequenceBackward
        ///   has the top of stack pointing to the next page
        /// Post-Condition: _currentPage is updated to the new page to display.
        /// </summary>
        /// <param name="movingForward"></param>
        /// <returns></returns>
        private Grid FindNextDisplayPage(bool movingForward = true)
        {
            // Moving forward pops from the forward stack and pushes onto the backward one; moving
            // back reverses the roles. This method never assigns _currentPage; the callers do
            // that. For example, take a forward stack of A, B, Progress (top first) with the
            // initializing page current. A is popped and its condition fails, so A goes onto the
            // backward stack. B has no condition and is returned, leaving the backward stack
            // holding A.
            var seqToWalk = movingForward ? _uiSequencForward : _uiSequencBackward;
            var otherSequence = movingForward ? _uiSequencBackward : _uiSequencForward;

            // Put the current display in the opposing direction since now we're leaving.
            if (_currentPage != null && _initializingPage.Name != _currentPage.Name)
            {
                // The initializing page is compared by Name and is never recorded, so Back cannot
                // return to it.
                otherSequence.Push(_currentPage);
            }

            while (seqToWalk.Count > 0)
            {
                Grid nextPage = seqToWalk.Pop();

                // Check if this page has already been visited before
                if (otherSequence.FirstOrDefault(bkdItem => bkdItem.Name == nextPage.Name) != null)
                {
                    // Entry is already in stack
                    WixInstallBA.SetupModel.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Error, string.Format("Cannot find page with name {0}. Continue to next page...", nextPage.Name));
                    continue;
                }
                
                // Find the dialog with nextPage name to see if should display.
                Dialog dialogHit = WixInstallBA.SetupModel.LayoutSettings.Pages.Find(
                    delegate(Dialog dlg)
                    {
                        return dlg.Name == nextPage.Name;
                    }
                );

                // Pages with no Dialog entry in LayoutSettings.Pages, such as the standard ones,
                // are returned without a condition check.
                if (dialogHit == null)
                {
                    // cancel page, finish page don't exist in xml so they can be shown always.
                    return nextPage;
                }

                // If conditions is given and evaluation fails move to the next page.
                if (string.IsNullOrEmpty(dialogHit.Condition) || WixInstallBA.SetupModel.Engine.EvaluateCondition(dialogHit.Condition))
                {
                    // This Id page should be shown
                    return nextPage;
                }
                else
                {
                    // Insert this dialog back on the stack.
                    otherSequence.Push(nextPage);
                    // A page whose condition fails is kept on the opposite stack, so its condition
                    // is checked again when walking the other way.
                    continue;
                }
            }

            // When the stack runs out, the current page has still been pushed onto the opposite
            // stack, and callers get null.
            return null;
        }

        // Handler for Next Button Click
        public void ButtonClick_PageChangeNext(object sender, RoutedEventArgs e)
        {
            // If the UI Sequences stack is empty do nothing.
            if (_uiSequencForward.Count == 0)
            {
                return;
            }

            // A null result makes ButtonClick_PageChange do nothing, so the current page stays on
            // screen.
            var nextPage = FindNextDisplayPage();

            // Call the common generic PageChange function
            ButtonClick_PageChange(_currentPage, nextPage, true);
        }

        // Handler for Back Button Click
        public void ButtonClick_PageChangeBack(object sender, RoutedEventArgs e)
        {
            // If the UI Sequences stack is empty do nothing.
            if (_uiSequencBackward.Count == 0)
            {
                return;
            }

            // Walks the backward stack, so the page just left is pushed onto the forward stack for
            // a later Next.
            var nextPage = FindNextDisplayPage(false);

            // Call the common generic PageChange function
            ButtonClick_PageChange(_currentPage, nextPage, false);
        }

        // Handler for Cancel Cross Button Click
        public void ButtonClick_PageChange_Cancel(object sender, RoutedEventArgs e)
        {
            // Call the common generic PageChange function
            ButtonClick_PageChange_Modal(sender, e, _cancelPage, false);
        }

        /// <summary>
        /// Acts only while the modal page is visible and the remembered page is hidden, so repeated
        /// clicks during or after the return do nothing. It relies on ButtonClick_PageChange_Modal
        /// having set _pageBeforeModalPage first.
        /// </summary>
        public void ButtonClick_PageChange_ModalBack(object sender, RoutedEventArgs e, Grid modalPage, bool comesFromLeft = true)
        {
            if (modalPage.IsVisible && !_pageBeforeModalPage.IsVisible)
            {
                ButtonClick_PageChange(modalPage, _pageBeforeModalPage, comesFromLeft);
            }
        }

        // Handler for Cancel Cross Button Click
        public void ButtonClick_PageChange_Modal(object sender, RoutedEventArgs e, Grid modalPage, bool comesFromRight = false)
        {
            // No modal dialog if they're the same -> Catch Erroneous calls
            if (_currentPage.Name == modalPage.Name)
            {
                // Pages are compared by Name, so opening the same modal twice does not overwrite
                // the remembered page with the modal itself.
                return;
            }

            // Remembered before the transition so ButtonClick_PageChange_ModalBack can bring this
            // page back.
            _pageBeforeModalPage = _currentPage;

            // Call the common generic PageChange function
            ButtonClick_PageChange(_currentPage, modalPage, comesFromRight);
        }

        /// <summary>
        /// Slides nextPage in and thisPage out by animating RenderTransform.X, so both Grids need a
        /// RenderTransform with an X property. With isNext true and a left margin of 0, the new
        /// page moves from 460 to 0 and the old page from 0 to -460. With isNext false the signs
        /// flip. Nothing happens if either page is null.
        /// </summary>
        private void ButtonClick_PageChange(Grid thisPage, Grid nextPage, bool isNext)
        {
            if (thisPage != null && nextPage != null)
            {
                // Make the next page visible (it is still on layer top though)
                nextPage.Visibility = Visibility.Visible;

                // Create Storyboard
                Storyboard animator = new Storyboard();

                // Set Animation for the new page to come in
                DoubleAnimation nextGridAnimate = new DoubleAnimation();
                nextGridAnimate.To = thisPage.Margin.Left;
                nextGridAnimate.From = isNext ? 460 : -460;
                nextGridAnimate.Duration = new Duration(TimeSpan.FromSeconds(0.5));
                nextGridAnimate.AccelerationRatio = 0.5;
                nextGridAnimate.DecelerationRatio = 0.5;
                // A half-second duration played at half speed makes the incoming slide take one
                // second.
                nextGridAnimate.SpeedRatio = 0.5;
                Storyboard.SetTarget(nextGridAnimate, nextPage);
                Storyboard.SetTargetProperty(nextGridAnimate, new PropertyPath("RenderTransform.X"));

                // Set Animation for the old page to go out
                DoubleAnimation thisGridAnimate = new DoubleAnimation();
                thisGridAnimate.From = thisPage.Margin.Left;
                thisGridAnimate.To = isNext ? -460 : 460;
                nextGridAnimate.Duration = new Duration(TimeSpan.FromSeconds(0.5));
                nextGridAnimate.AccelerationRatio = 0.5;
                nextGridAnimate.DecelerationRatio = 0.5;
                nextGridAnimate.SpeedRatio = 0.5;
                Storyboard.SetTarget(thisGridAnimate, thisPage);
                Storyboard.SetTargetProperty(thisGridAnimate, new PropertyPath("RenderTransform.X"));

                // Add the events to the story board.
                animator.Children.Add(nextGridAnimate);
                animator.Children.Add(thisGridAnimate);

                // The old page is hidden only when the storyboard finishes, so it stays visible
                // while sliding out.
                animator.Completed += delegate(object senderv, EventArgs ev)
                {
                    // Set the current page to hidden
                    thisPage.Visibility = Visibility.Hidden;
                };

                // Set the current page to point to the next page
                _currentPage = nextPage;

                // Notify the events for the pages that they're animating.
                UserControlBase currentUCB = null;
                // Only custom pages are in the map, and their entry can be null when the control
                // is not a UserControlBase, so both checks are needed before notifying.
                if (_gridToUserControlMap.TryGetValue(thisPage, out currentUCB) && (currentUCB != null))
                {
                    currentUCB.PageAnimatingToHide();
                }
                UserControlBase nextUCB = null;
                if (_gridToUserControlMap.TryGetValue(nextPage, out nextUCB) && (nextUCB != null))
                {
                    nextUCB.PageAnimatingToVisible();
                }

                // Start the Animation
                animator.Begin();
            }
        }

        private void ButtonClick_MinimizeWindow(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        public void ButtonClick_CloseApplication(object sender, RoutedEventArgs e)
        {
            // Close the Window
            this.Close();
        }

        public void ButtonClick_CancelApplication(object sender, RoutedEventArgs e)
        {
            // Cancelling only sets a flag on the view model; this handler neither closes the
            // window nor changes the page.
            var setupView = this.DataContext as SetupViewModel;
            if (setupView != null)
            {
                setupView.IsInstallationCancelled = true;
            }
        }

        #endregion


        # region Application Logic

        /// <summary>
        /// Clears the back history and loads the UI sequence whose Action parses to the new planned
        /// action. When none matches, it uses an empty sequence tagged with the Unknown action.
        /// </summary>
        private void OnPlannedActionChanged(object sender, LaunchAction newPlannedAction)
        {
            var emptySequence = new UISequence();
            emptySequence.Action = LayoutUtil.StrValueInterpreter.ActionToStr(LaunchAction.Unknown);
            // Splitting an empty string yields one empty name, which then goes through the page
            // lookup like any other name.
            emptySequence.Sequence = "";

            _uiSequencBackward.Clear();

            UISequence plannedSequence = WixInstallBA.SetupModel.LayoutSettings.UISequences.Find(uiSeq => LayoutUtil.StrValueInterpreter.StrToAction(uiSeq.Action) == newPlannedAction);
            if (plannedSequence == null)
            {
                plannedSequence = emptySequence;
            }

            UpdateUISequenceItems(plannedSequence);
        }

        /// <summary>
        /// Rebuilds the forward stack from a comma-separated list of page names. The progress page
        /// is pushed first, so it comes after every listed page. For "Welcome,License" the pushes
        /// are Progress, License, Welcome, leaving Welcome on top. Names are not trimmed, so spaces
        /// after commas become part of the name. The backward stack is left unchanged here.
        /// </summary>
        public void UpdateUISequenceItems(UISequence uiSequence)
        {
            if (uiSequence == null)
            {
                WixInstallBA.SetupModel.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Error, string.Format("NULL UI sequence is provided."));
                return;
            }

            WixInstallBA.SetupView._uiSequencForward.Clear();
            WixInstallBA.SetupView._uiSequencForward.Push(WixInstallBA.SetupView._progressPage);

            // Parse Sequence and add items to the stack
            var sequenceBreakupInString = uiSequence.Sequence.Split(',');
            foreach (string pageName in sequenceBreakupInString.Reverse())
            {
                // Pages already on the backward stack, meaning already visited, are not queued
                // again.
                if (_uiSequencBackward.FirstOrDefault(bkdGrid => bkdGrid.Name == pageName) != null)
                {
                    WixInstallBA.SetupModel.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Error, string.Format("Page is already added in back sequence. Name={0}. Continuing with adding next page...", pageName));
                    continue;
                }

                Grid requestedGrid = null;
                // Same first-match search across the panel's user controls as GetPageByName.
                foreach (var setupPanelComponent in WixInstallBA.SetupView.SetupPanel.Children)
                {
                    var userControl = setupPanelComponent as UserControl;
                    if (userControl != null)
                    {
                        requestedGrid = userControl.FindName(pageName) as Grid;
                        if (requestedGrid != null)
                        {
                            break;
                        }
                    }
                }

                if (requestedGrid != null)
                {
                    WixInstallBA.SetupView._uiSequencForward.Push(requestedGrid);
                }
                else
                {
                    WixInstallBA.SetupModel.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Error, string.Format("Cannot find page with Name={0}. Continueing with adding next page...", pageName));
                }
            }
        }

        // When called make sure the UI buttons are all in the correct state.
        private static void IsPlannedActionChangeOccuredCallBack(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A negative setup result stops all page changes driven by the planned action.
            if (WixInstallBA.SetupModel.Result < 0)
            {
                return;
            }
            
            var stateToSet = (LaunchAction)(e.NewValue);

            var setupView = d as SetupView;
            if (setupView == null)
            {
                return;
            }

            // In passive display the page sequence is skipped: the progress page is shown and
            // planning starts at once. This assumes _currentPage was already set by Window_Loaded.
            if (WixInstallBA.SetupModel.Display == Display.Passive)
            {
                // Go straight to the ProgressPage
                setupView._currentPage.Visibility = Visibility.Hidden;
                setupView._currentPage = setupView._progressPage;
                setupView._currentPage.Visibility = Visibility.Visible;

                WixInstallBA.Plan();
                return;
            }

            var viewModel = setupView.DataContext as SetupViewModel;
            if(viewModel == null)
            {
                return;
            }

            // When the install state is DetectedPresent, the planned action change does not change
            // the page.
            if (viewModel.InstallState == InstallState.DetectedPresent)
            {
                return;
            }

            if (WixInstallBA.SetupModel.Display != Display.Passive)
            {
                setupView.UpdateCurrentPageAndUISequence(LayoutUtil.StrValueInterpreter.ActionToStr(stateToSet));
            }
        }
        #endregion

        #region Utilities
        /// <summary>
        /// Grows or shrinks the window and the given button pane by 100 together and returns the
        /// animation length in seconds, or 0 when nothing is animated or the change is refused. For
        /// example, a 570-high window with a pane height of 100 collapses to 470 and 0. Collapsing
        /// again would give 370, which is below 420, so it returns 0 unchanged.
        /// </summary>
        public double CollapseButtonPane(bool collapse = true, Grid setupButtonPane = null, bool animateChange = true)
        {
            if (setupButtonPane == null)
            {
                return 0;
            }

            double changeInHeight = collapse ? -100 : 100;
            // The window height is truncated to a whole number first, so both animations and the
            // bounds check start from an integer value.
            this.Height = (int)(this.Height);
            var futureWindowHeight = this.Height + changeInHeight;
            var futureButtonPaneHeight = setupButtonPane.Height + changeInHeight;
            var animationDuration = .5;

            // If the collapse occurs below these boundaries it results in a negative
            // number for the rattler height, if the collapse occurs above these 
            // boundaries it results in a negative number for the button pane. We don't
            // care either way we just return.
            if(futureWindowHeight < 420 || futureWindowHeight > 570 || futureButtonPaneHeight > 100 || futureButtonPaneHeight < 0)
            {
                return 0;
            }

            if (animateChange)
            {
                var wdow_collaps_animation = new DoubleAnimationUsingKeyFrames();

                wdow_collaps_animation.Duration = new Duration(TimeSpan.FromSeconds(animationDuration));

                var wdow_collaps_animtion_key_frame1 = new SplineDoubleKeyFrame();
                wdow_collaps_animtion_key_frame1.KeyTime = TimeSpan.FromSeconds(animationDuration);
                wdow_collaps_animtion_key_frame1.Value = this.Height + changeInHeight;
                wdow_collaps_animtion_key_frame1.KeySpline = new System.Windows.Media.Animation.KeySpline(0.2, 0.7, 1, 1);

                wdow_collaps_animation.KeyFrames.Add(wdow_collaps_animtion_key_frame1);


                // No target is set on the animation itself; the storyboard is later started with
                // Begin(this), which applies it to the window's Height.
                Storyboard.SetTargetProperty(wdow_collaps_animation, new PropertyPath(FrameworkElement.HeightProperty));
                Storyboard wdow_collaps_story_board = new Storyboard();
                wdow_collaps_story_board.Children.Add(wdow_collaps_animation);

                var button_pane_animation = new DoubleAnimationUsingKeyFrames();

                button_pane_animation.Duration = new Duration(TimeSpan.FromSeconds(.5));

                var button_pane_animtion_key_frame1 = new SplineDoubleKeyFrame();
                button_pane_animtion_key_frame1.KeyTime = TimeSpan.FromSeconds(.5);
                button_pane_animtion_key_frame1.Value = setupButtonPane.Height + changeInHeight;
                button_pane_animtion_key_frame1.KeySpline = new System.Windows.Media.Animation.KeySpline(0.2, 0.7, 1, 1);

                button_pane_animation.KeyFrames.Add(button_pane_animtion_key_frame1);


                Storyboard.SetTargetProperty(button_pane_animation, new PropertyPath(FrameworkElement.HeightProperty));
                Storyboard button_pane_story_board = new Storyboard();
                button_pane_story_board.Children.Add(button_pane_animation);

                // Both storyboards run for half a second with the same spline, so the pane and the
                // window resize together.
                button_pane_story_board.Begin(setupButtonPane);

                wdow_collaps_story_board.Begin(this);
                return animationDuration;
            }
            else
            {
                // Without animation both heights change at once and the caller gets 0, meaning
                // there is nothing to wait for.
                this.Height = this.Height + changeInHeight;
                setupButtonPane.Height = setupButtonPane.Height + changeInHeight;
                return 0;
            }
        }
        #endregion

        #region Window
        /// <summary>
        /// Lets the borderless window be dragged by its background. Any exception from DragMove is
        /// ignored, for example when the button is no longer pressed.
        /// </summary>
        private void Background_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.DragMove();
            }
            catch
            {
                // DragMove can throw at times; it is silently ignored.
            }
        }

        /// <summary>
        /// Window procedure hook added in Window_Loaded. A system command whose wParam, with the
        /// low four bits masked off, equals 0xF060 is the close request. It is shown as the cancel
        /// page and marked handled, so the window is not closed.
        /// </summary>
        private static IntPtr HandleWindowsMessages(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // If the user presses the close button on the mouse or the titlebar
            if (msg == 0x112 && ((int)(System.IntPtr)wParam & 0xFFF0) == 0xF060)
            {
                // cancel the close
                WixInstallBA.SetupView.ButtonClick_PageChange_Cancel(WixInstallBA.SetupView, null);

                handled = true;
            }

            return IntPtr.Zero;
        }
        
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The hook needs the window's HwndSource, which exists only after the window has
            // loaded.
            var source = (HwndSource)PresentationSource.FromVisual(this);
            source.AddHook(HandleWindowsMessages);

            // Shows the initializing page first; FindNextDisplayPage never records it in the back
            // history.
            _currentPage = _initializingPage;
            _currentPage.Visibility = Visibility.Visible;

            if (_uiWindowLoadThread != null)
            {
                // Releases the thread blocked in ShowAndWait once the window is up.
                _uiWindowLoadThread.Set();
            }
        }

        /// <summary>
        /// Gives every child user control without its own DataContext the new one. It then binds
        /// PlannedAction to the new context, so later changes to the planned action run
        /// IsPlannedActionChangeOccuredCallBack.
        /// </summary>
        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Bubble down the DataContext to all children UserControls
            foreach (var userControlBase in SetupPanel.Children)
            {
                var uc = userControlBase as UserControl;
                if (uc != null)
                {
                    if(uc.DataContext == null)
                    {
                        uc.DataContext = e.NewValue;
                    }
                }
            }
            
            var binding = new Binding { Path = new PropertyPath("PlannedAction"), Source = e.NewValue };
            SetBinding(SetupViewModelPlannedActionProperty, binding);
        }
        #endregion

        /// <summary>
        /// The event is reset before Show and waited on afterwards, so the call returns only after
        /// Window_Loaded sets it. A later call reuses the same event and resets it again.
        /// </summary>
        public void ShowAndWait()
        {
            if (_uiWindowLoadThread == null)
            {
                _uiWindowLoadThread = new ManualResetEvent(true);
            }
            _uiWindowLoadThread.Reset();
            this.Show();
            _uiWindowLoadThread.WaitOne();
        }

        private void CommandBinding_LaunchHelpExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            BAHelpDocument.Launch();
        }

        /// <summary>
        /// The close command is ignored unless the view model allows cancelling. In that case it
        /// opens the cancel page rather than closing the window.
        /// </summary>
        private void CommandBinding_CloseExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var setupView = this.DataContext as SetupViewModel;
            if (setupView == null)
            {
                return;
            }
            if (setupView.IsCancelEnabled)
            {
                WixInstallBA.SetupView.ButtonClick_PageChange_Cancel(WixInstallBA.SetupView, null);
            }
        }
    }
}
