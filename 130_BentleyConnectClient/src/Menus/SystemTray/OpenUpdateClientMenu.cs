/*
 * Adds a user menu entry that records a check-for-update feature use and then starts the update
 * client. Initialize sets up the inherited root item and wires its click to the static launch
 * handler.
 */
using System;
using System.Windows.Forms;

using Bentley.Update.Client;
using System.ComponentModel.Composition;
using Bentley.Connect.Client.Menus.Interface;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.Client.Properties;

namespace Bentley.Connect.Client.Menus.SystemTray
{
    /// <summary>
    /// Exported as an IMenu with metadata Type User and Order 3.
    /// </summary>
    [ExportMetadata("Type", "User"), ExportMetadata("Order", 3)]
    [Export(typeof(IMenu))]
    class OpenUpdateClientMenu : MenuBase
    {
        public override string Name
        {
            get { return "NotificationMenu_OpenUpdateClient"; }
        }

        protected override void Initialize()
        {
            base.Initialize();
            this.rootMenuItem.Text = Resources.NotificationMenu_OpenUpdateClient;
            this.rootMenuItem.Name = Name;

            this.rootMenuItem.Click += new EventHandler(LaunchUpdateClient);
        }
             
        private static void LaunchUpdateClient(object sender, EventArgs e)
        {
            // Feature tracking is skipped when no manager exists, but the update client is
            // launched either way.
            if (Manager.GetManager() != null)
                Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_Options_CheckForUpdate);
            
            Utils.LaunchUpdateClient(CallingAgent.UpdateClient);
        }             
    }
}
