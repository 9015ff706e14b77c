/*
 * Supplies a separator for the tray menu, exported through MEF as a user menu entry with order 0
 * and named sep1.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Forms;
using Bentley.Connect.Client.Menus.Interface;

namespace Bentley.Connect.Client.Menus.SystemTray
{
    [System.ComponentModel.Composition.Export(typeof(global::Bentley.Connect.Client.Menus.Interface.IMenu))]
    [ExportMetadata("Type", "User")]
    [ExportMetadata("Order", 0)]
    class MenuSeparator : IMenu
    {
        public string Name
        {
            get
            {
                return "sep1";
            }
        }

        public ToolStripItem ToolStripItem
        {
            get
            {
                // Each read builds a new separator, so every caller gets a distinct item rather
                // than a shared instance.
                ToolStripSeparator sep = new ToolStripSeparator();
                sep.Name = Name;
                return sep;
            }
        }
    }
}
