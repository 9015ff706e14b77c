/*
 * Adds a tray menu entry, exported through MEF as a user menu with order 6. Clicking it records a
 * feature-usage mark and then opens the portal URL with the default handler.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using Bentley.Connect.Client.Menus.Interface;
using Bentley.Connect.Client.Framework;
using Bentley.Discovery.Buddi.Client;

namespace Bentley.Connect.Client.Menus.SystemTray
{
    [System.ComponentModel.Composition.Export(typeof(IMenu))]
    [ExportMetadata("Type", "User")]
    [ExportMetadata("Order", 6)]
    class LinksMenu : MenuBase
    {
        public override string Name
        {
            get
            {
                return "NotificationMenu_Connect";
            }
        }

        protected override void Initialize()
        {
            base.Initialize();
            rootMenuItem.Text = Properties.Resources.NotificationMenu_Connect;
            // The item takes the same key string that the Name property returns.
            rootMenuItem.Name = Name;
            rootMenuItem.Click += Dashboard_Click;
        }

        private void Dashboard_Click(object sender, EventArgs e)
        {
            string url = URLManager.GetConnectPortalUrl();
            // The mark is recorded before Process.Start, so the click is counted even if launching
            // the URL throws.
            Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_LinkClicked_MyPortal);
            Process.Start(url);
        }
    }
}
