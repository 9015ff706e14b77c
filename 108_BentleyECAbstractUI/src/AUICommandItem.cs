using System;
using System.Collections;
using System.ComponentModel;
using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECSystem;

namespace Bentley.EC.AbstractUI
{
    /// <summary>
    /// A menu entry that plug-ins return for a context menu; Priority decides its place among
    /// entries from all plug-ins, and an empty Label marks it as a separator in the command
    /// manager's merge.
    /// </summary>
    public class AUICommandItem : IPriority
    {
        /// <summary>
        /// Raised with the item itself so one handler can serve many items.
        /// </summary>
        public delegate void UpdatedEventHandler (AUICommandItem item);

        bool            m_isSeparator;
        bool            m_enabled;
        bool            m_checked;
        bool            m_visible;
        string          m_imageID;
        string          m_label;
        string          m_description;
        AUICommandItemList     m_items;
        string          m_commandId;
        IExtendedParameters   m_commandArgs;
        int             m_displayStyle;
        int             m_type;

        #region "Constructors"
        /// <summary>
        /// DisplayStyle, DisplayType and Checked are not set here and start at zero and false;
        /// Priority starts at 0, so without a higher value an item sorts among the last.
        /// </summary>
        public AUICommandItem(string commandId, IExtendedParameters commandArgs, string label, string description, string imageID, bool isSeparator, bool enabled, bool visible)
        {
            m_isSeparator = isSeparator;
            m_enabled = enabled;
            m_visible = visible;

            m_commandId = commandId;
            m_commandArgs = commandArgs;

            m_label = label;
            m_description = description;
            m_imageID = imageID;
            Priority = 0;
        }

        /// <summary>
        /// Same as the full constructor with no command arguments, so CommandArgs stays null until
        /// set.
        /// </summary>
        public AUICommandItem(string commandId, string label, string description, string imageID, bool isSeparator, bool enabled, bool visible)
            : this(commandId, null, label, description, imageID, isSeparator, enabled, visible)
        {
        }

        /// <summary>
        /// An enabled, visible, non-separator item with an empty image identifier.
        /// </summary>
        public AUICommandItem(string commandId, string label, string description)
            : this(commandId, label, description, "", false, true, true)
        {
        }

        #endregion // "Constructors"

        /// <summary>
        /// Virtual so a subclass can compute its place; the command manager sorts highest first and
        /// overwrites this on items with an empty Label.
        /// </summary>
        public virtual int Priority { get; set; }

        #region "consumer methods"

        /// <summary>
        /// Created on first read, so this never returns null, but reading it allocates an empty
        /// list even when no submenu is wanted.
        /// </summary>
        public AUICommandItemList Items
        {
            get {
                if(null == m_items)
                {
                    m_items = new AUICommandItemList();
                }
                return m_items;
            }
        }

        /// <summary>
        /// Gets or sets if item is a button, or if it is just a separator.
        /// </summary>
        /// <value>If true, item is a separator, otherwise it is a button.</value>
        public bool IsSeparator
        {
            get { return m_isSeparator; }
            // Unlike most setters here, this does not raise Updated, so a listening control only
            // sees the change after Update or another raising setter.
            set { m_isSeparator = value; }
        }

