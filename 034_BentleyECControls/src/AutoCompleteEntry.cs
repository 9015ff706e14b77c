/*
 * Represents one row of an auto-complete list as a mutable entry with a name, a display label, a
 * tooltip, an icon index, match strings and display flags, plus optional child entries that turn
 * it into a group. Child entries live in a collection created on first use, and its change event
 * sets each added child's Parent to this entry, so the parent link is kept by the collection and
 * not by callers. AutoCompleteListBox reads IsGroup, Expanded, Indent, Selectable, Enabled and
 * ToolTip when it draws and navigates. The two event-argument classes each carry a single entry to
 * handlers.
 */
using System;
using System.Collections.Generic;


namespace Bentley.EC.Controls
{
    [Serializable]
    public class AutoCompleteEntry : IAutoCompleteEntry
    {
        #region Private data

        /// <summary>
        /// The strings start empty, so Label and ToolTip are non-null for entries made with the
        /// parameterless constructor; the other constructors overwrite them with whatever is
        /// passed, including null.
        /// </summary>
        private string m_name = string.Empty,
                       m_label = string.Empty,
                       m_toolTipText = string.Empty;

        /// <summary>
        /// Stays null until MatchStrings is first read, unless a constructor was given a non-null
        /// array.
        /// </summary>
        private IList<string> m_matchStrings;
        /// <summary>
        /// -1 means no icon; the list box skips drawing an image for it.
        /// </summary>
        private int m_imageIndex = -1;
        private bool m_isGroup;
        private bool m_expanded;
        private bool m_indent;
        private bool m_selectable;
        private bool m_enabled;
        private object m_tag;
        /// <summary>
        /// Created on first access to Items; m_parent is assigned by the owning entry's collection
        /// handler, not by this entry itself.
        /// </summary>
        private AutoCompleteEntryCollection m_items;
        private AutoCompleteEntry m_parent;

        #endregion

        #region Construction

        /// <summary>
        /// Indent, Selectable and Enabled default to true; IsGroup and Expanded default to false.
        /// </summary>
        public AutoCompleteEntry()
        {
            m_indent = true;
            m_selectable = true;
            m_enabled = true;
        }

        /// <summary>
        /// The name doubles as the label, so ToString and the default match string both give the
        /// name.
        /// </summary>
        public AutoCompleteEntry(string name) :
            this(name, name, string.Empty, -1, (string[])null)
        { }

        /// <summary>
        /// Called with no match strings, params passes an empty array rather than null, so
        /// MatchStrings then returns that empty array instead of a list holding the label.
        /// </summary>
        public AutoCompleteEntry(string name, string label, params string[] matchList) :
            this(name, label, string.Empty, -1, matchList)
        { }

        /// <summary>
        /// The explicit null cast picks the params overload with a null array, which leaves the
        /// default built in MatchStrings in effect.
        /// </summary>
        public AutoCompleteEntry(string name, string label, string toolTip, int imageIndex) :
            this(name, label, toolTip, imageIndex, (string[])null)
        { }

        public AutoCompleteEntry(string name, string label, string toolTip, int imageIndex, params string[] matchList)
        {
            m_name = name;
            m_label = label;
            m_toolTipText = toolTip;
            m_imageIndex = imageIndex;
            // The array is kept as given; an IList view over an array is fixed-size.
            m_matchStrings = matchList;
            m_indent = true;
            m_selectable = true;
            m_enabled = true;
        }

        #endregion

        #region Properties

        /// <summary>Gets or sets tool tip</summary>
        public string ToolTip
        {
            get { return m_toolTipText; }
            set { m_toolTipText = value; }
        }

        /// <summary>Gets or sets image index</summary>
        public int ImageIndex
        {
            get { return m_imageIndex; }
            set { m_imageIndex = value; }
        }
  
