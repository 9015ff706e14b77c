// Written from its caller (TaskBarUpdateNotification, shown by MainAppWindow): a small window above the taskbar
// that a notification shows for StayOpenMilliseconds, then hides; ForceHidden hides it at once.
using System;
using System.Windows;
using System.Windows.Threading;

namespace WPFTaskbarNotifier
{
    public class TaskbarNotifier : Window
    {
        readonly DispatcherTimer m_stayOpenTimer = new DispatcherTimer();

        public TaskbarNotifier()
        {
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            Topmost = true;
            SizeToContent = SizeToContent.WidthAndHeight;
            m_stayOpenTimer.Tick += (s, e) => ForceHidden();
        }

        public int StayOpenMilliseconds { get; set; } = 1000;

        /// <summary>Shows the window at the bottom right of the work area for StayOpenMilliseconds.</summary>
        public void Notify()
        {
            m_stayOpenTimer.Stop();
            Show();
            UpdateLayout();
            Left = SystemParameters.WorkArea.Right - ActualWidth;
            Top = SystemParameters.WorkArea.Bottom - ActualHeight;
            m_stayOpenTimer.Interval = TimeSpan.FromMilliseconds(StayOpenMilliseconds);
            m_stayOpenTimer.Start();
        }

        public void ForceHidden()
        {
            m_stayOpenTimer.Stop();
            Hide();
        }
    }
}
