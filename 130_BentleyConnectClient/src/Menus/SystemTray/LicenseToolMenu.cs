/*
 * Tray menu entry exported as IMenu (Type "Licensing", Order 0) that records a feature use and
 * launches the license management tool in the current UI culture.
 */
using System.ComponentModel.Composition;
using System;
using Bentley.Connect.Client.Menus.Interface;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.Client.Properties;

namespace Bentley.Connect.Client.Menus.SystemTray
{
    [Export(typeof(IMenu))]
    [ExportMetadata("Type", "Licensing")]
    [ExportMetadata("Order", 0)]
    class LicenseToolMenu : MenuBase
    {
        public override string Name
        {
            // This Name matches the resource key Main_Menu_LicenseTool rather than using the
            // NotificationMenu_ prefix of the other tray entries.
            get { return "Main_Menu_LicenseTool"; }
        }

        protected override void Initialize()
        {
            base.Initialize();
            rootMenuItem.Text = Resources.Main_Menu_LicenseTool;
            rootMenuItem.Name = Name;

            rootMenuItem.Click += LicenseTool_Click;
        }

        private void LicenseTool_Click(object sender, EventArgs e)
        {
            Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_Profile_LicenseToolClick);
            // Uses the same culture argument form as the other launched tools, e.g.
            // "-culture:fr-FR".
            Utils.LaunchLicenseManagementTool(new string[] { "-culture:" + Bentley.Connect.Client.Framework.Manager.GetManager().UICulture.Name });
        }
    }
}
