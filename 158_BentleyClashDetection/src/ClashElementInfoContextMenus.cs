/*
 * Offers one "add property to grid" entry in the right-click menu of EC property views. The
 * provider builds a new entry for each request and hands it the delegate it was given and the
 * clicked property value. When the user picks the entry, that value goes back through the same
 * delegate. No entry is offered when there is no property value or the element-info-columns
 * setting is off.
 */
namespace Bentley.ClashDetection
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    using Bentley.ECObjects.Instance;
    using Bentley.ECObjects.Schema;
    using Bentley.ECObjects.UI;

    internal class ClashElementInfoContextMenuEntry : ECContextMenuEntry
    {
        private AddPropertyToGridDelegate m_addPropertyToGridDelegate;
        private IECPropertyValue m_propertyValue;

        public ClashElementInfoContextMenuEntry(AddPropertyToGridDelegate addPropertyToGridDelegate, IECPropertyValue propertyValue)
            : base("AddPropertyToGrid", "AddPropertyToGrid", int.MaxValue, true, false, true, null)
        {
            // The label shown to the user comes from the localized string table and replaces the
            // name passed to the base constructor.
            this.DisplayLabel = Utility.GetLocalizedString("Text_AddPropertyToGrid");
            m_addPropertyToGridDelegate = addPropertyToGridDelegate;
            m_propertyValue = propertyValue;
        }

        /// <summary>
        /// Runs when the user picks the entry and forwards the property value captured at
        /// construction to the delegate.
        /// </summary>
        public override void Activated()
        {
            m_addPropertyToGridDelegate(m_propertyValue);
        }
    }

    internal class ClashElementInfoMenuProvider : IECContextMenuProvider
    {
        private AddPropertyToGridDelegate m_addPropertyToGridDelegate;

        internal ClashElementInfoMenuProvider(AddPropertyToGridDelegate addPropertyToGridDelegate)
        {
            m_addPropertyToGridDelegate = addPropertyToGridDelegate;
        }

        #region IECContextMenuProvider Members
        /// <summary>
        /// Returning null means this provider adds nothing to the menu; otherwise the result is an
        /// array holding exactly one entry.
        /// </summary>
        public IECContextMenuEntry[] GetMenuItems(string requestor, string controlType, bool isEditingValue, string category, ICustomTypeDescriptor typeDescriptor, IECPropertyValue propertyValue, ECEnumerablePropertyDescriptor propertyDescriptor, object control, ContextMenuEntryArray currentMenuEntries)
        {
            if (null == propertyValue)
            {
                return null;
            }

            // The setting is read on every request, so a change takes effect the next time a menu
            // is built.
            if (!ConfigHelper.EnableElementInfoColumns)
            {
                return null;
            }

            List<IECContextMenuEntry> menuEntries = new List<IECContextMenuEntry>();

            IECClass classDef = propertyValue.Instance.ClassDefinition;
            IECSchema schema = classDef.Schema;

            ClashElementInfoContextMenuEntry entry = new ClashElementInfoContextMenuEntry(m_addPropertyToGridDelegate, propertyValue);
            menuEntries.Add(entry);

            if (menuEntries.Count > 0)
            { return menuEntries.ToArray(); }

            return null;
        }
        #endregion
    }
}
