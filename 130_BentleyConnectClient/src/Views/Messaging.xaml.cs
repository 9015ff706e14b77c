/*
 * Window that hosts the login, license-agreement and view-on-web panels and shows one of them at a
 * time. It behaves differently when App.IsCitrixRunning is true. Normally closing and minimizing
 * just hide it, while under Citrix it stays in the taskbar, closing minimizes it, and loading adds
 * a jump-list task that kills the process. On load it also moves to the bottom-right of the
 * primary working area, converting device pixels to WPF units with the window's DPI scale.
 * StartWait and StopWait toggle the content's enabled state, a loading adorner and the main
 * window's cursor together, so calls should be paired.
 */
using System;
using Bentley.Cloud.ThickClient.Util;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows;

using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Interop;
using System.Windows.Shell;
using System.Windows.Threading;
using System.Windows.Controls;
using Bentley.Select.Shareable;

namespace Bentley.Connect.Client.Views
{
    /// <summary>
    /// Interaction logic for Messaging.xaml
    /// </summary>
    public partial class Messaging : System.Windows.Window
    {
        /// <summary>
        /// Selects which panel SwitchView makes visible; the other two are collapsed.
        /// </summary>
        public enum MessageWindowView
        {
            LOGIN,
            LicenseAgreement,
            ViewOnWeb
        }

        public Messaging()
        {
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(Messaging_Loaded);

            //in case of terminal server or csitrix setup, always stay in taskbar
            App app = System.Windows.Application.Current as App;
            // Only under Citrix does the window appear in the taskbar; there it is minimized
            // instead of hidden, so the taskbar button is how the user gets it back.
            ShowInTaskbar = app.IsCitrixRunning;
        }

        protected override void OnStateChanged(EventArgs e)
        {
            base.OnStateChanged(e);

            // Outside Citrix a minimize hides the window completely; under Citrix it stays
            // minimized in the taskbar.
            if (WindowState == WindowState.Minimized)
            {
                App app = System.Windows.Application.Current as App;
                if (!app.IsCitrixRunning)
                {
                    Hide();
                }
            }
            else
            {
                // Records the last state that was not Minimized, that is Normal or Maximized.
                m_storedWindowState = WindowState;
            }
        }

        private WindowState m_storedWindowState = WindowState.Normal;

        void Messaging_Loaded(object sender, RoutedEventArgs e)
        {
        }


        public void StartWait()
        {
            LoggerManager.GetLogger().Trace("Entering StartWait");

            // Disabling the root content blocks input to every child control while the adorner is
            // visible.
            EnableScreen(false);
            LoadingAdorner.IsAdornerVisible = true;
            // The cursor is set on Application.Current.MainWindow, which is not necessarily this
            // window.
            System.Windows.Application.Current.MainWindow.Cursor = System.Windows.Input.Cursors.Wait;

            LoggerManager.GetLogger().Trace("Leaving StartWait");
        }

        public void StopWait()
        {
            LoggerManager.GetLogger().Trace("Entering StopWait");

            EnableScreen(true);
            LoadingAdorner.IsAdornerVisible = false;
            System.Windows.Application.Current.MainWindow.Cursor = System.Windows.Input.Cursors.Arrow;

            LoggerManager.GetLogger().Trace("Leaving StopWait");
        }

        private void EnableScreen(bool enable)
        {
            // The root content is cast to UIElement; when there is no content, nothing is toggled.
            if (null != Content)
                ((UIElement)Content).IsEnabled = enable;
        }

