/*
 * Base for the tray menu entries: each derived menu sets up one root ToolStripMenuItem in its
 * Initialize override and exposes it through ToolStripItem, while IsEnabled reads and writes that
 * item's Enabled flag.
 */
using System;
using System.Drawing;
using System.Windows.Interop;
using System.Windows.Forms;

using Bentley.Connect.Client.Properties;
using Bentley.Connect.Client.ViewModel;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.Client.Menus.Interface;

namespace Bentley.Connect.Client.Menus
{
    internal class MenuBase : IMenu
    {

        public virtual string Name
        {
            get { return string.Empty; }
        }
        public ToolStripItem ToolStripItem
        {
            get { return rootMenuItem; }
        }
        public bool IsEnabled
        {
            get
            {
                return ToolStripItem.Enabled;
            }
            set
            {
                if (ToolStripItem != null)
                    ToolStripItem.Enabled = value;
            }
        }

      
        /// <summary>
        /// Initialize in this class replaces this instance during construction.
        /// </summary>
        protected ToolStripMenuItem rootMenuItem = new ToolStripMenuItem();

        /// <summary>
        /// Default cTor
        /// </summary>
        internal MenuBase()
        {
            // Initialize is virtual, so a derived override runs here, from the base constructor,
            // before the body of any derived constructor.
            Initialize();
        }

        /// <summary>
        /// Initialize the sub menu items to their default state
        /// </summary>
        protected virtual void Initialize()
        {
            rootMenuItem = new ToolStripMenuItem();
            rootMenuItem.Image = null;
        }

        /// <summary>
        /// Add a submenu item to tis MenuBase instance
        /// </summary>
        protected void AddSubMenuItem(string resourceStringName, string displayString, EventHandler eventHandler)
        {
            // The visible text falls back to resourceStringName when displayString is null or
            // empty, e.g. ("Menu_Exit", null, h) shows "Menu_Exit".
            ToolStripMenuItem menuItem = new ToolStripMenuItem(String.IsNullOrEmpty(displayString) ?  resourceStringName : displayString);
            menuItem.Image = null;
            if (eventHandler != null)
                menuItem.Click += eventHandler.Invoke;
            // Name is resourceStringName whichever text was shown.
            menuItem.Name = resourceStringName;
            rootMenuItem.DropDownItems.Add(menuItem);
        }
    }
}
