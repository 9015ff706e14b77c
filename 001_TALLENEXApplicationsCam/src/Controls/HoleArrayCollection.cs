/*
 * Holds the ordered list of hole arrays and gaps that make up a hole group and exposes them to the
 * property grid. Clearing, inserting and removing items raise ItemsChangedEvent after the change,
 * so listeners see the updated list. Instead of its own properties, the type descriptor reports
 * one HoleArrayCollectionPropertyDescriptor per item, so each array or gap appears as its own row
 * under the collection.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Collections;
using System.Collections.Generic;

namespace TALLENEX.Applications.Cam.Controls
{
    /// <summary>
    /// HoleArrayCollectionEditor reports no edit style, so the grid shows no dialog button and
    /// items are reached only through the rows built in GetProperties.
    /// </summary>
    [Editor(typeof(HoleArrayCollectionEditor), typeof(UITypeEditor))]
    public class HoleArrayCollection : CollectionBase, ICustomTypeDescriptor
    {
        public event EventHandler ItemsChangedEvent = null;

        /// <summary>
        /// The base call runs first, so the list is already empty when handlers run.
        /// </summary>
        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            if (ItemsChangedEvent != null)
                ItemsChangedEvent(this, new EventArgs());
        }

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            if (ItemsChangedEvent != null)
                ItemsChangedEvent(this, new EventArgs());
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            if (ItemsChangedEvent != null)
                ItemsChangedEvent(this, new EventArgs());
        }

        /// <summary>
        /// Lets outside code check whether anything is subscribed, because the event can only be
        /// tested for null inside this class.
        /// </summary>
        public bool HasItemChangedEvent()
        {
            return ItemsChangedEvent != null;
        }

        /// <summary>
        /// Going through List rather than InnerList makes CollectionBase call OnInsertComplete, so
        /// each Add raises ItemsChangedEvent.
        /// </summary>
        public void Add(HoleArrayComponent holeArray)
        {
            List.Add(holeArray);
        }

        public void Remove(HoleArrayComponent holeArray)
        {
            List.Remove(holeArray);
        }

        /// <summary>
        /// The indexer is read-only. An index at or past Count gives null instead of throwing; for
        /// example, index 3 on a two-item list returns null.
        /// </summary>
        public HoleArrayComponent this[int index]
        {
            get
            {
                if (index < List.Count)
                    return (HoleArrayComponent)List[index];
                return null;
            }
        }

        #region ICustomTypeDescriptor Members

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        /// <summary>
        /// The attribute filter is ignored, and every item is returned whatever attributes are
        /// asked for.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return this.GetProperties();
        }

        /// <summary>
        /// Descriptors are named #0, #1 and so on in list order. They store only the index, so
        /// after a removal a descriptor reads whichever item now sits at that position.
        /// </summary>
        public PropertyDescriptorCollection GetProperties()
        {
            var col = new PropertyDescriptorCollection(null);
            for (var i = 0; i < List.Count; i++)
            {
                var pd = new HoleArrayCollectionPropertyDescriptor(this, i);
                col.Add(pd);
            }

            return col;
        }

        #endregion
    }
}
