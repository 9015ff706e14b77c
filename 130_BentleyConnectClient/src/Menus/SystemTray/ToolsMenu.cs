/*
 * Adds a user Tools menu whose only sub-item opens the shared file transfer window. Initialize
 * labels the inherited root item and registers that sub-item. The click handler records feature
 * use, shows the window and logs any failure instead of letting it escape the click event.
 */
using System;
using System.Windows;

using Bentley.Connect.Client.Views;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using Bentley.Connect.Client.Menus.Interface;
using System.ComponentModel.Composition;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.Client.ViewModels;
using Bentley.Connect.Client.Properties;

namespace Bentley.Connect.Client.Menus.SystemTray
{    
    /// <summary>
    /// Exported as an IMenu with metadata Type User and Order 4.
    /// </summary>
    [ExportMetadata("Type", "User"), ExportMetadata("Order", 4)]
    [Export(typeof(IMenu))]
    class ToolsMenu : MenuBase
    {
        public override string Name
        {
            get { return "NotificationMenu_Tools"; }
        }

        protected override void Initialize()
        {
            base.Initialize();
            this.rootMenuItem.Text = Resources.NotificationMenu_Tools;
            this.rootMenuItem.Name = Name;
            
            AddSubMenuItem(Resources.NotificationMenu_ActiveTransfers, null, new EventHandler(this.activeTransfersMenu_Click));
        }
             
        private void activeTransfersMenu_Click(object sender, EventArgs e)
        {
            // Any exception, including one from Show or Activate, is caught and only its message
            // is logged, so a failed open leaves the menu usable.
            try
            {
                if (Manager.GetManager() != null)
                    Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_ShowTransferWindow);

                ViewOnWebViewModel.FileTransferWindow.Show();
                // Activate follows Show so that a window already open behind others is also
                // brought forward.
                ViewOnWebViewModel.FileTransferWindow.Activate();
            }
            catch (Exception ex)
            {
                LoggerManager.GetLogger().Error("Error displaying file transfer window: " + ex.Message);
            }            
        }
    }
}
