/*
 * Adds a system-tray menu entry, exported through MEF as an IMenu with Type and Order metadata,
 * that brings up the application's configuration window. Initialize labels the root item and hooks
 * its click. The handler keeps the window on the App instance, so a later click reuses any window
 * already stored there instead of opening another.
 */
using System;
using System.Windows;

using Bentley.Connect.Client.Views;
using System.ComponentModel.Composition;
using Bentley.Connect.Client.Menus.Interface;
using Bentley.Connect.Client.Properties;

namespace Bentley.Connect.Client.Menus.SystemTray
{
    [ExportMetadata("Type", "User"), ExportMetadata("Order", 4)]
    [Export(typeof(IMenu))]
    class ConfigurationMenu : MenuBase
    {
        public override string Name
        {
            get { return "NotificationMenu_Configuration"; }
        }

        protected override void Initialize()
        {
            base.Initialize();
            this.rootMenuItem.Text = Resources.NotificationMenu_Configuration;
            this.rootMenuItem.Name = Name;

            this.rootMenuItem.Click += new EventHandler(itemChannels_Click);
        }

        private static void itemChannels_Click(object sender, EventArgs e)
        {
            try
            {
                App thisApplication = Application.Current as App;
                if (null == thisApplication.Configuration)
                {
                    thisApplication.Configuration = new Configuration();
                    // ShowDialog blocks until the window closes, so this click handler does not
                    // return while the dialog is open.
                    thisApplication.Configuration.ShowDialog();
                }
                else
                {
                    if (thisApplication.Configuration.Visibility != Visibility.Visible)
                        thisApplication.Configuration.Visibility = Visibility.Visible;
                    thisApplication.Configuration.Activate();
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a null result from the App cast, is only written to the
                // console.
                Console.WriteLine(ex.Message);
            }
        }
    }
}
