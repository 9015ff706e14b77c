/*
 * Supplies property pane context menu entries that set a property value to null, append or clear
 * array elements, or remove one element from its array. GetMenuItems decides which operations
 * apply to the given value and wraps each one in a MenuEntry. Each entry derives Enabled, Priority
 * and DisplayLabel from its operation, and Activated performs the operation directly on the stored
 * IECPropertyValue.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.UI;

namespace Bentley.EC.Controls
    {
    internal class TestArrayContextMenuProviderForECPropertyPane : IECContextMenuProvider
        {
        /// <summary>
        /// The declared order fixes each entry's Priority (SetToNull 0, ClearArray 1, RemoveElement
        /// 2, AddElement 3), so reordering the members changes those values.
        /// </summary>
        protected enum Operation
            {
            SetToNull,
            ClearArray,
            RemoveElement,
            AddElement
            }

        public TestArrayContextMenuProviderForECPropertyPane()
            {
            }

        #region IECContextMenuProvider Members

        public IECContextMenuEntry[] GetMenuItems(string requestor, string controlType, bool isEditingValue, string category, ICustomTypeDescriptor typeDescriptor, IECPropertyValue propertyValue, ECEnumerablePropertyDescriptor propertyDescriptor, object control, ContextMenuEntryArray currentMenuEntries)
            {
            ArrayList arrayList = new ArrayList();

            // With no property value the result is an empty array rather than null.
            if (propertyValue != null)
                {
                arrayList.Add (new MenuEntry (propertyValue, Operation.SetToNull));

                // Only array values get AddElement and ClearArray, which is what lets Activated
                // and Enabled cast the stored value to IECArrayValue for those operations.
                if (propertyValue.IsArray)
                    {
                    arrayList.Add (new MenuEntry (propertyValue, Operation.AddElement));
                    arrayList.Add (new MenuEntry (propertyValue, Operation.ClearArray));
                    }

                // A value whose container is an array is itself an element, so it gets
                // RemoveElement; a value that passes both checks receives all four entries.
                if (propertyValue.Container is IECArrayValue)
                    {
                    arrayList.Add (new MenuEntry (propertyValue, Operation.RemoveElement));
                    }
                }

            return (IECContextMenuEntry[])arrayList.ToArray (typeof(IECContextMenuEntry));
            }

        #endregion

        /// <summary>
        /// Binds one operation to one property value; every menu property is computed from these
        /// two fields, and the work itself happens in Activated.
        /// </summary>
        protected class MenuEntry : IECContextMenuEntry, IECNamed
            {
            IECPropertyValue    m_propValue;
            Operation           m_operation;

            public MenuEntry (IECPropertyValue propValue, Operation operation)
                {
                m_propValue = propValue;
                m_operation = operation;
                }

            #region IECContextMenuEntry

            public bool BreakBefore
                {
                get { return false; }
                }

            public int Priority
                {
                get { return (int)m_operation; }
                }

            public void Activated()
                {
                switch (m_operation)
                    {
                    case Operation.SetToNull:
                        {
                        // set RequiresReload if neither RequiresReload nor RequiresRefresh is present
                        bool addedRequiresReload = false;
                        IECProperty property = m_propValue.Property;
                        // An attribute already present, of either kind, is left untouched and is
                        // not removed afterwards.
                        if ((null != property) && (null == property.GetCustomAttributes("RequiresReload")) && (null == property.GetCustomAttributes("RequiresRefresh")))
                            {
                            addedRequiresReload=true;
                            ECPropertyPane.SetRequiresReload (property);
                            }

                        // The null assignment happens while the temporary attribute is in place,
                        // so the property ends with the same attributes it started with.
                        m_propValue.SetToNull();

                        // remove RequiresReload if we added it for the Set To Null call
                        if (addedRequiresReload)
                            {
                            property.RemoveCustomAttribute("RequiresReload");
                            }

                        break;
                        }

                    // This cast and the one under ClearArray hold because GetMenuItems offers
                    // these operations only for values with IsArray set.
                    case Operation.AddElement:
                        ((IECArrayValue)m_propValue).Add();
                        break;

                    case Operation.ClearArray:
                        ((IECArrayValue)m_propValue).Clear();
                        break;

                    case Operation.RemoveElement:
                        // An ECObjectsException from the removal is shown in an error message box
                        // instead of propagating; exceptions of other types still propagate.
                        try
                            {
                            ((IECArrayValue)m_propValue.Container).RemoveAt (m_propValue.ArrayIndex);
                            }
                        catch (ECObjectsException e)
                            {
                            MessageBox.Show (e.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }

                        break;
                    }
                }

            #endregion
            #region IECCommand & IECMenuEntry

            public bool Checked
                {
                get { return false; }
                }

            public bool Enabled
                {
                get
                    {
                    // SetToNull is enabled only while the value is not already null, and it skips
                    // all the array checks below.
                    if (Operation.SetToNull == m_operation)
                        {
                        return !m_propValue.IsNull;
                        }

                    IECArrayValue arrayValue;
                    // RemoveElement checks the array that holds the element, while AddElement and
                    // ClearArray treat the value itself as the array.
                    if (m_operation == Operation.RemoveElement)
                        {
                        arrayValue = m_propValue.Container as IECArrayValue;
                        }
                    else
                        {
                        arrayValue = (IECArrayValue)m_propValue;
                        }

                    // A fixed-size array disables AddElement, RemoveElement and ClearArray alike,
                    // because SetToNull has already returned above.
                    if (arrayValue.IsFixedSize && m_operation != Operation.SetToNull)
                        {
                        return false;
                        }

                    IECArrayType arrayType = arrayValue.Type as IECArrayType;
                    switch (m_operation)
                        {
                        case Operation.AddElement:
                            {
                            // Adding stops at the upper bound: MaxOccurs 3 with Count 3 disables
                            // the entry, while Count 2 leaves it enabled.
                            if (arrayType.MaxOccurs == (ulong)arrayValue.Count)
                                {
                                return false;
                                }
                            break;
                            }

                        case Operation.RemoveElement:
                            {
                            // Removing stops at the lower bound: MinOccurs 1 with Count 1 disables
                            // the entry.
                            if (arrayType.MinOccurs == (ulong)arrayValue.Count)
                                {
                                return false;
                                }
                            break;
                            }

                        case Operation.ClearArray:
                            {
                            // Clearing is allowed only when the array may be empty and is not
                            // already empty; MinOccurs 0 with Count 2 enables it, but MinOccurs 1
                            // with Count 5 does not.
                            if ((0 < arrayType.MinOccurs) || (0 == arrayValue.Count))
                                {
                                return false;
                                }
                            break;
                            }
                        }

                    return true;
                    }
                }

            public bool BreakAfter
                {
                get { return false; }
                }

            public IECContextMenuEntry ParentMenuEntry
                {
                get { return null; }
                }

            #endregion
            #region IECNamed Members

            public string DisplayLabel
                {
                get
                    {
                    // Each operation maps to its own localized label, and the empty setter ignores
                    // assignments, so the label always follows the operation.
                    switch (m_operation)
                        {
                        case Operation.SetToNull:     return LocalizedStrings.ContentControl_PropertyPaneTesting_Menu_SetToNull;
                        case Operation.AddElement:    return LocalizedStrings.ContentControl_PropertyPaneTesting_Menu_AddElement;
                        case Operation.ClearArray:    return LocalizedStrings.ContentControl_PropertyPaneTesting_Menu_ClearArray;
                        case Operation.RemoveElement: return LocalizedStrings.ContentControl_PropertyPaneTesting_Menu_RemoveElement;
                        default:               return "";
                        }
                    }
                set
                    { 
                    }
                }

            public string Name
                {
                // Name reuses the localized label, and its setter also discards assignments.
                get { return DisplayLabel; }
                set {  }
                }

            public bool IsDisplayLabelDefined
                {
                get { return true; }
                }

            #endregion
            }
        }
    }
