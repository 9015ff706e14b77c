using System.Collections.Generic;
using System.ComponentModel;

using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.UI
    {
    /// <summary>
    /// One entry of a context menu shown for a property pane or grid. Its Name and DisplayLabel come from
    /// <see cref="IECNamed"/>; the menu shows DisplayLabel and calls <see cref="Activated"/> when clicked.
    /// </summary>
    public interface IECContextMenuEntry : IECNamed
        {
        /// <summary>Called when the user picks this entry.</summary>
        void Activated ();

        /// <summary>The entry this one is a sub-menu item of, or null for a top-level entry.</summary>
        IECContextMenuEntry ParentMenuEntry { get; }

        /// <summary>Whether the menu item can be picked.</summary>
        bool Enabled { get; }

        /// <summary>Whether the menu item shows a check mark.</summary>
        bool Checked { get; }

        /// <summary>Sort key; entries with a higher priority are shown nearer the top.</summary>
        int Priority { get; }

        /// <summary>Whether a separator is drawn before this entry.</summary>
        bool BreakBefore { get; }

        /// <summary>Whether a separator is drawn after this entry.</summary>
        bool BreakAfter { get; }
        }

    /// <summary>
    /// The entries collected from every context menu provider for one menu, in the order they were
    /// added; the menu builder sorts them by priority.
    /// </summary>
    public class ContextMenuEntryArray : List<IECContextMenuEntry>
        {
        }

    /// <summary>
    /// Supplies context menu entries for a place in a property pane: the whole grid, a category, or one
    /// property value.
    /// </summary>
    public interface IECContextMenuProvider
        {
        /// <summary>
        /// Returns the entries this provider adds, or null when it adds none.
        /// </summary>
        /// <param name="requestor">Identifies what asks for the entries.</param>
        /// <param name="controlType">The kind of control the menu is for, e.g. "PropertyGrid".</param>
        /// <param name="isEditingValue">True while the user edits a value's text.</param>
        /// <param name="category">The category name, or null outside a category.</param>
        /// <param name="typeDescriptor">The category's type descriptor, or null.</param>
        /// <param name="propertyValue">The first selected property value, or null.</param>
        /// <param name="propertyDescriptor">The selected property's descriptor, or null.</param>
        /// <param name="control">The control the menu is shown on.</param>
        /// <param name="currentMenuEntries">The entries collected so far.</param>
        IECContextMenuEntry[] GetMenuItems (string requestor, string controlType, bool isEditingValue, string category, ICustomTypeDescriptor typeDescriptor,
                                            IECPropertyValue propertyValue, ECEnumerablePropertyDescriptor propertyDescriptor, object control, ContextMenuEntryArray currentMenuEntries);
        }

    /// <summary>
    /// An object of a property grid (adapter, category or property descriptor) that can fill a context
    /// menu with the entries of its providers.
    /// </summary>
    public interface IContextMenuCollector
        {
        /// <summary>
        /// Appends the entries for this object to <paramref name="menuItems"/>.
        /// </summary>
        /// <param name="menuItems">The entries collected so far; new ones are added at its end.</param>
        /// <param name="controlType">The kind of control the menu is for, e.g. "PropertyGrid".</param>
        /// <param name="isEditingValue">True while the user edits a value's text.</param>
        /// <param name="offGrid">True when the menu was opened outside the grid rows.</param>
        /// <param name="control">The control the menu is shown on.</param>
        void CollectMenuEntries (ContextMenuEntryArray menuItems, string controlType, bool isEditingValue, bool offGrid, object control);
        }
    }
