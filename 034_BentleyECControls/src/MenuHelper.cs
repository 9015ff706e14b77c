using System;
using Bentley.EC.AbstractUI;
using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    ///<summary>Simple class for a context menu item</summary>
    public class ContextMenuItem : ToolStripMenuItem, IToolBarCommandItem
    {
        #region Private fields

        private AUICommandItem m_commandItem;
        private AUICommandItem.UpdatedEventHandler m_handler;

        #endregion Private fields

        #region Constructors

        /// <summary>
        /// Creates an instance of the <see cref="ContextMenuItem"/> class
        /// </summary>
        /// <param name="commandItem">The command item from which to initialize the menu item</param>
        public ContextMenuItem(AUICommandItem commandItem)
        {
            if (commandItem == null)
            {
				throw Exceptions.ThrowingPolicy.Apply(new NullReferenceException("commandItem"));
            }

            m_commandItem = commandItem;

            // this keeps the handle alive so that GC doesn't kill it.
            // otherwise, we'd get spurious calls from WPF
            m_handler = new AUICommandItem.UpdatedEventHandler(OnUpdated);
            m_commandItem.Updated += m_handler;

            // Copies the command's current state once; after this, only Updated events refresh the
            // item.
            Update();
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Gets/Sets the <see cref="AUICommandItem"/> that is displayed in the <see cref="ContextMenu"/>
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
                    // The Updated subscription moves to the replacement item, which is also
                    // refreshed once here. Assigning null throws.
                    m_commandItem.Updated -= m_handler;
                    m_commandItem = value;
                    m_commandItem.Updated += m_handler;
                    Update();
                }
            }
        }

        #endregion Public Properties

        #region Private Methods

        private void Update()
        {
            Enabled = m_commandItem.Enabled;
            Text = m_commandItem.Label;
            Visible = m_commandItem.Visible;
         
            Checked = m_commandItem.Checked;

            // CreateMenuItem never builds this class for separators, so this branch applies only
            // when a ContextMenuItem is constructed directly.
            if (m_commandItem.IsSeparator)
            {
                Text = LocalizedStrings.Dash;
            }

            ECToolBarHelper.SetToolStripItemImage(this, m_commandItem, false);
        }

        #endregion Private Methods

        #region IToolBarCommandItem Members

        /// <see cref="IToolBarCommandItem"/>
        public void OnUpdated(AUICommandItem item)
        {
            Update();
        }

        #endregion IToolBarCommandItem Members
    }

    ///<summary>Simple class for Separator  Tool Bar Items</summary>
    public class ToolBarSeparator : ToolStripSeparator
    {
        #region Private fields

        private AUICommandItem m_commandItem;
        private AUICommandItem.UpdatedEventHandler m_handler;

        #endregion Private fields

        #region Constructors

        /// <summary>
        /// Creates an instance of the <see cref="ToolBarSeparator"/> class
        /// </summary>
        /// <param name="commandItem">The command item from which to initialize the menu item</param>
        public ToolBarSeparator(AUICommandItem commandItem)
        {
            if (commandItem == null)
            {
                throw new NullReferenceException();
            }

            m_commandItem = commandItem;

            // this keeps the handle alive so that GC doesn't kill it.
            // otherwise, we'd get spurious calls from WPF
            m_handler = new AUICommandItem.UpdatedEventHandler(OnUpdated);
            m_commandItem.Updated += m_handler;

            Update();
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Gets/Sets the <see cref="AUICommandItem"/> that is displayed in the <see cref="ContextMenu"/>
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

        #endregion Public Properties

        #region Public Methods

        ///<summary>Refresh the toolbar Items</summary>
        public void Update()
        {
            // A separator mirrors only Enabled and Visible; label, checked state and image are
            // ignored.
            Enabled = m_commandItem.Enabled;
            Visible = m_commandItem.Visible;
        }

        #endregion Public Methods

        #region Event handlers

        /// <see cref="IToolBarCommandItem"/>
        public void OnUpdated(AUICommandItem item)
        {
            Update();
        }

        #endregion Event handlers
    }

    ///<summary>Simple class for Regular Tool Bar Items</summary>
    public class ToolBarButton : ToolStripButton, IToolBarCommandItem
    {
        #region Private fields

        private AUICommandItem m_commandItem;
        private AUICommandItem.UpdatedEventHandler m_handler;

        #endregion Private fields

        #region Constructors

        /// <summary>
        /// Creates an instance of the <see cref="ToolBarButton"/> class
        /// </summary>
        /// <param name="commandItem">The command item to display</param>
        public ToolBarButton(AUICommandItem commandItem)
        {
            if (commandItem == null)
            {
                throw new NullReferenceException();
            }

            m_commandItem = commandItem;

            // this keeps the handle alive so that GC doesn't kill it.
            // otherwise, we'd get spurious calls from WPF
            m_handler = new AUICommandItem.UpdatedEventHandler(OnUpdated);
            m_commandItem.Updated += m_handler;

            Update();
        }

        /// <summary>
        /// Creates an instance of the <see cref="ToolBarButton"/> class
        /// </summary>
        /// <param name="commandItem">The command item to display</param>
        /// <param name="handler">The event handler for the Click event</param>
        public ToolBarButton(AUICommandItem commandItem, EventHandler handler)
            : this(commandItem)
        {
            // Chained after the main constructor, so the item is already subscribed and refreshed
            // before the click handler is attached.
            Click += new EventHandler(handler.Invoke);
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Gets/Sets the <see cref="AUICommandItem"/> that is displayed in the <see cref="ContextMenu"/>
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

        #endregion Public Properties

        #region Public Methods

        ///<summary>Refresh the toolbar Items</summary>
        public void Update()
        {
            Enabled = m_commandItem.Enabled;
            Text = m_commandItem.Label;
            
            // Known workaround for ToolStrips. 
            if (m_commandItem.Visible && !Visible && Owner != null)            
                Owner.Visible = true;            
            // Visible's getter reports false while the owning strip is hidden, so the check above
            // shows the strip before this item's own flag is set. A command that turns visible
            // therefore also reveals a hidden toolbar.
            Visible = m_commandItem.Visible;
            
            Checked = m_commandItem.Checked;

            // There is no default branch, so any other display style leaves the previous
            // DisplayStyle in place.
            switch (m_commandItem.DisplayStyle)
            {
                case CommandItemDisplayStyle.Icon:
                    DisplayStyle = ToolStripItemDisplayStyle.Image;
                    break;

                case CommandItemDisplayStyle.Both:
                    DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                    break;

                case CommandItemDisplayStyle.Text:
                    DisplayStyle = ToolStripItemDisplayStyle.Text;
                    break;
            }

            ECToolBarHelper.SetToolStripItemImage(this, m_commandItem, false);

            // Runs after the label has been set, so a separator-flagged command always shows the
            // dash instead of its label.
            if (m_commandItem.IsSeparator)
            {
                Text = LocalizedStrings.Dash;
            }

            // Owner is null while the button is still being constructed and before it is added to
            // a strip, so the first Update runs this with no owner.
            ECToolBarHelper.CleanToolStrip(this.Owner);
        }

        #endregion Public Methods

        #region Event Handlers

        /// <see cref="IToolBarCommandItem"/>
        public void OnUpdated(AUICommandItem item)
        {
            Update();
        }

        #endregion Event Handlers
    }

    ///<summary>Simple class for Drop Down Tool Bar Buttons</summary>
    public class ToolBarDropDownButton : ToolStripDropDownButton, IToolBarCommandItem
    {
        #region Private fields

        private AUICommandItem m_commandItem;
        private AUICommandItem.UpdatedEventHandler m_handler;

        #endregion Private fields

        #region Constructors

        /// <summary>
        /// Creates an instance of the <see cref="ToolBarDropDownButton"/> class
        /// </summary>
        /// <param name="commandItem">The command item to display</param>
        /// <param name="handler">The event handler for the Click event</param>
        public ToolBarDropDownButton(AUICommandItem commandItem, EventHandler handler)
        {
            if (commandItem == null)
            {
                throw new NullReferenceException();
            }

            m_commandItem = commandItem;

            // load the sub-items
            foreach (AUICommandItem item in m_commandItem.Items)
            {
                // Every sub-item shares the same click handler. Sub-items are built before this
                // button subscribes to Updated and runs its first Update.
                DropDownItems.Add(ECMenuHelper.CreateMenuItem(item, handler));
            }

            // this keeps the handle alive so that GC doesn't kill it.
            // otherwise, we'd get spurious calls from WPF
            m_handler = new AUICommandItem.UpdatedEventHandler(OnUpdated);
            m_commandItem.Updated += m_handler;

            // The handler runs when the drop-down button itself is clicked, not only for its leaf
            // items. It is registered before the popup handler, so it runs first.
            Click += handler;
            Click += new EventHandler(toolStripDropDownButton1_click);

            Update();
        }

        /// <summary>
        /// Handler for the Drop Down Click Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripDropDownButton1_click(object sender, EventArgs e)
        {
            if (m_commandItem.CommandArgs != null)
            {
                // A Popup stored under the "Host" key of CommandArgs replaces nothing in the
                // drop-down; it is shown in addition to any sub-items.
                Popup popup = m_commandItem.CommandArgs["Host"] as Popup;
                if (popup != null)
                    popup.Show(new System.Drawing.Point(Bounds.Left, Bounds.Bottom), Owner);
            }
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Gets/Sets the <see cref="AUICommandItem"/> that is displayed in the <see cref="ContextMenu"/>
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

        #endregion Public Properties

        #region Public Methods

        ///<summary>Refresh the toolbar Items</summary>
        public void Update()
        {
            Enabled = m_commandItem.Enabled;
            Text = m_commandItem.Label;
            Visible = m_commandItem.Visible;

            switch (m_commandItem.DisplayStyle)
            {
                case CommandItemDisplayStyle.Icon:
                    DisplayStyle = ToolStripItemDisplayStyle.Image;
                    break;

                case CommandItemDisplayStyle.Both:
                    DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                    break;

                case CommandItemDisplayStyle.Text:
                    DisplayStyle = ToolStripItemDisplayStyle.Text;
                    break;
            }

            ECToolBarHelper.SetToolStripItemImage(this, m_commandItem, false);

            if (m_commandItem.IsSeparator)
            {
                Text = LocalizedStrings.Dash;
            }
        }

        #endregion Public Methods

        #region Event Handlers

        /// <see cref="IToolBarCommandItem"/>
        public void OnUpdated(AUICommandItem item)
        {
            Update();
        }

        #endregion Event Handlers
    }

    ///<summary>Simple class for Split Tool Bar Buttons</summary>
    public class ToolBarSplitButton : ToolStripSplitButtonCheckable, IToolBarCommandItem
    {
        #region Private fields

        private AUICommandItem m_commandItem;
        private AUICommandItem.UpdatedEventHandler m_handler;

        #endregion Private fields

        #region Constructors

        /// <summary>
        /// Creates an instance of the <see cref="ToolBarSplitButton"/> class
        /// </summary>
        /// <param name="commandItem">The command item to display</param>
        /// <param name="handler">The event handler for the Click event</param>
        public ToolBarSplitButton(AUICommandItem commandItem, EventHandler handler)
        {
            if (commandItem == null)
            {
                throw new NullReferenceException();
            }

            m_commandItem = commandItem;

            // this keeps the handle alive so that GC doesn't kill it.
            // otherwise, we'd get spurious calls from WPF
            m_handler = new AUICommandItem.UpdatedEventHandler(OnUpdated);
            m_commandItem.Updated += m_handler;

            // Attached to ButtonClick rather than Click, so only the main part of the button runs
            // the handler; the arrow part only opens the drop-down.
            ButtonClick += handler;

            foreach (AUICommandItem item in commandItem.Items)
            {
                DropDownItems.Add(ECMenuHelper.CreateMenuItem(item, handler));
            }

            Update();
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Gets/Sets the <see cref="AUICommandItem"/> that is displayed in the <see cref="ContextMenu"/>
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

        #endregion Public Properties

        #region Public Methods

        ///<summary>Refresh the toolbar Items</summary>
        public void Update()
        {
            Enabled = m_commandItem.Enabled;
            Text = m_commandItem.Label;
            Visible = m_commandItem.Visible;

            Checked = m_commandItem.Checked;
            ECToolBarHelper.SetToolStripItemImage(this, m_commandItem, true);

            if (m_commandItem.IsSeparator)
            {
                Text = LocalizedStrings.Dash;
            }
        }

        #endregion Public Methods

        #region Event handlers

        /// <see cref="IToolBarCommandItem"/>
        public void OnUpdated(AUICommandItem item)
        {
            Update();
        }

        #endregion Event handlers
    }

    ///<summary>Simple Helper class for creating a Context Menu Structure off a <see cref="AUICommandItemList"/></summary>
    public class ECMenuHelper
    {
        /// <summary>
        /// Creates an <see cref="ContextMenu"/> from an <see cref="AUICommandItemList"/>
        /// </summary>
        /// <param name="list">The command list from which to create the menu</param>
        /// <param name="handler">The event handler for each menu item</param>
        /// <returns>The created <see cref="ContextMenu"/></returns>
        public static ContextMenuStrip CreateContextMenuStrip(AUICommandItemList list, EventHandler handler)
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            // The menu is returned unattached; the caller decides where and when to show it.
            AddMenuItems(menu, list, handler);
            return menu;
        }

        /// <summary>
        /// Adds menu items to the context menu
        /// </summary>
        /// <param name="contextMenu">The context menu to fill with items</param>
        /// <param name="list">The list of items to add to the menu</param>
        /// <param name="handler">The handler for each menu Item</param>
        public static void AddMenuItems(ToolStrip contextMenu, AUICommandItemList list, EventHandler handler)
        {
            if (contextMenu == null)
            {
				throw Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("contextMenu"));
            }

            if (list == null)
            {
				throw Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("list"));
            }

            // An empty list adds no items. The handler is not checked here; a null handler fails
            // only when a leaf item is created.
            foreach (AUICommandItem item in list)
            {
                contextMenu.Items.Add(CreateMenuItem(item, handler));
            }
        }

        /// <summary>
        /// Adds menu items to the tool strip menu item
        /// </summary>
        /// <param name="toolStripMenuItem">The toolbar item to fill with items</param>
        /// <param name="list">The list of items to add to the menu</param>
        /// <param name="handler">The handler for each menu Item</param>
        private static void AddMenuItems(ToolStripMenuItem toolStripMenuItem, AUICommandItemList list, EventHandler handler)
        {
            foreach (AUICommandItem item in list)
            {
                toolStripMenuItem.DropDownItems.Add(CreateMenuItem(item, handler));
            }
        }

        /// <summary>
        /// Creates a menu item from the command item
        /// </summary>
        /// <param name="commandItem">The command item to use to create the menu item</param>
        /// <param name="handler">The handler for the menu item</param>
        /// <returns>The created menu item</returns>
        internal static ToolStripItem CreateMenuItem(AUICommandItem commandItem, EventHandler handler)
        {
            if (commandItem.IsSeparator)
            {
                // A plain separator is created without the command item, so it is not subscribed
                // to Updated and never follows later Visible or Enabled changes.
                return new ToolStripSeparator();
            }
            else
            {
                ContextMenuItem item = new ContextMenuItem(commandItem);
                // Builds submenus recursively, so a command tree of any depth becomes nested
                // drop-downs. An empty Items list adds nothing and leaves this a leaf.
                AddMenuItems(item, commandItem.Items, handler);

                // Checked after the recursive add so the decision uses the same Items list that
                // was just expanded.
                if (commandItem.Items.Count == 0)
                {
                    // Only leaf items get the click handler; an item with children just opens its
                    // submenu. Wrapping handler.Invoke means a null handler fails here, when the
                    // item is built, not later on click.
                    item.Click += new EventHandler(handler.Invoke);
                }

                return item;
            }
        }
    }
}
