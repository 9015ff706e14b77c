/*
 * Tray menu entry exported through MEF as IMenu, with metadata Type "HelpInfo" and Order 3, that
 * shows the About information when clicked.
 */
using System;
using Bentley.Connect.Client.Properties;
using System.Windows;

using Microsoft.Practices.ServiceLocation;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.Client.ViewModel;
using Bentley.Connect.Client.Views;
using Bentley.Connect.Client.Menus.Interface;
using System.ComponentModel.Composition;
using Bentley.Select.Shareable;

namespace Bentley.Connect.Client.Menus.SystemTray
{
    /// <summary>
    /// AboutMenu class
    /// </summary>
    [Export(typeof(IMenu))]
    [ExportMetadata("Type", "HelpInfo")]
    [ExportMetadata("Order", 3)]
    class AboutMenu : MenuBase
    {
        public override string Name
        {
            get { return "NotificationMenu_About"; }
        }

        /// <summary>
        /// base.Initialize must run first because it creates the root item that the following lines
        /// configure, and the Click handler is attached to that new item.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            rootMenuItem.Text = Resources.Main_Menu_About;
            rootMenuItem.Name = Name;

            rootMenuItem.Click += About_Click;
        }

        private void About_Click(object sender, EventArgs e)
        {
            // Before a successful login, the About view is shown in a modal message box owned by
            // the main window; after login, the header view model's OpenAboutCommand handles it
            // instead.
            if (!Manager.GetManager().UserLoginSucceeded)
            {
                CustomizableMessageBox msgBox = new CustomizableMessageBox(Application.Current.MainWindow, null, Resources.About_Title)
                {
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                };

                // The view is sized to the main window's width.
                var about = new About
                {
                    Width = Application.Current.MainWindow.Width
                };

                msgBox.AddUIElement(about);
                msgBox.AddButton(Resources.CloseButton, (o, ev) =>
                {
                    msgBox.Close();
                });
                // ShowDialog blocks until the Close button handler closes the box.
                msgBox.ShowDialog();
            }
            else
                ServiceLocator.Current.GetInstance<MainPageHeaderViewModel>().OpenAboutCommand.Execute(null);
        }
    }
}
