using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;

namespace Bentley.ECObjects.UI
    {
    /// <summary>
    /// The property value UI service of a multi property grid: it asks every registered handler for the
    /// glyphs to show beside a property value.
    /// </summary>
    internal class MultiPropertyGridPropertyValueUIService : IPropertyValueUIService
        {
        private PropertyValueUIHandler m_handlers;

        public event EventHandler PropertyUIValueItemsChanged;

        public void AddPropertyValueUIHandler (PropertyValueUIHandler newHandler)
            {
            if (null == newHandler)
                throw new ArgumentNullException ("newHandler");

            m_handlers += newHandler;
            }

        public void RemovePropertyValueUIHandler (PropertyValueUIHandler newHandler)
            {
            if (null == newHandler)
                throw new ArgumentNullException ("newHandler");

            m_handlers -= newHandler;
            }

        /// <summary>
        /// Collects the items of every handler for the property; an empty array when there are none.
        /// </summary>
        public PropertyValueUIItem[] GetPropertyUIValueItems (ITypeDescriptorContext context, PropertyDescriptor propDesc)
            {
            if (null == propDesc)
                throw new ArgumentNullException ("propDesc");

            ArrayList items = new ArrayList ();
            if (null != m_handlers)
                m_handlers (context, propDesc, items);

            return (PropertyValueUIItem[]) items.ToArray (typeof (PropertyValueUIItem));
            }

        public void NotifyPropertyValueUIItemsChanged ()
            {
            if (null != PropertyUIValueItemsChanged)
                PropertyUIValueItemsChanged (this, EventArgs.Empty);
            }
        }
    }