        /// <summary>
        /// Gets or sets if the item is enabled.
        /// </summary>
        /// <value>If true, enabled. If false, disabled.</value>
        public bool Enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; RaiseUpdated(); }
        }

        /// <summary>
        /// Gets or sets if the item is checked.
        /// </summary>
        /// <value>If true, checked. If false, unchecked.</value>
        public bool Checked
        {
            get { return m_checked; }
            set { m_checked = value; RaiseUpdated(); }
        }

        /// <summary>
        /// Gets or sets if the item is visible.
        /// </summary>
        /// <value>If true, visible. If false, not visible.</value>
        public bool Visible
        {
            get { return m_visible; }
            set { m_visible = value; RaiseUpdated(); }
        }

        public string CommandId
        {
            get { return m_commandId; }
            // Setting the command identifier or arguments raises no Updated, since neither changes
            // how the item is drawn.
            set { m_commandId = value; }
        }

        public IExtendedParameters CommandArgs
        {
            get { return m_commandArgs; }
            set { m_commandArgs = value; }
        }

        /// <summary>
        /// Gets or sets the display label of the menu item.
        /// </summary>
        /// <value>A String containing the menu display label.</value>
        public string Label
        {
            get { return m_label; }
            set { m_label = value; RaiseUpdated(); }
        }

        /// <summary>
        /// Gets or sets the command description.
        /// </summary>
        /// <value>A String containing the command description.</value>
        public string Description
        {
            get { return m_description; }
            set { m_description = value; RaiseUpdated(); }
        }

        /// <summary>
        /// Gets or sets the application-defined image identifier for the item.
        /// </summary>
        public string ImageID
        {
            get { return m_imageID; }
            set { m_imageID = value; RaiseUpdated(); }
        }

        /// <summary>
        /// Gets or sets the display style for the item.
        /// </summary>
        /// <value>A value from AUICommandStyle that specifies whether to show image, text or both.</value>
        public int DisplayStyle
        {
            get { return m_displayStyle; }
            set { m_displayStyle = value; RaiseUpdated(); }
        }

        /// <summary>
        /// Gets or sets the type of button for the item.
        /// </summary>
        /// <value>A value from AUICommandType that specifies whether this item is a PushButton, DropDown, etc.</value>
        public int DisplayType
        {
            get { return m_type; }
            set { m_type = value; RaiseUpdated(); }
        }

        /// <summary>
        /// Updates the item
        /// </summary>
        public void Update()
        {
            RaiseUpdated();
        }

        public event UpdatedEventHandler Updated;

        /// <summary>
        /// Checks for null before invoking so that setting a property with no listener does
        /// nothing; handlers run in subscription order on the calling thread.
        /// </summary>
        protected void RaiseUpdated()
        {
            if (null != Updated)
            {
                Updated(this);
            }
        }
        #endregion // "consumer methods"
    }

    /// <summary>
    /// This class can be used to create a separator (horizontal or vertical), to separate
    /// groups of items.
    /// </summary>
    public class AuiCommandSeparator : AUICommandItem 
    {
        /// <summary>
        /// Empty label, description and image with isSeparator true; the empty Label is also what
        /// the command manager treats as a separator.
        /// </summary>
        public AuiCommandSeparator() : base("", "", "", "", true, true, true) { }
    }

    /// <summary>
    /// A named, untyped list of menu items; the indexer casts with 'as', so a slot holding anything
    /// else reads back as null.
    /// </summary>
    public class AUICommandItemList : IECNamed, ICollection 
    {
        public delegate void UpdatedEventHandler(AUICommandItemList commandList);

        /// <summary>
        /// Used for lazily created submenus, which get an empty name and label.
        /// </summary>
        internal AUICommandItemList() : this("", "")
        {
        }

        private string m_displayLabel = "";
        private string m_name = "";
        private ArrayList m_items = new ArrayList();

        private bool m_visible = true;

        #region "Constructors"
        public AUICommandItemList(string name, string displayLabel)
        {
            m_name = name;
            m_displayLabel = displayLabel;
        }
        #endregion

        #region "IECNamed Members"
        public string DisplayLabel
        {
            get { return m_displayLabel; }
            set { m_displayLabel = value; }
        }
        
        public bool IsDisplayLabelDefined
        {
            // True only when the label is neither null nor empty.
            get { return (null != m_displayLabel && "" != m_displayLabel); }
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        #endregion // "IECNamed Members"

        #region "IList Members"

        public bool IsReadOnly
        {
            get { return m_items.IsReadOnly; }
        }

        public AUICommandItem this[int index]
        {
            get { return m_items[index] as AUICommandItem; }
            set { m_items[index] = value; }
        }

        public void RemoveAt(int index)
        {
            m_items.RemoveAt(index);
        }

        public void Insert(int index, AUICommandItem value)
        {
            m_items.Insert(index, value);
        }

        public void Remove(AUICommandItem value)
        {
            m_items.Remove(value);
        }

        public bool Contains(AUICommandItem value)
        {
            return m_items.Contains(value);
        }

        public void Clear()
        {
            m_items.Clear();
        }

        public int IndexOf(AUICommandItem value)
        {
            return m_items.IndexOf(value);
        }

        public int Add(AUICommandItem value)
        {
            return m_items.Add(value);
        }

        public bool IsFixedSize
        {
            get { return m_items.IsFixedSize; }
        }
        #endregion   // "IList Members"

        #region "ICollection Members"

        public bool IsSynchronized
        {
            get { return m_items.IsSynchronized; }
        }

        public int Count
        {
            get { return m_items.Count; }
        }

        public void CopyTo(Array array, int index)
        {
            m_items.CopyTo(array, index);
        }

        public object SyncRoot
        {
            get { return m_items.SyncRoot; }
        }
        #endregion // "ICollection Members"

        #region "IEnumerable Members"

        public IEnumerator GetEnumerator()
        {
            return m_items.GetEnumerator();
        }
        #endregion // "IEnumerable Members"

        #region "consumer methods"

        public bool Visible 
        {
            get { return m_visible; }
            // Raises Updated for the list as a whole; adding or removing items raises nothing.
            set { m_visible = value; RaiseUpdated(); }
        }

        /// <summary>
        /// Appends the items of another list in its enumeration order; the items are shared, not
        /// copied.
        /// </summary>
        public void AddRange(AUICommandItemList list) 
        {
            m_items.AddRange(list);
        }

        public event UpdatedEventHandler Updated;

        protected void RaiseUpdated()
        {
            if (null != Updated)
            {
                Updated(this);
            }
        }
        #endregion // "consumer methods"
    }
}
