/*
 * Tray menu entry exported as IMenu (Type "UserTool", Order 1) that records a feature use and
 * starts the log collector unless one is already running in this user's session.
 */
using System.ComponentModel.Composition;
using System;
using System.Linq;
using Bentley.Connect.Client.Menus.Interface;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.Client.Properties;

namespace Bentley.Connect.Client.Menus.SystemTray
{
    [Export(typeof(IMenu))]
    [ExportMetadata("Type", "UserTool")]
    [ExportMetadata("Order", 1)]
    class LogCollectorMenu : MenuBase
    {
        public override string Name
        {
            get { return "NotificationMenu_LogCollector"; }
        }

        protected override void Initialize()
        {
            base.Initialize();
            rootMenuItem.Text = Resources.Main_Menu_LogCollector;
            rootMenuItem.Name = Name;

            rootMenuItem.Click += LogCollector_Click;
        }

        private void LogCollector_Click(object sender, EventArgs e)
        {
            Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_Profile_LogCollectorClick);
            // Limiting the check to the current session means a collector running for another
            // logged-on user does not block this one.
            int sessionId = System.Diagnostics.Process.GetCurrentProcess().SessionId;
            var processes =
                System.Diagnostics.Process.GetProcesses()
                    .Where(p => p.ProcessName.Contains("LogCollector") && p.SessionId == sessionId).ToArray();
            // When a match exists, the click does nothing beyond the tracking call.
            if (processes.Length == 0)
                Utils.LaunchLogCollector(new string[] { "-culture:" + Bentley.Connect.Client.Framework.Manager.GetManager().UICulture.Name });
        }
    }
}
