/*
 * Tray menu entry exported as IMenu (Type "User", Order 1) that records a portal-link feature use
 * and opens the portal address.
 */
using System.ComponentModel.Composition;
using Bentley.Connect.Client.Menus.Interface;
using Bentley.Connect.Client.Properties;
using Bentley.Discovery.Buddi.Client;
using System.Diagnostics;
using System;
using Bentley.Connect.Client.Framework;

namespace Bentley.Connect.Client.Menus.SystemTray
{
    /// <summary>
    /// ConnectDashboardMenu class
    /// </summary>
    [Export(typeof(IMenu))]
    [ExportMetadata("Type", "User")]
    [ExportMetadata("Order", 1)]
    class ConnectDashboardMenu : MenuBase
    {
        public override string Name
        {
            get { return "NotificationMenu_Connect"; }
        }

        protected override void Initialize()
        {
            base.Initialize();
            rootMenuItem.Text = Resources.NotificationMenu_Connect;
            rootMenuItem.Name = Name;

            rootMenuItem.Click += Dashboard_Click;
        }

        private void Dashboard_Click(object sender, EventArgs e)
        {
            // The URL is fetched on each click rather than at initialization.
            string urlAddress = URLManager.GetConnectPortalUrl();
            Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_LinkClicked_MyPortal);
            // Process.Start with a URL hands it to the shell, which opens it with the default
            // handler for that address.
            Process.Start(urlAddress);
        }
    }
}
