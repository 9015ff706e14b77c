/*
 * Shows a modal warning page during setup and holds the installer engine's progress callbacks
 * until the user leaves that page. The data context's WarningViewModel and its ResultIsPending
 * flag are bound to two dependency properties. In full display, a pending view model saves the
 * current page and switches to the warning page, and ResultIsPending turning false switches back.
 * Visibility changes of the warning page reset or set one static event, and each Progress,
 * ExecuteProgress and ExecuteMsiMessage callback blocks on that event while the page is visible.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using WixInstallBA;
using SetupPagesLib;
using System.Diagnostics;

namespace SetupPagesLib
{
    /// <summary>
    /// Interaction logic for WarningUserControl.xaml
    /// </summary>
    public partial class WarningUserControl : UserControlBase
    {
        /// <summary>
        /// Static, so one event is shared by every instance. It starts signaled, so engine
        /// callbacks pass straight through until the warning page first becomes visible. Only the
        /// page turning visible resets it; the page turning hidden, or an error in that handler,
        /// sets it again.
        /// </summary>
        static readonly ManualResetEvent s_resetWarningHoldProgressEvent = new ManualResetEvent(true);

        /// <summary>
        /// Page that was current when the warning was shown, and the page the Done button returns
        /// to. It stays null until the WarningViewModel callback runs in full display.
        /// </summary>
        Grid _parentPage = null;

        /// <summary>
        /// Registers for the progress events of the bootstrapper application
        /// </summary>
        public WarningUserControl()
        {
            InitializeComponent();
            // All three handlers call the same wait, so each of these events can block the thread
            // that raises it while the warning page is on screen.
            WixInstallBA.WixInstallBA.SetupModel.BootstrapperApplication.Progress += BootstrapperApplication_Progress;
            WixInstallBA.WixInstallBA.SetupModel.BootstrapperApplication.ExecuteProgress += BootstrapperApplication_ExecuteProgress;
            WixInstallBA.WixInstallBA.SetupModel.BootstrapperApplication.ExecuteMsiMessage += BootstrapperApplication_ExecuteMsiMessage;
        }

        void BootstrapperApplication_Progress(object sender, ProgressEventArgs e)
        {
            WaitForCancelPageSelection();
        }

        void BootstrapperApplication_ExecuteMsiMessage(object sender, ExecuteMsiMessageEventArgs e)
        {
            WaitForCancelPageSelection();
        }

        void BootstrapperApplication_ExecuteProgress(object sender, ExecuteProgressEventArgs e)
        {
            WaitForCancelPageSelection();
        }

        /// <summary>
        /// Binds the dependency properties of this usercontrol to the warning view model of the data context
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WarningPage_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The first binding reads WarningViewModel from whatever the data context is. The
            // second needs a SetupViewModel so that its WarningViewModel can be used directly as
            // the source.
            PropertyPath vmPath = new PropertyPath("WarningViewModel");
            Binding vmBinding = new Binding() { Path = vmPath, Source = DataContext };
            this.SetBinding(WarningUserControlProperty, vmBinding);

            PropertyPath resultPath = new PropertyPath("ResultIsPending");
            var vm = DataContext as SetupViewModel;
            // With any other data context, only the first binding is set, and the ResultIsPending
            // binding is neither set nor replaced.
            if (vm == null) { return; }
            Binding resultBinding = new Binding() { Path = resultPath, Source = vm.WarningViewModel };
            this.SetBinding(WarningUserControlResultProperty, resultBinding);
        }

        // Using a DependencyProperty as the backing store for WarningUserControlProperty.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty WarningUserControlProperty =
            DependencyProperty.Register("WarningViewModel", typeof(WarningViewModel), typeof(WarningUserControl), new PropertyMetadata(null, IsWarningViewModelSetCallBack));

        /// <summary>
        /// Acts only on a new, non-null view model whose result is still pending, and only in full
        /// display. The current page is saved first so that Done can return to it later.
        /// </summary>
        private static void IsWarningViewModelSetCallBack(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            WarningViewModel warningViewModel = e.NewValue as WarningViewModel;
            if (warningViewModel == null || !warningViewModel.ResultIsPending) { return; }
            if (WixInstallBA.WixInstallBA.SetupModel.Display == Display.Full)
            {
                WarningUserControl warningUserControl1 = d as WarningUserControl;
                if (warningUserControl1 != null)
                {
                    warningUserControl1._parentPage = WixInstallBA.WixInstallBA.SetupView.CurrentPage;
                    WixInstallBA.WixInstallBA.SetupView.ButtonClick_PageChange_Modal(warningUserControl1, new RoutedEventArgs(), warningUserControl1.WarningPage, false);
                }
            }
        }

        //DependencyProperty to wait from setup's viewmodel
        // Using a DependencyProperty as the backing store for WarningUserControlResultProperty.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty WarningUserControlResultProperty =
            DependencyProperty.Register("ResultIsPending", typeof(bool), typeof(WarningUserControl), new PropertyMetadata(true, IsResultValueChanged));

        /// <summary>
        /// Only a change to false does anything. It goes back from the warning page in full
        /// display, and only while this control is visible, so a hidden control makes no page
        /// change.
        /// </summary>
        private static void IsResultValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            bool result = (bool)(e.NewValue ?? true);

            if (result == false)
            {
                if (WixInstallBA.WixInstallBA.SetupModel.Display == Display.Full)
                {
                    WarningUserControl warningUserControl1 = d as WarningUserControl;
                    if (warningUserControl1 != null)
                    {
                        if (warningUserControl1.IsVisible )
                            WixInstallBA.WixInstallBA.SetupView.ButtonClick_PageChange_ModalBack(warningUserControl1, new RoutedEventArgs(), warningUserControl1.WarningPage, true);
                    }
                }
            }
        }

        private void Button_Click_WarningPageDone(object sender, RoutedEventArgs e)
        {
            // Clicks while the warning page is hidden do nothing. Otherwise the view goes back to
            // the page saved when the warning was shown.
            if (WarningPage.IsVisible)
            {
                WixInstallBA.WixInstallBA.SetupView.ButtonClick_PageChange_Modal(sender, e, _parentPage, true);
            }
        }

        private void ButtonClick_PageChange_Cancel(object sender, System.Windows.RoutedEventArgs e)
        {
            WixInstallBA.WixInstallBA.SetupView.ButtonClick_PageChange_Cancel(sender, e);
        }

        private void WarningPage_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // when WarningPage is visible or not
            // we need wait for user's action before continuing engine progress
            try
            {
                // A visible page resets the shared event, so engine callbacks block. A hidden page
                // sets the event, which releases any callbacks that are waiting.
                bool newValue = (bool)e.NewValue;
                if (newValue)
                {
                    WixInstallBA.WixInstallBA.SetupModel.Engine.Log(LogLevel.Standard, "Set WaitWarningStart for User to select Warning Option");
                    s_resetWarningHoldProgressEvent.Reset();
                }
                else
                {
                    WixInstallBA.WixInstallBA.SetupModel.Engine.Log(LogLevel.Standard, "Set WaitWarningComplete for User to select Warning Option");
                    s_resetWarningHoldProgressEvent.Set();
                }
            }
            catch
            {
                // Any failure here also releases waiting callbacks, so they are not left blocked.
                s_resetWarningHoldProgressEvent.Set();
            }
        }

        /// <summary>
        /// The engine events call this method. It reads Visibility on the page's own thread through
        /// Dispatcher.Invoke, and if the page is Visible it blocks on the shared event until the
        /// event is set. For example, if the page is hidden 2500 ms after the wait starts, the log
        /// reads WaitWarningCompleted : 2500ms.
        /// </summary>
        private void WaitForCancelPageSelection()
        {
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Reset();
            if (stopWatch.IsRunning)
                stopWatch.Stop();

            bool isWarningVisible = (bool)WarningPage.Dispatcher.Invoke(new Func<bool>(() => WarningPage.Visibility == Visibility.Visible));
            if (isWarningVisible)
            {
                stopWatch.Start();
                WixInstallBA.WixInstallBA.SetupModel.Engine.Log(LogLevel.Standard, "WaitWarningStarted");
                s_resetWarningHoldProgressEvent.WaitOne();
            }
            // The stopwatch runs only when a wait took place, so the completion line is logged
            // only after an actual wait.
            if (stopWatch.IsRunning)
            { 
                stopWatch.Stop(); 
                WixInstallBA.WixInstallBA.SetupModel.Engine.Log(LogLevel.Standard, string.Format("WaitWarningCompleted : {0}ms", stopWatch.ElapsedMilliseconds));
            }
        }
    }
}
