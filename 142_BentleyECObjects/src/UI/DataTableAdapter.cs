/*
 * Presents an EC array property as a bindable list of rows for data-bound grids. The constructor
 * creates one Member row for each descriptor the array type adapter reports, and turns the element
 * type into columns. Struct elements are expanded recursively into dotted column names, and a
 * primitive element becomes a single column. Each column is wrapped in a
 * DelegatingPropertyDescriptor that passes values through a type converter as strings. Adding or
 * removing a row first changes the underlying array through the type adapter, then the row list,
 * and rows are renumbered so each ArrayIndex matches its position. Members raise the adapter's
 * ListChanged event from their edit callbacks and clear the type adapter's cached values after
 * each committed edit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.UI
    {
    /// <summary>
    /// Rows are Member objects that hold only an array index; the columns come from
    /// m_memberPropertyDescriptors through GetItemProperties, not from the Member type itself.
    /// </summary>
    internal class DataTableAdapter : System.Collections.ObjectModel.Collection<DataTableAdapter.Member>, ITypedList, IBindingList, IList, ICollection, IEnumerable
        {
        /// <summary>
        /// Array adapter that owns the element values; rows read and change the array only through
        /// it.
        /// </summary>
        ECMultiInstancePropertyAdapter.ArrayTypeAdapter m_typeAdapter;
        /// <summary>
        /// Flattened column descriptors, filled once by the constructor and then returned unchanged
        /// by GetItemProperties.
        /// </summary>
        PropertyDescriptorCollection m_memberPropertyDescriptors;
        /// <summary>
        /// True when the array is not fixed size; it drives both AllowNew and AllowRemove.
        /// </summary>
        bool m_allowNew;

        internal DataTableAdapter (ECMultiInstancePropertyAdapter.ArrayTypeAdapter typeAdapter)
            {
            m_typeAdapter = typeAdapter;
            m_allowNew = ! typeAdapter.IsFixedSize;
            
            // Each descriptor of the type adapter becomes one row whose ArrayIndex is its
            // position, e.g. three descriptors give rows 0, 1 and 2, none flagged as newly added.
            PropertyDescriptorCollection baseProperties = m_typeAdapter.GetProperties();
            for (int i = 0; i < baseProperties.Count; i++)
                {
                Add (new Member (this, i, false));
                }
            
            // Starts as an empty, writable collection that the Add helpers append to.
            m_memberPropertyDescriptors = new PropertyDescriptorCollection (new PropertyDescriptor[0]);
            
            PropertyDescriptor arrayMemberDescr;
            
            // Asks for a descriptor with no component and index -1, used only to inspect the
            // element type: its value shows whether elements are structs or plain values.
            arrayMemberDescr = typeAdapter.GetPropertyDescriptor (null, -1);
            
            ECMultiInstancePropertyAdapter.BaseTypeAdapter arrayMemberTypeAdapter;
            ECMultiInstancePropertyAdapter.ValuePropertyDescriptor valueMemberDescr;
            // When the element is neither a struct nor a value, no columns are created and the
            // list has rows but no columns.
            if ((arrayMemberTypeAdapter = arrayMemberDescr.GetValue (null) as ECMultiInstancePropertyAdapter.BaseTypeAdapter) != null)
                {
                // structure -  we want to break each member of the structure out as its own pseudo-column...
                AddPropertiesFromStruct (null, arrayMemberTypeAdapter.GetProperties());
                }
            else if ((valueMemberDescr = arrayMemberDescr as ECMultiInstancePropertyAdapter.ValuePropertyDescriptor) != null)
                {
                // primitive - we just want the value as its own pseudo-column...
                AddPrimitiveProperty (null, valueMemberDescr);
                }
            }

        /// <summary>
        /// Builds the column name by prefixing the struct path, e.g. baseName "Origin" with value
        /// "X" gives "Origin.X", while a null baseName keeps just "X".
        /// </summary>
        private void AddPrimitiveProperty (string baseName, ECMultiInstancePropertyAdapter.ValuePropertyDescriptor valuePropDescr)
            {
            // The attributes are copied from the wrapped descriptor so that any
            // TypeConverterAttribute carries over to the column and drives its string conversion.
            System.ComponentModel.AttributeCollection attribs = valuePropDescr.Attributes;
            Attribute[] attributes = new Attribute[attribs.Count];
            attribs.CopyTo (attributes, 0);
            
            m_memberPropertyDescriptors.Add (new DelegatingPropertyDescriptor (baseName == null ? valuePropDescr.Name : string.Format ("{0}.{1}", baseName, valuePropDescr.Name), attributes, valuePropDescr)); ;
            }
        
        /// <summary>
        /// Walks struct members depth first in descriptor order, extending the dotted prefix at
        /// each nesting level, so member X of Inner inside Outer becomes "Outer.Inner.X". Complex
        /// members whose value is not a type adapter are skipped, as are descriptors of any other
        /// kind.
        /// </summary>
        private void AddPropertiesFromStruct (string baseName, PropertyDescriptorCollection propertyCollection)
            {
            ECMultiInstancePropertyAdapter.ComplexPropertyDescriptor structDescr;
            ECMultiInstancePropertyAdapter.ValuePropertyDescriptor valueDescr;
            ECMultiInstancePropertyAdapter.BaseTypeAdapter innerTypeAdapter;
            foreach (PropertyDescriptor descr in propertyCollection)
                {
                if ((structDescr = descr as ECMultiInstancePropertyAdapter.ComplexPropertyDescriptor) != null)
                    {
                    if ((innerTypeAdapter = structDescr.GetValue (null) as ECMultiInstancePropertyAdapter.BaseTypeAdapter) != null)
                        AddPropertiesFromStruct (baseName == null ? descr.Name : string.Format ("{0}.{1}", baseName, descr.Name), innerTypeAdapter.GetProperties());
                    }
                else if ((valueDescr = descr as ECMultiInstancePropertyAdapter.ValuePropertyDescriptor) != null)
                    {
                    AddPrimitiveProperty (baseName, valueDescr);
                    }
                }
            }
            
        // returns the name of the IBindingList and IList object
        public string GetListName (PropertyDescriptor[] descrList)
            {
            return "ArrayAdapter";
            }

        // gets the element properties from which the column descriptors will be built
        public PropertyDescriptorCollection GetItemProperties (PropertyDescriptor[] descrList)
            {
            // descrList is ignored, so every request gets the same flattened columns and no nested
            // list is offered.
            return m_memberPropertyDescriptors;
            }

        /// <summary>
        /// Count is read before the element is added so the new row's index matches the new last
        /// array slot, e.g. with three rows the new element and its row both get index 3. The row
        /// is flagged as newly added so that its first BeginEdit reports ItemAdded; null is
        /// returned rather than the row.
        /// </summary>
        public object AddNew()
            {
            int addedIndex = Count;
            m_typeAdapter.AddArrayMember();
            Add (new Member (this, addedIndex, true));
            return null;
            }

        /// <summary>
        /// The array element is removed before the row, and then every remaining row is renumbered
        /// from its position, e.g. removing index 1 from rows 0 to 3 turns indices 0, 2, 3 into 0,
        /// 1, 2. CancelEdit reaches here through RemoveAt.
        /// </summary>
        protected override void RemoveItem (int index)
            {
            m_typeAdapter.RemoveArrayMember (index);
            base.RemoveItem (index);
    
            // now we need to renumber the array indices of everything after it...
            for (int i = 0; i < Count; i++)
                this[i].ArrayIndex = i;
            }

        #region IBindingList implementation - we don't do very much here

        /// <summary>
        /// Indexing, sorting and searching are no-ops or console traces, matching SupportsSorting
        /// and SupportsSearching returning false; Find always reports -1, meaning not found.
        /// </summary>
        public void AddIndex (PropertyDescriptor index)            { System.Console.WriteLine ("AddIndex {0}", index); }
        public void ApplySort (PropertyDescriptor propDescr, ListSortDirection sortDirection)   { }
        public void RemoveSort()                                            { }

        public int Find (PropertyDescriptor propDescr, object objToFind)
            {
            System.Console.WriteLine ("Find {0}", objToFind);
            return -1;
            }

        public void RemoveIndex (PropertyDescriptor index)                  { System.Console.WriteLine ("RemoveIndex {0}", index); }


        public bool AllowNew                                                { get { return m_allowNew; } }
        public bool AllowEdit                                               { get { return true; } }
        public bool AllowSort                                               { get { return false; } }            
        /// <summary>
        /// Removal follows the same fixed-size rule as adding.
        /// </summary>
        public bool AllowRemove                                             { get { return m_allowNew; } }

        /// <summary>
        /// Change events come only from Member's edit callbacks; AddNew and RemoveItem raise none
        /// themselves.
        /// </summary>
        public bool SupportsChangeNotification                              { get { return true; } }
        public bool SupportsSearching                                       { get { return false; } }
        public bool SupportsSorting                                         { get { return false; } }
        public bool IsSorted                                                { get { return false; } }

        public PropertyDescriptor SortProperty                              { get { return null; } 
                                                                              set { } }
                                                                              
        public ListSortDirection SortDirection                              { get { return ListSortDirection.Ascending; } 
                                                                              set { } }
        // IBindingList members                                                 
        public event ListChangedEventHandler ListChanged;
        #endregion
        
        #region class Member - IEditableObject for undo support
        // the code here is critical to get proper undo behavior - each Member in this adapter maps to an array element,
        // and the ListChanged event is fired as described below to tell the BindingSource that the entire structure of this
        // data source object has changed...
        internal class Member : ECMultiInstancePropertyAdapter.IFromArray, IEditableObject
            {
            /// <summary>
            /// Position in the array, kept equal to the row's position by RemoveItem.
            /// </summary>
            int m_arrayIndex;
            DataTableAdapter m_adapter;
            /// <summary>
            /// Set only for rows created by AddNew, and cleared by the first EndEdit or CancelEdit.
            /// </summary>
            bool m_newlyAdded;

            internal Member (DataTableAdapter adapter, int arrayIndex, bool newlyAdded)
                {
                m_arrayIndex = arrayIndex;
                m_adapter = adapter;
                m_newlyAdded = newlyAdded;
                }

            public int ArrayIndex
                {
                get { return m_arrayIndex; }
                set { m_arrayIndex = value; }
                }
                
            /// <summary>
            /// For a new row, ItemAdded is raised here at the start of its first edit rather than
            /// in AddNew; the adapter's ListChanged delegate is invoked directly.
            /// </summary>
            public void BeginEdit()
                {
                System.Console.WriteLine ("BeginEdit on {0} with newlyAdded {1}", m_arrayIndex, m_newlyAdded);

                // this tells the BindingSource - which also implements IBindableObject - that a new row has been added...
                if (m_newlyAdded)
                    m_adapter.ListChanged (m_adapter, new ListChangedEventArgs (ListChangedType.ItemAdded, m_arrayIndex, m_arrayIndex));
                }

            /// <summary>
            /// Every commit reports ItemChanged for this row whether or not it was new; the two
            /// branches differ only in clearing the flag.
            /// </summary>
            public void EndEdit()
                {
                System.Console.WriteLine ("EndEdit on {0} with newlyAdded {1}", m_arrayIndex, m_newlyAdded);
                
                // .NET has a bug - if you fire ItemAdded the first time you edit a newly added element, DataGridView will not find the correct object and
                // will call EndEdit again after the new member is added...which then causes another ItemAdded to fire...which causes an exception.
                // To work around this, we don't null out m_newlyAdded until the next EndEdit, and event then we only treat the EndEdit like an item
                // changed...
                if (m_newlyAdded)
                    {
                    // The flag is cleared here; the add itself was already reported from
                    // BeginEdit, so this commit reports ItemChanged.
                    m_newlyAdded = false;
                    m_adapter.ListChanged (m_adapter, new ListChangedEventArgs (ListChangedType.ItemChanged, m_arrayIndex, m_arrayIndex));
                    }
                else
                    m_adapter.ListChanged (m_adapter, new ListChangedEventArgs (ListChangedType.ItemChanged, m_arrayIndex, m_arrayIndex));
                    
                // clear this so we can retrieve the values from the instance... 
                m_adapter.m_typeAdapter.ClearCachedValues();
                }

            /// <summary>
            /// A cancelled new row is removed through RemoveAt, which deletes the array element and
            /// renumbers later rows; cancelling an existing row does nothing beyond the trace.
            /// </summary>
            public void CancelEdit()
                {
                System.Console.WriteLine ("CancelEdit on {0} with newlyAdded {1}", m_arrayIndex, m_newlyAdded);
                if (m_newlyAdded)
                    {
                    m_newlyAdded = false;
                    m_adapter.RemoveAt (ArrayIndex);
                    }
                m_newlyAdded = false;
                }
            }
        
        #endregion
        
        #region class IndexPropertyDescriptor - generates the index column for the array adapter

        /// <summary>
        /// Read-only integer column whose value is the row's array index.
        /// </summary>
        internal class IndexPropertyDescriptor : PropertyDescriptor
            {
            public IndexPropertyDescriptor (string propertyName, Attribute[] attributes)
                : base (propertyName, attributes)
                {
                }
                
            public override Type ComponentType 
                { 
                get { return typeof (object); }
                }
            
            public override bool IsReadOnly
                {
                get { return true; }
                }
    
            public override Type PropertyType
                {
                get { return typeof (int); }
                }

            public override bool CanResetValue (object component)
                {
                return false;
                }

            public override void ResetValue (object component)
                {
                }
                
            public override bool ShouldSerializeValue (object component)
                {
                return true;
                }
                
            /// <summary>
            /// A component that is not an IFromArray row reads as 0, the same value as the first
            /// row.
            /// </summary>
            public override object GetValue (object component)
                {
                ECMultiInstancePropertyAdapter.IFromArray elementObj;
                if ((elementObj = component as ECMultiInstancePropertyAdapter.IFromArray) != null)
                    return elementObj.ArrayIndex;
                return 0;
                }
                
            /// <summary>
            /// Writes are ignored, consistent with IsReadOnly returning true.
            /// </summary>
            public override void SetValue (object component, object value)
                {
                }
            }

        #endregion
        
        #region class DelegatingPropertyDescriptor - in order to support doubles we wrap all property descriptors in this class
        /// <summary>
        /// Wraps a value descriptor so the grid sees converter-backed properties as strings and can
        /// write them back; the wrapper passes itself as the conversion context.
        /// </summary>
        internal class DelegatingPropertyDescriptor : PropertyDescriptor, System.ComponentModel.ITypeDescriptorContext
            {
            ECMultiInstancePropertyAdapter.ValuePropertyDescriptor m_propDescr;

            public DelegatingPropertyDescriptor (string propertyName, System.Attribute[] attributes, ECMultiInstancePropertyAdapter.ValuePropertyDescriptor valuePropDescr)
                : base (propertyName, attributes)
                {
                m_propDescr = valuePropDescr;
                }
                
            public override Type ComponentType 
                { 
                get { return m_propDescr.ComponentType; }
                }
            
            public override bool IsReadOnly
                {
                get { return m_propDescr.IsReadOnly; }
                }
    
            public override Type PropertyType
                {
                get 
                    {
                    // A TypeConverterAttribute that names a converter makes the column report
                    // string, so the grid edits the text form; otherwise the wrapped type is
                    // reported. attrib and converterAttrib refer to the same object.
                    System.ComponentModel.TypeConverterAttribute attrib = m_propDescr.Attributes [typeof (System.ComponentModel.TypeConverterAttribute)] as System.ComponentModel.TypeConverterAttribute;
                    System.ComponentModel.TypeConverterAttribute converterAttrib = attrib;
                    
                    if (attrib != null && converterAttrib.ConverterTypeName.Length > 0)
                        {
                        System.Console.WriteLine ("type converter attrib is {0}", converterAttrib.ConverterTypeName);
                        return typeof (string);
                        }
                    
                    return m_propDescr.PropertyType;
                    }
                }

            public override bool CanResetValue (object component)
                {
                return m_propDescr.CanResetValue (component);
                }

            public override void ResetValue (object component)
                {
                m_propDescr.ResetValue (component);
                }
                
            public override bool ShouldSerializeValue (object component)
                {
                return m_propDescr.ShouldSerializeValue (component);
                }
                
            /// <summary>
            /// Converter comes from the base PropertyDescriptor, which uses the copied
            /// TypeConverterAttribute when present, otherwise the converter for PropertyType. When
            /// that converter can produce a string, the raw value is shown as text; otherwise it is
            /// returned unchanged. Passing this as the context lets the converter reach the wrapped
            /// descriptor.
            /// </summary>
            public override object GetValue (object component)
                {
                object rawValue = m_propDescr.GetValue (component);
                TypeConverter converter = this.Converter;
                if (converter.CanConvertTo (typeof (string)))
                    {
                    rawValue = converter.ConvertTo (this, null, rawValue, typeof (System.String));
                    }
                
                return rawValue;
                }
                
            /// <summary>
            /// Reverses GetValue: text from the grid is parsed by the same converter when it
            /// accepts the incoming type, and any other value is passed through unchanged. value is
            /// dereferenced to read its type, so it must be non-null.
            /// </summary>
            public override void SetValue (object component, object value)
                {
                TypeConverter converter = this.Converter;
                if (converter.CanConvertFrom (value.GetType()))
                    {
                    value = converter.ConvertFrom (this, null, value);
                    }
                m_propDescr.SetValue (component, value);
                }
            
            // Implement System.ComponentModel.ITypeDescriptorContext
            public bool OnComponentChanging()  
                { 
                return m_propDescr.IsReadOnly;
                }
            
            public void OnComponentChanged()   { }

            /// <summary>
            /// Converters see the wrapped descriptor here, not this wrapper; no instance, container
            /// or services are provided.
            /// </summary>
            public PropertyDescriptor PropertyDescriptor  { get { return m_propDescr; } }
            public object Instance                        { get { return null; } }
            public IContainer Container                   { get { return null; } }
            public object GetService (Type type)         { return null; }
            
            }
            
        #endregion
        }      
    }
