namespace Bentley.ECObjects.UI
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.ComponentModel;
    using Bentley.ECObjects.Instance;
    using Bentley.ECObjects.Schema;
    using Bentley.UI.Attributes;


    /// <summary>
    /// context menu entries for Array semantics
    /// </summary>
    public class ArrayMenuProvider : IECContextMenuProvider
    {
        /// <summary>
        /// Occurs when an entry in an array is removed.
        /// </summary>
        public event EventHandler<IndexedArrayMenuCommandEventArgs> RemovedAt;

        /// <summary>
        /// Occurs when an entry in an array is inserted.
        /// </summary>
        public event EventHandler<IndexedArrayMenuCommandEventArgs> InsertedAt;

        /// <summary>
        /// Occurs when an entry in an array is added.
        /// </summary>
        public event EventHandler<ArrayMenuCommandEventArgs> Added;

        /// <summary>
        /// Occurs when an array is cleared.
        /// </summary>
        public event EventHandler<ArrayMenuCommandEventArgs> Cleared;

        /// <summary>
        /// Get the menu items this provider supports
        /// </summary>
        /// <param name="requestor">String identifying what is requesting the menu items</param>
        /// <param name="controlType">Allows a context menu provider to supply different menu items depending on the control type </param>
        /// <param name="isEditingValue">Indicates whether a user is currently editing text in a Property</param>
        /// <param name="category">Instance category Name</param>
        /// <param name="typeDescriptor">Type descriptor that the category has</param>
        /// <param name="propertyValue">Current IECPropertyValue</param>
        /// <param name="propertyDescriptor">ECPropertyDescriptor</param>
        /// <param name="control">Gives a context provider base on Instance type</param>
        /// <param name="currentMenuEntries">Context menu provider can use it to get the current menu entries to have a better view of what to contribute</param>
        /// <returns>Context menu entries</returns>
        [SuppressMessage("Microsoft.Design", "CA1031", Justification = "User can type any property"), SuppressMessage("Microsoft.Design", "CA1062", Justification="propertyDescriptor checked for null")]
        public IECContextMenuEntry[] GetMenuItems(string requestor, string controlType, bool isEditingValue, string category, ICustomTypeDescriptor typeDescriptor, IECPropertyValue propertyValue, ECEnumerablePropertyDescriptor propertyDescriptor,
            object control, ContextMenuEntryArray currentMenuEntries)
        {
            // The context menu is available only in the context of a single non-read-only property.
            if (isEditingValue || propertyValue == null || propertyValue.IsReadOnly ||
                !(propertyDescriptor is ECMultiInstancePropertyAdapter.BasePropertyDescriptor descriptor) ||
                descriptor.IsReadOnly)
                {
                // Returning null rather than an empty array tells the caller this provider
                // contributes no entries.
                return null;
                }
            // No or multiple enumerated property values are selected, which means no context menu should be available.
            using (IEnumerator<IECPropertyValue> enumerator = propertyDescriptor.GetEnumerator())
                {
                // Exactly one enumerated value must exist; the second MoveNext rejects a
                // multi-selection, since the commands act on a single array value.
                if (!enumerator.MoveNext() || enumerator.MoveNext())
                    return null;
                }

            // determine the array value
            bool elementSelected = (-1 != propertyValue.ArrayIndex);

            // Stays null when the access string has no '[' or the parent lookup is not an array,
            // and the method then returns null below.
            IECArrayValue arrayValue = null;
            if (elementSelected)
                {
                // the selected value should be an array element value, get the enclosing array value.
                int lastIndex = propertyValue.AccessString.LastIndexOf('[');
                // An element's access string ends in an index suffix such as "Points[2]"; cutting
                // at the last '[' gives "Points", the enclosing array, which also works for nested
                // arrays.
                if (-1 != lastIndex)
                    {
                    string arrayString = propertyValue.AccessString.Substring(0, lastIndex);
                    arrayValue = ((IECValueContainer)propertyValue.Instance).GetPropertyValue(arrayString) as IECArrayValue;
                    }
                }
            else
                {
                // the selected value should be the array value.
                arrayValue = propertyValue as IECArrayValue;
                }

            // Can not perform array semantics, if not including an array property value.
            if (arrayValue == null)
                {
                return null;
                }

            // Only the array-behavior flag is used here; the in-grid and display flags are
            // required out arguments.
            bool inGrid, uiDisplay, isArrayBehavior;
            ECPropertyPane.GetArrayBehavior(out inGrid, out uiDisplay, out isArrayBehavior, arrayValue.Property);
            // Fixed-size arrays cannot grow or shrink, so no add, insert, remove or clear entry is
            // offered for them.
            if (!isArrayBehavior || arrayValue.IsFixedSize)
                return null;

            // Get array definition information.
            IECArrayType arrayType = ((IECArrayType)arrayValue.Property.Type);
            // Count of the elements in the array.
            uint count = (uint)arrayValue.Count;
            // Maximum count of the elements (inclusive).
            uint maxOccurs = arrayType.MaxOccurs;
            // Minimum count of the elements (inclusive).
            uint minOccurs = arrayType.MinOccurs;

            // Prepare context menu items based on the settings of the array definition and the count of elements in the array.
            List<IECContextMenuEntry> list = new List<IECContextMenuEntry>();
            // Removal is offered only while the count stays at or above MinOccurs afterwards; with
            // MinOccurs 2 and 3 elements one entry can be removed, with 2 none.
            if (elementSelected && count > minOccurs)
                {
                // The numbers passed are entry priorities; the add-above, add, remove and clear
                // entries get 105, 110, 100 and 90.
                list.Add(new MenuEntry(LocalizableStrings.RemoveArrayEntry, 100, descriptor,
                    () =>
                    {
                    // The index is read from the captured property value when the entry is
                    // activated, not when the menu is built.
                    arrayValue.RemoveAt(propertyValue.ArrayIndex);
                    if (null != RemovedAt)
                        {
                        RemovedAt(this, new IndexedArrayMenuCommandEventArgs(arrayValue, propertyValue.ArrayIndex));
                        }
                    }));
                }
            // Adding is offered only below MaxOccurs; with MaxOccurs 5 and 5 elements no add entry
            // appears.
            if (count < maxOccurs)
                {
                // An element other than the last gets an insert just after it; with 4 elements,
                // selecting index 1 inserts at 2, while selecting index 3 or the array itself
                // appends at the end.
                if (elementSelected && propertyValue.ArrayIndex + 1 < count)
                    {
                    list.Add(new MenuEntry(LocalizableStrings.AddArrayEntry, 110, descriptor,
                        () =>
                        {
                        arrayValue.InsertAt(propertyValue.ArrayIndex + 1);
                        if (null != InsertedAt)
                            {
                            InsertedAt(this, new IndexedArrayMenuCommandEventArgs(arrayValue, propertyValue.ArrayIndex + 1));
                            }
                        }));
                    }
                else
                    {
                    // This entry reuses the add label, so the user sees the same text whether the
                    // new element is inserted or appended.
                    list.Add(new MenuEntry(LocalizableStrings.AddArrayEntry, 110, descriptor, () =>
                        {
                        arrayValue.Add();
                        if (null != Added)
                            {
                            Added(this, new ArrayMenuCommandEventArgs(arrayValue));
                            }
                        }));
                    }

                // Only the first element offers an entry above it, because inserting above any
                // later element is the same as inserting below its predecessor.
                if (elementSelected && propertyValue.ArrayIndex == 0)
                    {
                    list.Add(new MenuEntry(LocalizableStrings.AddArrayEntryAbove, 105, descriptor, () =>
                        {
                        arrayValue.InsertAt(0);
                        if (null != InsertedAt)
                            {
                            InsertedAt(this, new IndexedArrayMenuCommandEventArgs(arrayValue, 0));
                            }
                        }));
                    }
                }
            // Clearing is offered only on the array itself and only when MinOccurs is zero, so an
            // empty array stays within the definition; an already empty array gets no clear entry.
            if (count > minOccurs && 0 == minOccurs && !elementSelected)
                {
                list.Add(new MenuEntry(LocalizableStrings.RemoveAllArrayEntries, 90, descriptor, () =>
                    {
                    arrayValue.Clear();
                    if (null != Cleared)
                        {
                        Cleared(this, new ArrayMenuCommandEventArgs(arrayValue));
                        }
                    }));
                }
            // An empty list is reported as null, the same as the early exits.
            if (0 < list.Count)
                return list.ToArray();       
            return null;
        }

        /// <summary>
        /// Parent menu entry
        /// </summary>
        internal class MenuEntry : ECContextMenuEntry
        {
            /// <summary>
            /// The action performs the array change; the descriptor supplies the adapter that is
            /// told before and after that change.
            /// </summary>
            private Action m_action;
            private ECMultiInstancePropertyAdapter.BasePropertyDescriptor m_descriptor;

            /// <summary>
            /// Initializes a new instance of the <see cref="MenuEntry"/> class.
            /// </summary>
            /// <param name="label">The label.</param>
            /// <param name="priority">The priority.</param>
            /// <param name="pd">The pd.</param>
            /// <param name="action">The action.</param>
            internal MenuEntry(string label, int priority, ECMultiInstancePropertyAdapter.BasePropertyDescriptor pd, Action action)
                : base(label, label, priority, true, false, false, null)
            {
                // The base call passes the label twice, once as the entry's label and once in the
                // second position.
                m_descriptor = pd;
                m_action = action;
            }

            /// <summary>
            /// Activateds this instance.
            /// </summary>
            public override void Activated()
            {
                // Before-change and after-change bracket the action so the adapter sees the edit
                // as one change; if the action throws, the after-change call is skipped.
                m_descriptor.ContainingAdapter.OnMultiInstanceBeforeChange(m_descriptor);
                m_action();
                m_descriptor.ContainingAdapter.OnMultiInstanceAfterChange(m_descriptor);
            }
        }
    }
}
