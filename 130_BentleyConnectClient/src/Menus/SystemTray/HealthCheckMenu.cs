/*
 * Tray menu entry exported as IMenu (Type "UserTool", Order 2) that records a feature use and
 * launches the license health check tool.
 */
using System.ComponentModel.Composition;
using System;
using Bentley.Connect.Client.Menus.Interface;
using Bentley.Connect.Client.Properties;
using Bentley.Connect.Client.Framework;

namespace Bentley.Connect.Client.Menus.SystemTray
{
    [Export(typeof(IMenu))]
    [ExportMetadata("Type", "UserTool")]
    [ExportMetadata("Order", 2)]
    class HealthCheckMenu : MenuBase
    {
        public override string Name
        {
            get { return "NotificationMenu_HealthCheck"; }
        }

        protected override void Initialize()
        {
            base.Initialize();
            rootMenuItem.Text = Resources.Main_Menu_HealthCheck;
            rootMenuItem.Name = Name;

            rootMenuItem.Click += HealthCheck_Click;
        }

        private void HealthCheck_Click(object sender, EventArgs e)
        {
            // Tracking is recorded before the launch, so the click is counted even if the launch
            // then fails.
            Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_Profile_HealthClick);
            // The tool receives the current UI culture as a single argument, e.g. culture en-US
            // gives "-culture:en-US".
            Utils.LaunchLicenseHealthCheck(new string[] { "-culture:" + Bentley.Connect.Client.Framework.Manager.GetManager().UICulture.Name });
        }

    }
}