        /// <summary>
        /// Switch the current view
        /// </summary>
        /// <param name="mwv">The view to show.</param>
        public void SwitchView(Messaging.MessageWindowView mwv)
        {
            LoggerManager.GetLogger().Trace("In SwitchView");

            try
            {
                switch (mwv)
                {
                    case MessageWindowView.LOGIN:
                        {
                            LoggerManager.GetLogger().Trace("Switching to LOGIN view");

                            LoginControl.Visibility = Visibility.Visible;
                            // The login control is refreshed only after an explicit sign-out was
                            // detected; otherwise it keeps its current state.
                            if (Framework.Manager.GetManager().ExplicitSignOutDetected)
                                LoginControl.Update();
                            ViewOnWeb.Visibility = Visibility.Collapsed;
                            LicenseAgreement.Visibility = Visibility.Collapsed;

                            break;
                        }
                    case MessageWindowView.LicenseAgreement:
                        {
                            LoggerManager.GetLogger().Trace("Switching to License Window");

                            LoginControl.Visibility = Visibility.Collapsed;
                            ((ViewModels.LoginControlViewModel)LoginControl.DataContext).StopWait();
                            ViewOnWeb.Visibility = Visibility.Collapsed;
                            LicenseAgreement.Visibility = Visibility.Visible;

                            break;
                        }

                    case MessageWindowView.ViewOnWeb:
                        {
                            LoggerManager.GetLogger().Trace("Switching to ViewOnWeb Window");

                            LoginControl.Visibility = Visibility.Collapsed;
                            ((ViewModels.LoginControlViewModel)LoginControl.DataContext).StopWait();
                            ViewOnWeb.Visibility = Visibility.Visible;
                            LicenseAgreement.Visibility = Visibility.Collapsed;

                            break;
                        }
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                // Any exception, including a failed DataContext cast, is only logged; visibility
                // changes made before the failure remain in place.
                LoggerManager.GetLogger().Error("Error from SwitchView - {0}", e.PrintAllExceptions());
            }
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            LoggerManager.GetLogger().Debug("Available screens:");
            foreach (Screen screen in System.Windows.Forms.Screen.AllScreens)
            {
                LoggerManager.GetLogger().Debug("Screen {0}", screen.ToString());
            }

            double pixelXScale;
            double pixelYScale;
            // M11 and M22 of the device transform give the DPI scale, e.g. 1.0 at 96 DPI and 1.5
            // at 144 DPI.
            TransformToPixels(this, out pixelXScale, out pixelYScale);
            LoggerManager.GetLogger().Debug("Scaling X,Y ({0}, {1})", pixelXScale, pixelYScale);

            // WorkingArea is in device pixels, so dividing by the scale converts to WPF units
            // before subtracting the window size, e.g. 1920 px at scale 1.5 is 1280 units, and a
            // 400-unit-wide window gets Left 880.
            Left = (int)(SystemInformation.WorkingArea.Size.Width / pixelXScale - ActualWidth);
            Top = (int)(SystemInformation.WorkingArea.Size.Height / pixelYScale - ActualHeight);

            LoggerManager.GetLogger().Debug("Moving window to - ({0},{1})", Top, Left);

            App app = System.Windows.Application.Current as App;
            if (app.IsCitrixRunning)
            {
                // Under Citrix closing only minimizes the window, so this jump-list task is the
                // way to end the process.
                AddJumpTaskKillTask();
            }
            
        }

        private void AddJumpTaskKillTask()
        {
            JumpTask jt = new JumpTask()
            {
                ApplicationPath = "TASKKILL",
                Title = Bentley.Connect.Client.Properties.Resources.QuitApplication,
                Description = Bentley.Connect.Client.Properties.Resources.QuitApplication,
                Arguments = string.Format("/PID {0} /F", Process.GetCurrentProcess().Id),
            };

            JumpList jl = new JumpList();
            jl.JumpItems.Add(jt);
            // Turning off the frequent and recent categories leaves the quit task as the only
            // entry.
            jl.ShowFrequentCategory = false;
            jl.ShowRecentCategory = false;

            // Setting the list on the application replaces any jump list it already had.
            JumpList.SetJumpList(System.Windows.Application.Current, jl);            
        }

        private void TransformToPixels(System.Windows.Media.Visual visual, out double pixelXScale, out double pixelYScale)
        {
            Matrix transformToDevice;
            var source = PresentationSource.FromVisual(visual);

            // A window that has not been shown has no presentation source, so a temporary
            // HwndSource is created only to read the device transform and is disposed straight
            // away.
            if (null != source)
            {
                transformToDevice = source.CompositionTarget.TransformToDevice;
            }
            else
            {
                using (var src = new HwndSource(new HwndSourceParameters()))
                {
                    transformToDevice = src.CompositionTarget.TransformToDevice;
                }
            }

            pixelXScale = transformToDevice.M11;
            pixelYScale = transformToDevice.M22;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing is always cancelled, so the user never actually closes this window; it is
            // minimized under Citrix and hidden otherwise.
            e.Cancel = true;
            App app = System.Windows.Application.Current as App;
            if (app.IsCitrixRunning)
            {
                //in case of terminal server or csitrix setup, always minimize
                WindowState = WindowState.Minimized;
            }
            else
            {
                Hide();
            }
        }
    }
}