        /// <summary>List of strings to be matched</summary>
        public IList<string> MatchStrings
        {
            get
            {
                // The default list holds the label as it is at first read; a later change to Label
                // does not update it.
                if (m_matchStrings == null)
                    m_matchStrings = new List<string>() { Label };
                return m_matchStrings;
            }
        }

        /// <summary>Gets or sets name</summary>
        public string Name
        {
            get { return m_name; }
            set
            { m_name = value; }
        }

        /// <summary>Gets or sets label</summary>
        public string Label
        {
            get { return m_label; }
            set
            { m_label = value; }
        }

        /// <summary>Gets or sets a value indicating whether this is a group</summary>
        public bool IsGroup
        {
            get { return m_isGroup; }
            set
            { m_isGroup = value; }
        }

        /// <summary>Gets or sets a value indicating whether a group is expanded</summary>
        public bool Expanded
        {
            get { return m_expanded; }
            set
            { m_expanded = value; }
        }

        /// <summary>Gets or sets a value indicating whether it is indented</summary>
        public bool Indent
        {
            get { return m_indent; }
            set
            { m_indent = value; }
        }

        /// <summary>Gets or sets tag</summary>
        public object Tag
        {
            get { return m_tag; }
            set
            { m_tag = value; }
        }

        /// <summary>Gets or sets a value indicating whether item is selectable</summary>
        public bool Selectable
        {
            get { return m_selectable; }
            set
            { m_selectable = value; }
        }

        /// <summary>Gets or sets a value indicating whether item is enabled</summary>
        public bool Enabled
        {
            get { return m_enabled; }
            set
            { m_enabled = value; }
        }

        /// <summary>Gets or sets parent</summary>
        public AutoCompleteEntry Parent
        {
            get { return m_parent; }
            set
            { m_parent = value; }
        }

        /// <summary>Gets child items</summary>
        public AutoCompleteEntryCollection Items
        {
            get
            {
                if (m_items == null)
                {
                    m_items = new AutoCompleteEntryCollection();
                    // The handler is attached once, when the collection is created, so every later
                    // addition passes through CollectionChanged.
                    m_items.CollectionChanged += new ItemsChangedEventHandler(CollectionChanged);
                }
                return m_items;
            }
        }

        #endregion

        #region Event handlers

        /// <summary>Collection changed</summary>
        private void CollectionChanged(object sender, ItemsChangedEventArgs e)
        {
            if (e.ItemChangeType == ItemChangeType.ItemsAdded)
            {
                // Each element of ItemIndices is cast to AutoCompleteEntry and re-parented to this
                // entry; removals and other change types leave Parent as it was.
                foreach (AutoCompleteEntry obj in e.ItemIndices)
                {
                    obj.Parent = this;
                }
            }
        }

        #endregion

        #region Public methods

        /// <summary>Equals</summary>
        public virtual bool Equals(string name)
        {
            // Uses an ordinal, case-sensitive comparison of Name; a null Name equals a null
            // argument.
            return Name == name;
        }

        /// <summary>To string override</summary>
        public override string ToString()
        {
            // The label is what the list box draws and what ListBox uses as the item text.
            return Label;
        }

        #endregion
    }

    #region Events args

    /// <summary>
    /// Carries the affected entry to handlers; the entry is null if null was passed.
    /// </summary>
    public class ItemSelectedEventArgs : EventArgs
    {
        private AutoCompleteEntry m_item = null;

        public ItemSelectedEventArgs(AutoCompleteEntry item)
        {
            m_item = item;
        }

        public AutoCompleteEntry AutoCompleteEntry
        {
            get { return m_item; }
        }
    }
    #endregion

    /// <summary>
    /// Provides information about the tooltip visibility event.
    /// </summary>
    internal class ToolTipDisplayedEventArgs : ItemSelectedEventArgs
    {
        /// <summary>
        /// AutoCompleteListBox creates one just before it shows a tooltip for the selected entry.
        /// </summary>
        public ToolTipDisplayedEventArgs(AutoCompleteEntry item)
            : base(item)
        { }
    }
}
