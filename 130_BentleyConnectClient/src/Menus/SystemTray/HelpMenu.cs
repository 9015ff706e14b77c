/*
 * Tray menu entry exported as IMenu (Type "HelpInfo", Order 0) whose click hands the opening of
 * help to the manager's OnOpenHelp.
 */
using System.ComponentModel.Composition;
using System;
using Bentley.Connect.Client.Menus.Interface;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.Client.Properties;

namespace Bentley.Connect.Client.Menus.SystemTray
{
    /// <summary>
    /// HelpMenu class
    /// </summary>
    [Export(typeof(IMenu))]
    [ExportMetadata("Type", "HelpInfo")]
    [ExportMetadata("Order", 0)]
    class HelpMenu : MenuBase
    {
        /// <summary>
        /// Name is also used as the root item's Name in Initialize.
        /// </summary>
        public override string Name
        {
            get { return "NotificationMenu_Help"; }
        }

        protected override void Initialize()
        {
            base.Initialize();
            rootMenuItem.Text = Resources.Main_Menu_Help;
            rootMenuItem.Name = Name;

            rootMenuItem.Click += Help_Click;
           
        }

        private void Help_Click(object sender, EventArgs e)
        {
            // What help is shown is decided by the manager; this handler adds nothing of its own.
            Manager.GetManager().OnOpenHelp();
       }
    }
}
