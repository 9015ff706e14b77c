/*
 * Builds ToolStrip items from AUICommandItem models: a split button that mirrors one command item
 * and lists its children in its drop-down, and helpers that turn a command item list into a
 * context menu. ECMenuHelper.CreateMenuItem is the recursion point. It makes a separator or a
 * ContextMenuItem, fills the latter's drop-down by calling back into AddMenuItems with the item's
 * children, and wires the click handler only to leaves. The split button uses the same
 * CreateMenuItem for its drop-down entries, so one EventHandler serves its main button and every
 * leaf entry.
 */
using System;

using System.Drawing;
using System.Windows.Forms;

using Bentley.EC.AbstractUI;
using Bentley.EC.Presentation.Image;
using Bentley.ECSystem.Repository;
using Bentley.Exceptions;

namespace Bentley.EC.Controls
{
    public class ToolBarSplitButton : ToolStripSplitButtonCheckable, IToolBarCommandItem
    {
        AUICommandItem                      m_commandItem;
        AUICommandItem.UpdatedEventHandler  m_handler;

        #region Constructors
        public ToolBarSplitButton(AUICommandItem commandItem, EventHandler handler)
        {
            if (commandItem == null)
                throw new System.NullReferenceException();

            m_commandItem = commandItem;
            m_handler = new AUICommandItem.UpdatedEventHandler(OnUpdated);
            m_commandItem.Updated += m_handler;

            // Attached to ButtonClick, which fires for the main part of the split button only; the
            // same handler goes to the drop-down entries built below.
            ButtonClick += handler;

            // Children are added once, at construction; a later change to commandItem.Items or to
            // CommandItem does not rebuild the drop-down.
            foreach (AUICommandItem commandItem1 in commandItem.Items)
            {
                DropDownItems.Add(ECMenuHelper.CreateMenuItem(commandItem1, handler)); 
            }

            Update();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets / sets the CommandItem.
        /// </summary>
        public AUICommandItem CommandItem
        {
            get
            {
                return m_commandItem;
            }

            set
            {
                if (m_commandItem != value)
                {
                    m_commandItem.Updated -= m_handler;
                    m_commandItem = value;
                    m_commandItem.Updated += m_handler;
                    Update();
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Updates the display based on the data in the AUICommandItem Model.
        /// </summary>
        public void Update()
        {
            this.Enabled = m_commandItem.Enabled;
            this.Text = m_commandItem.Label;
            this.Visible = m_commandItem.Visible;
            Checked = m_commandItem.Checked;

                // When the args hold a non-null Image under ImageID, the button switches to
                // image-only display; otherwise the display style and image are left as they were.
                if (null != m_commandItem.CommandArgs && 
                        m_commandItem.CommandArgs.ContainsKey(m_commandItem.ImageID))
                {
                    Image image = (Image)m_commandItem.CommandArgs[m_commandItem.ImageID];
                    if (null != image)
                    {
                        this.DisplayStyle = ToolStripItemDisplayStyle.Image;
                        this.Image = image;
                    }
                }

            if (m_commandItem.IsSeparator)
                this.Text = LocalizedStrings.Dash;
        }
        #endregion

        #region EventHandlers
        public void OnUpdated(AUICommandItem item)
        {
            Update();
        }
        #endregion
    }

    public class ECMenuHelper
    {
        /// <summary>
        /// Returns a new strip filled from list, with handler attached to every leaf item; the
        /// argument checks happen in AddMenuItems.
        /// </summary>
        public static ContextMenuStrip CreateContextMenuStrip (AUICommandItemList list, EventHandler handler)
        {
            ContextMenuStrip contextMenuStrip = new ContextMenuStrip ();
            AddMenuItems (contextMenuStrip, list, handler);
            return contextMenuStrip;
        }

        /// <summary>
        /// Add menu items to a context menu
        /// </summary>
        /// <param name="contextMenu"></param>
        /// <param name="list"></param>
        /// <param name="handler"></param>
        public static void AddMenuItems(ToolStrip contextMenu, AUICommandItemList list, EventHandler handler)
        {
            // A null strip or list is rejected through ThrowingPolicy before any item is added.
            if (null == contextMenu)
                throw ThrowingPolicy.Apply(new ArgumentNullException("contextMenu"));
            if (null == list)
                throw ThrowingPolicy.Apply(new ArgumentNullException("list"));

            foreach (AUICommandItem commandItem in list)
            {
                contextMenu.Items.Add(CreateMenuItem(commandItem, handler));
            }
        }

        /// <summary>
        /// Add items to a ContextMenuItem
        /// </summary>
        /// <param name="toolStripMenuItem"></param>
        /// <param name="list"></param>
        /// <param name="handler"></param>
        private static void AddMenuItems(ToolStripMenuItem toolStripMenuItem, AUICommandItemList list, EventHandler handler)
        {
            // Unlike the public overload, this makes no null checks. It is reached only from
            // CreateMenuItem with a ContextMenuItem, which derives from ToolStripMenuItem, so the
            // children go into its DropDownItems.
            foreach (AUICommandItem commandItem in list)
            {
                toolStripMenuItem.DropDownItems.Add(CreateMenuItem(commandItem, handler));
            }
        }

        /// <summary>
        /// Creates an appropriate ToolStripItem given a AUICommandItem
        /// </summary>
        /// <param name="commandItem"></param>
        /// <param name="handler"></param>
        static internal ToolStripItem CreateMenuItem(AUICommandItem commandItem, EventHandler handler)
        {
            // Separators become plain ToolStripSeparator instances that are not bound to the
            // model, so they do not follow later Updated events.
            if (commandItem.IsSeparator)
            {
                return new ToolStripSeparator();
            }
            else
            {
                ContextMenuItem menu = new ContextMenuItem(commandItem);

                // Add any child items to the ContextMenuItem

                AddMenuItems(menu, commandItem.Items, handler);

                // Only items without children respond to clicks; an item with children acts as a
                // submenu. For example, a command with three sub-commands gets three drop-down
                // entries and no click handler of its own.
                if (commandItem.Items.Count == 0)
                {
                    menu.Click += new EventHandler(handler.Invoke);
                }

                return menu;
            }
        }
    }
}
