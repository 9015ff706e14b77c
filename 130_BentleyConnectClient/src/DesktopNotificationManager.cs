// The client's desktop alerts, written from their callers (App, the main-page header and applications view
// models): each alert has a known id (KnownDnids) in a group (DesktopNotificationGroups), shows as the tray
// icon's balloon for the given time, and runs its action when clicked. Clearing a group drops its alert.
using System;
using System.Windows.Forms;

namespace Bentley.Connect.Client
{
    public enum DesktopNotificationGroups { General, Notification, Update, Trial }

    public enum KnownDnids
    {
        Generic_Message,
        New_Notification,
        New_Notifications,
        New_Update,
        Trial_Expiring,
        PersonalPublishing_Disabled
    }

    public static class DesktopNotificationManager
    {
        static readonly object s_lock = new object();
        static KnownDnids? s_shown;
        static Action s_onClick;

        public static DesktopNotificationGroups GroupOf(KnownDnids dnid)
        {
            switch (dnid)
            {
                case KnownDnids.New_Notification:
                case KnownDnids.New_Notifications: return DesktopNotificationGroups.Notification;
                case KnownDnids.New_Update: return DesktopNotificationGroups.Update;
                case KnownDnids.Trial_Expiring: return DesktopNotificationGroups.Trial;
                default: return DesktopNotificationGroups.General;
            }
        }

        public static void ShowAlert(KnownDnids dnid, string title, string message, int durationMilliseconds, Action onClick = null)
        {
            NotifyIcon icon = (System.Windows.Application.Current as App)?.NotifyIcon;
            lock (s_lock)
            {
                s_shown = dnid;
                s_onClick = onClick;
            }
            if (icon == null)
                return;
            icon.BalloonTipClicked -= OnClicked;
            icon.BalloonTipClicked += OnClicked;
            icon.ShowBalloonTip(durationMilliseconds, title ?? "", string.IsNullOrEmpty(message) ? (title ?? "") : message, ToolTipIcon.Info);
        }

        public static void ClearAlertGroup(DesktopNotificationGroups group)
        {
            lock (s_lock)
            {
                if (s_shown.HasValue && GroupOf(s_shown.Value) == group)
                {
                    s_shown = null;
                    s_onClick = null;
                }
            }
        }

        static void OnClicked(object sender, EventArgs e)
        {
            Action action;
            lock (s_lock)
            {
                action = s_onClick;
                s_shown = null;
                s_onClick = null;
            }
            action?.Invoke();
        }
    }
}
