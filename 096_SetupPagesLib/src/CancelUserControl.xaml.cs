/*
 * Holds the bootstrapper's progress and MSI message callbacks while this control's cancel page is
 * visible. The Progress, ExecuteProgress and ExecuteMsiMessage handlers each call
 * WaitForCancelPageSelection, which blocks the calling thread on one static ManualResetEvent.
 * CancelPage_IsVisibleChanged resets that event when the page appears and sets it when the page
 * hides, and turns the view model's cancel flag off or on to match. The No button hands navigation
 * back to the setup view's modal-back handler.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Diagnostics;
using System.Threading;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using WixInstallBA;

namespace SetupPagesLib
{
    //
    // Interaction logic for CancelUserControl.xaml
    //
    public partial class CancelUserControl : UserControlBase
    {
        /// <summary>
        /// Starts signaled, so callbacks pass freely until the cancel page first becomes visible;
        /// being static, it is shared by every instance of this control.
        /// </summary>
        private static readonly ManualResetEvent s_resetCancelHoldProgressEvent = new ManualResetEvent(true);

        // Constructors
        public CancelUserControl()
        {
            InitializeComponent();

            // Note to WiX folks: These subscriptions need to be done last, to prevent race conditions in the Bootstrapper code.
            // When they are done first, the BA DLL may crash if loaded before the listenters in the Bootstapper code are set
            WixInstallBA.WixInstallBA.SetupModel.BootstrapperApplication.Progress += BootstrapperApplication_Progress;
            WixInstallBA.WixInstallBA.SetupModel.BootstrapperApplication.ExecuteProgress += BootstrapperApplication_ExecuteProgress;
            WixInstallBA.WixInstallBA.SetupModel.BootstrapperApplication.ExecuteMsiMessage += BootstrapperApplication_ExecuteMsiMessage;
        }

        // Event Handlers

        // Event Handlers
        #region Button Events


        #region Back Page Events
        protected virtual void ButtonClick_PageChange_CancelNo(object sender, RoutedEventArgs e)
        {
            WixInstallBA.WixInstallBA.SetupView.ButtonClick_PageChange_ModalBack(sender, e, CancelPage, true);
        }
        #endregion
        #region UserControl Header Actions

        //Wait for this User Control to Ready to Cancel Page
        private void BootstrapperApplication_Progress(object sender, ProgressEventArgs e)
        {
            WaitForCancelPageSelection();
        }
        private void BootstrapperApplication_ExecuteMsiMessage(object sender, ExecuteMsiMessageEventArgs e)
        {
            WaitForCancelPageSelection();
        }
        private void BootstrapperApplication_ExecuteProgress(object sender, ExecuteProgressEventArgs e)
        {
            WaitForCancelPageSelection();
        }

        #endregion

        #endregion

        #region Event Henlders

        private void CancelPage_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // NewValue carries the new IsVisible value as a boxed bool.
                bool isVB = (bool)e.NewValue;
                if (isVB == true)
                {
                    WixInstallBA.WixInstallBA.SetupModel.Engine.Log(LogLevel.Standard, "Set WaitCancelStart for User to select Cancel Option");
                    // After Reset, any callback that reaches WaitOne blocks until the page is
                    // hidden again.
                    s_resetCancelHoldProgressEvent.Reset();
                    WixInstallBA.WixInstallBA.SetupViewModel.IsCancelEnabled = false;
                }
                else
                {
                    WixInstallBA.WixInstallBA.SetupModel.Engine.Log(LogLevel.Standard, "Set WaitCancelComplete for User to select Cancel Option");
                    s_resetCancelHoldProgressEvent.Set();
                    WixInstallBA.WixInstallBA.SetupViewModel.IsCancelEnabled = true;
                }

                // Once an apply has completed with error, cancel stays disabled whichever way
                // visibility changed.
                if (WixInstallBA.WixInstallBA.SetupViewModel.InstallState == InstallState.ApplyCompleteWithError)
                    WixInstallBA.WixInstallBA.SetupViewModel.IsCancelEnabled = false;
                    
            }
            catch
            {
                // On any exception the event is set, so a blocked callback thread is released
                // rather than left waiting.
                s_resetCancelHoldProgressEvent.Set();
            }
        }

        //Hold progress while the User is on the Cancel page
        private void WaitForCancelPageSelection()
        {
            Stopwatch flag = new Stopwatch();
            flag.Reset();
            if (flag.IsRunning)
                flag.Stop();


            // Dispatcher.Invoke reads Visibility on the control's own thread, since these handlers
            // may be called from another thread.
            if ((Visibility)CancelPage.Dispatcher.Invoke(new Func<Visibility>(() => CancelPage.Visibility)) == Visibility.Visible)
            {
                flag.Start();
                WixInstallBA.WixInstallBA.SetupModel.Engine.Log(LogLevel.Standard, "WaitCancelStarted");
                // Returns at once if the event is already set; otherwise it waits until the page
                // is hidden.
                s_resetCancelHoldProgressEvent.WaitOne();
            }

            // The stopwatch runs only when the wait branch was taken, so elapsed time is logged
            // only for held callbacks.
            if (flag.IsRunning)
            {
                flag.Stop();
                WixInstallBA.WixInstallBA.SetupModel.Engine.Log(LogLevel.Standard, string.Format("WaitCancelCompleted : {0}", flag.ElapsedMilliseconds));
            }
        }
        #endregion
    }
}
